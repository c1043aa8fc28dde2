using System;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.Communication.Authorization;
using RaldeRen.Communication.NetCommand;

namespace RaldeRen.Diagnostics.Communication;

/// <summary>
/// Severity of an entry of the system logging
/// </summary>
public enum SystemLoggingSeverity
{
    Informational,
    Warning,
    Error,
    FatalError
}

/// <summary>
/// Writing an entry into the central system logging 
/// </summary>
public interface ISystemLogging
{
    /// <summary>
    /// Returns an alarm id, which ClearStateAsync needs to end that state.
    /// </summary>
    Task<int> SetStateAsync(LogEvent logEntry, DateTime timestamp, object?[] args);
    Task<bool> ClearStateAsync(DateTime timestamp, int alarmId);

    /// <summary>
    /// skipDebugTrace keeps the entry out of the debug trace.
    /// </summary>
    Task LogAsync(LogEvent logEntry, DateTime timestamp, object?[] args, bool skipDebugTrace = false);

    Task AddEventDefinitionsAsync(LogEventDefinition[] definitions);
}

/// <summary>
/// Access to the central system logging
/// </summary>
public interface ISystemLoggingViewer
{
    Task<LogEntry> GetLogEntriesAsync();

    Task<IDynamicReadOnlyStream<LogEntry>> GetLogEntryStreamAsync();

    Task<string[]> GetEntriesTextAsync(string language, LogEvent[] logEvents);

    event EventHandler<NewLogEntryEventArgs> NewLogEntry;
}
