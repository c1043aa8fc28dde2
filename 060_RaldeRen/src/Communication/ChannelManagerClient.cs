/*
 * Keeps a local mirror of the channel manager hub and moves byte messages over one transport.
 * ConnectAsync creates the transport once. When the transport reports Connected, AnnounceAtHub
 * registers this client and reloads all clients, channels and subscribers; after that the hub's
 * callbacks keep the mirror current and raise this class's events. Requests to register, join or
 * leave go to the transport, and the mirror changes only through callbacks, except for this
 * client's own joins and leaves. SendBytesAsync pairs each outgoing Send with its incoming
 * SendResponse through a request id in pendingSends, and losing the connection or the receiver
 * fails the sends still waiting.
 */
namespace RaldeRen.Communication
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using RaldeRen.Communication.Diagnostics;
    using RaldeRen.Communication.NetCommand;
    using RaldeRen.Communication.Authorization;
    using RaldeRen.Communication.TransportChannels;

    /// <summary>
    /// A client of the channel manager (the hub hosted by <see cref="ChannelManagerHost"/>) over
    /// one transport. It keeps a local picture of the hub's clients, channels and subscribers,
    /// kept up to date from the hub's events, and sends bytes to channel members: posted bytes go
    /// one way; sent bytes travel as a Send request that the receiver answers with a SendResponse
    /// carrying the same request id.
    /// </summary>
    public class ChannelManagerClient : IChannelManagerCallbackTransport, ICloneable
    {
        /// <summary>
        /// One trace source shared by every client instance.
        /// </summary>
        protected static readonly ChannelClientTraceSource TraceSource = new ChannelClientTraceSource();

        /// <summary>
        /// Guards the creation of the transport and the clients and channels maps; calls to the hub
        /// are made outside it.
        /// </summary>
        protected readonly object thisLock = new object();

        private readonly IChannelManagerTransportFactory transportFactory;
        private readonly bool enablePing;
        /// <summary>
        /// When set, SendBytesAsync holds orderedRequestsLock from before posting until the answer
        /// arrives, so only one request is in flight and answers come back in request order.
        /// </summary>
        private readonly bool orderedRequests;
        private readonly SemaphoreSlim orderedRequestsLock = new SemaphoreSlim(1, 1);
        private readonly Dictionary<Guid, ClientInfo> clients = new Dictionary<Guid, ClientInfo>();
        private readonly Dictionary<Uri, ChannelInfo> channels = new Dictionary<Uri, ChannelInfo>();
        /// <summary>
        /// A concurrent map used without thisLock, because callbacks complete entries and senders
        /// remove them from different threads.
        /// </summary>
        private readonly ConcurrentDictionary<uint, PendingSend> pendingSends = new ConcurrentDictionary<uint, PendingSend>();
        private readonly PingTimer pingTimer;
        private IChannelManagerTransport transport;

        public ChannelManagerClient(IChannelManagerTransportFactory transportFactory, Guid guid, bool enablePing, string alias, bool orderedRequests)
        {
            this.transportFactory = transportFactory ?? throw new ArgumentNullException(nameof(transportFactory));
            this.enablePing = enablePing;
            this.orderedRequests = orderedRequests;
            // The description sent to the hub on connect; it starts Disconnected and is updated by
            // the transport state handler.
            ClientInfo = new ClientInfo
            {
                Id = guid,
                Alias = alias ?? string.Empty,
                Started = DateTime.Now,
                UserName = Environment.UserName,
                UserDomainName = Environment.UserDomainName,
                MachineName = Environment.MachineName,
                OSVersion = Environment.OSVersion.ToString(),
                DotNetVersion = Environment.Version.ToString(),
                ConnectionState = Communication.ConnectionState.Disconnected,
            };
            // Created stopped; it starts only after a successful announce with ping enabled, and
            // stops on any other transport state.
            pingTimer = new PingTimer(PingServer);
        }

        #region public properties and events

        /// <summary>
        /// This client as the hub and the other clients know it.
        /// </summary>
        public ClientInfo ClientInfo { get; }

        /// <summary>
        /// No transport exists before the first ConnectAsync, and that case reads as Disconnected.
        /// </summary>
        public TransportConnectionState ConnectionState => transport?.ConnectionState ?? TransportConnectionState.Disconnected;

        public bool IsConnected => ConnectionState == TransportConnectionState.Connected;

        /// <summary>
        /// Users must log in when the hub offers the user authentication service, i.e. when the
        /// Server Manager runs with an authentication server.
        /// </summary>
        public bool IsAuthentificationRequired => GetChannelInfo(ServiceUri.Create<IUserAuthentication>()) != null;

        /// <summary>
        /// The channels currently registered at the hub.
        /// </summary>
        public IEnumerable<ChannelInfo> RegisteredChannels => GetChannelInfos();

        /// <summary>
        /// The clients currently connected to the hub.
        /// </summary>
        public IEnumerable<ClientInfo> ConnectedClients => GetClientInfos().Where(c => c.ConnectionState == Communication.ConnectionState.Connected);

        /// <summary>
        /// Raised from the transport state handler, and only after the announce has succeeded.
        /// </summary>
        public event EventHandler<TransportConnectionStateChangedEventArgs> Connected;
        /// <summary>
        /// Raised on any transport state other than Connected, after the pending sends have failed.
        /// </summary>
        public event EventHandler<TransportConnectionStateChangedEventArgs> Disconnected;
        public event EventHandler<ChannelRegisteredEventArgs> ChannelRegistered;
        public event EventHandler<ChannelUnregisteredEventArgs> ChannelUnregistered;
        public event EventHandler<ClientConnectedEventArgs> ClientConnected;
        public event EventHandler<ClientDisconnectedEventArgs> ClientDisconnected;
        public event EventHandler<ClientJoinedEventArgs> ClientJoined;
        public event EventHandler<ClientLeftEventArgs> ClientLeft;

        #endregion

        #region connection

        /// <summary>
        /// Connects the transport and announces this client at the hub; completes once the
        /// Connected handlers have run.
        /// </summary>
        public Task ConnectAsync(CancellationToken ct = default)
        {
            IChannelManagerTransport t;
            lock (thisLock)
            {
                // The transport is created and subscribed once and reused by later connects, so
                // the state handler is never attached twice.
                if (transport == null)
                {
                    transport = transportFactory.CreateChannelManagerTransport(this);
                    transport.ConnectionStateChanged += OnTransportConnectionStateChanged;
                }
                t = transport;
            }
            // Connecting runs outside the lock so other callers are not blocked meanwhile.
            return t.ConnectAsync(ct);
        }

        public void Connect()
        {
            ConnectAsync(CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Leaves the hub (which drops this client from every channel and unregisters the channels it
        /// owns as their modes say) and closes the transport.
        /// </summary>
        public void Disconnect()
        {
            IChannelManagerTransport t;
            lock (thisLock)
            {
                t = transport;
            }
            if (t == null)
            {
                return;
            }
            // The hub is told only while the link is up; if that call fails, the failure is traced
            // and the transport is still closed.
            if (t.ConnectionState == TransportConnectionState.Connected)
            {
                try
                {
                    t.Disconnect(ClientInfo.Id);
                }
                catch (Exception e)
                {
                    TraceSource.TraceException(ChannelClientTraceGroups.Stop, $"Disconnect from channel manager failed: {e.Message}");
                }
            }
            t.Disconnect();
        }

        private void OnTransportConnectionStateChanged(object sender, TransportConnectionStateChangedEventArgs e)
        {
            if (e.NewState == TransportConnectionState.Connected)
            {
                // The deferral spans loading the hub and running the Connected handlers, which is
                // what lets ConnectAsync finish only after them.
                using (e.GetDeferral())
                {
                    try
                    {
                        AnnounceAtHub();
                    }
                    catch (Exception x)
                    {
                        TraceSource.TraceException(ChannelClientTraceGroups.Start, $"Announcing client at the channel manager failed: {x}");
                        // A failed announce leaves ClientInfo Disconnected, starts no ping and
                        // raises no Connected event.
                        return;
                    }
                    ClientInfo.ConnectionState = Communication.ConnectionState.Connected;
                    if (enablePing)
                    {
                        pingTimer.Start();
                    }
                    // The handlers run only after ClientInfo is marked Connected and the mirror is
                    // loaded, so they see the hub's current state.
                    OnConnected(e);
                }
            }
            else
            {
                // Every state other than Connected counts as lost: waiting sends fail with
                // "connection to the channel manager lost", and known clients become Unknown until
                // the next announce reloads them.
                pingTimer.Stop();
                ClientInfo.ConnectionState = Communication.ConnectionState.Disconnected;
                FailPendingSends(null);
                lock (thisLock)
                {
                    foreach (var client in clients.Values)
                    {
                        client.ConnectionState = Communication.ConnectionState.Unknown;
                    }
                }
                OnDisconnected(e);
            }
        }

        /// <summary>
        /// Connects this client at the hub and loads the hub's current clients, channels and
        /// subscribers.
        /// </summary>
        private void AnnounceAtHub()
        {
            // Reads the field without thisLock; this runs from the transport's own state event,
            // which is subscribed only after the field has been set.
            var t = transport;
            t.Connect(ClientInfo.ToTransport());

            // The hub is queried before thisLock is taken, and a null answer counts as empty.
            var hubClients = t.GetClients() ?? Array.Empty<ClientInfoTransport>();
            var hubChannels = t.GetChannels() ?? Array.Empty<ChannelInfoTransport>();
            // ToDictionary throws if the hub lists one channel URI twice; the caller then traces
            // the failure and skips the remaining connect steps.
            var subscribers = hubChannels.ToDictionary(c => c.ChannelUri, c => t.GetSubscribers(c.ChannelUri) ?? Array.Empty<ClientInfoTransport>());

            lock (thisLock)
            {
                // The mirror is rebuilt from scratch. This client's own entry goes in first, so a
                // hub listing of it resolves to the same ClientInfo object.
                clients.Clear();
                channels.Clear();
                clients[ClientInfo.Id] = ClientInfo;
                foreach (var c in hubClients)
                {
                    GetOrAddClient(c);
                }
                foreach (var c in hubChannels)
                {
                    // An owner missing from the hub's client list gets a bare Unknown entry; e.g.
                    // a channel owned by a client that is not listed yields an entry holding only
                    // that client's id.
                    var channelInfo = new ChannelInfo(c.ChannelUri, GetOrAddClient(c.Owner)) { UnregisterMode = c.UnregisterMode };
                    channels[c.ChannelUri] = channelInfo;
                    foreach (var s in subscribers[c.ChannelUri])
                    {
                        channelInfo.AddSubscriber(GetOrAddClient(s));
                    }
                }
            }
        }

        private void PingServer()
        {
            try
            {
                // Runs on the timer; failures are only traced and do not change the connection
                // state.
                if (IsConnected)
                {
                    transport.Ping();
                }
            }
            catch (Exception e)
            {
                TraceSource.TraceException(ChannelClientTraceGroups.Transfer, $"Ping failed: {e.Message}");
            }
        }

        protected virtual void OnConnected(TransportConnectionStateChangedEventArgs e)
        {
            Connected?.Invoke(this, e);
        }

        protected virtual void OnDisconnected(TransportConnectionStateChangedEventArgs e)
        {
            Disconnected?.Invoke(this, e);
        }

        #endregion

        #region hub state

        /// <summary>
        /// The channel registered under the URI, or null.
        /// </summary>
        public ChannelInfo GetChannelInfo(Uri uri)
        {
            if (uri == null)
            {
                // A null URI yields null instead of an exception from the dictionary.
                return null;
            }
            lock (thisLock)
            {
                channels.TryGetValue(uri, out var channelInfo);
                return channelInfo;
            }
        }

        public ChannelInfo[] GetChannelInfos()
        {
            lock (thisLock)
            {
                // The arrays are copies taken under the lock, so callers can enumerate them while
                // callbacks change the maps.
                return channels.Values.ToArray();
            }
        }

        public ClientInfo[] GetClientInfos()
        {
            lock (thisLock)
            {
                return clients.Values.ToArray();
            }
        }

        /// <summary>
        /// The client with the id; a client the hub has not reported yet is returned as a bare
        /// entry with only its id.
        /// </summary>
        public ClientInfo GetClientInfo(Guid id)
        {
            lock (thisLock)
            {
                // The bare entry is not stored, so two calls for an unknown id return two distinct
                // objects.
                return clients.TryGetValue(id, out var clientInfo) ? clientInfo : new ClientInfo { Id = id, ConnectionState = Communication.ConnectionState.Unknown };
            }
        }

        /// <summary>
        /// The members of the channel, or null when no such channel is registered.
        /// </summary>
        public ClientInfo[] GetSubscribers(Uri uri)
        {
            // A snapshot copy; later changes to the channel are not reflected in it.
            return GetChannelInfo(uri)?.Subscribers.ToArray();
        }

        private ClientInfo GetOrAddClient(ClientInfoTransport transportInfo)
        {
            // The caller must hold thisLock. An existing entry is returned unchanged, so a later
            // report does not refresh its data; a new entry is taken as Connected because the hub
            // reported it.
            if (!clients.TryGetValue(transportInfo.Id, out var clientInfo))
            {
                clientInfo = new ClientInfo(transportInfo) { ConnectionState = Communication.ConnectionState.Connected };
                clients.Add(clientInfo.Id, clientInfo);
            }
            return clientInfo;
        }

        private ClientInfo GetOrAddClient(Guid id)
        {
            if (!clients.TryGetValue(id, out var clientInfo))
            {
                // Only the id is known here, so the state stays Unknown until OnClientConnected
                // marks it.
                clientInfo = new ClientInfo { Id = id, ConnectionState = Communication.ConnectionState.Unknown };
                clients.Add(id, clientInfo);
            }
            return clientInfo;
        }

        #endregion

        #region channels

        public void RegisterChannel(Uri uri, ChannelUnregisterMode unregisterMode)
        {
            // The mirror is not touched here; the channel appears only through
            // OnChannelRegistered.
            GetConnectedTransport().RegisterChannel(uri, ClientInfo.Id, unregisterMode);
        }

        public void UnregisterChannel(Uri uri)
        {
            GetConnectedTransport().UnregisterChannel(uri);
        }

        /// <summary>
        /// Joins a channel. The hub tells only the other clients about a join, so this client
        /// records its own membership and raises ClientJoined itself once the hub has taken the
        /// request (the hub ignores a join of a channel nobody has registered yet; the channel is
        /// joined again when it is registered).
        /// </summary>
        public void JoinChannel(Uri uri)
        {
            // Throws when not connected, before any local change; the local record is updated only
            // after the hub call returns.
            GetConnectedTransport().JoinChannel(uri, ClientInfo.Id);
            var channelInfo = GetChannelInfo(uri);
            // For a channel not in the mirror, the event still fires with a fresh ChannelInfo that
            // is not stored; a repeated join of a known channel fires nothing.
            if (channelInfo != null)
            {
                if (channelInfo.Subscribers.Contains(ClientInfo))
                {
                    return;
                }
                channelInfo.AddSubscriber(ClientInfo);
            }
            OnRemoteClientJoined(new ClientJoinedEventArgs { Channel = channelInfo ?? new ChannelInfo(uri), Client = ClientInfo });
        }

        public void LeaveChannel(Uri uri)
        {
            // Unlike JoinChannel, leaving while disconnected does nothing and does not throw.
            if (!IsConnected)
            {
                return;
            }
            GetConnectedTransport().LeaveChannel(uri, ClientInfo.Id);
            var channelInfo = GetChannelInfo(uri);
            // ClientLeft fires only when this client was recorded as a member.
            if (channelInfo != null && channelInfo.Subscribers.Contains(ClientInfo))
            {
                channelInfo.RemoveSubscriber(ClientInfo);
                OnRemoteClientLeft(new ClientLeftEventArgs { Channel = channelInfo, Client = ClientInfo });
            }
        }

        #endregion

        #region bytes

        public void PostBytes(Uri uri, ClientInfo receiver, byte[] bytes, bool trace)
        {
            // The receiver is checked before the transport, so a null receiver throws
            // ArgumentNullException even when disconnected.
            Guard(receiver);
            // trace picks Post or PostSilent; both types reach the receiver's OnBytesPosted
            // override.
            GetConnectedTransport().PostBytes(uri, ClientInfo.Id, receiver.Id, new SendOrPostBytesDataTransport { Type = trace ? SendOrPostBytesDataType.Post : SendOrPostBytesDataType.PostSilent, Bytes = bytes });
        }

        public void BroadcastBytes(Uri uri, byte[] bytes, bool trace)
        {
            GetConnectedTransport().BroadcastBytes(uri, ClientInfo.Id, new SendOrPostBytesDataTransport { Type = trace ? SendOrPostBytesDataType.Post : SendOrPostBytesDataType.PostSilent, Bytes = bytes });
        }

        public void MulticastBytes(Uri uri, IEnumerable<ClientInfo> receivers, byte[] bytes, bool trace)
        {
            // A null list sends an empty id list, and null entries are skipped; e.g. {A, null, B}
            // sends [A.Id, B.Id].
            var ids = (receivers ?? Enumerable.Empty<ClientInfo>()).Where(r => r != null).Select(r => r.Id).ToArray();
            GetConnectedTransport().MulticastBytes(uri, ClientInfo.Id, ids, new SendOrPostBytesDataTransport { Type = trace ? SendOrPostBytesDataType.Post : SendOrPostBytesDataType.PostSilent, Bytes = bytes });
        }

        /// <summary>
        /// Sends bytes to a member of the channel and waits for its answer. The wait ends with an
        /// exception when this client or the receiver disconnects first.
        /// </summary>
        public byte[] SendBytes(Uri uri, ClientInfo receiver, byte[] bytes)
        {
            return SendBytesAsync(uri, receiver, bytes).GetAwaiter().GetResult();
        }

        public IAsyncResult BeginSendBytes(Uri uri, ClientInfo receiver, byte[] bytes, AsyncCallback callback, object state)
        {
            // SendBytesAsync is an async method, so even its null check surfaces through the task
            // rather than being thrown here.
            var task = SendBytesAsync(uri, receiver, bytes);
            // The state object becomes the task's AsyncState, as the Begin/End pattern expects;
            // the callback runs only after the task is complete.
            var tcs = new TaskCompletionSource<byte[]>(state);
            task.ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    // All inner exceptions are passed on, and EndSendBytes rethrows the first of
                    // them unwrapped.
                    tcs.TrySetException(t.Exception.InnerExceptions);
                }
                else if (t.IsCanceled)
                {
                    tcs.TrySetCanceled();
                }
                else
                {
                    tcs.TrySetResult(t.Result);
                }
                callback?.Invoke(tcs.Task);
            }, TaskScheduler.Default);
            return tcs.Task;
        }

        public byte[] EndSendBytes(IAsyncResult asyncResult)
        {
            // Accepts only the IAsyncResult returned by BeginSendBytes; GetResult rethrows the
            // send's exception unwrapped.
            return ((Task<byte[]>)asyncResult).GetAwaiter().GetResult();
        }

        public async Task<byte[]> SendBytesAsync(Uri uri, ClientInfo receiver, byte[] bytes)
        {
            Guard(receiver);
            if (orderedRequests)
            {
                // Waits without a token, so an ordered request can wait as long as the request
                // before it.
                await orderedRequestsLock.WaitAsync().ConfigureAwait(false);
            }
            try
            {
                var requestId = RequestIdGenerator.CreateId();
                var pending = new PendingSend(receiver.Id);
                // Registered before posting, so an answer that arrives before the await still
                // finds its entry.
                pendingSends[requestId] = pending;
                try
                {
                    GetConnectedTransport().PostBytes(uri, ClientInfo.Id, receiver.Id, new SendOrPostBytesDataTransport { Type = SendOrPostBytesDataType.Send, RequestId = requestId, Bytes = bytes });
                    // Ends with the SendResponse bytes or with the exception from
                    // FailPendingSends; no timeout applies.
                    return await pending.Completion.Task.ConfigureAwait(false);
                }
                finally
                {
                    // Removed on every path, including a failing post, so late answers for this id
                    // are dropped.
                    pendingSends.TryRemove(requestId, out _);
                }
            }
            finally
            {
                if (orderedRequests)
                {
                    // Released on every path, so a failed send does not block the ones after it.
                    orderedRequestsLock.Release();
                }
            }
        }

        /// <summary>
        /// Fails the sends waiting for the given receiver, or all when receiver is null.
        /// </summary>
        private void FailPendingSends(Guid? receiver)
        {
            // Enumerates the concurrent map without a lock; TrySetException leaves entries that
            // are already complete unchanged, and each waiter removes its own entry.
            foreach (var pending in pendingSends.Values)
            {
                if (receiver == null || pending.Receiver == receiver)
                {
                    pending.Completion.TrySetException(new ChannelManagerTransportException(receiver == null ? "connection to the channel manager lost" : "receiver disconnected"));
                }
            }
        }

        private static void Guard(ClientInfo receiver)
        {
            if (receiver == null)
            {
                throw new ArgumentNullException(nameof(receiver));
            }
        }

        private IChannelManagerTransport GetConnectedTransport()
        {
            var t = transport;
            // Read without thisLock; any state other than Connected throws
            // ChannelManagerTransportException.
            if (t == null || t.ConnectionState != TransportConnectionState.Connected)
            {
                throw new ChannelManagerTransportException("transport isn't connected");
            }
            return t;
        }

        private sealed class PendingSend
        {
            public PendingSend(Guid receiver)
            {
                Receiver = receiver;
            }

            public Guid Receiver { get; }

            /// <summary>
            /// Continuations run asynchronously, so the awaiting sender does not resume inside the
            /// transport callback that completes it.
            /// </summary>
            public TaskCompletionSource<byte[]> Completion { get; } = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
        }

        #endregion

        #region overridables

        /// <summary>
        /// Answers bytes another client sent; the default has no answer (an empty array).
        /// </summary>
        protected virtual byte[] OnBytesSent(Uri uri, Guid sender, SendOrPostBytesDataTransport data)
        {
            // The value returned here is posted back as the SendResponse; the caller turns null
            // into an empty array.
            return Array.Empty<byte>();
        }

        protected virtual void OnBytesPosted(Uri uri, Guid sender, SendOrPostBytesDataTransport data)
        {
        }

        protected virtual void OnRegisteredChannelAdded(ChannelRegisteredEventArgs channelRegisteredEventArgs)
        {
            ChannelRegistered?.Invoke(this, channelRegisteredEventArgs);
        }

        protected virtual void OnChannelUnregistered(ChannelUnregisteredEventArgs channelUnregisteredEventArgs)
        {
            ChannelUnregistered?.Invoke(this, channelUnregisteredEventArgs);
        }

        protected virtual void OnRemoteClientJoined(ClientJoinedEventArgs clientJoinedEventArgs)
        {
            ClientJoined?.Invoke(this, clientJoinedEventArgs);
        }

        protected virtual void OnRemoteClientLeft(ClientLeftEventArgs clientLeftEventArgs)
        {
            ClientLeft?.Invoke(this, clientLeftEventArgs);
        }

        protected virtual void OnRemoteClientConnected(ClientConnectedEventArgs clientConnectedEventArgs)
        {
            ClientConnected?.Invoke(this, clientConnectedEventArgs);
        }

        protected virtual void OnRemoteClientDisconnected(ClientDisconnectedEventArgs clientDisconnectedEventArgs)
        {
            ClientDisconnected?.Invoke(this, clientDisconnectedEventArgs);
        }

        protected virtual object OnClone(IChannelManagerTransportFactory channelManagerTransportFactory, Guid guid, bool pingEnabled, string alias)
        {
            // orderedRequests is carried over from this instance rather than passed in.
            return new ChannelManagerClient(channelManagerTransportFactory, guid, pingEnabled, alias, orderedRequests);
        }

        /// <summary>
        /// A new, unconnected client on the same transport, with its own id.
        /// </summary>
        public object Clone()
        {
            // The clone shares the transport factory but gets its own transport on its first
            // connect.
            return OnClone(transportFactory, Guid.NewGuid(), enablePing, ClientInfo.Alias);
        }

        #endregion

        #region IChannelManagerCallback

        void IChannelManagerCallback.OnChannelRegistered(ChannelRegisteredEventArgsTransport e)
        {
            ChannelInfo channelInfo;
            lock (thisLock)
            {
                // A channel already in the mirror is ignored, so a repeated report raises no
                // second event.
                if (channels.ContainsKey(e.Channel.ChannelUri))
                {
                    return;
                }
                // The owner is added through the Guid overload, so an owner not yet reported stays
                // Unknown.
                channelInfo = new ChannelInfo(e.Channel.ChannelUri, GetOrAddClient(e.Channel.Owner)) { UnregisterMode = e.Channel.UnregisterMode };
                channels.Add(channelInfo.ChannelUri, channelInfo);
            }
            // Events are raised after thisLock is released, so handlers may call back into this
            // client.
            OnRegisteredChannelAdded(new ChannelRegisteredEventArgs { Channel = channelInfo });
        }

        void IChannelManagerCallback.OnChannelUnregistered(ChannelUnregisteredEventArgsTransport e)
        {
            ChannelInfo channelInfo;
            lock (thisLock)
            {
                // Unknown channel URIs are ignored and raise no event.
                if (!channels.TryGetValue(e.Channel, out channelInfo))
                {
                    return;
                }
                channels.Remove(e.Channel);
            }
            OnChannelUnregistered(new ChannelUnregisteredEventArgs { Channel = channelInfo });
        }

        void IChannelManagerCallback.OnClientJoined(ClientJoinedEventArgsTransport e)
        {
            ChannelInfo channelInfo;
            ClientInfo clientInfo;
            lock (thisLock)
            {
                // Joins of channels missing from the mirror are dropped, and a member already
                // recorded raises no event.
                if (!channels.TryGetValue(e.Channel, out channelInfo))
                {
                    return;
                }
                clientInfo = GetOrAddClient(e.Client);
            }
            if (channelInfo.Subscribers.Contains(clientInfo))
            {
                return;
            }
            channelInfo.AddSubscriber(clientInfo);
            OnRemoteClientJoined(new ClientJoinedEventArgs { Channel = channelInfo, Client = clientInfo });
        }

        void IChannelManagerCallback.OnClientLeft(ClientLeftEventArgsTransport e)
        {
            ChannelInfo channelInfo;
            ClientInfo clientInfo;
            lock (thisLock)
            {
                if (!channels.TryGetValue(e.Channel, out channelInfo))
                {
                    return;
                }
                clientInfo = GetOrAddClient(e.Client);
            }
            // The event fires even when the client was not recorded as a member.
            channelInfo.RemoveSubscriber(clientInfo);
            OnRemoteClientLeft(new ClientLeftEventArgs { Channel = channelInfo, Client = clientInfo });
        }

        void IChannelManagerCallback.OnClientConnected(ClientConnectedEventArgsTransport e)
        {
            ClientInfo clientInfo;
            lock (thisLock)
            {
                clientInfo = GetOrAddClient(e.Client);
                // A client that was Unknown or has just been reported becomes Connected either
                // way.
                clientInfo.ConnectionState = Communication.ConnectionState.Connected;
            }
            OnRemoteClientConnected(new ClientConnectedEventArgs { Client = clientInfo });
        }

        void IChannelManagerCallback.OnClientDisconnected(ClientDisconnectedEventArgsTransport e)
        {
            ClientInfo clientInfo;
            lock (thisLock)
            {
                // A report about this client itself, or about a client not in the map, is ignored.
                if (!clients.TryGetValue(e.Client, out clientInfo) || e.Client == ClientInfo.Id)
                {
                    return;
                }
                // Only the client map changes; the channels' subscriber lists still hold the
                // entry.
                clients.Remove(e.Client);
                clientInfo.ConnectionState = Communication.ConnectionState.Disconnected;
            }
            // Sends still waiting for that receiver fail with "receiver disconnected".
            FailPendingSends(e.Client);
            OnRemoteClientDisconnected(new ClientDisconnectedEventArgs { Client = clientInfo });
        }

        void IChannelManagerCallback.OnBytesPosted(Uri uri, Guid sender, SendOrPostBytesDataTransport data)
        {
            switch (data.Type)
            {
                case SendOrPostBytesDataType.SendResponse:
                    // An answer with no waiting entry, e.g. one that arrives after the wait has
                    // failed, is dropped.
                    if (pendingSends.TryGetValue(data.RequestId, out var pending))
                    {
                        pending.Completion.TrySetResult(data.Bytes ?? Array.Empty<byte>());
                    }
                    break;
                case SendOrPostBytesDataType.Send:
                    byte[] answer;
                    // A throwing handler is traced and answered with an empty array, so the sender
                    // still gets a reply instead of waiting for one that never comes.
                    try
                    {
                        answer = OnBytesSent(uri, sender, data) ?? Array.Empty<byte>();
                    }
                    catch (Exception e)
                    {
                        TraceSource.TraceException(ChannelClientTraceGroups.Transfer, $"Handling sent bytes failed: {e}");
                        answer = Array.Empty<byte>();
                    }
                    try
                    {
                        // The answer goes back to the sender under the same request id, which is
                        // how the sender finds its pendingSends entry.
                        GetConnectedTransport().PostBytes(uri, ClientInfo.Id, sender, new SendOrPostBytesDataTransport { Type = SendOrPostBytesDataType.SendResponse, RequestId = data.RequestId, Bytes = answer });
                    }
                    catch (Exception e)
                    {
                        TraceSource.TraceException(ChannelClientTraceGroups.Transfer, $"Answering sent bytes failed: {e.Message}");
                    }
                    break;
                default:
                    // Post, PostSilent and any other type go to the posted-bytes override.
                    OnBytesPosted(uri, sender, data);
                    break;
            }
        }

        void IChannelManagerCallback.OnPing()
        {
        }

        #endregion
    }
}
