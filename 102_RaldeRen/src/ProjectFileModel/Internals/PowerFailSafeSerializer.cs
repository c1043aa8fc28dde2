using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Xaml;

namespace RaldeRen.ProjectFileModel.Internals
{
    /// <summary>
    /// Reads the XAML files that are written through SafeStreamWriter (the separately stored
    /// collections of a project). The root element names the type.
    /// </summary>
    internal static class PowerFailSafeSerializer
    {
        public static Task<object> DeserializeAsync(Stream stream, CancellationToken cancellation)
        {
            // The model's own assembly is the one the root types are looked up in first.
            return XamlSerializer.CreateAsyncDeserializer().DeserializeAsync(stream, typeof(ProjectFile), cancellation);
        }
    }
}
