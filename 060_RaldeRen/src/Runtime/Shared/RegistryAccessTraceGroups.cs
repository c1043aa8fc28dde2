/*
 * Trace flags for registry access; Read and Write combine to 3.
 */
using System;

namespace RaldeRen.Runtime.Shared
{
    [Flags]
    public enum RegistryAccessTraceGroups : uint
    {
        Read    = 0x00000001,
        Write   = 0x00000002,
    }
}
