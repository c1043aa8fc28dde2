/*
 * Flags that select which project deployment trace groups are written. The enum has no zero
 * member.
 */
using System;


namespace RaldeRen.RuntimeManagement.Diagnostics
{
    [Flags]
    public enum ProjectDeploymentTraceGroups : uint
    {
        General = 0x1,
        WriteFile = 0x2,
        ReadFile = 0x4,
        Pack = 0x8,
        Unpack = 0x10,
        Delete = 0x20,
        Move = 0x40,
        Metadata = 0x80,
        Duration = 0x100,
        DeviceSettings = 0x200
    }
}
