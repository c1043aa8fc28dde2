namespace Lanrovel.Implementations.Licenses.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The strings of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                return resourceManager ?? (resourceManager = new ResourceManager(
                    "Lanrovel.Implementations.Licenses.Properties.Resources", typeof(Resources).Assembly));
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string UnknownLicenseType
        {
            get { return ResourceManager.GetString("UnknownLicenseType", Culture); }
        }
    }
}
