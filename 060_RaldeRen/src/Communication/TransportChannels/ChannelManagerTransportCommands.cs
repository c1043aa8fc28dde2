namespace RaldeRen.Communication.TransportChannels;

/// <summary>
/// Commands used in message between ChannelMgrClients and ServerChannelMgr
/// </summary>
enum ChannelManagerTransportCommands
{
    /// <summary>
    /// None
    /// </summary>
    None = 0,
    /// <summary>
    /// Error - Params: object, string
    /// </summary>
    Error,

    // communication

    /// <summary>
    /// Gets a channel by its Uri
    /// </summary>
    /// <remarks>Params: Uri;
    /// Returns: ChannelInfo</remarks>
    GetChannel,
    /// <summary>
    /// Gets all registered channels.
    /// </summary>
    /// <remarks>Params: null;
    /// Returns: ChannelInfo[]</remarks>
    GetChannels,
    /// <summary>
    /// Gets all registered clients including the services.
    /// </summary>
    /// <remarks>Params: null;
    /// Returns: ClientInfo[]</remarks>
    GetClients,
    /// <summary>
    /// Gets all client subscribers of a channel.
    /// </summary>
    /// <remarks>Params: Uri channelUri;
    /// Returns: ClientInfo[]</remarks>
    GetSubscribers,
    /// <summary>
    /// Connects the client to the channel manager.
    /// </summary>
    /// <remarks>Params: null;
    /// Returns: ClientInfo</remarks>
    Connect,
    /// <summary>
    /// Disconnects the client from the channel manager.
    /// </summary>
    /// <remarks>Params: null;
    /// Returns: null</remarks>
    Disconnect,
    /// <summary>
    /// Client joins a channel.
    /// </summary>
    /// <remarks>Params: Uri channelUri;
    /// Returns: null</remarks>
    JoinChannel,
    /// <summary>
    /// Client leaves a channel.
    /// </summary>
    /// <remarks>Params: Uri channelUri;
    /// Returns: null</remarks>
    LeaveChannel,
    /// <summary>
    /// Registers a channel. If another channel with the
    /// same Uri is already registered an error is returned.
    /// </summary>
    /// <remarks>Params: ChannelInfo;
    /// Returns: ChannelInfo</remarks>
    RegisterChannel,
    /// <summary>
    /// Unregisters a channel.
    /// </summary>
    /// <remarks>Params: Uri channelUri;
    /// Returns: null</remarks>
    UnregisterChannel,
    /// <summary>
    /// Posts a byte message to a channel.
    /// </summary>
    /// <remarks>Params: Uri channelUri, object recipient, byte[] dataBytes;
    /// Returns: bool</remarks>
    PostBytes,
    /// <summary>
    /// Broadcasts a byte message to all channels.
    /// </summary>
    /// <remarks>Params: object sender, byte[] dataBytes;
    /// Returns: null</remarks>
    BroadcastBytes,
    /// <summary>
    /// Sends a multicast message to specified channels.
    /// </summary>
    /// <remarks>Params: Uri[] channelUris, object sender, byte[] dataBytes;
    /// Returns: null</remarks>
    MulticastBytes,
    /// <summary>
    /// Sends a ping to the channel manager to validate the connection state.
    /// </summary>
    /// <remarks>Params: ;
    /// Returns: </remarks>
    Ping,

    // events

    /// <summary>
    /// Occurs when a channel is registered.
    /// </summary>
    /// <remarks>Params: ChannelInfo channelInfo, ClientInfo origin;
    /// Returns: </remarks>
    OnChannelRegistered,
    /// <summary>
    /// Occurs when a channel is unregistered.
    /// </summary>
    /// <remarks>Params: ChannelInfo channelInfo, ClientInfo origin;
    /// Returns: </remarks>
    OnChannelUnregistered,
    /// <summary>
    /// Occurs when a client joined a channel.
    /// </summary>
    /// <remarks>Params: ChannelInfo channelInfo, ClientInfo joinedClient;
    /// Returns: </remarks>
    OnClientJoined,
    /// <summary>
    /// OCcurs when a client left a channel.
    /// </summary>
    /// <remarks>Params: ChannelInfo channelInfo, ClientInfo leftClient;
    /// Returns: </remarks>
    OnClientLeft,
    /// <summary>
    /// Occurs when a client connected to the channel manager.
    /// </summary>
    /// <remarks>Params: ClientInfo client;
    /// Returns: </remarks>
    OnClientConnected,
    /// <summary>
    /// Occurs when a client disconnected from the channel manager.
    /// </summary>
    /// <remarks>Params: ClientInfo client;
    /// Returns: </remarks>
    OnClientDisconnected,
    /// <summary>
    /// Occurs when a message has been posted to a client.
    /// </summary>
    /// <remarks>Params: ChannelInfo channelInfo, byte[] dataBytes;
    /// Returns: </remarks>
    OnBytesPosted,
    /// <summary>
    /// Pings clients.
    /// </summary>
    /// <remarks>Params: ;
    /// Returns: </remarks>
    OnPing,
}
