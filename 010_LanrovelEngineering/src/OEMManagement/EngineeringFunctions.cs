/*
 * Gives each engineering function a fixed string constant, so code can name the function by
 * identifier instead of retyping its text.
 */
namespace Lanrovel.Engineering.OEMManagement
{
    /// <summary>
    /// List of engineering functions.
    /// </summary>
    public static class EngineeringFunctions
    {
        public const string PackageImport = "PackageImport";
        public const string PackageExport = "PackageExport";
        public const string PackageUpdate = "PackageUpdate";
        public const string SafetyEditor = "SafetyEditor";
        /// <summary>
        /// The value spells LDA in capitals, unlike this name and UpdateLda, so a case-sensitive
        /// comparison must match it exactly.
        /// </summary>
        public const string AddLdaOffline = "AddLDAOffline";
        public const string SettingsPage84Motec84ProtecWithProfinet = "SettingsPage84Motec84ProtecWithProfinet";
        public const string SettingsPage9400 = "SettingsPage9400";
        public const string DownloadApplication = "DownloadApplication";
        public const string UpdateLda = "UpdateLda";
        public const string SaveLdaXml = "SaveLdaXml";
    }
}
