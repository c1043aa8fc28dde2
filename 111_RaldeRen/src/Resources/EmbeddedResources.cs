namespace RaldeRen.Resources
{
    using System.IO;
    using System.Reflection;

    internal static class EmbeddedResources
    {
        public static string Namespace = typeof(EmbeddedResources).Namespace;

        public static Stream GetResourceFile(string fileName)
        {
            // The name becomes RaldeRen.Resources.<fileName>. The result is null when there is no
            // such resource.
            var resourceName = Namespace + "." + fileName;

            return typeof(EmbeddedResources).Assembly.GetManifestResourceStream(resourceName);
        }
    }
}
