namespace EASY.UI.Designer.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The designer's status and licence texts (Resources.resx), as the resource generator gives them.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager => resourceMan ?? (resourceMan = new ResourceManager("EASY.UI.Designer.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string InitializingEASYUIDesigner => ResourceManager.GetString("InitializingEASYUIDesigner", Culture);

        internal static string StartingWizard => ResourceManager.GetString("StartingWizard", Culture);

        internal static string ClosingIDE => ResourceManager.GetString("ClosingIDE", Culture);

        internal static string StartingIDE => ResourceManager.GetString("StartingIDE", Culture);

        internal static string InstallingPackagesFull => ResourceManager.GetString("InstallingPackagesFull", Culture);

        internal static string CheckLicense => ResourceManager.GetString("CheckLicense", Culture);

        internal static string LicenseInformation => ResourceManager.GetString("LicenseInformation", Culture);

        internal static string LicenseHeader => ResourceManager.GetString("LicenseHeader", Culture);

        internal static string SavingProjectConfiguration => ResourceManager.GetString("SavingProjectConfiguration", Culture);

        internal static string CreatingProject => ResourceManager.GetString("CreatingProject", Culture);
    }
}
