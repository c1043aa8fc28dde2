// Stand-in for WPF's PresentationFramework (System.Windows.Markup.XamlReader) where the runtime
// has no WPF (Mono): reads a XAML object graph of plain CLR objects with System.Xaml, the XAML
// engine WPF's reader builds on. Only the member the sample browser (081) calls.
using System.IO;
using System.Reflection;
using System.Xaml;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Markup
{
    public static class XamlReader
    {
        public static object Load(Stream stream)
        {
            return XamlServices.Load(stream);
        }
    }
}
