using GarbeMex;

namespace EASY.UI.PreCompatibilityCheck.Licensing
{
    /// <summary>
    /// One licence file found in a project: where it is and what it grants.
    /// </summary>
    public class LicenseInfo
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public LicenseModel License { get; set; }

        /// <summary>
        /// The text offered when the user picks among several licences, e.g. "C155.0.0.lic (c550)".
        /// </summary>
        public string DisplayName
        {
            get
            {
                string deviceType = License?.Oem?.DeviceType;
                return string.IsNullOrEmpty(deviceType) ? FileName : FileName + " (" + deviceType + ")";
            }
        }
    }
}
