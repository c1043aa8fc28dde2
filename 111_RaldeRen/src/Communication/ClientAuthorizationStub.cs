/*
 * Server-side stub that accepts client authorization requests and runs three of them
 * asynchronously against an IClientAuthorizationExecution instance. OnAsyncRequestCommandReceived
 * reads the typed parameters by position and starts the service call without awaiting it. It then
 * chains ContinueWithNetCommandResponse, so the response built by CreateNetCommandResponse is
 * posted to the same client once the task ends. Commands not matched here, or arriving while no
 * service instance is set, go to the base class. The constructor also registers the
 * user-role-changed event command.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Communication.Authorization;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;
namespace RaldeRen.Communication
{
    internal class ClientAuthorizationStub : AsyncNetCommandServiceServer<ClientAuthorizationNetCommandSerializer, IClientAuthorizationExecution, ClientAuthorizationCommand>
    {
        internal ClientAuthorizationStub(IClientAuthorizationExecution instance) : base(instance)
        {
            RegisterEventHandler<ClientUserRolesChangedEventArgs>(ClientAuthorizationCommand.ClientUserRoleChanged);
        }

        protected override ChannelConnection GetChannel(ChannelClient client)
        {
            return client.CreateChannel<IClientAuthorization>();
        }

        protected override void OnAsyncRequestCommandReceived(ClientInfo client, NetCommandBase<ClientAuthorizationCommand> receivedCommand)
        {
            if (this.ServiceInstance != null)
            {
                if (receivedCommand is INetCommandGeneric netCommand)
                {
                    HandleCancellationTokenParameters(receivedCommand);

                    switch (receivedCommand.Header.Command)
                    {
                        case ClientAuthorizationCommand.GetClientUriAsync:
                            // Parameter 0 must be the Guid. The return skips base handling,
                            // because the response is posted later by the continuation.
                            TaskHelper.SafeInvokeWithoutAwaitingAsync(()=> this.ServiceInstance!.GetClientUriAsync(client, netCommand.GetTypedParameter<Guid>(0))).ContinueWithNetCommandResponse(this, client, t => CreateNetCommandResponse(netCommand, t));
                            return;

                        case ClientAuthorizationCommand.GetClientUserRolesAsync:
                            TaskHelper.SafeInvokeWithoutAwaitingAsync(()=> this.ServiceInstance!.GetClientUserRolesAsync(client, netCommand.GetTypedParameter<Guid>(0))).ContinueWithNetCommandResponse(this, client, t => CreateNetCommandResponse(netCommand, t));
                            return;

                        case ClientAuthorizationCommand.SetChannelAuthenticationAsync:
                            // Parameters are read by position as Uri, AuthorizationRoles, Uri
                            // array and bool, so the sender must use the same order.
                            TaskHelper.SafeInvokeWithoutAwaitingAsync(()=> this.ServiceInstance!.SetChannelAuthenticationAsync(client, netCommand.GetTypedParameter<Uri>(0), netCommand.GetTypedParameter<AuthorizationRoles>(1), netCommand.GetTypedParameter<Uri[]>(2), netCommand.GetTypedParameter<bool>(3))).ContinueWithNetCommandResponse(this, client, t => CreateNetCommandResponse(netCommand, t));
                            return;

                    }
                }
            }
            // This is reached for unmatched commands, non-generic commands, or when
            // ServiceInstance is null.
            base.OnAsyncRequestCommandReceived(client, receivedCommand);
        }

        /// <summary>
        /// Used for tasks without a result: the response carries the completion status and the
        /// exception as XML, or null when the task has none.
        /// </summary>
        NetCommandGeneric<AsyncCommandBase> CreateNetCommandResponse(INetCommandGeneric receivedCommand, Task t)
        {
            return this.CreateAsyncNetCommandResponse(receivedCommand,
                                                        new object[] { t.ToAsyncStatus(),
                                                        t.Exception?.ExceptionToXml() });
        }

        /// <summary>
        /// Puts the result first, then the status and the exception; the result is null unless the
        /// task ran to completion.
        /// </summary>
        NetCommandGeneric<AsyncCommandBase> CreateNetCommandResponse<T>(INetCommandGeneric receivedCommand, Task<T> t)
        {
            return this.CreateAsyncNetCommandResponse(receivedCommand,
                           new object[] { t.GetResultOrNullObject(),
                           t.ToAsyncStatus(),
                           t.Exception?.ExceptionToXml() });
        }

    }


}
