/*
 * Extension methods that replace the brand placeholders in UI text with the titles and company
 * name currently held by OEMSettings.
 */
namespace Lanrovel.Engineering.OEMManagement
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// The Title, ApplicationLoaderTitle and FirmwareLoaderTitle getters fall back to built-in
        /// names, so those three checks always pass and their placeholders are always replaced.
        /// {PAC_MAN} is replaced only when PackageManagerSettings is set. For example, "About
        /// {EASY_STARTER}" with no configured title becomes "About EASY Starter".
        /// </summary>
        public static string ReplaceProductNames(this string value)
        {
            // Null or empty text is returned unchanged instead of reaching Replace.
            if (string.IsNullOrEmpty(value))
                return value;

            string returnValue = value;

            // replace title
            if (!string.IsNullOrEmpty(OEMSettings.Title))
                returnValue = returnValue.Replace("{EASY_STARTER}", OEMSettings.Title);

            // package manager title
            if (OEMSettings.PackageManagerSettings != null && !string.IsNullOrEmpty(OEMSettings.PackageManagerSettings.Title))
                returnValue = returnValue.Replace("{PAC_MAN}", OEMSettings.PackageManagerSettings.Title);

            // application loader title
            if (!string.IsNullOrEmpty(OEMSettings.ApplicationLoaderTitle))
                returnValue = returnValue.Replace("{APP_LOAD}", OEMSettings.ApplicationLoaderTitle);

            // firmware loader title
            if (!string.IsNullOrEmpty(OEMSettings.FirmwareLoaderTitle))
                returnValue = returnValue.Replace("{FIRM_LOAD}", OEMSettings.FirmwareLoaderTitle);

            return returnValue;
        }

        public static string ReplaceCompanyName(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            // Without a company name the placeholder becomes "Lanrovel", the same fallback the
            // registry paths use.
            var returnValue = value.Replace("{OEM_COMPANY}", string.IsNullOrEmpty(OEMSettings.CompanyName) ? "Lanrovel" : OEMSettings.CompanyName);
            return returnValue;
        }
    }
}
