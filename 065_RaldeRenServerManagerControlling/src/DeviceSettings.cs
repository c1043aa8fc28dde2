/*
 * Describes a device: information entries of either known-key or OEM kind, project configurations,
 * operating system, machine name, and runtime and assembly versions.
 */
namespace RaldeRen.ServerManager.Controlling;

public abstract class DeviceInformationEntry
{
    /// <summary>
    /// Settable only inside this assembly, so outside callers can read entries but not change them.
    /// </summary>
    public string KeyName { get; internal set; }
    public object Value   { get; internal set; }
}

public class KnownDeviceInformationEntry : DeviceInformationEntry
{
    public DeviceInformationKey Key { get; internal set; }
}

public class OemDeviceInformationEntry : DeviceInformationEntry
{ }

public sealed class DeviceSettings
{
    public DeviceInformationEntry[]    DeviceInformations { get; set; }
    public ProjectTypeConfiguration[] DeviceProjectConfigurations { get; set; }

    public string OSVersion { get; internal set; }

    public string MachineName { get; internal set; }

    public Version[] RuntimeVersions { get; internal set; }

    public Version[] ServerAssemblyVersions { get; internal set; }

    public Version ManagerAssemblyVersion { get; internal set; }

    public Version ClrVersion { get; internal set; }
}
