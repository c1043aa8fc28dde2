/*
 * Names, as bit flags, why a licence, a device configuration and a project configuration fail to
 * fit, with extensions that add or clear flags and turn a value into a line of text. Callers keep
 * one Reason value and OR each finding into it, as the device-licence validator does through
 * AddReason and RemoveReason.
 */
using System;

namespace EASY.UI.PreCompatibilityCheck.Enumerations
{
    /// <summary>
    /// Why a project, its device configuration and its licence do not fit together; several can
    /// hold at once. None (0) is the start value: no reason found.
    /// </summary>
    [Flags]
    public enum Reason
    {
        /// <summary>
        /// Zero carries no bit, so it can't be tested with a mask; compare it with equality
        /// instead.
        /// </summary>
        None = 0,
        /// <summary>
        /// Each member below is its own power of two, from 1 up to 16384, so any set of them
        /// combines without overlap.
        /// </summary>
        NotSet = 1 << 0,
        Compatible = 1 << 1,
        NoLicense = 1 << 2,
        NoDeviceConfig = 1 << 3,
        NoDeviceInConfig = 1 << 4,
        NoDeviceNameInConfig = 1 << 5,
        CustomDeviceNameInConfig = 1 << 6,
        NoProjectConfig = 1 << 7,
        NoTypeOfDeviceInProjectConfig = 1 << 8,
        NoOemInLicense = 1 << 9,
        NoDeviceTypeInLicense = 1 << 10,
        MultipleLicFiles = 1 << 11,
        NoMatchOfConfigAndLicense = 1 << 12,
        NoMatchOfProjectConfigAndLicenseAndConfig = 1 << 13,
        InvalidDeviceConfig = 1 << 14
    }

    public static class ReasonExtensions
    {
        public static Reason AddReason(this Reason reason, Reason add)
        {
            // OR is idempotent, so adding a flag that is already set leaves the value unchanged.
            return reason | add;
        }

        public static Reason RemoveReason(this Reason reason, Reason remove)
        {
            // Clears only the given bits; e.g. NoLicense | NoMatchOfConfigAndLicense with both
            // match reasons removed is (4 | 4096) & ~(4096 | 8192) = 4, NoLicense.
            return reason & ~remove;
        }

        /// <summary>
        /// The line written to the IDE's output window for one reason.
        /// </summary>
        public static string ToFriendlyString(this Reason reason)
        {
            // Cases match single values only; a combination falls to the default branch.
            switch (reason)
            {
                case Reason.NotSet: return "Compatibility check: not run yet.";
                case Reason.None: return "Compatibility check: nothing found.";
                case Reason.Compatible: return "Compatibility check: licence, device configuration and project configuration are compatible.";
                case Reason.NoLicense: return "Compatibility check: no licence file found.";
                case Reason.NoDeviceConfig: return "Compatibility check: no device configuration found.";
                case Reason.NoDeviceInConfig: return "Compatibility check: the device configuration has no device.";
                case Reason.NoDeviceNameInConfig: return "Compatibility check: the device configuration has no device name.";
                case Reason.CustomDeviceNameInConfig: return "Compatibility check: the device configuration names a custom device.";
                case Reason.NoProjectConfig: return "Compatibility check: no project configuration found.";
                case Reason.NoTypeOfDeviceInProjectConfig: return "Compatibility check: the project configuration has no type of device.";
                case Reason.NoOemInLicense: return "Compatibility check: the licence has no OEM section.";
                case Reason.NoDeviceTypeInLicense: return "Compatibility check: the licence has no device type.";
                case Reason.MultipleLicFiles: return "Compatibility check: several licence files found.";
                case Reason.NoMatchOfConfigAndLicense: return "Compatibility check: the device configuration does not match the licence.";
                case Reason.NoMatchOfProjectConfigAndLicenseAndConfig: return "Compatibility check: the project configuration does not match the licence and the device configuration.";
                case Reason.InvalidDeviceConfig: return "Compatibility check: the device configuration is invalid.";
                // Flags enums print combinations as a comma list, e.g. 12 gives "Compatibility
                // check: NoLicense, NoDeviceConfig".
                default: return "Compatibility check: " + reason;
            }
        }
    }
}
