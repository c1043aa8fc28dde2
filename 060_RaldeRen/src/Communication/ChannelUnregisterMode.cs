namespace RaldeRen.Communication;

/// <summary>
/// Defines the unregister mode of a channel.
/// </summary>
public enum ChannelUnregisterMode
{
    /// <summary>
    /// Automatic unregister on leaving of the last client.
    /// </summary>
    OnLastClientLeft,

    /// <summary>
    /// Automatic unregister on leaving of the owner.
    /// </summary>
    OnOwnerLeft,

    /// <summary>
    /// Explicit unregister call neccesary.
    /// </summary>
    OnExplicitUnregister
}
