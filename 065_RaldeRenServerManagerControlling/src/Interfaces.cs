using System.Threading.Tasks;
using RaldeRen.Communication;

namespace RaldeRen.ServerManager.Controlling;

/// <summary>
/// Provides IProxyStubServices distinct for a model instance
/// </summary>
public interface IProxyStubServices
{
    /// <summary>
    /// Creates an internal &lt;see cref="ChannelStub"/&gt; as a service of the model instance
    /// using IProxyStubServices using the channel to connect each call of the service.
    /// </summary>
    /// <typeparam name="TService">
    /// Interface of the service being wrapped.
    /// </typeparam>
    /// <param name="serviceInstance">
    /// The service instance, that is being connected during a call was done.
    /// </param>
    /// <param name="name">
    /// Optional service name; the short name of the channel type
    /// is used when the service is null or empty.
    /// </param>
    /// <returns>
    /// An instance of the service channel.
    /// </returns>
    TService CreateServiceStub<TService>(TService serviceInstance, string name = null);

    /// <summary>
    /// Creates a typed &lt;see cref="ChannelProxy{TService}"/&gt; using IProxyStubServices to connect services.
    /// </summary>
    /// <typeparam name="TService">
    /// Interface of the service to create the proxy.
    /// </typeparam>
    /// <param name="name">
    /// Optional service name; the short name of the channel type
    /// is used when the service is null or empty.
    /// </param>
    /// <returns>
    /// The typed proxy instance.
    /// </returns>
    ProxyManager<TService> CreateServiceProxy<TService>(string name = null);
}


/// <summary>
/// Provides the methods to manage the projects on a host.
/// </summary>
public interface IServerManagerControllingService
{
    /// <summary>
    /// Returns the ServerManagerControl instance for a host specified.
    /// </summary>
    /// <param name="host">The Host to control on.</param>
    /// <param name="port">The port the host has to be handled at, default = 7100.</param>
    /// <returns>The ServerManagerControl instance for the host.</returns>
    Task<ServerManagerControl> GetServerManagerControlAsync(string host, int port = 7100);

    /// <summary>
    /// Release a host control instance, e.g. when the host has no runtimes left to control.
    /// </summary>
    /// <param name="host">The host the control instance belongs.</param>
    /// <param name="port">The port the host. has to be handled at, default = 7100.</param>
    /// <returns>A Task instance.</returns>
    Task RemoveServerManagerControl(string host, int port = 7100);
}
