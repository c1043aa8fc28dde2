/*
 * Implements the debug-trace sink by printing each entry to the console as the upper-cased level
 * in brackets followed by the text; the group registration calls do nothing.
 */
using RaldeRen.Diagnostics;
using RaldeRen.Diagnostics.Communication;

namespace RaldeRen.ServerManager.Controlling;

internal class ConsoleDebugTrace : IDebugTrace
{
    public void RegisterTraceGroups(TraceApplicationConfiguration appConfig, Action<DebugTraceConfigurationChanges> configurationChanged)
    {
    }

    public void AddTraceGroup(string applicationId, TraceModuleGroup group)
    {
    }

    public void UnregisterTraceGroups(string applicationId)
    {
    }

    public void WriteThis(DateTime timestamp, string applicationId, string moduleName, DebugTraceLevel level, string?[] groupsInfo, string? text)
    {
        Console.WriteLine($"[{level.ToString().ToUpper()}] {text}");
    }
}
