/*
 * Get-license request record: a header, a component type with an OPC UA subtype, a client number,
 * fill bytes and the license key.
 */
using FAST.UI.Runtime;

namespace FAST.UI.Service.Provider.Contracts.LLM
{
    public interface ILLMGetLicenseData
    {
        ILLMDataHeader DataHeader { get; set; }
        LMH_COMPONENT_TYPE ComponentType { get; set; }
        LMH_SUBTYPE_OPCUA ComponentSubType { get; set; }
        uint ClientNumber { get; set; }
        uint FillBytes { get; set; }
        ILLMLicenseKey LicenseKey { get; set; }
    }
}
