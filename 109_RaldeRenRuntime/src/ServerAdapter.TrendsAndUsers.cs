/*
 * Adapts remote client calls for trend archives and user management onto runtime services,
 * translating between remote-service types and the runtime's own types. Most methods forward
 * through CallRuntimeFunctionAsync with a lambda run against one runtime component (the trend
 * server, trend data recording or the user manager) plus a method name. Archive configuration
 * files and stored trend entries go through the helpers HistoricalTrendFileManagerInvoke and
 * HistoricalTrendStorageHandlerInvoke instead. Enum outcomes are reduced to booleans where the
 * remote contract returns bool, and encrypted passwords are decrypted with CryptoHelper before
 * they reach the user manager. Trend-data changes and archive file changes are pushed back to
 * clients through a registered callback and the ArchiveFileChanged event.
 */
namespace RaldeRen.Runtime
{
    using System;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using Communication;
    using Communication.NetCommand;
    using Filter;
    using License;
    using RemoteService;
    using RuntimeManagement.Diagnostics;
    using RuntimeManagement;
    using Security;
    using StorageServer;
    using TrendServer;
    using UserManagerServer;
    using Xaml;

    public sealed partial class ServerAdapter : IServerAdapter
    {

        #region Events

        /// <summary>
        /// Triggers when the TrendFile has changed.
        /// </summary>
        public event EventHandler<RemArchiveFileChangedEventArgs> ArchiveFileChanged;

        #endregion
        #region Methods

        /// <summary>
        /// Looks up one trend definition on the trend server and copies its name, text, hysteresis
        /// limits and variable name into a RemTrendProps; clientInfo is not passed on.
        /// </summary>
        public async Task<RemTrendProps> GetTrendInfoAsync(RemClientInformation clientInfo, string strArchive, string strTrend)
        {
            // The runtime query takes a list of names, so the single requested trend is wrapped in
            // a one-element array.
            var trendNames = new[] { strTrend };
            // SingleOrDefault filters again by exact name: it yields null when nothing matches and
            // throws if more than one returned definition carries the name.
            var trendDefinition = (await this.CallRuntimeFunctionAsync(
                trendServer,
                runtime => runtime.GetTrendDefinitionsAsync(
                    strArchive,
                    trendNames),
                nameof(this.GetTrendInfoAsync)).ConfigureAwait(false)).SingleOrDefault(trend => trend.Name == strTrend);

            // Only a definition that passes IsValid is mapped; anything else, including no match,
            // ends in the exception below.
            if (trendDefinition.IsValid())
            {
                return new RemTrendProps()
                                {
                                    Name = trendDefinition.GetName(),
                                    TextID = trendDefinition.LocalizableText,
                                    Max = trendDefinition.Hysteresis.Max,
                                                 Min = trendDefinition.Hysteresis.Min,
                                                 Hysteresis = trendDefinition.Hysteresis.Value,
                                                 Item = trendDefinition.VariableName
                                             };
            }
            else
            {
                // Unlike GetTrendDisplayParamsAsync, which returns null for a missing trend, this
                // method signals a missing or invalid trend by throwing.
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Resolves the trend definition the same way as GetTrendInfoAsync, but maps the
        /// definition's Parameters into display settings instead of its hysteresis data.
        /// </summary>
        public async Task<RemTrendDisplayProps> GetTrendDisplayParamsAsync(
            RemClientInformation clientInfo,
            string strArchive,
            string strTrend)
        {
            var trendNames = new[] { strTrend };
            var trendDefinition = (await this.CallRuntimeFunctionAsync(
                trendServer,
                runtime => runtime.GetTrendDefinitionsAsync(
                    strArchive,
                    trendNames),
                nameof(this.GetTrendDisplayParamsAsync)).ConfigureAwait(false)).SingleOrDefault(trend => trend.Name == strTrend);

            // Here only a null check is made, so a found definition is always parsed, whatever its
            // validity.
            if (trendDefinition != null)
            {
                // The builder turns the definition's raw Parameters into typed display values; the
                // curve mode also needs ToRemCurveModes to become the remote enum.
                TrendDisplayParameterBuilder parsedDisplayParameters = TrendDisplayParameterBuilder.FromParameters(trendDefinition.Parameters);

                return new RemTrendDisplayProps()
                       {
                           CurveMode = parsedDisplayParameters.CurveMode.ToRemCurveModes(),
                           LimitMax = parsedDisplayParameters.LimitMax,
                           LimitMaxColor = parsedDisplayParameters.LimitMaxColor,
                           LimitMin = parsedDisplayParameters.LimitMin,
                           LimitMinColor = parsedDisplayParameters.LimitMinColor,
                           LineColor = parsedDisplayParameters.LineColor,
                           LineStyle = parsedDisplayParameters.LineStyle,
                           LineWidth = parsedDisplayParameters.LineWidth,
                           Max = parsedDisplayParameters.Max,
                           Min = parsedDisplayParameters.Min,
                           Options = parsedDisplayParameters.Options
                       };
            }
            else
            {
                // Callers must handle null as "trend not found" rather than catching an exception.
                return null;
            }
        }

        /// <summary>
        /// Each archive configuration method below delegates to HistoricalTrendFileManagerInvoke
        /// with the archive name and a lambda against the file manager; clientInfo is not forwarded
        /// by any of them.
        /// </summary>
        public Task<bool> WriteArchiveConfigEntryAsync(
            RemClientInformation clientInfo,
            string strArchive,
            string strFile,
            string strSection,
            string strEntry,
            object value)
        {
            return this.HistoricalTrendFileManagerInvoke(
                strArchive,
                file => file.WriteEntryAsync(strFile, strSection, strEntry, value));
        }

        public Task<string[]> GetArchiveConfigSectionsAsync(RemClientInformation clientInfo, string strArchive, string strFile)
        {
            return this.HistoricalTrendFileManagerInvoke(
                strArchive,
                file => file.GetSectionsAsync(strFile));
        }

        public Task<RemArchiveConfigEntry[]> GetArchiveConfigEntriesAsync(
            RemClientInformation clientInfo,
            string archive,
            string fileName,
            string section)
        {
            return this.HistoricalTrendFileManagerInvoke(
                archive,
                file => file.GetEntriesAsync(fileName, section));
        }

        public Task<bool> RemoveArchiveConfigSectionAsync(RemClientInformation clientInfo, string strArchive, string strFile, string strSection)
        {
            return this.HistoricalTrendFileManagerInvoke(
                strArchive,
                file => file.DeleteSectionAsync(strFile, strSection));
        }

        public Task<bool> RemoveArchiveConfigEntryAsync(
            RemClientInformation clientInfo,
            string strArchive,
            string strFile,
            string strSection,
            string strEntry)
        {
            return this.HistoricalTrendFileManagerInvoke(
                strArchive,
                file => file.DeleteEntryAsync(strFile, strSection, strEntry));
        }

        #region methodpage "Proposal"
        /// <summary>
        /// Asks trend data recording to record a sample for the listed trends on behalf of the
        /// calling user, built from clientInfo by ExecutingUserInfo.Create.
        /// </summary>
        public async Task<bool> RecordTrendSampleAsync(
            RemClientInformation clientInfo,
            string strArchive,
            string[] strTrends)
        {
            RemRecordTrendSampleResult recordTrendSampleResult = await this.CallRuntimeFunctionAsync(
                    trendDataRecording,
                    runtime => runtime.RecordTrendSampleAsync(ExecutingUserInfo.Create(clientInfo), strArchive, strTrends),
                    nameof(this.RecordTrendSampleAsync)).ConfigureAwait(false);
            // Only Succeeded maps to true; every other RemSetTrendArchiveSuccess value collapses
            // to false, so the detailed reason is lost to the caller.
            if (recordTrendSampleResult.Result == RemSetTrendArchiveSuccess.Succeeded)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Pairs XValues[i] as timestamp with YValues[i] as value and stores the resulting samples;
        /// for example three DateTime X values and three Y values produce three samples in the same
        /// order.
        /// </summary>
        public async Task<bool> StoreTrendSamplesAsync(
            RemClientInformation clientInfo,
            string strArchive,
            string strTrend,
            object[] XValues,
            object[] YValues)
        {
            // The sample count comes from XValues alone, so YValues is indexed with the same
            // positions.
            RemStorableTrendSample[] storableSamples = new RemStorableTrendSample[XValues.Length];
            int i = 0;
            // The loop variable is not used; the array is only iterated to step i from 0 to its
            // length, filling each slot by index.
            foreach (RemStorableTrendSample storableSample in storableSamples)
            {
                DateTime timeStamp;
                object objValue = XValues[i];
                // Each X value must be a boxed DateTime; no conversion from strings or numbers is
                // attempted.
                if (objValue is DateTime)
                {
                    timeStamp = (DateTime)objValue;

                    storableSamples[i] = new RemStorableTrendSample
                    {
                        Timestamp = timeStamp,
                        Value = YValues[i]
                    };
                }
                else
                {
                    // The first non-DateTime X value aborts the whole call before anything is
                    // sent, so no partial batch is stored.
                    return false;
                }

                i++;
            }

            // Only RemStoreTrendSamplesSuccess.Succeeded is reported as true; all other outcomes
            // become false.
            RemStoreTrendSamplesSuccess result = await this.CallRuntimeFunctionAsync(
                    trendDataRecording,
                    runtime => runtime.StoreTrendSamplesAsync(ExecutingUserInfo.Create(clientInfo), strArchive, strTrend, storableSamples),
                    nameof(this.StoreTrendSamplesAsync)).ConfigureAwait(false);
            if (result == RemStoreTrendSamplesSuccess.Succeeded)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reads trend data between xFrom and xTo, both of which must be boxed DateTime values or
        /// the casts throw. A positive nMaxSamples selects calculated data; zero or a negative
        /// value reads the raw stored entries.
        /// </summary>
        public async Task<RemoteService.RemGetHistoricalTrendDataResult> GetHistoricalTrendDataAsync(
            RemClientInformation clientInfo,
            string archive,
            string[] trends,
            string fileName,
            object xFrom,
            object xTo,
            int nMaxSamples)
        {
            // With a sample limit the runtime does the reduction itself and its result is mapped
            // field by field, each trend converted with ToRemTrendData.
            if (nMaxSamples > 0)
            {
                var response = await
                    this.CallRuntimeFunctionAsync(
                        trendDataRecording,
                        runtime => runtime.GetTrendDataCalculatedAsync(
                            archive,
                            trends,
                            fileName,
                            (DateTime)xFrom,
                            (DateTime)xTo,
                            nMaxSamples,
                            CancellationToken.None),
                        nameof(this.GetHistoricalTrendDataAsync)).ConfigureAwait(false);

                return new RemoteService.RemGetHistoricalTrendDataResult
                {
                    Archive = response.Archive,
                    File = response.File,
                    From = response.From,
                    To = response.To,
                    Data = response.Data.Select(td => td.ToRemTrendData()).ToArray()
                };
            }

            // Without a limit, a filter over the trend names, time range and file name is built
            // for the storage query.
            var filter = new TrendFilterClauseBuilder()
            {
                TrendNames = trends,
                MaxTime = (DateTime)xTo,
                MinTime = (DateTime)xFrom,
                FileName = fileName
            };

            // Definitions are fetched separately because stored entries carry only a trend id, and
            // names must be looked up by that id afterwards.
            var trendDefinitions = await this.CallRuntimeFunctionAsync(
                    trendServer,
                    runtime => runtime.GetTrendDefinitionsAsync(
                    archive,
                    trends),
                    nameof(this.GetHistoricalTrendDataAsync)).ConfigureAwait(false);

            // The storage handler returns an asynchronous sequence, hence the double await: first
            // for the call, then for ToArrayAsync to collect the entries.
            RemSampleExt[] trendSamples = await (await this.HistoricalTrendStorageHandlerInvoke(
                    clientInfo,
                    archive,
                    hsh => hsh.GetStoredEntriesAsync(
                                    0,
                                    filter.BuildClauses(),
                                    null,
                                    CancellationToken.None),
                    nameof(this.GetHistoricalTrendDataAsync)).ConfigureAwait(false)).ToArrayAsync(3000).ConfigureAwait(false);

            // Samples are grouped by trend id; a group whose id matches no definition gets a null
            // Trend name but keeps its samples. The key is cast through ulong to long to compare
            // with the definition's Id.
            return new RemoteService.RemGetHistoricalTrendDataResult()
            {
                Archive = archive,
                Data = trendSamples.GroupBy(ts => ts.TrendId).Select(
                    tg => new RemoteService.RemTrendData()
                    {
                        Trend = trendDefinitions.SingleOrDefault(td => td.Id == (long)(ulong)tg.Key)?.Name,
                        Samples = tg.Select(t => t.ToRemTrendSample()).ToArray()
                    }).ToArray(),
                File = fileName,
                From = xFrom,
                To = xTo
            };
        }

        /// <summary>
        /// Routes a storage-handler lambda for one archive through
        /// CallHistoricalStorageHandlerFunction on trend data recording, together with the client
        /// information.
        /// </summary>
        private Task<T> HistoricalTrendStorageHandlerInvoke<T>(
            RemClientInformation clientInfo,
            string archiveName,
            Func<IHistoricalTrendDataStorageHandler, Task<T>> storageHandlerFunc,
            [CallerMemberName] string methodName = "") => this.CallHistoricalStorageHandlerFunction(
                trendDataRecording,
                archiveName,
                clientInfo,
                storageHandlerFunc,
                nameof(this.HistoricalTrendStorageHandlerInvoke));

        public async void RegisterTrendDataRecordedHandler(RemClientInformation clientInfo, Action<TrendServer.RemTrendDataChanges> newOnlineTrends)
        {
        }

        /// <summary>
        /// Converts a runtime change notification into the remote type and hands it to the client's
        /// callback; when no callback is given nothing is converted or called.
        /// </summary>
        public static void ConvertTrendDataChanges(Action<RemoteService.RemTrendDataChanges> myAction, TrendServer.RemTrendDataChanges trends)
        {
            if (myAction != null)
            {
                myAction(
                    new RemoteService.RemTrendDataChanges()
                    {
                        Archive = trends.Archive,
                        Data = trends.Data.Select(s => s.ToRemTrendData()).ToArray()
                    });
            }
        }

        /// <summary>
        /// Registers the client's callback under its ClientId, wrapping it so each runtime
        /// notification passes through ConvertTrendDataChanges first.
        /// </summary>
        public void RegisterTrendDataRecordedHandler(
            RemClientInformation clientInfo,
            Action<RemoteService.RemTrendDataChanges> trendDataRecordedAction)
        {
            // The call blocks until registration finishes; GetAwaiter().GetResult() rethrows a
            // failure as its original exception rather than wrapped in an AggregateException.
            this.CallRuntimeFunctionAsync(
                trendDataRecording,
                runtime => runtime.RegisterTrendDataRecordedHandlerAsync(
                    clientInfo.ClientId,
                    t => ConvertTrendDataChanges(trendDataRecordedAction, t)),
                "RegisterTrendDataRecordedHandler").GetAwaiter().GetResult();
        }

        /// <summary>
        /// Removes the callback stored under this client's ClientId, blocking until the runtime
        /// call completes in the same way as registration.
        /// </summary>
        public void UnregisterTrendDataRecordedHandler(RemClientInformation clientInfo)
        {
            this.CallRuntimeFunctionAsync(
                trendDataRecording,
                runtime => runtime.UnregisterTrendDataRecordedHandlerAsync(clientInfo.ClientId),
                "UnregisterTrendDataRecordedHandler").GetAwaiter().GetResult();
        }
        #endregion methodpage "Proposal"

        /// <summary>
        /// Relays archive file changes from the trend side to subscribers of ArchiveFileChanged,
        /// passing the same event arguments through a factory lambda.
        /// </summary>
        private void Trend_ArchiveFileChanged(object sender, RemArchiveFileChangedEventArgs e)
        {
            this.ForwardEvent(this.ArchiveFileChanged, () => e);
        }
        #endregion

        #region User management

        /// <summary>
        /// Reports which authorization system is active.
        /// </summary>
        public Task<RemAuthorizationSystemTypes> GetAuthorizationSystemAsync()
        {
            // With no user manager available the adapter falls back to native authorization
            // instead of failing.
            if (this.userManager == null)
            {
                return Task.FromResult(RemAuthorizationSystemTypes.NativeAuthorization);
            }

            return Task.FromResult(this.userManager.AuthorizationMode);
        }

        /// <summary>
        /// Decrypts both passwords, then asks the user manager to change the password, acting as
        /// the client's current user on its machine.
        /// </summary>
        public Task<RemChangePasswordResult> ChangePasswordAsync(
            RemClientInformation clientInfo,
            string userName,
            string newPassword,
            string oldPassword)
        {
            newPassword = CryptoHelper.Decrypt(newPassword);
            oldPassword = CryptoHelper.Decrypt(oldPassword);
            // The runtime call takes the old password before the new one, the reverse of this
            // method's parameter order.
            return this.CallRuntimeFunctionAsync(
                    this.userManager,
                    runtime => runtime.ChangePasswordAsync(clientInfo.CurrentUser, clientInfo.MachineName, userName, oldPassword, newPassword),
                    nameof(this.ChangePasswordAsync));
        }

        /// <summary>
        /// Adds a user on behalf of the client's current user and machine after decrypting the
        /// supplied password.
        /// </summary>
        public Task<RemAddUserResult> AddUserAsync(
            RemClientInformation clientInfo,
            RemUserDefinition newUser)
        {
            // A null definition short-circuits to a result of 0 without contacting the user
            // manager.
            if (newUser == null)
            {
                return Task.FromResult(new RemAddUserResult { Result = 0 });
            }

            // The decrypted password is written back into the caller's own RemUserDefinition
            // object, which is then forwarded as is.
            newUser.Password = CryptoHelper.Decrypt(newUser.Password);
            return this.CallRuntimeFunctionAsync(
                    this.userManager,
                    runtime => runtime.AddUserAsync(clientInfo.CurrentUser, clientInfo.MachineName, newUser),
                    nameof(this.AddUserAsync));
        }

        /// <summary>
        /// Removes several users in one call; the result holds one named outcome per entry, as
        /// produced by the user manager.
        /// </summary>
        public Task<NamedResult<RemRemoveUserSuccess>[]> RemoveUsersAsync(
            RemClientInformation clientInfo,
            string[] userNames)
        {
            return this.CallRuntimeFunctionAsync(
                    this.userManager,
                    runtime => runtime.RemoveUsersAsync(clientInfo.CurrentUser, clientInfo.MachineName, userNames),
                    nameof(this.RemoveUsersAsync));
        }

        /// <summary>
        /// Looks up a single user by name; no acting user or machine is passed for this read.
        /// </summary>
        public Task<RemUserInfo> GetUserInfoAsync(RemClientInformation clientInfo, string user)
        {
            return this.CallRuntimeFunctionAsync(this.userManager, runtime => runtime.GetUserAsync(user), nameof(this.GetUserInfoAsync));
        }

        /// <summary>
        /// Works like AddUserAsync: null input yields a result of 0, otherwise the password is
        /// decrypted in place on the given object before the change is forwarded.
        /// </summary>
        public Task<RemChangeUserResult> ChangeUserAsync(
            RemClientInformation clientInfo,
            RemUserDefinition changedUser)
        {
            if (changedUser == null)
            {
                return Task.FromResult(new RemChangeUserResult { Result = 0 });
            }

            changedUser.Password = CryptoHelper.Decrypt(changedUser.Password);
            return this.CallRuntimeFunctionAsync(
                    this.userManager,
                    runtime => runtime.ChangeUserAsync(clientInfo.CurrentUser, clientInfo.MachineName, changedUser),
                    nameof(this.ChangeUserAsync));
        }

        #endregion User management
    }
}
