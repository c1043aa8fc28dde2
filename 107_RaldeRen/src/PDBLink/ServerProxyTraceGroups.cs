/*
 * A flag set of server-proxy trace groups backed by uint, where each member is one bit. From
 * AlarmFunctions onward, each area pairs a Functions bit with the next-higher Events bit.
 */
using System;

namespace RaldeRen.PDBLink
{
    [Flags]
    public enum ServerProxyTraceGroups : uint
    {
        SystemStartup = 0x00000001,
        SystemShutdown = 0x00000002,
        ServiceFunctions = 0x00002000,
        /// <summary>
        /// Example: AlarmFunctions | AlarmEvents = 0x4000 | 0x8000 = 0xC000.
        /// </summary>
        AlarmFunctions = 0x00004000,
        AlarmEvents = 0x00008000,
        TrendingFunctions = 0x00010000,
        TrendingEvents = 0x00020000,
        RecipeFunctions = 0x00040000,
        RecipeEvents = 0x00080000,
        TextFunctions = 0x00100000,
        TextEvents = 0x00200000,
        KernelFunctions = 0x00400000,
        KernelEvents = 0x00800000,
        UnitFunctions = 0x01000000,
        UnitEvents = 0x02000000,
        UserFunctions = 0x04000000,
        UserEvents = 0x08000000,
        LoggingFunctions = 0x10000000,
        LoggingEvents = 0x20000000,
    }
}
