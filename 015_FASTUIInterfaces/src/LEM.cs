/*
 * Maps an XML document of components and their event entries to nested classes that
 * System.Xml.Serialization reads and writes. An XmlSerializer built for LanrovelXmlDocument reads
 * the root element into it. It fills DescriptionInformation from one child element and Component
 * from each repeated Component child, and each LEMComponent in turn collects its repeated Entry
 * children. Members marked XmlAttribute map to attributes and unmarked ones map to child elements
 * of the same name. The classes hold no logic, so values are checked only by the serializer's type
 * and range conversion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
namespace FAST.UI.Interfaces
{

    /// <summary>
    /// Acts only as a container. Because the document classes are nested here, their full names
    /// differ from the same-named classes nested in LMH within the same namespace.
    /// </summary>
    public class LEM
    {
        /// <summary>
        /// Root type. No ElementName is given, so the serializer uses the class name
        /// LanrovelXmlDocument as the root element name, in no namespace, and IsNullable false
        /// means a null root is not written with xsi:nil.
        /// </summary>
        [System.SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        [XmlRootAttribute(Namespace = "", IsNullable = false)]
        public class LanrovelXmlDocument : ILEM
        {

            private LEMDescriptionInformation descriptionInformationField;

            /// <summary>
            /// Filled from every Component element directly under the root, with no wrapping
            /// element. When the list is null the serializer creates it, then appends items in
            /// document order, and a null or empty list writes no Component elements.
            /// </summary>
            private List<LEMComponent> componentField;

            /// <summary>
            /// Written as the SchemaVersion attribute. As a value type it is always written, and a
            /// document without the attribute leaves it at 0. The text is converted
            /// culture-independently, so 1.5 reads the same under any locale.
            /// </summary>
            private decimal schemaVersionField;

            /// <summary>
            /// Read from the Lang attribute and left null when that attribute is missing; a null
            /// value writes no attribute.
            /// </summary>
            private string langField;

            /// <remarks/>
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

            /// <remarks/>
            [XmlElement("Component")]
            public List<LEMComponent> Component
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

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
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

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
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


        /// <remarks/>
        [System.SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType = true)]
        [DesignerCategoryAttribute("code")]
        public class LEMDescriptionInformation : ILEMDescriptionInformation
        {

            /// <summary>
            /// Header element: Modification is a child element, while DocumentVersion, Creation and
            /// PDBID are attributes on the DescriptionInformation element itself.
            /// </summary>
            private LEMDescriptionInformationModification modificationField;

            private string documentVersionField;

            /// <summary>
            /// Uses the xs:dateTime text form. Without the attribute it stays DateTime.MinValue,
            /// and malformed text makes deserialization throw.
            /// </summary>
            private System.DateTime creationField;

            private string pDBIDField;

            /// <remarks/>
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

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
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

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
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

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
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
        /// <remarks/>
        [System.SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType = true)]
        [DesignerCategoryAttribute("code")]
        public class LEMDescriptionInformationModification : ILEMDescriptionInformationModification
        {

            /// <summary>
            /// The element carries its timestamp in a DateTime attribute and its free text as
            /// element content through XmlText on Value. For example, a Modification element whose
            /// content is edited gives Value "edited".
            /// </summary>
            private System.DateTime dateTimeField;

            private string valueField;

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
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

            /// <remarks/>
            [System.Xml.Serialization.XmlTextAttribute()]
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


        /// <remarks/>
        [System.SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType = true)]
        [DesignerCategoryAttribute("code")]
        public class LEMComponent : ILEMComponent
        {

            /// <summary>
            /// None of these members carries XmlAttribute, so each maps to a child element of the
            /// same name inside the Component element.
            /// </summary>
            private string nameField;

            private string instanceIdField;

            /// <summary>
            /// Layer and the other byte members accept only 0 to 255. Text outside that range, or
            /// text that is not a number, makes XmlSerializer throw InvalidOperationException.
            /// </summary>
            private byte layerField;

            private string textRefIdField;

            /// <summary>
            /// Holds whatever the document or caller sets. Nothing in this class derives it from
            /// the Severity values of the entries in Entry.
            /// </summary>
            private byte actHighestSeverityField;

            private string cmpInfoField;

            /// <summary>
            /// Filled from repeated Entry elements placed directly inside Component, with no
            /// wrapper, in document order; a null list writes no Entry elements.
            /// </summary>
            private List<LEMComponentEntry> entryField;

            public string Name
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

            public string InstanceId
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

            public byte Layer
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

            public string TextRefId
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

            public byte ActHighestSeverity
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

            public string CmpInfo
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

            [System.Xml.Serialization.XmlElementAttribute("Entry")]
            public List<LEMComponentEntry> Entry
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
        }


        /// <remarks/>
        [System.SerializableAttribute()]
        [XmlTypeAttribute(AnonymousType = true)]
        [DesignerCategoryAttribute("code")]
        public class LEMComponentEntry : ILEMComponentEntry
        {

            /// <summary>
            /// Each member maps to a child element of Entry. EventId stays text, while the others
            /// are parsed as numbers on read.
            /// </summary>
            private string eventIdField;

            /// <summary>
            /// As a ushort it accepts 0 to 65535, so a larger reference in the document fails
            /// deserialization.
            /// </summary>
            private ushort eventTextRefIdField;

            /// <summary>
            /// EventState through Control are bytes with the same 0 to 255 limit. These classes
            /// never interpret their codes.
            /// </summary>
            private byte eventStateField;

            private byte severityField;

            private byte targetGroupField;

            private byte priorityField;

            private byte controlField;

            public string EventId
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

            public ushort EventTextRefId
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

            public byte EventState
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

            public byte Severity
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

            public byte TargetGroup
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

            public byte Priority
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

            public byte Control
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
