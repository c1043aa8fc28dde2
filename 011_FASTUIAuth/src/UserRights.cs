/*
 * Rights are bit flags over an unsigned 32-bit value and combine with OR, e.g. VIEW|MODIFY gives
 * 3.
 */
using System;

namespace FAST.UI.Auth
{
    /// <summary>
    /// User right for authentication
    /// </summary>
    [Flags]
    public enum UserRights : UInt32
    {
        USERDB_RIGHT_NONE = 0,

        USERDB_RIGHT_VIEW = 1,
        USERDB_RIGHT_MODIFY = 2,
        USERDB_RIGHT_EXECUTE = 4,
        USERDB_RIGHT_ADD_REMOVE = 8,

        /// <summary>
        /// Covers the top eight bits, so it never overlaps the low rights; ALL sets all 32 bits.
        /// </summary>
        USERDB_RIGHT_OEM = 0xFF000000,
        USERDB_RIGHT_ALL = 0xFFFFFFFF
    }
}
