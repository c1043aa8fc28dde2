using System;

namespace RaldeRen.Communication.Authorization;

/// <summary>
/// Bit values; 8 is unused, so Admin is 16 and all roles make 23.
/// </summary>
[Flags]
public enum AuthorizationRoles
{
    None = 0,

    View = 1,

    Config = 2,

    Execute = 4,

    Admin = 16,

    /// <summary>
    /// Reading, as the license manager names viewing.
    /// </summary>
    Read = View,

    /// <summary>
    /// Writing, as the license manager names configuring.
    /// </summary>
    Write = Config,
}
