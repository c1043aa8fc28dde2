/*
 * Holds engineering function names as compile-time string constants, so callers compare names
 * without typing literals; most values spell exactly their constant's name.
 */
namespace Lanrovel.Engineering.OEMManagement
{
    /// <summary>
    /// Names of engineering functions.
    /// </summary>
    public static class EngineeringFunctions
    {
        public const string PackageImport = "PackageImport";
        public const string PackageExport = "PackageExport";
        public const string PackageUpdate = "PackageUpdate";
        public const string SafetyEditor = "SafetyEditor";
        /// <summary>
        /// The value writes LDA in capitals, unlike the constant name, so any case-sensitive
        /// comparison must use this exact spelling.
        /// </summary>
        public const string AddLdaOffline = "AddLDAOffline";
        public const string SettingsPage84Motec84ProtecWithProfinet = "SettingsPage84Motec84ProtecWithProfinet";
        public const string SettingsPage9400 = "SettingsPage9400";
        public const string DownloadApplication = "DownloadApplication";
        public const string UpdateLda = "UpdateLda";
        public const string SaveLdaXml = "SaveLdaXml";
    }
}
