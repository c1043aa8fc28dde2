/*
 * Event argument types for user and role changes; every property has an Order number, rising in
 * steps of three. ClientUserRolesChangedEventArgs is among the types registered with the client
 * authorization serializer.
 */
using System;
using RaldeRen.NetCommands;

namespace RaldeRen.Communication.Authorization;

public enum ClientUserChangedCause
{
    Login,
    Logout,
    AppUri,

    ChannelChanged,
}

public class ClientUserChangedEventArgs : EventArgs
{
    [Order(21)]
    public Guid ClientId { get; set; }

    [Order(24)]
    public string UserName { get; set; }

    [Order(27)]
    public string UserDomainName { get; set; }

    [Order(30)]
    public bool Login { get; set; }
}

public class ClientUserRolesChangedEventArgs : EventArgs
{
    [Order(36)]
    public Guid ClientId { get; set; }

    [Order(39)]
    public Uri Uri { get; set; }

    [Order(42)]
    public AuthorizationRoles Roles { get; set; }

    [Order(45)]
    public bool IsAuthorized { get; set; }
}
