namespace RaldeRen.ServerManager.Controlling;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics.Communication;

/// <summary>
/// Debug trace entry querying.
/// </summary>
public class TraceEventsControl
{
    private readonly AsyncLazy<TraceEventsConfiguration> traceEventsConfiguration;

    private readonly ProxyManager<IDebugTraceViewer2> viewerProxy;

    internal TraceEventsControl(ProxyManager<IDebugTraceViewer2> debugTraceViewer,
        ProxyManager<IDebugTraceConfiguration> debugTraceConfigProxyManager)
    {
        this.viewerProxy = debugTraceViewer;
        // Configuration is created on first request and shared afterwards, so the application list
        // is fetched at most once per control.
        this.traceEventsConfiguration = new AsyncLazy<TraceEventsConfiguration>(ct =>
            TraceEventsConfiguration.CreateAsync(debugTraceConfigProxyManager, ct));
    }

    /// <summary>
    /// Gets trace entries matching the specified options.
    /// </summary>
    /// <param name="options">Collection of options.</param>
    /// <param name="cancellation">A token used for cooperative cancellation.</param>
    /// <returns>An instance that provides paged trace entries.</returns>
    public async Task<TraceEntryProvider> GetTraceEntriesAsync(TraceOptions options,
        CancellationToken cancellation = default)
    {
        // Options must not be null; they are converted before the call.
        var traceEntryStream = await this.viewerProxy
            .InvokeTask(itf => itf.GetTraceDataAsync(options.ToRemTraceOptions()), cancellation)
            .ConfigureAwait(false);
        return new TraceEntryProvider(options, traceEntryStream);
    }

    /// <summary>
    /// Gets the header information of debug trace message archive files.
    /// </summary>
    public async Task<System.Collections.Generic.IEnumerable<TraceHeaderInformation>>
        GetTraceHeaderInformationAsync()
    {
        return (await this.viewerProxy.InvokeTask(itf => itf.GetTraceHeaderInformationAsync(), CancellationToken.None)
            .ConfigureAwait(false)).ToTraceHeaderInformation();
    }

    /// <summary>
    /// Gets the trace event configuration data.
    /// </summary>
    public Task<TraceEventsConfiguration> GetTraceEventsConfigurationAsync(
        CancellationToken cancellation = default)
    {
        return this.traceEventsConfiguration.GetValueAsync(cancellation);
    }

    /// <summary>
    /// Container class of a trace entry page as a result of <see cref="TraceEventsControl.TraceEntryProvider.FetchAsync" />.
    /// </summary>
    public class TraceEntryResult
    {
        /// <summary>
        /// Represents all available entries.
        /// </summary>
        public TraceEntry[] Entries { get; set; }

        /// <summary>
        /// Represents the number of all available entries.
        /// </summary>
        public long TotalEntries { get; set; }
    }

    /// <summary>
    /// Class for paged access to trace entries.
    /// </summary>
    public class TraceEntryProvider : IDisposable
    {
        /// <summary>
        /// Init TraceEntryProvider instance
        /// </summary>
        /// <param name="options">Requested trace options</param>
        /// <param name="traceEntryStream">Stream containing requested trace</param>
        /// <exception cref="ArgumentNullException">traceEntryStream is null</exception>
        public TraceEntryProvider(TraceOptions options, IDynamicReadOnlyStream<RemTraceEntry> traceEntryStream)
        {
            this.TraceEntryStream = traceEntryStream ?? throw new ArgumentNullException(nameof(traceEntryStream));
            this.Options = options;
        }

        internal IDynamicReadOnlyStream<RemTraceEntry> TraceEntryStream { get; set; }

        /// <summary>
        /// Options used for query operation.
        /// </summary>
        public TraceOptions Options { get; set; }

        /// <summary>
        /// Fetches entries of matching entries.
        /// </summary>
        /// <param name="startIndex">Offset of the first result.</param>
        /// <param name="count">Maximum number of results.</param>
        /// <param name="cancellation">A token used for cooperative cancellation.</param>
        /// <returns>A batch of entries, beginning from <paramref name="startIndex" /> to <paramref name="count" />.</returns>
        public async Task<TraceEntryResult> FetchAsync(int startIndex, int count,
            CancellationToken cancellation = default)
        {
            // Stream state is checked before reading, so a cancelled or faulted query surfaces on
            // each fetch, not only the first.
            if (this.TraceEntryStream.Status == StreamOperationStatus.Canceled)
            {
                throw new OperationCanceledException();
            }

            if (this.TraceEntryStream.Status == StreamOperationStatus.Faulted)
            {
                throw (Exception)this.TraceEntryStream.Completion?.Exception ??
                      new InvalidOperationException("stream faulted with unknown error");
            }

            // Clamped to the entries left after startIndex, e.g. Length 250, startIndex 200, count
            // 100 gives 50. A startIndex past the end makes this negative.
            var numberOfEntries = (int)Math.Min(count, this.TraceEntryStream.Length - startIndex);

            // Seek and read are separate awaits with no lock, so concurrent fetches on one
            // provider can interleave.
            await this.TraceEntryStream.SeekAsync(startIndex, System.IO.SeekOrigin.Begin);
            var entries = await this.TraceEntryStream.ReadAsync(numberOfEntries)
                .ConfigureAwait(false);

            // TotalEntries is read again after the read, so it reflects any growth of the stream
            // since the clamp.
            return new TraceEntryResult
                { TotalEntries = this.TraceEntryStream.Length, Entries = entries.Select(i => i.ToTraceEntry()).ToArray() };
        }

        public void Dispose()
        {
            this.TraceEntryStream?.Dispose();
        }
    }
}
