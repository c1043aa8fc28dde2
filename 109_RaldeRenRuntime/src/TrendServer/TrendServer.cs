/*
 * Hosts the runtime trend service. On creation it registers itself under two service interfaces.
 * On init it resolves the variable, storage and language services and builds an ArchiveObject,
 * with one TrendObject per configured trend, for each enabled archive. On activation it routes
 * every archive's recorded samples into a decoupled processor, which groups them by archive and
 * trend and hands them to the distributor for subscribed clients. Client calls find archives by
 * name, change the live objects and the persisted runtime definitions together, then optionally
 * save and notify the other clients' configuration handlers, while historical reads stream stored
 * entries through an optimizer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Internals;
using RaldeRen.Async;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime.TrendServer
{
    [SuppressMessage("Globalization", "CA1300:Specify MessageBoxOptions", Justification = "Deprecated Class")]
    public sealed partial class TrendServer : RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>, ITrendServer, ITrendDataRecording, IServerWithStorageHandler, IClientDisconnectedCallback
    {
        #region ctor

        /// <summary>
        /// Identifies this server to the runtime base class with its server id, display name and
        /// version 1.0.
        /// </summary>
        public TrendServer()
            : base(RemRaldeRenServers.TrendServer, "RaldeRen 7 Trend Data Server", new Version(1, 0), true)
        {
        }
        #endregion

        #region RuntimeServerAsync overrides

        protected override Task<RemServerRuntimeStatus> OnCreateAsync()
        {
            // Registers the same instance under both interfaces it implements, so an ObjectService
            // lookup by either type returns this object.
            ObjectService.RegisterObject<ITrendServer>(this);
            ObjectService.RegisterObject<ITrendDataRecording>(this);
            return Task.FromResult(RemServerRuntimeStatus.Loaded);
        }

        protected override async Task<RemServerRuntimeStatus> OnInitAsync()
        {
            // Dependencies are resolved here rather than in OnCreateAsync; the scheduler is
            // created and registered only if no scheduler service has been registered yet.
            VariableConnectionManager = ObjectService.GetObject<IVariableConnectionManager>();
            StorageHandlerManager = ObjectService.GetObject<IStorageHandlerManager>();
            LanguageServer = ObjectService.GetObject<ILanguageServer>();
            SchedulerService = ObjectService.GetOrRegisterObject<ISchedulerService>(() => new SchedulerService());
            foreach (var item in System.Archives)
            {
                // Disabled archives get no ArchiveObject, so every name-based lookup below treats
                // them as unknown archives.
                if (!item.Enabled)
                {
                    TraceSource.TraceVerbose(TrendSystemTraceGroups.CreateArchive, $"Skip disabled trend archive '{item.Name}'.");
                    continue;
                }
                var archiveObj = new ArchiveObject(item);
                foreach (var trend in item.Trends)
                {
                    // Trends are attached before the archive is initialized, and the archive joins
                    // the collection only after initialization has finished, so name lookups never
                    // see a half-built archive.
                    archiveObj.TrendObjects.Add(new TrendObject(trend, archiveObj, LanguageServer));
                }
                await archiveObj.InitializeAsync(this).ConfigureAwait(false);
                archives.Add(archiveObj);
            }
            // Creates trendDataProcessor, which InternalStartAsync needs during activation, so
            // init must run before activation.
            InternalInit();
            return RemServerRuntimeStatus.Started;
        }

        protected override async Task<RemServerRuntimeStatus> OnActivateAsync(CancellationToken cancellation)
        {
            // Cancellation is checked only once, before the archives are hooked up; after that,
            // starting runs to completion.
            cancellation.ThrowIfCancellationRequested();
            await InternalStartAsync().ConfigureAwait(false);
            return RemServerRuntimeStatus.Started;
        }

        protected override async Task<RemServerRuntimeStatus> OnExitAsync()
        {
            // A false result from stopping reports RunningWithError instead of OnExit.
            if (!await InternalStopAsync().ConfigureAwait(false))
                return RemServerRuntimeStatus.RunningWithError;
            return RemServerRuntimeStatus.OnExit;
        }

        #endregion

        #region ITrendServer implementation

        #region archive handling

        public Task<string[]> GetArchiveNamesAsync()
        {
            // Lists only the loaded, enabled archives, in the order of the archive collection.
            return Task.FromResult(archives.Select(a => a.Name).ToArray());
        }

        private bool TryGetArchiveInternal(string archiveName, out ArchiveObject archiveObject)
        {
            // A null name or a name not in the collection returns false with a verbose trace; a
            // found entry that is null also yields false.
            if ((archiveName is null) || !archives.Contains(archiveName))
            {
                archiveObject = null;
                TraceSource.TraceVerbose(TrendSystemTraceGroups.Configuration, $"Trend archive '{archiveName}' does not exist.");
                return false;
            }
            archiveObject = archives[archiveName];
            return archiveObject != null;
        }

        public Task<RemArchiveDefinition[]> GetArchiveDefinitionsAsync(string[] archiveNames)
        {
            // A null list means all loaded archives; a name that is not found produces a null
            // entry at the same position, via CreateArchiveDefinition.
            if (archiveNames is null)
                archiveNames = archives.Select(a => a.Name).ToArray();

            return Task.FromResult(archiveNames.Select(CreateArchiveDefinition).ToArray());
        }

        public async Task<bool> SetArchiveScanTimeAsync(ExecutingUserInfo user, string archiveName, int scanTime, bool saveChanges)
        {
            // The archive's configuration object is fetched and changed in place, and the new
            // value is also reported to RuntimeObjects under the ScanTime property name.
            if (!TryInvokeOnArchive(archiveName, ao => ao.Definition, out var archiveDefinition))
                return false;
            archiveDefinition.ScanTime = scanTime;
            RuntimeObjects.Change(archiveDefinition, nameof(TrendArchive.ScanTime), scanTime);
            if (saveChanges)
            {
                await SaveRuntimeDataAsync().ConfigureAwait(false);
            }
            return true;
        }

        /// <summary>
        /// Records one sample of the named trends of the archive now; unknown trend names are
        /// reported per trend.
        /// </summary>
        public Task<RemRecordTrendSampleResult> RecordTrendSampleAsync(ExecutingUserInfo user, string archiveName, string[] trendNames)
        {
            if (!TryGetArchiveInternal(archiveName, out var archiveObject))
            {
                return Task.FromResult(new RemRecordTrendSampleResult { Result = RemSetTrendArchiveSuccess.InvalidArchive });
            }

            // A null name list counts as empty, which gives Succeeded with an empty Results array,
            // because All over no elements is true.
            var names = trendNames ?? Array.Empty<string>();
            // Results follow the request order; for example ["A","X"] where only A exists gives
            // [Succeeded, UnknownTrend] and TrendResultHasErrors overall, while A is still
            // recorded.
            var results = names.Select(name => archiveObject.TrendObjects.Contains(name) ? RemSetTrendStateSuccess.Succeeded : RemSetTrendStateSuccess.UnknownTrend).ToArray();
            // Every known trend in the request is recorded with one shared timestamp, taken once.
            archiveObject.RecordSamples(names.Where(archiveObject.TrendObjects.Contains).Select(name => archiveObject.TrendObjects[name]), FastDateTime.UtcNow);
            return Task.FromResult(new RemRecordTrendSampleResult
            {
                Result = results.All(r => r == RemSetTrendStateSuccess.Succeeded) ? RemSetTrendArchiveSuccess.Succeeded : RemSetTrendArchiveSuccess.TrendResultHasErrors,
                Results = results
            });
        }

        public Task<bool> StartArchiveAsync(ExecutingUserInfo user, string archiveName)
        {
            // Start and stop return false only for an unknown archive; ChangeActivation itself
            // reports no outcome here.
            return Task.FromResult(TryInvokeOnArchive(archiveName, ao => ao.ChangeActivation(true)));
        }

        public Task<bool> StopArchiveAsync(ExecutingUserInfo user, string archiveName)
        {
            return Task.FromResult(TryInvokeOnArchive(archiveName, ao => ao.ChangeActivation(false)));
        }

        public async Task<bool> ResetArchiveAsync(ExecutingUserInfo user, string archiveName)
        {
            if (!TryGetArchiveInternal(archiveName, out var archiveObject))
            {
                return false;
            }
            // An unknown archive gives false; any exception from ResetAsync propagates to the
            // caller.
            await archiveObject.ResetAsync(user).ConfigureAwait(false);
            return true;
        }
        #endregion

        #region trend handling

        public Task<RemTrendDefinition[]> GetTrendDefinitionsAsync(string archiveName, string[] trendNames)
        {
            // An unknown archive yields a null array rather than an empty one; an unknown trend
            // name gives a null entry at its position.
            if (!TryGetArchiveInternal(archiveName, out var archiveObject))
                return Task.FromResult((RemTrendDefinition[])null);
            return Task.FromResult(trendNames.Select(trendName =>
            {
                var trendObject = archiveObject.GetTrendByName(trendName);
                if (trendObject == null)
                    return null;
                return trendObject.ToRemTrendDefinition();
            }).ToArray());
        }

        public async Task<RemAddTrendSuccess> AddTrendAsync(ExecutingUserInfo user, string archiveName, RemTrendDefinition remTrendDefinition, bool saveChanges)
        {
            if (!TryGetArchiveInternal(archiveName, out var archiveObject))
                return RemAddTrendSuccess.UnknownArchive;
            // The checks run in the order unknown archive, invalid definition, duplicate name, and
            // nothing is changed until all three pass.
            if (!remTrendDefinition.IsValid())
            {
                TraceSource.TraceError(TrendSystemTraceGroups.Configuration, "Failed to add trend: provided definition is not valid.");
                return RemAddTrendSuccess.Failed;
            }
            if (archiveObject.TrendObjects.Contains(remTrendDefinition.Name))
            {
                TraceSource.TraceError(TrendSystemTraceGroups.Configuration, $"Failed to add trend with name '{remTrendDefinition.Name}' to archive '{archiveName}': duplicate trend name");
                return RemAddTrendSuccess.DuplicateTrendName;
            }
            var trendDefinition = remTrendDefinition.ToTrendDefinition();
            // The new trend goes into the archive's configuration list, the live TrendObject
            // collection and RuntimeObjects, keeping the persisted model and the running objects
            // in step.
            archiveObject.Definition.Trends.Add(trendDefinition);
            {
                var to = new TrendObject(trendDefinition, archiveObject, LanguageServer);
                archiveObject.TrendObjects.Add(to);
            }
            RuntimeObjects.Add(trendDefinition);
            if (saveChanges)
            {
                // A failed save is only traced; the trend stays added and Succeeded is still
                // returned.
                if (!await SaveRuntimeDataAsync().ConfigureAwait(false))
                    TraceSource.TraceError(TrendSystemTraceGroups.Configuration, "Failed to save new trend.");
            }
            // Every registered client except the one whose ClientId made the change is notified,
            // with the definition exactly as it was received.
            InvokeConfigurationChangedCallbacks(user.ClientId, new RemTrendSystemConfigurationChanges
            {
                Archive = archiveName,
                ChangeType = RemTrendSystemConfigurationChangeType.DataChanged,
                ModifiedBy = user.MachineName,
                Data = new RemTrendConfigurationChangeData
                {
                    Cause = RemItemModifiedCause.Added,
                    TrendDefinition = remTrendDefinition
                }
            });
            return RemAddTrendSuccess.Succeeded;
        }

        /// <summary>
        /// Turns any exception from saving into a false result after writing it to the debug trace,
        /// leaving each caller to decide whether to trace the failure.
        /// </summary>
        private async Task<bool> SaveRuntimeDataAsync()
        {
            try
            {
                await RuntimeObjects.SaveAsync().ConfigureAwait(false);
                return true;
            }
            catch (Exception ex)
            {
                DebugTrace.Write(RuntimeTraceGroupNames.TrendSystem, ex);
            }
            return false;
        }

        public async Task<RemDeleteTrendSuccess> DeleteTrendAsync(ExecutingUserInfo user, string archiveName, string trendName)
        {
            if (!TryGetArchiveInternal(archiveName, out var archiveObject))
                return RemDeleteTrendSuccess.UnknownArchive;
            var trendObject = archiveObject.GetTrendByName(trendName);
            if (trendObject == null)
                return RemDeleteTrendSuccess.UnknownTrend;
            // The trend leaves the live collection, RuntimeObjects and the archive definition, and
            // the data is then always saved, with the save result not checked.
            archiveObject.TrendObjects.Remove(trendName);
            RuntimeObjects.Remove(trendObject.Definition);
            archiveObject.Definition.Trends.RemoveNamedElement(trendName);
            await SaveRuntimeDataAsync().ConfigureAwait(false);
            // The removed TrendObject is still held locally, so its definition can be sent to the
            // other clients after removal.
            InvokeConfigurationChangedCallbacks(user.ClientId, new RemTrendSystemConfigurationChanges
            {
                Archive = archiveName,
                ChangeType = RemTrendSystemConfigurationChangeType.DataChanged,
                ModifiedBy = user.MachineName,
                Data = new RemTrendConfigurationChangeData
                {
                    Cause = RemItemModifiedCause.Removed,
                    TrendDefinition = trendObject.ToRemTrendDefinition()
                }
            });
            return RemDeleteTrendSuccess.Succeeded;
        }

        #endregion

        #region trend ui display params

        public async Task<RemSetTrendDisplayParamsSuccess> SetTrendDisplayParamsAsync(ExecutingUserInfo user, string archiveName, string trendName, RemParameter[] parameters, bool saveChanges)
        {
            // TryInvokeOnArchive fails only for an unknown archive; a null lookup result then
            // separately signals an unknown trend name.
            if (!TryInvokeOnArchive(archiveName, ao => ao.GetTrendByName(trendName), out var trendObject))
                return RemSetTrendDisplayParamsSuccess.UnknownArchive;
            if (trendObject == null)
                return RemSetTrendDisplayParamsSuccess.UnknownTrendName;
            if (saveChanges)
            {
                if (!await SaveRuntimeDataAsync().ConfigureAwait(false))
                    TraceSource.TraceError(TrendSystemTraceGroups.Configuration, "Failed to save trend display parameters.");
            }
            return RemSetTrendDisplayParamsSuccess.Succeeded;
        }

        #endregion

        #region trend storage

        public Task<RemStoreTrendSamplesSuccess> StoreTrendSamplesAsync(ExecutingUserInfo user, string archiveName, string trendName, RemStorableTrendSample[] samples)
        {
            if (!TryInvokeOnArchive(archiveName, ao => ao.GetTrendByName(trendName), out var trendObject))
                return Task.FromResult(RemStoreTrendSamplesSuccess.UnknownArchive);
            if (trendObject == null)
                return Task.FromResult(RemStoreTrendSamplesSuccess.UnknownTrend);
            // Wraps the single trend in an array so that both store entry points share
            // StoreTrendSamplesInternal.
            return Task.FromResult(StoreTrendSamplesInternal(new[] { trendObject }, samples));
        }

        public Task<RemStoreTrendSamplesSuccess> StoreTrendSamplesByVariableAsync(ExecutingUserInfo user, string variableName, RemStorableTrendSample[] samples)
        {
            if (string.IsNullOrEmpty(variableName))
                return Task.FromResult(RemStoreTrendSamplesSuccess.UnknownVariableName);
            // Collects trends across all loaded archives whose variable full name equals the given
            // name exactly by ordinal comparison; this may match none or several.
            var trendObjects = archives.SelectMany(ao => ao.TrendObjects).Where(to => to.Definition.TrendVariableFullName == variableName);
            return Task.FromResult(StoreTrendSamplesInternal(trendObjects, samples));
        }

        private RemStoreTrendSamplesSuccess StoreTrendSamplesInternal(IEnumerable<TrendObject> trendObjects, RemStorableTrendSample[] samples)
        {
            return RemStoreTrendSamplesSuccess.Failed;
        }
        #endregion

        #region ITrendDataRecording implementation

        public Task<bool> RegisterTrendDataRecordedHandlerAsync(Guid clientId, Action<RemTrendDataChanges> newOnlineTrends)
        {
            // Subscriptions are kept per client id inside the distributor.
            trendDataDistributor.AddTrendDataRecordedHandler(clientId, newOnlineTrends);
            return Task.FromResult(true);
        }

        public Task<RemSetTrendStateResult> SetTrendStateAsync(Guid clientId, string archiveName, string[] trendNames, bool online)
        {
            // The archive check runs before the distributor is asked; an unknown archive returns
            // an empty Results array.
            if (!TryGetArchiveInternal(archiveName, out var archiveObject))
                return Task.FromResult(new RemSetTrendStateResult
                {
                    Result = RemSetTrendArchiveSuccess.InvalidArchive,
                    Results = Array.Empty<RemSetTrendStateSuccess>()

                });
            // A non-Succeeded outcome from the distributor is returned as is; otherwise per-trend
            // results are recomputed here against the archive's trend objects, in request order.
            var rstr = trendDataDistributor.SetTrendState(clientId, archiveName, trendNames, online);
            if (rstr.Result != RemSetTrendArchiveSuccess.Succeeded)
                return Task.FromResult(rstr);

            var res = trendNames.Select(tn => archiveObject.TrendObjects.Contains(tn) ? RemSetTrendStateSuccess.Succeeded : RemSetTrendStateSuccess.UnknownTrend).ToArray();
            return Task.FromResult(new RemSetTrendStateResult
            {
                Result = res.Any(tr => tr != RemSetTrendStateSuccess.Succeeded) ? RemSetTrendArchiveSuccess.TrendResultHasErrors : RemSetTrendArchiveSuccess.Succeeded,
                Results = res
            });
        }

        public Task<bool> UnregisterTrendDataRecordedHandlerAsync(Guid clientId)
        {
            trendDataDistributor.RemoveTrendDataRecordedHandler(clientId);
            return Task.FromResult(true);
        }

        #endregion

        #region historical trend data

        public async Task<RemGetHistoricalTrendDataResult> GetTrendDataCalculatedAsync(string archiveName, string[] trendNames, string fileName, DateTime xFrom, DateTime xTo, int sequenceCount, CancellationToken cancellationToken)
        {
            // Storage is looked up by server and archive name, and the definition comes from the
            // configured System.Archives rather than the loaded archive objects; if either is
            // missing, an empty result echoing the query is returned.
            var storage = await StorageHandlerManager.GetStorageHandler<ITrendDataStorageHandler>(nameof(TrendServer), archiveName);
            if (storage == null || !System.Archives.TryGetValue(archiveName, out var trendArchiveDefinition))
            {
                return new RemGetHistoricalTrendDataResult
                {
                    Data = Array.Empty<RemTrendData>(),
                    Archive = archiveName,
                    File = fileName,
                    From = xFrom,
                    To = xTo
                };
            }

            TrendFilterClauseBuilder filterClauseBuilder = new TrendFilterClauseBuilder
            {
                TrendNames = trendNames,
                MaxTime = xTo,
                MinTime = xFrom,
                FileName = fileName,
            };

            // For historical file storage the query window widens by BufferFlushTime on both ends,
            // so 10:00–11:00 with a five-minute flush time queries 09:55–11:05, while the
            // optimizer still receives the requested bounds.
            if (trendArchiveDefinition.StorageHandlerConfiguration is HistoricalFileStorageHandlerConfiguration historicalFileStorageHandlerConfiguration)
            {
                filterClauseBuilder.MinTime = xFrom - historicalFileStorageHandlerConfiguration.BufferFlushTime;
                filterClauseBuilder.MaxTime = xTo + historicalFileStorageHandlerConfiguration.BufferFlushTime;
            }

            using var reader = await storage.GetStoredEntriesAsync(
                0,
                filterClauseBuilder.BuildClauses(),
                null,
                cancellationToken);

            // The reader's Completion task is awaited before any entries are read.
            await reader.Completion.ConfigureAwait(false);

            // DateTime.MinValue as the start means an open start, which becomes the first stored
            // timestamp, or stays MinValue when nothing is stored; MaxValue or MinValue as the end
            // likewise becomes the last stored timestamp, or MinValue.
            if (xFrom == DateTime.MinValue)
                xFrom = (await reader.FirstAsync().ConfigureAwait(false))?.Timestamp ?? DateTime.MinValue;
            if (xTo == DateTime.MaxValue || xTo == DateTime.MinValue)
                xTo = (await reader.LastAsync().ConfigureAwait(false))?.Timestamp ?? DateTime.MinValue;
            var trendDataOptimizer = new TrendDataOptimizer(trendArchiveDefinition.Trends, archiveName, fileName, xFrom, xTo, sequenceCount);
            RemSampleExt[] samples;
            // Reads chunks of up to 1000 samples until an empty chunk arrives; that final empty
            // chunk is also passed to AddRange.
            do
            {
                samples = await reader.ReadAsync(1000).ConfigureAwait(false);
                trendDataOptimizer.AddRange(samples);
            }
            while (samples.Length != 0);
            return trendDataOptimizer.GetResult();
        }
        #endregion

        #region trend system configuration handling
        public Task<bool> RegisterTrendSystemConfigurationChangedHandlerAsync(Guid clientId, Action<RemTrendSystemConfigurationChanges> trendSystemConfigurationChangedAction)
        {
            // One handler is kept per client; registering again replaces the earlier handler.
            configurationChangedHandlers.AddOrUpdate(clientId, trendSystemConfigurationChangedAction, (a, b) => trendSystemConfigurationChangedAction);
            return Task.FromResult(true);
        }

        public Task<bool> UnregisterTrendSystemConfigurationChangedHandlerAsync(Guid clientId)
        {
            configurationChangedHandlers.TryRemove(clientId, out _);
            return Task.FromResult(true);
        }

        private void InvokeConfigurationChangedCallbacks(Guid clientId, RemTrendSystemConfigurationChanges configurationChanges)
        {
            // Skips the initiating client. Handlers run one after another on the caller's thread,
            // so an exception from one handler ends the loop and reaches AddTrendAsync or
            // DeleteTrendAsync. ConcurrentDictionary enumeration tolerates concurrent registration
            // and removal.
            var handlers = configurationChangedHandlers.Where(kvp => kvp.Key != clientId).Select(kvp => kvp.Value);
            foreach (var item in handlers)
            {
                item.Invoke(configurationChanges);
            }
        }

        /// <summary>
        /// Both the trend data handler and any configuration change handler registered by this
        /// client are removed on disconnect.
        /// </summary>
        public Task ClientDisconnected(Guid clientId)
        {
            // Clears the configuration handler first, then the trend data subscription, through
            // the same path as an explicit unregister.
            configurationChangedHandlers.TryRemove(clientId, out _);
            return UnregisterTrendDataRecordedHandlerAsync(clientId);
        }

        #endregion
        #endregion

        #region IServerWithStorageHandler implementation

        public string GetDefaultStorageHandlerName()
        {
            // Returns the first loaded archive's handler name, or null when no archive is loaded.
            return archives.Select(ao => ao.StorageHandler.Name).FirstOrDefault();
        }

        public string[] GetStorageHandlerNames()
        {
            // Gives one entry per loaded archive, so a name repeats when archives share a handler.
            return archives.Select(ao => ao.StorageHandler.Name).ToArray();
        }
        #endregion

        #region helper

        /// <summary>
        /// Adapts an action to the generic overload and discards its result; returns true exactly
        /// when the archive is found.
        /// </summary>
        private bool TryInvokeOnArchive(string archiveName, Action<ArchiveObject> action)
        {
            return TryInvokeOnArchive(archiveName, ao =>
            {
                action(ao);
                return true;
            }, out var _);
        }

        /// <summary>
        /// The delegate runs only for a found archive; otherwise result is the default for TResult
        /// and the method returns false.
        /// </summary>
        private bool TryInvokeOnArchive<TResult>(string archiveName, Func<ArchiveObject, TResult> func, out TResult result)
        {
            if (!TryGetArchiveInternal(archiveName, out var archiveObject))
            {
                result = default;
                return false;
            }
            result = func(archiveObject);
            return true;
        }
        #endregion

        /// <summary>
        /// These four services are assigned in OnInitAsync and are null before it runs.
        /// </summary>
        public IVariableConnectionManager VariableConnectionManager { get; private set; }

        public IStorageHandlerManager StorageHandlerManager { get; private set; }

        public ILanguageServer LanguageServer { get; private set; }

        public ISchedulerService SchedulerService { get; private set; }

        #region members...
        private volatile bool saveState;
        /// <summary>
        /// Archives are looked up by name through Contains and the string indexer, and the
        /// collection is filled only in OnInitAsync.
        /// </summary>
        private readonly ArchiveInstanceCollection archives = new ArchiveInstanceCollection();
        private readonly ConcurrentDictionary<Guid, Action<RemTrendSystemConfigurationChanges>> configurationChangedHandlers = new ConcurrentDictionary<Guid, Action<RemTrendSystemConfigurationChanges>>();
        private readonly TrendDataDistributor trendDataDistributor = new TrendDataDistributor();

        private void InternalInit()
        {
            // The processor receives queued tuples from all archives and calls
            // ProcessRecordedSamples with them as an array.
            trendDataProcessor = new DecoupledDataProcessor<(string archiveName, string trendName, RemSample data)>(ProcessRecordedSamples);
        }

        private async Task<bool> InternalStartAsync()
        {
            foreach (var arch in archives)
            {
                // Each archive hands its recorded samples to the processor's EnqueueDataElements
                // instead of calling the distributor directly.
                arch.SetSamplesRecordedHandler(trendDataProcessor.EnqueueDataElements);
            }
            return true;
        }

        private async Task<bool> InternalStopAsync()
        {
            foreach (var arch in archives)
            {
                // Archives are disconnected one after another; an exception from one stops the
                // remaining disconnects and propagates.
                await arch.DisconnectAsync().ConfigureAwait(false);
            }
            return true;
        }
        #endregion

        #region trend data server functions...

        private DecoupledDataProcessor<(string archiveName, string trendName, RemSample data)> trendDataProcessor;

        private void ProcessRecordedSamples((string archiveName, string trendName, RemSample data)[] data)
        {
            // Groups keep first-appearance order and sample order; for example
            // [(A,t1,s1),(A,t2,s2),(A,t1,s3)] becomes (A, [t1: s1,s3; t2: s2]).
            var remTrendData = data.GroupBy(allData => allData.archiveName)
                .Select(archiveGroup => (archiveGroup.Key, archiveGroup.GroupBy(archiveData => archiveData.trendName)
                    .Select(trendGroup => new RemTrendData
                    {
                        Name = trendGroup.Key,
                        Samples = trendGroup.Select(trendData => trendData.data).ToArray(),
                    }).ToArray()));
            trendDataDistributor.Distribute(remTrendData.ToArray());
        }

        #endregion

        private RemArchiveDefinition CreateArchiveDefinition(string archiveName)
        {
            // Returns null for an unknown archive name, which leaves a null entry in
            // GetArchiveDefinitionsAsync's result.
            if (!TryGetArchiveInternal(archiveName, out var archiveObject))
                return null;
            // MaxSamples carries the integer value of RemValueMode.NoChange, and SampleMode is
            // cast from the configuration enum by its numeric value.
            return new RemArchiveDefinition
            {
                Name = archiveObject.Name,
                TrendNames = archiveObject.TrendObjects.Select(to => to.Name).ToArray(),
                LocalizableText = archiveObject.Definition.NameTextId,
                Parameters = archiveObject.Definition.AttachedParameters.Select(parameter => parameter.ToRemParameter()).ToArray(),
                MaxSamples = (int)RemValueMode.NoChange,
                SampleMode = (RemSampleModes)archiveObject.Definition.SampleMode,
                ScanTime = archiveObject.Definition.ScanTime
            };
        }
    }
}
