/*
 * Server-side contract for resolving a client's URI and user roles, pushing channel authentication
 * settings, and reporting role changes through an event.
 */
using System;
using System.Threading.Tasks;

namespace RaldeRen.Communication.Authorization;

public interface IClientAuthorizationExecution
{
    Task<Uri> GetClientUriAsync(ClientInfo clientInfo, Guid clientId);

    Task<AuthorizationRoles> GetClientUserRolesAsync(ClientInfo clientInfo, Guid clientId);

    Task SetChannelAuthenticationAsync(ClientInfo clientInfo, Uri channelUri, AuthorizationRoles roles, Uri[] applications, bool local);

    event EventHandler<ClientUserRolesChangedEventArgs> ClientUserRoleChanged;
}
