/*
 * Extends the channel manager client with per-URI ChannelConnection objects and user
 * authentication. GetChannel and CreateChannel hand out connections, optionally built by a factory
 * registered for the requested interface type, and hold them only through weak references keyed by
 * URI. A reference whose target has been collected is pruned, and the client leaves that channel.
 * Transport and channel events from the base class go to the live connection for the affected URI
 * before the base handler runs. Login, logout and reconnect go through a UserAuthenticationClient
 * that is created lazily on first use.
 */
namespace RaldeRen.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using RaldeRen.Async;
    using RaldeRen.Communication.Authorization;
    using RaldeRen.Communication.TransportChannels;

    public class ChannelClient : ChannelManagerClient
    {
        /// <summary>
        /// Weak references let a connection be collected once no caller holds it;
        /// GetChannelConnection then removes the entry and leaves the channel.
        /// </summary>
        private readonly Dictionary<Uri, WeakReference> channelConnections = new Dictionary<Uri, WeakReference>();
        /// <summary>
        /// Factories are keyed by the interface type passed to GetChannel&lt;T&gt;; a factory that
        /// returns null falls back to a plain ChannelConnection.
        /// </summary>
        private readonly Dictionary<Type, Func<ChannelInfo, ChannelClient, ChannelConnection>> factoryFunctions = new Dictionary<Type, Func<ChannelInfo, ChannelClient, ChannelConnection>>();

        /// <summary>
        /// Created on first use by InvokeWithUserAuthorizationClient and null until then, so
        /// OnConnected skips reconnect handling for clients that never authenticated.
        /// </summary>
        private UserAuthenticationClient userAuthorizationClient;
        private AuthorizationInfoClient authorizationInfo;

        private readonly AsyncLock asyncAuthorizationLock = new AsyncLock();
        private readonly object authorizationInfoLock = new object();

        public AuthorizationRoles AuthorizationRoles => ClientInfo.AuthorizationRoles;

        /// <summary>
        /// False whenever authentication is not required, whatever ClientInfo holds.
        /// </summary>
        public bool IsAuthorized => IsAuthentificationRequired && ClientInfo.IsAuthorized;


        public async Task SetClientInfoUriAsync(string uriString, CancellationToken ct)
        {
            if (!IsAuthentificationRequired)
            {
                return;
            }
            // Keeps the current roles and authorization flag and replaces only the URI. The no-op
            // call that follows only makes sure the authentication client exists.
            ClientInfo.UpdateAuthorization(AuthorizationRoles, new Uri(uriString), IsAuthorized);
            await InvokeWithUserAuthorizationClient((uac, token) => Task.FromResult(true), ct).ConfigureAwait(false);
        }

        /// <summary>
        /// The shorter constructors default to a new random id, an empty alias, unordered requests
        /// and no client authorization.
        /// </summary>
        public ChannelClient(IChannelManagerTransportFactory transportFactory, bool enablePing)
             : this(transportFactory, Guid.NewGuid(), enablePing)
        {

        }

        public ChannelClient(IChannelManagerTransportFactory transportFactory, Guid guid, bool enablePing)
                : this(transportFactory, guid, enablePing, string.Empty)
        {

        }

        public ChannelClient(IChannelManagerTransportFactory transportFactory, Guid guid, bool enablePing, string alias)
            : this(transportFactory, guid, enablePing, alias, false)
        {

        }

        public ChannelClient(IChannelManagerTransportFactory transportFactory, Guid guid, bool enablePing, string alias, bool orderedRequests)
            : this(transportFactory, guid, enablePing, alias, orderedRequests, null)
        {

        }

        public ChannelClient(IChannelManagerTransportFactory transportFactory, Guid guid, bool enablePing, string alias, bool orderedRequests, IClientAuthorizationExecution clientAuthorization)
            : base(transportFactory, guid, enablePing, alias, orderedRequests)
        {
            // When an authorization executor is given, AuthorizationInfo is created now; otherwise
            // OnRegisteredChannelAdded may create it later.
            if (clientAuthorization != null)
            {
                authorizationInfo = AuthorizationInfoClient.Create(this, clientAuthorization);
            }
        }

        public void AddChannelFactory<T>(Func<ChannelInfo, ChannelClient, ChannelConnection> factoryFunction)
        {
            lock (this.thisLock)
            {
                factoryFunctions[typeof(T)] = factoryFunction;
            }
        }

        public void RemoveChannelFactory<T>()
        {
            lock (this.thisLock)
            {
                factoryFunctions.Remove(typeof(T));
            }
        }

        public ChannelConnection GetChannel(Uri uri) => GetChannel(null, uri);

        public T GetChannel<T>(Uri uri) where T : class => GetChannel(typeof(T), uri) as T;

        private ChannelConnection GetChannel(Type interfaceType, Uri uri)
        {
            lock (this.thisLock)
            {
                // The factory receives the registered info, or a fresh info with no owner when the
                // URI is not registered.
                var channelInfo = GetChannelInfo(uri) ?? new ChannelInfo(uri);
                // A connection already alive for the URI is returned whatever type was asked for.
                // GetChannel<T> therefore yields null through the as cast when that connection is
                // not a T.
                var channelConnection = GetChannelConnection(uri);
                if (channelConnection != null)
                {
                    return channelConnection;
                }

                ChannelConnection cc = null;
                if (interfaceType != null && factoryFunctions.TryGetValue(interfaceType, out var factoryFunction))
                {
                    cc = factoryFunction(channelInfo, this);
                }
                if (cc == null)
                {
                    cc = new ChannelConnection(uri, this);
                }
                // Add cannot hit a duplicate key, because GetChannelConnection above either
                // returned a live entry or removed a dead one.
                channelConnections.Add(uri, new WeakReference(cc));
                return cc;
            }
        }

        /// <summary>
        /// Returns the live connection for the URI, or null. If the target has been collected, it
        /// leaves the channel and drops the entry. It is also called by methods that already hold
        /// thisLock; the monitor is re-entrant, so the nested lock does not block.
        /// </summary>
        private ChannelConnection GetChannelConnection(Uri uri)
        {
            lock (this.thisLock)
            {
                ChannelConnection channelConection = null;
                if (channelConnections.TryGetValue(uri, out var weakRef))
                {
                    channelConection = weakRef.Target as ChannelConnection;
                    if (channelConection == null)
                    {
                        LeaveChannel(uri);
                        channelConnections.Remove(uri);
                    }
                }
                return channelConection;
            }
        }

        public OwnerChannelConnection CreateChannel(Uri uri)
        {
            lock (this.thisLock)
            {
                // A channel that is already registered cannot be created again.
                if (GetChannelInfo(uri) != null)
                {
                    throw new InvalidOperationException("channel already exists");
                }

                if (GetChannelConnection(uri) is OwnerChannelConnection occ)
                {
                    return occ;
                }

                var ch = new OwnerChannelConnection(uri, this);
                // The indexer is used because a live connection of another kind for the URI may
                // still be present; it is replaced.
                channelConnections[uri] = new WeakReference(ch);
                return ch;
            }
        }

        protected override void OnChannelUnregistered(ChannelUnregisteredEventArgs channelUnregisteredEventArgs)
        {
            // Uses GetChannelConnection rather than GetChannel, so an unregistration never creates a
            // connection entry for a URI that had none.
            GetChannelConnection(channelUnregisteredEventArgs.Channel.ChannelUri)?.OnUnregistered(channelUnregisteredEventArgs);
            base.OnChannelUnregistered(channelUnregisteredEventArgs);
        }

        protected override void OnRemoteClientJoined(ClientJoinedEventArgs clientLeftEventArgs)
        {
            GetChannelConnection(clientLeftEventArgs.Channel.ChannelUri)?.OnClientJoined(clientLeftEventArgs);
            base.OnRemoteClientJoined(clientLeftEventArgs);
        }

        protected override void OnRemoteClientLeft(ClientLeftEventArgs clientLeftEventArgs)
        {
            GetChannelConnection(clientLeftEventArgs.Channel.ChannelUri)?.OnClientLeft(clientLeftEventArgs);
            base.OnRemoteClientLeft(clientLeftEventArgs);
        }

        /// <summary>
        /// As an async void method, this catches and traces every exception, since no caller awaits
        /// it. The deferral stays open until the connections are notified and any reconnect
        /// handling finishes.
        /// </summary>
        protected override async void OnConnected(TransportConnectionStateChangedEventArgs e)
        {
            try
            {
                using (e.GetDeferral())
                {
                    ChannelConnection[] channelConnectionRefs;
                    lock (this.thisLock)
                    {
                        // Targets are snapshotted under the lock and notified outside it, so
                        // handlers run without thisLock held; collected entries give null and are
                        // skipped.
                        channelConnectionRefs = channelConnections.Values.Select(cc => cc.Target as ChannelConnection).ToArray();
                    }
                    foreach (var cc in channelConnectionRefs)
                    {
                        cc?.OnAssociatedClientConnected(e);
                    }

                    // On a reconnect, the authentication client handles the new connection before
                    // the base handler runs; the first connect skips this step.
                    if (!e.IsInitialConnect && userAuthorizationClient != null)
                    {
                        await userAuthorizationClient.HandleReconnectAsync().ConfigureAwait(false);
                    }
                    base.OnConnected(e);
                }
            }
            catch (Exception e2)
            {
                TraceSource.TraceException(Diagnostics.ChannelClientTraceGroups.Transfer, $"Exception occurred in ChannelClient.OnConnected: {e2}");
            }
        }

        /// <summary>
        /// Uses double-checked creation. The fast path reads the field without locking, and the
        /// async lock makes sure concurrent first callers create only one client.
        /// </summary>
        private async Task<T> InvokeWithUserAuthorizationClient<T>(Func<UserAuthenticationClient, CancellationToken, Task<T>> invokeFunc, CancellationToken ct)
        {
            var localUAC = userAuthorizationClient;
            if (localUAC == null)
            {
                using (await this.asyncAuthorizationLock.LockAsync().ConfigureAwait(false))
                {
                    if (userAuthorizationClient == null)
                    {
                        userAuthorizationClient = await UserAuthenticationClient.CreateAsync(this, ct).ConfigureAwait(false);
                    }
                    localUAC = userAuthorizationClient;
                }
            }
            return await invokeFunc(localUAC, ct).ConfigureAwait(false);
        }

        public async Task<bool> LogInUserAsync(string userName, string password, string domain, CancellationToken cancellationToken)
        {
            if (!IsAuthentificationRequired)
            {
                throw new NotSupportedException("Authorization is disabled");
            }

            // A failed login resets ClientInfo to no roles and unauthorized. On success, the roles
            // are fetched in a second call and stored with the authorized flag. The URI argument
            // is null in both cases.
            if (!await InvokeWithUserAuthorizationClient((uac, ct) => uac.LogInUserAsync(userName, password, domain, ct), cancellationToken).ConfigureAwait(false))
            {
                ClientInfo.UpdateAuthorization(AuthorizationRoles.None, null, false);
                return false;
            }
            var roles = await InvokeWithUserAuthorizationClient((uac, ct) => uac.GetUserRolesAsync(ct), cancellationToken).ConfigureAwait(false);
            ClientInfo.UpdateAuthorization(roles, null, true);
            return true;
        }

        public async Task LogOutUserAsync(CancellationToken cancellationToken)
        {
            // ClientInfo is reset to no roles and unauthorized only after the logout call returns;
            // if that call throws, the local state is left unchanged.
            await InvokeWithUserAuthorizationClient((uac, ct) => uac.LogOutUserAsync(ct), cancellationToken).ConfigureAwait(false);
            ClientInfo.UpdateAuthorization(AuthorizationRoles.None, null, false);
        }

        protected override void OnDisconnected(TransportConnectionStateChangedEventArgs e)
        {
            ChannelConnection[] channelConnectionRefs;
            lock (this.thisLock)
            {
                channelConnectionRefs = channelConnections.Values.Select(cc => cc.Target as ChannelConnection).ToArray();
            }

            foreach (var cc in channelConnectionRefs)
            {
                cc?.OnAssociatedClientDisconnected(e);
            }
            base.OnDisconnected(e);
        }

        protected override void OnRegisteredChannelAdded(ChannelRegisteredEventArgs channelRegisteredEventArgs)
        {
            GetChannelConnection(channelRegisteredEventArgs.Channel.ChannelUri)?.OnRegistered(EventArgs.Empty);
            base.OnRegisteredChannelAdded(channelRegisteredEventArgs);

            lock (authorizationInfoLock)
            {
                // AuthorizationInfo is created at most once, and only when this client owns the
                // newly registered channel, authentication is required and the channel URI needs
                // authorization.
                if (authorizationInfo == null && ClientInfo.Id == channelRegisteredEventArgs.Channel.Owner.Id && IsAuthentificationRequired && channelRegisteredEventArgs.Channel.ChannelUri.NeedsAuthorization())
                {
                    authorizationInfo = AuthorizationInfoClient.Create(this);
                }
            }
        }

        public AuthorizationInfoClient AuthorizationInfo
        {
            get
            {
                lock (authorizationInfoLock)
                {
                    return authorizationInfo;
                }
            }
        }

        /// <summary>
        /// The connection's reply is used when it is nonempty. An empty array, which a
        /// ChannelConnection without a BytesSent handler returns, passes the request on to the base
        /// class.
        /// </summary>
        protected override byte[] OnBytesSent(Uri uri, Guid sender, SendOrPostBytesDataTransport data)
        {
            var cc = GetChannelConnection(uri);
            if (cc != null)
            {
                var retVal = cc.OnBytesSent(uri, GetClientInfo(sender), data.Bytes);
                if (retVal.Length > 0)
                {
                    return retVal;
                }
            }

            return base.OnBytesSent(uri, sender, data);
        }

        protected override void OnBytesPosted(Uri uri, Guid sender, SendOrPostBytesDataTransport data)
        {
            // Posted bytes go to both the connection and the base handler.
            GetChannelConnection(uri)?.OnBytesPosted(uri, GetClientInfo(sender), data.Bytes);
            base.OnBytesPosted(uri, sender, data);
        }

        protected override object OnClone(IChannelManagerTransportFactory channelManagerTransportFactory, Guid guid, bool pingEnabled, string alias)
        {
            // The clone is built with the four-argument constructor, so it gets unordered requests
            // and no client authorization.
            return new ChannelClient(channelManagerTransportFactory, guid, pingEnabled, alias);
        }
    }
}
