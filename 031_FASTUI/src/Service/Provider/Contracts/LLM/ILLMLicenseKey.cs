/*
 * Wraps a license key held as a 32-bit unsigned value.
 */
namespace FAST.UI.Service.Provider.Contracts.LLM
{
    public interface ILLMLicenseKey
    {
        uint LicenseKey { get; set; }
    }
}
