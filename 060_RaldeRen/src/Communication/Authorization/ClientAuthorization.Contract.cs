/*
 * Command codes for IClientAuthorization calls; GetClientUriAsync is 6 and the following entries
 * are 7, 8 and 9.
 */
namespace RaldeRen.Communication.Authorization;

public enum ClientAuthorizationCommand
{
    None,
    Error,
    GetClientUriAsync = 6,
    GetClientUserRolesAsync,
    SetChannelAuthenticationAsync,
    ClientUserRoleChanged
}
