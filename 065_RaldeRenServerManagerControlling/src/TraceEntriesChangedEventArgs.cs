namespace RaldeRen.ServerManager.Controlling;

using System;
using System.Collections.Generic;

/// <summary>
/// Trace entry archive changes.
/// </summary>
public class TraceEntriesChangedEventArgs
{
    /// <summary>
    /// Identification and time stamp of last change.
    /// </summary>
    public DateTime LastChange { get; set; }

    /// <summary>
    /// New trace entries.
    /// </summary>
    public IEnumerable<TraceEntry> AddedEntries { get; set; }
}
