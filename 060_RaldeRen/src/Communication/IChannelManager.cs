using System;

namespace RaldeRen.Communication;

/// <summary>
/// Provides the core functionallity to manage channels.
/// </summary>
public interface IChannelManager
{
    /// <summary>
    /// Gets single channel.
    /// </summary>
    /// <param name="uri">The channel uri.</param>
    /// <returns>channel info or null if channel not found</returns>
    ChannelInfoTransport GetChannel(Uri uri);

    /// <summary>
    /// Gets all channels.
    /// </summary>
    /// <returns></returns>
    ChannelInfoTransport[] GetChannels();

    /// <summary>
    /// Gets all clients.
    /// </summary>
    /// <returns></returns>
    ClientInfoTransport[] GetClients();

    /// <summary>
    /// Gets all subscribed clients of the specified channel.
    /// </summary>
    /// <returns></returns>
    ClientInfoTransport[] GetSubscribers(Uri uri);

    /// <summary>
    /// Connects a client to the channel manager.
    /// </summary>
    /// <param name="client">The client.</param>
    void Connect(ClientInfoTransport client);

    /// <summary>
    /// Disconnects a client from the channel manager.
    /// </summary>
    /// <param name="clientId">The client id.</param>
    void Disconnect(Guid clientId);

    /// <summary>
    /// Joins an existing channel.
    /// </summary>
    /// <param name="uri">The channel uri.</param>
    /// <param name="clientId">The client that wants to join.</param>
    void JoinChannel(Uri uri, Guid clientId);

    /// <summary>
    /// Leaves an existing channel.
    /// </summary>
    /// <param name="uri">The channel uri.</param>
    /// <param name="clientId">The client that wants to leave.</param>
    void LeaveChannel(Uri uri, Guid clientId);

    /// <summary>
    /// Registers a new channel.
    /// </summary>
    /// <param name="uri">The channel uri.</param>
    /// <param name="ownerId">The client that wants to create this channel.</param>
    /// <param name="unregisterMode">The unregister mode.</param>
    void RegisterChannel(Uri uri, Guid ownerId, ChannelUnregisterMode unregisterMode);

    /// <summary>
    /// Unregisters an existing channel.
    /// </summary>
    /// <param name="uri">The channel uri.</param>
    void UnregisterChannel(Uri uri);

    /// <summary>
    /// Posts a bytes message asynchronusly to a specific client being member of the specified channel
    /// </summary>
    /// <param name="uri">The channel uri.</param>
    /// <param name="senderId">The sender.</param>
    /// <param name="receiverId">The reciever.</param>
    /// <param name="data">The bytes data.</param>
    void PostBytes(Uri uri, Guid senderId, Guid receiverId, SendOrPostBytesDataTransport data);

    /// <summary>
    /// Broadcasts a bytes message asynchronusly all clients being member of the specified channel.
    /// </summary>
    /// <param name="uri">The channel uri.</param>
    /// <param name="senderId">The sender.</param>
    /// <param name="data">The bytes data.</param>
    void BroadcastBytes(Uri uri, Guid senderId, SendOrPostBytesDataTransport data);

    /// <summary>
    /// Posts a bytes message asynchronusly to several client being member of the specified channel.
    /// </summary>
    /// <param name="uri">The channel uri.</param>
    /// <param name="senderId">The sender.</param>
    /// <param name="recieverIds">The reciever ids.</param>
    /// <param name="data">The bytes data.</param>
    void MulticastBytes(Uri uri, Guid senderId, Guid[] recieverIds, SendOrPostBytesDataTransport data);

    /// <summary>
    /// Posts a ping.
    /// </summary>
    void Ping();
}
