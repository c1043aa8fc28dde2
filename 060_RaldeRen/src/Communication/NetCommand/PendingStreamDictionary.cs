/*
 * Keeps the streams a host has handed to clients, keyed by the pair of client id and stream id,
 * and serves the clients' async read, seek and close requests against them. RegisterPendingStreams
 * replaces each stream argument with a RemStreamInfo that carries a new id, and stores the stream
 * under that id. TryHandleAsyncRequest finds the stream by the Guid in the command's first
 * parameter and runs the request through an AsyncOperationCommandHandler. ClosePendigClientStreams
 * closes and drops one client's entries or all of them. A null client is treated as Guid.Empty
 * throughout.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.NetCommand
{
    internal class PendingStreamDictionary<TCmd>
    : ConcurrentDictionary<Tuple<Guid, Guid>, IStreamBase>
    {

        /// <summary>
        /// Passed on to each AsyncOperationCommandHandler built for an incoming request.
        /// </summary>
        private readonly CommandFrameVersion commandFrameVersion;
        private readonly CommandVersion commandVersion;

        public PendingStreamDictionary(CommandFrameVersion commandFrameVersion, CommandVersion commandVersion)
        {
            this.commandFrameVersion = commandFrameVersion;
            this.commandVersion = commandVersion;
        }

        /// <summary>
        /// Versucht eine asynchrone Stream-Anfrage eines Clients zu behandeln.
        /// </summary>
        /// <returns>Gibt <c>true</c> zurück falls der Command eine bekannte Aktion enthält ansonsten <c>false</c>.</returns>
        internal bool TryHandleAsyncRequest(INetCommandClient netCommandClient, ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            // The chosen lambda decides how the handler runs: read returns a result, seek returns
            // a long, and close returns nothing.
            Action<ClientInfo, AsyncOperationCommandHandler<IStreamBase>> streamFunction = null;
            bool close = false;
            // Equals is used because == is not available on the unconstrained generic TCmd.
            if (receivedCommand.Header.Command.Equals(StreamCommandEnumValues<TCmd>.ReadAsync))
            {
                streamFunction = (cl, commandHandler) => commandHandler.InvokeTaskWithResult(cl);
            }
            else if (receivedCommand.Header.Command.Equals(StreamCommandEnumValues<TCmd>.SeekAsync))
            {
                streamFunction = (cl, commandHandler) => commandHandler.InvokeTask<long>(cl);
            }
            else if (receivedCommand.Header.Command.Equals(StreamCommandEnumValues<TCmd>.CloseAsync))
            {
                close = true;
                streamFunction = (cl, commandHandler) => commandHandler.InvokeTask(cl);
            }


            if (streamFunction != null)
            {
                var nc = receivedCommand as INetCommandGeneric;
                // If the command is not an INetCommandGeneric, guid stays null and the method
                // returns false.
                var guid = nc?.GetTypedParameter<Guid>(0);
                if (!guid.HasValue)
                {
                    return false;
                }

                // Built exactly as in RegisterPendingStreams, so a client finds only streams
                // registered under its own id.
                var key = Tuple.Create(client?.Id ?? Guid.Empty, guid.Value);
                if (TryGetValue(key, out var stream))
                {
                    // The entry is removed before the close runs, so a later request for this id
                    // takes the not-found branch.
                    if (close) TryRemove(key, out var _);

                    // Drops the stream id, so the handler sees only the arguments of the operation
                    // itself.
                    var skippedObjects = nc.Parameters.Skip(1).ToArray();
                    var commandOwnerHandler = new AsyncOperationCommandHandler<IStreamBase>(netCommandClient,
                        stream, new NetCommandGeneric<TCmd>(receivedCommand, skippedObjects), commandFrameVersion, commandVersion);
                    if (commandOwnerHandler.CanHandleCommand)
                        streamFunction(client, commandOwnerHandler);
                }
                else
                {
                    // Closing an unknown stream is answered as Completed, so a repeated close
                    // still succeeds, while read or seek on an unknown id gets an error reply;
                    // both replies copy the request's RequestId so the caller can match them.
                    if (receivedCommand.Header.Command.Equals(StreamCommandEnumValues<TCmd>.CloseAsync))
                    {
                        netCommandClient.PostNetCommand(client, new NetCommandGeneric<AsyncCommandBase>(AsyncCommandBase.AsyncOperationCompleted, Commands.CommandDirection.Response, new object[] { AsyncStatus.Completed, null }, receivedCommand.Serializer) { Header = { RequestId = receivedCommand.Header.RequestId } });
                    }
                    else
                    {
                        var ex = new ArgumentOutOfRangeException("streamguid", "No pending stream with given guid exists");
                        netCommandClient.PostNetCommand(client, new NetCommandGeneric<AsyncCommandBase>(AsyncCommandBase.AsyncOperationCompleted, Commands.CommandDirection.Response, new object[] { null, AsyncStatus.Error, ex?.ExceptionToXml() }, receivedCommand.Serializer) { Header = { RequestId = receivedCommand.Header.RequestId } });
                    }
                }

                // Returns true for any recognised stream command, even when the stream was not
                // found or the handler could not take the command.
                return true;
            }
            return false;


        }


        public object[] RegisterPendingStreams(ClientInfo clientInfo, params object[] parameters)
        {
            // The result keeps the order and length of parameters, and only stream entries are
            // swapped: ("a", stream) becomes ("a", RemStreamInfo) with a new Id.
            object[] result = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i] is IStreamBase stream)
                {
                    // Position and Length are copied once at registration and are not updated
                    // later.
                    var streamInfo = new RemStreamInfo { CanSeek = stream.CanSeek, Position = stream.Position, Id = Guid.NewGuid(), Length = stream.Length };
                    result[i] = streamInfo;
                    TryAdd(Tuple.Create(clientInfo?.Id ?? Guid.Empty, streamInfo.Id), stream);
                }
                else
                {
                    result[i] = parameters[i];
                }
            }
            return result;
        }

        public void ClosePendigClientStreams(ClientInfo clientInfo = null)
        {
            // With a client, only its entries are closed and removed; with null, every entry of
            // every client is closed and the dictionary is cleared.
            if (clientInfo != null)
            {
                List<Tuple<Guid, Guid>> keystodelete = new List<Tuple<Guid, Guid>>();
                // The keys are collected first and removed after the loop finishes.
                foreach (var key in Keys)
                {
                    if (key.Item1 == clientInfo.Id)
                    {
                        this[key].CloseAsync();
                        keystodelete.Add(key);
                    }
                }
                foreach (var keyname in keystodelete)
                {
                    TryRemove(keyname, out var value);
                }
            }
            else
            {
                foreach (var item in Values)
                {
                    item.CloseAsync();
                }
                this.Clear();
            }
        }
    }
}
