using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;

namespace RaldeRen.Communication.Authorization;

public interface IUserAuthentication
{
    /// <summary>
    /// Logins the user.
    /// </summary>
    /// <param name="user">The user.</param>
    /// <param name="password">crypted!!!</param>
    /// <param name="domain">The domain.</param>
    /// <returns></returns>
    Task<bool> LogInUserAsync(string user, string password, string domain, CancellationToken ct = default);

    /// <summary>
    /// Returns the role mask of the user logged in on this connection.
    /// </summary>
    Task<AuthorizationRoles> GetUserRolesAsync(CancellationToken ct = default);

    Task<bool> LogOutUserAsync(CancellationToken ct = default);
}
