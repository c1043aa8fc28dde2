/*
 * Abstract base for client-side authorization lookups. The factory methods pick a remote or local
 * implementation, or return null when none is needed. Subclasses supply the client URI, role
 * lookups and channel authentication. A role-change callback writes the new roles into the channel
 * client's record for that client.
 */
using System;
using System.Net;
using System.Threading.Tasks;

namespace RaldeRen.Communication.Authorization
{
    public abstract class AuthorizationInfoClient : IDisposable, IClientAuthorization
    {
        #region statics
        public static AuthorizationInfoClient Create(ChannelClient client)
        {
            // When the channel needs no authentication this returns null, so callers must handle a
            // missing authorization client.
            if (!client.IsAuthentificationRequired)
            {
                return null;
            }

            return new RemoteAuthorizationInfoClient(client);
        }

        public static AuthorizationInfoClient Create(ChannelClient client, IClientAuthorizationExecution clientAuthorizationExecution)
        {
            // A null execution yields null rather than falling back to the remote variant.
            if (clientAuthorizationExecution == null)
            {
                return null;
            }

            return new LocalAuthorizationInfoClient(client, clientAuthorizationExecution);
        }

        #endregion statics

        protected AuthorizationInfoClient(ChannelClient client)
        {
            Client = client;
        }

        public abstract Task<Uri> GetClientUriAsync(Guid clientId);

        /// <summary>
        /// Remote access
        /// </summary>
        public ChannelClient Client { get; }

        public abstract Task<AuthorizationRoles> GetClientUserRolesAsync(Guid clientId);
        public abstract Task SetChannelAuthenticationAsync(Uri channelUri, AuthorizationRoles roles, Uri[] applications, bool local);

        event EventHandler<ClientUserRolesChangedEventArgs> IClientAuthorization.ClientUserRoleChanged
        {
            // Handlers added to the interface event are discarded; role changes reach clients only
            // through OnClientUserRoleChanged.
            add { }
            remove { }
        }

        protected void OnClientUserRoleChanged(object sender, ClientUserRolesChangedEventArgs e)
        {
            // An unknown client id is skipped by the null-conditional call.
            Client.GetClientInfo(e.ClientId)?.UpdateAuthorization(e.Roles, e.Uri, e.IsAuthorized);
        }

        public void Dispose()
        {
            // Subclasses release their resources in Dispose(bool).
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void Dispose(bool disposing);
    }
}
