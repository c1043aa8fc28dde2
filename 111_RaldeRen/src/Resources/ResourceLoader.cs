/*
 * Loads an assembly from the Data.bin resource embedded under this namespace into the default load
 * context. If the stream is missing, the Guard call receives a condition that is true.
 */
#nullable disable

using System.Reflection;
using System.Runtime.Loader;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Resources
{
    internal static class ResourceLoader
    {
        internal static Assembly LoadFromResource(string fileName)
        {
            var resName = typeof(ResourceLoader).Namespace + ".Data.bin";
            var streamFromRes = Assembly.GetExecutingAssembly().GetManifestResourceStream(resName);
            Guard.ThrowIfArgumentInvalid(nameof(fileName), () => streamFromRes == null, "Resource is invalid!");
            return AssemblyLoadContext.Default.LoadFromStream(streamFromRes);
        }
    }
}
