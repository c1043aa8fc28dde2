/*
 * Bit flags that pick which runtime-adapter areas are traced; None (0) turns tracing off, and
 * values combine with bitwise OR.
 */
using System;

namespace RaldeRen.Runtime.Internals
{
    [Flags]
    public enum RuntimeAdapterTraceGroups : UInt32
    {
        None = 0,
        SystemStartup = 1 << 0,
        SystemShutdown = 1 << 1,

        /// <summary>
        /// Bits 2 through 12 have no name here, so ServiceFunctions starts at bit 13.
        /// </summary>
        ServiceFunctions = 1 << 13,

        AlarmFunctions = 1 << 14,
        AlarmEvents = 1 << 15,

        TrendingFunctions = 1 << 16,
        TrendingEvents = 1 << 17,

        RecipeFunctions = 1 << 18,
        RecipeEvents = 1 << 19,

        TextFunctions = 1 << 20,
        TextEvents = 1 << 21,

        KernelFunctions = 1 << 22,
        KernelEvents = 1 << 23,

        UnitFunctions = 1 << 24,
        UnitEvents = 1 << 25,

        UserFunctions = 1 << 26,
        UserEvents = 1 << 27,

        LoggingFunctions = 1 << 28,
        LoggingEvents = 1 << 29,

        OpcFunctions = 1 << 30,
        /// <summary>
        /// 1u is required because 1 &lt;&lt; 31 as an int is negative and is not a valid UInt32
        /// constant.
        /// </summary>
        FileManagementFunctions = 1u << 31
    }
}
