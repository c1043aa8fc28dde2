/*
 * Holds a license key as one unsigned 32-bit value with public get and set.
 */
namespace FAST.UI.Service.Provider.Contracts.LLM
{
    public struct LLMLicenseKey
    {
        public uint LicenseKey { get; set; }
    }
}
