/*
 * Serves the channel manager over in-process streams. Start creates a listening server stream, and
 * each accepted connection arms a fresh listener while its own read loop decodes commands.
 * Requests are answered on the same stream: Connect and Ping are handled here, and other requests
 * and events go to a generic handler over the host singleton. Connected clients are kept in a
 * concurrent map from stream to callback entry, and that entry's methods push host events back
 * through SendEvent. The serverStreams list and the stopped flag share one lock; the list holds
 * every listening or connected stream, so Stop can close them all and each stream's cleanup runs
 * once.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

using RaldeRen.Communication.Diagnostics;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;

using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.TransportChannels.Local
{
    /// <summary>
    /// OnRequestCommandReceived and OnEventCommandReceived are virtual, so a derived endpoint can
    /// replace how commands are dispatched.
    /// </summary>
    public class ChannelManagerTransportLocalEndpoint : ITransportChannelEndpoint
    {
        #region Fields

        /// <summary>
        /// Stop sets this and OnClientConnected reads it, both under the serverStreams lock, so
        /// once it is true no new listener is created after an accept completes.
        /// </summary>
        private bool stopped = false;

        private readonly NetCommandFactory<ChannelManagerTransportCommands> commandFactory;
        /// <summary>
        /// Maps each stream that sent Connect to the entry registered with the host. Removing an
        /// entry is what triggers a host Disconnect, and TryRemove succeeds once, so each entry is
        /// disconnected at most once.
        /// </summary>
        private readonly ConcurrentDictionary<LocalStream, ClientCallbackEntry> connectedCallbacks = new ConcurrentDictionary<LocalStream, ClientCallbackEntry>();
        /// <summary>
        /// Used both by the command factory that decodes incoming commands and by
        /// ClientCallbackEntry when it builds outgoing events.
        /// </summary>
        private readonly ChannelManagerTransportNetCommandSerializer serializer = new ChannelManagerTransportNetCommandSerializer();
        /// <summary>
        /// A stream stays in this list after its client is accepted, which lets
        /// OnClientDisconnected recognise the stream, trace it and close it.
        /// </summary>
        private readonly List<LocalStream> serverStreams = new List<LocalStream>();

        #endregion

        #region Constructors

        public ChannelManagerTransportLocalEndpoint()
        {
            this.commandFactory = new NetCommandFactory<ChannelManagerTransportCommands>(this.serializer);
        }

        #endregion

        #region ITransportChannelEndpoint Members

        /// <summary>
        /// Only one listener is created here; OnClientConnected replaces it each time a client is
        /// accepted.
        /// </summary>
        public void Start()
        {
            LocalServerStream newServerStream = new LocalServerStream();

            this.serverStreams.Add(newServerStream);
            newServerStream.BeginWaitForConnection(this.OnClientConnected, newServerStream);

            ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection, String.Format(CultureInfo.InvariantCulture, "Local server started listening"));
        }

        public void Stop()
        {
            // Setting stopped and closing the streams inside the same lock as the re-arm in
            // OnClientConnected means a listener from a concurrent accept is either closed here or
            // never created.
            lock (((ICollection)this.serverStreams).SyncRoot)
            {
                this.stopped = true;

                foreach (LocalStream item in this.serverStreams)
                {
                    item.Close();
                }

                this.serverStreams.Clear();
            }
        }

        #endregion

        #region Privates Methods

        /// <summary>
        /// Accept callback: it ends the wait, starts the client loop without awaiting it so the
        /// callback returns at once, and in finally arms a new listener unless the endpoint has
        /// stopped.
        /// </summary>
        private void OnClientConnected(IAsyncResult ar)
        {
            try
            {
                LocalServerStream serverStream = (LocalServerStream)ar.AsyncState;
                // If this throws IOException or ObjectDisposedException, the exception is
                // swallowed and the finally block still decides whether to listen again.
                serverStream.EndWaitForConnection(ar);

                // The returned task is not awaited; the read loop runs on its own and catches its
                // own exceptions.
                this.OnProcessClientAsync(serverStream).ConfigureAwait(false);
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                lock (((ICollection)this.serverStreams).SyncRoot)
                {
                    if (!this.stopped)
                    {
                        LocalServerStream newServerStream = new LocalServerStream();
                        this.serverStreams.Add(newServerStream);
                        newServerStream.BeginWaitForConnection(this.OnClientConnected, newServerStream);
                    }
                }
            }
        }

        /// <summary>
        /// Pushes a server-initiated event to one client. A failed write is treated as a lost
        /// connection: it runs the same cleanup as a read failure, and the error does not reach the
        /// host caller.
        /// </summary>
        internal void SendEvent(LocalStream clientStream, INetCommand eventCommand)
        {
            if (clientStream == null)
            {
                throw new ArgumentNullException(nameof(clientStream));
            }
            if (eventCommand == null)
            {
                throw new ArgumentNullException(nameof(eventCommand));
            }

            // Only event frames may be pushed unsolicited; responses go out through
            // OnCommandReceived.
            if (eventCommand.Header.CommandDirection != CommandDirection.Event)
            {
                throw new InvalidOperationException("CommandDirection != CommandDirection.Event");
            }

            try
            {
                NetCommandHelper.WriteNetCommand(eventCommand, clientStream);
            }
            catch (IOException)
            {
                this.OnClientDisconnected(clientStream);
            }
            catch (ObjectDisposedException)
            {
                this.OnClientDisconnected(clientStream);
            }
            catch (InvalidOperationException)
            {
                this.OnClientDisconnected(clientStream);
            }
        }

        /// <summary>
        /// Read loop for one accepted stream: it reads a command, dispatches it, and repeats while
        /// the stream has a write queue. Any exception ends the loop silently, and finally runs the
        /// disconnect cleanup.
        /// </summary>
        private async Task OnProcessClientAsync(LocalStream client)
        {
            try
            {
                this.OnClientConnected(client);

                while (client.IsConnected)
                {
                    INetCommand requestCommand = await NetCommandHelper.ReadNetCommandAsync(this.commandFactory, client).ConfigureAwait(false);

                    // A null command is taken as end of stream. Cleanup runs again in finally,
                    // where both removals fail, so the second call does nothing.
                    if (requestCommand == null)
                    {
                        this.OnClientDisconnected(client);
                        return;
                    }

                    this.OnCommandReceived(client, requestCommand);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            catch
            {
            }
            finally
            {
                this.OnClientDisconnected(client);
            }
        }

        /// <summary>
        /// Only traces the accepted connection; the stream is added to connectedCallbacks when it
        /// sends Connect.
        /// </summary>
        private void OnClientConnected(LocalStream client)
        {
            ChannelManagerTraceSource traceSource = ChannelManager.TraceSource;
            DebugTraceLevel level = DebugTraceLevel.Informational;
            ChannelManagerTraceGroups traceGroup = ChannelManagerTraceGroups.Connection;
            CultureInfo culture = CultureInfo.InvariantCulture;
            string message = String.Format(culture, "Client connected: Local | HashCode={0}", client?.GetHashCode());

            traceSource.WriteLine(level, traceGroup, message);
        }

        /// <summary>
        /// Cleanup for one stream: it removes the stream's callback entry and disconnects that
        /// client id from the host, then removes, traces and closes the stream. Each step runs only
        /// when its removal succeeds, so later calls from the loop, SendEvent or OnCommandReceived
        /// do nothing.
        /// </summary>
        private void OnClientDisconnected(LocalStream client)
        {
            if (client != null)
            {
                ClientCallbackEntry callbackEntry = null;
                if (this.connectedCallbacks.TryRemove(client, out callbackEntry))
                {
                    ChannelManagerHost.SingletonInstance.Disconnect(callbackEntry.ClientInfo.Id);
                }

                lock (((ICollection)this.serverStreams).SyncRoot)
                {
                    if (this.serverStreams.Remove(client))
                    {
                        ChannelManager.TraceSource.WriteLine(
                            DebugTraceLevel.Informational,
                            ChannelManagerTraceGroups.Connection,
                            String.Format(CultureInfo.InvariantCulture, "Client disconnected: Local | HashCode={0}", client.GetHashCode())
                        );
                        client.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches by direction. A request gets a response on the same stream, and an event goes
        /// to the host without a reply. A response sent by the client throws
        /// InvalidOperationException, which the handler below turns into a disconnect.
        /// </summary>
        private void OnCommandReceived(LocalStream client, INetCommand receivedCommand)
        {
            try
            {
                if (receivedCommand == null || receivedCommand.Header == null)
                {
                    this.OnClientDisconnected(client);
                    return;
                }

                if (receivedCommand.Header.CommandDirection == CommandDirection.Request)
                {
                    INetCommand responseCommand = this.OnRequestCommandReceived(client, receivedCommand);
                    // Copying the request id lets the client match this response to its pending
                    // request.
                    responseCommand.Header.RequestId = receivedCommand.Header.RequestId;

                    NetCommandHelper.WriteNetCommand(responseCommand, client);
                }
                else if (receivedCommand.Header.CommandDirection == CommandDirection.Response)
                {
#pragma warning disable 162
                    throw new InvalidOperationException("server cannot receive responses");
#pragma warning restore 162
                }
                else if (receivedCommand.Header.CommandDirection == CommandDirection.Event)
                {
                    this.OnEventCommandReceived(client, receivedCommand);
                }
            }
            catch (IOException)
            {
                this.OnClientDisconnected(client);
            }
            catch (ObjectDisposedException)
            {
                this.OnClientDisconnected(client);
            }
            catch (InvalidOperationException)
            {
                this.OnClientDisconnected(client);
            }
        }

        /// <summary>
        /// Builds the response to a request. Connect and Ping are handled here because they use the
        /// stream-to-client map; other commands are invoked on the host through the generic
        /// handler. An exception becomes an error response carrying its message. Non-generic
        /// commands and commands no handler accepts get an Unknown Request error.
        /// </summary>
        internal virtual INetCommand OnRequestCommandReceived(LocalStream client, INetCommand requestCommand)
        {
            if (requestCommand is INetCommandGeneric genericNetCommand)
            {
                try
                {
                    if (genericNetCommand.Header is NetCommandHeader<ChannelManagerTransportCommands> header)
                    {
                        if (header.Command == ChannelManagerTransportCommands.Connect)
                        {
                            ClientInfoTransport clientInfo = genericNetCommand.GetTypedParameter<ClientInfoTransport>(0);

                            // in case the client is already connected
                            foreach (KeyValuePair<LocalStream, ClientCallbackEntry> item in this.connectedCallbacks)
                            {
                                // If another stream is already mapped to this client id, its entry
                                // is removed and disconnected from the host first, so a
                                // reconnecting client replaces its old entry instead of being
                                // registered twice.
                                if (item.Value.ClientInfo.Id == clientInfo.Id)
                                {
                                    ClientCallbackEntry entry;
                                    // TryRemove succeeds for only one caller, so a race with that
                                    // stream's own cleanup still produces a single host
                                    // Disconnect.
                                    if (this.connectedCallbacks.TryRemove(item.Key, out entry))
                                    {
                                        ChannelManagerHost.SingletonInstance.Disconnect(clientInfo.Id);
                                    }
                                }
                            }

                            // Creates the entry for this stream unless one is still mapped to it.
                            // The entry stores the header's command version, so events sent later
                            // use the version this client spoke.
                            ClientCallbackEntry callbackEntry = this.connectedCallbacks.GetOrAdd(client, (LocalStream c) =>
                            {
                                return new ClientCallbackEntry()
                                {
                                    Client = c,
                                    ClientInfo = clientInfo,
                                    EndPoint = this,
                                    SupportedCommandVersion = (CommandVersion)header.CommandVersion
                                };
                            });

                            ChannelManagerHost.SingletonInstance.Connect(clientInfo, callbackEntry);

                            // An empty response that echoes the client's command version
                            // acknowledges the connection.
                            return new NetCommandGeneric<ChannelManagerTransportCommands>(header.Command, CommandDirection.Response, new object[0], genericNetCommand.Serializer, CommandFrameVersion.V1, header.CommandVersion);
                        }
                        else if (header.Command == ChannelManagerTransportCommands.Ping)
                        {
                            // A Ping from a stream that never sent Connect still gets a void
                            // response but is not reported to the host.
                            if (this.connectedCallbacks.TryGetValue(client, out ClientCallbackEntry clientCallback))
                            {
                                ChannelManagerHost.SingletonInstance.Ping(clientCallback.ClientInfo);
                            }
                            return genericNetCommand.CreateVoidResponse();
                        }
                        else
                        {
                            GenericCommandHandler<ChannelManager> handler = new GenericCommandHandler<ChannelManager>(ChannelManagerHost.SingletonInstance, genericNetCommand);
                            if (handler.CanHandleCommand)
                            {
                                return handler.Invoke();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Both error codes are zero, so only the message tells failures apart.
                    return genericNetCommand.CreateErrorResponse(0, 0, String.Format("Error handling command. Message={0}", e.Message));
                }
            }
            return requestCommand.CreateErrorResponse(0, 0, "Unknown Request");
        }

        /// <summary>
        /// Events expect no reply, so handler failures are swallowed and the connection stays open.
        /// </summary>
        internal virtual void OnEventCommandReceived(LocalStream client, INetCommand command)
        {
            if (command is INetCommandGeneric genericNetCommand)
            {
                try
                {
                    if (genericNetCommand.Header is NetCommandHeader<ChannelManagerTransportCommands>)
                    {
                        GenericCommandHandler<ChannelManager> handler = new GenericCommandHandler<ChannelManager>(ChannelManagerHost.SingletonInstance, genericNetCommand);
                        if (handler.CanHandleCommand)
                        {
                            handler.Invoke();
                        }
                    }
                }
                catch
                {
                }
            }

        }

        #endregion


        /// <summary>
        /// Host-side callback for one connected client. Each notification becomes an event frame
        /// written to the client's stream through the owning endpoint, so a failed write
        /// disconnects that client.
        /// </summary>
        private class ClientCallbackEntry : IChannelManagerCallback
        {

            #region  IChannelManagerCallback Members

#pragma warning disable 1591
            public ClientInfoTransport ClientInfo { get; set; }
            public LocalStream Client { get; set; }
            public ChannelManagerTransportLocalEndpoint EndPoint { get; set; }

            /// <summary>
            /// Stays V1 unless Connect records the version from the client's request header.
            /// </summary>
            public CommandVersion SupportedCommandVersion { get; set; } = CommandVersion.V1;

            public void OnChannelRegistered(ChannelRegisteredEventArgsTransport e)
            {
                this.SendEvent(ChannelManagerTransportCommands.OnChannelRegistered, new object[] { e });
            }

            public void OnChannelUnregistered(ChannelUnregisteredEventArgsTransport e)
            {
                this.SendEvent(ChannelManagerTransportCommands.OnChannelUnregistered, new object[] { e });
            }

            public void OnClientJoined(ClientJoinedEventArgsTransport e)
            {
                this.SendEvent(ChannelManagerTransportCommands.OnClientJoined, new object[] { e });
            }

            public void OnClientLeft(ClientLeftEventArgsTransport e)
            {
                this.SendEvent(ChannelManagerTransportCommands.OnClientLeft, new object[] { e });
            }

            public void OnClientConnected(ClientConnectedEventArgsTransport e)
            {
                this.SendEvent(ChannelManagerTransportCommands.OnClientConnected, new object[] { e });
            }

            public void OnClientDisconnected(ClientDisconnectedEventArgsTransport e)
            {
                this.SendEvent(ChannelManagerTransportCommands.OnClientDisconnected, new object[] { e });
            }

            /// <summary>
            /// Unlike the other notifications, this sends three parameters in this order: uri,
            /// sender, data.
            /// </summary>
            public void OnBytesPosted(Uri uri, Guid sender, SendOrPostBytesDataTransport data)
            {
                this.SendEvent(ChannelManagerTransportCommands.OnBytesPosted, new object[] { uri, sender, data });
            }

            public void OnPing()
            {
                this.SendEvent(ChannelManagerTransportCommands.OnPing, Array.Empty<object>());
            }

            /// <summary>
            /// The frame version is always V1, while the command version follows what the client
            /// announced.
            /// </summary>
            private void SendEvent(ChannelManagerTransportCommands command, params object[] parameter)
            {
                CommandFrameVersion version = CommandFrameVersion.V1;
                NetCommandGeneric<ChannelManagerTransportCommands> netCommand = new NetCommandGeneric<ChannelManagerTransportCommands>(command, CommandDirection.Event, parameter, this.EndPoint.serializer, version, this.SupportedCommandVersion);

                this.EndPoint.SendEvent(this.Client, netCommand);
            }

#pragma warning restore

            #endregion

        }

    }
}
