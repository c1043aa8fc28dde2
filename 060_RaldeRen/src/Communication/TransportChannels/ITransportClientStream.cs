using System.IO;

namespace RaldeRen.Communication.TransportChannels;

public interface ITransportClientStream
{
    /// <summary>
    /// Gets a value indicating if a connection is established.
    /// </summary>
    bool IsConnected { get; }

    /// <summary>
    /// Gets a <see cref="Stream"/> for reading and writing between a client and a server.
    /// </summary>
    /// <returns>A <see cref="Stream"/> desired endpoint for reading and writing.</returns>
    Stream UnderlyingStream { get; }

    /// <summary>
    /// Timeout is in milliseconds; UnderlyingStream is only usable while IsConnected is true.
    /// </summary>
    void Connect(int millisecondsTimeout);
    void Close();
}
