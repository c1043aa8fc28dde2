using System;
using System.Collections.Generic;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Communication.TransportChannels;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.NetCommand
{
    /// <summary>
    /// Trace source of the NetCommand services.
    /// </summary>
    public class NetCommandsTraceSource : DebugTraceSource<NetCommandsTraceGroups>
    {
        internal const string Name = "RaldeRen.NetCommands";

        public static NetCommandsTraceSource Instance { get; } = new NetCommandsTraceSource();

        private NetCommandsTraceSource()
            : base(Name)
        {
        }
    }

    /// <summary>
    /// A NetCommand service end on one channel of a <see cref="ChannelClient"/>: it turns commands
    /// into channel bytes and back. Requests that are sent (SendNetCommand) are answered through
    /// <see cref="OnFunctionReceived"/> on the other end; posted commands arrive as request,
    /// response or event and go to the matching On...Received method.
    /// </summary>
    /// <typeparam name="T">The serializer that knows the service's types.</typeparam>
    /// <typeparam name="TCmd">The command enum of the service.</typeparam>
    public abstract class NetCommandClientBase<T, TCmd> : INetCommandClient, IAsyncNetCommandClient, IDisposable
        where T : NetCommandSerializer, new()
    {
        protected CommandFrameVersion commandFrameVersion = CommandFrameVersion.V1;
        protected CommandVersion commandVersion = CommandVersion.V1;

        private ChannelClient channelClient;

        protected NetCommandClientBase()
        {
            CommandFactory = new NetCommandFactory<TCmd>(new T());
        }

        #region properties and events

        public NetCommandFactory<TCmd> CommandFactory { get; }

        /// <summary>
        /// The channel this service end works on; null before Initialize and after Exit.
        /// </summary>
        public ChannelConnection Channel { get; private set; }

        public CommandFrameVersion CommandFrameVersion => commandFrameVersion;

        public CommandVersion CommandVersion => commandVersion;

        protected NetCommandsTraceSource TraceSource => NetCommandsTraceSource.Instance;

        /// <summary>
        /// Whether transfers of this service are traced and posted as traceable bytes.
        /// </summary>
        protected virtual bool Trace => true;

        /// <summary>
        /// The connection to the channel manager was lost.
        /// </summary>
        public event EventHandler<EventArgs> Disconnected;

        /// <summary>
        /// The connection to the channel manager is back.
        /// </summary>
        public event EventHandler<EventArgs> Reconnected;

        /// <summary>
        /// The server's channel was unregistered.
        /// </summary>
        public event EventHandler<EventArgs> ServerDisconnected;

        /// <summary>
        /// The server's channel is registered again and joined.
        /// </summary>
        public event EventHandler<EventArgs> ServerReconnected;

        /// <summary>
        /// A client left this service's channel.
        /// </summary>
        public event EventHandler<ClientDisconnectedEventArgs> ClientDisconnected;

        #endregion

        #region start and stop

        protected abstract ChannelConnection GetChannel(ChannelClient client);

        /// <summary>
        /// Opens the service's channel on the client and starts it (a server registers it, a client
        /// joins it).
        /// </summary>
        public void Initialize(ChannelClient client)
        {
            if (client == null)
            {
                throw new ArgumentNullException(nameof(client));
            }

            channelClient = client;
            var channel = GetChannel(client);
            Channel = channel;
            channel.BytesPostedEvent += OnChannelBytesPosted;
            channel.Connected += OnChannelConnected;
            channel.Disconnected += OnChannelDisconnected;
            channel.Registered += OnChannelRegistered;
            channel.Unregistered += OnChannelUnregistered;
            channel.ClientJoined += OnChannelClientJoined;
            channel.ClientLeft += OnChannelClientLeft;

            TraceSource.WriteLine(DebugTraceLevel.Verbose, NetCommandsTraceGroups.Start, "Start {0} on channel '{1}'", GetType().Name, channel.ChannelUri);
            OnStartChannel();
        }

        /// <summary>
        /// Stops the service and lets go of its channel.
        /// </summary>
        public void Exit()
        {
            var channel = Channel;
            if (channel == null)
            {
                return;
            }

            TraceSource.WriteLine(DebugTraceLevel.Verbose, NetCommandsTraceGroups.Stop, "Stop {0} on channel '{1}'", GetType().Name, channel.ChannelUri);
            try
            {
                if (channelClient != null && channelClient.IsConnected)
                {
                    OnStopChannel();
                    // A server's channel that unregisters when its owner leaves goes away here.
                    if (channel.IsJoined)
                    {
                        channel.Leave();
                    }
                }
            }
            finally
            {
                channel.BytesPostedEvent -= OnChannelBytesPosted;
                channel.Connected -= OnChannelConnected;
                channel.Disconnected -= OnChannelDisconnected;
                channel.Registered -= OnChannelRegistered;
                channel.Unregistered -= OnChannelUnregistered;
                channel.ClientJoined -= OnChannelClientJoined;
                channel.ClientLeft -= OnChannelClientLeft;
                Channel = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Exit();
            }
        }

        protected virtual void OnStartChannel()
        {
        }

        protected virtual void OnStopChannel()
        {
        }

        #endregion

        #region sending

        /// <summary>
        /// Sends the command to the recipient and returns its answer.
        /// </summary>
        public INetCommand SendNetCommand(ClientInfo recipient, INetCommand command)
        {
            var channel = GetChannelOrThrow();
            var response = channel.SendBytes(recipient, command.Serialize());
            TraceTransfer("SendNetCommand", recipient, command);
            return ReadCommand(response);
        }

        public IAsyncResult BeginSendNetCommand(ClientInfo recipient, INetCommand command, AsyncCallback callback, object state)
        {
            return GetChannelOrThrow().BeginSendBytes(recipient, command.Serialize(), callback, state);
        }

        public INetCommand EndSendNetCommand(IAsyncResult result)
        {
            return ReadCommand(GetChannelOrThrow().EndSendBytes(result));
        }

        public void PostNetCommand(ClientInfo recipient, INetCommand command)
        {
            GetChannelOrThrow().PostBytes(recipient, command.Serialize(), Trace);
            TraceTransfer("PostNetCommand", recipient, command);
        }

        /// <summary>
        /// Posts the command; with whenNotConnected false nothing is posted while the client is
        /// not connected to the channel manager.
        /// </summary>
        public void PostNetCommand(ClientInfo recipient, INetCommand command, bool whenNotConnected)
        {
            if (!whenNotConnected && channelClient?.IsConnected != true)
            {
                return;
            }
            PostNetCommand(recipient, command);
        }

        public void BroadcastNetCommand(INetCommand command)
        {
            GetChannelOrThrow().BroadcastBytes(command.Serialize(), Trace);
            TraceTransfer("BroadcastNetCommand", null, command);
        }

        public void MulticastNetCommand(IEnumerable<ClientInfo> receivers, INetCommand command)
        {
            GetChannelOrThrow().MulticastBytes(receivers, command.Serialize(), Trace);
            TraceTransfer("MulticastNetCommand", null, command);
        }

        private INetCommand ReadCommand(byte[] data)
        {
            return data == null || data.Length == 0 ? null : NetCommandHelper.ReadNetCommand(CommandFactory, data);
        }

        private ChannelConnection GetChannelOrThrow()
        {
            return Channel ?? throw new InvalidOperationException($"{GetType().Name} is not initialized");
        }

        private void TraceTransfer(string what, ClientInfo recipient, INetCommand command)
        {
            if (Trace)
            {
                TraceSource.WriteLine(DebugTraceLevel.Verbose, NetCommandsTraceGroups.Transfer, "{0}: Recipient={1}, Command={2}", what, recipient, command);
            }
        }

        #endregion

        #region receiving

        /// <summary>
        /// Answers a request that was sent to this end; the default runs it as
        /// <see cref="OnRequestCommandReceived"/>.
        /// </summary>
        protected virtual INetCommand OnFunctionReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            return OnRequestCommandReceived(client, receivedCommand);
        }

        /// <summary>
        /// Executes a request; an end that serves no requests answers with an error.
        /// </summary>
        protected virtual INetCommand OnRequestCommandReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            return receivedCommand.CreateErrorResponse(0, 0, "Unknown Request: " + receivedCommand.Header.CommandName);
        }

        /// <summary>
        /// A request that was posted: it is executed and its answer is posted back with the
        /// request's id.
        /// </summary>
        protected virtual void OnAsyncRequestCommandReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            INetCommand response;
            try
            {
                response = OnFunctionReceived(client, receivedCommand);
            }
            catch (Exception e)
            {
                response = receivedCommand.CreateErrorResponse(0, (uint)e.HResult, e.Message);
            }
            if (response?.Header == null)
            {
                return;
            }
            response.Header.RequestId = receivedCommand.Header.RequestId;
            PostNetCommand(client, response);
        }

        protected virtual void OnResponseCommandReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            TraceSource.WriteLine(DebugTraceLevel.Error, NetCommandsTraceGroups.Transfer, "Unhandled response: Client={0}, Command={1}", client, receivedCommand);
        }

        protected virtual void OnEventCommandReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            TraceSource.WriteLine(DebugTraceLevel.Error, NetCommandsTraceGroups.Transfer, "Unhandled event: Client={0}, Command={1}", client, receivedCommand);
        }

        private void OnChannelBytesPosted(object sender, ChannelBytesPostedEventArgs e)
        {
            NetCommandBase<TCmd> command;
            try
            {
                command = ReadCommand(e.Data) as NetCommandBase<TCmd>;
            }
            catch (Exception x)
            {
                TraceSource.WriteLine(DebugTraceLevel.Exception, NetCommandsTraceGroups.Transfer, "Reading posted command failed: {0}", x);
                return;
            }
            if (command?.Header == null)
            {
                TraceSource.WriteLine(DebugTraceLevel.Error, NetCommandsTraceGroups.Transfer, "Posted bytes of client {0} are no command of this service", e.Client);
                return;
            }

            try
            {
                switch (command.Header.CommandDirection)
                {
                    case CommandDirection.Request:
                        OnAsyncRequestCommandReceived(e.Client, command);
                        break;
                    case CommandDirection.Response:
                        OnResponseCommandReceived(e.Client, command);
                        break;
                    case CommandDirection.Event:
                        OnEventCommandReceived(e.Client, command);
                        break;
                }
            }
            catch (Exception x)
            {
                TraceSource.WriteLine(DebugTraceLevel.Exception, NetCommandsTraceGroups.Transfer, "Handling {0} failed: {1}", command, x);
            }
        }

        #endregion

        #region connection changes

        protected virtual void OnDisconnected()
        {
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnReconnected()
        {
            Reconnected?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnServerDisconnected()
        {
            ServerDisconnected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The server's channel is back: it is joined again before others hear of it.
        /// </summary>
        protected virtual void OnServerReconnected()
        {
            var channel = Channel;
            if (channel != null && !channel.IsJoined)
            {
                channel.Join();
            }
            ServerReconnected?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnClientConnected(ClientInfo clientInfo)
        {
        }

        protected virtual void OnClientDisconnected(ClientInfo clientInfo)
        {
            ClientDisconnected?.Invoke(this, new ClientDisconnectedEventArgs { Client = clientInfo });
        }

        private bool IsOwnChannel(ChannelConnection channel) => channel?.ChannelInfo?.Owner?.Id == channelClient?.ClientInfo.Id;

        private void OnChannelConnected(object sender, TransportConnectionStateChangedEventArgs e)
        {
            if (!e.IsInitialConnect)
            {
                OnReconnected();
            }
        }

        private void OnChannelDisconnected(object sender, TransportConnectionStateChangedEventArgs e)
        {
            OnDisconnected();
        }

        private void OnChannelRegistered(object sender, EventArgs e)
        {
            if (!IsOwnChannel(Channel))
            {
                OnServerReconnected();
            }
        }

        private void OnChannelUnregistered(object sender, EventArgs e)
        {
            OnServerDisconnected();
        }

        private void OnChannelClientJoined(object sender, ClientJoinedEventArgs e)
        {
            if (e.Client != null && e.Client.Id != channelClient?.ClientInfo.Id)
            {
                OnClientConnected(e.Client);
            }
        }

        private void OnChannelClientLeft(object sender, ClientLeftEventArgs e)
        {
            if (e.Client != null && e.Client.Id != channelClient?.ClientInfo.Id)
            {
                OnClientDisconnected(e.Client);
            }
        }

        #endregion
    }
}
