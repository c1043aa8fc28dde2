/*
 * Read-only view of a caller's client URI, roles, machine, user name and authorization state.
 */
using System;

namespace RaldeRen.Communication.Authorization;

public interface IUserInfo
{
    bool IsAuthorizationRequired { get;  }

    Uri ClientUri { get; }
    AuthorizationRoles Roles { get; }

    bool IsAuthorized { get; }

    string MachineName { get; }

    string UserName { get; }
}
