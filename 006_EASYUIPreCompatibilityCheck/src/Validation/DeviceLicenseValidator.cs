using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EASY.UI.PreCompatibilityCheck.Enumerations;
using GarbeMex;

namespace EASY.UI.PreCompatibilityCheck.Validation
{
    /// <summary>
    /// Matches the device type of a licence against the device configuration and the project
    /// configuration, and finds licences made for a device in the DeviceDescription folder.
    /// </summary>
    public static class DeviceLicenseValidator
    {
        public static string DefaultDeviceDescriptionDirectory { get; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lanrovel", "EASYUIDesigner", "DeviceDescription");

        /// <summary>
        /// True when the licence's device type equals the device name of the configuration and,
        /// where the project configuration names a type of device, that one too (case ignored).
        /// Each missing part or mismatch is added to reason; the mismatch reasons are taken away
        /// again when everything matches.
        /// </summary>
        public static bool IsDeviceNameMatchingLicenseTypeMatchingTypeOfDevice(DeviceConfigModel deviceConfig, LicenseModel license,
            string typeOfDevice, out string details, ref Reason reason)
        {
            var problems = new List<string>();

            string licenseDeviceType = null;
            if (license == null)
            {
                reason = reason.AddReason(Reason.NoLicense);
                problems.Add("No license selected.");
            }
            else if (license.Oem == null)
            {
                reason = reason.AddReason(Reason.NoOemInLicense);
                problems.Add("The license has no OEM section.");
            }
            else if (string.IsNullOrEmpty(license.Oem.DeviceType))
            {
                reason = reason.AddReason(Reason.NoDeviceTypeInLicense);
                problems.Add("The license names no device type.");
            }
            else
            {
                licenseDeviceType = license.Oem.DeviceType;
            }

            string deviceName = null;
            if (deviceConfig == null)
            {
                reason = reason.AddReason(Reason.NoDeviceConfig);
                problems.Add("No device configuration loaded.");
            }
            else if (deviceConfig.Device == null)
            {
                reason = reason.AddReason(Reason.NoDeviceInConfig);
                problems.Add("The device configuration has no device.");
            }
            else if (string.IsNullOrEmpty(deviceConfig.Device.Name))
            {
                reason = reason.AddReason(Reason.NoDeviceNameInConfig);
                problems.Add("The device configuration has no device name.");
            }
            else
            {
                deviceName = deviceConfig.Device.Name;
            }

            if (string.IsNullOrEmpty(typeOfDevice))
                reason = reason.AddReason(Reason.NoTypeOfDeviceInProjectConfig);

            if (licenseDeviceType == null || deviceName == null)
            {
                details = string.Join(" ", problems);
                return false;
            }

            if (!Matches(deviceName, licenseDeviceType))
            {
                reason = reason.AddReason(Reason.NoMatchOfConfigAndLicense);
                details = $"The device configuration [{deviceName}] does not match the license device type [{licenseDeviceType}].";
                return false;
            }

            if (!string.IsNullOrEmpty(typeOfDevice) && !Matches(typeOfDevice, licenseDeviceType))
            {
                reason = reason.AddReason(Reason.NoMatchOfProjectConfigAndLicenseAndConfig);
                details = $"The project configuration [{typeOfDevice}] does not match the license and the device configuration [{licenseDeviceType}].";
                return false;
            }

            reason = reason.RemoveReason(Reason.NoMatchOfConfigAndLicense | Reason.NoMatchOfProjectConfigAndLicenseAndConfig);
            details = string.Empty;
            return true;
        }

        /// <summary>
        /// When the licence does not fit the device configuration, copies the licences made for
        /// that device from the DeviceDescription folder into licenseDirectory; returns the copies.
        /// </summary>
        public static List<string> FindAndCopyCompatibleLicenseIfNeeded(DeviceConfigModel deviceConfig, LicenseModel license, string licenseDirectory)
        {
            string deviceName = deviceConfig?.Device?.Name;
            if (string.IsNullOrEmpty(deviceName) || Matches(deviceName, license?.Oem?.DeviceType))
                return new List<string>();

            return CopyCompatibleLicensesToDirectory(deviceName, licenseDirectory, DefaultDeviceDescriptionDirectory);
        }

        /// <summary>
        /// The licence files under deviceDescriptionDirectory (subfolders included) whose device
        /// type is deviceName; files that can't be read are skipped.
        /// </summary>
        public static List<string> FindCompatibleLicensesInDeviceDescription(string deviceName, string deviceDescriptionDirectory)
        {
            var found = new List<string>();
            if (string.IsNullOrEmpty(deviceName) || string.IsNullOrEmpty(deviceDescriptionDirectory) || !Directory.Exists(deviceDescriptionDirectory))
                return found;

            var parser = new LicenseParser(null);
            foreach (string file in Directory.GetFiles(deviceDescriptionDirectory, "*.lic", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                try
                {
                    if (Matches(deviceName, parser.ReadLicense(file)?.Oem?.DeviceType))
                        found.Add(file);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"License Error: {file} cannot be read: {ex.Message}");
                }
            }
            return found;
        }

        /// <summary>
        /// Copies the licences made for deviceName into targetDirectory (existing files are
        /// overwritten); returns the paths of the copies.
        /// </summary>
        public static List<string> CopyCompatibleLicensesToDirectory(string deviceName, string targetDirectory, string deviceDescriptionDirectory)
        {
            var copied = new List<string>();
            if (string.IsNullOrEmpty(targetDirectory))
                return copied;

            foreach (string source in FindCompatibleLicensesInDeviceDescription(deviceName, deviceDescriptionDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
                string target = Path.Combine(targetDirectory, Path.GetFileName(source));
                File.Copy(source, target, true);
                copied.Add(target);
            }
            return copied;
        }

        private static bool Matches(string a, string b)
        {
            return !string.IsNullOrEmpty(a) && string.Equals(a.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
