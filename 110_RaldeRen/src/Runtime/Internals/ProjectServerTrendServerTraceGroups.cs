/*
 * Bit flags that pick which trend-server activities are traced, one bit each from bit 0 to bit 9,
 * so groups combine with bitwise OR.
 */
using System;

namespace RaldeRen.Runtime.Internals
{
    [Flags]
    public enum ProjectServerTrendServerTraceGroups : UInt32
    {
        OpenAndCloseArchive = 1 << 0,
        SaveData = 1 << 1,
        GetData = 1 << 2,
        FunctionCalls = 1 << 3,
        CyclicFunctionCalls = 1 << 4,
        TrendTicker = 1 << 5,
        LockStates = 1 << 6,
        EnumFunctions = 1 << 7,
        ValuesDroppedByHysteresis = 1 << 8,
        FilterResults = 1 << 9
    }
}
