using System;

namespace RaldeRen.Communication;

/// <summary>
/// Provides the client specific functionality to manage channels.
/// </summary>
public interface IChannelManagerCallback
{
    /// <summary>
    /// Invoked on a channel registration.
    /// </summary>
    /// <param name="e">The args.</param>
    void OnChannelRegistered(ChannelRegisteredEventArgsTransport e);

    /// <summary>
    /// Invoked on channel unregistration.
    /// </summary>
    /// <param name="e">The args.</param>
    void OnChannelUnregistered(ChannelUnregisteredEventArgsTransport e);

    /// <summary>
    /// Invoked on a client join.
    /// </summary>
    /// <param name="e">The args.</param>
    void OnClientJoined(ClientJoinedEventArgsTransport e);

    /// <summary>
    /// Invoked on a client leave.
    /// </summary>
    /// <param name="e">The args.</param>
    void OnClientLeft(ClientLeftEventArgsTransport e);

    /// <summary>
    /// Invoked on a client connect.
    /// </summary>
    /// <param name="e">The args.</param>
    void OnClientConnected(ClientConnectedEventArgsTransport e);

    /// <summary>
    /// Invoked on a client disconnect.
    /// </summary>
    /// <param name="e">The args.</param>
    void OnClientDisconnected(ClientDisconnectedEventArgsTransport e);

    /// <summary>
    /// Invoked on an connect or post bytes message.
    /// </summary>
    /// <param name="uri">The channel uri.</param>
    /// <param name="sender">The sender id.</param>
    /// <param name="data">The bytes data.</param>
    void OnBytesPosted(Uri uri, Guid sender, SendOrPostBytesDataTransport data);

    /// <summary>
    /// Invoked on a ping.
    /// </summary>
    void OnPing();
}

/// <summary>
/// The callback a client-side transport reports the channel manager's events to.
/// </summary>
public interface IChannelManagerCallbackTransport : IChannelManagerCallback
{
}
