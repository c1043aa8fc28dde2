/*
 * Serves one interface TItf on an owner channel. OnStartChannel registers the interface and routes
 * every incoming request buffer to Channel_BytesSent, which decodes a command, hands it to
 * OnFunctionReceived and encodes the response with the request's id. OnStopChannel undoes that
 * wiring. Remote calls are checked against the channel's method authorization and then run on
 * ServiceInstance by a GenericCommandHandler. Each event registered with RegisterEventHandler gets
 * a RemEventHandler, found in a collection keyed by command. Clients subscribe or unsubscribe by
 * calling that command. When the service raises the event, OnSendRegisteredEvent offers it to an
 * optional override action and otherwise sends it only to the subscribed clients.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using RaldeRen.Communication.Authorization;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Communication.NetCommand
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Class that manages all server channels.
    /// </summary>
    public class NetCommandServiceServer<T, TItf, TCmd> : NetCommandClientBase<T, TCmd>, INetCommandServiceServerOverwrite, INetCommandServiceServer
        where T : NetCommandSerializer, new()
    {
        /// <summary>
        /// A non-generic view of RemEventHandler, so handlers for different event argument types
        /// can share one keyed collection.
        /// </summary>
        public interface IRemEventHandler
        {
            #region Methods

            void AddClient(ClientInfo client);
            void RemoveClient(ClientInfo client);
            bool ContainsClient(Guid clientId);

            #endregion Methods

            #region Properties

            TCmd Command { get; }

            #endregion Properties
        }

        /// <summary>
        /// Links one .NET event on an object, found by the command's name, to a set of remote
        /// subscribers. The local handler is attached only while at least one client is subscribed.
        /// </summary>
        internal class RemEventHandler<TArgs> : IRemEventHandler
            where TArgs : EventArgs
        {
            private readonly object instance;
            private readonly EventDescriptor eventDescriptor;
            /// <summary>
            /// Called with the command, a snapshot of the subscribers, and the event's sender and
            /// args each time the event fires.
            /// </summary>
            private readonly Action<TCmd, IEnumerable<ClientInfo>, object, TArgs> netCommandSendEvent;
            private readonly object clientsLock = new object();
            /// <summary>
            /// Guarded by clientsLock. AddClient keeps at most one entry per client Id.
            /// </summary>
            private readonly List<ClientInfo> clients = new List<ClientInfo>();

            internal RemEventHandler(TCmd command, object instance, Action<TCmd, IEnumerable<ClientInfo>, object, TArgs> netCommandSendEvent)
            {
                var eventDescriptors = TypeDescriptor.GetEvents(instance);
                // The match is case-sensitive on TCmd.ToString(), so a command named ValueChanged
                // finds only an event named exactly ValueChanged. With no match, eventDescriptor
                // stays null and IsValid is false.
                this.eventDescriptor = eventDescriptors.Find(command.ToString(), false);

                this.Command = command;
                this.instance = instance;
                this.netCommandSendEvent = netCommandSendEvent;
            }

            public void AddClient(ClientInfo client)
            {
                Guard.ThrowIfArgumentNull(nameof(client), client);

                var isFirstClient = false;
                lock (this.clientsLock)
                {
                    // SingleOrDefault would throw on two entries with the same Id. The duplicate
                    // check below keeps that from happening, and a repeat subscribe returns here
                    // without any change.
                    var foundClient = this.clients.SingleOrDefault(c => c.Id == client.Id);
                    if (foundClient != null)
                    {
                        return;
                    }

                    this.clients.Add(client);
                    // The transition is decided inside the lock, but the event is hooked outside
                    // it.
                    isFirstClient = this.clients.Count == 1;
                }

                if (isFirstClient)
                {
                    // Hooking only on the change from zero to one client gives the service event a
                    // single subscription from this handler, not one per client.
                    this.eventDescriptor.AddEventHandler(this.instance, new EventHandler<TArgs>(this.OnEventCalled));
                }
            }

            public void RemoveClient(ClientInfo client)
            {
                Guard.ThrowIfArgumentNull(nameof(client), client);

                var isLastClient = false;
                lock (this.clientsLock)
                {
                    // An unknown client returns early, so unsubscribing twice has no effect.
                    var matchedClients = this.clients.SingleOrDefault(c => c.Id == client.Id);
                    if (matchedClients == null)
                    {
                        return;
                    }

                    this.clients.Remove(client);
                    isLastClient = this.clients.Count == 0;
                }

                if (isLastClient)
                {
                    // A new delegate with the same target and method compares equal to the one
                    // added, so RemoveEventHandler finds and detaches it.
                    this.eventDescriptor.RemoveEventHandler(this.instance, new EventHandler<TArgs>(this.OnEventCalled));
                }
            }

            public bool ContainsClient(Guid clientId)
            {
                lock (this.clientsLock)
                {
                    return this.clients.Any(c => c.Id == clientId);
                }
            }

            public TCmd Command { get; }

            public bool IsValid => this.eventDescriptor != null;

            public bool HasClient
            {
                get
                {
                    lock (this.clientsLock)
                    {
                        return this.clients.Count > 0;
                    }
                }
            }

            /// <summary>
            /// Copies the subscribers under the lock so the send runs outside it and is not
            /// affected by clients added or removed at the same time.
            /// </summary>
            private void OnEventCalled(object sender, TArgs args)
            {
                ClientInfo[] clientsCopy;
                lock (this.clientsLock)
                {
                    clientsCopy = this.clients.ToArray();
                }

                this.netCommandSendEvent?.Invoke(this.Command, clientsCopy, sender, args);
            }
        }

        /// <summary>
        /// Holds one handler per command. Adding a second handler for the same command throws
        /// ArgumentException.
        /// </summary>
        private class RemEventHandlerCollection : KeyedCollection<TCmd, IRemEventHandler>
        {
            protected override TCmd GetKeyForItem(IRemEventHandler item)
            {
                return item.Command;
            }
        }

        #region Fields

        /// <summary>
        /// Gets the service instance.
        /// </summary>
        /// <value>The service instance.</value>
        public TItf ServiceInstance { get; }

        /// <summary>
        /// Gets the owner channel.
        /// </summary>
        /// <value>The owner channel.</value>
        public OwnerChannelConnection OwnerChannel => this.Channel as OwnerChannelConnection;

        /// <summary>
        /// Stays null until the first RegisterEventHandler call, so every reader checks for null.
        /// </summary>
        private RemEventHandlerCollection remEventHandlers;

        /// <summary>
        /// Set through INetCommandServiceServerOverwrite. When it returns true it has taken over
        /// the event, and the default send is skipped.
        /// </summary>
        private Func<object, IEnumerable<ClientInfo>, object, EventArgs, bool> onSendRegisteredEventAction;

        /// <summary>
        /// Built on first use in PostNetCommandEvent and maps each TCmd name to its value.
        /// </summary>
        private Dictionary<string, TCmd> commandsByName;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NetCommandServiceServer{T,TItf,TCmd}"/> class.
        /// </summary>
        public NetCommandServiceServer()
        {
            DebugTrace.WriteLine(
                DebugTraceLevel.Verbose,
                "RaldeRen.NetCommands",
                NetCommandsTraceGroups.ObjectGeneration,
                "Create NetCommand Service Server {0}",
                typeof(TItf).Name);
            // Here the server itself acts as the service. The cast through object compiles for any
            // TItf but throws InvalidCastException at runtime if this instance does not implement
            // TItf.
            this.ServiceInstance = (TItf)(object)this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetCommandServiceServer{T,TItf,TCmd}"/> class.
        /// </summary>
        public NetCommandServiceServer(TItf serviceInstance)
        {
            DebugTrace.WriteLine(
                DebugTraceLevel.Verbose,
                "RaldeRen.NetCommands",
                NetCommandsTraceGroups.ObjectGeneration,
                "Create NetCommand Service Server {0}",
                typeof(TItf).Name);
            this.ServiceInstance = serviceInstance;
        }

        #endregion Constructors

        protected override ChannelConnection GetChannel(ChannelClient client)
        {
            return client.CreateChannel<TItf>();
        }

        protected override void OnStartChannel()
        {
            // A delegate that is already set is reported as an error but replaced anyway, because
            // only one delegate can answer requests on the owner channel.
            if (this.OwnerChannel.BytesSent != null)
            {
                DebugTrace.WriteLine(
                    DebugTraceLevel.Error,
                    "RaldeRen.NetCommands",
                    NetCommandsTraceGroups.Initialization,
                    $"Overwriting OwnerChannel.BytesSent delegate. Server '{typeof(TItf).Name}' on Channel '{this.Channel.ChannelUri}'");
            }

            // From now on, every request buffer sent to this channel is answered by
            // Channel_BytesSent.
            this.OwnerChannel.BytesSent = this.Channel_BytesSent;

            // Register Interface at channel
            this.OwnerChannel.RegisterInterface<TItf>(ChannelUnregisterMode.OnOwnerLeft);

            // These handlers are removed again in OnStopChannel.
            this.OwnerChannel.ClientLeft += this.OwnerChannelOnClientLeft;
            this.OwnerChannel.ClientJoined += this.OwnerChannelOnClientJoined;

            DebugTrace.WriteLine(
                DebugTraceLevel.Informational,
                "RaldeRen.NetCommands",
                NetCommandsTraceGroups.Initialization,
                "Registered Server '{0}' on Channel '{1}'",
                typeof(TItf).Name,
                this.Channel.ChannelUri);
        }

        /// <summary>
        /// Turns request bytes into response bytes. It decodes with CommandFactory, runs
        /// OnFunctionReceived, copies the request id into the response and serializes the response.
        /// An unknown command type or any exception yields an empty array.
        /// </summary>
        private byte[] Channel_BytesSent(Uri target, ClientInfo client, byte[] data)
        {
            try
            {
                var command = NetCommandHelper.ReadNetCommand(this.CommandFactory, data);
                var requestCommand = command as NetCommandBase<TCmd>;
                if (requestCommand != null)
                {
                    var watch = Stopwatch.StartNew();
                    var response = this.OnFunctionReceived(client, requestCommand);
                    // The response carries the request's id so the caller can match it to its
                    // pending request.
                    response.Header.RequestId = requestCommand.Header.RequestId;

                    using (var dataStream = new MemoryStream())
                    {
                        NetCommandHelper.WriteNetCommand(response, dataStream);

                        watch.Stop();
                        if (this.Trace)
                        {
                            this.TraceSource.WriteLine(
                                DebugTraceLevel.Verbose,
                                NetCommandsTraceGroups.Transfer,
                                "Channel_BytesSent: Target={0}, RemoteEndPoint={1}, Duration={2} ms, RequestCommand={3}, ResponseCommand={4}",
                                target,
                                client,
                                watch.ElapsedMilliseconds,
                                requestCommand,
                                response);
                        }

                        return dataStream.ToArray();
                    }
                }

                DebugTrace.WriteLine(
                    DebugTraceLevel.Error,
                    this.TraceSource.ModuleName,
                    "Channel_BytesSent: Target={0}, RemoteEndPoint={1}, Command={2}, unknown Command!",
                    target,
                    client,
                    command);
            }
            catch (Exception x)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Exception, this.TraceSource.ModuleName, x.ToString());
            }

            return new byte[0];
        }

        private void OwnerChannelOnClientJoined(object sender, ClientJoinedEventArgs e)
        {
            // Join and leave notices reach the service only if it implements
            // IOwnerChannelCallback.
            if (this.ServiceInstance is IOwnerChannelCallback callback)
            {
                callback.OnClientJoined(e.Channel.ChannelUri, e.Client.Id);
            }
        }

        private void OwnerChannelOnClientLeft(object sender, ClientLeftEventArgs e)
        {
            if (this.ServiceInstance is IOwnerChannelCallback callback)
            {
                callback.OnClientLeft(e.Channel.ChannelUri, e.Client.Id);
            }
        }

        public event EventHandler<ClientConnectedEventArgs> ClientConnected;

        protected override void OnClientConnected(ClientInfo clientInfo)
        {
            this.ClientConnected?.Invoke(this, new ClientConnectedEventArgs { Client = clientInfo });
        }

        protected override void OnStopChannel()
        {
            // Reverses OnStartChannel. The BytesSent delegate is cleared only after the interface
            // is unregistered.
            this.OwnerChannel.ClientLeft -= this.OwnerChannelOnClientLeft;
            this.OwnerChannel.ClientJoined -= this.OwnerChannelOnClientJoined;

            this.OwnerChannel.Unregister();
            this.OwnerChannel.BytesSent = null;

            DebugTrace.WriteLine(
                DebugTraceLevel.Informational,
                "RaldeRen.NetCommands",
                NetCommandsTraceGroups.Initialization,
                "Removed Channel '{1}' (Server:'{0}')",
                typeof(TItf).Name,
                this.Channel.ChannelUri);
        }

        /// <summary>
        /// Call once per event before clients subscribe. It throws ArgumentException if
        /// ServiceInstance has no event named like the command. Registering the same command twice
        /// throws from the keyed collection.
        /// </summary>
        protected void RegisterEventHandler<TArgs>(TCmd command)
            where TArgs : EventArgs
        {
            // The handler reports fired events to OnSendRegisteredEvent<TArgs>, so subclasses and
            // the override action can intercept them.
            var remEventHandler = new RemEventHandler<TArgs>(command, this.ServiceInstance, this.OnSendRegisteredEvent<TArgs>);
            if (!remEventHandler.IsValid)
            {
                throw new ArgumentException($"Command: {command} is not a valid EventName");
            }

            if (this.remEventHandlers == null)
            {
                // Created on the first call, which keeps the null checks elsewhere meaningful.
                this.remEventHandlers = new RemEventHandlerCollection();
            }

            this.remEventHandlers.Add(remEventHandler);
        }

        /// <summary>
        /// Sends an event to all event subscribers
        /// </summary>
        protected void SendEvent<TArgs>(TCmd command, TArgs args)
            where TArgs : EventArgs
        {
            // With no channel (not started, or stopped) the event is dropped silently.
            if (this.Channel == null)
            {
                return;
            }

            // Broadcasts to everyone on the channel, whether or not they subscribed. The overload
            // below sends only to the given receivers.
            this.BroadcastNetCommand(new NetCommandGeneric<TCmd>(command, CommandDirection.Event, new object[] { args }, this.CommandFactory.NetCommandSerializer, this.commandFrameVersion, this.commandVersion));
        }

        /// <summary>
        /// Sends an event to the given receivers
        /// </summary>
        protected void SendEvent<TArgs>(TCmd command, IEnumerable<ClientInfo> receivers, TArgs args)
            where TArgs : EventArgs
        {
            if (this.Channel == null)
            {
                return;
            }

            this.MulticastNetCommand(receivers, new NetCommandGeneric<TCmd>(command, CommandDirection.Event, new object[] { args }, this.CommandFactory.NetCommandSerializer, this.commandFrameVersion, this.commandVersion));
        }

        void INetCommandServiceServerOverwrite.SetOnSendRegisteredEventAction(Func<object, IEnumerable<ClientInfo>, object, EventArgs, bool> action)
        {
            this.onSendRegisteredEventAction = action;
        }

        /// <summary>
        /// The command must cast to TCmd or this throws InvalidCastException. Unlike SendEvent, no
        /// frame or command version is passed.
        /// </summary>
        public INetCommandGeneric CreateNetCommandGeneric(object command, CommandDirection commandDirection, object[] parameters)
        {
            return new NetCommandGeneric<TCmd>((TCmd)command, commandDirection, parameters, this.CommandFactory.NetCommandSerializer);
        }

        /// <summary>
        /// If the override action is missing or returns false, the event goes to the snapshot of
        /// subscribers.
        /// </summary>
        protected virtual void OnSendRegisteredEvent<TArgs>(TCmd command, IEnumerable<ClientInfo> receivers, object sender, TArgs args)
            where TArgs : EventArgs
        {
            if (this.onSendRegisteredEventAction == null || !this.onSendRegisteredEventAction(command, receivers, sender, args))
            {
                this.SendEvent(command, receivers, args);
            }
        }

        /// <summary>
        /// Unsubscribes the leaving client from every registered event. Handlers whose last client
        /// this was detach from the service event before the base cleanup runs.
        /// </summary>
        protected override void OnClientDisconnected(ClientInfo clientInfo)
        {
            if (this.remEventHandlers != null)
            {
                foreach (var remEventHandler in this.remEventHandlers)
                {
                    remEventHandler.RemoveClient(clientInfo);
                }
            }

            base.OnClientDisconnected(clientInfo);
        }

        #region Method Execution

        /// <summary>
        /// Executes a request received
        /// </summary>
        protected override INetCommand OnRequestCommandReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            // Throws if ServiceInstance is null, for example when the service-instance constructor
            // received null.
            Guard.ThrowIfReferenceNull(nameof(this.ServiceInstance), this.ServiceInstance);

            // Check Access rights
            if (!Channel.ChannelInfo.CheckMethodAuthorized<TItf>(receivedCommand.Header.CommandName, client.ToIUserInfo(this.Channel.Client.IsAuthentificationRequired)))
            {
                // A denied call gets a security error response rather than an exception.
                return new ErrorResponseCommand<TCmd>(receivedCommand, 1, ErrorResponseCommand<TCmd>.CORE_E_SECURITY, $"Client {client.Id} is not allowed to execute {receivedCommand.Header.CommandName}", this.CommandFactory.NetCommandSerializer);
            }

            // generic command
            var commandHandler = new GenericCommandHandler<TItf>(this.ServiceInstance, receivedCommand as INetCommandGeneric);
            if (commandHandler.CanHandleCommand)
            {
                return commandHandler.Invoke();
            }

            DebugTrace.WriteLine(
                DebugTraceLevel.Error,
                "RaldeRen.NetCommands",
                NetCommandsTraceGroups.Transfer,
                "OnRequestCommandReceived: Cannot handle command. Command={0}",
                receivedCommand);

            // Unhandled requests reach the caller as an exception after being traced.
            throw new InvalidOperationException("Cannot handle command: " + receivedCommand.Header.CommandName);
        }

        /// <summary>
        /// Executes a function received
        /// </summary>
        protected override INetCommand OnFunctionReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            Guard.ThrowIfArgumentNull(nameof(receivedCommand), receivedCommand);

            // A function whose command matches a registered event is a subscribe or unsubscribe
            // request. Every other function goes to the base class.
            if (this.remEventHandlers == null || !this.remEventHandlers.Contains(receivedCommand.Header.Command))
            {
                // other function received
                return base.OnFunctionReceived(client, receivedCommand);
            }

            // generic command
            var commandHandler = (INetCommandGeneric)receivedCommand;
            try
            {
                // Parameter 0 is a bool: true subscribes the caller to the event and false
                // unsubscribes it.
                var activateEvent = commandHandler.GetTypedParameter<bool>(0);
                if (activateEvent)
                {
                    this.remEventHandlers[receivedCommand.Header.Command].AddClient(client);
                }
                else
                {
                    this.remEventHandlers[receivedCommand.Header.Command].RemoveClient(client);
                }

                return commandHandler.CreateVoidResponse();
            }
            catch (Exception x)
            {
                DebugTrace.WriteLine(
                    DebugTraceLevel.Exception,
                    "RaldeRen.NetCommands",
                    NetCommandsTraceGroups.Transfer,
                    "OnFunctionReceived: Add/Remove EventHandler Channel '{1}' (Server:'{0}': {2}",
                    typeof(TItf).Name,
                    this.Channel.ChannelUri,
                    x);

                // Any failure, such as a parameter that cannot be read as bool, becomes an error
                // response with the exception's HResult as code.
                return commandHandler.CreateErrorResponse(1, (uint)x.HResult, x.Message);
            }
        }



        /// <summary>
        /// Posts an event to a single event receiver
        /// </summary>
        /// <param name="eventName">The name of the event command</param>
        /// <param name="clientId">The id of the receiving client</param>
        /// <param name="args">The event arguments</param>
        /// <returns>Returns true when event receiver is registered otherwise false</returns>
        internal bool PostNetCommandEvent(string eventName, Guid clientId, EventArgs args)
        {
            // Returns false at the first failed check: unknown name, no handler or subscription
            // for that client, or the client not connected. It returns true only after the event
            // is posted. Enum.GetValues requires TCmd to be an enum type.
            if (this.commandsByName == null)
            {
                this.commandsByName = Enum.GetValues(typeof(TCmd)).Cast<TCmd>().ToDictionary(t => t.ToString(), t => t);
            }

            // 1. find command
            if (!this.commandsByName.TryGetValue(eventName, out var command))
            {
                return false;
            }

            // 2. check for registered eventhandler and client
            if (this.remEventHandlers == null || !this.remEventHandlers.Contains(command) || !this.remEventHandlers[command].ContainsClient(clientId))
            {
                return false;
            }

            // 3. check for client connected
            var recipient = this.Channel?.ChannelInfo?.Subscribers.SingleOrDefault(ci => ci.Id == clientId);
            if (recipient == null || recipient.ConnectionState != ConnectionState.Connected)
            {
                return false;
            }

            // 4. sent event to target
            this.PostNetCommand(recipient, new NetCommandGeneric<TCmd>(command, CommandDirection.Event, new object[] { args }, this.CommandFactory.NetCommandSerializer));

            return true;
        }

        #endregion Method Execution
    }
}
