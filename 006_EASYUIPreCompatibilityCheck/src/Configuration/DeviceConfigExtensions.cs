using System.Collections.Generic;
using GarbeMex;

namespace EASY.UI.PreCompatibilityCheck.Configuration
{
    /// <summary>
    /// The default device configuration the compatibility check writes when a project has none,
    /// and its validity check.
    /// </summary>
    public static class DeviceConfigExtensions
    {
        public static DeviceConfigModel CreateDefaultConfig(string typeOfDevice)
        {
            return new DeviceConfigModel
            {
                Device = new DeviceModel
                {
                    Name = typeOfDevice,
                    Vendor = "Lanrovel SE",
                    StartURL = "http://%TargetDeviceAddress%:80/easyui/%ProjectName%",
                    DeploymentDirectory = string.Empty,
                    Platform = new PlatformModel { Type = "Controller (linux)" },
                    Display = new DisplayModel { Width = 800, Height = 480, Type = "Touch" },
                    Restrictions = new RestrictionsModel { Enabled = false },
                    Communication = new DeviceCommunicationModel { SelectedDeviceCommunicator = string.Empty }
                }
            };
        }

        /// <summary>
        /// False when the Device element, its vendor, start URL, platform or display is missing;
        /// missingFields names them. The device name is left to the licence check.
        /// </summary>
        public static bool IsDeviceConfigValid(this DeviceConfigModel config, out string missingFields)
        {
            var missing = new List<string>();
            if (config?.Device == null)
            {
                missing.Add("Device");
            }
            else
            {
                if (string.IsNullOrWhiteSpace(config.Device.Vendor))
                    missing.Add("Vendor");
                if (string.IsNullOrWhiteSpace(config.Device.StartURL))
                    missing.Add("StartURL");
                if (config.Device.Platform == null)
                    missing.Add("Platform");
                if (config.Device.Display == null)
                    missing.Add("Display");
            }
            missingFields = string.Join(", ", missing);
            return missing.Count == 0;
        }
    }
}
