/*
 * Turns credentials into a Guid token and maps that token to roles.
 */
using System;

namespace RaldeRen.Communication.Authorization;

public interface IUserIdentity
{
    Guid Authenticate(string user, string password, string domain);

    AuthorizationRoles GetUserRole(Guid userToken);
}
