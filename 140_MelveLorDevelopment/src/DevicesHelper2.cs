using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Services;

namespace MelveLor.Development.Selection.Dialogs.Devices
{
    /// <summary>
    /// The device descriptions of the studio's settings (section Devices/&lt;channel type&gt;/&lt;device&gt;):
    /// the device's development file (the assembly with its IDeviceInformation), whether it is one
    /// of the product's own servers (value IsMelveLor) and its help file.
    /// </summary>
    public static partial class DevicesHelper2
    {
        /// <summary>
        /// Element of a device description that holds the device-specific configuration.
        /// </summary>
        private const string DeviceSpecificConfigNodeName = "DeviceSpecificConfiguration";

        private static SettingsSection GetDeviceSection(ChannelTypes channelType, string deviceName)
        {
            if (Settings.GlobalSettingsFixed == null || string.IsNullOrEmpty(deviceName))
            {
                return null;
            }
            return Settings.GlobalSettingsFixed.GetSection("Devices/" + channelType + "/" + deviceName, false);
        }

        /// <summary>
        /// The development file of the device, null when the settings hold none.
        /// </summary>
        public static string GetDevelopmentFile(ChannelTypes channelType, string deviceName)
        {
            string file = GetDeviceSection(channelType, deviceName)?.GetValue("DevelopmentFile", null);
            return string.IsNullOrEmpty(file) ? null : file;
        }

        /// <summary>
        /// The IDeviceInformation the development file implements, null when the file is missing
        /// or holds none.
        /// </summary>
        public static IDeviceInformation GetIDeviceInformation(string developmentFile)
        {
            if (string.IsNullOrEmpty(developmentFile) || !File.Exists(developmentFile))
            {
                return null;
            }
            foreach (Type type in Assembly.LoadFrom(developmentFile).GetExportedTypes())
            {
                if (typeof(IDeviceInformation).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    return (IDeviceInformation)Activator.CreateInstance(type);
                }
            }
            return null;
        }

        public static bool IsMelveLorOPCServer(string serverName)
        {
            return GetDeviceSection(ChannelTypes.VWOPC, serverName)?.GetValue<bool>("IsMelveLor", false) ?? false;
        }

        public static bool IsMelveLorOPCUAServer(string serverName)
        {
            return GetDeviceSection(ChannelTypes.VWOPCUA, serverName)?.GetValue<bool>("IsMelveLor", false) ?? false;
        }

        /// <summary>
        /// true when the device's description holds a device-specific configuration.
        /// </summary>
        public static bool HasIDeviceSpecificConfigNode(ChannelTypes channelType, string deviceName)
        {
            XmlDocument description = GetIDeviceInformation(GetDevelopmentFile(channelType, deviceName))?.Description;
            return description != null && description.GetElementsByTagName(DeviceSpecificConfigNodeName).Count > 0;
        }

        /// <summary>
        /// The colour a device name field shows: the normal colour for a device the settings know,
        /// yellow for one they do not.
        /// </summary>
        public static System.Drawing.Color GetDeviceNotExistsColor(ChannelTypes channelType, string deviceName, System.Drawing.Color normalColor)
        {
            return GetDeviceSection(channelType, deviceName) != null ? normalColor : System.Drawing.Color.Yellow;
        }

        /// <summary>
        /// The file version of the device's development file, empty when there is none.
        /// </summary>
        public static string GetDriverFileVersion(ChannelTypes channelType, string deviceName)
        {
            string file = GetDevelopmentFile(channelType, deviceName);
            return file != null && File.Exists(file) ? System.Diagnostics.FileVersionInfo.GetVersionInfo(file).FileVersion ?? string.Empty : string.Empty;
        }

        /// <summary>
        /// Opens the help file that the configuration node names (attribute HelpFile), or else the
        /// device's help file from the settings.
        /// </summary>
        public static void ShowHelpFile(Control parent, XmlNode configurationNode, ChannelTypes channelType, string deviceName)
        {
            string helpFile = configurationNode?.Attributes?["HelpFile"]?.Value;
            if (string.IsNullOrEmpty(helpFile))
            {
                helpFile = GetDeviceSection(channelType, deviceName)?.GetValue("HelpFile", null);
            }
            if (!string.IsNullOrEmpty(helpFile) && File.Exists(helpFile))
            {
                Help.ShowHelp(parent, helpFile);
            }
        }
    }
}
