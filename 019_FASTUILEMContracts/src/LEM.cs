/*
 * Defines the XmlSerializer object model for one document. LanrovelXmlDocument is the root. It
 * holds one LEMDescriptionInformation, which holds one LEMDescriptionInformationModification, and
 * a list of LEMComponent, each of which holds a list of LEMComponentEntry. Every class is a bag of
 * private fields behind get/set properties, with no validation and no shared state, so only the
 * XML attributes on the properties decide the document's shape. Each class implements the matching
 * Contracts interface, and those interfaces name these nested classes in their property types.
 */
namespace FAST.UI.LEM.Contracts
{
    using System.Xml.Serialization;
    using System;

    /// <summary>
    /// Container only: the XML shapes are the nested classes, and XmlSerializer names the root
    /// element after LanrovelXmlDocument because its root attribute sets no ElementName.
    /// </summary>
    public class LEM
    {
        /// <summary>
        /// Serializable allows runtime serialization of the private fields. Namespace "" puts the
        /// root element in no XML namespace. DesignerCategory("code") makes Visual Studio open the
        /// file in the code editor rather than a designer.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class LanrovelXmlDocument : ILEM
        {

            private LEMDescriptionInformation descriptionInformationField;

            private System.Collections.Generic.List<LEMComponent> componentField;

            private decimal schemaVersionField;

            private string langField;

            /// <summary>
            /// Carries no XmlElement attribute, so the child element takes the property name
            /// DescriptionInformation, and a null value leaves that element out on write.
            /// </summary>
            public LEMDescriptionInformation DescriptionInformation
            {
                get
                {
                    return this.descriptionInformationField;
                }
                set
                {
                    this.descriptionInformationField = value;
                }

            }

            /// <summary>
            /// XmlElement on a list flattens it: each item is written as a sibling
            /// &lt;Component&gt; element directly under the root, with no wrapping list element, so
            /// two components give two consecutive Component elements.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Component")]
            public System.Collections.Generic.List<LEMComponent> Component
            {
                get
                {
                    return this.componentField;
                }
                set
                {
                    this.componentField = value;
                }
            }

            /// <summary>
            /// Written as an attribute of the root. Because decimal is a value type it is always
            /// emitted, as 0 when never set, and a non-numeric attribute value makes
            /// deserialization fail.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute()]
            public decimal SchemaVersion
            {
                get
                {
                    return this.schemaVersionField;
                }
                set
                {
                    this.schemaVersionField = value;
                }
            }

            [System.Xml.Serialization.XmlAttribute()]
            public string Lang
            {
                get
                {
                    return this.langField;
                }
                set
                {
                    this.langField = value;
                }
            }
        }


        /// <summary>
        /// Holds the document metadata. Its three scalar properties become attributes of the
        /// DescriptionInformation element, and Modification becomes that element's only child
        /// element.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class LEMDescriptionInformation : ILEMDescriptionInformation
        {

            private LEMDescriptionInformationModification modificationField;

            private string documentVersionField;

            private System.DateTime creationField;

            private string pDBIDField;

            /// <summary>
            /// Serialized as a child element named Modification, shaped by
            /// LEMDescriptionInformationModification below, and omitted when null.
            /// </summary>
            public LEMDescriptionInformationModification Modification
            {
                get
                {
                    return this.modificationField;
                }
                set
                {
                    this.modificationField = value;
                }
            }

            [System.Xml.Serialization.XmlAttribute()]
            public string DocumentVersion
            {
                get
                {
                    return this.documentVersionField;
                }
                set
                {
                    this.documentVersionField = value;
                }
            }

            /// <summary>
            /// An xs:dateTime attribute: its text has to parse as an XML date-time or
            /// deserialization fails, and an unset value is still written as the default DateTime.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute()]
            public System.DateTime Creation
            {
                get
                {
                    return this.creationField;
                }
                set
                {
                    this.creationField = value;
                }
            }

            [System.Xml.Serialization.XmlAttribute()]
            public string PDBID
            {
                get
                {
                    return this.pDBIDField;
                }
                set
                {
                    this.pDBIDField = value;
                }
            }
        }


        /// <summary>
        /// Produces an element whose DateTime is an attribute and whose Value is the element's own
        /// text, for example &lt;Modification DateTime="..."&gt;note&lt;/Modification&gt;. It has
        /// no child elements.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class LEMDescriptionInformationModification : ILEMDescriptionInformationModification
        {

            private System.DateTime dateTimeField;

            private string valueField;

            /// <summary>
            /// Like Creation, this is a value-type attribute, so it is always emitted and must
            /// parse as xs:dateTime when read.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute()]
            public System.DateTime DateTime
            {
                get
                {
                    return this.dateTimeField;
                }
                set
                {
                    this.dateTimeField = value;
                }
            }

            /// <summary>
            /// XmlText maps this string to the element's character content rather than to a child
            /// element or an attribute.
            /// </summary>
            [System.Xml.Serialization.XmlText()]
            public string Value
            {
                get
                {
                    return this.valueField;
                }
                set
                {
                    this.valueField = value;
                }
            }
        }


        /// <summary>
        /// One component record. XmlElement maps each short property name to a longer element name,
        /// so the XML reads &lt;Name&gt;, &lt;InstanceId&gt;, &lt;Layer&gt; and so on.
        /// ILEMComponent repeats the same mapping, so a rename on either side has to be matched on
        /// the other.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class LEMComponent : ILEMComponent
        {

            private string nameField;

            private string instanceIdField;

            private byte layerField;

            private string textRefIdField;

            private byte actHighestSeverityField;

            private string cmpInfoField;

            private System.Collections.Generic.List<LEMComponentEntry> entryField;

            private ushort eventTextRefIdField;

            private ushort eventId;

            private uint eventTimeStampLow;

            private uint eventTimeStampHigh;

            [System.Xml.Serialization.XmlElement("Name")]
            public string N
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }

            [System.Xml.Serialization.XmlElement("InstanceId")]
            public string IID
            {
                get
                {
                    return this.instanceIdField;
                }
                set
                {
                    this.instanceIdField = value;
                }
            }

            /// <summary>
            /// Layer is a byte, so an element value outside 0–255, such as 300, makes
            /// deserialization fail rather than wrap. The same holds for ActHighestSeverity.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Layer")]
            public byte L
            {
                get
                {
                    return this.layerField;
                }
                set
                {
                    this.layerField = value;
                }
            }

            [System.Xml.Serialization.XmlElement("TextRefId")]
            public string TRID
            {
                get
                {
                    return this.textRefIdField;
                }
                set
                {
                    this.textRefIdField = value;
                }
            }

            [System.Xml.Serialization.XmlElement("ActHighestSeverity")]
            public byte AHS
            {
                get
                {
                    return this.actHighestSeverityField;
                }
                set
                {
                    this.actHighestSeverityField = value;
                }
            }

            [System.Xml.Serialization.XmlElement("CmpInfo")]
            public string CI
            {
                get
                {
                    return this.cmpInfoField;
                }
                set
                {
                    this.cmpInfoField = value;
                }
            }

            /// <summary>
            /// Flattened in the same way as Component on the root: each LEMComponentEntry becomes a
            /// repeated &lt;Entry&gt; child of this Component, so a component with three entries
            /// contains three Entry elements and no wrapper.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Entry")]
            public System.Collections.Generic.List<LEMComponentEntry> E
            {
                get
                {
                    return this.entryField;
                }
                set
                {
                    this.entryField = value;
                }
            }

            /// <summary>
            /// A ushort (0–65535), while TextRefId above is a string, so the two reference ids
            /// accept different XML content.
            /// </summary>
            [System.Xml.Serialization.XmlElement("EventTextRefId")]
            public ushort ETRID
            {
                get
                {
                    return this.eventTextRefIdField;
                }
                set
                {
                    this.eventTextRefIdField = value;
                }
            }

            /// <summary>
            /// The low and high timestamp values are independent uint elements (0–4294967295 each),
            /// and nothing in this class combines them into one value.
            /// </summary>
            [System.Xml.Serialization.XmlElement("EventTimeStampLow")]
            public uint ETSL
            {
                get
                {
                    return this.eventTimeStampLow;
                }
                set
                {
                    this.eventTimeStampLow = value;
                }
            }

            [System.Xml.Serialization.XmlElement("EventTimeStampHigh")]
            public uint ETSH
            {
                get
                {
                    return this.eventTimeStampHigh;
                }
                set
                {
                    this.eventTimeStampHigh = value;
                }
            }
            /// <summary>
            /// EventId is a ushort here but a string on LEMComponentEntry, so comparing the two
            /// needs a conversion. Non-numeric EventId text fails deserialization here but is
            /// accepted in an entry.
            /// </summary>
            [System.Xml.Serialization.XmlElement("EventId")]
            public ushort EID
            {
                get
                {
                    return this.eventId;
                }
                set
                {
                    this.eventId = value;
                }
            }
        }


        /// <summary>
        /// One entry inside a component, written as an &lt;Entry&gt; element whose children
        /// XmlElement names. Six of its seven values are value types, so they are always written,
        /// as 0 when unset.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class LEMComponentEntry : ILEMComponentEntry
        {

            private string eventIdField;

            private ushort eventTextRefIdField;

            private byte eventStateField;

            private byte severityField;

            private byte targetGroupField;

            private byte priorityField;

            private byte controlField;

            /// <summary>
            /// A string here, so any text is accepted on read, and a null value is left out on
            /// write.
            /// </summary>
            [System.Xml.Serialization.XmlElement("EventId")]
            public string EID
            {
                get
                {
                    return this.eventIdField;
                }
                set
                {
                    this.eventIdField = value;
                }
            }

            [System.Xml.Serialization.XmlElement("EventTextRefId")]
            public ushort ETRID
            {
                get
                {
                    return this.eventTextRefIdField;
                }
                set
                {
                    this.eventTextRefIdField = value;
                }
            }

            /// <summary>
            /// EventState, Severity, TargetGroup, Priority and Control are bytes: each XML value
            /// must be an integer from 0 to 255, so &lt;Severity&gt;256&lt;/Severity&gt; fails
            /// deserialization.
            /// </summary>
            [System.Xml.Serialization.XmlElement("EventState")]
            public byte ES
            {
                get
                {
                    return this.eventStateField;
                }
                set
                {
                    this.eventStateField = value;
                }
            }

            [System.Xml.Serialization.XmlElement("Severity")]
            public byte S
            {
                get
                {
                    return this.severityField;
                }
                set
                {
                    this.severityField = value;
                }
            }

            [System.Xml.Serialization.XmlElement("TargetGroup")]
            public byte TG
            {
                get
                {
                    return this.targetGroupField;
                }
                set
                {
                    this.targetGroupField = value;
                }
            }

            [System.Xml.Serialization.XmlElement("Priority")]
            public byte P
            {
                get
                {
                    return this.priorityField;
                }
                set
                {
                    this.priorityField = value;
                }
            }

            /// <summary>
            /// The interface declares Control first while this class declares it last. The element
            /// name, not declaration order, is what ties the two together.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Control")]
            public byte C
            {
                get
                {
                    return this.controlField;
                }
                set
                {
                    this.controlField = value;
                }
            }
        }
    }
}
