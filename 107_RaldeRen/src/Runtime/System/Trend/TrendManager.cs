/*
 * Exposes a server's trend archives: archive and trend names, their properties, historical data
 * and trend on/off state, each fetched through the runtime client with the adapter cast to
 * ITrendAdapter. Archive names are fetched once and cached in an async lazy value. Initialize
 * builds that value, and ResumeAsync calls it again, so the first request after a resume fetches
 * fresh names. StartAsync registers a callback with the adapter, and each recorded batch is raised
 * as the TrendDataRecorded event.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System.Trend;
using RaldeRen.Runtime.System.UserManagement;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime.System.Trend
{
    internal class TrendManager : ITrendManager, ISystemManager
    {
        private readonly IServerRuntimeClient runtimeClient;

        /// <summary>
        /// Not readonly because Initialize replaces it on resume, which drops the cached names.
        /// </summary>
        private AsyncLazy<string[]?> archiveNamesLazy;


        public event EventHandler<TrendDataRecordedEventArgs>? TrendDataRecorded;

        public TrendManager(IServerRuntimeClient runtimeClient)
        {
            this.runtimeClient = runtimeClient;
            Initialize();
        }

        private void Initialize()
        {
            // await binds tighter than ??, so a null reply from GetArchivesAsync becomes an empty
            // array and the factory does not yield null.
            archiveNamesLazy = new AsyncLazy<string[]?>(async () => await runtimeClient.ExecuteServerAdapterFunction(async (adapter, clientInfo) => await ((ITrendAdapter)adapter).GetArchivesAsync(clientInfo)).ConfigureAwait(false) ?? new string[0]);
        }

        #region ISystemManager

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // Registration runs on the thread pool. The token only stops it from starting if the
            // token is already cancelled; it does not interrupt a registration in progress.
            return Task.Run(() =>
            {
                runtimeClient.ExecuteServerAdapterAction((serverAdapter, clientInfo) =>
                {
                    ((ITrendAdapter)serverAdapter).RegisterTrendDataRecordedHandler(clientInfo, HandleTrendDataRecorded);
                });
            }, cancellationToken);
        }

        public Task SuspendAsync()
        {
            return Task.CompletedTask;
        }

        public Task ResumeAsync()
        {
            // Replaces the lazy archive names before registering the data handler again, so later
            // GetArchiveNamesAsync calls query the server anew.
            Initialize();
            return StartAsync(CancellationToken.None);
        }

        #endregion

        public async Task<string[]?> GetArchiveNamesAsync()
        {
            return await archiveNamesLazy;
        }

        public Task<RemArchiveProps> GetArchivePropertiesAsync(string archiveName)
        {
            return runtimeClient.ExecuteServerAdapterFunction(async (adapter, clientInfo) => await ((ITrendAdapter)adapter).GetArchivePropertiesAsync(clientInfo, archiveName));
        }

        public Task<string[]?> GetTrendNamesAsync(string archiveName)
        {
            return runtimeClient.ExecuteServerAdapterFunction(async (adapter, clientInfo) => await ((ITrendAdapter)adapter).GetTrendsAsync(clientInfo, archiveName));
        }

        public Task<RemTrendProps> GetTrendInfoAsync(string archiveName, string trendName)
        {
            return runtimeClient.ExecuteServerAdapterFunction(async (adapter, clientInfo) => await ((ITrendAdapter)adapter).GetTrendInfoAsync(clientInfo, archiveName, trendName));
        }

        public Task<RemGetHistoricalTrendDataResult> GetHistoricalTrendDataAsync(string archiveName, string[] trendsNames, string? strFile, object? xFrom, object? xTo, int maxSamples)
        {
            return runtimeClient.ExecuteServerAdapterFunction(async (serverAdapter, clientInfo) => await ((ITrendAdapter)serverAdapter).GetHistoricalTrendDataAsync(clientInfo, archiveName, trendsNames, strFile, xFrom, xTo, maxSamples));
        }

        public Task<bool> SetTrendStateAsync(string archiveName, string[] trendNames, bool state)
        {
            return runtimeClient.ExecuteServerAdapterFunction(async (adapter, clientInfo) => await ((ITrendAdapter)adapter).SetTrendStateAsync(clientInfo, archiveName, trendNames, state));
        }

        #region Trend adapter queries

        private void HandleTrendDataRecorded(RemTrendDataChanges trendDataChanges)
        {
            // With no subscribers, the null-conditional call skips the invoke and the recorded
            // batch is dropped.
            TrendDataRecorded?.Invoke(this, new TrendDataRecordedEventArgs() { TrendData = trendDataChanges });
        }

        #endregion

    }
}
