/*
 * Export format choices; Undefined, listed first, is the enum's default value.
 */
namespace Lanrovel.Model.Packages
{
    public enum ExportFormat
    {
        Undefined,
        MotorDataExchangeFormat
    }
}
