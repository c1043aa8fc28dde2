namespace FAST.UI.LXD.Contracts
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Collections.Generic;

    public partial class LXD
    {
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        [XmlRoot(Namespace = "", IsNullable = false)]
        public partial class LanrovelXmlDocument : ILXD
        {
            /// <summary>
            /// Root element type and backing store of StringTable. XmlRoot sets no ElementName, so
            /// the element is named after the class, LanrovelXmlDocument, in no namespace, and
            /// IsNullable = false keeps a null root from being written as an xsi:nil element. No
            /// field here has an initializer, so a newly constructed document has null StringTable,
            /// DescriptionInformation, Device, Application and Lang and a SchemaVersion of 0 until
            /// a caller or the serializer fills them.
            /// </summary>
            private LXDStringTable stringTableField;

            private LXDDescriptionInformation descriptionInformationField;

            private LXDDevice deviceField;

            private LXDApplication applicationField;

            /// <summary>
            /// Decimal backing for SchemaVersion. XmlSerializer parses it with the invariant
            /// culture, so SchemaVersion="1.2" reads as 1.2m, while "1,2" or an empty attribute
            /// value makes Deserialize throw instead of producing a document.
            /// </summary>
            private decimal schemaVersionField;

            /// <summary>
            /// Backing for the Lang attribute. When it is null the attribute is left out of the
            /// written XML, and when a file has no Lang attribute this field stays null after
            /// reading.
            /// </summary>
            private string langField;

            /// <summary>
            /// Written as a child element named StringTable after the property, not after the
            /// class, because the types are marked anonymous. The serializer normally writes child
            /// elements in declaration order, so moving this property changes where StringTable
            /// appears in the output.
            /// </summary>
            public LXDStringTable StringTable
            {
                get
                {
                    return this.stringTableField;
                }
                set
                {
                    this.stringTableField = value;
                }
            }

            /// <summary>
            /// A null value writes no DescriptionInformation element at all. Nothing in this class
            /// checks that any section is present, so code reading a deserialized document has to
            /// test each of the four section properties for null before using it.
            /// </summary>
            public LXDDescriptionInformation DescriptionInformation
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
            /// The setter stores the reference it is given, so a caller that keeps the LXDDevice
            /// object and later changes its Identity or ErrorList changes what this document holds
            /// and later writes.
            /// </summary>
            public LXDDevice Device
            {
                get
                {
                    return this.deviceField;
                }
                set
                {
                    this.deviceField = value;
                }
            }

            /// <summary>
            /// Application section. Unlike the other sections, the LXDApplication type keeps two of
            /// its children as object, so part of what sits under this element is not mapped to
            /// typed members.
            /// </summary>
            public LXDApplication Application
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

            /// <summary>
            /// SchemaVersion is a value type with no SchemaVersionSpecified partner, so it is
            /// written on every save; a document never given a version writes SchemaVersion="0",
            /// and a file that omits the attribute reads back as 0 without any error.
            /// </summary>
            [XmlAttribute()]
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

            [XmlAttribute()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDescriptionInformation : ILXDDescriptionInformation
        {

            /// <summary>
            /// Document metadata: one Modification child element plus DocumentVersion, Creation and
            /// PDBID attributes. Modification is a single object rather than a list, so this type
            /// holds only one modification entry per document.
            /// </summary>
            private LXDDescriptionInformationModification modificationField;

            /// <summary>
            /// DocumentVersion is plain text, so values such as "1.0.3" or "v2" are kept without
            /// parsing and written back exactly as read, and no ordering between versions is
            /// implied.
            /// </summary>
            private string documentVersionField;

            /// <summary>
            /// Creation is a DateTime attribute with no Specified partner, so it is always written;
            /// if nothing sets it, the minimum DateTime value is written. On read, the text must be
            /// in xs:dateTime form, otherwise Deserialize throws.
            /// </summary>
            private System.DateTime creationField;

            /// <summary>
            /// PDBID is stored as an unparsed string attribute; null leaves it out of the written
            /// XML, and any text the file carries is kept unchanged.
            /// </summary>
            private string pDBIDField;

            /// <summary>
            /// Read from and written as a Modification child element whose DateTime attribute and
            /// text content are both held by the LXDDescriptionInformationModification object.
            /// </summary>
            public LXDDescriptionInformationModification Modification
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

            [XmlAttribute()]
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

            [XmlAttribute()]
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

            [XmlAttribute()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDescriptionInformationModification
        {

            /// <summary>
            /// Modification entry that mixes an attribute with element text: &lt;Modification
            /// DateTime="..."&gt;note&lt;/Modification&gt; fills DateTime from the attribute and
            /// Value with the text note.
            /// </summary>
            private System.DateTime dateTimeField;

            private string valueField;

            /// <summary>
            /// The property is named DateTime, like its type, which compiles because the type is
            /// written as System.DateTime. Without a Specified flag the attribute is always
            /// written, and text not in xs:dateTime form makes reading fail.
            /// </summary>
            [XmlAttribute()]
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
            /// XmlText maps Value to the element's character content, and a class can carry only
            /// one XmlText member. Where Value is already taken by an attribute, as in the
            /// SelectText types, the text property is named Value1 instead.
            /// </summary>
            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevice : ILXDDevice
        {

            /// <summary>
            /// Device section with one Identity child element and an ErrorList wrapper. Identity is
            /// a single object, so the identity values here describe one device.
            /// </summary>
            private LXDDeviceIdentity identityField;

            private System.Collections.Generic.List<LXDDeviceError> errorListField;

            public LXDDeviceIdentity Identity
            {
                get
                {
                    return this.identityField;
                }
                set
                {
                    this.identityField = value;
                }
            }

            /// <summary>
            /// XmlArrayItem turns ErrorList into a wrapper: &lt;ErrorList&gt;&lt;Error
            /// .../&gt;&lt;Error .../&gt;&lt;/ErrorList&gt; reads as two LXDDeviceError items in
            /// file order. IsNullable = false means a null entry in the list produces no Error
            /// element instead of an xsi:nil one, and a null list writes no ErrorList element at
            /// all.
            /// </summary>
            [XmlArrayItem("Error", IsNullable = false)]
            public System.Collections.Generic.List<LXDDeviceError> ErrorList
            {
                get
                {
                    return this.errorListField;
                }
                set
                {
                    this.errorListField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDStringTable : ILXDStringTable
        {

            /// <summary>
            /// String table with one PreviewStrings child and any number of Entry elements, each
            /// entry pairing an RID attribute with text. Nothing here enforces that RIDs are
            /// distinct, so a lookup built over Entry must decide itself how to treat duplicates.
            /// </summary>
            private LXDStringTablePreviewStrings previewStringsField;

            private System.Collections.Generic.List<LXDStringTableEntry> entryField;

            public LXDStringTablePreviewStrings PreviewStrings
            {
                get
                {
                    return this.previewStringsField;
                }
                set
                {
                    this.previewStringsField = value;
                }
            }

            /// <summary>
            /// XmlElement("Entry") writes the list without a wrapper element, so three items become
            /// three sibling &lt;Entry&gt; elements directly inside &lt;StringTable&gt;, and any
            /// &lt;Entry&gt; children read are collected in file order.
            /// </summary>
            [XmlElement("Entry")]
            public System.Collections.Generic.List<LXDStringTableEntry> Entry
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDStringTablePreviewStrings
        {

            /// <summary>
            /// Holds one preview entry, not a list. Because the property is a single object it is
            /// written as one &lt;Entry&gt; child, although it carries no XmlElement attribute,
            /// unlike StringTable.Entry.
            /// </summary>
            private LXDStringTablePreviewStringsEntry entryField;

            public LXDStringTablePreviewStringsEntry Entry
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDStringTablePreviewStringsEntry
        {
            /// <summary>
            /// Preview entry read from &lt;Entry RID="x"&gt;text&lt;/Entry&gt;, giving RID "x" and
            /// Value "text". It has the same XML shape as LXDStringTableEntry but is a separate
            /// class, so one cannot be assigned where the other is expected without copying its two
            /// fields.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDStringTableEntry
        {
            /// <summary>
            /// One table entry: an RID attribute and text content. Both are strings, so an RID such
            /// as "007" keeps its leading zeros and is never compared as a number here.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            /// <summary>
            /// When Value is null the Entry element is still written, carrying only its RID
            /// attribute and no text content.
            /// </summary>
            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceStrategy
        {

            /// <summary>
            /// Strategy element with a Name attribute and one Implementation child that has its own
            /// Name: &lt;Strategy Name="A"&gt;&lt;Implementation Name="B"/&gt;&lt;/Strategy&gt;
            /// gives Name "A" here and Implementation.Name "B".
            /// </summary>
            private LXDDeviceStrategyImplementation implementationField;

            private string nameField;

            public LXDDeviceStrategyImplementation Implementation
            {
                get
                {
                    return this.implementationField;
                }
                set
                {
                    this.implementationField = value;
                }
            }

            [XmlAttribute()]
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
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceStrategyImplementation
        {

            /// <summary>
            /// Holds only the Name attribute, so an Implementation element without it reads as an
            /// object whose Name is null, and any other attributes on that element are not mapped.
            /// </summary>
            private string nameField;

            [XmlAttribute()]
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
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceIdentity
        {

            /// <summary>
            /// Device identity. None of its properties carries XmlAttribute, so every value lives
            /// in a child element: &lt;OrderNumber&gt;123&lt;/OrderNumber&gt; fills OrderNumber
            /// with the text "123" rather than an attribute value.
            /// </summary>
            private string orderNumberField;

            private string vendorNameField;

            private LXDDeviceIdentityDeviceFamily deviceFamilyField;

            private LXDDeviceIdentityProductFamily productFamilyField;

            private LXDDeviceIdentityProductInfoText productInfoTextField;

            private LXDDeviceIdentityProductName productNameField;

            /// <summary>
            /// ProductNumber is text, so any characters pass; ProductRevision below is decimal, so
            /// its element text must parse with the invariant culture.
            /// </summary>
            private string productNumberField;

            /// <summary>
            /// ProductRevision has no Specified partner and is a value type, so a
            /// &lt;ProductRevision&gt; element is always written, 0 when unset; "2.10" reads as
            /// 2.10m, while "2.1a" makes Deserialize fail for the whole document.
            /// </summary>
            private decimal productRevisionField;

            /// <summary>
            /// Holds the software identification child: a list of ObjectValuePattern elements, one
            /// Property child and EncodedType and Version attributes.
            /// </summary>
            private LXDDeviceIdentityLanrovelSoftwareIdentification lanrovelSoftwareIdentificationField;

            public string OrderNumber
            {
                get
                {
                    return this.orderNumberField;
                }
                set
                {
                    this.orderNumberField = value;
                }
            }

            public string VendorName
            {
                get
                {
                    return this.vendorNameField;
                }
                set
                {
                    this.vendorNameField = value;
                }
            }

            /// <summary>
            /// DeviceFamily, ProductFamily, ProductInfoText and ProductName are each a separate
            /// RID-plus-text class, so each identity value keeps its own RID next to its literal
            /// text.
            /// </summary>
            public LXDDeviceIdentityDeviceFamily DeviceFamily
            {
                get
                {
                    return this.deviceFamilyField;
                }
                set
                {
                    this.deviceFamilyField = value;
                }
            }

            public LXDDeviceIdentityProductFamily ProductFamily
            {
                get
                {
                    return this.productFamilyField;
                }
                set
                {
                    this.productFamilyField = value;
                }
            }

            public LXDDeviceIdentityProductInfoText ProductInfoText
            {
                get
                {
                    return this.productInfoTextField;
                }
                set
                {
                    this.productInfoTextField = value;
                }
            }

            public LXDDeviceIdentityProductName ProductName
            {
                get
                {
                    return this.productNameField;
                }
                set
                {
                    this.productNameField = value;
                }
            }

            public string ProductNumber
            {
                get
                {
                    return this.productNumberField;
                }
                set
                {
                    this.productNumberField = value;
                }
            }

            public decimal ProductRevision
            {
                get
                {
                    return this.productRevisionField;
                }
                set
                {
                    this.productRevisionField = value;
                }
            }

            public LXDDeviceIdentityLanrovelSoftwareIdentification LanrovelSoftwareIdentification
            {
                get
                {
                    return this.lanrovelSoftwareIdentificationField;
                }
                set
                {
                    this.lanrovelSoftwareIdentificationField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceIdentityDeviceFamily
        {

            /// <summary>
            /// Read from &lt;DeviceFamily RID="..."&gt;text&lt;/DeviceFamily&gt;: RID comes from
            /// the attribute and Value from the text. The two strings are independent, so Value
            /// holds whatever text the file carries whether or not RID is set.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceIdentityProductFamily
        {

            /// <summary>
            /// Same RID-plus-text shape as the family type above but a distinct class; code
            /// converting between the two has to copy RID and Value field by field.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceIdentityProductInfoText
        {
            /// <summary>
            /// XmlType(AnonymousType = true) keeps this class name out of the XML; the element is
            /// named by the ProductInfoText property that holds it, so renaming the class leaves
            /// the format unchanged while renaming the property does not.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceIdentityProductName
        {
            /// <summary>
            /// When Value is null but RID is set, this is written as a ProductName element that has
            /// the RID attribute and no text.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceIdentityLanrovelSoftwareIdentification
        {

            /// <summary>
            /// Software identification of the device: a flat list of ObjectValuePattern elements,
            /// one Property child and two string attributes, EncodedType and Version.
            /// </summary>
            private System.Collections.Generic.List<LXDDeviceIdentityLanrovelSoftwareIdentificationObjectValuePattern> objectValuePatternField;

            private LXDDeviceIdentityLanrovelSoftwareIdentificationProperty propertyField;

            private string encodedTypeField;

            private string versionField;

            /// <summary>
            /// XmlElement puts each pattern directly inside the identification element with no
            /// wrapper, so two &lt;ObjectValuePattern Index="1" SubIndex="0" Pattern="5"/&gt;
            /// siblings read as two items in file order.
            /// </summary>
            [XmlElement("ObjectValuePattern")]
            public System.Collections.Generic.List<LXDDeviceIdentityLanrovelSoftwareIdentificationObjectValuePattern> ObjectValuePattern
            {
                get
                {
                    return this.objectValuePatternField;
                }
                set
                {
                    this.objectValuePatternField = value;
                }
            }

            public LXDDeviceIdentityLanrovelSoftwareIdentificationProperty Property
            {
                get
                {
                    return this.propertyField;
                }
                set
                {
                    this.propertyField = value;
                }
            }

            /// <summary>
            /// EncodedType is a string here but a uint in the passive module's identification type,
            /// so the same attribute name accepts any text in this class and only decimal digits up
            /// to 4294967295 there.
            /// </summary>
            [XmlAttribute()]
            public string EncodedType
            {
                get
                {
                    return this.encodedTypeField;
                }
                set
                {
                    this.encodedTypeField = value;
                }
            }

            /// <summary>
            /// Version is kept as free text, so dotted forms such as "1.2.3" pass through without
            /// being parsed or compared.
            /// </summary>
            [XmlAttribute()]
            public string Version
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
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceIdentityLanrovelSoftwareIdentificationObjectValuePattern
        {

            /// <summary>
            /// Three numeric attributes with fixed ranges: Index ushort (0 to 65535), SubIndex byte
            /// (0 to 255) and Pattern uint (0 to 4294967295). A value outside its range, a minus
            /// sign or a hex form such as "0x10" makes deserialization fail, because integer
            /// attributes are parsed as plain decimal XML Schema numbers.
            /// </summary>
            private ushort indexField;

            private byte subIndexField;

            /// <summary>
            /// Pattern has no Specified partner, so an element that omits it reads as 0 and is
            /// written back with Pattern="0", which cannot be told apart from an explicit zero.
            /// </summary>
            private uint patternField;

            [XmlAttribute()]
            public ushort Index
            {
                get
                {
                    return this.indexField;
                }
                set
                {
                    this.indexField = value;
                }
            }

            [XmlAttribute()]
            public byte SubIndex
            {
                get
                {
                    return this.subIndexField;
                }
                set
                {
                    this.subIndexField = value;
                }
            }

            [XmlAttribute()]
            public uint Pattern
            {
                get
                {
                    return this.patternField;
                }
                set
                {
                    this.patternField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceIdentityLanrovelSoftwareIdentificationProperty
        {

            /// <summary>
            /// Name and flag pair. Value is a bool attribute, read from "true", "false", "1" or "0"
            /// and written as "true" or "false", so Value="1" comes back out as Value="true".
            /// </summary>
            private string nameField;

            private bool valueField;

            [XmlAttribute()]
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

            [XmlAttribute()]
            public bool Value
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObject
        {

            /// <summary>
            /// One object entry keyed by the string Index attribute, holding its Name, sub-object
            /// records and arrays, parameter and data type, limits, bit and select texts, default,
            /// attributes and IPC adapters. None of the fields has an initializer, so every child
            /// is null until filled.
            /// </summary>
            private LXDDeviceObjectName nameField;

            /// <summary>
            /// SubObjectRecord and SubObjectArray are lists with neither XmlElement nor
            /// XmlArrayItem, so the serializer writes each as a wrapper element named after the
            /// property and picks the child element names itself; BitTextList and SelectList name
            /// their items explicitly instead.
            /// </summary>
            private System.Collections.Generic.List<LXDDeviceObjectSubObjectRecord> subObjectRecordField;

            private LXDDeviceObjectParameterType parameterTypeField;

            private LXDDeviceObjectDataType dataTypeField;

            /// <summary>
            /// Object-level limits are bytes, so LowLimit and HighLimit accept only 0 to 255,
            /// whereas the sub-object limits are decimal and accept values such as -5 or 12.5.
            /// </summary>
            private LXDDeviceObjectLimits limitsField;

            private System.Collections.Generic.List<LXDDeviceObjectBitText> bitTextListField;

            private System.Collections.Generic.List<LXDDeviceObjectSelectText> selectListField;

            private LXDDeviceObjectDefault defaultField;

            private LXDDeviceObjectAttributes attributesField;

            private System.Collections.Generic.List<LXDDeviceObjectSubObjectArray> subObjectArrayField;

            private LXDDeviceObjectIPC iPCField;

            /// <summary>
            /// Index is a string, so "0x2000" and "8192" are both kept as typed and never compared
            /// numerically here; two objects whose Index differs only in notation stay distinct
            /// strings.
            /// </summary>
            private string indexField;

            public LXDDeviceObjectName Name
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

            public System.Collections.Generic.List<LXDDeviceObjectSubObjectRecord> SubObjectRecord
            {
                get
                {
                    return this.subObjectRecordField;
                }
                set
                {
                    this.subObjectRecordField = value;
                }
            }

            public LXDDeviceObjectParameterType ParameterType
            {
                get
                {
                    return this.parameterTypeField;
                }
                set
                {
                    this.parameterTypeField = value;
                }
            }

            public LXDDeviceObjectDataType DataType
            {
                get
                {
                    return this.dataTypeField;
                }
                set
                {
                    this.dataTypeField = value;
                }
            }

            public LXDDeviceObjectLimits Limits
            {
                get
                {
                    return this.limitsField;
                }
                set
                {
                    this.limitsField = value;
                }
            }

            /// <summary>
            /// Wrapper list: &lt;BitTextList&gt;&lt;BitText
            /// BitPos="3"&gt;...&lt;/BitText&gt;&lt;/BitTextList&gt; yields one item with BitPos 3.
            /// Items keep file order; nothing sorts them by bit position or rejects repeated
            /// positions.
            /// </summary>
            [XmlArrayItem("BitText", IsNullable = false)]
            public System.Collections.Generic.List<LXDDeviceObjectBitText> BitTextList
            {
                get
                {
                    return this.bitTextListField;
                }
                set
                {
                    this.bitTextListField = value;
                }
            }

            /// <summary>
            /// Written as a SelectList wrapper of SelectText items. Each item's Value attribute is
            /// a byte, so the whole document fails to read if one item carries Value="256" or a
            /// non-numeric value.
            /// </summary>
            [XmlArrayItem("SelectText", IsNullable = false)]
            public System.Collections.Generic.List<LXDDeviceObjectSelectText> SelectList
            {
                get
                {
                    return this.selectListField;
                }
                set
                {
                    this.selectListField = value;
                }
            }

            /// <summary>
            /// The default is held as a string attribute inside a Default element and is not
            /// converted to the declared DataType, so reading it as a number is left to whoever
            /// uses it.
            /// </summary>
            public LXDDeviceObjectDefault Default
            {
                get
                {
                    return this.defaultField;
                }
                set
                {
                    this.defaultField = value;
                }
            }

            public LXDDeviceObjectAttributes Attributes
            {
                get
                {
                    return this.attributesField;
                }
                set
                {
                    this.attributesField = value;
                }
            }

            public System.Collections.Generic.List<LXDDeviceObjectSubObjectArray> SubObjectArray
            {
                get
                {
                    return this.subObjectArrayField;
                }
                set
                {
                    this.subObjectArrayField = value;
                }
            }

            /// <summary>
            /// Object-level IPC holds read and write adapters only; the sub-object IPC type also
            /// carries a data location, a value-change event and IPC attributes.
            /// </summary>
            public LXDDeviceObjectIPC IPC
            {
                get
                {
                    return this.iPCField;
                }
                set
                {
                    this.iPCField = value;
                }
            }

            [XmlAttribute()]
            public string Index
            {
                get
                {
                    return this.indexField;
                }
                set
                {
                    this.indexField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectName
        {

            /// <summary>
            /// Name element of an object: an RID attribute and text, stored as separate strings.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecord : ILXDDeviceObjectSubObjectRecord
        {

            /// <summary>
            /// Record of sub-objects: an optional SubObjectZeroName child, a flat list of SubObject
            /// elements and an optional Number attribute.
            /// </summary>
            private LXDDeviceObjectSubObjectRecordSubObjectZeroName subObjectZeroNameField;

            private System.Collections.Generic.List<LXDDeviceObjectSubObjectRecordSubObject> subObjectField;

            /// <summary>
            /// Number is a byte paired with NumberSpecified because a value type cannot be null:
            /// the serializer writes Number only while NumberSpecified is true and sets
            /// NumberSpecified to true when it reads a Number attribute.
            /// </summary>
            private byte numberField;

            private bool numberFieldSpecified;

            public LXDDeviceObjectSubObjectRecordSubObjectZeroName SubObjectZeroName
            {
                get
                {
                    return this.subObjectZeroNameField;
                }
                set
                {
                    this.subObjectZeroNameField = value;
                }
            }

            /// <summary>
            /// SubObject elements sit directly inside the record with no wrapper, so &lt;SubObject
            /// SubIndex="1"/&gt; followed by &lt;SubObject SubIndex="2"/&gt; yields two items.
            /// Number is not checked against the list's count.
            /// </summary>
            [XmlElement("SubObject")]
            public System.Collections.Generic.List<LXDDeviceObjectSubObjectRecordSubObject> SubObject
            {
                get
                {
                    return this.subObjectField;
                }
                set
                {
                    this.subObjectField = value;
                }
            }

            [XmlAttribute()]
            public byte Number
            {
                get
                {
                    return this.numberField;
                }
                set
                {
                    this.numberField = value;
                }
            }

            /// <summary>
            /// XmlIgnore keeps this flag out of the XML; the serializer links it to Number by its
            /// name. Setting Number = 4 alone writes no Number attribute, so code building a record
            /// must also set NumberSpecified = true.
            /// </summary>
            [XmlIgnore()]
            public bool NumberSpecified
            {
                get
                {
                    return this.numberFieldSpecified;
                }
                set
                {
                    this.numberFieldSpecified = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectZeroName
        {

            /// <summary>
            /// Element held by SubObjectZeroName: RID attribute plus text, the same layout as the
            /// other name types but its own class.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObject : ILXDDeviceObjectSubObjectRecordSubObject
        {
            /// <summary>
            /// One sub-object keyed by its SubIndex byte, with the widest set of children in this
            /// tree: name, parameter type, data type, limits, display factor, select list, default,
            /// unit, bit texts, attributes and IPC.
            /// </summary>
            private LXDDeviceObjectSubObjectRecordSubObjectName nameField;

            private LXDDeviceObjectSubObjectRecordSubObjectParameterType parameterTypeField;

            private LXDDeviceObjectSubObjectRecordSubObjectDataType dataTypeField;

            private LXDDeviceObjectSubObjectRecordSubObjectLimits limitsField;

            private LXDDeviceObjectSubObjectRecordSubObjectDisplayFactor displayFactorField;

            /// <summary>
            /// SelectList here is a single object with its own Number attribute and flat SelectText
            /// items, whereas LXDDeviceObject.SelectList is a wrapped list whose items hold byte
            /// values, so code handling both levels needs separate paths.
            /// </summary>
            private LXDDeviceObjectSubObjectRecordSubObjectSelectList selectListField;

            private LXDDeviceObjectSubObjectRecordSubObjectDefault defaultField;

            private LXDDeviceObjectSubObjectRecordSubObjectUnit unitField;

            private System.Collections.Generic.List<LXDDeviceObjectSubObjectRecordSubObjectBitText> bitTextListField;

            private LXDDeviceObjectSubObjectRecordSubObjectAttributes attributesField;

            private LXDDeviceObjectSubObjectRecordSubObjectIPC iPCField;

            /// <summary>
            /// SubIndex has no Specified partner, so an element without it reads as 0 and is
            /// written as SubIndex="0"; SubIndex="256" makes deserialization fail because it does
            /// not fit a byte.
            /// </summary>
            private byte subIndexField;

            public LXDDeviceObjectSubObjectRecordSubObjectName Name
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

            public LXDDeviceObjectSubObjectRecordSubObjectParameterType ParameterType
            {
                get
                {
                    return this.parameterTypeField;
                }
                set
                {
                    this.parameterTypeField = value;
                }
            }

            public LXDDeviceObjectSubObjectRecordSubObjectDataType DataType
            {
                get
                {
                    return this.dataTypeField;
                }
                set
                {
                    this.dataTypeField = value;
                }
            }

            public LXDDeviceObjectSubObjectRecordSubObjectLimits Limits
            {
                get
                {
                    return this.limitsField;
                }
                set
                {
                    this.limitsField = value;
                }
            }

            public LXDDeviceObjectSubObjectRecordSubObjectDisplayFactor DisplayFactor
            {
                get
                {
                    return this.displayFactorField;
                }
                set
                {
                    this.displayFactorField = value;
                }
            }

            public LXDDeviceObjectSubObjectRecordSubObjectSelectList SelectList
            {
                get
                {
                    return this.selectListField;
                }
                set
                {
                    this.selectListField = value;
                }
            }

            public LXDDeviceObjectSubObjectRecordSubObjectDefault Default
            {
                get
                {
                    return this.defaultField;
                }
                set
                {
                    this.defaultField = value;
                }
            }

            public LXDDeviceObjectSubObjectRecordSubObjectUnit Unit
            {
                get
                {
                    return this.unitField;
                }
                set
                {
                    this.unitField = value;
                }
            }

            /// <summary>
            /// Same wrapper layout as the object-level bit text list,
            /// &lt;BitTextList&gt;&lt;BitText .../&gt;&lt;/BitTextList&gt;, but with its own item
            /// type, so items cannot be moved between the two lists without copying.
            /// </summary>
            [XmlArrayItem("BitText", IsNullable = false)]
            public System.Collections.Generic.List<LXDDeviceObjectSubObjectRecordSubObjectBitText> BitTextList
            {
                get
                {
                    return this.bitTextListField;
                }
                set
                {
                    this.bitTextListField = value;
                }
            }

            public LXDDeviceObjectSubObjectRecordSubObjectAttributes Attributes
            {
                get
                {
                    return this.attributesField;
                }
                set
                {
                    this.attributesField = value;
                }
            }

            public LXDDeviceObjectSubObjectRecordSubObjectIPC IPC
            {
                get
                {
                    return this.iPCField;
                }
                set
                {
                    this.iPCField = value;
                }
            }

            [XmlAttribute()]
            public byte SubIndex
            {
                get
                {
                    return this.subIndexField;
                }
                set
                {
                    this.subIndexField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectName
        {

            /// <summary>
            /// Name of a sub-object: RID attribute and text, independent of each other.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectParameterType
        {

            /// <summary>
            /// Parameter type of a sub-object: Value and Display strings plus a DisplayAttribute
            /// date-time that is written only when its Specified flag is set.
            /// </summary>
            private string valueField;

            private string displayField;

            /// <summary>
            /// DisplayAttribute is a DateTime, so its attribute text must be in xs:dateTime form; a
            /// plain word or number there makes Deserialize fail for the whole document.
            /// </summary>
            private System.DateTime displayAttributeField;

            private bool displayAttributeFieldSpecified;

            [XmlAttribute()]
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

            [XmlAttribute()]
            public string Display
            {
                get
                {
                    return this.displayField;
                }
                set
                {
                    this.displayField = value;
                }
            }

            [XmlAttribute()]
            public System.DateTime DisplayAttribute
            {
                get
                {
                    return this.displayAttributeField;
                }
                set
                {
                    this.displayAttributeField = value;
                }
            }

            /// <summary>
            /// Set to true by the serializer when DisplayAttribute is read; on write, leaving it
            /// false omits DisplayAttribute even if the DateTime field holds a value.
            /// </summary>
            [XmlIgnore()]
            public bool DisplayAttributeSpecified
            {
                get
                {
                    return this.displayAttributeFieldSpecified;
                }
                set
                {
                    this.displayAttributeFieldSpecified = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectDataType
        {

            /// <summary>
            /// Data type of a sub-object: a Value string and an optional ByteLength byte.
            /// </summary>
            private string valueField;

            /// <summary>
            /// ByteLength is written only while ByteLengthSpecified is true. A file with
            /// ByteLength="4" reads as 4 with the flag set; one without it leaves 0 and false,
            /// which lets callers tell an absent length from a zero length.
            /// </summary>
            private byte byteLengthField;

            private bool byteLengthFieldSpecified;

            [XmlAttribute()]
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

            [XmlAttribute()]
            public byte ByteLength
            {
                get
                {
                    return this.byteLengthField;
                }
                set
                {
                    this.byteLengthField = value;
                }
            }

            [XmlIgnore()]
            public bool ByteLengthSpecified
            {
                get
                {
                    return this.byteLengthFieldSpecified;
                }
                set
                {
                    this.byteLengthFieldSpecified = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectLimits
        {

            /// <summary>
            /// Decimal limits parsed with the invariant culture: LowLimit="-10.5" and
            /// HighLimit="100" read as -10.5m and 100m. Nothing checks that LowLimit does not
            /// exceed HighLimit, and without Specified flags both are always written, as 0 when
            /// unset.
            /// </summary>
            private decimal lowLimitField;

            private decimal highLimitField;

            [XmlAttribute()]
            public decimal LowLimit
            {
                get
                {
                    return this.lowLimitField;
                }
                set
                {
                    this.lowLimitField = value;
                }
            }

            [XmlAttribute()]
            public decimal HighLimit
            {
                get
                {
                    return this.highLimitField;
                }
                set
                {
                    this.highLimitField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectDisplayFactor
        {

            /// <summary>
            /// Numerator and Denominator are bytes, each 0 to 255, both always written and 0 when
            /// unset; neither value is checked against the other here.
            /// </summary>
            private byte numeratorField;

            private byte denominatorField;

            [XmlAttribute()]
            public byte Numerator
            {
                get
                {
                    return this.numeratorField;
                }
                set
                {
                    this.numeratorField = value;
                }
            }

            [XmlAttribute()]
            public byte Denominator
            {
                get
                {
                    return this.denominatorField;
                }
                set
                {
                    this.denominatorField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectSelectList : ILXDDeviceObjectSubObjectRecordSubObjectSelectList
        {

            /// <summary>
            /// Select list of a sub-object: flat SelectText elements and an optional Number byte.
            /// </summary>
            private System.Collections.Generic.List<LXDDeviceObjectSubObjectRecordSubObjectSelectListSelectText> selectTextField;

            private byte numberField;

            private bool numberFieldSpecified;

            /// <summary>
            /// No wrapper: &lt;SelectList Number="2"&gt;&lt;SelectText .../&gt;&lt;SelectText
            /// .../&gt;&lt;/SelectList&gt; gives two items, Number 2 and NumberSpecified true. The
            /// item count and Number are independent values and are never compared here.
            /// </summary>
            [XmlElement("SelectText")]
            public System.Collections.Generic.List<LXDDeviceObjectSubObjectRecordSubObjectSelectListSelectText> SelectText
            {
                get
                {
                    return this.selectTextField;
                }
                set
                {
                    this.selectTextField = value;
                }
            }

            [XmlAttribute()]
            public byte Number
            {
                get
                {
                    return this.numberField;
                }
                set
                {
                    this.numberField = value;
                }
            }

            [XmlIgnore()]
            public bool NumberSpecified
            {
                get
                {
                    return this.numberFieldSpecified;
                }
                set
                {
                    this.numberFieldSpecified = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectSelectListSelectText : ILXDDeviceObjectSubObjectRecordSubObjectSelectListSelectText
        {

            /// <summary>
            /// Select entry with RID and Value attributes plus text: &lt;SelectText RID="r"
            /// Value="1"&gt;On&lt;/SelectText&gt; gives RID "r", Value "1" and Value1 "On". Value
            /// is a string here, so any text is accepted, while the object-level SelectText holds a
            /// byte.
            /// </summary>
            private string rIDField;

            private string valueField;

            private string value1Field;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlAttribute()]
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

            /// <summary>
            /// Value1 maps to the element text, so the name Value1 never appears in the XML.
            /// </summary>
            [XmlText()]
            public string Value1
            {
                get
                {
                    return this.value1Field;
                }
                set
                {
                    this.value1Field = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectDefault
        {

            /// <summary>
            /// The sub-object default is a string attribute, so a number, a hex form or a word all
            /// pass through without parsing.
            /// </summary>
            private string valueField;

            [XmlAttribute()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectUnit
        {

            /// <summary>
            /// Unit element of a sub-object: an RID attribute and text content.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectBitText
        {

            /// <summary>
            /// Bit text of a sub-object: RID, BitPos byte and text. BitPos must be 0 to 255, and
            /// nothing here ties it to the width given by the data type.
            /// </summary>
            private string rIDField;

            private byte bitPosField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlAttribute()]
            public byte BitPos
            {
                get
                {
                    return this.bitPosField;
                }
                set
                {
                    this.bitPosField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectAttributes
        {

            /// <summary>
            /// Access flags of a sub-object. AccessRead and AccessWrite are always written, while
            /// CinhDependend, Invisible, ExcludeFromDownload and PDOMapping each have a Specified
            /// flag and are written only when it is true. The object-level attributes type uses the
            /// same names without flags, so all six are always written there.
            /// </summary>
            private bool accessReadField;

            private bool accessWriteField;

            private bool cinhDependendField;

            private bool cinhDependendFieldSpecified;

            private bool invisibleField;

            private bool invisibleFieldSpecified;

            private bool excludeFromDownloadField;

            private bool excludeFromDownloadFieldSpecified;

            private bool pDOMappingField;

            private bool pDOMappingFieldSpecified;

            /// <summary>
            /// AccessRead has no Specified flag, so a file that omits it reads as false, the same
            /// as AccessRead="false".
            /// </summary>
            [XmlAttribute()]
            public bool AccessRead
            {
                get
                {
                    return this.accessReadField;
                }
                set
                {
                    this.accessReadField = value;
                }
            }

            [XmlAttribute()]
            public bool AccessWrite
            {
                get
                {
                    return this.accessWriteField;
                }
                set
                {
                    this.accessWriteField = value;
                }
            }

            /// <summary>
            /// Setting CinhDependend = true alone does not reach the XML; CinhDependendSpecified
            /// must also be true, and reading the attribute sets both.
            /// </summary>
            [XmlAttribute()]
            public bool CinhDependend
            {
                get
                {
                    return this.cinhDependendField;
                }
                set
                {
                    this.cinhDependendField = value;
                }
            }

            [XmlIgnore()]
            public bool CinhDependendSpecified
            {
                get
                {
                    return this.cinhDependendFieldSpecified;
                }
                set
                {
                    this.cinhDependendFieldSpecified = value;
                }
            }

            [XmlAttribute()]
            public bool Invisible
            {
                get
                {
                    return this.invisibleField;
                }
                set
                {
                    this.invisibleField = value;
                }
            }

            [XmlIgnore()]
            public bool InvisibleSpecified
            {
                get
                {
                    return this.invisibleFieldSpecified;
                }
                set
                {
                    this.invisibleFieldSpecified = value;
                }
            }

            /// <summary>
            /// On read, an absent ExcludeFromDownload leaves the value false with
            /// ExcludeFromDownloadSpecified false, while ExcludeFromDownload="false" gives false
            /// with the flag true, which is the only way to tell the two apart.
            /// </summary>
            [XmlAttribute()]
            public bool ExcludeFromDownload
            {
                get
                {
                    return this.excludeFromDownloadField;
                }
                set
                {
                    this.excludeFromDownloadField = value;
                }
            }

            [XmlIgnore()]
            public bool ExcludeFromDownloadSpecified
            {
                get
                {
                    return this.excludeFromDownloadFieldSpecified;
                }
                set
                {
                    this.excludeFromDownloadFieldSpecified = value;
                }
            }

            [XmlAttribute()]
            public bool PDOMapping
            {
                get
                {
                    return this.pDOMappingField;
                }
                set
                {
                    this.pDOMappingField = value;
                }
            }

            [XmlIgnore()]
            public bool PDOMappingSpecified
            {
                get
                {
                    return this.pDOMappingFieldSpecified;
                }
                set
                {
                    this.pDOMappingFieldSpecified = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectIPC
        {

            /// <summary>
            /// IPC block of a sub-object: read and write adapters, a data location, a value-change
            /// event and IPC attributes, each an optional child element that stays null when
            /// absent.
            /// </summary>
            private LXDDeviceObjectSubObjectRecordSubObjectIPCIpcReadAdapter ipcReadAdapterField;

            private LXDDeviceObjectSubObjectRecordSubObjectIPCIpcWriteAdapter ipcWriteAdapterField;

            private LXDDeviceObjectSubObjectRecordSubObjectIPCDataLocation dataLocationField;

            private LXDDeviceObjectSubObjectRecordSubObjectIPCSendValueChangeEvent sendValueChangeEventField;

            private LXDDeviceObjectSubObjectRecordSubObjectIPCIpcAttributes ipcAttributesField;

            public LXDDeviceObjectSubObjectRecordSubObjectIPCIpcReadAdapter IpcReadAdapter
            {
                get
                {
                    return this.ipcReadAdapterField;
                }
                set
                {
                    this.ipcReadAdapterField = value;
                }
            }

            public LXDDeviceObjectSubObjectRecordSubObjectIPCIpcWriteAdapter IpcWriteAdapter
            {
                get
                {
                    return this.ipcWriteAdapterField;
                }
                set
                {
                    this.ipcWriteAdapterField = value;
                }
            }

            public LXDDeviceObjectSubObjectRecordSubObjectIPCDataLocation DataLocation
            {
                get
                {
                    return this.dataLocationField;
                }
                set
                {
                    this.dataLocationField = value;
                }
            }

            public LXDDeviceObjectSubObjectRecordSubObjectIPCSendValueChangeEvent SendValueChangeEvent
            {
                get
                {
                    return this.sendValueChangeEventField;
                }
                set
                {
                    this.sendValueChangeEventField = value;
                }
            }

            public LXDDeviceObjectSubObjectRecordSubObjectIPCIpcAttributes IpcAttributes
            {
                get
                {
                    return this.ipcAttributesField;
                }
                set
                {
                    this.ipcAttributesField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectIPCIpcReadAdapter
        {

            /// <summary>
            /// Read adapter reference as three string attributes, Function, Dll and Parameter. They
            /// are stored as text only; this class does not load or call anything.
            /// </summary>
            private string functionField;

            private string dllField;

            private string parameterField;

            [XmlAttribute()]
            public string Function
            {
                get
                {
                    return this.functionField;
                }
                set
                {
                    this.functionField = value;
                }
            }

            [XmlAttribute()]
            public string Dll
            {
                get
                {
                    return this.dllField;
                }
                set
                {
                    this.dllField = value;
                }
            }

            [XmlAttribute()]
            public string Parameter
            {
                get
                {
                    return this.parameterField;
                }
                set
                {
                    this.parameterField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectIPCIpcWriteAdapter
        {

            /// <summary>
            /// Write adapter with the same three string attributes as the read adapter, kept in a
            /// separate class.
            /// </summary>
            private string functionField;

            private string dllField;

            private string parameterField;

            [XmlAttribute()]
            public string Function
            {
                get
                {
                    return this.functionField;
                }
                set
                {
                    this.functionField = value;
                }
            }

            [XmlAttribute()]
            public string Dll
            {
                get
                {
                    return this.dllField;
                }
                set
                {
                    this.dllField = value;
                }
            }

            [XmlAttribute()]
            public string Parameter
            {
                get
                {
                    return this.parameterField;
                }
                set
                {
                    this.parameterField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectIPCDataLocation
        {
            /// <summary>
            /// Area is a ushort (0 to 65535) and both offsets are ulong (0 to
            /// 18446744073709551615), all always written. BaseOffset="4096" reads as 4096, while a
            /// negative or hex offset makes deserialization fail.
            /// </summary>
            private ushort areaField;
            private ulong baseOffsetField;
            private ulong variableOffsetField;

            [XmlAttribute()]
            public ushort Area
            {
                get
                {
                    return this.areaField;
                }
                set
                {
                    this.areaField = value;
                }
            }

            [XmlAttribute()]
            public ulong BaseOffset
            {
                get
                {
                    return this.baseOffsetField;
                }
                set
                {
                    this.baseOffsetField = value;
                }
            }

            [XmlAttribute()]
            public ulong VariableOffset
            {
                get
                {
                    return this.variableOffsetField;
                }
                set
                {
                    this.variableOffsetField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectIPCSendValueChangeEvent
        {

            /// <summary>
            /// BaseIndex is a ushort attribute, so BaseIndex="70000" makes reading fail because it
            /// exceeds 65535; without a Specified flag it is always written, 0 when unset.
            /// </summary>
            private ushort baseIndexField;

            [XmlAttribute()]
            public ushort BaseIndex
            {
                get
                {
                    return this.baseIndexField;
                }
                set
                {
                    this.baseIndexField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectRecordSubObjectIPCIpcAttributes
        {

            /// <summary>
            /// OscilloscopeAccess is a bool attribute that is always written; a file that omits it
            /// reads as false.
            /// </summary>
            private bool oscilloscopeAccessField;

            [XmlAttribute()]
            public bool OscilloscopeAccess
            {
                get
                {
                    return this.oscilloscopeAccessField;
                }
                set
                {
                    this.oscilloscopeAccessField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectParameterType
        {

            /// <summary>
            /// Object-level parameter type with only a Value string, lacking the Display and
            /// DisplayAttribute members of the sub-object form.
            /// </summary>
            private string valueField;

            [XmlAttribute()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectDataType
        {

            /// <summary>
            /// Value string plus ByteLength governed by ByteLengthSpecified, the same layout and
            /// rules as the sub-object data type.
            /// </summary>
            private string valueField;

            private byte byteLengthField;

            private bool byteLengthFieldSpecified;

            [XmlAttribute()]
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

            [XmlAttribute()]
            public byte ByteLength
            {
                get
                {
                    return this.byteLengthField;
                }
                set
                {
                    this.byteLengthField = value;
                }
            }

            [XmlIgnore()]
            public bool ByteLengthSpecified
            {
                get
                {
                    return this.byteLengthFieldSpecified;
                }
                set
                {
                    this.byteLengthFieldSpecified = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectLimits
        {
            /// <summary>
            /// Byte limits, 0 to 255: LowLimit="-1" or HighLimit="300" makes deserialization fail,
            /// and unset limits are written as 0.
            /// </summary>
            private byte lowLimitField;

            private byte highLimitField;

            [XmlAttribute()]
            public byte LowLimit
            {
                get
                {
                    return this.lowLimitField;
                }
                set
                {
                    this.lowLimitField = value;
                }
            }

            [XmlAttribute()]
            public byte HighLimit
            {
                get
                {
                    return this.highLimitField;
                }
                set
                {
                    this.highLimitField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectBitText
        {
            /// <summary>
            /// Object-level bit text: RID attribute, BitPos byte and text content, read from each
            /// BitText item of the BitTextList wrapper.
            /// </summary>
            private string rIDField;

            private byte bitPosField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlAttribute()]
            public byte BitPos
            {
                get
                {
                    return this.bitPosField;
                }
                set
                {
                    this.bitPosField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSelectText
        {
            /// <summary>
            /// Value is a byte here: &lt;SelectText RID="r" Value="2"&gt;Two&lt;/SelectText&gt;
            /// gives Value 2 and Value1 "Two", but Value="A" or Value="-1" fails the read.
            /// </summary>
            private string rIDField;

            private byte valueField;

            private string value1Field;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlAttribute()]
            public byte Value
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

            [XmlText()]
            public string Value1
            {
                get
                {
                    return this.value1Field;
                }
                set
                {
                    this.value1Field = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectDefault
        {

            /// <summary>
            /// Object-level default held as an unparsed string attribute.
            /// </summary>
            private string valueField;

            [XmlAttribute()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectAttributes
        {

            /// <summary>
            /// Six bool attributes without Specified flags, all always written; any that a file
            /// omits read as false.
            /// </summary>
            private bool accessReadField;

            private bool accessWriteField;

            private bool cinhDependendField;

            private bool invisibleField;

            private bool excludeFromDownloadField;

            private bool pDOMappingField;

            [XmlAttribute()]
            public bool AccessRead
            {
                get
                {
                    return this.accessReadField;
                }
                set
                {
                    this.accessReadField = value;
                }
            }

            [XmlAttribute()]
            public bool AccessWrite
            {
                get
                {
                    return this.accessWriteField;
                }
                set
                {
                    this.accessWriteField = value;
                }
            }

            [XmlAttribute()]
            public bool CinhDependend
            {
                get
                {
                    return this.cinhDependendField;
                }
                set
                {
                    this.cinhDependendField = value;
                }
            }

            [XmlAttribute()]
            public bool Invisible
            {
                get
                {
                    return this.invisibleField;
                }
                set
                {
                    this.invisibleField = value;
                }
            }

            [XmlAttribute()]
            public bool ExcludeFromDownload
            {
                get
                {
                    return this.excludeFromDownloadField;
                }
                set
                {
                    this.excludeFromDownloadField = value;
                }
            }

            [XmlAttribute()]
            public bool PDOMapping
            {
                get
                {
                    return this.pDOMappingField;
                }
                set
                {
                    this.pDOMappingField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectArray
        {

            /// <summary>
            /// Array description: a SubObjectZeroName child and a Count byte. Count is only a
            /// stored number; nothing here creates sub-objects from it.
            /// </summary>
            private LXDDeviceObjectSubObjectArraySubObjectZeroName subObjectZeroNameField;

            private byte countField;

            public LXDDeviceObjectSubObjectArraySubObjectZeroName SubObjectZeroName
            {
                get
                {
                    return this.subObjectZeroNameField;
                }
                set
                {
                    this.subObjectZeroNameField = value;
                }
            }

            [XmlAttribute()]
            public byte Count
            {
                get
                {
                    return this.countField;
                }
                set
                {
                    this.countField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectSubObjectArraySubObjectZeroName
        {

            /// <summary>
            /// Held by SubObjectZeroName of the array: RID attribute plus text.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectIPC
        {

            /// <summary>
            /// IPC holder of an object: one optional read adapter and one optional write adapter
            /// child element.
            /// </summary>
            private LXDDeviceObjectIPCIpcReadAdapter ipcReadAdapterField;

            private LXDDeviceObjectIPCIpcWriteAdapter ipcWriteAdapterField;

            public LXDDeviceObjectIPCIpcReadAdapter IpcReadAdapter
            {
                get
                {
                    return this.ipcReadAdapterField;
                }
                set
                {
                    this.ipcReadAdapterField = value;
                }
            }

            public LXDDeviceObjectIPCIpcWriteAdapter IpcWriteAdapter
            {
                get
                {
                    return this.ipcWriteAdapterField;
                }
                set
                {
                    this.ipcWriteAdapterField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectIPCIpcReadAdapter
        {
            /// <summary>
            /// Object-level read adapter: Function, Dll and Parameter string attributes, each left
            /// out of the XML when null.
            /// </summary>
            private string functionField;

            private string dllField;

            private string parameterField;

            [XmlAttribute()]
            public string Function
            {
                get
                {
                    return this.functionField;
                }
                set
                {
                    this.functionField = value;
                }
            }

            [XmlAttribute()]
            public string Dll
            {
                get
                {
                    return this.dllField;
                }
                set
                {
                    this.dllField = value;
                }
            }

            [XmlAttribute()]
            public string Parameter
            {
                get
                {
                    return this.parameterField;
                }
                set
                {
                    this.parameterField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceObjectIPCIpcWriteAdapter
        {

            /// <summary>
            /// Object-level write adapter with the same three string attributes as the read
            /// adapter.
            /// </summary>
            private string functionField;

            private string dllField;

            private string parameterField;

            [XmlAttribute()]
            public string Function
            {
                get
                {
                    return this.functionField;
                }
                set
                {
                    this.functionField = value;
                }
            }

            [XmlAttribute()]
            public string Dll
            {
                get
                {
                    return this.dllField;
                }
                set
                {
                    this.dllField = value;
                }
            }

            [XmlAttribute()]
            public string Parameter
            {
                get
                {
                    return this.parameterField;
                }
                set
                {
                    this.parameterField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceParameterGroupList
        {

            /// <summary>
            /// Holds a single ParameterGroup rather than a list, so only one group fits in this
            /// type.
            /// </summary>
            private LXDDeviceParameterGroupListParameterGroup parameterGroupField;

            public LXDDeviceParameterGroupListParameterGroup ParameterGroup
            {
                get
                {
                    return this.parameterGroupField;
                }
                set
                {
                    this.parameterGroupField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceParameterGroupListParameterGroup
        {

            /// <summary>
            /// Group with a Name attribute and flat Object elements, each naming an Index and a
            /// SubIndex.
            /// </summary>
            private System.Collections.Generic.List<LXDDeviceParameterGroupListParameterGroupObject> objectField;

            private string nameField;

            [XmlElement("Object")]
            public System.Collections.Generic.List<LXDDeviceParameterGroupListParameterGroupObject> Object
            {
                get
                {
                    return this.objectField;
                }
                set
                {
                    this.objectField = value;
                }
            }

            [XmlAttribute()]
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
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceParameterGroupListParameterGroupObject
        {

            /// <summary>
            /// Index is a string and SubIndex a byte: Index="0x2000" is kept as text, while
            /// SubIndex="300" makes deserialization fail.
            /// </summary>
            private string indexField;

            private byte subIndexField;

            [XmlAttribute()]
            public string Index
            {
                get
                {
                    return this.indexField;
                }
                set
                {
                    this.indexField = value;
                }
            }

            [XmlAttribute()]
            public byte SubIndex
            {
                get
                {
                    return this.subIndexField;
                }
                set
                {
                    this.subIndexField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceSubMenu
        {
            /// <summary>
            /// Top menu level: Name child, a flat list of SubMenu elements and a ushort Index. Menu
            /// depth is fixed by three separate classes, one per level.
            /// </summary>
            private LXDDeviceSubMenuName nameField;
            private System.Collections.Generic.List<LXDDeviceSubMenuSubMenu> subMenuField;
            private ushort indexField;

            public LXDDeviceSubMenuName Name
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
            /// XmlElement("SubMenu") puts second-level menus directly inside this element, in file
            /// order, with no wrapper.
            /// </summary>
            [XmlElement("SubMenu")]
            public System.Collections.Generic.List<LXDDeviceSubMenuSubMenu> SubMenu
            {
                get
                {
                    return this.subMenuField;
                }
                set
                {
                    this.subMenuField = value;
                }
            }

            [XmlAttribute()]
            public ushort Index
            {
                get
                {
                    return this.indexField;
                }
                set
                {
                    this.indexField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceSubMenuName
        {

            /// <summary>
            /// Name of the top menu: RID attribute and text.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceSubMenuSubMenu
        {

            /// <summary>
            /// Second menu level: one nested SubMenu, a flat Object list, one ObjectRange and a
            /// ushort Index. Only a single third-level SubMenu fits here, not a list.
            /// </summary>
            private LXDDeviceSubMenuSubMenuName nameField;

            private LXDDeviceSubMenuSubMenuSubMenu subMenuField;

            private System.Collections.Generic.List<LXDDeviceSubMenuSubMenuObject> objectField;

            private LXDDeviceSubMenuSubMenuObjectRange objectRangeField;

            /// <summary>
            /// Index is a ushort, so a menu Index above 65535 or in hex form fails the read.
            /// </summary>
            private ushort indexField;

            public LXDDeviceSubMenuSubMenuName Name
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

            public LXDDeviceSubMenuSubMenuSubMenu SubMenu
            {
                get
                {
                    return this.subMenuField;
                }
                set
                {
                    this.subMenuField = value;
                }
            }

            [XmlElement("Object")]
            public System.Collections.Generic.List<LXDDeviceSubMenuSubMenuObject> Object
            {
                get
                {
                    return this.objectField;
                }
                set
                {
                    this.objectField = value;
                }
            }

            public LXDDeviceSubMenuSubMenuObjectRange ObjectRange
            {
                get
                {
                    return this.objectRangeField;
                }
                set
                {
                    this.objectRangeField = value;
                }
            }

            [XmlAttribute()]
            public ushort Index
            {
                get
                {
                    return this.indexField;
                }
                set
                {
                    this.indexField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceSubMenuSubMenuName
        {

            /// <summary>
            /// Name of a second-level menu: RID attribute and text.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceSubMenuSubMenuSubMenu
        {

            /// <summary>
            /// Third and last menu level: Name, Object list and Index, with no SubMenu member.
            /// XmlSerializer skips elements it cannot map, so a deeper SubMenu element in a file is
            /// dropped on read and lost when the document is written back.
            /// </summary>
            private LXDDeviceSubMenuSubMenuSubMenuName nameField;

            private System.Collections.Generic.List<LXDDeviceSubMenuSubMenuSubMenuObject> objectField;

            private ushort indexField;

            public LXDDeviceSubMenuSubMenuSubMenuName Name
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

            [XmlElement("Object")]
            public System.Collections.Generic.List<LXDDeviceSubMenuSubMenuSubMenuObject> Object
            {
                get
                {
                    return this.objectField;
                }
                set
                {
                    this.objectField = value;
                }
            }

            [XmlAttribute()]
            public ushort Index
            {
                get
                {
                    return this.indexField;
                }
                set
                {
                    this.indexField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceSubMenuSubMenuSubMenuName
        {

            /// <summary>
            /// Name of a third-level menu: RID attribute and text.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceSubMenuSubMenuSubMenuObject
        {

            /// <summary>
            /// Index here is a ushort, so Index="0x2000" fails, although the second-level Object
            /// type accepts the same text because its Index is a string.
            /// </summary>
            private ushort indexField;

            private byte subIndexField;

            [XmlAttribute()]
            public ushort Index
            {
                get
                {
                    return this.indexField;
                }
                set
                {
                    this.indexField = value;
                }
            }

            [XmlAttribute()]
            public byte SubIndex
            {
                get
                {
                    return this.subIndexField;
                }
                set
                {
                    this.subIndexField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceSubMenuSubMenuObject
        {

            /// <summary>
            /// Second-level object reference: Index as free text and SubIndex as a byte.
            /// </summary>
            private string indexField;

            private byte subIndexField;

            [XmlAttribute()]
            public string Index
            {
                get
                {
                    return this.indexField;
                }
                set
                {
                    this.indexField = value;
                }
            }

            [XmlAttribute()]
            public byte SubIndex
            {
                get
                {
                    return this.subIndexField;
                }
                set
                {
                    this.subIndexField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceSubMenuSubMenuObjectRange
        {

            /// <summary>
            /// MinIndex and MaxIndex are strings, so they are not parsed or compared; a range whose
            /// MinIndex exceeds MaxIndex is kept as given.
            /// </summary>
            private string minIndexField;

            private string maxIndexField;

            [XmlAttribute()]
            public string MinIndex
            {
                get
                {
                    return this.minIndexField;
                }
                set
                {
                    this.minIndexField = value;
                }
            }

            [XmlAttribute()]
            public string MaxIndex
            {
                get
                {
                    return this.maxIndexField;
                }
                set
                {
                    this.maxIndexField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceError
        {

            /// <summary>
            /// Error entry: Number with its Specified flag, a TextRefID ushort that is always
            /// written, an RID attribute and text.
            /// </summary>
            private ushort numberField;

            private bool numberFieldSpecified;

            private string rIDField;

            private ushort textRefID;

            private string valueField;

            [XmlAttribute()]
            public ushort Number
            {
                get
                {
                    return this.numberField;
                }
                set
                {
                    this.numberField = value;
                }
            }

            /// <summary>
            /// TextRefID has no Specified partner, so it is written even when unset, as
            /// TextRefID="0".
            /// </summary>
            [XmlAttribute()]
            public ushort TextRefID
            {
                get
                {
                    return this.textRefID;
                }
                set
                {
                    this.textRefID = value;
                }
            }

            /// <summary>
            /// Number is written only while NumberSpecified is true; reading Number="17" sets
            /// Number 17 and the flag true.
            /// </summary>
            [XmlIgnore()]
            public bool NumberSpecified
            {
                get
                {
                    return this.numberFieldSpecified;
                }
                set
                {
                    this.numberFieldSpecified = value;
                }
            }

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceMonitorWindowsConfiguration
        {

            /// <summary>
            /// Monitor configuration holding one ObjectMonitor child, not a list.
            /// </summary>
            private LXDDeviceMonitorWindowsConfigurationObjectMonitor objectMonitorField;

            public LXDDeviceMonitorWindowsConfigurationObjectMonitor ObjectMonitor
            {
                get
                {
                    return this.objectMonitorField;
                }
                set
                {
                    this.objectMonitorField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceMonitorWindowsConfigurationObjectMonitor
        {

            /// <summary>
            /// Monitor entry: Index ushort, SubIndex byte, InstrumentType and DisplayType strings
            /// and a TimeBase byte. The numeric attributes are always written and fail the read
            /// when out of range; the strings are left out when null.
            /// </summary>
            private ushort indexField;

            private byte subIndexField;

            private string instrumentTypeField;

            private string displayTypeField;

            private byte timeBaseField;

            [XmlAttribute()]
            public ushort Index
            {
                get
                {
                    return this.indexField;
                }
                set
                {
                    this.indexField = value;
                }
            }

            [XmlAttribute()]
            public byte SubIndex
            {
                get
                {
                    return this.subIndexField;
                }
                set
                {
                    this.subIndexField = value;
                }
            }

            [XmlAttribute()]
            public string InstrumentType
            {
                get
                {
                    return this.instrumentTypeField;
                }
                set
                {
                    this.instrumentTypeField = value;
                }
            }

            [XmlAttribute()]
            public string DisplayType
            {
                get
                {
                    return this.displayTypeField;
                }
                set
                {
                    this.displayTypeField = value;
                }
            }

            [XmlAttribute()]
            public byte TimeBase
            {
                get
                {
                    return this.timeBaseField;
                }
                set
                {
                    this.timeBaseField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceSlotList
        {

            /// <summary>
            /// Slot list holding a single Slot element.
            /// </summary>
            private LXDDeviceSlotListSlot slotField;

            public LXDDeviceSlotListSlot Slot
            {
                get
                {
                    return this.slotField;
                }
                set
                {
                    this.slotField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceSlotListSlot
        {

            /// <summary>
            /// Slot with a Name child, SlotName and SlotType strings, a Multiple bool and a
            /// MaxCount byte; Multiple and MaxCount are separate values and never checked against
            /// each other.
            /// </summary>
            private LXDDeviceSlotListSlotName nameField;

            private string slotNameField;

            private string slotTypeField;

            private bool multipleField;

            private byte maxCountField;

            public LXDDeviceSlotListSlotName Name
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

            [XmlAttribute()]
            public string SlotName
            {
                get
                {
                    return this.slotNameField;
                }
                set
                {
                    this.slotNameField = value;
                }
            }

            [XmlAttribute()]
            public string SlotType
            {
                get
                {
                    return this.slotTypeField;
                }
                set
                {
                    this.slotTypeField = value;
                }
            }

            [XmlAttribute()]
            public bool Multiple
            {
                get
                {
                    return this.multipleField;
                }
                set
                {
                    this.multipleField = value;
                }
            }

            [XmlAttribute()]
            public byte MaxCount
            {
                get
                {
                    return this.maxCountField;
                }
                set
                {
                    this.maxCountField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDeviceSlotListSlotName
        {

            /// <summary>
            /// Slot name: RID attribute and text.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModule
        {

            /// <summary>
            /// Passive module: identity, object list and object extension list children plus a
            /// SlotType string attribute.
            /// </summary>
            private LXDDevicePassiveDeviceModuleIdentity identityField;

            private LXDDevicePassiveDeviceModuleObjectList objectListField;

            private LXDDevicePassiveDeviceModuleObjectExtensionList objectExtensionListField;

            private string slotTypeField;

            public LXDDevicePassiveDeviceModuleIdentity Identity
            {
                get
                {
                    return this.identityField;
                }
                set
                {
                    this.identityField = value;
                }
            }

            public LXDDevicePassiveDeviceModuleObjectList ObjectList
            {
                get
                {
                    return this.objectListField;
                }
                set
                {
                    this.objectListField = value;
                }
            }

            public LXDDevicePassiveDeviceModuleObjectExtensionList ObjectExtensionList
            {
                get
                {
                    return this.objectExtensionListField;
                }
                set
                {
                    this.objectExtensionListField = value;
                }
            }

            [XmlAttribute()]
            public string SlotType
            {
                get
                {
                    return this.slotTypeField;
                }
                set
                {
                    this.slotTypeField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleIdentity
        {

            /// <summary>
            /// Passive module identity with the same child-element layout as LXDDeviceIdentity,
            /// plus a Documentation list of pictures; each property is a child element, not an
            /// attribute.
            /// </summary>
            private string orderNumberField;

            private string vendorNameField;

            private LXDDevicePassiveDeviceModuleIdentityDeviceFamily deviceFamilyField;

            private LXDDevicePassiveDeviceModuleIdentityProductFamily productFamilyField;

            private LXDDevicePassiveDeviceModuleIdentityProductInfoText productInfoTextField;

            private LXDDevicePassiveDeviceModuleIdentityProductName productNameField;

            private string productNumberField;

            private decimal productRevisionField;

            private LXDDevicePassiveDeviceModuleIdentityLanrovelSoftwareIdentification lanrovelSoftwareIdentificationField;

            private System.Collections.Generic.List<LXDDevicePassiveDeviceModuleIdentityPicture> documentationField;

            public string OrderNumber
            {
                get
                {
                    return this.orderNumberField;
                }
                set
                {
                    this.orderNumberField = value;
                }
            }

            public string VendorName
            {
                get
                {
                    return this.vendorNameField;
                }
                set
                {
                    this.vendorNameField = value;
                }
            }

            public LXDDevicePassiveDeviceModuleIdentityDeviceFamily DeviceFamily
            {
                get
                {
                    return this.deviceFamilyField;
                }
                set
                {
                    this.deviceFamilyField = value;
                }
            }

            public LXDDevicePassiveDeviceModuleIdentityProductFamily ProductFamily
            {
                get
                {
                    return this.productFamilyField;
                }
                set
                {
                    this.productFamilyField = value;
                }
            }

            public LXDDevicePassiveDeviceModuleIdentityProductInfoText ProductInfoText
            {
                get
                {
                    return this.productInfoTextField;
                }
                set
                {
                    this.productInfoTextField = value;
                }
            }

            public LXDDevicePassiveDeviceModuleIdentityProductName ProductName
            {
                get
                {
                    return this.productNameField;
                }
                set
                {
                    this.productNameField = value;
                }
            }

            public string ProductNumber
            {
                get
                {
                    return this.productNumberField;
                }
                set
                {
                    this.productNumberField = value;
                }
            }

            public decimal ProductRevision
            {
                get
                {
                    return this.productRevisionField;
                }
                set
                {
                    this.productRevisionField = value;
                }
            }

            public LXDDevicePassiveDeviceModuleIdentityLanrovelSoftwareIdentification LanrovelSoftwareIdentification
            {
                get
                {
                    return this.lanrovelSoftwareIdentificationField;
                }
                set
                {
                    this.lanrovelSoftwareIdentificationField = value;
                }
            }

            /// <summary>
            /// Wrapper list: &lt;Documentation&gt;&lt;Picture Qualifier="..."
            /// FileName="..."/&gt;&lt;/Documentation&gt; gives one picture; null items write no
            /// Picture element.
            /// </summary>
            [XmlArrayItem("Picture", IsNullable = false)]
            public System.Collections.Generic.List<LXDDevicePassiveDeviceModuleIdentityPicture> Documentation
            {
                get
                {
                    return this.documentationField;
                }
                set
                {
                    this.documentationField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleIdentityDeviceFamily
        {

            /// <summary>
            /// Passive device family: RID attribute and text.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleIdentityProductFamily
        {

            /// <summary>
            /// Passive product family: RID attribute and text, separate from the device family
            /// class.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleIdentityProductInfoText
        {

            /// <summary>
            /// Passive product info text: RID attribute and text.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleIdentityProductName
        {
            /// <summary>
            /// Passive product name: RID attribute and text.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleIdentityLanrovelSoftwareIdentification
        {

            /// <summary>
            /// EncodedType is a uint here, so only decimal digits up to 4294967295 are accepted;
            /// Version stays free text.
            /// </summary>
            private uint encodedTypeField;

            private string versionField;

            [XmlAttribute()]
            public uint EncodedType
            {
                get
                {
                    return this.encodedTypeField;
                }
                set
                {
                    this.encodedTypeField = value;
                }
            }

            [XmlAttribute()]
            public string Version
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
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleIdentityPicture
        {
            /// <summary>
            /// Picture reference: Qualifier and FileName strings, stored as text only; nothing here
            /// checks that the file exists.
            /// </summary>
            private string qualifierField;

            private string fileNameField;

            [XmlAttribute()]
            public string Qualifier
            {
                get
                {
                    return this.qualifierField;
                }
                set
                {
                    this.qualifierField = value;
                }
            }

            [XmlAttribute()]
            public string FileName
            {
                get
                {
                    return this.fileNameField;
                }
                set
                {
                    this.fileNameField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleObjectList
        {

            /// <summary>
            /// Passive object list holding one Object element.
            /// </summary>
            private LXDDevicePassiveDeviceModuleObjectListObject objectField;

            public LXDDevicePassiveDeviceModuleObjectListObject Object
            {
                get
                {
                    return this.objectField;
                }
                set
                {
                    this.objectField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleObjectListObject
        {

            /// <summary>
            /// Passive object: Name child, one SubObjectRecord, a ushort Index and a MergeType
            /// string.
            /// </summary>
            private LXDDevicePassiveDeviceModuleObjectListObjectName nameField;

            private LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecord subObjectRecordField;

            /// <summary>
            /// Index is a ushort here, unlike the string Index of LXDDeviceObject, so
            /// Index="0x2000" fails in this type.
            /// </summary>
            private ushort indexField;

            private string mergeTypeField;

            public LXDDevicePassiveDeviceModuleObjectListObjectName Name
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

            public LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecord SubObjectRecord
            {
                get
                {
                    return this.subObjectRecordField;
                }
                set
                {
                    this.subObjectRecordField = value;
                }
            }

            [XmlAttribute()]
            public ushort Index
            {
                get
                {
                    return this.indexField;
                }
                set
                {
                    this.indexField = value;
                }
            }

            [XmlAttribute()]
            public string MergeType
            {
                get
                {
                    return this.mergeTypeField;
                }
                set
                {
                    this.mergeTypeField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleObjectListObjectName
        {

            /// <summary>
            /// Passive object name: RID attribute and text.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecord
        {

            /// <summary>
            /// Passive sub-object record: a zero-name child and flat SubObject elements, with no
            /// Number attribute.
            /// </summary>
            private LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectZeroName subObjectZeroNameField;

            private System.Collections.Generic.List<LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObject> subObjectField;

            public LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectZeroName SubObjectZeroName
            {
                get
                {
                    return this.subObjectZeroNameField;
                }
                set
                {
                    this.subObjectZeroNameField = value;
                }
            }

            [XmlElement("SubObject")]
            public System.Collections.Generic.List<LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObject> SubObject
            {
                get
                {
                    return this.subObjectField;
                }
                set
                {
                    this.subObjectField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectZeroName
        {

            /// <summary>
            /// Zero name of a passive record: RID attribute and text.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObject
        {

            /// <summary>
            /// Passive sub-object: name, parameter type, data type, attributes and a SubIndex byte,
            /// fewer children than the device sub-object.
            /// </summary>
            private LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectName nameField;

            private LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectParameterType parameterTypeField;

            private LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectDataType dataTypeField;

            private LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectAttributes attributesField;

            private byte subIndexField;

            public LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectName Name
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

            public LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectParameterType ParameterType
            {
                get
                {
                    return this.parameterTypeField;
                }
                set
                {
                    this.parameterTypeField = value;
                }
            }

            public LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectDataType DataType
            {
                get
                {
                    return this.dataTypeField;
                }
                set
                {
                    this.dataTypeField = value;
                }
            }

            public LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectAttributes Attributes
            {
                get
                {
                    return this.attributesField;
                }
                set
                {
                    this.attributesField = value;
                }
            }

            [XmlAttribute()]
            public byte SubIndex
            {
                get
                {
                    return this.subIndexField;
                }
                set
                {
                    this.subIndexField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectName
        {
            /// <summary>
            /// Passive sub-object name: RID attribute and text.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectParameterType
        {

            /// <summary>
            /// Passive parameter type with only a Value string attribute.
            /// </summary>
            private string valueField;

            [XmlAttribute()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectDataType
        {

            /// <summary>
            /// Passive data type with only a Value string, no ByteLength.
            /// </summary>
            private string valueField;

            [XmlAttribute()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleObjectListObjectSubObjectRecordSubObjectAttributes
        {

            /// <summary>
            /// Three bool attributes without Specified flags, all always written; missing ones read
            /// as false.
            /// </summary>
            private bool accessReadField;

            private bool accessWriteField;

            private bool pDOMappingField;

            [XmlAttribute()]
            public bool AccessRead
            {
                get
                {
                    return this.accessReadField;
                }
                set
                {
                    this.accessReadField = value;
                }
            }

            [XmlAttribute()]
            public bool AccessWrite
            {
                get
                {
                    return this.accessWriteField;
                }
                set
                {
                    this.accessWriteField = value;
                }
            }

            [XmlAttribute()]
            public bool PDOMapping
            {
                get
                {
                    return this.pDOMappingField;
                }
                set
                {
                    this.pDOMappingField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleObjectExtensionList
        {

            /// <summary>
            /// Extension list holding one ArrayObjectExtension element.
            /// </summary>
            private LXDDevicePassiveDeviceModuleObjectExtensionListArrayObjectExtension arrayObjectExtensionField;

            public LXDDevicePassiveDeviceModuleObjectExtensionListArrayObjectExtension ArrayObjectExtension
            {
                get
                {
                    return this.arrayObjectExtensionField;
                }
                set
                {
                    this.arrayObjectExtensionField = value;
                }
            }
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDDevicePassiveDeviceModuleObjectExtensionListArrayObjectExtension
        {

            /// <summary>
            /// Extension entry: string Index, SubObjectCount byte, RID string, DefaultValue uint
            /// and text. DefaultValue="-1" or a value above 4294967295 fails the read.
            /// </summary>
            private string indexField;

            private byte subObjectCountField;

            private string rIDField;

            private uint defaultValueField;

            private string valueField;

            [XmlAttribute()]
            public string Index
            {
                get
                {
                    return this.indexField;
                }
                set
                {
                    this.indexField = value;
                }
            }

            [XmlAttribute()]
            public byte SubObjectCount
            {
                get
                {
                    return this.subObjectCountField;
                }
                set
                {
                    this.subObjectCountField = value;
                }
            }

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlAttribute()]
            public uint DefaultValue
            {
                get
                {
                    return this.defaultValueField;
                }
                set
                {
                    this.defaultValueField = value;
                }
            }

            [XmlText()]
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

        [XmlType(AnonymousType = true)]
        [Serializable()]
        [DesignerCategory("code")]
        public partial class LXDApplication : ILXDApplication
        {

            /// <summary>
            /// Application section: identity, CodeList and Menu as object, an ObjectList and an
            /// ErrorList wrapper.
            /// </summary>
            private LXDApplicationApplicationIdentity applicationIdentityField;

            /// <summary>
            /// CodeList is declared as object, so the serializer has no type to map its content to;
            /// on read the content comes back as an XmlNode array, and on write an assigned value
            /// of a type the serializer does not know makes Serialize throw.
            /// </summary>
            private object codeListField;

            private LXDApplicationObjectList objectListField;

            private object menuField;

            private System.Collections.Generic.List<LXDApplicationError> errorListField;

            public LXDApplicationApplicationIdentity ApplicationIdentity
            {
                get
                {
                    return this.applicationIdentityField;
                }
                set
                {
                    this.applicationIdentityField = value;
                }
            }

            public object CodeList
            {
                get
                {
                    return this.codeListField;
                }
                set
                {
                    this.codeListField = value;
                }
            }

            public LXDApplicationObjectList ObjectList
            {
                get
                {
                    return this.objectListField;
                }
                set
                {
                    this.objectListField = value;
                }
            }

            /// <summary>
            /// Menu is object-typed like CodeList, so the same read and write rules apply to it.
            /// </summary>
            public object Menu
            {
                get
                {
                    return this.menuField;
                }
                set
                {
                    this.menuField = value;
                }
            }

            /// <summary>
            /// Application errors use the same wrapper layout as the device ErrorList,
            /// &lt;ErrorList&gt;&lt;Error .../&gt;&lt;/ErrorList&gt;, but hold LXDApplicationError
            /// items with only RID and text.
            /// </summary>
            [XmlArrayItem("Error", IsNullable = false)]
            public System.Collections.Generic.List<LXDApplicationError> ErrorList
            {
                get
                {
                    return this.errorListField;
                }
                set
                {
                    this.errorListField = value;
                }
            }
        }

        [XmlType(AnonymousType = true)]
        [Serializable()]
        [DesignerCategory("code")]
        public partial class LXDApplicationApplicationIdentity
        {

            /// <summary>
            /// Application identity: Name child, Id uint and Version string. Id must be a decimal
            /// number from 0 to 4294967295, otherwise the read fails.
            /// </summary>
            private LXDApplicationApplicationIdentityName nameField;

            private uint idField;

            private string versionField;

            public LXDApplicationApplicationIdentityName Name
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

            [XmlAttribute()]
            public uint Id
            {
                get
                {
                    return this.idField;
                }
                set
                {
                    this.idField = value;
                }
            }

            [XmlAttribute()]
            public string Version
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
        }

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDApplicationApplicationIdentityName
        {
            /// <summary>
            /// Application name: RID attribute and text.
            /// </summary>
            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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

        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public partial class LXDApplicationObjectList
        {
            /// <summary>
            /// Holds only a Number byte attribute, always written, 0 when unset.
            /// </summary>
            private byte numberField;

            [XmlAttribute()]
            public byte Number
            {
                get
                {
                    return this.numberField;
                }
                set
                {
                    this.numberField = value;
                }
            }
        }

        /// <summary>
        /// Not declared partial, unlike the other nested types, so all of its members must sit in
        /// this one declaration; it carries an RID attribute and text.
        /// </summary>
        [Serializable()]
        [DesignerCategory("code")]
        [XmlType(AnonymousType = true)]
        public class LXDApplicationError
        {

            private string rIDField;

            private string valueField;

            [XmlAttribute()]
            public string RID
            {
                get
                {
                    return this.rIDField;
                }
                set
                {
                    this.rIDField = value;
                }
            }

            [XmlText()]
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
    }
}
