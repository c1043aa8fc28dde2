using System;
using System.IO;
using EASY.UI.PreCompatibilityCheck.Configuration;
using EASY.UI.PreCompatibilityCheck.Licensing;
using EASY.UI.PreCompatibilityCheck.ProjectConfiguration;
using GarbeMex;

namespace EASY.UI.PreCompatibilityCheck.Compatibility
{
    /// <summary>
    /// Core model for Pre-Compatibility Check functionality
    /// Handles device configuration, license management, and compatibility validation
    /// </summary>
    public class CompatibilityCheckModel
    {
        #region Properties

        /// <summary>
        /// Path to device configuration file
        /// </summary>
        public string DeviceConfigPath { get; private set; } = "c550.Device.config";

        /// <summary>
        /// Current device configuration model
        /// </summary>
        public DeviceConfigModel? DeviceConfig { get; private set; }

        /// <summary>
        /// License manager instance
        /// </summary>
        public LicenseManager LicenseManager { get; private set; }

        #endregion

        #region Device Configuration

        /// <summary>
        /// Load or create device configuration file
        /// </summary>
        private void LoadDeviceConfiguration(string typeOfDevice)
        {
            // All failures are swallowed, so DeviceConfig may stay null or keep its previous value
            // after a failed load.
            try
            {
                DeviceConfigParser parser = new DeviceConfigParser(null);

                // Check if device config file exists
                if (!File.Exists(DeviceConfigPath))
                {
                    // Create default configuration
                    DeviceConfig = DeviceConfigExtensions.CreateDefaultConfig(typeOfDevice);
                    // The default configuration is written at once, so the next run loads it
                    // instead of recreating it.
                    parser.WriteConfig(DeviceConfig, DeviceConfigPath);
                }
                else
                {
                    // Load existing configuration
                    DeviceConfig = parser.ReadConfig(DeviceConfigPath);

                    // Validate configuration
                    if (DeviceConfig != null)
                    {
                        // The validity result and missing field list are discarded; an incomplete
                        // configuration is still kept as DeviceConfig.
                        DeviceConfigExtensions.IsDeviceConfigValid(DeviceConfig, out string missingFields);
                    }
                }
            }
            catch (Exception )
            {
            }
        }

        #endregion

        #region License Management

        /// <summary>
        /// Load licenses from specified path
        /// </summary>
        private void LoadLicenses(string licensePath)
        {
            try
            {
                // Only files matching *.lic in the given path are considered.
                bool success = LicenseManager.LoadLicenses(licensePath, "*.lic");

                // The status text is built only when loading succeeded and a license was selected;
                // any exception leaves the manager in whatever state LoadLicenses reached.
                if (success && LicenseManager.SelectedLicense != null)
                {
                    string status = $"{LicenseManager.AvailableLicenses.Count} license(s) loaded successfully!\n\n" +
                                   $"Selected License: {LicenseManager.SelectedLicense.FileName}";

                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Writes the current DeviceConfig back to DeviceConfigPath, overwriting the file loaded or
        /// created earlier.
        /// </summary>
        public bool CopyDeviceConfiguration()
        {
            // Returns false when no configuration has been loaded or created, for example after a
            // swallowed load error.
            if (DeviceConfig == null)
            {
                return false;
            }

            try
            {
                DeviceConfigParser parser = new DeviceConfigParser(null);
                return parser.WriteConfig(DeviceConfig, DeviceConfigPath);
            }
            catch
            {
                // Exceptions from the parser are reported only as false.
                return false;
            }
        }
    }
}
