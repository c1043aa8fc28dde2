/*
 * Holds the remaining device settings carried by DeviceModel and its small nested models, and
 * writes a whole DeviceConfigModel to an XML file with XmlSerializer. WriteConfig creates the
 * target folder first and then replaces the file. It reports the outcome through the parser's
 * optional log delegate. Any write or serialization error becomes a false result rather than an
 * exception, and only a null config throws.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace GarbeMex
{
    // The rest of the device configuration that the EASY UI pre-compatibility check (006) reads,
    // repairs and writes back into "<project>.Device.config".
    public partial class DeviceModel
    {
        public string Vendor { get; set; }
        public string StartURL { get; set; }
        public string DeploymentDirectory { get; set; }
        public PlatformModel Platform { get; set; }
        public DisplayModel Display { get; set; }
        public RestrictionsModel Restrictions { get; set; }
        public DeviceCommunicationModel Communication { get; set; }
    }

    public class PlatformModel
    {
        public string Type { get; set; }
    }

    public class DisplayModel
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public string Type { get; set; }
    }

    public class RestrictionsModel
    {
        public bool Enabled { get; set; }
    }

    public class DeviceCommunicationModel
    {
        public string SelectedDeviceCommunicator { get; set; }
    }

    public partial class DeviceConfigParser
    {
        public DeviceConfigParser() : this(null)
        {
        }

        /// <summary>
        /// Writes the configuration over the file (its folder is created when missing); false when
        /// it cannot be written.
        /// </summary>
        public bool WriteConfig(DeviceConfigModel config, string fileName)
        {
            if (config == null)
                throw new ArgumentNullException(nameof(config));

            try
            {
                // For a bare name such as "Device.config" the folder part is empty, so no
                // directory is created and the path resolves against the current directory. For a
                // rooted path whose folder is missing, that folder and any missing parents are
                // created.
                string directory = Path.GetDirectoryName(fileName);
                if (!string.IsNullOrEmpty(directory))
                    Directory.CreateDirectory(directory);

                // XmlWriter.Create truncates an existing file, and Indent puts each element on its
                // own line. The using block closes the file before success is logged, so an error
                // raised while flushing on dispose still lands in the catch.
                using (XmlWriter writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
                {
                    new XmlSerializer(typeof(DeviceConfigModel)).Serialize(writer, config);
                }
                log?.Invoke("Device configuration written: " + fileName);
                return true;
            }
            catch (Exception ex)
            {
                // Only the exception message reaches the log and the caller sees just false; a
                // file truncated before the failure stays as it is.
                log?.Invoke("Device configuration not written: " + fileName + ": " + ex.Message);
                return false;
            }
        }
    }
}
