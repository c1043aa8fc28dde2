using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.Authorization;
#if false // UserAuthenticationCommand is built from UserAuthenticationCommand.cs (the fuller copy, with the wire values)
/// <summary>
/// Values are the command codes on the wire; append new entries, never reorder.
/// </summary>
public enum UserAuthenticationCommand
{
    None,
    Error,
    LogInUserAsync,
    GetUserRolesAsync,
    LogOutUserAsync,
    SetClientUriAsync
}
#endif

/// <summary>
/// Network proxy for IUserAuthentication; the methods are implemented explicitly and reached
/// through the interface.
/// </summary>
public class UserAuthenticationProxy : StreamNetCommandServiceClient<UserAuthenticationNetCommandSerializer, IUserAuthentication, UserAuthenticationCommand>, IUserAuthentication
{
    #region Implementation of IUserAuthentication

    Task<bool> IUserAuthentication.LogInUserAsync(string user, string password, string domain, CancellationToken ct = default)
    {
        return SendTaskWithCancellationTokenAsync<bool>(UserAuthenticationCommand.LogInUserAsync, user, password, domain, ct);
    }

    Task<AuthorizationRoles> IUserAuthentication.GetUserRolesAsync(CancellationToken ct)
    {
        return SendTaskWithCancellationTokenAsync<AuthorizationRoles>(UserAuthenticationCommand.GetUserRolesAsync, ct);
    }

    Task<bool> IUserAuthentication.LogOutUserAsync(CancellationToken ct)
    {
        return SendTaskWithCancellationTokenAsync<bool>(UserAuthenticationCommand.LogOutUserAsync, ct);
    }


    /// <summary>
    /// Internal only
    /// </summary>
    /// <param name="clientUri"></param>
    /// <returns></returns>
    internal Task SetClientUriAsync(Uri clientUri, CancellationToken ct = default)
    {
        return SendTaskWithCancellationTokenAsync(UserAuthenticationCommand.SetClientUriAsync, clientUri, ct);
    }
    #endregion

    protected override Uri GetChannelUri()
    {
        return ServiceUri.Create<IUserAuthentication>();
    }
}
