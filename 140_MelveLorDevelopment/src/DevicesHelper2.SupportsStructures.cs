using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Services;

namespace MelveLor.Development.Selection.Dialogs.Devices
{
    /// <summary>
    /// Questions about the devices (channel kinds and their servers or drivers) the studio knows,
    /// answered from the device sections of the settings store:
    /// Section "Devices/&lt;channel type&gt;/&lt;ProgID&gt;" with Value "SupportsStructures".
    /// </summary>
    public static partial class DevicesHelper2
    {
        /// <summary>
        /// Whether the server or driver progID of a channel of this type takes structured variables;
        /// false when the store does not say so.
        /// </summary>
        public static bool IsChannelSupportedStructures(ChannelTypes channelType, string progID)
        {
            if (Settings.GlobalSettingsFixed == null || string.IsNullOrEmpty(progID))
            {
                return false;
            }
            SettingsSection device = Settings.GlobalSettingsFixed.GetSection("Devices/" + channelType + "/" + progID, false);
            return device != null && device.GetValue<bool>("SupportsStructures", false);
        }
    }
}
