using System.Xml.Linq;

namespace MelveLor.Development
{
    /// <summary>
    /// The settings section of the studio's device manager.
    /// </summary>
    public class DeviceSettingsSection : SettingsSection
    {
        public DeviceSettingsSection(XElement element)
            : base(element)
        {
        }
    }
}
