/*
 * Declares a callback that receives single trace entries, and the runtime-management trace groups
 * as bit flags. Groups combine into one mask; for example Authentification | ShutDown gives
 * 0x18000.
 */
using System;

using RaldeRen.Diagnostics.Communication;



namespace RaldeRen.Diagnostics
{
    public interface INotifyDebugTraceCallback
    {
        void OnWriteTraceEntry(RemTraceEntry entry);
    }

    [Flags]
    public enum RuntimeManagementTraceGroups : uint
    {
        None = 0,
        ServerManager = 0x01,
        /// <summary>
        /// Bit 0x02 has no member.
        /// </summary>
        LockStates = 0x04,
        FunctionCalls = 0x08,
        ObjectGeneration = 0x10,
        Initialization = 0x20,
        ProjectConfiguration = 0x40,
        RuntimeAdministration = 0x80,
        TraceConfiguration = 0x100,
        ApplicationExecution = 0x200,
        ApplicationProcessStart = 0x400,
        ApplicationProcessSnapshot = 0x800,
        ProjectServerConfiguration = 0x1000,
        RegistryAccess = 0x2000,
        ExceptionCallStack = 0x4000,
        Authentification = 0x8000,
        ShutDown = 0x10000,
        ProjectServerProcess = 0x20000,
        ServiceConfiguration = 0x40000,
        License = 0x80000,
        Dongle = 0x100000,
        Processes = 0x200000,
        Unspecified = 0x400000,
    };
}
