using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;

using RaldeRen.Communication.Diagnostics;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Diagnostics;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Communication.TransportChannels.NamedPipes
{
    /// <summary>
    /// Named Pipe Server to write ChannelManager Backbone.
    /// </summary>
    public class ChannelManagerTransportNamedPipeEndpoint : ITransportChannelEndpoint
    {
        #region private fields
        private readonly string pipeName;
        private readonly ConcurrentDictionary<PipeStream, ClientCallbackEntry> connectedCallbacks = new ConcurrentDictionary<PipeStream, ClientCallbackEntry>();
        private readonly ChannelManagerTransportNetCommandSerializer serializer = new ChannelManagerTransportNetCommandSerializer();
        private readonly NetCommandFactory<ChannelManagerTransportCommands> commandFactory;
        private readonly List<PipeStream> serverPipes = new List<PipeStream>();
        /// <summary>
        /// Signal, that the server must Stop, because no further incoming requests can be handled.
        /// </summary>
        private bool stopped = false;
        #endregion

        #region CTOR
        public ChannelManagerTransportNamedPipeEndpoint()
            : this(Constants.DefaultPipeName)
        {
        }

        public ChannelManagerTransportNamedPipeEndpoint(String pipeName)
        {
            this.pipeName = pipeName;
            this.commandFactory = new NetCommandFactory<ChannelManagerTransportCommands>(serializer);
        }
        #endregion  

        #region ITransportChannelEndpoint Members

        public void Start()
        {
            this.stopped = false;
            NamedPipeServerStream serverStream = CreateNamedPipeServerStream(this.pipeName);
            lock(((ICollection)this.serverPipes).SyncRoot)
            {
                this.serverPipes.Add(serverStream);                
            }              
            serverStream.BeginWaitForConnection(OnClientConnected, serverStream);
            ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection, String.Format(CultureInfo.InvariantCulture, "NamedPipe server started listening"));
        }

        public void Stop()
        {
            lock(((ICollection)this.serverPipes).SyncRoot)
            {
                stopped = true;
                // Close the pipe - it is just a shortcut, to actually free the thread, which is waiting for the registered callout.                
                foreach(PipeStream pipe in serverPipes)
                {
                    pipe.Close();
                }
                serverPipes.Clear();
            }
        }

        #endregion // ITransportChannelEndpoint        

        #region NamedPipeServer

        private void OnClientConnected(IAsyncResult ar)
        {
            // lets register a new handler for client calls
            try
            {
                NamedPipeServerStream server = (NamedPipeServerStream)ar.AsyncState;
                server.EndWaitForConnection(ar);                
                // do not block
                OnProcessClientAsync(server).ConfigureAwait(false);
            }
            catch (IOException) // in between the stream was closed - Server OnStop                
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally // register new callout
            {
                lock (((ICollection)this.serverPipes).SyncRoot)
                {
                    if (!stopped)
                    {
                        NamedPipeServerStream serverStream = CreateNamedPipeServerStream(this.pipeName);
                        this.serverPipes.Add(serverStream);
                        serverStream.BeginWaitForConnection(OnClientConnected, serverStream);
                    }
                }
            }
        }

        private static NamedPipeServerStream CreateNamedPipeServerStream(string pipeName)
        {
            if (OperatingSystemExtensions.IsCrossPlatform(Environment.OSVersion))
            {
                // Mono supports that.
                return new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 0, 0);
            }
            else
            {                
                // On Vista and later, you can not communicate with a process in the background because the process is not interactive.
                // I'm not sure, granting the creator owner access provides access too.
                PipeSecurity pipeSa = new PipeSecurity();
                // meanwhile created user rights too
                pipeSa.AddAccessRule(new PipeAccessRule(WindowsIdentity.GetCurrent().User, PipeAccessRights.FullControl, AccessControlType.Allow));
                // grant permission to communicate with background services.
                pipeSa.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), PipeAccessRights.ReadWrite, AccessControlType.Allow));
#if NETFRAMEWORK
                return new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 0, 0, pipeSa);
#else
                return NamedPipeServerStreamAcl.Create(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 0, 0, pipeSa);
#endif
            }
        }
        #endregion // NamedPipeServer               


        #region ChannelManagerCallback 

        /// <summary>
        /// Sends an Event back to the client. The thread blocks until the event has been sent.
        /// If the thread should not block, start it in an own Task.
        /// </summary>
        /// <param name="clientStream"></param>
        /// <param name="eventCommand"></param>
        public void SendEvent(PipeStream clientStream, INetCommand eventCommand)
        {
            if (clientStream == null)
            {
                throw new ArgumentNullException("clientStream");
            }
            if (eventCommand == null)
            {
                throw new ArgumentNullException("eventCommand");
            }
            if (eventCommand.Header.CommandDirection != CommandDirection.Event)
            {
                throw new InvalidOperationException("CommandDirection != CommandDirection.Event");
            }

            try
            {
                NetCommandHelper.WriteNetCommand(eventCommand, clientStream);
            }

            catch (IOException) // File closed on Server Stop.
            {
                OnClientDisconnected(clientStream);
            }
            catch (ObjectDisposedException)
            {
                OnClientDisconnected(clientStream);
            }
            catch (InvalidOperationException)
            {
                OnClientDisconnected(clientStream);
            }
        }

        /// <summary>
        /// Registers a new Client.
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        private async Task OnProcessClientAsync(PipeStream client)
        {
            try
            {
                // Read incoming command from Pipe stream.
                OnClientConnected(client);
                while (client.IsConnected)
                {
                    // block until reading the next NetCommand.
                    INetCommand receivedCommand = await NetCommandHelper.ReadNetCommandAsync(commandFactory, client).ConfigureAwait(false);
                    // process Command. When OnCommandReceived returns, we will block again until the next command has been read.                    
                    OnCommandReceived(client, receivedCommand);
                }
            }
            catch (IOException) // server dispose environment - stop
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException) // client closed, but callback does not implement IChannelManagerCallback2 
            {
            }
#pragma warning disable 0168
            catch (Exception ex) // Invalid Command Serialization
            {
            }
#pragma warning restore 0168
            finally
            {
                OnClientDisconnected(client);
            }
        }

        #region Callback calls
        private void OnClientConnected(PipeStream client)
        {
            ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection, String.Format(CultureInfo.InvariantCulture, "Client connected: NamedPipe | HashCode={0}", client?.GetHashCode()));
        }

        private void OnClientDisconnected(PipeStream client)
        {
            if (client != null)
            {
                // Remove from callback list
                ClientCallbackEntry removed;
                if (connectedCallbacks.TryRemove(client, out removed))
                {
                    ChannelManagerHost.SingletonInstance.Disconnect(removed.ClientInfo.Id);
                }

                lock(((ICollection)this.serverPipes).SyncRoot)
                {
                    if (this.serverPipes.Remove(client))
                    {
                        ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection, String.Format(CultureInfo.InvariantCulture, "Client disconnected: NamedPipe | HashCode={0}", client.GetHashCode()));
                        client.Close();
                    }
                }
            }
        }

        #endregion // Callback Calls

        #region NetCommand

        /// <summary>
        /// Receives the command from the communication stream. Announce command to the ChannelManager, process it and send a result back to the client.
        /// </summary>
        private void OnCommandReceived(PipeStream client, INetCommand receivedCommand)
        {
            // The callback may stop the internal server thread. No further requests can be accepted.
            try
            {
                if (receivedCommand == null || receivedCommand.Header == null)
                {
                    OnClientDisconnected(client);
                    return;
                }

                if (receivedCommand.Header.CommandDirection == CommandDirection.Request)
                {
                    INetCommand response = OnRequestCommandReceived(client, receivedCommand);
                    // Request Id is important for asynchronous communication.
                    response.Header.RequestId = receivedCommand.Header.RequestId;
                    NetCommandHelper.WriteNetCommand(response, client);
                }
                else if (receivedCommand.Header.CommandDirection == CommandDirection.Response)
                {
                    // server doesn't receive responses
                    throw new InvalidOperationException("server cannot receive responses");
                }
                else if (receivedCommand.Header.CommandDirection == CommandDirection.Event)
                {
                    OnEventCommandReceived(client, receivedCommand);
                }
            }
            // IoException - Client disconnects the communication pipe.
#pragma warning disable 0168
            catch (IOException closedEx)
            {
                OnClientDisconnected(client);
            }
            catch (ObjectDisposedException)
            {
                OnClientDisconnected(client);
            }
            catch (InvalidOperationException)
            {
                OnClientDisconnected(client);
            }
#pragma warning restore 0168
        }

        protected virtual INetCommand OnRequestCommandReceived(PipeStream client, INetCommand requestCommand)
        {
            INetCommandGeneric commandGeneric = requestCommand as INetCommandGeneric;
            if (commandGeneric != null)
            {
                try
                {
                    NetCommandHeader<ChannelManagerTransportCommands> headerTyped = commandGeneric.Header as NetCommandHeader<ChannelManagerTransportCommands>;
                    if (headerTyped != null)
                    {
                        if (headerTyped.Command == ChannelManagerTransportCommands.Connect)
                        {
                            ClientInfoTransport info = commandGeneric.GetTypedParameter<ClientInfoTransport>(0);
                            // remove old entry with the same client id. Either, there is a compatible client with the same remoting address
                            // Or, the old client crashed so the new client takes the remote address.
                            ClientCallbackEntry removedEntry;
                            foreach (var pair in connectedCallbacks)
                            {
                                if (pair.Value.ClientInfo.Id == info.Id)
                                {
                                    if (connectedCallbacks.TryRemove(pair.Key, out removedEntry))
                                    {
                                        ChannelManagerHost.SingletonInstance.Disconnect(info.Id);
                                    }
                                }
                            }

                            ClientCallbackEntry entry = connectedCallbacks.GetOrAdd(client, c => new ClientCallbackEntry
                            {
                                Client = c,
                                ClientInfo = info,
                                EndPoint = this,
                                SupportedCommandVersion = headerTyped.CommandVersion
                            });
                            ChannelManagerHost.SingletonInstance.Connect(info, entry);
                            return new NetCommandGeneric<ChannelManagerTransportCommands>(headerTyped.Command, CommandDirection.Response, new object[0], commandGeneric.Serializer, CommandFrameVersion.V1, headerTyped.CommandVersion);
                        }
                        if (headerTyped.Command == ChannelManagerTransportCommands.Ping)
                        {
                            ClientCallbackEntry entry;
                            if (connectedCallbacks.TryGetValue(client, out entry))
                            {
                                //Pass once per Ping around to ChannelManagerCallback
                                ChannelManagerHost.SingletonInstance.Ping(entry.ClientInfo);
                            }
                            return commandGeneric.CreateVoidResponse();
                        }

                        // Checkif VMCommand is implemented and can be handled, all server commands where the pipe stream is not needed.
                        GenericCommandHandler<ChannelManager> channelManagerHandler = new GenericCommandHandler<ChannelManager>(ChannelManagerHost.SingletonInstance, commandGeneric);
                        if (channelManagerHandler.CanHandleCommand)
                        {                            
                            return channelManagerHandler.Invoke();
                        }
                    }                   
                }
                catch(Exception ex)
                {
                    return commandGeneric.CreateErrorResponse(0, 0, $"Error handling command. Message={ex.Message}");
                }
            }
            // unknown request command
            return requestCommand.CreateErrorResponse(0, 0, "Unknown Request");
        }

        protected virtual void OnEventCommandReceived(PipeStream client, INetCommand command)
        {
            INetCommandGeneric commandGeneric = command as INetCommandGeneric;
            if (commandGeneric != null)
            {
                try
                {
                    if (commandGeneric.Header is NetCommandHeader<ChannelManagerTransportCommands>)
                    {
                        // Checkif VMCommand is implemented and can be handled, all server commands where the pipe stream is not needed.
                        GenericCommandHandler<ChannelManager> channelManagerHandler = new GenericCommandHandler<ChannelManager>(ChannelManagerHost.SingletonInstance, commandGeneric);
                        if (channelManagerHandler.CanHandleCommand)
                        {
                            channelManagerHandler.Invoke();
                        }
                    }
                }
#pragma warning disable 0168
                catch (Exception invalidOperation)
                {
                    // ignore
                }
#pragma warning restore 0168
            }
        }
        #endregion // NetCommand
        #endregion // Callback Calls

        #region ClientCallbackEntry
        private class ClientCallbackEntry : IChannelManagerCallback
        {
            #region Properties

            public ClientInfoTransport ClientInfo { get; set; }

            public PipeStream Client { get; set; }

            public ChannelManagerTransportNamedPipeEndpoint EndPoint { get; set; }

            public CommandVersion SupportedCommandVersion { get; set; } = CommandVersion.V1;
            #endregion // Properties

            #region IChannelManagerCallback Members

            public void OnChannelRegistered(ChannelRegisteredEventArgsTransport e)
            {
                SendEvent(ChannelManagerTransportCommands.OnChannelRegistered, e);
            }

            public void OnChannelUnregistered(ChannelUnregisteredEventArgsTransport e)
            {
                SendEvent(ChannelManagerTransportCommands.OnChannelUnregistered, e);
            }

            public void OnClientJoined(ClientJoinedEventArgsTransport e)
            {
                SendEvent(ChannelManagerTransportCommands.OnClientJoined, e);
            }

            public void OnClientLeft(ClientLeftEventArgsTransport e)
            {
                SendEvent(ChannelManagerTransportCommands.OnClientLeft, e);
            }

            public void OnClientConnected(ClientConnectedEventArgsTransport e)
            {
                SendEvent(ChannelManagerTransportCommands.OnClientConnected, e);
            }

            public void OnClientDisconnected(ClientDisconnectedEventArgsTransport e)
            {
                SendEvent(ChannelManagerTransportCommands.OnClientDisconnected, e);
            }

            public void OnBytesPosted(Uri uri, Guid sender, SendOrPostBytesDataTransport data)
            {
                SendEvent(ChannelManagerTransportCommands.OnBytesPosted, uri, sender, data);
            }

            public void OnPing()
            {
                SendEvent(ChannelManagerTransportCommands.OnPing);
            }
            #endregion

            /// <summary>
            /// Creates a generic command(with command data) and sends it to the endpoint process. Asynchronous service method. Does not return a response.
            /// </summary>
            /// <param name="command"></param>
            /// <param name="parameter"></param>
            private void SendEvent(ChannelManagerTransportCommands command, params object[] parameter)
            {
                CommandFrameVersion commandVersion = CommandFrameVersion.V1;
                NetCommandGeneric<ChannelManagerTransportCommands> eventCommand = new NetCommandGeneric<ChannelManagerTransportCommands>(command, CommandDirection.Event, parameter, EndPoint.serializer, commandVersion, SupportedCommandVersion);
                EndPoint.SendEvent(Client, eventCommand);
            }
        }
        #endregion // EndPointCallback
    }
}
