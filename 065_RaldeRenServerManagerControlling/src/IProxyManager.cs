using RaldeRen.Communication;

namespace RaldeRen.ServerManager.Controlling;

/// <summary>
/// The internal interface of a ProxyManager.
/// </summary>
internal interface IProxyManager
{
    /// <summary>
    /// Attaches a client channel to the proxy manager.
    /// </summary>
    /// <param name="cc">Client context.</param>
    /// <returns>True when successfully attached; otherwise false.</returns>
    bool Attach(ChannelClient cc);
}
