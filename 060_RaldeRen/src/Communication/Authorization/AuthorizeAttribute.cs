/*
 * Attribute that may be placed several times on a service interface, method or event.
 */
using System;
using RaldeRen.Communication.NetCommand;

namespace RaldeRen.Communication.Authorization;

[AttributeUsage( AttributeTargets.Method       |
                AttributeTargets.Event        |
                AttributeTargets.Interface, Inherited = true, AllowMultiple = true )]
public class AuthorizeAttribute : Attribute
{
    private Uri uri;

    public AuthorizationRoles Role { get; set; }

    public string Uri { get; set; }

    public bool Local { get; set; }

    /// <summary>
    /// A user passes when the Role flags are all present in the user's roles: with Role
    /// Config|Execute (6) and user roles View|Config (3), HasFlag is false. If that fails and no
    /// Uri is set, only the Local case can pass, with the owner on the user's machine. Otherwise
    /// the client URI must match, and with Local set the machines must match too.
    /// </summary>
    public bool AuthorizeMethodInvocation(IUserInfo userInfo, ChannelInfo channelInfo)
    {
        if (userInfo == null)
        {
            return false;
        }

        if (!userInfo.IsAuthorizationRequired)
        {
            return true;
        }

        if (Role != AuthorizationRoles.None && userInfo.Roles.HasFlag(Role))
        {
            return true;
        }

        if (string.IsNullOrEmpty(Uri))
        {
            return Local && channelInfo.Owner.MachineName == userInfo.MachineName;
        }

        // The parsed Uri is kept, so the Uri string is parsed only on the first check that reaches
        // here.
        if (uri == null)
        {
            uri = new Uri(Uri);
        }

        return uri == userInfo.ClientUri && (!Local || channelInfo.Owner.MachineName == userInfo.MachineName);
    }
}
