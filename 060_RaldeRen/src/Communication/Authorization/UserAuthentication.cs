using System;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Communication.Authorization;

// User authentication

public interface IUserAuthentication
{
    /// <summary>
    /// Logs in a user.
    /// </summary>
    /// <returns>True, if at least one user role is given to the logged in user.</returns>
    Task<bool> LogInUserAsync(string user, string password, string domain, CancellationToken ct = default);

    /// <summary>
    /// Gets the roles of the currently logged-in user.
    /// </summary>
    Task<AuthorizationRoles> GetUserRolesAsync(CancellationToken ct = default);

    /// <summary>
    /// Logs out a user.
    /// </summary>
    /// <returns>True, if no user role is assigned to the logged out user.</returns>
    Task<bool> LogOutUserAsync(CancellationToken ct = default);
}

/// <summary>
/// Server-side twin of IUserAuthentication: each call carries the ClientInfo of the caller, so one
/// login state is kept per client Uri rather than per process.
/// </summary>
public interface IUserAuthenticationExecution
{
    /// <summary>
    /// Logs in a user according to <c>clientInfo.Uri</c>.
    /// </summary>
    /// <returns>True, if at least one user role is given to the logged in user.</returns>
    Task<bool> LogInUserAsync(ClientInfo clientInfo, string user, string password, string domain, CancellationToken ct = default);

    /// <summary>
    /// Gets the roles of the currently logged-in user according to <c>clientInfo.Uri</c>.
    /// </summary>
    Task<AuthorizationRoles> GetUserRolesAsync(ClientInfo clientInfo, CancellationToken ct = default);

    /// <summary>
    /// Logs out a user according to <c>clientInfo.Uri</c>.
    /// </summary>
    /// <returns>True, if no user role is assigned to the logged out user.</returns>
    Task<bool> LogOutUserAsync(ClientInfo clientInfo, CancellationToken ct = default);
}

/// <summary>
/// Combines per-client login with per-channel authorisation, so one server object answers both the
/// user and the channel questions.
/// </summary>
public interface IUserAuthenticationServer : IUserAuthenticationExecution, IClientAuthorizationExecution
{
    /// <summary>
    /// Decides whether clientInfo may use the channel at channelUri.
    /// </summary>
    bool CheckClientAccess(Uri channelUri, ClientInfo clientInfo);

    void AddClientApplicationUri(Guid clientId, Uri channelUri);


    event EventHandler<ClientUserChangedEventArgs> ClientUserChangedEvent;
}
