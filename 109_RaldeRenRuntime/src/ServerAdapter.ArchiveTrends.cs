/*
 * Maps the archive calls of the client interface onto the runtime. Note, custom-setting and
 * file-range calls go through the storage handler that the trend data recording keeps for the
 * archive. Trend definitions go to the trend server, and new files go to the storage server. The
 * client information is wrapped in an ExecutingUserInfo where the runtime takes one, and the
 * runtime's success enums are folded into bools or null results for the client. Storage-handler
 * calls pick an optional capability by type test and fall back to a fixed value when the archive's
 * handler lacks it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.TrendServer;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// The archive (trend) members of <see cref="ITrendAdapter"/> that the other partial files do not
    /// hold: archive notes, trend definitions, archive files and their ranges. Each goes through the
    /// trend server or the archive's storage handler like its neighbours.
    /// </summary>
    public sealed partial class ServerAdapter
    {
        /// <summary>
        /// Returns false, not an exception, when the archive's storage handler keeps no notes.
        /// Otherwise the handler's own result is passed on.
        /// </summary>
        public Task<bool> RemoveArchiveNoteAsync(RemClientInformation clientInfo, string strArchive, string strFile, int noteId)
        {
            return CallStorageHandlerFunction<ITrendDataRecording, IStorageHandler, bool>(trendDataRecording, strArchive, nameof(RemoveArchiveNoteAsync),
                storageHandler => storageHandler is IHistoricalNotesStorageHandler notesHandler
                    ? notesHandler.RemoveNoteAsync(strFile, noteId)
                    : Task.FromResult(false));
        }

        /// <summary>
        /// Same shape as the remove call: false when the handler is not a notes handler.
        /// </summary>
        public Task<bool> ChangeArchiveNoteAsync(RemClientInformation clientInfo, string strArchive, string strFile, int noteId, string strNote)
        {
            return CallStorageHandlerFunction<ITrendDataRecording, IStorageHandler, bool>(trendDataRecording, strArchive, nameof(ChangeArchiveNoteAsync),
                storageHandler => storageHandler is IHistoricalNotesStorageHandler notesHandler
                    ? notesHandler.ChangeNoteAsync(strFile, noteId, strNote)
                    : Task.FromResult(false));
        }

        /// <summary>
        /// The notes of all files of the archive that match the filter.
        /// </summary>
        public async Task<RemArchiveNote[]> GetArchiveNotesAsync(RemClientInformation clientInfo, string strArchive, RemClause[] filter)
        {
            // A null filter is replaced by an empty clause array, so the notes handler always
            // receives an array.
            var notes = await CallStorageHandlerFunction<ITrendDataRecording, IStorageHandler, RemHistoricalNote[]>(trendDataRecording, strArchive, nameof(GetArchiveNotesAsync),
                storageHandler => storageHandler is IHistoricalNotesStorageHandler notesHandler
                    ? notesHandler.GetNotesAsync(null, filter ?? Array.Empty<RemClause>())
                    : Task.FromResult(Array.Empty<RemHistoricalNote>())).ConfigureAwait(false);
            // Note timestamps are handed out as local DateTime values. A null result from the call
            // gives null, not an empty array.
            return notes?.Select(note => new RemArchiveNote
            {
                Id = note.NoteID,
                Text = note.Text,
                XStamp = note.Timestamp.LocalDateTime,
                UserName = note.UserName,
                MachineName = note.MachineName
            }).ToArray();
        }

        public async Task<bool> AddTrendAsync(RemClientInformation clientInfo, string strArchive, RemTrendDef properties, bool bSaveSettings)
        {
            // The client's enum values are carried over by their numbers. The filter mode is cast
            // through int and the hysteresis mode is cast directly, so both enums must keep
            // matching numeric values. Null display properties give null parameters.
            var trendDefinition = new RemTrendDefinition
            {
                Name = properties.Name,
                LocalizableText = properties.TextID,
                VariableName = properties.Item,
                Comment = properties.Comment,
                Filter = new RemTrendFilterDefinition { Mode = (TrendServer.RemTrendFilterModes)(int)properties.Filter, Depth = properties.FilterDepth },
                Hysteresis = new RemTrendHysteresisDefinition { Mode = (TrendServer.RemHysteresisModes)properties.HysteresisMode, Value = properties.Hysteresis, Max = properties.Max, Min = properties.Min },
                Parameters = ToDisplayParameters(properties.DisplayProps)
            };
            // True only for Succeeded; any other RemAddTrendSuccess value reads as false to the
            // client, whatever its reason.
            return RemAddTrendSuccess.Succeeded == await CallRuntimeFunctionAsync(trendServer,
                runtime => runtime.AddTrendAsync(ExecutingUserInfo.Create(clientInfo), strArchive, trendDefinition, bSaveSettings),
                nameof(AddTrendAsync)).ConfigureAwait(false);
        }

        public async Task<bool> RemoveTrendAsync(RemClientInformation clientInfo, string strArchive, string trendName)
        {
            // Deletion is reported the same way: only Succeeded gives true.
            return RemDeleteTrendSuccess.Succeeded == await CallRuntimeFunctionAsync(trendServer,
                runtime => runtime.DeleteTrendAsync(ExecutingUserInfo.Create(clientInfo), strArchive, trendName),
                nameof(RemoveTrendAsync)).ConfigureAwait(false);
        }

        public async Task<bool> SetTrendDisplayParamsAsync(RemClientInformation clientInfo, string strArchive, string strTrend, RemTrendDisplayProps Properties, bool bSaveSettings)
        {
            // Display properties go through the same conversion as for a new trend, so a null set
            // is passed on as null parameters.
            return RemSetTrendDisplayParamsSuccess.Succeeded == await CallRuntimeFunctionAsync(trendServer,
                runtime => runtime.SetTrendDisplayParamsAsync(ExecutingUserInfo.Create(clientInfo), strArchive, strTrend, ToDisplayParameters(Properties), bSaveSettings),
                nameof(SetTrendDisplayParamsAsync)).ConfigureAwait(false);
        }

        /// <summary>
        /// The reverse of <see cref="GetTrendDisplayParamsAsync"/>: display properties as the trend's parameters.
        /// </summary>
        private static RemoteService.RemParameter[] ToDisplayParameters(RemTrendDisplayProps properties)
        {
            // Null properties give null parameters, and no builder is made.
            if (properties == null)
            {
                return null;
            }

            // Curve mode is cast through int, so its numeric values must match the trend server's
            // RemCurveModes. The builder then turns the set properties into the parameter list.
            return new TrendDisplayParameterBuilder
            {
                CurveMode = (TrendServer.RemCurveModes)(int)properties.CurveMode,
                LimitMax = properties.LimitMax,
                LimitMaxColor = properties.LimitMaxColor,
                LimitMin = properties.LimitMin,
                LimitMinColor = properties.LimitMinColor,
                LineColor = properties.LineColor,
                LineStyle = properties.LineStyle,
                LineWidth = properties.LineWidth,
                Max = properties.Max,
                Min = properties.Min,
                Options = properties.Options
            }.ToParameters();
        }

        /// <summary>
        /// Runs a call on the custom settings (the configuration entries) of the archive's files, kept by the
        /// archive's storage handler; the default of T when its storage keeps none.
        /// </summary>
        private Task<T> HistoricalTrendFileManagerInvoke<T>(string strArchive, Func<ICustomSettingsStorageHandler, Task<T>> functionCall, [System.Runtime.CompilerServices.CallerMemberName] string methodName = "")
        {
            // methodName is filled in by CallerMemberName, so a call from
            // ReadArchiveConfigEntryAsync passes that name on. For a reference T such as object,
            // the fallback is null.
            return CallStorageHandlerFunction<ITrendDataRecording, IStorageHandler, T>(trendDataRecording, strArchive, methodName,
                storageHandler => storageHandler is ICustomSettingsStorageHandler customSettings
                    ? functionCall(customSettings)
                    : Task.FromResult(default(T)));
        }

        public Task<object> ReadArchiveConfigEntryAsync(RemClientInformation clientInfo, string strArchive, string strFile, string strSection, string strEntry, object DefaultValue)
        {
            // When the archive's storage keeps no custom settings, the result is null, not
            // DefaultValue. DefaultValue only reaches the handler's own read.
            return this.HistoricalTrendFileManagerInvoke(
                strArchive,
                file => file.ReadEntryAsync(strFile, strSection, strEntry, DefaultValue));
        }

        /// <summary>
        /// The files of an archive are the contexts of its historical storage handler.
        /// </summary>
        public Task<string[]> GetArchiveFilesAsync(RemClientInformation clientInfo, string strArchive)
        {
            // The client information goes on to this call, unlike the plain storage-handler calls
            // above, which take a method name.
            return CallHistoricalStorageHandlerFunction<ITrendDataRecording, IHistoricalStorageHandler, string[]>(trendDataRecording, strArchive, clientInfo,
                storageHandler => storageHandler.GetContextNamesAsync());
        }

        public async Task<RemArchiveFileXRange> GetArchiveFileXRangeAsync(RemClientInformation clientInfo, string strArchive, string strFile)
        {
            var storageInfo = await CallHistoricalStorageHandlerFunction<ITrendDataRecording, IHistoricalStorageHandler, RemStorageInfo>(trendDataRecording, strArchive, clientInfo,
                storageHandler => storageHandler.GetContextTimeSpanAsync(strFile)).ConfigureAwait(false);
            // Missing storage info gives null. Otherwise both ends are converted to local
            // DateTime; for example, a context spanning 08:00 to 09:00 UTC reports 10:00 to 11:00
            // on a UTC+2 machine.
            return storageInfo == null
                ? null
                : new RemArchiveFileXRange { From = storageInfo.TimestampFrom.LocalDateTime, To = storageInfo.TimestampTo.LocalDateTime };
        }

        /// <summary>
        /// The storage handlers of this server keep no backup path of their own: a backup is made
        /// with a <see cref="RemBackupConfiguration"/> that names its target. No path is reported.
        /// </summary>
        public Task<string> GetArchiveBackUpPathAsync(RemClientInformation clientInfo, string strArchive)
        {
            return Task.FromResult<string>(null);
        }

        /// <summary>
        /// See <see cref="GetArchiveBackUpPathAsync"/>: there is no backup path to set.
        /// </summary>
        public Task<bool> SetArchiveBackUpPathAsync(RemClientInformation clientInfo, string strArchive, string strNewPath)
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Starts the archive's next file under the given name.
        /// </summary>
        public async Task<bool> SetNextArchiveFileAsync(RemClientInformation clientInfo, string strArchive, string strFile)
        {
            // Both servers are needed: the storage server starts the context and the recording
            // supplies its name, so if either is missing the result is false and no call is made.
            if (storageServer == null || trendDataRecording == null)
            {
                return false;
            }

            // Only Succeeded counts as true; the last argument is passed as null.
            return RemStartNewStorageSuccess.Succeeded == await storageServer.StartNewContextAsync(ExecutingUserInfo.Create(clientInfo), trendDataRecording.Name, strArchive, strFile, null).ConfigureAwait(false);
        }

        public async Task<bool> StoreTrendSamplesOfVariableAsync(RemClientInformation clientInfo, string strItem, object[] XValues, object[] YValues)
        {
            // As StoreTrendSamplesAsync: every X value must be a timestamp.
            var storableSamples = new RemStorableTrendSample[XValues.Length];
            // The whole array is checked before anything is stored, so one bad X value rejects the
            // batch. For example, with [DateTime, DateTime, "12:00"], the string at index 2
            // returns false and no sample is sent. A DateTimeOffset does not match the DateTime
            // pattern and is rejected too.
            for (var i = 0; i < XValues.Length; i++)
            {
                if (!(XValues[i] is DateTime timeStamp))
                {
                    return false;
                }

                storableSamples[i] = new RemStorableTrendSample { Timestamp = timeStamp, Value = YValues[i] };
            }

            // Samples go to the trend data recording by variable name rather than to an archive.
            return RemStoreTrendSamplesSuccess.Succeeded == await CallRuntimeFunctionAsync(trendDataRecording,
                runtime => runtime.StoreTrendSamplesByVariableAsync(ExecutingUserInfo.Create(clientInfo), strItem, storableSamples),
                nameof(StoreTrendSamplesOfVariableAsync)).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads the archive's file index (its context names) anew from its historical storage handler.
        /// </summary>
        public async Task<RemRefreshArchiveIndexResult> RefreshArchiveIndexAsync(RemClientInformation clientInfo, string archiveName)
        {
            var contextNames = await GetArchiveFilesAsync(clientInfo, archiveName).ConfigureAwait(false);
            // Success means only that a file list came back: an archive with no files still
            // succeeds, and nothing else about the index is reported.
            return new RemRefreshArchiveIndexResult { Succeeded = contextNames != null };
        }
    }
}
