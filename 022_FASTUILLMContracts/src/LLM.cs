/*
 * Defines the object model that XmlSerializer maps to and from a LanrovelXmlDocument root element,
 * and that Json.NET writes in a compact form. LanrovelXmlDocument holds the top-level blocks, and
 * each nested class maps one element. Plain properties become child elements, and those marked
 * XmlAttribute or XmlText become attributes or text. The two formats see different members: XML
 * carries every property, while JsonIgnore drops the description block, the blacklist, the root
 * attributes and most toolbox info from JSON, and JsonProperty renames the rest to short keys. No
 * class checks or derives values; each only stores what it is given.
 */
namespace FAST.UI.LLM.Contracts
{
    using Newtonsoft.Json; 
    using System.Xml.Serialization;
    using System;
    /// <summary>
    /// Outer holder for every document type; ILLM.cs imports it with using static so the interfaces
    /// can name the nested classes unqualified. XmlSerializer handles only public types with a
    /// parameterless constructor, so each nested class must stay public and keep its implicit
    /// constructor.
    /// </summary>
    public class LLM
    {
        [Serializable]
#pragma warning disable SA1402
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
        public class LanrovelXmlDocument : ILLM
        {
            /// <summary>
            /// Plain backing fields: setters store the given reference. An array assigned to
            /// Blacklist, LLM_Components or LLM_Budgets is the very array the caller holds, so
            /// changing its elements changes the document.
            /// </summary>
            private LanrovelXmlDocumentDescriptionInformation descriptionInformationField;
            private LanrovelXmlDocumentTotalApplicationCredit totalApplicationCreditField;
            private LanrovelXmlDocumentFastToolboxInfo fastToolboxInfoField;
            private LanrovelXmlDocumentComponent[] blacklistField;

            private LanrovelXmlDocumentComponent1[] LLM_ComponentsField;

            private LanrovelXmlDocumentBudget[] LLM_BudgetsField;

            /// <summary>
            /// A value type, so it is 0 until set, and XmlSerializer always writes it; a document
            /// never given a version is written with SchemaVersion="0".
            /// </summary>
            private decimal schemaVersionField;

            private string langField;

            /// <summary>
            /// Written as a DescriptionInformation child element and left out of JSON, so version
            /// and creation data exist only in the XML form.
            /// </summary>
            [JsonIgnoreAttribute]
            public LanrovelXmlDocumentDescriptionInformation DescriptionInformation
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
            /// Appears in JSON under "TAC" and in XML as a TotalApplicationCredit element. If null,
            /// XmlSerializer writes no element, while Json.NET under default settings writes
            /// "TAC":null.
            /// </summary>
            [JsonPropertyAttribute("TAC")]
            public LanrovelXmlDocumentTotalApplicationCredit TotalApplicationCredit
            {
                get
                {
                    return this.totalApplicationCreditField;
                }
                set
                {
                    this.totalApplicationCreditField = value;
                }
            }

            /// <summary>
            /// Of the whole toolbox block only ConfigMode reaches JSON, so the "FTBI" object holds
            /// just {"CM":n}. The credit, the license classes and the other two counters travel
            /// only in XML.
            /// </summary>
            [JsonPropertyAttribute("FTBI")]
            public LanrovelXmlDocumentFastToolboxInfo FastToolboxInfo
            {
                get
                {
                    return this.fastToolboxInfoField;
                }
                set
                {
                    this.fastToolboxInfoField = value;
                }
            }

            /// <summary>
            /// XML shape is a Blacklist wrapper with one Component child per entry;
            /// IsNullable=false means null entries are skipped rather than written as nil elements.
            /// A missing wrapper leaves the property null after reading, while an empty wrapper
            /// gives an empty array.
            /// </summary>
            [JsonIgnoreAttribute]
            [System.Xml.Serialization.XmlArrayItemAttribute("Component", IsNullable = false)]
            public LanrovelXmlDocumentComponent[] Blacklist
            {
                get
                {
                    return this.blacklistField;
                }
                set
                {
                    this.blacklistField = value;
                }
            }


            /// <summary>
            /// Shares the "Component" item name with Blacklist but uses the richer
            /// LanrovelXmlDocumentComponent1 type. The element name of the wrapper, not the item,
            /// decides which list a child belongs to.
            /// </summary>
            [JsonPropertyAttribute("C")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Component", IsNullable = false)]
            public LanrovelXmlDocumentComponent1[] LLM_Components
            {
                get
                {
                    return this.LLM_ComponentsField;
                }
                set
                {
                    this.LLM_ComponentsField = value;
                }
            }

            /// <summary>
            /// Budget entries sit in an LLM_Budgets wrapper as Budget children and go to JSON under
            /// "B". The same key "B" names Borrowed inside each budget's credit, so keys are unique
            /// only per object level.
            /// </summary>
            [JsonPropertyAttribute("B")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Budget", IsNullable = false)]
            public LanrovelXmlDocumentBudget[] LLM_Budgets
            {
                get
                {
                    return this.LLM_BudgetsField;
                }
                set
                {
                    this.LLM_BudgetsField = value;
                }
            }

            /// <summary>
            /// Stored as an attribute on the root. XmlSerializer formats decimals independently of
            /// culture, so 1.5 is written as "1.5" whatever the machine's locale.
            /// </summary>
            [JsonIgnoreAttribute]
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

            /// <summary>
            /// A null Lang is not written as an attribute, and a root without the attribute reads
            /// back as null.
            /// </summary>
            [JsonIgnoreAttribute]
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
        /// Nothing in this class reaches JSON. In XML it becomes a DescriptionInformation element
        /// with DocumentVersion and Creation as attributes and a Modification child element.
        /// </summary>
        [Serializable]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LanrovelXmlDocumentDescriptionInformation
        {
            private LanrovelXmlDocumentDescriptionInformationModification modificationField;

            private string documentVersionField;

            private System.DateTime creationField;

            /// <summary>
            /// A child element rather than an attribute, because only DocumentVersion and Creation
            /// carry XmlAttribute.
            /// </summary>
            [JsonIgnoreAttribute]
            public LanrovelXmlDocumentDescriptionInformationModification Modification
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

            [JsonIgnoreAttribute]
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
            /// Being a DateTime, Creation is always written; if never set it carries
            /// DateTime.MinValue. A document without the attribute also reads back as MinValue.
            /// </summary>
            [JsonIgnoreAttribute]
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
        }

        /// <summary>
        /// Maps an element whose DateTime attribute and text content share one node, shaped like
        /// &lt;Modification DateTime="..."&gt;text&lt;/Modification&gt;. All of its members are
        /// JSON-ignored.
        /// </summary>
        [Serializable]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LanrovelXmlDocumentDescriptionInformationModification
        {
            private System.DateTime dateTimeField;

            private string valueField;

            [JsonIgnoreAttribute]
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
            /// XmlText makes this the element's inner text rather than a child element named Value.
            /// </summary>
            [JsonIgnoreAttribute]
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

        /// <summary>
        /// Five independent uint totals, each an element in XML and a short key in JSON (TA, TAN,
        /// TMN, TWCN, TC). Nothing here sums the per-component or per-budget figures into them, so
        /// they hold whatever the source document or caller supplied. Text outside 0 to 4294967295,
        /// such as a negative number, makes reading fail rather than clamp.
        /// </summary>
        [Serializable]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LanrovelXmlDocumentTotalApplicationCredit
        {
            private uint totalAvailableField;

            private uint totalActiveNeededField;

            private uint totalMaxNeededField;

            private uint totalWorstCaseNeededField;

            private uint totalConfiguredField;

            [JsonPropertyAttribute("TA")]
            public uint TotalAvailable
            {
                get
                {
                    return this.totalAvailableField;
                }
                set
                {
                    this.totalAvailableField = value;
                }
            }

            [JsonPropertyAttribute("TAN")]
            public uint TotalActiveNeeded
            {
                get
                {
                    return this.totalActiveNeededField;
                }
                set
                {
                    this.totalActiveNeededField = value;
                }
            }

            [JsonPropertyAttribute("TMN")]
            public uint TotalMaxNeeded
            {
                get
                {
                    return this.totalMaxNeededField;
                }
                set
                {
                    this.totalMaxNeededField = value;
                }
            }

            [JsonPropertyAttribute("TWCN")]
            public uint TotalWorstCaseNeeded
            {
                get
                {
                    return this.totalWorstCaseNeededField;
                }
                set
                {
                    this.totalWorstCaseNeededField = value;
                }
            }

            [JsonPropertyAttribute("TC")]
            public uint TotalConfigured
            {
                get
                {
                    return this.totalConfiguredField;
                }
                set
                {
                    this.totalConfiguredField = value;
                }
            }
        }

        /// <summary>
        /// In XML the five members are child elements written in declaration order; in JSON only
        /// ConfigMode is kept.
        /// </summary>
        [Serializable]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LanrovelXmlDocumentFastToolboxInfo
        {
            private LanrovelXmlDocumentFastToolboxInfoApplicationCredit applicationCreditField;

            private LanrovelXmlDocumentFastToolboxInfoLicenseClasses licenseClassesField;

            private uint maxACLogging_ActiveField;

            private uint useBlacklistFromPLCDesignerField;

            private uint configModeField;

            [JsonIgnoreAttribute]
            public LanrovelXmlDocumentFastToolboxInfoApplicationCredit ApplicationCredit
            {
                get
                {
                    return this.applicationCreditField;
                }
                set
                {
                    this.applicationCreditField = value;
                }
            }

            [JsonIgnoreAttribute]
            public LanrovelXmlDocumentFastToolboxInfoLicenseClasses LicenseClasses
            {
                get
                {
                    return this.licenseClassesField;
                }
                set
                {
                    this.licenseClassesField = value;
                }
            }

            /// <summary>
            /// The element name keeps the underscore, MaxACLogging_Active. XmlSerializer matches
            /// element names exactly, so a differently spelled element is skipped on read and the
            /// value stays 0.
            /// </summary>
            [JsonIgnoreAttribute]
            public uint MaxACLogging_Active
            {
                get
                {
                    return this.maxACLogging_ActiveField;
                }
                set
                {
                    this.maxACLogging_ActiveField = value;
                }
            }

            /// <summary>
            /// Stored as a uint, so the element text must be a whole number; text such as true
            /// fails to read.
            /// </summary>
            [JsonIgnoreAttribute]
            public uint UseBlacklistFromPLCDesigner
            {
                get
                {
                    return this.useBlacklistFromPLCDesignerField;
                }
                set
                {
                    this.useBlacklistFromPLCDesignerField = value;
                }
            }

            /// <summary>
            /// The only member of this class that Json.NET writes, under "CM".
            /// </summary>
            [JsonPropertyAttribute("CM")]
            public uint ConfigMode
            {
                get
                {
                    return this.configModeField;
                }
                set
                {
                    this.configModeField = value;
                }
            }
        }

        /// <summary>
        /// XML-only pair of counters. The element names differ in form: OfflineWorstCaseNeeded has
        /// no underscore and Online_WorstCaseNeeded has one. An element spelled the other way is
        /// skipped on read, leaving 0.
        /// </summary>
        [Serializable]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LanrovelXmlDocumentFastToolboxInfoApplicationCredit
        {
            private uint offlineWorstCaseNeededField;

            private uint online_WorstCaseNeededField;

            [JsonIgnoreAttribute]
            public uint OfflineWorstCaseNeeded
            {
                get
                {
                    return this.offlineWorstCaseNeededField;
                }
                set
                {
                    this.offlineWorstCaseNeededField = value;
                }
            }

            [JsonIgnoreAttribute]
            public uint Online_WorstCaseNeeded
            {
                get
                {
                    return this.online_WorstCaseNeededField;
                }
                set
                {
                    this.online_WorstCaseNeededField = value;
                }
            }
        }

        /// <summary>
        /// Groups three classes of identical shape, F_classes, I_classes and T_classes, each an
        /// element holding Offline and Missing strings. All three properties here are JSON-ignored,
        /// so none of that data reaches JSON through the document.
        /// </summary>
        [Serializable]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LanrovelXmlDocumentFastToolboxInfoLicenseClasses
        {
            private LLM.LanrovelXmlDocumentFastToolboxInfoLicenseClassesF_classes f_classesField;

            private LLM.LanrovelXmlDocumentFastToolboxInfoLicenseClassesI_classes i_classesField;

            private LLM.LanrovelXmlDocumentFastToolboxInfoLicenseClassesT_classes t_classesField;

            [JsonIgnoreAttribute]
            public LLM.LanrovelXmlDocumentFastToolboxInfoLicenseClassesF_classes F_classes
            {
                get
                {
                    return this.f_classesField;
                }
                set
                {
                    this.f_classesField = value;
                }
            }

            [JsonIgnoreAttribute]
            public LLM.LanrovelXmlDocumentFastToolboxInfoLicenseClassesI_classes I_classes
            {
                get
                {
                    return this.i_classesField;
                }
                set
                {
                    this.i_classesField = value;
                }
            }

            [JsonIgnoreAttribute]
            public LLM.LanrovelXmlDocumentFastToolboxInfoLicenseClassesT_classes T_classes
            {
                get
                {
                    return this.t_classesField;
                }
                set
                {
                    this.t_classesField = value;
                }
            }
        }

        /// <summary>
        /// Its members carry JsonIgnore, unlike the otherwise identical I_classes and T_classes;
        /// serialized on its own it gives an empty JSON object.
        /// </summary>
        [Serializable]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LanrovelXmlDocumentFastToolboxInfoLicenseClassesF_classes
        {
            private string offlineField;

            private string missingField;

            [JsonIgnoreAttribute]
            public string Offline
            {
                get
                {
                    return this.offlineField;
                }
                set
                {
                    this.offlineField = value;
                }
            }

            [JsonIgnoreAttribute]
            public string Missing
            {
                get
                {
                    return this.missingField;
                }
                set
                {
                    this.missingField = value;
                }
            }
        }

        /// <summary>
        /// Has no Json attributes, so serialized directly it would use the keys "Offline" and
        /// "Missing". Within LanrovelXmlDocument it is reached only through the ignored
        /// LicenseClasses, so the difference from F_classes shows only when the object is
        /// serialized by itself.
        /// </summary>
        [Serializable]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LanrovelXmlDocumentFastToolboxInfoLicenseClassesI_classes
        {
            private string offlineField;

            private string missingField;

            public string Offline
            {
                get
                {
                    return this.offlineField;
                }
                set
                {
                    this.offlineField = value;
                }
            }

            public string Missing
            {
                get
                {
                    return this.missingField;
                }
                set
                {
                    this.missingField = value;
                }
            }
        }

        /// <summary>
        /// Same shape and attributes as I_classes; both strings are stored as read, with no parsing
        /// of their content.
        /// </summary>
        [Serializable]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LanrovelXmlDocumentFastToolboxInfoLicenseClassesT_classes
        {
            private string offlineField;

            private string missingField;

            public string Offline
            {
                get
                {
                    return this.offlineField;
                }
                set
                {
                    this.offlineField = value;
                }
            }

            public string Missing
            {
                get
                {
                    return this.missingField;
                }
                set
                {
                    this.missingField = value;
                }
            }
        }

        /// <summary>
        /// Minimal component record used for Blacklist items and for
        /// ILLMLicenseManagerComponent.Component. With no Json attributes, its JSON keys are the C#
        /// names Name, InstancePath and InstanceID, not the short keys of
        /// LanrovelXmlDocumentComponent1.
        /// </summary>
        [Serializable]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LanrovelXmlDocumentComponent
        {
            private string nameField;

            private string instancePathField;

            private string instanceIDField;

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
        }

        /// <summary>
        /// Full entry of LLM_Components. A JSON entry looks like
        /// {"N":"a","IP":"p","IID":"i","LLC":"x","A":1,"AT":"t","BN":"b1","AC":{"AN":2,"WCN":5}};
        /// in XML each property is a child element named after it.
        /// </summary>
        [Serializable]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LanrovelXmlDocumentComponent1
        {
            private string nameField;

            private string instancePathField;

            private string instanceIDField;

            private string lanrovelLicenceClassField;

            /// <summary>
            /// Any uint is accepted, and no code here restricts it to 0 and 1. The key "A" is
            /// shared with Assigned in budget credits and with Active in ILLMComponent.
            /// </summary>
            private uint activatedField;

            /// <summary>
            /// Held as text, so no date parsing or format check happens when the document is read
            /// or written.
            /// </summary>
            private string activationTimeField;

            /// <summary>
            /// Written under "BN", the same key LanrovelXmlDocumentBudget uses for its own
            /// BudgetName; no code in these classes links a component to a budget by this value.
            /// </summary>
            private string budgetNameField;

            /// <summary>
            /// Null until set; a null credit yields no ApplicationCredit element in XML and
            /// "AC":null in JSON.
            /// </summary>
            private LanrovelXmlDocumentComponentApplicationCredit applicationCreditField;

            [JsonPropertyAttribute("N")]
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

            [JsonPropertyAttribute("IP")]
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

            [JsonPropertyAttribute("IID")]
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

            [JsonPropertyAttribute("LLC")]
            public string LanrovelLicenceClass
            {
                get
                {
                    return this.lanrovelLicenceClassField;
                }
                set
                {
                    this.lanrovelLicenceClassField = value;
                }
            }

            [JsonPropertyAttribute("A")]
            public uint Activated
            {
                get
                {
                    return this.activatedField;
                }
                set
                {
                    this.activatedField = value;
                }
            }

            [JsonPropertyAttribute("AT")]
            public string ActivationTime
            {
                get
                {
                    return this.activationTimeField;
                }
                set
                {
                    this.activationTimeField = value;
                }
            }

            [JsonPropertyAttribute("BN")]
            public string BudgetName
            {
                get
                {
                    return this.budgetNameField;
                }
                set
                {
                    this.budgetNameField = value;
                }
            }

            [JsonPropertyAttribute("AC")]
            public LanrovelXmlDocumentComponentApplicationCredit ApplicationCredit
            {
                get
                {
                    return this.applicationCreditField;
                }
                set
                {
                    this.applicationCreditField = value;
                }
            }
        }

        /// <summary>
        /// Per-component counters under "AN" and "WCN", the same keys the budget credit uses for
        /// its ActiveNeeded and WorstCaseNeeded.
        /// </summary>
        [Serializable]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LanrovelXmlDocumentComponentApplicationCredit
        {
            private uint activeNeededField;

            private uint worstCaseNeededField;

            [JsonPropertyAttribute("AN")]
            public uint ActiveNeeded
            {
                get
                {
                    return this.activeNeededField;
                }
                set
                {
                    this.activeNeededField = value;
                }
            }

            [JsonPropertyAttribute("WCN")]
            public uint WorstCaseNeeded
            {
                get
                {
                    return this.worstCaseNeededField;
                }
                set
                {
                    this.worstCaseNeededField = value;
                }
            }
        }

        /// <summary>
        /// One Budget item of LLM_Budgets; in JSON an entry looks like
        /// {"BN":"b1","AC":{"A":10,"AN":4,"MN":6,"WCN":8,"B":0}}.
        /// </summary>
        [Serializable]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LanrovelXmlDocumentBudget
        {
            private string budgetNameField;

            private LanrovelXmlDocumentBudgetApplicationCredit applicationCreditField;

            [JsonPropertyAttribute("BN")]
            public string BudgetName
            {
                get
                {
                    return this.budgetNameField;
                }
                set
                {
                    this.budgetNameField = value;
                }
            }

            [JsonPropertyAttribute("AC")]
            public LanrovelXmlDocumentBudgetApplicationCredit ApplicationCredit
            {
                get
                {
                    return this.applicationCreditField;
                }
                set
                {
                    this.applicationCreditField = value;
                }
            }
        }

        /// <summary>
        /// Five uint counters with no relation enforced between them; for example, nothing stops
        /// ActiveNeeded from exceeding Assigned. Here "A" means Assigned, not Activated as in
        /// LanrovelXmlDocumentComponent1.
        /// </summary>
        [Serializable]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LanrovelXmlDocumentBudgetApplicationCredit
        {
            private uint assignedField;

            private uint activeNeededField;

            private uint maxNeededField;

            private uint worstCaseNeededField;

            private uint borrowedField;

            [JsonPropertyAttribute("A")]
            public uint Assigned
            {
                get
                {
                    return this.assignedField;
                }
                set
                {
                    this.assignedField = value;
                }
            }

            [JsonPropertyAttribute("AN")]
            public uint ActiveNeeded
            {
                get
                {
                    return this.activeNeededField;
                }
                set
                {
                    this.activeNeededField = value;
                }
            }

            [JsonPropertyAttribute("MN")]
            public uint MaxNeeded
            {
                get
                {
                    return this.maxNeededField;
                }
                set
                {
                    this.maxNeededField = value;
                }
            }

            [JsonPropertyAttribute("WCN")]
            public uint WorstCaseNeeded
            {
                get
                {
                    return this.worstCaseNeededField;
                }
                set
                {
                    this.worstCaseNeededField = value;
                }
            }

            /// <summary>
            /// This "B" sits inside a budget's credit object, one level below the document's "B"
            /// budgets array, so the two never collide in one JSON object.
            /// </summary>
            [JsonPropertyAttribute("B")]
            public uint Borrowed
            {
                get
                {
                    return this.borrowedField;
                }
                set
                {
                    this.borrowedField = value;
                }
            }
        }
#pragma warning restore SA1402
    }
}
