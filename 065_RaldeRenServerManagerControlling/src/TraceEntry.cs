namespace RaldeRen.ServerManager.Controlling;

using System;
using RaldeRen.Diagnostics;

/// <summary>
/// Container class of a single debug trace entry.
/// </summary>
public class TraceEntry
{
    /// <summary>
    /// Time of trace entry creation.
    /// </summary>
    public DateTime Timestamp { get; set; }

    /// <summary>
    /// Source application (e.g. ProcessID).
    /// </summary>
    public string ApplicationId { get; set; }

    /// <summary>
    /// Trace module as defined in the trace sources.
    /// </summary>
    public string ModuleName { get; set; }

    /// <summary>
    /// Trace level of the entry.
    /// </summary>
    public DebugTraceLevel Level { get; set; }

    /// <summary>
    /// Trace entry message.
    /// </summary>
    public string Text { get; set; }
}
