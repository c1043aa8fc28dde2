/*
 * Provides the historical alarm, archive, archive note and trend operations of the server adapter
 * as async methods. Each one runs its work against the communicator for the given client through
 * InvokeInCommunicatorAsync, InvokeInCommunicator, TaskFromCommunicatorResult or
 * SyncInvokeInCommunicator. Most methods pass their arguments straight through and return the
 * communicator's answer unchanged. A few reshape that answer: parallel arrays become arrays of Rem
 * objects, and out parameters become a range object. Historical alarms come back as a stream that
 * is filled in the background, while historical trend data arrives through an event and is matched
 * by ticket to complete a task.
 */
using RaldeRen.Async;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Dynamic;
using System.IO;
using System.Management;
using System.Security.Principal;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.NetCommands;
using RaldeRen.ProjectServerExtension.Runtime;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Internals;
using RaldeRen.Server;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement;
// ReSharper disable ArrangeThisQualifier
// ReSharper disable CheckNamespace

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Adapter between the kernel and the server communication part.
    /// </summary>
    public partial class ServerAdapter :
        IExtensionsTest
        , IMdbServerAdapter
        , RaldeRen.ProjectServerExtension.Runtime.IExtendedAlarmHandling
    {
        /// <summary>
        /// The note is addressed only by archive file name and note id, and the communicator's
        /// boolean is returned as it is.
        /// </summary>
        public async Task<bool> RemoveAlarmNoteAsync(RemClientInformation clientInfo, string strFilename, int nNoteID)
        {
            return await InvokeInCommunicatorAsync(clientInfo, com => com.RemoveAlarmNote(strFilename, nNoteID));
        }

        public async Task<IDynamicReadOnlyStream<RemStoredAlarm>> GetHistoricalAlarmsAsync(RemClientInformation clientInfo, RemClause[] clauses)
        {
            // The publisher is the only link between the background query and the stream built on
            // the next line. Every batch passed to OnNext becomes part of the stream the caller
            // holds.
            var observableAlarms = new ObservablePublisher<IEnumerable<RemStoredAlarm>>();
            var alarms = new DynamicReadOnlyInMemoryStream<RemStoredAlarm>(observableAlarms, null);
            // The query runs without being awaited and the stream is returned at once. The caller
            // receives alarms as each OnNext is published, and the stream ends at OnCompleted.
            // Errors inside the query are passed to the stream through OnError and then traced.
            SyncInvokeInCommunicator(clientInfo, async com =>
            {
                try
                {
                    var creator = new AlarmFilterCreator();
                    // Only the first filter built from the clauses is used. Clauses that yield no
                    // filter leave alarmFilter null, and the query then runs with a null filter.
                    var alarmFilter = creator.CreateObject(clauses).FirstOrDefault();
                    // A null filter, or a filter with null or empty FileNames, takes this branch.
                    // For example, empty clauses lead to a single query with file name null and
                    // filter null, which covers every alarm file.
                    if (alarmFilter?.FileNames == null || alarmFilter.FileNames.IsNullOrEmpty())
                    {
                        // No file names specified, return all alarms we have
                        var currAlarms = await com.GetHistoricalAlarmsAsync(null, alarmFilter, clientInfo.CurrentLcid).ConfigureAwait(false);
                        // A null answer publishes nothing, so the stream gets no empty batch for
                        // it.
                        if (currAlarms != null)
                        {
                            observableAlarms.OnNext(currAlarms);
                        }
                    }
                    else
                    {
                        // There is one query per file name, and each is awaited before the next
                        // starts. Batches therefore reach the stream in the filter's file order,
                        // and the first failing file skips the remaining ones and goes to the
                        // catch.
                        foreach (var filename in alarmFilter.FileNames)
                        {
                            var currAlarms = await com.GetHistoricalAlarmsAsync(filename, alarmFilter, clientInfo.CurrentLcid).ConfigureAwait(false);
                            if (currAlarms != null)
                            {
                                observableAlarms.OnNext(currAlarms);
                            }
                        }
                    }
                    // Completion is signalled only after every query has returned without an
                    // exception.
                    observableAlarms.OnCompleted();
                }
                catch (Exception ex)
                {
                    observableAlarms.OnError(ex);
                    throw;
                }
            }).HandleErrors(TraceSource);

            // The stream is already complete as an object here, so this await finishes at once.
            // Query progress and errors are seen through the stream, not through this task.
            return await Task.FromResult(alarms);
        }

        public async Task<bool> AddTrendAsync(RemClientInformation clientInfo, string strArchive, RemTrendDef properties, bool bSaveSettings)
        {
            // bSaveSettings is handed to AddTrend unchanged. Whether the new trend is persisted is
            // decided there.
            return await TaskFromCommunicatorResult(clientInfo, com => com.AddTrend(strArchive, properties, bSaveSettings));
        }

        public async Task<bool> RemoveTrendAsync(RemClientInformation clientInfo, string strArchive, string trendName)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.DeleteTrend(strArchive, trendName));
        }

        public async Task<bool> RemoveArchiveConfigEntryAsync(RemClientInformation clientInfo, string strArchive, string strFile, string strSection, string strEntry)
        {
            return await InvokeInCommunicatorAsync(clientInfo, com => com.DeleteArchiveEntry(strArchive, strFile, strSection, strEntry));

        }

        /// <summary>
        /// The stamp is an untyped object passed on as given. The int the communicator returns is
        /// handed back to the caller unchanged.
        /// </summary>
        public async Task<int> AddArchiveNoteAsync(RemClientInformation clientInfo, string strArchive, string strFile, object xStamp, string strNote)
        {
            return await InvokeInCommunicatorAsync(clientInfo, com => com.AddArchiveNote(strArchive, strFile, xStamp, strNote));

        }

        public async Task<bool> RemoveArchiveConfigSectionAsync(RemClientInformation clientInfo, string strArchive, string strFile, string strSection)
        {
            return await InvokeInCommunicatorAsync(clientInfo, com => com.DeleteArchiveSection(strArchive, strFile, strSection));
        }

        public async Task<RemArchiveConfigEntry[]> GetArchiveConfigEntriesAsync(RemClientInformation clientInfo, string archive, string fileName, string section)
        {
            // EnumArchiveEntries returns the entry names and fills values through an out
            // parameter. The two arrays are zipped by index into entry and value pairs.
            return await InvokeInCommunicatorAsync(clientInfo, com =>
            {
                object[] values;
                var entries = com.EnumArchiveEntries(archive, fileName, section, out values);
                if (entries == null)
                {
                    // A null entries array gives an empty array, so callers never receive null
                    // from this branch.
                    return new RemArchiveConfigEntry[0];
                }
                var archiveConfigEntries = new RemArchiveConfigEntry[entries.Length];
                for (var i = 0; i < entries.Length; i++)
                {
                    // Index i of values is paired with index i of entries, for example entries
                    // ["A","B"] with values [1,2] gives {A,1} and {B,2}. values is read at every
                    // index of entries, so it needs at least entries.Length items.
                    archiveConfigEntries[i] = new RemArchiveConfigEntry { Entry = entries[i], Value = values[i] };
                }
                return archiveConfigEntries;
            });
        }

        public async Task<string[]> GetArchiveConfigSectionsAsync(RemClientInformation clientInfo, string strArchive, string strFile)
        {
            return await InvokeInCommunicatorAsync(clientInfo, com => com.EnumArchiveSections(strArchive, strFile));
        }

        public async Task<object> ReadArchiveConfigEntryAsync(RemClientInformation clientInfo, string strArchive, string strFile, string strSection, string strEntry, object DefaultValue)
        {
            // DefaultValue goes to ReadArchiveEntry as is. The result comes back as an object with
            // no conversion here.
            return await InvokeInCommunicatorAsync(clientInfo, com => com.ReadArchiveEntry(strArchive, strFile, strSection, strEntry, DefaultValue));
        }

        public async Task<bool> WriteArchiveConfigEntryAsync(RemClientInformation clientInfo, string strArchive, string strFile, string strSection, string strEntry, object Value)
        {
            return await InvokeInCommunicatorAsync(clientInfo, com => com.WriteArchiveEntry(strArchive, strFile, strSection, strEntry, Value));
        }

        public async Task<string[]> GetArchiveFilesAsync(RemClientInformation clientInfo, string strArchive)
        {
            return await InvokeInCommunicatorAsync(clientInfo, com => com.EnumArchiveFiles(strArchive));
        }

        public async Task<string[]> GetArchivesAsync(RemClientInformation clientInfo)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.EnumArchives());
        }

        public async Task<string[]> GetTrendsAsync(RemClientInformation clientInfo, string strArchive)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.EnumTrends(strArchive));
        }

        public async Task<string> GetArchiveBackUpPathAsync(RemClientInformation clientInfo, string strArchive)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.GetArchiveBackUpPath(strArchive));
        }

        public async Task<RemArchiveFileXRange> GetArchiveFileXRangeAsync(RemClientInformation clientInfo, string strArchive, string strFile)
        {
            // GetArchiveFileInfo reports success as a bool and returns the file's range through
            // two out parameters.
            return await InvokeInCommunicatorAsync(clientInfo, com =>
            {
                object xFrom;
                object xTo;
                // A false result gives null instead of a range, so callers must check for null. On
                // success, From and To hold the out values exactly as the communicator returned
                // them.
                return com.GetArchiveFileInfo(strArchive, strFile, out xFrom, out xTo) ? new RemArchiveFileXRange { From = xFrom, To = xTo } : null;
            });
        }

        public async Task<RemArchiveProps> GetArchivePropertiesAsync(RemClientInformation clientInfo, string strArchive)
        {
            return await InvokeInCommunicatorAsync(clientInfo, com => com.GetArchiveInfo(strArchive));
        }

        public async Task<RemArchiveNote[]> GetArchiveNotesAsync(RemClientInformation clientInfo, string strArchive, RemClause[] dataFilter)
        {
            // Only the first note filter built from dataFilter is used. If none is built, the file
            // name, From and To are all passed on as null.
            var creator = new ArchiveNotesFilterCreator();
            var noteFilter = creator.CreateObject(dataFilter).FirstOrDefault();
            var tmpArchiveNotes = await GetArchiveNotesAsync(clientInfo, strArchive, noteFilter?.FileName, noteFilter?.From, noteFilter?.To);

            // Each note is copied into a new object with Id fixed at 0. The other fields are taken
            // from the results of the overload below.
            return tmpArchiveNotes.Select(no => new RemArchiveNote
            {
                Id = 0, MachineName = no.MachineName, Text = no.Text, UserName = no.UserName, XStamp = no.XStamp
            }).ToArray();
        }

        public async Task<RemArchiveNote[]> GetArchiveNotesAsync(RemClientInformation clientInfo, string strArchive, string strFile, object xFrom, object xTo)
        {
            return await InvokeInCommunicatorAsync(clientInfo, com =>
            {
                object[] stamps;
                string[] userNames;
                // GetArchiveNotes returns the note texts and fills the stamp and user name arrays
                // through out parameters. These three arrays are read in parallel by index.
                var strNotes = com.GetArchiveNotes(strArchive, strFile, xFrom, xTo, out stamps, out userNames);
                // A null or empty text array gives an empty result, even if the out arrays hold
                // items.
                if (strNotes == null || strNotes.Length == 0)
                {
                    return new RemArchiveNote[0];
                }
                var remArchiveNote = new RemArchiveNote[strNotes.Length];
                // The number of notes follows strNotes. Stamps and user names are taken at the
                // same index through GetElementOrDefault.
                for (var i = 0; i < remArchiveNote.Length; i++)
                {
                    remArchiveNote[i] = new RemArchiveNote
                    {
                        UserName = userNames.GetElementOrDefault(i), 
                        XStamp = stamps.GetElementOrDefault(i), 
                        Text = strNotes.GetElementOrDefault(i)
                    };
                }
                return remArchiveNote;
            });
        }

        public async Task<string> GetArchivePathAsync(RemClientInformation clientInfo, string strArchive)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.GetArchivePath(strArchive));
        }

        public async Task<string> GetCurrentArchiveFileAsync(RemClientInformation clientInfo, string strArchive)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.GetCurrentArchiveFile(strArchive));
        }

        public async Task<RemTrendDisplayProps> GetTrendDisplayParamsAsync(RemClientInformation clientInfo, string strArchive, string strTrend)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.GetTrendDisplayParams(strArchive, strTrend));
        }

        public async Task<RemTrendProps> GetTrendInfoAsync(RemClientInformation clientInfo, string strArchive, string strTrend)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.GetTrendInfo(strArchive, strTrend));
        }

        public async Task<bool> RecordTrendSampleAsync(RemClientInformation clientInfo, string strArchive, string[] strTrends)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.RecordTrendSample(strArchive, strTrends));
        }

        public async Task<bool> ResetArchiveAsync(RemClientInformation clientInfo, string strArchive)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.ResetArchive(strArchive));
        }

        public async Task<bool> SetArchiveBackUpPathAsync(RemClientInformation clientInfo, string strArchive, string strNewPath)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.SetArchiveBackUpPath(strArchive, strNewPath));
        }

        public async Task<bool> SetArchivePathAsync(RemClientInformation clientInfo, string strArchive, string strNewPath)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.SetArchivePath(strArchive, strNewPath));
        }

        public async Task<bool> SetArchiveScantimeAsync(RemClientInformation clientInfo, string strArchive, int nScantime, bool bSaveSettings)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.SetArchiveScantime(strArchive, nScantime, bSaveSettings));
        }

        public async Task<bool> SetNextArchiveFileAsync(RemClientInformation clientInfo, string strArchive, string strFile)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.SetNextArchiveFile(strArchive, strFile));
        }

        public async Task<bool> SetTrendDisplayParamsAsync(RemClientInformation clientInfo, string strArchive, string strTrend, RemTrendDisplayProps Properties, bool bSaveSettings)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.SetTrendDisplayParams(strArchive, strTrend, Properties, bSaveSettings));
        }

        public async Task<bool> SetTrendStateAsync(RemClientInformation clientInfo, string strArchive, string[] strTrends, bool bOnline)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.SetTrendState(strArchive, strTrends, bOnline));
        }

        public async Task<bool> StartArchiveAsync(RemClientInformation clientInfo, string strArchive)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.StartArchive(strArchive));
        }

        public async Task<bool> StopArchiveAsync(RemClientInformation clientInfo, string strArchive)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.StopArchive(strArchive));
        }

        public async Task<bool> StoreTrendSamplesAsync(RemClientInformation clientInfo, string strArchive, string strTrend, object[] XValues, object[] YValues)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.StoreTrendSamples(strArchive, strTrend, XValues, YValues));
        }

        public async Task<bool> StoreTrendSamplesOfVariableAsync(RemClientInformation clientInfo, string strItem, object[] XValues, object[] YValues)
        {
            return await TaskFromCommunicatorResult(clientInfo, com => com.StoreTrendSamples(strItem, XValues, YValues));
        }

        public async Task<RemRefreshArchiveIndexResult> RefreshArchiveIndexAsync(RemClientInformation clientInfo, string archiveName)
        {
            // The index refresh is carried out as SetArchivePath with the fixed argument "@", and
            // its boolean becomes Succeeded.
            return await InvokeInCommunicatorAsync(clientInfo, com => new RemRefreshArchiveIndexResult
            {
                Succeeded = com.SetArchivePath(archiveName, "@")
            });
        }

        public async Task<RemGetHistoricalTrendDataResult> GetHistoricalTrendDataAsync(RemClientInformation clientInfo, string strArchive, string[] strTrends, string strFile, object xFrom, object xTo, int nMaxSamples)
        {
            return await InvokeInCommunicator(clientInfo, com =>
            {
                // Archive and trend names are turned into numeric ids first, because the async
                // request below takes only ids.
                var archiveId = com.Archive2ID(strArchive);
                // An id of 0 ends the request at once. It returns an empty Data array that echoes
                // the requested archive, file and range.
                if (archiveId == 0)
                {
                    return Task.FromResult(
                        new RemGetHistoricalTrendDataResult
                        {
                            Data = new RemTrendData[0],
                            Archive = strArchive,
                            File = strFile,
                            From = xFrom,
                            To = xTo
                        });
                }
                var ids = com.Trends2IDs(archiveId, strTrends);
                // A null or empty id list gets the same empty result as an archive id of 0, and no
                // request is sent.
                if (ids.IsNullOrEmpty())
                {
                    return Task.FromResult(
                        new RemGetHistoricalTrendDataResult
                        {
                            Data = new RemTrendData[0],
                            Archive = strArchive,
                            File = strFile,
                            From = xFrom,
                            To = xTo
                        });
                }
                var tcs = new TaskCompletionSource<RemGetHistoricalTrendDataResult>(TaskContinuationOptions.RunContinuationsAsynchronously);
                // Ticket matching is keyed on args.Ticket. Events that arrive before SetTicket is
                // called are held by the filter.
                var ticketFilter = new TicketFilter<RemHistoricalTrendDataEventArgs>(args => args.Ticket);
                // ReSharper disable once ConvertToLocalFunction
                EventHandler<RemHistoricalTrendDataEventArgs> eventHander = null;
                eventHander = (o, args) =>
                {
                    // Every historical trend request raises the same event, so results are matched
                    // by ticket. Events raised before this request's ticket is known are kept and
                    // checked once the request call has returned; events for other requests are
                    // ignored.
                    if (!ticketFilter.IsForRequest(args))
                    {
                        return;
                    }
                    com.HistoricalTrendDataEvent -= eventHander;    // Only interested in first event
                    // TrySetResult ignores a second completion, so the task keeps the first result
                    // and no exception is thrown.
                    tcs.TrySetResult(
                        new RemGetHistoricalTrendDataResult
                        {
                            Data = args.Data,
                            Archive = args.Archive,
                            File = args.File,
                            From = args.From,
                            To = args.To
                        });
                };
                // The subscription comes before the request, so a result raised as soon as the
                // ticket is assigned is not lost. A result raised before the call has returned and
                // set the cookie is matched from the kept events.
                com.HistoricalTrendDataEvent += eventHander;
                // The returned cookie is the ticket that identifies this request's result event. A
                // value of 0 means no request was started.
                var cookie = com.GetAsyncTrendData(archiveId, ids, strFile, xFrom, xTo, nMaxSamples);
                // SetTicket returns the held events that match the cookie, and only the first of
                // them is used.
                var earlyMatch = ticketFilter.SetTicket(cookie).FirstOrDefault();
                // If the cookie is 0, the result carries only Archive and File and leaves Data
                // unset. This differs from the empty arrays returned for an unknown archive or
                // unknown trends.
                if (cookie != 0)
                {
                    if (earlyMatch != null)
                    {
                        // Calling the handler directly runs the same unsubscribe and completion
                        // steps as a live event.
                        eventHander(com, earlyMatch);
                    }
                    // The task stays pending until a matching event arrives. Nothing in this
                    // method cancels it or sets a timeout.
                    return tcs.Task;
                }
                return Task.FromResult(new RemGetHistoricalTrendDataResult { Archive = strArchive, File = strFile });
            });
        }

        public event EventHandler<RemArchiveFileChangedEventArgs> ArchiveFileChanged;

        /// <summary>
        /// Register a handler that will be called when trend data has been recorded.
        /// </summary>
        /// <param name="clientInfo">client information</param>
        /// <param name="trendDataRecordedAction">Called when trend data changed</param>
        public void RegisterTrendDataRecordedHandler(RemClientInformation clientInfo, Action<RemTrendDataChanges> trendDataRecordedAction)
        {
            TraceSource.WriteLine(DebugTraceLevel.Debug, RuntimeAdapterTraceGroups.KernelFunctions, "RegisterValuesChangeHandler");
            // This is an assignment, so it replaces any action set before on that client's
            // communicator. There is only ever one handler.
            SyncInvokeInCommunicator(clientInfo, com => com.TrendDataRecordedAction = trendDataRecordedAction);
        }

        public void UnregisterTrendDataRecordedHandler(RemClientInformation clientInfo)
        {
            TraceSource.WriteLine(DebugTraceLevel.Debug, RuntimeAdapterTraceGroups.KernelFunctions, "UnregisterValuesChangeHandler");
            // Setting the action to null removes whatever handler was registered. Nothing is
            // called afterwards until a new action is set.
            SyncInvokeInCommunicator(clientInfo, com => com.TrendDataRecordedAction = null);
        }
    }
}
