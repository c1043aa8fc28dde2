/*
 * A flag set naming event sources: each member is a distinct single bit, so sources combine with
 * bitwise OR, e.g. Alarm | Trend = 0x80 | 0x40 = 0xC0.
 */
using System;

namespace RaldeRen.PDBLink
{
    [Flags]
    public enum PDBEventSource
    {
        /// <summary>
        /// No member has the value zero, so default(PDBEventSource) matches no named source.
        /// </summary>
        DataAccess = 0x00000001,
        UserManagement = 0x00000002,
        System = 0x00000004,
        Connection = 0x00000008,
        Project = 0x00000010,
        LanguageSwitching = 0x00000020,
        Trend = 0x00000040,
        Alarm = 0x00000080,
        Recipe = 0x00000100,
        Redundancy = 0x00000200,
        Logging = 0x00000400,
        Forms = 0x00000800,
        Drivers = 0x00001000,
        Application = 0x00002000,
        // Used by the runtime client link (088 PDBLinker, ServerProxyRedundancy, ServerProxyRemoteBase).
        PDBLinkClient = 0x00004000,
        _CsPDBLink = 0x00008000,
        Text = 0x00010000,
        Client = 0x00020000
    }
}
