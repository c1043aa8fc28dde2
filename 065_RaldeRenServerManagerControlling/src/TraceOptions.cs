namespace RaldeRen.ServerManager.Controlling;

/// <summary>
/// Set of options used for get trace data.
/// </summary>
/// <seealso cref="TraceEventsControl.GetTraceEntriesAsync(TraceOptions, System.Threading.CancellationToken)" />
public class TraceOptions
{
    /// <summary>
    /// Applications (e.g. ProcessID) to get trace entries for. <see langword="null"/> = all.
    /// </summary>
    public string ApplicationId { get; set; }

    /// <summary>
    /// Includes debug entries.
    /// </summary>
    public bool ShowDebug { get; set; }

    /// <summary>
    /// Includes informational entries.
    /// </summary>
    public bool ShowInformational { get; set; }

    /// <summary>
    /// Includes error entries.
    /// </summary>
    public bool ShowError { get; set; }

    /// <summary>
    /// Includes exception entries.
    /// </summary>
    public bool ShowException { get; set; }

    /// <summary>
    /// Search string to filter log entries.
    /// </summary>
    public string SearchString { get; set; }
}
