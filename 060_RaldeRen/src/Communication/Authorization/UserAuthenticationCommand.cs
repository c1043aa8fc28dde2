using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.Authorization;

/// <summary>
/// Command codes travel as ints, so None and Error reuse the CommandBase values and each member's
/// position after the custom start is part of the wire format.
/// </summary>
public enum UserAuthenticationCommand
{
    None = (int)CommandBase.None,
    Error = (int)CommandBase.Error,

    /// <remarks>Params: string user, string password, string domain;
    /// Returns: bool</remarks>
    LogInUserAsync = (int)StreamCommandBase.FirstCustomCommand,
    /// <remarks>Params: ;
    /// Returns: AuthorizationRoles</remarks>
    GetUserRolesAsync,
    /// <remarks>Params: ;
    /// Returns: bool</remarks>
    LogOutUserAsync,


    // Client authorization
    /// <remarks>Params: string channelUri, int roles, Uri[] applications;</remarks>
    SetClientUriAsync
}
