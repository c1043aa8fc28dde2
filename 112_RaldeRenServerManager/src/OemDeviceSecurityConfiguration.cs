namespace RaldeRen.ServerManager;

/// <summary>
/// Security settings an OEM device-info plug-in can give: the value is the entry index and the
/// member name is the entry's key name (see OemDeviceInfoExtensions.TryGetConfigAsync).
/// </summary>
public enum OemDeviceSecurityConfiguration : uint
{
    IsAuthenticationServiceEnabled,
    IsSecureCommunicationEnabled,
    IsUnsecureCommunicationEnabled,
}
