/*
 * Local debug trace contract: an application registers its trace groups with a callback for
 * configuration changes, may add groups, writes entries, and unregisters them by application id.
 */
using System;
using RaldeRen.Communication;

namespace RaldeRen.Diagnostics.Communication;

// Local application version of debug trace

public interface IDebugTrace
{
    void RegisterTraceGroups(TraceApplicationConfiguration appConfig, Action<DebugTraceConfigurationChanges> configurationChanged);
    void AddTraceGroup(string applicationId, TraceModuleGroup group);
    void UnregisterTraceGroups(string applicationId);

    void WriteThis(DateTime timestamp, string applicationId, string moduleName, DebugTraceLevel level, string[] groupsInfo,
                   string text);
}
