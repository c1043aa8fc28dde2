/*
 * Channel manager with a connection state, a change event and connect and disconnect calls. The
 * factory builds one that reports events to a given callback, and also creates client streams.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication.TransportChannels;

namespace RaldeRen.Communication;

public interface IChannelManagerTransport : IChannelManager
{
    TransportConnectionState ConnectionState { get; }
    event EventHandler<TransportConnectionStateChangedEventArgs> ConnectionStateChanged;

    Task ConnectAsync(CancellationToken ct);

    void Disconnect();
}

public interface IChannelManagerTransportFactory
{
    IChannelManagerTransport CreateChannelManagerTransport(IChannelManagerCallbackTransport callback);

    ITransportClientStream CreateStream();
}
