/*
 * Sends remote trace entries into NLog and serves the buffered, rendered lines back to readers.
 * Log hands each entry to the static DebugTrace logger with its module, application id and groups
 * as event properties, then tells every open stream that data was added. GeTraceEntries creates
 * those streams, which register in a shared set guarded by locking the set itself. On demand they
 * read the memory target's lines, filter them by RemOptions and parse them back into entries.
 * Render formats an entry with the built-in view layout, whose one-line shape is what
 * FromTraceLine parses.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Microsoft.Extensions.Hosting;
using NLog;
using NLog.Layouts;
using NLog.Targets;
using RaldeRen.Diagnostics.Communication;
using NLog.Config;
using System.Diagnostics;
using RaldeRen.Communication.NetCommand;
using RaldeRen.NetCommands;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.ServerManager;

public class NLogDebugTraceFile : IDisposable
{
    private const string LoggingConfigFileName = "ServerManager.NLog.config";
    private const int MaxViewLogsCount = 5000;
    private const string DefaultViewLogHeaderSeparator = "==============================================================================================";
    private const string DefaultViewLogLayout = "${var:LevelSign} ${date:format=o} [${pad:padding=3:fixedlength=true:${threadid}}] #${event-properties:item=ApplicationId}# <${event-properties:item=EventSource}> ${message}";
    /// <summary>
    /// Turns a level into one sign character, for example Debug gives "-" and Error gives "!".
    /// Levels missing from the list, such as Warn, print their full name instead, and
    /// ToDebugTraceLevel reads its first letter W as Trace.
    /// </summary>
    private const string LevelSignLayout = "${level:when=level!=LogLevel.Trace and level!=LogLevel.Debug and level!=LogLevel.Info and level!=LogLevel.Error and level != LogLevel.Fatal}" +
        "${when:when=level==LogLevel.Trace:inner=|}" +
        "${when:when=level==LogLevel.Debug:inner=-}" +
        "${when:when=level==LogLevel.Info:inner=${literal:text=>}}" +
        "${when:when=level==LogLevel.Error:inner=!}" +
        "${when:when=level==LogLevel.Fatal:inner=X}";
    private MemoryTarget? memoryTarget;
    private readonly HashSet<DynamicReadOnlyNLogStream> streamHandler = new();
    private static readonly Logger logger = LogManager.GetLogger("DebugTrace");
    private static readonly string DefaultLoggingConfigEmbeddedFileName = typeof(NLogDebugTraceFile).Namespace + ".Configurations.Default.NLog.config";
    /// <summary>
    /// The level-sign layout is pasted in place of the variable, so Render does not depend on a
    /// LevelSign variable being defined in a loaded NLog config.
    /// </summary>
    private static readonly SimpleLayout defaultCompleteViewLogLayout = new(DefaultViewLogLayout.Replace("${var:LevelSign}", LevelSignLayout));
    private volatile bool safeState;

    public string FilePath { get; private set; }

    public static string AssemblyVersion
    {
        get
        {
            Assembly? assembly = Assembly.GetExecutingAssembly();
            if (assembly != null)
            {
                // Reads the file version of the assembly holding this class and falls back to
                // "unknown version" when no such attribute is present.
                object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                if (attributes != null && attributes.Length > 0)
                {
                    var fileVersionAttribute = attributes[0] as AssemblyFileVersionAttribute;
                    if (fileVersionAttribute != null)
                        return fileVersionAttribute.Version;
                }
            }
            return "unknown version";
        }
    }

    public string LogHeader { get; set; }

    public static string InstallationVersion
    {
        get
        {
            TorrerelRegistryKeys.GetBundleVersion(out var bundleCode, out var bundleVersion);
            return $"InstallationVersion: {bundleVersion} ({bundleCode})";
        }
    }

    public static string RuntimeVersions
    {
        get
        {
            var runtimeVersions = TorrerelRegistryKeys.GetInstalledRuntimeVersions();
            // An empty list still yields the prefix, giving "RuntimeVersions: ".
            return $"RuntimeVersions: {string.Join(", ", runtimeVersions)}";
        }
    }

    public static string DriverVersions
    {
        get
        {
            var driverVersions = TorrerelRegistryKeys.GetInstalledDriverVersions();
            return $"DriverVersions: {string.Join(", ", driverVersions)}";
        }
    }
    /// <summary>
    /// Deletes NLog.config directly under the given folder, and swallows any exception so a failed
    /// delete never reaches the caller.
    /// </summary>
    private static void DeleteOldLoggingConfigFile_Bug15068(string commonDataPath)
    {
        try
        {
            var oldNlogConfigFileName = Path.Combine(commonDataPath, "NLog.config");
            File.Delete(oldNlogConfigFileName);
        }
        catch (Exception)
        {
            // Ignore any error
        }
    }

    [SuppressMessage("Critical Code Smell", "S3236:Caller information arguments should not be provided explicitly", Justification = "Log information shall be from original source")]
    public bool Log(IEnumerable<RemTraceEntry> debugTraceEventArgs)
    {
        // InternalLog always returns true, so All logs every entry. An empty collection also
        // passes All and still notifies the streams.
        if (debugTraceEventArgs.All(InternalLog))
        {
            // Streams are notified once per call, not once per entry.
            return NotifyStreams();
        }
        return false;
    }

    [SuppressMessage("Critical Code Smell", "S3236:Caller information arguments should not be provided explicitly", Justification = "Log information shall be from original source")]
    public bool Log(RemTraceEntry traceEntry)
    {
        if (InternalLog(traceEntry))
        {
            return NotifyStreams();
        }
        return false;
    }

    /// <summary>
    /// Tells every open stream that entries were added. The streams are copied under the lock,
    /// so a stream opened or closed meanwhile does not break the loop; All stops at the first
    /// stream that returns false.
    /// </summary>
    private bool NotifyStreams()
    {
        DynamicReadOnlyNLogStream[] streams;
        lock (streamHandler)
        {
            streams = streamHandler.ToArray();
        }
        // LogAdded always returns true, so All reaches every copied stream.
        return streams.All(sh => sh.LogAdded());
    }

    [SuppressMessage("Critical Code Smell", "S3236:Caller information arguments should not be provided explicitly", Justification = "Log information shall be from original source")]
    private bool InternalLog(RemTraceEntry debugTraceEventArg)
    {
        // These property names match the event-properties items in the view layout, so a line
        // rendered from this event carries the application id and module name.
        logger.WithProperty("EventSource", debugTraceEventArg.ModuleName)
            .WithProperty("ApplicationId", debugTraceEventArg.ApplicationId)
            .WithProperty("GroupsInfo", debugTraceEventArg.GroupsInfo)
            .Log(debugTraceEventArg.ToLogEventInfo());
        return true;
    }

    /// <summary>
    /// Return all Log entries formated with the default layout
    /// No filter is applied, the logentries buffersize is limmited to <see cref="MaxViewLogsCount"/>
    /// </summary>
    /// <returns>A default formated log file content</returns>
    public string GetLogText()
    {
        // NLog is not initialized
        if (memoryTarget?.Logs == null)
        {
            return string.Empty;
        }
        // The result is the header, a separator line, then one line per buffered log line, with a
        // trailing newline.
        return LogHeader
               + Environment.NewLine
               + DefaultViewLogHeaderSeparator
               + Environment.NewLine
               + string.Join(Environment.NewLine, memoryTarget.Logs)
               + Environment.NewLine;
    }

    public IDynamicReadOnlyStream<RemTraceEntry>? GeTraceEntries(RemOptions options)
    {
        // Each call gets its own publisher. The new stream adds itself to streamHandler in its
        // constructor, so Log notifies it from then on.
        var dataSource = new ObservablePublisher<IEnumerable<RemTraceEntry>>();
        return new DynamicReadOnlyNLogStream(options, this.memoryTarget, this.streamHandler, dataSource);
    }

    public Task EnterSafeState()
    {
        this.safeState = true;
        // The targets are copied with ToArray before any are removed, so the configuration's
        // target list isn't changed while it is being enumerated.
        var allFilTargets = LogManager.Configuration?.AllTargets?.Where(target => target is FileTarget).ToArray();
        if (allFilTargets != null)
        {
            foreach (var target in allFilTargets)
            {
                // Removing every FileTarget leaves later entries going only to the remaining
                // targets, such as the memory buffer.
                LogManager.Configuration.RemoveTarget(target.Name);
            }
        }
        return Task.CompletedTask;
    }

    public static string Render(RemTraceEntry debugTraceEventArgs)
    {
        var nLogEvent = debugTraceEventArgs.ToLogEventInfo();
        // These are the same properties InternalLog attaches. An Error entry therefore renders as
        // a line starting with "!", which FromTraceLine maps back to Error.
        nLogEvent.Properties["EventSource"] = debugTraceEventArgs.ModuleName;
        nLogEvent.Properties["ApplicationId"] = debugTraceEventArgs.ApplicationId;
        nLogEvent.Properties["GroupsInfo"] = debugTraceEventArgs.GroupsInfo;
        return defaultCompleteViewLogLayout.Render(nLogEvent);
    }

    public void Dispose()
    {
        // Shutdown flushes and closes NLog's targets for the whole process, not just this logger.
        NLog.LogManager.Shutdown();
    }

    public IEnumerable<RemTraceHeaderInformation> GetTraceHeaderInformationAsync()
    {
        yield return new RemTraceHeaderInformation { Name = "AssemblyVersion", Value = AssemblyVersion };
        yield return new RemTraceHeaderInformation { Name = "FilePath", Value = FilePath };
        // Parses the oldest buffered line and takes its timestamp, which is null when the buffer
        // is empty.
        yield return new RemTraceHeaderInformation { Name = "FirstEntry", Value = this.memoryTarget.Logs.FirstOrDefault()?.FromTraceLine()?.Timestamp.ToString() };
    }

    private class DynamicReadOnlyNLogStream : DynamicReadOnlyStreamBase<RemTraceEntry>
    {
        private readonly RemOptions options;
        private readonly MemoryTarget memoryTarget;
        private readonly HashSet<DynamicReadOnlyNLogStream> handler;

        public DynamicReadOnlyNLogStream(RemOptions options, MemoryTarget memoryTarget, HashSet<DynamicReadOnlyNLogStream> handler, IObservable<IEnumerable<RemTraceEntry>> dataSource)
            : base(dataSource)
        {
            // The stream registers itself before its fields are set, so a notification can reach
            // it as soon as construction ends.
            lock (handler)
            {
                handler.Add(this);
            }
            this.options = options;
            this.memoryTarget = memoryTarget;
            this.handler = handler;
        }

        public bool LogAdded()
        {
            RaiseDataAdded();
            return true;
        }

        protected override long OnGetDataLength()
        {
            // Counting happens under the buffer's SyncRoot so lines aren't added while the
            // filtered count runs.
            lock (memoryTarget.Logs.SyncRoot)
            {
                return memoryTarget.Logs.Where(log => log.When(this.options)).Count();
            }
        }

        protected override Task<RemTraceEntry[]> OnReadAsync(long position, int count)
        {
            lock (memoryTarget.Logs.SyncRoot)
            {
                // Position and count refer to filtered lines. With position 10 and count 5, the
                // first 10 matching lines are skipped and the next 5 are parsed. Skip comes before
                // Select so skipped lines are never parsed. ToArray runs the query before the lock
                // is released.
                return Task.FromResult(memoryTarget.Logs
                    .Where(log => log.When(this.options))
                    .Skip((int)position)
                    .Select(l => l.FromTraceLine())
                    .Take(count)
                    .ToArray());
            }
        }

        protected override bool OnNewData(IEnumerable<RemTraceEntry> newData)
        {
            // Data pushed through the data source is refused, since content comes only from the
            // memory buffer.
            return false;
        }

        protected override Task OnCloseAsync()
        {
            lock (this.handler)
            {
                // HashSet.Remove ignores an absent item, so closing and then disposing the same
                // stream is harmless.
                this.handler.Remove(this);
            }
            return base.OnCloseAsync();
        }

        protected override void OnDispose(bool disposing)
        {
            lock (this.handler)
            {
                this.handler.Remove(this);
            }
            base.OnDispose(disposing);
        }
    }
}
