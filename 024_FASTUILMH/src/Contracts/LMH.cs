/*
 * Defines an object model for one management document that XmlSerializer reads and writes as XML
 * and Json.NET reads and writes as JSON. LanrovelXmlDocument is the root. It holds a description
 * header and a device header, flat arrays of components, services and processes, and three views
 * whose nodes nest recursively through a Component member. XML names follow the property names
 * unless an Xml attribute renames or reshapes them. JSON names are short keys set by JsonProperty
 * attributes on the classes and on the I-prefixed interfaces they implement. The types hold no
 * logic and share no state, since every property is a plain get/set over its private field.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace FAST.UI.LMH.Contracts
{
    /// <summary>
    /// Holds no data of its own and serves only as an enclosing scope, so code outside names the
    /// serializable types as LMH.LMHComponent, LMH.LMHService and so on, as the interfaces below
    /// do.
    /// </summary>
    public class LMH
    {
        #region constructor
        public LMH() { }

        #endregion

        #region LMH Lanrovel XML serializetable Class
        /// <summary>
        /// Root of the management document. With no element name in XmlRoot, XmlSerializer expects
        /// the root element to be named LanrovelXmlDocument, and renaming the class changes the XML
        /// it accepts.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        [XmlRoot(Namespace = "", IsNullable = false)]
        public class LanrovelXmlDocument : ILMH
        {

            private LMHDescriptionInformation descriptionInformationField;

            private LMHDeviceInfo deviceInfoField;

            private LMHComponent[] componentsField;

            private LMHService[] servicesField;

            private LMHProcess[] processesField;

            private LMHApplicationView applicationViewField;

            private LMHAssetView assetViewField;

            private LMHCommunicationView communicationViewField;

            private decimal schemaVersionField;

            private string langField;

            /// <summary>
            /// Becomes a child element named DescriptionInformation in XML and stays null when the
            /// input lacks it, so callers must check it before reading Modification or Creation.
            /// </summary>
            [JsonProperty("DESI")]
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

            /// <summary>
            /// Becomes a child element named DeviceInfo and stays null when the input has no such
            /// element.
            /// </summary>
            [JsonProperty("DI")]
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

            /// <summary>
            /// Without XmlElement the array is written inside a wrapper, as
            /// &lt;Components&gt;&lt;Component&gt;…&lt;/Component&gt;&lt;/Components&gt;, and
            /// elements with other names inside the wrapper are ignored on reading.
            /// IsNullable=false skips null entries instead of writing xsi:nil. When the input has
            /// no Components element, the array stays null rather than empty.
            /// </summary>
            [XmlArrayItem("Component", IsNullable = false)]
            [JsonProperty("C")]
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

            /// <summary>
            /// Has the same wrapper shape as Components, with Service items. In JSON the whole
            /// array is the value of key S, and a missing key leaves it null.
            /// </summary>
            [System.Xml.Serialization.XmlArrayItemAttribute("Service", IsNullable = false)]
            [JsonProperty("S")]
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

            /// <summary>
            /// Written as a Processes wrapper element holding Process items, and under key P in
            /// JSON.
            /// </summary>
            [System.Xml.Serialization.XmlArrayItemAttribute("Process", IsNullable = false)]
            [JsonProperty("P")]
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

            /// <summary>
            /// Holds one root node, whereas AssetView holds an array of roots, so the application
            /// tree starts from a single Component child element.
            /// </summary>
            [JsonProperty("AV")]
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

            /// <summary>
            /// In XML the AssetView element holds its root nodes as repeated Component children,
            /// with no inner wrapper.
            /// </summary>
            [JsonProperty("ASV")]
            public LMHAssetView AssetView
            {
                get
                {
                    return this.assetViewField;
                }
                set
                {
                    this.assetViewField = value;
                }
            }

            /// <summary>
            /// Holds one root node of the communication tree, in the same shape as ApplicationView.
            /// </summary>
            [JsonProperty("CV")]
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

            /// <summary>
            /// Written as an attribute on the root element and marked JsonIgnore, so JSON output
            /// omits it and an object read from JSON holds 0 here. XmlSerializer parses it with
            /// invariant formatting: SchemaVersion="1.2" reads as 1.2, while "1,2" makes
            /// deserialization fail.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            [JsonIgnore()]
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

            /// <summary>
            /// A root attribute kept as raw text and never parsed or checked. It is null when the
            /// attribute is missing, and like SchemaVersion it is left out of JSON.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            [JsonIgnore()]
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
        /// Maps to one element with a Modification child element and three attributes.
        /// DocumentVersion, Creation and PDBID carry JsonIgnore on this class, so they stay out of
        /// JSON output and only Modification can appear there.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LMHDescriptionInformation : ILMHDescriptionInformation
        {

            private LMHDescriptionInformationModification modificationField;

            private string documentVersionField;

            private System.DateTime creationField;

            private string pDBIDField;

            [JsonProperty("M")]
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

            [System.Xml.Serialization.XmlAttributeAttribute()]
            [JsonIgnore()]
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
            /// Read as xs:dateTime text, so an attribute in another format fails deserialization,
            /// and a missing attribute leaves DateTime.MinValue.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            [JsonIgnore()]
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

            /// <summary>
            /// The XML attribute name is the property name exactly as written, and XmlSerializer
            /// matches names case-sensitively, so the input must spell it PDBID.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            [JsonIgnore()]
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
        /// Maps to three child elements named after the properties. Each string stays null when its
        /// element is missing, and DeviceGuid is kept as text without any GUID format check.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LMHDeviceInfo : ILMHDeviceInfo
        {

            private string nameField;

            private string applicationField;

            private string deviceGuidField;

            [JsonProperty("N")]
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

            [JsonProperty("A")]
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

            [JsonProperty("DG")]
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

        /// <summary>
        /// Maps to a single element carrying a DateTime attribute plus free text, for example
        /// &lt;Modification DateTime="…"&gt;note&lt;/Modification&gt;, where note becomes Value. In
        /// JSON the two parts appear under keys DT and V.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LMHDescriptionInformationModification : ILMHDescriptionInformationModification
        {

            private System.DateTime dateTimeField;

            private string valueField;

            /// <summary>
            /// Follows the same xs:dateTime rule as Creation, and a missing attribute leaves
            /// DateTime.MinValue.
            /// </summary>
            [XmlAttribute()]
            [JsonProperty("DT")]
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

            [XmlTextAttribute()]
            [JsonProperty("V")]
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
        /// Each component is written as a Component element with one child element per property.
        /// The class declares no JsonProperty, so Json.NET takes its keys from the matching
        /// ILMHComponent members (N, IP, CT, CST, L, IID, A, CP, RT, PPID), and editing those
        /// interface attributes changes this class's JSON.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LMHComponent : ILMHComponent
        {

            private string nameField;

            private string instancePathField;

            private decimal componentTypeField;

            private decimal componentSubtypeField;

            private byte layerField;

            private string instanceIDField;

            private byte activeField;

            private object communicationPathField;

            private string registrationTimeField;

            private uint parentProcessPIDField;

            private LMHComponentServiceRegistrations serviceRegistrationsField;

            private LMHComponentRelationship[] relationshipRegistrationsField;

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

            /// <summary>
            /// Parsed as decimal with invariant formatting, so text such as 3 or 3.5 reads fine.
            /// Non-numeric text fails the whole deserialization, not just this member, and
            /// ComponentSubtype follows the same rule.
            /// </summary>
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

            public decimal ComponentSubtype
            {
                get
                {
                    return this.componentSubtypeField;
                }
                set
                {
                    this.componentSubtypeField = value;
                }
            }

            /// <summary>
            /// A byte holds 0 to 255, so an input value such as 300 or -1 makes deserialization
            /// fail instead of wrapping. A missing element leaves 0.
            /// </summary>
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

            /// <summary>
            /// Numeric rather than bool, so in XML the element must hold digits such as 0 or 1, and
            /// text like true fails to parse as a byte.
            /// </summary>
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

            /// <summary>
            /// Declared as object, so neither serializer knows its shape. XmlSerializer returns an
            /// array of XmlNode for content that has no xsi:type, and Json.NET returns a JToken or
            /// a primitive value. Code reading it must test the runtime type before use.
            /// </summary>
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

            /// <summary>
            /// Kept as text rather than as a DateTime, so any format in the input passes through
            /// unchanged and is not validated here.
            /// </summary>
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

            /// <summary>
            /// An unsigned 32-bit value, so negative input fails deserialization and a missing
            /// element leaves 0.
            /// </summary>
            public uint ParentProcessPID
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

            /// <summary>
            /// Appears only in XML, because JsonIgnore here and the lack of a matching
            /// ILMHComponent member keep it out of JSON. In XML it is a ServiceRegistrations
            /// element wrapping one Service child.
            /// </summary>
            [JsonIgnore()]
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

            /// <summary>
            /// Appears only in XML, as a RelationshipRegistrations wrapper with Relationship items.
            /// Null entries are skipped, and an absent wrapper leaves the array null.
            /// </summary>
            [XmlArrayItem("Relationship", IsNullable = false)]
            [JsonIgnore()]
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

        /// <summary>
        /// Holds a single Service rather than a collection, so one registration element carries one
        /// service.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LMHComponentServiceRegistrations : ILMHComponentServiceRegistrations
        {

            private LMHComponentServiceRegistrationsService serviceField;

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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LMHComponentServiceRegistrationsService : ILMHComponentServiceRegistrationsService
        {

            private string nameField;

            private byte serviceIdField;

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

            /// <summary>
            /// The XML name contains a hyphen, which a C# identifier cannot, so XmlElement maps the
            /// Service-Id element onto ServiceId. A value above 255 fails to parse.
            /// </summary>
            [XmlElement("Service-Id")]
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

        /// <summary>
        /// Its JSON keys N, RSID and PID come from ILMHComponentRelationship, because this class
        /// declares none.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LMHComponentRelationship : ILMHComponentRelationship
        {

            private string nameField;

            private byte relationshipIdField;

            private string parentIDField;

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

            /// <summary>
            /// Maps the hyphenated Relationship-Id element name the same way as Service-Id.
            /// </summary>
            [XmlElement("Relationship-Id")]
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

            /// <summary>
            /// Held as text, unlike the unsigned process IDs elsewhere, so no numeric check applies
            /// to it.
            /// </summary>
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

        /// <summary>
        /// Each entry sits in the root's Services wrapper, with every property as a child element
        /// and ServiceId read from a Service-Id element.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LMHService : ILMHService
        {

            private string nameField;

            private byte serviceIdField;

            private byte versionField;

            private string registrationTimeField;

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

            [XmlElement("Service-Id")]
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

            /// <summary>
            /// A single byte, so a dotted value such as 1.2 fails to parse, and only whole numbers
            /// from 0 to 255 are accepted.
            /// </summary>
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

        /// <summary>
        /// Each entry sits in the root's Processes wrapper. PID is unsigned, so negative input
        /// fails to parse, and a missing element leaves 0.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LMHProcess : ILMHProcess
        {

            private string nameField;

            private uint pIDField;

            private string registrationTimeField;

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

            public uint PID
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

        /// <summary>
        /// Wraps one root node of the application tree, written as a Component child element.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LMHApplicationView : ILMHApplicationView
        {

            private LMHApplicationViewComponent componentField;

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

        /// <summary>
        /// XmlElement flattens the array, so Component elements sit directly inside AssetView with
        /// no extra wrapper, and an AssetView with none leaves the array null.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LMHAssetView : ILMHAssetView
        {

            private LMHAssetViewComponent[] componentField;

            [XmlElement("Component")]
            public LMHAssetViewComponent[] Component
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

        /// <summary>
        /// A recursive tree node whose children in Component are written as Component elements
        /// directly inside their parent, so XML nesting depth equals tree depth. It uses
        /// List&lt;T&gt; where the asset tree uses arrays, but with XmlElement both read and write
        /// the same flat child shape.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LMHApplicationViewComponent : ILMHApplicationViewComponent
        {

            private string nameField;

            private string instanceIDField;

            private List<LMHApplicationViewComponent> componentField;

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

            /// <summary>
            /// Can be null on a node without children, so recursive walks should check it before
            /// iterating.
            /// </summary>
            [XmlElement("Component")]
            public List<LMHApplicationViewComponent> Component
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

        /// <summary>
        /// The array-based form of the tree node. A leaf read from input without children can hold
        /// a null Component rather than an empty array, so recursion must check for null.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LMHAssetViewComponent : ILMHAssetViewComponent
        {

            private string nameField;

            private string instanceIDField;

            private LMHAssetViewComponent[] componentField;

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

            [XmlElement("Component")]
            public LMHAssetViewComponent[] Component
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

        /// <summary>
        /// Wraps one root node, in the same shape as ApplicationView.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LMHCommunicationView : ILMHCommunicationView
        {

            private LMHCommunicationViewComponent componentField;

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

        /// <summary>
        /// Has the same shape as LMHApplicationViewComponent, but its list holds only
        /// LMHCommunicationViewComponent, so nodes of the two trees cannot be mixed.
        /// </summary>
        [Serializable()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LMHCommunicationViewComponent : ILMHCommunicationViewComponent
        {

            private string nameField;

            private string instanceIDField;

            private List<LMHCommunicationViewComponent> componentField;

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

            [System.Xml.Serialization.XmlElementAttribute("Component")]
            public List<LMHCommunicationViewComponent> Component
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
        #endregion
    }

    /// <summary>
    /// Contract for the root document, with every member typed as a concrete nested LMH class, so
    /// an implementer must use those types. Json.NET also reads attributes placed on the interface
    /// member that a class property implements, so changing them can change that class's JSON.
    /// </summary>
    public interface ILMH
    {
        [JsonIgnore()]
        LMH.LMHDescriptionInformation DescriptionInformation { get; set; }

        [JsonIgnore()]
        LMH.LMHDeviceInfo DeviceInfo { get; set; }

        [JsonProperty("C")]
        LMH.LMHComponent[] Components { get; set; }

        [JsonProperty("S")]
        LMH.LMHService[] Services { get; set; }

        [JsonProperty("P")]
        LMH.LMHProcess[] Processes { get; set; }

        [JsonProperty("CAV")]
        LMH.LMHApplicationView ApplicationView { get; set; }

        [JsonProperty("AV")]
        LMH.LMHAssetView AssetView { get; set; }

        [JsonProperty("CV")]
        LMH.LMHCommunicationView CommunicationView { get; set; }

        [JsonIgnore()]
        decimal SchemaVersion { get; set; }

        [JsonIgnore()]
        string Lang { get; set; }
    }

    public interface ILMHDescriptionInformation
    {
        [JsonProperty("M")]
        LMH.LMHDescriptionInformationModification Modification { get; set; }

        [JsonProperty("DV")]
        string DocumentVersion { get; set; }

        [JsonProperty("C")]
        System.DateTime Creation { get; set; }

        [JsonIgnore()]
        string PDBID { get; set; }
    }

    public interface ILMHDeviceInfo
    {
        [JsonProperty("N")]
        string Name { get; set; }

        [JsonProperty("A")]
        string Application { get; set; }

        [JsonProperty("DG")]
        string DeviceGuid { get; set; }
    }

    public interface ILMHDescriptionInformationModification
    {
        [JsonProperty("DT")]
        System.DateTime DateTime { get; set; }

        [JsonProperty("V")]
        string Value { get; set; }
    }

    /// <summary>
    /// Supplies the JSON keys for LMHComponent, whose properties carry no JSON attributes of their
    /// own. ServiceRegistrations has no member here.
    /// </summary>
    public interface ILMHComponent
    {
        [JsonProperty("N")]
        string Name { get; set; }

        [JsonProperty("IP")]
        string InstancePath { get; set; }

        [JsonProperty("CT")]
        decimal ComponentType { get; set; }

        [JsonProperty("CST")]
        decimal ComponentSubtype { get; set; }

        [JsonProperty("L")]
        byte Layer { get; set; }

        [JsonProperty("IID")]
        string InstanceID { get; set; }

        [JsonProperty("A")]
        byte Active { get; set; }

        [JsonProperty("CP")]
        object CommunicationPath { get; set; }

        [JsonProperty("RT")]
        string RegistrationTime { get; set; }

        [JsonProperty("PPID")]
        uint ParentProcessPID { get; set; }

        [JsonIgnore()]
        LMH.LMHComponentRelationship[] RelationshipRegistrations { get; set; }
    }

    /// <summary>
    /// These keys apply only when a registration object is serialized on its own, because
    /// LMHComponent keeps ServiceRegistrations out of JSON.
    /// </summary>
    public interface ILMHComponentServiceRegistrations
    {
        [JsonProperty("S")]
        LMH.LMHComponentServiceRegistrationsService Service { get; set; }
    }

    public interface ILMHComponentServiceRegistrationsService
    {
        [JsonProperty("N")]
        string Name { get; set; }

        [JsonProperty("SID")]
        byte ServiceId { get; set; }
    }

    /// <summary>
    /// These keys apply only when a relationship is serialized on its own, because LMHComponent
    /// marks RelationshipRegistrations JsonIgnore.
    /// </summary>
    public interface ILMHComponentRelationship
    {
        [JsonProperty("N")]
        string Name { get; set; }

        [JsonProperty("RSID")]
        byte RelationshipId { get; set; }

        [JsonProperty("PID")]
        string ParentID { get; set; }
    }

    /// <summary>
    /// Supplies the keys for LMHService, which declares none itself, so an entry reads as
    /// {"N":"name","SID":3,"V":1,"RT":"text"}.
    /// </summary>
    public interface ILMHService
    {
        [JsonProperty("N")]
        string Name { get; set; }

        [JsonProperty("SID")]
        byte ServiceId { get; set; }

        [JsonProperty("V")]
        byte Version { get; set; }

        [JsonProperty("RT")]
        string RegistrationTime { get; set; }
    }

    /// <summary>
    /// The same key can mean different things in different objects: PID here holds the numeric
    /// process ID, while PID on a relationship holds a string. Keys only need to be unique within
    /// one object.
    /// </summary>
    public interface ILMHProcess
    {
        [JsonProperty("N")]
        string Name { get; set; }

        [JsonProperty("PID")]
        uint PID { get; set; }

        [JsonProperty("RT")]
        string RegistrationTime { get; set; }
    }

    /// <summary>
    /// LMHApplicationView declares no key of its own, so its root node is written under C.
    /// </summary>
    public interface ILMHApplicationView
    {
        [JsonProperty("C")]
        LMH.LMHApplicationViewComponent Component { get; set; }
    }

    public interface ILMHAssetView
    {
        [JsonProperty("C")]
        LMH.LMHAssetViewComponent[] Component { get; set; }
    }

    /// <summary>
    /// Keys N, IID and C repeat at every tree level, so children nest as
    /// {"N":"a","IID":"1","C":[{"N":"b","IID":"2","C":null}]}.
    /// </summary>
    public interface ILMHApplicationViewComponent
    {
        [JsonProperty("N")]
        string Name { get; set; }

        [JsonProperty("IID")]
        string InstanceID { get; set; }

        [JsonProperty("C")]
        System.Collections.Generic.List<LMH.LMHApplicationViewComponent> Component { get; set; }
    }

    /// <summary>
    /// Uses the same keys as the application tree, with C holding an array of child nodes.
    /// </summary>
    public interface ILMHAssetViewComponent
    {
        [JsonProperty("N")]
        string Name { get; set; }

        [JsonProperty("IID")]
        string InstanceID { get; set; }

        [JsonProperty("C")]
        LMH.LMHAssetViewComponent[] Component { get; set; }
    }

    public interface ILMHCommunicationView
    {
        [JsonProperty("C")]
        LMH.LMHCommunicationViewComponent Component { get; set; }
    }

    /// <summary>
    /// Follows the same nesting rule as the application tree, with children listed under C.
    /// </summary>
    public interface ILMHCommunicationViewComponent
    {
        [JsonProperty("N")]
        string Name { get; set; }

        [JsonProperty("IID")]
        string InstanceID { get; set; }

        [JsonProperty("C")]
        System.Collections.Generic.List<LMH.LMHCommunicationViewComponent> Component { get; set; }
    }
}
