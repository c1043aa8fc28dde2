using System;
using System.Threading.Tasks;
using RaldeRen.Diagnostics.Communication;

namespace RaldeRen.Communication.Authorization;

public interface IClientAuthorization
{
    Task<Uri> GetClientUriAsync(Guid clientId);

    /// <summary>
    /// Returns the current role mask of a connected client.
    /// </summary>
    Task<AuthorizationRoles> GetClientUserRolesAsync(Guid clientId);

    /// <summary>
    /// Set channel authentication.
    /// </summary>
    /// <param name="channelUri">The channel uri.</param>
    /// <param name="roles">The allowed roles for access to the channel.</param>
    /// <param name="applications">
    /// An optional array of applications that are allowed to connect to the channel.
    /// This reduces the attack surface for spoofing attacks.
    /// </param>
    /// <param name="local">
    /// Specifies whether the channel is only accessible from localhost.
    /// </param>
    Task SetChannelAuthenticationAsync(Uri channelUri, AuthorizationRoles roles, Uri[] applications, bool local);

    /// <summary>
    /// Raised when a client's roles or URI change.
    /// </summary>
    event EventHandler<ClientUserRolesChangedEventArgs> ClientUserRoleChanged;
}
