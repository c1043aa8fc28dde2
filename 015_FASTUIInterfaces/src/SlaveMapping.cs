/*
 * XML-serializable slave device mapping: a root SlaveMapping element carries a SchemaVersion
 * attribute and repeated SlaveDevice children. Each child names a communication path and an LDP
 * and an LXD file, the same three fields that ILXDErrorIDList exposes.
 */
namespace FAST.UI.LXD.Contracts
{
    /// <summary>
    /// Root element in no namespace; with IsNullable false, a null instance is not written with
    /// xsi:nil.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class SlaveMapping
    {
        private SlaveMappingSlaveDevice[] slaveDeviceField;

        private decimal schemaVersionField;

        /// <summary>
        /// Each array item becomes its own SlaveDevice element directly under the root, with no
        /// wrapping element around them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("SlaveDevice")]
        public SlaveMappingSlaveDevice[] SlaveDevice
        {
            get => this.slaveDeviceField;
            set => this.slaveDeviceField = value;
        }

        /// <summary>
        /// Written as an attribute of the root element rather than as a child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SchemaVersion
        {
            get => this.schemaVersionField;
            set => this.schemaVersionField = value;
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SlaveMappingSlaveDevice
    {
        private string communicationPathField;

        private string ldpFileField;

        private string lxdFileField;

        /// <summary>
        /// With no XML attributes, each of these three properties is serialized as a child element
        /// named after the property.
        /// </summary>
        public string CommunicationPath
        {
            get => this.communicationPathField;
            set => this.communicationPathField = value;
        }

        public string LdpFile
        {
            get => this.ldpFileField;
            set => this.ldpFileField = value;
        }

        public string LxdFile
        {
            get => this.lxdFileField;
            set => this.lxdFileField = value;
        }
    }
}
