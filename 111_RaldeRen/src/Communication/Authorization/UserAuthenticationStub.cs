/*
 * Receives authentication commands over the network, calls the matching method on a
 * UserAuthenticationServer, and sends the result back as an async response. It also forwards
 * channel-manager events: a client disconnect logs that client out, and an unregistered channel
 * has its security settings removed. Commands it does not handle, and all commands when no service
 * instance is set, go to the base class.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using RaldeRen.Communication;
using RaldeRen.Communication.Authorization;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Runtime.Security;


namespace RaldeRen.Communication.Authorization
{
    public class UserAuthenticationStub : StreamNetCommandServiceServer<UserAuthenticationNetCommandSerializer, IUserAuthenticationExecution, UserAuthenticationCommand>
    {
        internal UserAuthenticationStub(UserAuthenticationServer instance)
            : base(instance)
        {
        }

        /// <summary>
        /// Subscribes to disconnects on the given client before the channel is created. The cast
        /// throws InvalidCastException unless the client is a ChannelManagerClient.
        /// </summary>
        protected override ChannelConnection GetChannel(ChannelClient client)
        {
            ((ChannelManagerClient)client).ClientDisconnected += Client_ClientDisconnected;
            return client.CreateChannel<IUserAuthentication>();
        }

        /// <summary>
        /// Subscribes after the base start; OnStopChannel unsubscribes before the base stop,
        /// mirroring this order.
        /// </summary>
        protected override void OnStartChannel()
        {
            base.OnStartChannel();

            ((ChannelManagerClient)this.Channel.Client).ClientDisconnected += Client_ClientDisconnected;
            ((ChannelManagerClient)this.Channel.Client).ChannelUnregistered += Client_ChannelUnregistered;
        }

        protected override void OnStopChannel()
        {
            ((ChannelManagerClient)this.Channel.Client).ChannelUnregistered -= Client_ChannelUnregistered;
            ((ChannelManagerClient)this.Channel.Client).ClientDisconnected -= Client_ClientDisconnected;

            base.OnStopChannel();
        }

        /// <summary>
        /// Exceptions are swallowed so they do not reach the code that raised the event.
        /// </summary>
        private void Client_ChannelUnregistered(object sender, ChannelUnregisteredEventArgs e)
        {
            try
            {
                ((UserAuthenticationServer)this.ServiceInstance).OnChannelRemoved(e.Channel.ChannelUri);
            }
            catch
            {
            }
        }

        private void Client_ClientDisconnected(object sender, ClientDisconnectedEventArgs e)
        {
            try
            {
                ((UserAuthenticationServer)this.ServiceInstance).OnClientDisconnected(e.Client);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parameters are read by position. Log-in expects the user, the encrypted password, the
        /// domain and a token at positions 0 to 3, and the password is decrypted before the call.
        /// Each resulting task is followed by a response that holds its result or null, its status
        /// and any exception as XML.
        /// </summary>
        protected override void OnAsyncRequestCommandReceived(ClientInfo client, NetCommandBase<UserAuthenticationCommand> receivedCommand)
        {
            if (this.ServiceInstance != null)
            {
                if (receivedCommand is INetCommandGeneric netCommand)
                {
                    NetCommandGeneric<AsyncCommandBase> CreateResponse<T>(Task<T> t) =>
                        this.CreateAsyncNetCommandResponse(netCommand, t.GetResultOrNullObject(), t.ToAsyncStatus(), t.Exception?.ExceptionToXml());

                    // Called before any parameter is read.
                    this.HandleCancellationTokenParameters(receivedCommand);

                    if (receivedCommand.Header.Command == UserAuthenticationCommand.LogInUserAsync)
                    {
                        TaskHelper.SafeInvokeWithoutAwaitingAsync(() => this.ServiceInstance.LogInUserAsync(client,
                            netCommand.GetTypedParameter<string>(0),
                            CryptoHelper.Decrypt(netCommand.GetTypedParameter<string>(1)),
                            netCommand.GetTypedParameter<string>(2),
                            netCommand.GetTypedParameter<CancellationToken>(3)))
                            .ContinueWithNetCommandResponse(this, client, CreateResponse<bool>);
                        return;
                    }
                    else if (receivedCommand.Header.Command == UserAuthenticationCommand.GetUserRolesAsync)
                    {
                        TaskHelper.SafeInvokeWithoutAwaitingAsync(() => this.ServiceInstance.GetUserRolesAsync(client,
                            netCommand.GetTypedParameter<CancellationToken>(0)))
                            .ContinueWithNetCommandResponse(this, client, CreateResponse<AuthorizationRoles>);
                        return;
                    }
                    else if (receivedCommand.Header.Command == UserAuthenticationCommand.LogOutUserAsync)
                    {
                        TaskHelper.SafeInvokeWithoutAwaitingAsync(() => this.ServiceInstance.LogOutUserAsync(client,
                            netCommand.GetTypedParameter<CancellationToken>(0)))
                            .ContinueWithNetCommandResponse(this, client, CreateResponse<bool>);
                        return;
                    }
                    else if (receivedCommand.Header.Command == UserAuthenticationCommand.SetClientUriAsync)
                    {
                        // Runs synchronously. An exception is wrapped in a faulted task so that
                        // the response carries the error; this response has no result value.
                        Task task = Task.CompletedTask;
                        try
                        {
                            (this.ServiceInstance as IUserAuthenticationServer)?.AddClientApplicationUri(client.Id,
                                netCommand.GetTypedParameter<Uri>(0));
                        }
                        catch (Exception exception)
                        {
                            task = Task.FromException(exception);
                        }
                        task.ContinueWithNetCommandResponse(this, client,
                            t => this.CreateAsyncNetCommandResponse(netCommand, t.ToAsyncStatus(), t.Exception?.ExceptionToXml()));
                        return;
                    }
                }
            }

            // Reached for unhandled commands and when there is no service instance.
            base.OnAsyncRequestCommandReceived(client, receivedCommand);
        }
    }
}
