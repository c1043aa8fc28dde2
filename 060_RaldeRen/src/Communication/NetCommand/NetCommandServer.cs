/*
 * Server-side contracts. The service server exposes its owner channel and client connect and
 * disconnect events. The overwrite interface gives channel access, a hook for sending registered
 * events and a factory for generic commands. The callback hears when clients join or leave a
 * channel.
 */
using System;

namespace RaldeRen.Communication.NetCommand;

public interface INetCommandServiceServer
{
    OwnerChannelConnection OwnerChannel { get; }

    event EventHandler<ClientConnectedEventArgs> ClientConnected;
    event EventHandler<ClientDisconnectedEventArgs> ClientDisconnected;
    event EventHandler<EventArgs> Disconnected;
    event EventHandler<EventArgs> Reconnected;
}

public interface INetCommandServiceServerOverwrite
{
    ChannelConnection Channel { get; }

    void SetOnSendRegisteredEventAction(Func<object, System.Collections.Generic.IEnumerable<ClientInfo>, object, EventArgs, bool> action);

    Commands.INetCommandGeneric CreateNetCommandGeneric(object command, Commands.CommandDirection commandDirection, object[] parameters);
}

public interface IOwnerChannelCallback
{
    void OnClientJoined(Uri channelUri, Guid clientId);
    void OnClientLeft(Uri channelUri, Guid clientId);
}
