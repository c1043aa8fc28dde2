/*
 * Recognised license number formats; None, being zero, is the default.
 */
namespace Lanrovel.Services.Licenses
{
    public enum LicenseNumberFormat
    {
        None,
        EASYFormat,
        EngineerFormat,
        Complex,
        Reduced,
        V1,
        V2
    }
}
