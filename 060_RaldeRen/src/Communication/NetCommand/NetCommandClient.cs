/*
 * Client-side contracts for sending commands. INetCommandClient is initialized with a
 * ChannelClient, sends, posts or broadcasts commands, and is ended with Exit.
 * INetCommandChannelInfo reports the connection URI and whether a connection is available.
 * INetCommandServiceClient adds async initialization and disconnect and reconnect events, and
 * NetCommandsTraceGroups holds bit flags for tracing.
 */
using System;
using System.Threading.Tasks;

namespace RaldeRen.Communication.NetCommand;

public interface INetCommandClient
{
    void Initialize(ChannelClient client);
    void Exit();

    /// <summary>
    /// Returns a command, whereas PostNetCommand returns void and BroadcastNetCommand takes no
    /// recipient.
    /// </summary>
    INetCommand SendNetCommand(ClientInfo recipient, INetCommand eventCommand);
    void PostNetCommand(ClientInfo recipient, INetCommand eventCommand);
    void BroadcastNetCommand(INetCommand eventCommand);
}

public interface INetCommandChannelInfo
{
    Uri GetConnectionUri();
    bool IsConnectionAvailable(ChannelClient client);
}

public interface INetCommandServiceClient
{
    bool IsConnected { get; }

    /// <remarks>Actually same as Task version</remarks>
    [Obsolete("")]
    IAsyncAction InitializeAsync(ChannelClient client, TimeSpan timeout);
    Task InitializeAsync(ChannelClient client, System.Threading.CancellationToken ct);
    void Exit();

    event EventHandler<EventArgs>? Disconnected;
    event EventHandler<EventArgs>? Reconnected;
    event EventHandler<EventArgs>? ServerDisconnected;
    event EventHandler<EventArgs>? ServerReconnected;
}

/// <summary>
/// Each group is its own bit, so groups combine with bitwise OR; for example Start | Transfer gives
/// 0x1100.
/// </summary>
[Flags]
public enum NetCommandsTraceGroups : uint
{
    ObjectGeneration    = 0x0000_0001,
    /// <summary>
    /// Initialization, e.g. adding and loading subscribers.
    /// </summary>
    Initialization      = 0x0000_0002,

    Start               = 0x0000_0100,
    Stop                = 0x0000_0200,
    Suspend             = 0x0000_0400,
    Resume              = 0x0000_0800,

    /// <summary>
    /// Transfer, e.g. passing data to the channels physical transport conection.
    /// </summary>
    Transfer            = 0x0000_1000,
    AsyncOperations     = 0x0000_2000,
}
