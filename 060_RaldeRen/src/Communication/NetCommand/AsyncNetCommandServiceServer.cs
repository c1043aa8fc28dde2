/*
 * Extends the command server with asynchronous request handling, in both directions. Incoming
 * async requests first have each remote cancellation token parameter swapped for a local token.
 * They are then either run as a registered callback (with an authorization check) or passed to an
 * AsyncOperationCommandHandler through the invoker stored for that command, and a completion
 * response is posted back. Outgoing requests sent through PostAsyncRequest are kept in a locked
 * list until a response with the same request id arrives. Callback handlers let service code send
 * Event commands, tagged with the caller's Guid, back to that client.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication.Authorization;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.NetCommand
{
    /// <summary>
    /// T must be an AsyncNetCommandSerializer with a parameterless constructor; commands that are
    /// not async-specific fall through to the base server's handlers.
    /// </summary>
    public class AsyncNetCommandServiceServer<T, TItf, TCmd> : NetCommandServiceServer<T, TItf, TCmd>
        where T : AsyncNetCommandSerializer, new()
    {
        #region classes

        /// <summary>
        /// Carries the client, command and Guid of one callback registration, so service code can
        /// send events back without touching the server; every PostCallback overload forwards these
        /// three values plus its own parameters to the server.
        /// </summary>
        public class RegisteredCallbackHandler
        {
            /// <summary>
            /// Set by the server when it builds the handler; it must be non-null before any
            /// PostCallback call, or that call throws.
            /// </summary>
            internal AsyncNetCommandServiceServer<T, TItf, TCmd> Server { get; set; }
            public void PostCallback(object parameter)
            {
                Server.PostCallback(Command, Client, Guid, parameter);
            }

            public void PostCallback(object parameter1, object parameter2)
            {
                Server.PostCallback(Command, Client, Guid, parameter1, parameter2);
            }

            public void PostCallback(object parameter1, object parameter2, object parameter3)
            {
                Server.PostCallback(Command, Client, Guid, parameter1, parameter2, parameter3);
            }

            #region Properties

            public ClientInfo Client { get; set; }
            public TCmd Command { get; set; }
            /// <summary>
            /// Taken from parameter 0 of the received command and sent back as the first parameter
            /// of every event.
            /// </summary>
            public Guid Guid { get; set; }

            #endregion
        }

        /// <summary>
        /// Holds one registration: the register methods set exactly one of the two delegates, and
        /// dispatch checks Action before Function.
        /// </summary>
        private class RegisteredCallback
        {
            #region Properties

            public Func<TItf, RegisteredCallbackHandler, object[], object> Function { get; set; }

            public Action<TItf, RegisteredCallbackHandler, object[]> Action { get; set; }

            #endregion
        }

        #endregion

        #region fields

        /// <summary>
        /// Outgoing async requests still waiting for their response; every add and lookup takes the
        /// list's SyncRoot lock.
        /// </summary>
        private readonly List<IAsyncNetCommand<TCmd>> asyncNetCommandResponses = new List<IAsyncNetCommand<TCmd>>();
        /// <summary>
        /// Local cancellation sources, stored by remote token id and request id; filled by
        /// HandleCancellationTokenParameters and handed to the command handler in the
        /// registered-operation path.
        /// </summary>
        internal readonly CancellationTokenSourceCollection cancellationTokenSources = new CancellationTokenSourceCollection();

        /// <summary>
        /// One invoker per command, chosen by the Register* method; later registrations for the
        /// same command are ignored, so the first one wins.
        /// </summary>
        private readonly Dictionary<TCmd, Action<ClientInfo, AsyncOperationCommandHandler<TItf>>> registeredAsyncOperations = new Dictionary<TCmd, Action<ClientInfo, AsyncOperationCommandHandler<TItf>>>();
        /// <summary>
        /// Callback registrations; because Dictionary.Add is used, registering the same command
        /// twice throws an ArgumentException.
        /// </summary>
        private readonly Dictionary<TCmd, RegisteredCallback> registeredCallbackActions = new Dictionary<TCmd, RegisteredCallback>();

        #endregion

        #region constructors

        public AsyncNetCommandServiceServer(TItf serviceInstance) : base(serviceInstance)
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// Returns false when there is no service instance or the handler rejects the command, so
        /// the caller can fall back to another path. This handler gets no cancellation-source
        /// collection.
        /// </summary>
        protected bool HandleAsyncRequest(ClientInfo client, INetCommandGeneric receivedCommand, Action<AsyncOperationCommandHandler<TItf>> invokeGenericRequest)
        {
            if (ServiceInstance != null)
            {
                var commandHandler = new AsyncOperationCommandHandler<TItf>(this, ServiceInstance, receivedCommand, commandFrameVersion, commandVersion, null);

                if (commandHandler.CanHandleCommand)
                {
                    invokeGenericRequest(commandHandler);
                    return true;
                }
            }
            return false;
        }

        protected bool HandleAsyncActionRequest(ClientInfo client, INetCommandGeneric receivedCommand)
        {
            return HandleAsyncRequest(client, receivedCommand, (commandHandler) => commandHandler.InvokeAsyncAction(client));
        }

        /// <summary>
        /// TR is the result type of the operation; the progress variant below also passes the
        /// progress type TP.
        /// </summary>
        protected bool HandleAsyncOperationRequest<TR>(ClientInfo client, INetCommandGeneric receivedCommand)
        {
            return HandleAsyncRequest(client, receivedCommand, (commandHandler) => commandHandler.InvokeAsyncOperation<TR>(client));
        }

        protected bool HandleAsyncOperationWithProgressRequest<TR, TP>(ClientInfo client, INetCommandGeneric receivedCommand)
        {
            return HandleAsyncRequest(client, receivedCommand, (commandHandler) => commandHandler.InvokeAsyncOperationWithProgress<TR, TP>(client));
        }

        /// <summary>
        /// The Register* methods only store a lambda that picks the matching
        /// AsyncOperationCommandHandler invoke method; nothing runs until a request for that
        /// command arrives in OnAsyncRequestCommandReceived.
        /// </summary>
        protected void RegisterAsyncAction(TCmd command)
        {
            if (!registeredAsyncOperations.ContainsKey(command))
            {
                registeredAsyncOperations.Add(command, (client, commandHandler) => commandHandler.InvokeAsyncAction(client));
            }
        }

        protected void RegisterTask(TCmd command)
        {
            if (!registeredAsyncOperations.ContainsKey(command))
            {
                // The untyped task variant passes null as the second argument, while the typed
                // variant below carries a TR result.
                registeredAsyncOperations.Add(command, (client, commandHandler) => commandHandler.InvokeTask(client, null));
            }
        }

        protected void RegisterTask<TR>(TCmd command)
        {
            if (!registeredAsyncOperations.ContainsKey(command))
            {
                registeredAsyncOperations.Add(command, (client, commandHandler) => commandHandler.InvokeTask<TR>(client));
            }
        }

        protected void RegisterAsyncOperationResult<TR>(TCmd command)
        {
            if (!registeredAsyncOperations.ContainsKey(command))
            {
                registeredAsyncOperations.Add(command, (client, commandHandler) => commandHandler.InvokeAsyncOperation<TR>(client));
            }
        }

        protected void RegisterAsyncOperationWithProgressResult<TR, TP>(TCmd command)
        {
            if (!registeredAsyncOperations.ContainsKey(command))
            {
                registeredAsyncOperations.Add(command, (client, commandHandler) => commandHandler.InvokeAsyncOperationWithProgress<TR, TP>(client));
            }
        }

        /// <summary>
        /// Rewrites the parameter array in place. For example, [5, RemCancellationToken{Id=X}]
        /// becomes [5, token], and a new source is registered under (X, request id) so a later
        /// cancel for that pair can reach it. Commands that are not INetCommandGeneric are left
        /// unchanged.
        /// </summary>
        protected void HandleCancellationTokenParameters(NetCommandBase<TCmd> netCommand)
        {
            var genericCommand = netCommand as INetCommandGeneric;

            if (genericCommand != null)
            {
                for (int i = 0; i < genericCommand.Parameters.Length; i++)
                {
                    var remCancellationToken = genericCommand.Parameters[i] as RemCancellationToken;

                    if (remCancellationToken != null)
                    {
                        var cancellationTokenSource = new CancellationTokenSource();
                        cancellationTokenSources.Add(remCancellationToken.Id, genericCommand.Header.RequestId, cancellationTokenSource);
                        genericCommand.Parameters[i] = cancellationTokenSource.Token;
                    }
                }
            }
        }

        /// <summary>
        /// On denial it already posts an action-completed response with Error status and a
        /// SecurityException, so the caller must only return and must not respond again.
        /// </summary>
        protected bool CheckAsyncNetCommandAuthorized(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            var genericCommand = receivedCommand as INetCommandGeneric;

            var interfaceUserInfo = client.ToIUserInfo(Channel.Client.IsAuthentificationRequired);

            if (!AuthorizationExtensions.CheckMethodAuthorized<TItf>(Channel.ChannelInfo, receivedCommand.Header.CommandName, interfaceUserInfo))
            {
                var failedResponse = genericCommand.Serializer.CreateAsyncActionCompletedResponse(receivedCommand.Header.RequestId, AsyncStatus.Error, new System.Security.SecurityException($"Client {client.Id} is not allowed to execute {receivedCommand.Header.CommandName}"), commandFrameVersion, commandVersion);
                PostNetCommand(client, failedResponse);
                return false;
            }

            return true;
        }

        protected override void OnAsyncRequestCommandReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            var genericCommand = receivedCommand as INetCommandGeneric;

            // Substitution comes first so that both the callback path and the handler path see
            // real CancellationToken values.
            HandleCancellationTokenParameters(receivedCommand);

            // Only commands registered through a Register* method are handled here. A command with
            // only a callback registration skips this block and goes to the base handler.
            if (registeredAsyncOperations.ContainsKey(receivedCommand.Header.Command))
            {
                if (registeredCallbackActions.ContainsKey(receivedCommand.Header.Command))
                {
                    if (!CheckAsyncNetCommandAuthorized(client, receivedCommand))
                    {
                        return;
                    }

                    // Parameter 0 is the Guid and the rest go to the callback; for example, [g, a,
                    // b] gives handler.Guid = g and arguments [a, b].
                    var handler = new RegisteredCallbackHandler() { Server = this, Client = client, Command = receivedCommand.Header.Command, Guid = genericCommand.GetTypedParameter<Guid>(0) };
                    var registeredCallback = registeredCallbackActions[receivedCommand.Header.Command];
                    INetCommand returnCommand = null;

                    // An Action completes synchronously: Completed if it returns, Error with the
                    // exception if it throws.
                    if (registeredCallback.Action != null)
                    {
                        try
                        {
                            registeredCallback.Action(ServiceInstance, handler, genericCommand.Parameters.SubArray(1));
                            returnCommand = genericCommand.Serializer.CreateAsyncActionCompletedResponse(receivedCommand.Header.RequestId, AsyncStatus.Completed, null, commandFrameVersion, commandVersion);
                        }
                        catch (Exception e)
                        {
                            returnCommand = genericCommand.Serializer.CreateAsyncActionCompletedResponse(receivedCommand.Header.RequestId, AsyncStatus.Error, e, commandFrameVersion, commandVersion);
                        }
                    }
                    else if (registeredCallback.Function != null)
                    {
                        try
                        {
                            var result = registeredCallback.Function(ServiceInstance, handler, genericCommand.Parameters.SubArray(1));

                            // A Task result is answered from its continuation once the task
                            // finishes; the early return skips the synchronous post.
                            if (result is Task taskResult)
                            {
                                taskResult.ContinueWith(t =>
                                {
                                    INetCommand completedCommand;
                                    // A task that yields a value gets an operation-completed
                                    // response carrying that value; otherwise it gets an
                                    // action-completed response. In both cases the status and
                                    // exception come from the finished task.
                                    if (taskResult.TryGetResultValue(out object r))
                                    {
                                        completedCommand = genericCommand.Serializer.CreateAsyncOperationCompletedResponse(receivedCommand.Header.RequestId, r, t.ToAsyncStatus(), t.Exception, commandFrameVersion, commandVersion);
                                    }
                                    else
                                    {
                                        completedCommand = genericCommand.Serializer.CreateAsyncActionCompletedResponse(receivedCommand.Header.RequestId, t.ToAsyncStatus(), t.Exception, commandFrameVersion, commandVersion);
                                    }
                                    PostNetCommand(client, completedCommand);
                                });
                                return;
                            }
                            else
                            {
                                // A non-task return value is sent at once as a completed operation
                                // result.
                                returnCommand = genericCommand.Serializer.CreateAsyncOperationCompletedResponse(receivedCommand.Header.RequestId, result, AsyncStatus.Completed, null, commandFrameVersion, commandVersion);
                            }
                        }
                        catch (Exception e)
                        {
                            returnCommand = genericCommand.Serializer.CreateAsyncOperationCompletedResponse(receivedCommand.Header.RequestId, null, AsyncStatus.Error, e, commandFrameVersion, commandVersion);
                        }
                    }

                    // returnCommand stays null only when neither delegate is set, and control then
                    // falls through to the handler path below.
                    if (returnCommand != null)
                    {
                        PostNetCommand(client, returnCommand);
                        return;
                    }
                }

                // With no service instance, the command goes to the base handler.
                if (ServiceInstance != null)
                {
                    // Unlike HandleAsyncRequest, this handler receives the cancellation-source
                    // collection, so tokens registered above can be linked to the running
                    // operation.
                    var commandHandler = new AsyncOperationCommandHandler<TItf>(this, ServiceInstance, (INetCommandGeneric)receivedCommand, commandFrameVersion, commandVersion, cancellationTokenSources);
                    if (!AuthorizationExtensions.CheckMethodAuthorized<TItf>(Channel.ChannelInfo, receivedCommand.Header.CommandName, client.ToIUserInfo(Channel.Client.IsAuthentificationRequired)))
                    {
                        // The denial is reported through the handler's failed-operation response,
                        // not the action-completed response that CheckAsyncNetCommandAuthorized
                        // uses.
                        commandHandler.PostAsyncOperationFailedResponse(client, genericCommand.Serializer, receivedCommand.Header.RequestId, true, new System.Security.SecurityException($"Client {client.Id} is not allowed to execute {receivedCommand.Header.CommandName}"));
                        return;
                    }

                    if (commandHandler.CanHandleCommand)
                    {
                        registeredAsyncOperations[receivedCommand.Header.Command](client, commandHandler);
                        return;
                    }
                    // If the handler cannot take the command, nothing is posted and the base
                    // handler is not called.
                    return;
                }
            }

            base.OnAsyncRequestCommandReceived(client, receivedCommand);
        }

        protected override void OnResponseCommandReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            // Async responses are matched to pending requests by request id. An unmatched response
            // is logged as an error and dropped; it is never passed to the base handler.
            if (AsyncCommandEnumValues<TCmd>.IsAsyncCommand(receivedCommand.Header.Command))
            {
                lock (((ICollection)asyncNetCommandResponses).SyncRoot)
                {
                    // SingleOrDefault throws if two pending entries share a request id.
                    var openResponse = asyncNetCommandResponses.SingleOrDefault(itm => itm.RequestId == receivedCommand.Header.RequestId);

                    if (openResponse != null)
                    {
                        // The entry is removed before SetResponse, so a second response with the
                        // same id no longer finds it.
                        asyncNetCommandResponses.Remove(openResponse);
                        openResponse.SetResponse(receivedCommand);
                        TraceSource.WriteLine(DebugTraceLevel.Verbose, NetCommandsTraceGroups.Transfer, $"Async NetCommand Response Received: Recipient={client}, Command={receivedCommand}");
                        return;
                    }
                }

                TraceSource.WriteLine(DebugTraceLevel.Error, NetCommandsTraceGroups.Transfer, $"Unhandled Async NetCommand Response Received: Recipient={client}, Command={receivedCommand}");
                return;
            }

            base.OnResponseCommandReceived(client, receivedCommand);
        }

        /// <summary>
        /// A command registered here must also be registered with a Register* method to be reached
        /// through the async request path; OnFunctionReceived reaches it directly.
        /// </summary>
        public void RegisterCallbackFunction(TCmd command, Func<TItf, RegisteredCallbackHandler, object[], object> function)
        {
            registeredCallbackActions.Add(command, new RegisteredCallback() { Function = function });
        }

        public void RegisterCallbackAction(TCmd command, Action<TItf, RegisteredCallbackHandler, object[]> action)
        {
            registeredCallbackActions.Add(command, new RegisteredCallback() { Action = action });
        }

        /// <summary>
        /// Builds an Event-direction command whose parameters are the Guid followed by the given
        /// values, serialized with the factory's serializer.
        /// </summary>
        internal void PostCallback(TCmd command, ClientInfo client, Guid guid, object parameter)
        {
            PostNetCommand(client, new NetCommandGeneric<TCmd>(command, CommandDirection.Event, new object[] { guid, parameter }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion));
        }

        internal void PostCallback(TCmd command, ClientInfo client, Guid guid, object parameter1, object parameter2)
        {
            PostNetCommand(client, new NetCommandGeneric<TCmd>(command, CommandDirection.Event, new object[] { guid, parameter1, parameter2 }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion));
        }

        internal void PostCallback(TCmd command, ClientInfo client, Guid guid, object parameter1, object parameter2, object parameter3)
        {
            PostNetCommand(client, new NetCommandGeneric<TCmd>(command, CommandDirection.Event, new object[] { guid, parameter1, parameter2, parameter3 }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion));
        }

        /// <summary>
        /// If there is no channel or it has no ChannelInfo, the result is failed at once with an
        /// InvalidOperationException and is never tracked or sent.
        /// </summary>
        protected Tao PostAsyncRequest<Tao>(ClientInfo recipient, Tao result, INetCommand command) where Tao : IAsyncNetCommand<TCmd>
        {
            var channel = Channel;
            if (channel == null || channel.ChannelInfo == null)
            {
                result.SetErrorResponse(new InvalidOperationException("invalid channel connection"));
                return result;
            }

            // Tracking starts before the send, so a response that arrives quickly still finds its
            // pending entry.
            AddAsyncNetCommand(result);

            // The outgoing command takes the result's request id, overwriting any id it had;
            // OnResponseCommandReceived uses that id to match the response.
            command.Header.RequestId = result.RequestId;

            PostNetCommand(recipient, command);
            return result;
        }

        private void AddAsyncNetCommand(IAsyncNetCommand<TCmd> asyncNetCommand)
        {
            lock (((ICollection)asyncNetCommandResponses).SyncRoot)
            {
                asyncNetCommandResponses.Add(asyncNetCommand);
            }
        }

        /// <summary>
        /// The synchronous counterpart for callback commands. A denial returns an error response
        /// instead of throwing, an Action yields a void response, and a Function's return value is
        /// sent as the single response element. A Task is not awaited here.
        /// </summary>
        protected override INetCommand OnFunctionReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
        {
            if (registeredCallbackActions.ContainsKey(receivedCommand.Header.Command))
            {
                var genericCommand = receivedCommand as INetCommandGeneric;

                var interfaceUserInfo = client.ToIUserInfo(Channel.Client.IsAuthentificationRequired);

                if (!AuthorizationExtensions.CheckMethodAuthorized<TItf>(Channel.ChannelInfo, receivedCommand.Header.CommandName, interfaceUserInfo))
                {
                    return genericCommand.CreateErrorResponse(1u, 0u, $"Client {client.Id} is not allowed to execute {receivedCommand.Header.CommandName}");
                }

                var handler = new RegisteredCallbackHandler() { Server = this, Client = client, Command = receivedCommand.Header.Command, Guid = genericCommand.GetTypedParameter<Guid>(0) };
                var registeredCallback = registeredCallbackActions[receivedCommand.Header.Command];

                if (registeredCallback.Action != null)
                {
                    registeredCallback.Action(ServiceInstance, handler, genericCommand.Parameters.SubArray(1));
                    return genericCommand.CreateVoidResponse();
                }
                else if (registeredCallback.Function != null)
                {
                    var result = registeredCallback.Function(ServiceInstance, handler, genericCommand.Parameters.SubArray(1));
                    return genericCommand.CreateResponse(new object[] { result });
                }
                // Reached only when a registration has neither delegate set.
                return genericCommand.CreateErrorResponse(1u, 0u, "No Callback Action registered");
            }
            return base.OnFunctionReceived(client, receivedCommand);
        }

        #endregion

    }
}
