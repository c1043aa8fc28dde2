/*
 * Adds remote streams to the async service server. A registered function that returns a stream
 * sends the client a RemStreamInfo descriptor instead, while the stream is kept in pendingStreams
 * under the caller's id and a new stream id. The client's later read, seek and close requests are
 * answered from there. A registered function that takes streams gets proxies built from the
 * client's RemStreamInfo arguments. Those proxies call back to the client through StreamReadAsync,
 * StreamSeekAsync and StreamCloseAsync. Dynamic streams also get a change relay that clients
 * subscribe to with the StreamChanged function. The relay is dropped on close, on last unsubscribe
 * or on disconnect.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.NetCommand
{

    public class StreamNetCommandServiceServer<T, TItf, TCmd> : AsyncNetCommandServiceServer<T, TItf, TCmd>, IStreamNetCommandService
        where T : StreamNetCommandSerializer, new()
    {
        /// <summary>
        /// Streams handed to clients, keyed by client id and stream id. TryHandleAsyncRequest
        /// answers requests made on them.
        /// </summary>
        private readonly PendingStreamDictionary<TCmd> pendingStreams;
        /// <summary>
        /// A null value marks a function that returns a stream. A non-null value holds the proxy
        /// factory for a function that takes streams. It is filled by the Register methods.
        /// </summary>
        private readonly Dictionary<TCmd, StreamCommandHandler> streamCommandHandlers = new Dictionary<TCmd, StreamCommandHandler>();

        /// <summary>
        /// One relay per dynamic stream id. A concurrent dictionary is used because request
        /// handlers and disconnects both change it.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, RemEventHandler<StreamChangedEventArgs>> streamChangedEventHandlers = new ConcurrentDictionary<Guid, RemEventHandler<StreamChangedEventArgs>>();

        internal class StreamCommandHandler
        {
            public StreamCommandHandler(Func<RemStreamInfo, IStreamNetCommandService, ClientInfo, IStreamBase> createStreamProxyFunc)
            {
                this.CreateStreamProxyFunc = createStreamProxyFunc;
            }


            public Func<RemStreamInfo, IStreamNetCommandService, ClientInfo, IStreamBase> CreateStreamProxyFunc { get;}
        }

        public StreamNetCommandServiceServer(TItf serviceInstance) : base(serviceInstance)
        {
            // V2 is set before pendingStreams is created so that the dictionary receives the same
            // command version as this server.
            this.commandVersion = CommandVersion.V2;
            this.pendingStreams = new PendingStreamDictionary<TCmd>(this.commandFrameVersion, this.commandVersion);
        }

        Task<TS[]> IStreamNetCommandService.StreamReadAsync<TS>(ClientInfo recipient, Guid id, int count)
        {
            // The stream lives on the client, so this sends ReadAsync with the stream id and count
            // to that client and returns the items it sends back as TS[].
            return this.SendTask<TS[]>(recipient, StreamCommandEnumValues<TCmd>.ReadAsync, id, count);
        }

        Task<long> IStreamNetCommandService.StreamSeekAsync(ClientInfo recipient, Guid id, long offset, SeekOrigin origin)
        {
            return this.SendTask<long>(recipient, StreamCommandEnumValues<TCmd>.SeekAsync, id, offset, origin);
        }

        Task IStreamNetCommandService.StreamCloseAsync(ClientInfo recipient, Guid id)
        {
            return this.SendTask(recipient, StreamCommandEnumValues<TCmd>.CloseAsync, id);
        }

        protected override void OnClientDisconnected(ClientInfo clientInfo)
        {
            // The leaving client stops listening as an unsubscribe would; a change relay goes with
            // its last listener, or with the stream it was kept for if that is the client's own.
            foreach (var relay in this.streamChangedEventHandlers)
            {
                // The listening state is read before RemoveClient, because afterwards the client
                // is gone from the relay.
                var listened = relay.Value.ContainsClient(clientInfo.Id);
                relay.Value.RemoveClient(clientInfo);
                // Example: client A owns stream S and client B listens to S. When A leaves, the
                // relay for S is dropped because A's own stream matches, even though B still
                // listens. When B leaves instead, it is dropped only if B was its last listener.
                if ((listened && !relay.Value.HasClient) || this.pendingStreams.ContainsKey(Tuple.Create(clientInfo.Id, relay.Key)))
                {
                    this.streamChangedEventHandlers.TryRemove(relay.Key, out _);
                }
            }

            // Runs after the loop, which still needs the client's entries in pendingStreams to
            // recognise its own streams.
            this.pendingStreams.ClosePendigClientStreams(clientInfo);
            base.OnClientDisconnected(clientInfo);
        }
                
        /// <summary>
        /// Sends a request with no result. AsyncNetCommandAction tracks the reply under a fresh
        /// request id and AsyncOperationTimeout.
        /// </summary>
        protected Task SendTask(ClientInfo recipient, TCmd command, params object[] parameters)
        {
            // creates a call command from parameters and send it to recipient
            return
                this.PostAsyncRequest(
                    recipient,
                    new AsyncNetCommandAction<TCmd>(this.GetNextRequestId(), command, this.AsyncOperationTimeout),
                    new NetCommandGeneric<TCmd>(
                        command,
                        CommandDirection.Request,
                        parameters,
                        this.CommandFactory.NetCommandSerializer,
                        this.commandFrameVersion,
                        this.commandVersion))
                    .AsTask();
        }

        #region Async
        /// <summary>
        /// Starts at 1, so the first id handed out is 2. After int.MaxValue, Interlocked.Increment
        /// wraps to int.MinValue, and the cast to uint turns that into 2147483648, so ids keep
        /// rising in uint range.
        /// </summary>
        private volatile int requestId = 1;

        /// <summary>
        /// Creates the next Request identifier.
        /// </summary>
        /// <returns>System.UInt32.</returns>
        public uint GetNextRequestId()
        {
            return (uint)Interlocked.Increment(ref this.requestId);
        }

        /// <summary>
        /// Gets or sets the asynchronous operation timeout.
        /// </summary>
        /// <value>The asynchronous operation timeout.</value>
        public int AsyncOperationTimeout { get; set; }

        /// <summary>
        /// Like the untyped SendTask, but AsyncNetCommandOperation produces a result of type TRes.
        /// </summary>
        protected Task<TRes> SendTask<TRes>(ClientInfo recipient, TCmd command, params object[] parameters)
        {
            // creates a call command from parameters and send it to recipient
            return
            this.PostAsyncRequest(
                recipient,
                new AsyncNetCommandOperation<TCmd, TRes>(this.GetNextRequestId(), command, this.AsyncOperationTimeout),
                new NetCommandGeneric<TCmd>(
                    command,
                    CommandDirection.Request,
                    parameters,
                    this.CommandFactory.NetCommandSerializer,
                    this.commandFrameVersion,
                    this.commandVersion))
                    .AsTask();
        }
        #endregion Async

        /// <summary>
        /// The null value marks this command as returning a stream. Registering a command twice
        /// throws ArgumentException from Dictionary.Add.
        /// </summary>
        protected void RegisterStreamResultFunction(TCmd command)
        {
            this.streamCommandHandlers.Add(command, null);
        }

        /// <summary>
        /// The factory turns each RemStreamInfo argument of this command into a readable stream
        /// proxy.
        /// </summary>
        protected void RegisterStreamParameterFunction<TStreamData>(TCmd command, Func<RemStreamInfo, IStreamNetCommandService, ClientInfo, IReadOnlyStream<TStreamData>> registeredStreamCommandHandler)
        {
            this.streamCommandHandlers.Add(command, new StreamCommandHandler(registeredStreamCommandHandler));
        }

        /// <summary>
        /// Calls an asynchronous command action.
        /// </summary>
        /// <param name="receivedCommand">The command to execute</param>
        protected override void OnAsyncRequestCommandReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            var baseReceivedCommand = receivedCommand;
            this.HandleCancellationTokenParameters(receivedCommand);

            // Read, seek and close requests on streams already handed out are answered by
            // pendingStreams before any function lookup.
            if (this.pendingStreams.TryHandleAsyncRequest(this, client, receivedCommand))
            {
                // A closed stream's change relay goes with it unless a client still listens; then
                // that client's unsubscribe (which follows its close) or its leaving takes it.
                if (receivedCommand.Header.Command.Equals(StreamCommandEnumValues<TCmd>.CloseAsync))
                {
                    // Parameter 0 of CloseAsync is the stream id.
                    var closedId = ((INetCommandGeneric)receivedCommand).GetTypedParameter<Guid>(0);
                    if (this.streamChangedEventHandlers.TryGetValue(closedId, out var relay) && !relay.HasClient)
                    {
                        this.streamChangedEventHandlers.TryRemove(closedId, out _);
                    }
                }

                return;
            }

            // Commands not registered here, or ones the handler below cannot handle, fall through
            // to the base class at the end.
            if (this.streamCommandHandlers.ContainsKey(receivedCommand.Header.Command))
            {
                // An unauthorized call returns without running the function.
                if (!this.CheckAsyncNetCommandAuthorized(client, baseReceivedCommand))
                {
                    return;
                }

                StreamCommandHandler registeredStreamCommandHandler = this.streamCommandHandlers[receivedCommand.Header.Command];
                if (registeredStreamCommandHandler == null)
                {
                    AsyncOperationCommandHandler<TItf> streamResultCommandHandler =
                        new AsyncOperationCommandHandler<TItf>(
                            this,
                            this.ServiceInstance,
                            (INetCommandGeneric)receivedCommand,
                            this.commandFrameVersion,
                            this.commandVersion,
                            null);
                    if (streamResultCommandHandler.CanHandleCommand)
                    {
                        // The stream id is created once per call and becomes both the key in
                        // pendingStreams and the Id the client receives.
                        var keyTuple = new Tuple<Guid, Guid>(client.Id, Guid.NewGuid());
                        streamResultCommandHandler.InvokeTaskWithResult(
                            client,
                            null,
                            (object stream) =>
                            {
                                // A result that is not an IStreamBase is returned to the client as
                                // null.
                                var eventArgs = stream as IStreamBase;
                                if (eventArgs == null)
                                {
                                    return null;
                                }

                                var streamId = keyTuple.Item2;
                                // The stream's item type is unknown here, so reflection checks
                                // whether it implements IDynamicReadOnlyStream<> for any type
                                // argument.
                                if (stream.GetType().GetInterfaces().Any(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IDynamicReadOnlyStream<>)))
                                {
                                    // TryAdd keeps the first relay if the id already exists; the
                                    // relay hooks the stream's event only once a client
                                    // subscribes. It is dropped when the stream is closed or its
                                    // client leaves (see OnClientDisconnected).
                                    this.streamChangedEventHandlers.TryAdd(streamId, new RemEventHandler<StreamChangedEventArgs>(StreamCommandEnumValues<TCmd>.StreamChanged, stream, (TCmd command, IEnumerable<ClientInfo> receivers, object sender, StreamChangedEventArgs arg) => this.SendStreamChangedEvent(receivers, arg, streamId)));

                                }

                                this.pendingStreams.TryAdd(keyTuple, eventArgs);

                                // The client receives this descriptor in place of the stream and
                                // uses its Id in later stream requests.
                                var result = new RemStreamInfo
                                {
                                    CanSeek = eventArgs.CanSeek,
                                    Id = streamId,
                                    Length = eventArgs.Length,
                                    Position = eventArgs.Position
                                };

                                return result;
                            });

                        return;
                    }
                }
                else
                {
                    var commandHandler = new AsyncOperationCommandHandler<TItf>(
                            this,
                            this.ServiceInstance,
                            (INetCommandGeneric)receivedCommand,
                            this.commandFrameVersion,
                            this.commandVersion,
                            null);
                    if (commandHandler.CanHandleCommand)
                    {
                        commandHandler.InvokeTaskWithResult(
                            client,
                            (object[] parameters) =>
                            {
                                // Replaces each RemStreamInfo argument in place with a proxy.
                                // Passing this service and the client lets the proxy read from
                                // that client's stream.
                                for (int i = 0; i < parameters.Length; i++)
                                {
                                    var param = parameters[i] as RemStreamInfo;
                                    if (param != null)
                                    {
                                        parameters[i] = registeredStreamCommandHandler.CreateStreamProxyFunc(param, this, client);
                                    }
                                }

                                return parameters;
                            },
                            null);

                        return;
                    }
                }
            }

            base.OnAsyncRequestCommandReceived(client, baseReceivedCommand);
        }

        protected override INetCommand OnFunctionReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            var cmd = receivedCommand as INetCommandGeneric;
            if (cmd != null)
            {
                // Parameter 0 is the token id. An unknown id is traced, and the caller still gets
                // a void response.
                if (receivedCommand.Header.Command.Equals(StreamCommandEnumValues<TCmd>.CancelTask))
                {
                    var tokenId = cmd.GetTypedParameter<Guid>(0);
                    if (cancellationTokenSources.TryRemove(tokenId, out var cancelSource))
                    {
                        cancelSource.Cancel();
                    }
                    else
                    {
                        TraceSource.TraceError(NetCommandsTraceGroups.AsyncOperations, "Received CancelTask command for an unknown cancellation token id");
                    }

                    return cmd.CreateVoidResponse();
                }
            }

            // Parameters are the subscribe flag at index 0 and the stream id at index 1. An
            // unknown stream id falls through to the base class.
            if (receivedCommand.Header.Command.Equals(StreamCommandEnumValues<TCmd>.StreamChanged))
            {
                var streamId = cmd.GetTypedParameter<Guid>(1);
                if (this.streamChangedEventHandlers.TryGetValue(streamId, out var handler))
                {
                    var add = cmd.GetTypedParameter<bool>(0);
                    if (add)
                    {
                        handler.AddClient(client);
                    }
                    else
                    {
                        handler.RemoveClient(client);
                        // When the last listener leaves, RemoveClient has already detached the
                        // stream's event, and the relay is then dropped.
                        if (!handler.HasClient)
                        {
                            this.streamChangedEventHandlers.TryRemove(streamId, out _);
                        }
                    }

                    return cmd.CreateVoidResponse();
                }
            }

            return base.OnFunctionReceived(client, receivedCommand);
        }

        /// <summary>
        /// Sends to the given receivers only. The stream id goes as the second parameter after the
        /// event args.
        /// </summary>
        protected void SendStreamChangedEvent<TArgs>(IEnumerable<ClientInfo> receivers, TArgs args, Guid streamId)
where TArgs : System.EventArgs
        {
            if (this.Channel == null)
            {
                return;
            }

            this.MulticastNetCommand(receivers, new NetCommandGeneric<TCmd>(StreamCommandEnumValues<TCmd>.StreamChanged, CommandDirection.Event, new object[] { args, streamId }, this.CommandFactory.NetCommandSerializer, this.commandFrameVersion, this.commandVersion));
        }
    }
}
