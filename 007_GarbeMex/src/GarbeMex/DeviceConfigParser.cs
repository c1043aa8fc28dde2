using System;
using System.IO;
using System.Xml.Serialization;

namespace GarbeMex
{
    /// <summary>
    /// The device configuration of a project ("&lt;project&gt;.Device.config" in the project folder):
    /// which target device the project is made for.
    /// <code>&lt;DeviceConfig&gt;&lt;Device&gt;&lt;Name&gt;c430&lt;/Name&gt;&lt;/Device&gt;&lt;/DeviceConfig&gt;</code>
    /// </summary>
    [XmlRoot("DeviceConfig")]
    public partial class DeviceConfigModel
    {
        public DeviceModel Device { get; set; }
    }

    public partial class DeviceModel
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Reads a device configuration file; a missing or unreadable file throws.
    /// </summary>
    public partial class DeviceConfigParser
    {
        private readonly Action<string> log;

        public DeviceConfigParser(Action<string> log)
        {
            this.log = log;
        }

        public DeviceConfigModel ReadConfig(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                DeviceConfigModel model = (DeviceConfigModel)new XmlSerializer(typeof(DeviceConfigModel)).Deserialize(stream);
                if (log != null)
                {
                    log("Device configuration read: " + fileName);
                }
                return model;
            }
        }
    }
}
