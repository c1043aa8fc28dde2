/*
 * Maps an XML document that describes a device, its components, services and processes, and two
 * component trees to nested classes for System.Xml.Serialization. LanrovelXmlDocument is the root.
 * Components, Services and Processes are each read from a wrapper element that holds repeated item
 * elements. ApplicationView and CommunicationView each hold one root component whose nested
 * Component children form a tree of any depth. Nothing here cross-checks values between sections,
 * such as a component's ParentProcessPID against a process PID, and every check on the data
 * happens in the serializer's type conversion.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace FAST.UI.Interfaces
{
    /// <remarks/>
    public class LMH
    {
        /// <remarks/>
        [System.SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        [XmlRootAttribute(Namespace = "", IsNullable = false)]
        public class LanrovelXmlDocument : ILMH
        {

            /// <summary>
            /// Root type. Its element name defaults to the class name, the same as the LEM root, so
            /// the type the serializer is built for decides which class a document is read into.
            /// </summary>
            private LMHDescriptionInformation descriptionInformationField;

            /// <summary>
            /// Read from one DeviceInfo child element and left null when that element is absent.
            /// </summary>
            private LMHDeviceInfo deviceInfoField;

            /// <summary>
            /// XmlArrayItem makes each Component child of a Components wrapper element one array
            /// entry. A missing wrapper leaves the array null, and IsNullable false means null
            /// entries are skipped on write rather than emitted with xsi:nil.
            /// </summary>
            private LMHComponent[] componentsField;

            /// <summary>
            /// Uses the same wrapper pattern as Components, with Service items inside a Services
            /// element.
            /// </summary>
            private LMHService[] servicesField;

            /// <summary>
            /// Uses the same wrapper pattern, with Process items inside a Processes element.
            /// </summary>
            private LMHProcess[] processesField;

            /// <summary>
            /// Holds the root of the application tree; the nesting is described on
            /// LMHApplicationViewComponent.
            /// </summary>
            private LMHApplicationView applicationViewField;

            /// <summary>
            /// Holds the root of a second tree built from its own node type, parallel to
            /// ApplicationView.
            /// </summary>
            private LMHCommunicationView communicationViewField;

            /// <summary>
            /// Written as an attribute on the root. Being a value type it is always written, and it
            /// stays 0 when the document omits it.
            /// </summary>
            private decimal schemaVersionField;

            /// <summary>
            /// Read from the Lang attribute; null means the attribute is absent on read and omitted
            /// on write.
            /// </summary>
            private string langField;

            /// <remarks/>
            public LMHDescriptionInformation DescriptionInformation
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
            public LMHDeviceInfo DeviceInfo
            {
                get
                {
                    return this.deviceInfoField;
                }
                set
                {
                    this.deviceInfoField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlArrayItemAttribute("Component", IsNullable = false)]
            public LMHComponent[] Components
            {
                get
                {
                    return this.componentsField;
                }
                set
                {
                    this.componentsField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlArrayItemAttribute("Service", IsNullable = false)]
            public LMHService[] Services
            {
                get
                {
                    return this.servicesField;
                }
                set
                {
                    this.servicesField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlArrayItemAttribute("Process", IsNullable = false)]
            public LMHProcess[] Processes
            {
                get
                {
                    return this.processesField;
                }
                set
                {
                    this.processesField = value;
                }
            }

            /// <remarks/>
            public LMHApplicationView ApplicationView
            {
                get
                {
                    return this.applicationViewField;
                }
                set
                {
                    this.applicationViewField = value;
                }
            }

            /// <remarks/>
            public LMHCommunicationView CommunicationView
            {
                get
                {
                    return this.communicationViewField;
                }
                set
                {
                    this.communicationViewField = value;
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
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        public class LMHDescriptionInformation : ILMHDescriptionInformation
        {

            /// <summary>
            /// Same shape as the LEM header: Modification is a child element, and DocumentVersion,
            /// Creation and PDBID are attributes of DescriptionInformation.
            /// </summary>
            private LMHDescriptionInformationModification modificationField;

            private string documentVersionField;

            /// <summary>
            /// Parsed as xs:dateTime. It stays DateTime.MinValue when the attribute is missing, and
            /// malformed text makes deserialization throw.
            /// </summary>
            private System.DateTime creationField;

            private string pDBIDField;

            /// <remarks/>
            public LMHDescriptionInformationModification Modification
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
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        public class LMHDeviceInfo : ILMHDeviceInfo
        {

            /// <summary>
            /// Name, Application and DeviceGuid are child elements kept as plain strings.
            /// DeviceGuid is not parsed as a Guid, so any text is accepted unchanged.
            /// </summary>
            private string nameField;

            private string applicationField;

            private string deviceGuidField;

            /// <remarks/>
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

            /// <remarks/>
            public string Application
            {
                get
                {
                    return this.applicationField;
                }
                set
                {
                    this.applicationField = value;
                }
            }

            /// <remarks/>
            public string DeviceGuid
            {
                get
                {
                    return this.deviceGuidField;
                }
                set
                {
                    this.deviceGuidField = value;
                }
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        public class LMHDescriptionInformationModification : ILMHDescriptionInformationModification
        {

            /// <summary>
            /// Carries its timestamp as an attribute and its text as element content through
            /// XmlText on Value.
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
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        public class LMHComponent : ILMHComponent
        {

            /// <summary>
            /// Each member maps to a child element of Component because none carries XmlAttribute.
            /// Value-typed members are always written, even when they were never set.
            /// </summary>
            private string nameField;

            private string instancePathField;

            /// <summary>
            /// Decimal, so fractional text such as 1.5 is accepted and kept exactly rather than
            /// rounded.
            /// </summary>
            private decimal componentTypeField;

            private byte layerField;

            private string instanceIDField;

            /// <summary>
            /// A byte rather than a bool, so the element must hold a number from 0 to 255; text
            /// such as true fails to deserialize.
            /// </summary>
            private byte activeField;

            /// <summary>
            /// Typed as object. On read, content without an xsi:type attribute arrives as an
            /// XmlNode array, so callers must check the runtime type. Writing a custom class the
            /// serializer does not know throws InvalidOperationException.
            /// </summary>
            private object communicationPathField;

            /// <summary>
            /// Kept as text and not parsed as a DateTime, so whatever format the document uses
            /// comes through unchanged.
            /// </summary>
            private string registrationTimeField;

            /// <summary>
            /// As a ushort it is limited to 0 to 65535, and larger text fails deserialization.
            /// Nothing in this class ties it to an entry in the root Processes array.
            /// </summary>
            private ushort parentProcessPIDField;

            /// <summary>
            /// Wraps exactly one Service element.
            /// </summary>
            private LMHComponentServiceRegistrations serviceRegistrationsField;

            /// <summary>
            /// Read from a RelationshipRegistrations wrapper holding Relationship items. It follows
            /// the same null and IsNullable rules as the root arrays.
            /// </summary>
            private LMHComponentRelationship[] relationshipRegistrationsField;

            /// <remarks/>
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

            /// <remarks/>
            public string InstancePath
            {
                get
                {
                    return this.instancePathField;
                }
                set
                {
                    this.instancePathField = value;
                }
            }

            /// <remarks/>
            public decimal ComponentType
            {
                get
                {
                    return this.componentTypeField;
                }
                set
                {
                    this.componentTypeField = value;
                }
            }

            /// <remarks/>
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

            /// <remarks/>
            public string InstanceID
            {
                get
                {
                    return this.instanceIDField;
                }
                set
                {
                    this.instanceIDField = value;
                }
            }

            /// <remarks/>
            public byte Active
            {
                get
                {
                    return this.activeField;
                }
                set
                {
                    this.activeField = value;
                }
            }

            /// <remarks/>
            public object CommunicationPath
            {
                get
                {
                    return this.communicationPathField;
                }
                set
                {
                    this.communicationPathField = value;
                }
            }

            /// <remarks/>
            public string RegistrationTime
            {
                get
                {
                    return this.registrationTimeField;
                }
                set
                {
                    this.registrationTimeField = value;
                }
            }

            /// <remarks/>
            public ushort ParentProcessPID
            {
                get
                {
                    return this.parentProcessPIDField;
                }
                set
                {
                    this.parentProcessPIDField = value;
                }
            }

            /// <remarks/>
            public LMHComponentServiceRegistrations ServiceRegistrations
            {
                get
                {
                    return this.serviceRegistrationsField;
                }
                set
                {
                    this.serviceRegistrationsField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlArrayItemAttribute("Relationship", IsNullable = false)]
            public LMHComponentRelationship[] RelationshipRegistrations
            {
                get
                {
                    return this.relationshipRegistrationsField;
                }
                set
                {
                    this.relationshipRegistrationsField = value;
                }
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        public class LMHComponentServiceRegistrations : ILMHComponentServiceRegistrations
        {

            /// <summary>
            /// Only one Service child is mapped here, unlike the root Services array.
            /// </summary>
            private LMHComponentServiceRegistrationsService serviceField;

            /// <remarks/>
            public LMHComponentServiceRegistrationsService Service
            {
                get
                {
                    return this.serviceField;
                }
                set
                {
                    this.serviceField = value;
                }
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        public class LMHComponentServiceRegistrationsService : ILMHComponentServiceRegistrationsService
        {

            private string nameField;

            /// <summary>
            /// Mapped to the Service-Id element, a name that cannot be a C# identifier. As a byte
            /// it accepts 0 to 255.
            /// </summary>
            private byte serviceIdField;

            /// <remarks/>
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

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("Service-Id")]
            public byte ServiceId
            {
                get
                {
                    return this.serviceIdField;
                }
                set
                {
                    this.serviceIdField = value;
                }
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        public class LMHComponentRelationship : ILMHComponentRelationship
        {

            private string nameField;

            /// <summary>
            /// Mapped to the Relationship-Id element and limited to the byte range 0 to 255.
            /// </summary>
            private byte relationshipIdField;

            /// <summary>
            /// Kept as text; nothing here resolves it to another component's InstanceID.
            /// </summary>
            private string parentIDField;

            /// <remarks/>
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

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("Relationship-Id")]
            public byte RelationshipId
            {
                get
                {
                    return this.relationshipIdField;
                }
                set
                {
                    this.relationshipIdField = value;
                }
            }

            /// <remarks/>
            public string ParentID
            {
                get
                {
                    return this.parentIDField;
                }
                set
                {
                    this.parentIDField = value;
                }
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        public class LMHService : ILMHService
        {

            /// <summary>
            /// Item of the root Services array. Its members are child elements of each Service
            /// item.
            /// </summary>
            private string nameField;

            /// <summary>
            /// Service-Id element name, byte range 0 to 255.
            /// </summary>
            private byte serviceIdField;

            /// <summary>
            /// A byte, so only a whole number from 0 to 255 is valid: 2 reads, while 2.1 makes
            /// deserialization throw.
            /// </summary>
            private byte versionField;

            /// <summary>
            /// Kept as text, not parsed as a DateTime.
            /// </summary>
            private string registrationTimeField;

            /// <remarks/>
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

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("Service-Id")]
            public byte ServiceId
            {
                get
                {
                    return this.serviceIdField;
                }
                set
                {
                    this.serviceIdField = value;
                }
            }

            /// <remarks/>
            public byte Version
            {
                get
                {
                    return this.versionField;
                }
                set
                {
                    this.versionField = value;
                }
            }

            /// <remarks/>
            public string RegistrationTime
            {
                get
                {
                    return this.registrationTimeField;
                }
                set
                {
                    this.registrationTimeField = value;
                }
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        public class LMHProcess : ILMHProcess
        {

            /// <summary>
            /// Item of the root Processes array; each member is a child element of a Process item.
            /// </summary>
            private string nameField;

            /// <summary>
            /// As a ushort, PID text above 65535 fails deserialization.
            /// </summary>
            private ushort pIDField;

            private string registrationTimeField;

            /// <remarks/>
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

            /// <remarks/>
            public ushort PID
            {
                get
                {
                    return this.pIDField;
                }
                set
                {
                    this.pIDField = value;
                }
            }

            /// <remarks/>
            public string RegistrationTime
            {
                get
                {
                    return this.registrationTimeField;
                }
                set
                {
                    this.registrationTimeField = value;
                }
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        public class LMHApplicationView : ILMHApplicationView
        {

            /// <summary>
            /// Holds a single root Component, and all further levels hang beneath it.
            /// </summary>
            private LMHApplicationViewComponent componentField;

            /// <remarks/>
            public LMHApplicationViewComponent Component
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
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        public class LMHApplicationViewComponent : ILMHApplicationViewComponent
        {

            private string nameField;

            private string instanceIDField;

            /// <summary>
            /// XmlElement on the array, rather than XmlArrayItem, puts child Component elements
            /// directly inside this one with no wrapper. For example, a node containing two
            /// Component children reads as one object whose array has two entries, and each of
            /// those may nest further in the same way.
            /// </summary>
            private LMHApplicationViewComponent[] componentField;

            /// <remarks/>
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

            /// <remarks/>
            public string InstanceID
            {
                get
                {
                    return this.instanceIDField;
                }
                set
                {
                    this.instanceIDField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("Component")]
            public LMHApplicationViewComponent[] Component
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
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        public class LMHCommunicationView : ILMHCommunicationView
        {

            /// <summary>
            /// Holds a single root node. Its type is distinct from the application tree's node
            /// type, so the two trees cannot share node objects.
            /// </summary>
            private LMHCommunicationViewComponent componentField;

            /// <remarks/>
            public LMHCommunicationViewComponent Component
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
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlType(AnonymousType = true)]
        public class LMHCommunicationViewComponent : ILMHCommunicationViewComponent
        {

            private string nameField;

            private string instanceIDField;

            /// <summary>
            /// Nested Component children sit directly inside this element with no wrapper, so the
            /// tree nests to any depth just as the application view does.
            /// </summary>
            private LMHCommunicationViewComponent[] componentField;

            /// <remarks/>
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

            /// <remarks/>
            public string InstanceID
            {
                get
                {
                    return this.instanceIDField;
                }
                set
                {
                    this.instanceIDField = value;
                }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("Component")]
            public LMHCommunicationViewComponent[] Component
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
        }
    }
}
