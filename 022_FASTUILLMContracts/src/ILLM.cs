/*
 * Declares the contracts for the LLM document classes, using Json.NET attributes to set each
 * member's short JSON key or drop it from JSON. ILLM, ILLMDescriptionInformation and
 * ILLMDescriptionInformationModification repeat the property sets of the matching Lanrovel
 * classes. ILLMComponent, ILLMLicenseManagerComponent and ILLMLicenseManager describe records that
 * resemble or wrap them.
 */
namespace FAST.UI.LLM.Contracts
{
    using Newtonsoft.Json;
    using static FAST.UI.LLM.Contracts.LLM;

    /// <summary>
    /// Shares the keys "N", "IP" and "IID" with LanrovelXmlDocumentComponent1, but Active is a byte
    /// where Activated there is a uint. CommunicationPath is typed object, so on read Json.NET
    /// fills it with a JSON token rather than a typed value.
    /// </summary>
    public interface ILLMComponent
    {
        [JsonPropertyAttribute("A")]
        byte Active { get; set; }
        [JsonPropertyAttribute("CP")]
        object CommunicationPath { get; set; }
        [JsonPropertyAttribute("CT")]
        decimal ComponentType { get; set; }
        [JsonPropertyAttribute("CST")]
        decimal ComponentSubtype { get; set; }
        [JsonPropertyAttribute("IID")]
        string InstanceID { get; set; }
        [JsonPropertyAttribute("IP")]
        string InstancePath { get; set; }
        [JsonPropertyAttribute("L")]
        byte Layer { get; set; }
        [JsonPropertyAttribute("N")]
        string Name { get; set; }
        [JsonPropertyAttribute("PID")]
        ushort ParentProcessPID { get; set; }
        [JsonPropertyAttribute("RT")]
        string RegistrationTime { get; set; }
    }

    /// <summary>
    /// Implemented by LanrovelXmlDocument. Json.NET reads attributes from the concrete class, so
    /// the JsonIgnore marks here do not replace the ones on the implementation.
    /// </summary>
    public interface ILLM
    {
        [JsonIgnoreAttribute]
        LanrovelXmlDocumentDescriptionInformation DescriptionInformation { get; set; }
        LanrovelXmlDocumentTotalApplicationCredit TotalApplicationCredit { get; set; }
        LanrovelXmlDocumentFastToolboxInfo FastToolboxInfo { get; set; }
        [JsonIgnoreAttribute]
        LanrovelXmlDocumentComponent[] Blacklist { get; set; }
        LanrovelXmlDocumentComponent1[] LLM_Components { get; set; }
        LanrovelXmlDocumentBudget[] LLM_Budgets { get; set; }
        [JsonIgnoreAttribute]
        decimal SchemaVersion { get; set; }
        [JsonIgnoreAttribute]
        string Lang { get; set; }
    }

    /// <summary>
    /// All three members are JsonIgnore, as on LanrovelXmlDocumentDescriptionInformation.
    /// </summary>
    public interface ILLMDescriptionInformation
    {
        [JsonIgnoreAttribute] 
        LanrovelXmlDocumentDescriptionInformationModification Modification { get; set; }
        [JsonIgnoreAttribute]
        string DocumentVersion { get; set; }
        [JsonIgnoreAttribute]
        System.DateTime Creation { get; set; }
    }
    
    public interface ILLMDescriptionInformationModification
    {
        [JsonIgnoreAttribute]
        System.DateTime DateTime { get; set; }
        [JsonIgnoreAttribute]
        string Value { get; set; }
    }

    /// <summary>
    /// Its key "C" is also the key of LLM_Components in LanrovelXmlDocument, so short keys stay
    /// unique only within one object.
    /// </summary>
    public interface ILLMLicenseManagerComponent
    {
        [JsonPropertyAttribute("C")]
        LanrovelXmlDocumentComponent Component { get; set; }
        [JsonPropertyAttribute("ID")]
        string InstanceID { get; set; }
        [JsonPropertyAttribute("N")]
        string Name { get; set; } 
    }

    /// <summary>
    /// Nests a whole LanrovelXmlDocument under "C", so the document's own TAC, FTBI, C and B keys
    /// sit one level down.
    /// </summary>
    public interface ILLMLicenseManager
    {
        [JsonPropertyAttribute("C")]
        LanrovelXmlDocument Component { get; set; } 
    }
}
