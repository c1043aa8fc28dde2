using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommands.Builder;
using RaldeRen.NetCommands.Client;

namespace RaldeRen.NetCommands.Client
{
    /// <summary>
    /// A generated proxy of a service on the channel manager together with its state; disposing it
    /// lets go of the service's channel.
    /// </summary>
    public sealed class ChannelServerClient<TItf> : IDisposable
    {
        public ChannelServerClient(TItf proxy)
        {
            Interface = proxy;
        }

        /// <summary>
        /// The service, called through its proxy.
        /// </summary>
        public TItf Interface { get; }

        /// <summary>
        /// True while the service's server is reachable.
        /// </summary>
        public bool IsConnected => (Interface as INetCommandServiceClient)?.IsConnected ?? false;

        public void Dispose()
        {
            (Interface as INetCommandServiceClient)?.Exit();
        }
    }
}

namespace RaldeRen.NetCommands.Extensions
{
    public static class ChannelClientServiceExtensions
    {
        /// <summary>
        /// A proxy of the service TItf. It is joined to the service's channel when a server has
        /// registered it; otherwise the returned client is not connected.
        /// </summary>
        public static async Task<ChannelServerClient<TItf>> CreateProxyAsync<TItf>(this ChannelClient channelClient, CancellationToken ct = default)
        {
            var proxy = ProxyBuilder.CreateProxy<TItf>();
            if (proxy is INetCommandChannelInfo channelInfo && channelInfo.IsConnectionAvailable(channelClient) && proxy is INetCommandServiceClient serviceClient)
            {
                await serviceClient.InitializeAsync(channelClient, ct).ConfigureAwait(false);
            }
            return new ChannelServerClient<TItf>(proxy);
        }

        /// <summary>
        /// Calls the service TItf once through a proxy that is let go of afterwards; throws when no
        /// server offers the service.
        /// </summary>
        public static async Task<TResult> SaveInvokeOnConnectionAsync<TItf, TResult>(this ChannelClient channelClient, Func<TItf, Task<TResult>> invoke, CancellationToken ct = default)
        {
            using (var client = await channelClient.CreateProxyAsync<TItf>(ct).ConfigureAwait(false))
            {
                if (!client.IsConnected)
                {
                    throw new InvalidOperationException($"The service '{typeof(TItf).Name}' is not available.");
                }
                return await invoke(client.Interface).ConfigureAwait(false);
            }
        }
    }
}
