/*
 * Client side of a stream-capable command service, built on the async client. Outgoing stream
 * arguments are registered as pending so the remote end can call back to read them, and
 * CancellationToken arguments become RemCancellationToken ids whose cancellation sends CancelTask.
 * Returned RemStreamInfo values are wrapped in local read-only proxies. Stream-changed
 * subscriptions are kept per stream id, and the first handler added or the last handler removed
 * sends a subscribe or unsubscribe command. Incoming requests for pending streams are served
 * before base handling, and disconnects close all pending streams.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.NetCommand
{
    public class StreamNetCommandServiceClient<T, TItf, TCmd> : AsyncNetCommandServiceClient<T, TItf, TCmd>, IStreamNetCommandServiceClient
        where T : StreamNetCommandSerializer, new()
    {
        /// <summary>
        /// Holds local streams that were sent as arguments and that the other end may still read or
        /// seek through incoming requests.
        /// </summary>
        private readonly PendingStreamDictionary<TCmd> pendingStreams;

        // key: The streamId
        private readonly ConcurrentDictionary<Guid, EventHandlerHost<StreamChangedEventArgs>> streamChangedEventHosts = new ConcurrentDictionary<Guid, EventHandlerHost<StreamChangedEventArgs>>();

        public StreamNetCommandServiceClient()
        {
            // Assigned before pendingStreams is created, because the dictionary receives the
            // command version at construction.
            commandVersion = CommandVersion.V2;

            pendingStreams = new PendingStreamDictionary<TCmd>(commandFrameVersion, commandVersion);
        }

        #region IStreamNetCommandService / IStreamNetCommandServiceClient

        /// <summary>
        /// recipient is not used; every request goes over this client's channel.
        /// </summary>
        Task<TS[]> IStreamNetCommandService.StreamReadAsync<TS>(ClientInfo recipient, Guid id, int count)
        {
            return this.SendTask<TS[]>(StreamCommandEnumValues<TCmd>.ReadAsync, id, count);
        }

        Task<long> IStreamNetCommandService.StreamSeekAsync(ClientInfo recipient, Guid id, long offset, SeekOrigin origin)
        {
            return this.SendTask<long>(StreamCommandEnumValues<TCmd>.SeekAsync, id, offset, origin);
        }

        Task IStreamNetCommandService.StreamCloseAsync(ClientInfo recipient, Guid id)
        {
            return SendTask(StreamCommandEnumValues<TCmd>.CloseAsync, id);
        }

        protected Task SendCommandWithStreamsAsync(TCmd command, params object[] parameters)
        {
            // The arguments returned by RegisterPendingStreams are sent in place of the originals,
            // tied to the channel owner.
            var replacedParameters = pendingStreams.RegisterPendingStreams(Channel.ChannelInfo.Owner, parameters);
            return SendTask(command, replacedParameters);
        }

        protected Task<TRes> SendCommandWithStreamsAsync<TRes>(TCmd command, params object[] parameters)
        {
            var replacedParameters = pendingStreams.RegisterPendingStreams(Channel.ChannelInfo.Owner, parameters);
            return this.SendTask<TRes>(command, replacedParameters);
        }

        protected async Task<IReadOnlyStream<TS>?> SendStreamRequestAsync<TS>(TCmd command, params object?[] parameters)
        {
            var remStreamInfo = await this.SendTaskWithCancellationTokenAsync<RemStreamInfo?>(command, parameters).ConfigureAwait(false);
            // A null stream info from the server yields null rather than a proxy.
            return remStreamInfo == null
                ? null
                : new ReadOnlyStreamProxy<TS>(remStreamInfo, this, Channel.ChannelInfo.Owner);
        }

        protected async Task<IDynamicReadOnlyStream<TS>?> SendDynamicStreamRequestAsync<TS>(TCmd command, params object?[] parameters)
        {
            var remStreamInfo = await this.SendTaskWithCancellationTokenAsync<RemStreamInfo?>(command, parameters).ConfigureAwait(false);
            return remStreamInfo == null
                ? null
                : new DynamicReadOnlyStreamProxy<TS>(remStreamInfo, this, Channel.ChannelInfo.Owner);
        }

        #endregion IStreamNetCommandService / IStreamNetCommandServiceClient

        public Task SendTaskWithCancellationTokenAsync(TCmd command, params object?[]? parameters)
        {
            var replacedParameters = ReplaceAndRegisterCancellationTokenParameters(parameters);
            return SendTask(command, replacedParameters);
        }

        public Task SendTaskWithCancellationTokenAsync(TCmd command)
        {
            return SendTaskWithCancellationTokenAsync(command, Array.Empty<object>());
        }

        public Task<TRes> SendTaskWithCancellationTokenAsync<TRes>(TCmd command, params object?[]? parameters)
        {
            var replacedParameters = ReplaceAndRegisterCancellationTokenParameters(parameters);
            return this.SendTask<TRes>(command, replacedParameters);
        }

        public Task<TRes> SendTaskWithCancellationTokenAsync<TRes>(TCmd command)
        {
            return SendTaskWithCancellationTokenAsync<TRes>(command, Array.Empty<object>());
        }

        /// <summary>
        /// A null array stays null. Every CancellationToken becomes a RemCancellationToken with a
        /// new Guid, and a token that is already canceled throws before anything is sent. ToArray
        /// runs the projection eagerly, so all registrations exist before the command leaves.
        /// </summary>
        private object?[]? ReplaceAndRegisterCancellationTokenParameters(object?[]? parameters)
        {
            if (parameters == null)
            {
                return null;
            }

            return parameters.Select(p =>
             {
                 if (p is System.Threading.CancellationToken cancellationToken)
                 {
                     cancellationToken.ThrowIfCancellationRequested();
                     var remCancellationToken = new RemCancellationToken() { Id = Guid.NewGuid() };
                     // When the local token is canceled later, the callback sends CancelTask
                     // carrying that Guid.
                     cancellationToken.Register(id => SendCancelTask((Guid)id!), remCancellationToken.Id);
                     return remCancellationToken;
                 }
                 return p;
             }).ToArray();
        }

        /// <summary>
        /// Runs inside the cancellation callback, so a send failure is swallowed rather than raised
        /// into the code that canceled the token.
        /// </summary>
        private void SendCancelTask(Guid tokenId)
        {
            try
            {
                SendCommand(StreamCommandEnumValues<TCmd>.CancelTask, tokenId);
            }
            catch
            {
                // Ignore
            }
        }

        #region INetCommandServiceClient

        protected override void OnServerDisconnected()
        {
            // Pending streams are closed before base disconnect handling runs.
            pendingStreams.ClosePendigClientStreams(null);
            base.OnServerDisconnected();
        }

        protected override void OnDisconnected()
        {
            pendingStreams.ClosePendigClientStreams(null);
            base.OnDisconnected();
        }

        #endregion INetCommandServiceClient

        protected override void OnAsyncRequestCommandReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            // Check for write/read/seek/close/GetPositive/GetLength for Streams we provide.
            if (pendingStreams.TryHandleAsyncRequest(this, client, receivedCommand))
            {
                return;
            }

            base.OnAsyncRequestCommandReceived(client, receivedCommand);
        }

        protected override void OnEventCommandReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            // Intercept stream-changed events
            if (receivedCommand.Header.Command.Equals(StreamCommandEnumValues<TCmd>.StreamChanged))
            {
                // Parameter 1 holds the stream id and parameter 0 holds the event arguments.
                // Events for ids without a host are dropped.
                var genericCommand = (receivedCommand as INetCommandGeneric)!;
                var id = genericCommand.GetTypedParameter<Guid>(1);
                if (streamChangedEventHosts.ContainsKey(id))
                {
                    streamChangedEventHosts[id].FireEvent(this, genericCommand);
                }
            }
            else
            {
                base.OnEventCommandReceived(client, receivedCommand);
            }
        }


        #region EvenHost

        /// <summary>
        /// Wraps one event per stream id and turns an incoming command into a typed invocation of
        /// its handlers.
        /// </summary>
        private class EventHandlerHost<TArg>
            where TArg : EventArgs
        {
            [SuppressMessage("Design", "CA1003:Use generic event handler instances", Justification = "<Pending>")]
            public event EventHandler<TArg>? EventHandler;

            public void FireEvent(object sender, INetCommandGeneric genericCommand)
            {
                EventHandler?.Invoke(sender, genericCommand.GetTypedParameter<TArg>(0));
            }

            /// <summary>
            /// True once every handler has been removed.
            /// </summary>
            public bool IsEmpty => EventHandler == null;
        }

        #endregion EvenHost

        #region IStreamNetCommandServiceEvents

        /// <summary>
        /// Registers the handler for stream-changed events of the specified streamId.
        /// </summary>
        public void AddStreamChangedEventHandler(ClientInfo recipient, Guid streamId, EventHandler<StreamChangedEventArgs>? handler)
        {
            // TryAdd succeeds only for the first subscription to a stream id, so the subscribe
            // command is sent once per id.
            bool newEventHost = streamChangedEventHosts.TryAdd(streamId, new EventHandlerHost<StreamChangedEventArgs>());
            // Adding a null handler changes nothing, but the host and the subscription are still
            // created.
            streamChangedEventHosts[streamId].EventHandler += handler;

            // First time a notification occurs for the streamId?
            if (newEventHost)
            {
                SendCommand(StreamCommandEnumValues<TCmd>.StreamChanged, true, streamId);
            }
        }

        public void RemoveStreamChangedEventHandler(ClientInfo recipient, Guid streamId, EventHandler<StreamChangedEventArgs>? handler)
        {
            // The host is dropped and the unsubscribe command sent only when its last handler is
            // gone and the client is connected. While disconnected, the empty host stays in the
            // dictionary.
            if (streamChangedEventHosts.TryGetValue(streamId, out EventHandlerHost<StreamChangedEventArgs> eventHost))
            {
                eventHost.EventHandler -= handler;

                // Did we empty the EventHost? 
                if (eventHost.IsEmpty && IsConnected)
                {
                    // ... then, unregister the event host and tell the other end
                    streamChangedEventHosts.TryRemove(streamId, out _);
                    SendCommand(StreamCommandEnumValues<TCmd>.StreamChanged, false, streamId);
                }
            }
        }

        #endregion IStreamNetCommandServiceEvents
    }
}
