using RaldeRen.Diagnostics;
using RaldeRen.Diagnostics.Communication;

namespace RaldeRen.ServerManager.Controlling;

/// <summary>
/// Trace-event configuration of one module of an application, kept current from the
/// configuration-changed notifications that <see cref="ApplicationEventConfiguration"/> receives.
/// </summary>
public class ModuleEventConfiguration
{
    internal ModuleEventConfiguration(ApplicationEventConfiguration application, TraceModuleGroup group)
    {
        ModuleName = group.ModuleName;
        DebugTraceConfigurationChanged(group);
    }

    public string ModuleName { get; }

    public DebugTraceLevel Level { get; private set; }

    public IReadOnlyList<TraceFlag> TraceFlags { get; private set; } = Array.Empty<TraceFlag>();

    internal void DebugTraceConfigurationChanged(TraceModuleGroup group)
    {
        Level = group.Level;
        TraceFlags = group.TraceFlags ?? Array.Empty<TraceFlag>();
    }
}
