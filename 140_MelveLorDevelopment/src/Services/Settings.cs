using System.IO;
using System.Xml.Linq;
using MelveLor.Development;

namespace MelveLor.Development.Services
{
    /// <summary>
    /// The studio's settings store. The studio creates it once at start with its fixed (installed)
    /// settings file; until then Instance is null. The file holds nested Section elements, each with
    /// a Name and Value elements:
    /// &lt;Settings&gt;&lt;Section Name="DeviceManager"&gt;...&lt;Value Name="assembly"&gt;...&lt;/Value&gt;&lt;/Section&gt;&lt;/Settings&gt;
    /// </summary>
    public partial class Settings
    {
        public static Settings Instance { get; private set; }

        /// <summary>
        /// The root section of the fixed settings file.
        /// </summary>
        public static SettingsSection GlobalSettingsFixed { get; private set; }

        /// <summary>
        /// A missing file gives an empty store.
        /// </summary>
        public Settings(string globalSettingsFixedFile)
        {
            XElement root = File.Exists(globalSettingsFixedFile)
                ? XDocument.Load(globalSettingsFixedFile).Root
                : new XElement("Settings");
            GlobalSettingsFixed = new SettingsSection(root);
            Instance = this;
        }
    }
}
