/*
 * Converts between trace entries and the one-line text form "sign timestamp [thread] #application#
 * <module> message". It also decides which lines a given RemOptions shows. The leading sign
 * character sets the level when a line is parsed, and ToLogEventInfo maps trace levels onto NLog
 * levels for writing.
 */
using System.Text.RegularExpressions;
using NLog;
using RaldeRen.Diagnostics;
using RaldeRen.Diagnostics.Communication;

namespace RaldeRen.ServerManager;

internal static class RemTraceEntryExtensions
{
    /// <summary>
    /// The groups are the sign character, a space-free timestamp, the thread id, the application
    /// id, the module name, and the rest of the line as the message.
    /// </summary>
    private static readonly Regex regexTraceLine = new("(\\S) (\\S+) \\[(.+?)\\] #(.+?)# <(.+?)> (.+)", RegexOptions.Compiled);

    /// <summary>
    /// Null options show every line. Otherwise the level flags are OR-ed, and a non-empty search
    /// string must also appear, as a case-sensitive ordinal substring. For example, with only
    /// ShowError set, a line beginning "!" passes, and with SearchString "Disk" it also needs to
    /// contain "Disk".
    /// </summary>
    public static bool When(this string traceLine, RemOptions options)
    {
        if (options == null)
        {
            return true;
        }
        var debugTraceLevel = traceLine.ToDebugTraceLevel();
        var result = options.ShowDebug && debugTraceLevel >= DebugTraceLevel.Debug;
        result |= options.ShowInformational && debugTraceLevel == DebugTraceLevel.Informational;
        result |= options.ShowError && debugTraceLevel == DebugTraceLevel.Error;
        result |= options.ShowException && debugTraceLevel == DebugTraceLevel.Exception;
        if (result && !string.IsNullOrEmpty(options.SearchString))
        {
            return traceLine.Contains(options.SearchString);
        }
        return result;
    }

    public static RaldeRen.Diagnostics.Communication.RemTraceEntry FromTraceLine(this string traceLine)
    {
        // A line the pattern doesn't match leaves every group empty, so DateTime.Parse throws a
        // FormatException on the empty timestamp.
        var match = regexTraceLine.Match(traceLine);
        var debugTraceLevel = match.Groups[1].Value.ToDebugTraceLevel();
        var dateTime = match.Groups[2].Value;
        var threadId = match.Groups[3].Value;
        var applicationId = match.Groups[4].Value;
        var moduleName = match.Groups[5].Value;
        var text = match.Groups[6].Value;
        var traceEntry = new RaldeRen.Diagnostics.Communication.RemTraceEntry
        {
            Level = debugTraceLevel,
            Timestamp = DateTime.Parse(dateTime),
            ApplicationId = applicationId,
            ModuleName = moduleName,
            Text = text
        };
        return traceEntry;
    }

    private static DebugTraceLevel ToDebugTraceLevel(this string traceLine)
    {
        if (string.IsNullOrEmpty(traceLine))
        {
            return DebugTraceLevel.Trace;
        }
        // Only the first character is read. The "|" sign and any unknown character fall to Trace.
        switch (traceLine[0])
        {
            case '[':
                return DebugTraceLevel.FunctionEntry;
            case ']':
                return DebugTraceLevel.FunctionExit;
            case '-':
                return DebugTraceLevel.Debug;
            case '>':
                return DebugTraceLevel.Informational;
            case '!':
                return DebugTraceLevel.Error;
            case 'X':
                return DebugTraceLevel.Exception;
            default:
                return DebugTraceLevel.Trace;
        }
    }

    public static LogEventInfo? ToLogEventInfo(this RemTraceEntry debugTraceEventArg)
    {
        static LogLevel ToLogLevel(DebugTraceLevel l)
        {
            switch (l)
            {
                // The three function levels all become NLog Trace, so after rendering and parsing
                // they come back as Trace through the "|" sign.
                case DebugTraceLevel.FunctionTrace:
                case DebugTraceLevel.FunctionEntry:
                case DebugTraceLevel.FunctionExit:
                    return LogLevel.Trace;
                case DebugTraceLevel.Debug:
                    return LogLevel.Debug;
                case DebugTraceLevel.Informational:
                    return LogLevel.Info;
                case DebugTraceLevel.Error:
                    return LogLevel.Error;
                case DebugTraceLevel.Exception:
                    return LogLevel.Fatal;
                case DebugTraceLevel.Undefined:
                default:
                    return LogLevel.Debug;
            }
        }

        if (debugTraceEventArg == null)
        {
            return null;
        }

        var nLogLevel = new LogEventInfo();
        nLogLevel.Level = ToLogLevel(debugTraceEventArg.Level);
        nLogLevel.TimeStamp = debugTraceEventArg.Timestamp;
        // Trailing line breaks are trimmed so each entry stays a single line that the trace-line
        // pattern can match.
        nLogLevel.Message = debugTraceEventArg.Text.TrimEnd('\r', '\n');
        return nLogLevel;
    }
}
