using RaldeRen.ProjectDeployment;

namespace RaldeRen.Licensing;

internal static class OemDeviceInformationExtensions
{
    /// <summary>
    /// The entry in which an OEM device names its license file; its value is empty while no
    /// license is installed on the device.
    /// </summary>
    public const string LicFileNameKey = "LicFileName";

    public static bool TryGetOemLicFileName(this IEnumerable<RemDeviceInformationEntry> entries, out string? licFileName)
    {
        licFileName = entries.FirstOrDefault(entry =>
            string.Equals(entry.KeyName, LicFileNameKey, StringComparison.OrdinalIgnoreCase))?.Value as string;
        return licFileName != null;
    }
}
