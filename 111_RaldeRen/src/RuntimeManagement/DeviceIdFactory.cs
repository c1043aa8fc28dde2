using RaldeRen.IniFile;

namespace RaldeRen.RuntimeManagement;

/// <summary>
/// The id of this device that a device license names: the first network adapter's address, as
/// MAC-bound license files name it too.
/// </summary>
internal static class DeviceIdFactory
{
    public static string GetDeviceId() => MacInfo.GetFirstMacAddress() ?? string.Empty;
}
