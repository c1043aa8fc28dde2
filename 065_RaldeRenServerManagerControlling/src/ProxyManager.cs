using RaldeRen.Async;
using RaldeRen.Communication;
using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommands.Builder;

namespace RaldeRen.ServerManager.Controlling
{
    /// <summary>
    /// Manager to be able to communicate with proxies.
    /// </summary>
    /// <typeparam name="TItf">Type of the interface to manage.</typeparam>
    public class ProxyManager<TItf> : IProxyManager
    {
        private readonly TItf service;

        /// <summary>
        /// Constructs an instance of the manager with proxy service.
        /// </summary>
        public ProxyManager() : this(ProxyBuilder.CreateProxy<TItf>())
        { }

        private readonly AsyncLock asyncLock = new();

        /// <summary>
        /// Constructs an instance of the manager with service instance.
        /// </summary>
        public ProxyManager(TItf service)
        {
            this.service = service;
            // The cast throws InvalidCastException when the service does not also implement
            // INetCommandServiceClient, so a plain service object cannot be passed here.
            serviceClient = (INetCommandServiceClient)service; // proxy manager must be created from proxy class
        }

        /// <summary>
        /// Replaces any earlier channel and always reports success; it must precede the first
        /// interface request to be used.
        /// </summary>
        public bool Attach(ChannelClient cc)
        {
            channelClient = cc;

            return true;
        }

        /// <summary>
        /// Invokes the function by taking the initialized interface.
        /// </summary>
        public async Task<TRes> InvokeTask<TRes>(Func<TItf, Task<TRes>> invokeFunc, CancellationToken ct = default)
        {
            var itf = await GetInterfaceAsync(ct).ConfigureAwait(false);
            return await invokeFunc(itf).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs the synchronous call on the thread pool; if the token is cancelled before it
        /// starts, the delegate never runs.
        /// </summary>
        public async Task<TRes> InvokeAsync<TRes>(Func<TItf, TRes> invokeFunc, CancellationToken ct = default)
        {
            var itf = await GetInterfaceAsync(ct).ConfigureAwait(false);
            return await Task.Run(() =>
            {
                return invokeFunc(itf);
            }, ct).ConfigureAwait(false);
        }

        public async Task InvokeAsync(Action<TItf> invokeFunc, CancellationToken ct = default)
        {
            var itf = await GetInterfaceAsync(ct).ConfigureAwait(false);
            await Task.Run(() =>
            {
                invokeFunc(itf);
            }, ct).ConfigureAwait(false);
        }

        private bool isInitialized = false;

        /// <summary>
        /// Gets an initialized interface, or initializes it during this call.
        /// </summary>
        public Task<TItf> GetInterfaceAsync()
        {
            return GetInterfaceAsync(CancellationToken.None);
        }

        /// <summary>
        /// Gets an initialized interface, or initializes it during this call.
        /// </summary>
        public async Task<TItf> GetInterfaceAsync(CancellationToken ct)
        {
            // The lock serialises first use, so concurrent callers never run InitializeAsync
            // twice; later callers wait, then return the cached service.
            using var l = await asyncLock.LockAsync().ConfigureAwait(false);
			if (isInitialized)
                return service;

            // Uses whatever channel was attached at this moment; attaching a different channel
            // after the first successful call has no effect because initialisation never repeats.
            await serviceClient.InitializeAsync(channelClient, ct).ConfigureAwait(false);
            // Set only after InitializeAsync completes, so a failed or cancelled initialisation is
            // retried on the next call.
            isInitialized = true;

            return service;
        }

        private ChannelClient channelClient = null;

        private readonly INetCommandServiceClient serviceClient;
    }
}
