/*
 * Keeps a registry of connected clients and Uri-keyed channels, and relays membership events and
 * byte payloads between them through per-client callback objects. Every public method takes one
 * shared lock, so reads and changes of the dictionaries and subscriber lists are serialized.
 * Notifications are never called directly; InvokeCallbackAction places each one on the target
 * client's own EventQueue. A client must Connect before it can join a channel or be subscribed as
 * a channel owner, and disconnecting or leaving can unregister a channel depending on that
 * channel's unregister mode. An optional authentication server supplies per-channel access checks
 * and login changes, while a ping timer sends OnPing to pinging clients that have been quiet for
 * more than two seconds.
 */
namespace RaldeRen.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security;
    using System.Diagnostics;
    using System.Text;
    using RaldeRen.Communication.Authorization;
    using RaldeRen.Communication.Diagnostics;
    using RaldeRen.Runtime;
    using RaldeRen.Runtime.Shared;
    using RaldeRen.Collections;

    public class ChannelManager
    {
        /// <summary>
        /// Static, so every ChannelManager instance writes to the same trace source; all trace
        /// calls below are made while holding the instance lock.
        /// </summary>
        internal static ChannelManagerTraceSource TraceSource = new ChannelManagerTraceSource();

        /// <summary>
        /// May be null; then JoinChannel performs no access check and Connect records no client
        /// application Uri.
        /// </summary>
        private readonly IUserAuthenticationServer userAuthentificationServer;

        /// <summary>
        /// At most one entry per Uri; RegisterChannel leaves an existing entry untouched, so owner
        /// and unregister mode are fixed at first registration.
        /// </summary>
        private readonly Dictionary<Uri, ChannelInfoEntry> channels = new Dictionary<Uri, ChannelInfoEntry>();
        /// <summary>
        /// Keyed by client Id; Connect disconnects an existing entry with the same Id before
        /// adding, so the Add there does not meet a duplicate key.
        /// </summary>
        private readonly Dictionary<Guid, ChannelClientInfoEntry> clients = new Dictionary<Guid, ChannelClientInfoEntry>();
        
        /// <summary>
        /// Guards both dictionaries, every Subscribers list and the per-client SendsPings and
        /// LastCommunication flags read by the timer.
        /// </summary>
        private readonly object thisLock = new object();
        /// <summary>
        /// Started by the first Ping while no client sends pings, and stopped by Disconnect once no
        /// remaining client sends pings.
        /// </summary>
        private readonly PingTimer pingTimer;

        /// <summary>
        /// Builds a manager with no authentication server.
        /// </summary>
        public ChannelManager()
            : this(null)
        {
        }

        public ChannelManager(IUserAuthenticationServer userAuthenticationServer)
        {
            this.userAuthentificationServer = userAuthenticationServer;
            if (userAuthenticationServer != null)
            {
                // The handler takes the same lock, so login changes cannot interleave with a
                // JoinChannel access check.
                userAuthenticationServer.ClientUserChangedEvent += this.UserAuthenticationServer_ClientUserChangedEvent;
            }

            // The tick runs under the lock. Example: a pinging client last heard from at 10.0 s is
            // checked at 12.5 s; 2.5 s exceeds 2 s, so OnPing is queued.
            this.pingTimer = new PingTimer(() =>
                {
                    lock (this.thisLock)
                    {
                        foreach (var client in this.clients.Values)
                        {
                            // LastCommunication is refreshed by Ping and after each successful
                            // callback, so clients receiving regular traffic get no pings; clients
                            // with SendsPings false never do.
                            if (FastDateTime.Now - client.LastCommunication > TimeSpan.FromSeconds(2) && client.SendsPings)
                            { 
                                this.InvokeCallbackAction(client, cb => cb.OnPing());
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Ignores Ids that are not connected; a login sets the user and domain on the stored
        /// client info, and a logout clears them.
        /// </summary>
        private void UserAuthenticationServer_ClientUserChangedEvent(object sender, ClientUserChangedEventArgs e)
        {
            lock (this.thisLock)
            {
                if (!this.clients.TryGetValue(e.ClientId, out var entry))
                {
                    return;
                }

                if (e.Login)
                {
                    entry.ClientInfo.SetAuthorization(e.UserName, e.UserDomainName);
                }
                else
                {
                    entry.ClientInfo.ResetAuthorization();
                }
            }
        }

        /// <summary>
        /// Returns default(ChannelInfoTransport) when no channel has this Uri.
        /// </summary>
        public ChannelInfoTransport GetChannel(Uri uri)
        {
            lock (this.thisLock)
            {
                TraceSource.TraceEvent(
                    TraceEventType.Verbose, 
                    0, 
                    "ChannelManager.GetChannel Uri: {0}",
                    uri);

                var entry = this.GetChannelInfoEntryByUri(uri);
                return entry != null ? entry.ChannelInfo : default(ChannelInfoTransport);
            }
        }

        /// <summary>
        /// The array is built under the lock, so callers can enumerate it after the lock is
        /// released; the trace lists one line per channel.
        /// </summary>
        public ChannelInfoTransport[] GetChannels()
        {
            lock (this.thisLock)
            {
                var sb = new StringBuilder();
                sb.AppendLine("ChannelManager.GetChannels:");

                var channels = this.channels.Values.Select(entry => entry.ChannelInfo).ToArray();
                foreach (var info in channels)
                {
                    sb.AppendFormat("\t - {0}", info);
                    sb.AppendLine();
                }

                TraceSource.TraceEvent(
                    TraceEventType.Verbose, 
                    0, 
                    sb.ToString());

                return channels;
            }
        }

        /// <summary>
        /// Same snapshot pattern as GetChannels, over the connected clients.
        /// </summary>
        public ClientInfoTransport[] GetClients()
        {
            lock (this.thisLock)
            {
                var sb = new StringBuilder();
                sb.AppendLine("ChannelManager.GetClients:");
                      
                var clients = this.clients.Values.Select(entry => entry.ClientInfo).ToArray();
                foreach (var info in clients)
                {
                    sb.AppendFormat("\t - {0}", info);
                    sb.AppendLine();
                }

                TraceSource.TraceEvent(
                    TraceEventType.Verbose,
                    0,
                    sb.ToString());

                return clients;
            }
        }

        /// <summary>
        /// Returns an empty array, not null, for an unknown Uri.
        /// </summary>
        public ClientInfoTransport[] GetSubscribers(Uri uri)
        {
            lock (this.thisLock)
            {
                var sb = new StringBuilder();
                sb.AppendFormat("ChannelManager.GetSubscribers Uri: {0}", uri);
                sb.AppendLine();

                var subscribers = new ClientInfoTransport[0];

                var channel = this.GetChannelInfoEntryByUri(uri);
                if (channel != null)
                {
                    subscribers = channel.Subscribers.Select(entry => entry.ClientInfo).ToArray();
                    foreach (var info in subscribers)
                    {
                        sb.AppendFormat("\t - {0}", info);
                        sb.AppendLine();
                    }
                }

                TraceSource.TraceEvent(
                    TraceEventType.Verbose,
                    0,
                    sb.ToString());

                return subscribers;
            }
        }

        /// <summary>
        /// Connects with no client application Uri, which is passed on as null.
        /// </summary>
        public void Connect(ClientInfoTransport client, IChannelManagerCallback callback)
        {
            this.Connect(client, callback, null);
        }

        /// <summary>
        /// A second Connect with an Id already present counts as a reconnect: the old entry's queue
        /// is closed, it leaves its channels (which may unregister them) and others get
        /// OnClientDisconnected before the new entry is added.
        /// </summary>
        public void Connect(ClientInfoTransport client, IChannelManagerCallback callback, Uri clientUri)
        {
            Guard.ThrowIfArgumentNull("client", client);
            Guard.ThrowIfArgumentNull("callback", callback);

            lock (this.thisLock)
            {
                TraceSource.TraceEvent(
                    TraceEventType.Information, 
                    0, 
                    "ChannelManager.Connect Client: {0}", 
                    client);

                if (this.GetClientInfoEntryById(client.Id) != null)
                {
                    TraceSource.TraceEvent(
                        TraceEventType.Information, 
                        0, 
                        "ChannelManager.Connect: Reconnect Client: {0}", 
                        client);

                    this.Disconnect(client.Id);
                }

                // Called even when clientUri is null.
                this.userAuthentificationServer?.AddClientApplicationUri(client.Id, clientUri);

                // The new entry gets a fresh EventQueue and SendsPings false until the client
                // calls Ping.
                this.clients.Add(client.Id, new ChannelClientInfoEntry { ClientInfo = client, Callback = callback });

                // The loop includes the client just added, so it is also told about its own
                // connection.
                foreach (var c in this.clients.Values)
                {
                    this.InvokeCallbackAction(
                        c, 
                        cb => cb.OnClientConnected(new ClientConnectedEventArgsTransport { Client = client }));
                }
            }
        }

        /// <summary>
        /// For an Id that is not connected, only the ping timer check at the end runs.
        /// </summary>
        public void Disconnect(Guid client)
        {
            lock (this.thisLock)
            {
                var clientInfo = this.GetClientInfoEntryById(client);
                if (clientInfo != null)
                {
                    TraceSource.TraceEvent(
                        TraceEventType.Information, 
                        0, 
                        "ChannelManager.Disconnect Client: {0}", 
                        client);

                    // Remove client from Clients
                    this.clients.Remove(client);

                    // First remove client event queue form channels (no more events queued for him)
                    clientInfo.EventQueue.CompleteAdding();

                    // Leave all channels 
                    foreach (var info in this.channels.Values.Where(info => info.Subscribers.Any(cl => cl.ClientInfo.Id == client)).ToArray())
                    {
                        // The channels were copied with ToArray because this call can remove a
                        // channel from the dictionary through InternalUnregisterChannel.
                        this.LeaveChannel(info, client);
                    }

                    // And inform other clients
                    foreach (var c in this.clients.Values)
                    {
                        // The client was already removed, so only the remaining clients get this
                        // notification.
                        this.InvokeCallbackAction(c, cb => cb.OnClientDisconnected(new ClientDisconnectedEventArgsTransport { Client = client }));
                    }
                }

                // All returns true on an empty dictionary, so the timer also stops when the last
                // client disconnects.
                if (this.clients.All(c => !c.Value.SendsPings))
                {
                    this.pingTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Does nothing when the channel is unknown, the client is already a subscriber or the
        /// client is not connected.
        /// </summary>
        public void JoinChannel(Uri uri, Guid client)
        {
            lock (this.thisLock)
            {
                TraceSource.TraceEvent(
                    TraceEventType.Information,
                    0,
                    "ChannelManager.JoinChannel Uri: {0} Client: {1}", 
                    uri, 
                    client);

                var channel = this.GetChannelInfoEntryByUri(uri);
                if (channel != null &&
                    channel.Subscribers.All(cl => cl.ClientInfo.Id != client))
                {
                    var clientInfo = this.GetClientInfoEntryById(client);
                    if (clientInfo != null)
                    {
                        // A denied check throws before the subscriber list changes, so the client
                        // stays outside the channel.
                        if (this.userAuthentificationServer != null &&
                            !this.userAuthentificationServer.CheckClientAccess(uri, new ClientInfo(clientInfo.ClientInfo)))
                        {
                           throw new SecurityException();
                        }

                        channel.Subscribers.Add(clientInfo);

                        // Everyone except the joining client is notified, whether or not they
                        // subscribe to this channel.
                        foreach (var c in this.clients.Values.Where(cl => cl.ClientInfo.Id != client).ToArray())
                        {
                            this.InvokeCallbackAction(c, cb => cb.OnClientJoined(new ClientJoinedEventArgsTransport { Client = client, Channel = channel.ChannelInfo.ChannelUri }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An unknown Uri is ignored.
        /// </summary>
        public void LeaveChannel(Uri uri, Guid client)
        {
            lock (this.thisLock)
            {
                TraceSource.TraceEvent(
                    TraceEventType.Information,
                    0,
                    "ChannelManager.LeaveChannel Uri: {0} Client: {1}", 
                    uri, 
                    client);

                var channel = this.GetChannelInfoEntryByUri(uri);
                if (channel != null)
                {
                    this.LeaveChannel(channel, client);
                }
            }
        }

        /// <summary>
        /// Callers hold the lock. The unregister check runs even when the client was not a
        /// subscriber, so an owner that never joined still unregisters an OnOwnerLeft channel.
        /// </summary>
        private void LeaveChannel(ChannelInfoEntry channel, Guid client)
        {
            Guard.ThrowIfArgumentNull("channel", channel);
            Guard.ThrowIfArgumentNull("client", client);

            // JoinChannel refuses existing subscribers and RegisterChannel adds the owner to a new
            // list, so each Id appears at most once here.
            var leavingClient = channel.Subscribers.SingleOrDefault(cl => cl.ClientInfo.Id == client);
            if (leavingClient != null)
            {
                channel.Subscribers.Remove(leavingClient);

                foreach (var c in this.clients.Values.Where(cl => cl.ClientInfo.Id != client).ToArray())
                {
                    this.InvokeCallbackAction(c, cb => cb.OnClientLeft(new ClientLeftEventArgsTransport { Client = client, Channel = channel.ChannelInfo.ChannelUri }));
                }
            }

            if (this.CheckToUnregister(channel, client))
            {
                this.InternalUnregisterChannel(channel.ChannelInfo);
            }
        }

        /// <summary>
        /// Example: with OnLastClientLeft and subscribers A and B, B leaving gives false and A then
        /// leaving gives true; with OnOwnerLeft only the owner's Id gives true;
        /// OnExplicitUnregister and any other value give false.
        /// </summary>
        private bool CheckToUnregister(ChannelInfoEntry channel, Guid clientId)
        {
            bool unregister = false;
            switch (channel.ChannelInfo.UnregisterMode)
            {
                case ChannelUnregisterMode.OnLastClientLeft:
                    unregister = !channel.Subscribers.Any();
                    break;
                case ChannelUnregisterMode.OnOwnerLeft:
                    unregister = channel.ChannelInfo.Owner == clientId;
                    break;
                case ChannelUnregisterMode.OnExplicitUnregister:
                default:
                    break;
            }

            return unregister;
        }

        /// <summary>
        /// If the Uri is already registered, nothing happens and no one is notified.
        /// </summary>
        public void RegisterChannel(Uri uri, Guid owner, ChannelUnregisterMode unregisterMode)
        {
            lock (this.thisLock)
            {
                TraceSource.TraceEvent(
                    TraceEventType.Information,
                    0,
                    "ChannelManager.RegisterChannel Uri: {0} Owner: {1}, UnregisterMode: {2}", 
                    uri, 
                    owner, 
                    unregisterMode);

                var channelInfoEntry = this.GetChannelInfoEntryByUri(uri);
                if (channelInfoEntry == null)
                {
                    channelInfoEntry = new ChannelInfoEntry { ChannelInfo = new ChannelInfoTransport { ChannelUri = uri, Owner = owner, UnregisterMode = unregisterMode } };
                    this.channels.Add(uri, channelInfoEntry);

                    var ownerClientInfo = this.GetClientInfoEntryById(owner);
                    // An owner that is not connected leaves the new channel with no subscribers.
                    if (ownerClientInfo != null)
                    {
                        channelInfoEntry.Subscribers.Add(ownerClientInfo);

                        // The owner is told of the registration first, then of its own join, both
                        // on its queue in that order.
                        this.InvokeCallbackAction(ownerClientInfo, cb => cb.OnChannelRegistered(new ChannelRegisteredEventArgsTransport { Channel = channelInfoEntry.ChannelInfo }));
                        this.InvokeCallbackAction(ownerClientInfo, cb => cb.OnClientJoined(new ClientJoinedEventArgsTransport { Client = ownerClientInfo.ClientInfo.Id, Channel = channelInfoEntry.ChannelInfo.ChannelUri }));
                    }

                    // The owner is excluded here because it was notified above; every other client
                    // gets the registration and, when the owner is connected, the owner's join.
                    foreach (var client in this.clients.Values.Where(cl => cl.ClientInfo.Id != owner).ToArray())
                    {
                        this.InvokeCallbackAction(client, cb => cb.OnChannelRegistered(new ChannelRegisteredEventArgsTransport { Channel = channelInfoEntry.ChannelInfo }));
                        if (ownerClientInfo != null)
                        {
                            this.InvokeCallbackAction(client, cb => cb.OnClientJoined(new ClientJoinedEventArgsTransport { Client = ownerClientInfo.ClientInfo.Id, Channel = channelInfoEntry.ChannelInfo.ChannelUri }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only channels registered with OnExplicitUnregister can be removed this way; for other
        /// modes the call is ignored.
        /// </summary>
        public void UnregisterChannel(Uri uri)
        {
            lock (this.thisLock)
            {
                TraceSource.TraceEvent(
                    TraceEventType.Information,
                    0,
                    "ChannelManager.UnregisterChannel Uri: {0}", 
                    uri);

                var channel = this.GetChannelInfoEntryByUri(uri);
                if (channel != null && channel.ChannelInfo.UnregisterMode == ChannelUnregisterMode.OnExplicitUnregister)
                {
                    this.InternalUnregisterChannel(channel.ChannelInfo);
                }
            }
        }

        /// <summary>
        /// Callers hold the lock. The channel is removed before notifying, and every connected
        /// client is told, not only its subscribers.
        /// </summary>
        private void InternalUnregisterChannel(ChannelInfoTransport channelInfo)
        {
            this.channels.Remove(channelInfo.ChannelUri);
            foreach (var client in this.clients.Values)
            {
                this.InvokeCallbackAction(client, callback => callback.OnChannelUnregistered(new ChannelUnregisteredEventArgsTransport { Channel = channelInfo.ChannelUri }));
            }
        }

        /// <summary>
        /// The receiver must subscribe to the channel; being connected is not enough. The sender
        /// need not subscribe.
        /// </summary>
        public void PostBytes(Uri uri, Guid sender, Guid receiver, SendOrPostBytesDataTransport data)
        {
            lock (this.thisLock)
            {
                // PostSilent only suppresses this trace; delivery is unchanged.
                if (data.Type != SendOrPostBytesDataType.PostSilent)
                {
                    TraceSource.TraceEvent(
                        TraceEventType.Transfer | TraceEventType.Verbose,
                        0,
                        "ChannelManager.PostBytes Uri: {0} Sender: {1}, Receiver: {2}, Bytes: {3}",
                        uri, 
                        sender, 
                        receiver, 
                        data.Bytes != null ? data.Bytes.Length : 0);
                }

                var channel = this.GetChannelInfoEntryByUri(uri);
                if (channel == null)
                {
                    // With a debugger attached the unknown channel is dropped without an error
                    // trace; otherwise an error is traced. Either way the data is discarded.
                    if (Debugger.IsAttached)
                    {
                        return;
                    }
                    else
                    {
                        TraceSource.TraceEvent(
                            TraceEventType.Error,
                            0,
                            "PostBytes: Unknown Channel");
                        return;
                    }
                }

                var client = channel.Subscribers.SingleOrDefault(cl => cl.ClientInfo.Id == receiver);
                if (client == null)
                {
                    if (Debugger.IsAttached)
                    {
                        return;
                    }
                    else
                    {
                        TraceSource.TraceEvent(
                            TraceEventType.Error,
                            0,
                            "PostBytes: Unknown Receiver");
                        return;
                    }
                }

                // Delivery is queued on the receiver's EventQueue; this call returns before the
                // callback runs.
                this.InvokeCallbackAction(client, callback => callback.OnBytesPosted(uri, sender, data));
            }
        }

        /// <summary>
        /// Sends to every subscriber of the channel except the sender, so the sender never receives
        /// its own broadcast.
        /// </summary>
        public void BroadcastBytes(Uri uri, Guid sender, SendOrPostBytesDataTransport data)
        {
            lock (this.thisLock)
            {
                if (data.Type != SendOrPostBytesDataType.PostSilent)
                {
                    TraceSource.TraceEvent(
                        TraceEventType.Transfer | TraceEventType.Verbose,
                        0,
                        "ChannelManager.BroadcastBytes Uri: {0} Sender: {1}, Bytes: {2}",
                        uri,
                        sender,
                        data.Bytes.Length);
                }

                var channel = this.GetChannelInfoEntryByUri(uri);
                if (channel == null)
                {
                    if (Debugger.IsAttached)
                    {
                        return;
                    }
                    else
                    {
                        TraceSource.TraceEvent(
                            TraceEventType.Error,
                            0,
                            "BroadcastBytes: Unknown Channel");
                        return;
                    }
                }

                foreach (var client in channel.Subscribers.Where(cl => cl.ClientInfo.Id != sender))
                {
                    this.InvokeCallbackAction(client, callback => callback.OnBytesPosted(uri, sender, data));
                }
            }
        }

        /// <summary>
        /// Receivers that are not subscribers are skipped silently, and an Id listed twice is
        /// delivered twice.
        /// </summary>
        public void MulticastBytes(Uri uri, Guid sender, Guid[] receivers, SendOrPostBytesDataTransport data)
        {
            lock (this.thisLock)
            {
                if (data.Type != SendOrPostBytesDataType.PostSilent)
                {
                    TraceSource.TraceEvent(
                        TraceEventType.Transfer | TraceEventType.Verbose,
                        0,
                        "ChannelManager.MulticastBytes Uri: {0} Sender: {1}, Bytes: {2}",
                        uri,
                        sender,
                        data.Bytes.Length);
                }

                var channel = this.GetChannelInfoEntryByUri(uri);
                if (channel == null)
                {
                    if (Debugger.IsAttached)
                    {
                        return;
                    }
                    else
                    {
                        TraceSource.TraceEvent(
                            TraceEventType.Error,
                            0,
                            "MulticastBytes: Unknown Channel");
                        return;
                    }
                }

                foreach (var receiver in receivers)
                {
                    var client = channel.Subscribers.SingleOrDefault(cl => cl.ClientInfo.Id == receiver);
                    if (client != null)
                    {
                        this.InvokeCallbackAction(client, callback => callback.OnBytesPosted(uri, sender, data));
                    }
                }
            }
        }
        
        /// <summary>
        /// A null client is ignored without taking the lock.
        /// </summary>
        public void Ping(ClientInfoTransport client)
        {
            if (client == null)
            {
                return;
            }

            lock (this.thisLock)
            {
                // Evaluated before this client is marked, so it is true exactly when no client was
                // pinging yet; the first pinger starts the timer.
                var checkPingTimer = this.clients.All(c => !c.Value.SendsPings);

                var clientInfo = this.GetClientInfoEntryById(client.Id);
                if (clientInfo != null)
                {
                    // An unknown Id is not recorded, but the timer is still started if no client
                    // was pinging.
                    clientInfo.LastCommunication = FastDateTime.Now;
                    clientInfo.SendsPings = true;
                }

                if (checkPingTimer)
                {
                    this.pingTimer.Start();
                }
            }
        }

        /// <summary>
        /// Only enqueues a closure; the callback runs later on the client's EventQueue. The
        /// callback and client info are captured now, so a reconnect that replaces the entry does
        /// not redirect queued work.
        /// </summary>
        private void InvokeCallbackAction(ChannelClientInfoEntry client, Action<IChannelManagerCallback> callbackAction)
        {
            Guard.ThrowIfArgumentNull("client", client);
            Guard.ThrowIfArgumentNull("callbackAction", callbackAction);

            var clientInfo = client.ClientInfo;
            var callback = client.Callback;

            var added = client.EventQueue.Enqueue(() =>
            {
                try
                {
                    callbackAction.Invoke(callback);
                    // Runs only after the callback returns without throwing, which holds off timer
                    // pings for two seconds.
                    client.LastCommunication = FastDateTime.Now;
                }
                catch
                {
                    // A failing callback removes the client from the hub if it is still the current
                    // entry for its id, then rethrows so the queue sees the failure. Disconnect does
                    // nothing for an id that is no longer in clients, so repeated failures do not
                    // notify twice.
                    lock (this.thisLock)
                    {
                        // Reference comparison, not Id: if the client has reconnected with the
                        // same Id, a failure from the old entry's queue leaves the new entry
                        // connected.
                        if (this.GetClientInfoEntryById(clientInfo.Id) == client)
                        {
                            this.Disconnect(clientInfo.Id);
                        }
                    }

                    throw;
                }
            });

            // Enqueue reports false once the queue no longer accepts items, for example after
            // Disconnect called CompleteAdding; Disconnect then does nothing for an Id already
            // removed.
            if (!added)
            {
                this.Disconnect(clientInfo.Id);
            }
        }

        /// <summary>
        /// Returns null when the Id is not connected.
        /// </summary>
        private ChannelClientInfoEntry GetClientInfoEntryById(Guid id)
        {
            this.clients.TryGetValue(id, out var client);
            return client;
        }

        /// <summary>
        /// Returns null when the Uri is not registered.
        /// </summary>
        private ChannelInfoEntry GetChannelInfoEntryByUri(Uri channelUri)
        {
            this.channels.TryGetValue(channelUri, out var channel);
            return channel;
        }

        /// <summary>
        /// One connected client; the same instance sits in the clients dictionary and in each
        /// Subscribers list it belongs to, so lookups can compare by reference.
        /// </summary>
        class ChannelClientInfoEntry
        {
            public ChannelClientInfoEntry()
            {
                // Each client gets its own queue, so a slow or failing callback delays only that
                // client's notifications.
                this.EventQueue = new EventQueue();
            }

            public ClientInfoTransport ClientInfo
            {
                get;
                set;
            }

            public IChannelManagerCallback Callback
            {
                get;
                set;
            }

            public EventQueue EventQueue 
            { 
                get; 
                set;
            }

            /// <summary>
            /// Set only by Ping and never cleared; it decides whether the timer pings this client
            /// and whether the timer stays running.
            /// </summary>
            public bool SendsPings
            {
                get;
                set;
            }

            /// <summary>
            /// Written by Ping and by successful queued callbacks, and read by the timer's
            /// two-second idle check.
            /// </summary>
            public DateTime LastCommunication { get; set; }
        }

        /// <summary>
        /// One registered channel with its subscriber entries, which are the same objects held in
        /// the clients dictionary.
        /// </summary>
        class ChannelInfoEntry
        {
            public ChannelInfoEntry()
            {
                this.Subscribers = new List<ChannelClientInfoEntry>();
            }

            public ChannelInfoTransport ChannelInfo
            {
                get;
                set;
            }

            public List<ChannelClientInfoEntry> Subscribers
            {
                get; 
                set;
            }
        }
    }
}
