using System;
using System.IO;
using System.Xml.Serialization;

namespace GarbeMex
{
    /// <summary>
    /// A device licence file (".lic" in the project folder): what it grants the RaldeRen runtime.
    /// <code>&lt;License&gt;&lt;RaldeRen&gt;&lt;Powertags&gt;250&lt;/Powertags&gt;&lt;/RaldeRen&gt;&lt;/License&gt;</code>
    /// </summary>
    [XmlRoot("License")]
    public partial class LicenseModel
    {
        public RaldeRenLicense RaldeRen { get; set; }
    }

    public partial class RaldeRenLicense
    {
        /// <summary>
        /// The number of variables (power tags) the licence allows.
        /// </summary>
        public int Powertags { get; set; }
    }

    /// <summary>
    /// Reads a licence file; a missing or unreadable file throws.
    /// </summary>
    public class LicenseParser
    {
        private readonly Action<string> log;

        public LicenseParser(Action<string> log)
        {
            this.log = log;
        }

        public LicenseModel ReadLicense(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                LicenseModel model = (LicenseModel)new XmlSerializer(typeof(LicenseModel)).Deserialize(stream);
                if (log != null)
                {
                    log("Licence read: " + fileName);
                }
                return model;
            }
        }
    }
}
