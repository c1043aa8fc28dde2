namespace MelveLor.DeviceManager
{
    using RaldeRen.Development.Shared.Enums;

    /// <summary>
    /// Where a device is reached. Timeout is in seconds.
    /// </summary>
    public interface IConnectionInfo
    {
        string HostName { get; }

        int Port { get; }

        int Timeout { get; }
    }

    /// <summary>
    /// A connection that may also be made encrypted, on its own port.
    /// </summary>
    public interface IConnectionInfoSSL : IConnectionInfo
    {
        ProtocolType Protocol { get; }

        int PortSSL { get; }
    }
}

namespace RaldeRen.Development.Shared.Enums
{
    /// <summary>
    /// The protocol a device connection uses: plain TCP or HTTPS/TLS.
    /// </summary>
    public enum ProtocolType
    {
        ProtocolTcp,
        ProtocolHttpsTls
    }
}
