/*
 * Passes gateway logging commands to the runtime's LoggingManager and LanguageManager and turns
 * their results into response commands. Simple queries await the remote call and map its result.
 * Historical entries come two ways: a one-shot query whose answer is pushed later as a separate
 * command, and a paged stream that a client opens, reads in windows and closes. The stream methods
 * share one per-handler dictionary keyed by the command's RequestID, so a client must open a
 * stream with a RequestID before it reads or closes with that same value. Category and event
 * lookups add localized text fetched per item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System;
using RaldeRen.Runtime.System.Logging;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Commands.Logging;
using RaldeRen.WebGateway.Commands.Subclasses;
using RaldeRen.WebGateway.Diagnostics;
using HistoricalLoggingEntry = RaldeRen.Runtime.System.Logging.HistoricalLoggingEntry;

namespace RaldeRen.WebGateway.Handler
{
    internal class LoggingHandler : HandlerBase
    {
        /// <summary>
        /// Open historical entry streams of this handler, keyed by the RequestID given when they
        /// were opened; an entry lives from a successful open until
        /// CloseHistoricalLoggingEntriesStreamAsync removes it, so a stream that is never closed
        /// stays here.
        /// </summary>
        private readonly Dictionary<string, IReadOnlyStream<HistoricalLoggingEntry>> historicalLoggingEntriesStreams = new Dictionary<string, IReadOnlyStream<HistoricalLoggingEntry>>();


        public LoggingHandler(ICommandHandler commandHandler, ServerRuntimeClient vwClient)
            : base(commandHandler, vwClient)
        {

        }

        /// <summary>
        /// Writes a message to RaldeRen logging server.
        /// </summary>
        /// <param name="qlog">The command containing the logging data.</param>
        /// <returns>A <see cref="RLog"/> response command.</returns>
        public async Task<RLog> Log(QLog qlog)
        {
            // The value returned by LogAsync reaches the client only as its string form in Result;
            // an exception from LogAsync propagates to the caller instead of becoming a response.
            var result = await raldeRenClient.LoggingManager.LogAsync(qlog.CategoryName, qlog.EventName, qlog.LogText).ConfigureAwait(false);
            return new RLog
            {
                Result = result.ToString()
            };
        }

        /// <summary>
        /// Requests the historical logging entries; they are sent later as a separate command.
        /// </summary>
        /// <param name="qghle">The command containing the log filter data.</param>
        /// <returns>A <see cref="RGetHistoricalLoggingEntries"/> response command.</returns>
        public Task<RGetHistoricalLoggingEntries> GetHistoricalLoggingEntriesAsync(QGetHistoricalLoggingEntries qghle)
        {
            // The time bounds are converted with a flag that is true only when the project file
            // type is RaldeRenXml; the other filter lists are assigned as they come in the
            // command.
            var filterData = new HistoricalLoggingFilter()
            {
                CategoryNames = qghle.CategoryNames,
                ClientMachines = qghle.ClientMachines,
                EventNames = qghle.EventNames,
                FileNames = qghle.FileNames,
                MaxTime = qghle.MaxTime.ToDateTime(commandHandler.ProjectFileType == ProjectFileModel.ProjectFileType.RaldeRenXml),
                MinTime = qghle.MinTime.ToDateTime(commandHandler.ProjectFileType == ProjectFileModel.ProjectFileType.RaldeRenXml),
                Users = qghle.Users
            };
            // Not awaited: the query keeps running after this method returns, and its continuation
            // sends the entries tagged with this request's RequestID so the client can match them
            // to its request.
            raldeRenClient.LoggingManager.GetHistoricalLoggingEntriesAsync(filterData).ContinueWith(t => this.SendHistoricalLoggingEntries(t, qghle.RequestID));
            
            // This immediate response carries no data; it only acknowledges the request before the
            // entries arrive.
            return Task.FromResult(new RGetHistoricalLoggingEntries());
        }

        private void SendHistoricalLoggingEntries(Task<IEnumerable<HistoricalLoggingEntry>> task, string requestId)
        {
            // On a failed query only a warning is traced and no command is sent, so the client
            // receives no entries for that RequestID.
            if (task.IsFaulted)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Warning, "WebGateway", "GetHistoricalLoggingEntriesAsync failed");
                return;
            }

            // The entries are converted into one list, so Count and LoggingEntries describe the
            // same data; for 12 entries Count is 12.
            var historicalLoggingEntries = task.Result.Select(e => e.ToCustomModel()).ToList();
            HistoricalLoggingEntries historicalLoggingEntriesCommand = new HistoricalLoggingEntries
            {
                RequestID = requestId,
                Count = historicalLoggingEntries.Count,
                LoggingEntries = historicalLoggingEntries
            };
            this.commandHandler.SendCommand(historicalLoggingEntriesCommand);
        }

        /// <summary>
        /// Returns a stream on a list of historicalLoggingEntries.
        /// </summary>
        /// <param name="q">The command containing the log filter data.</param>
        /// <returns>A <see cref="RGetHistoricalLoggingEntriesStream"/> response command.</returns>
        public async Task<RGetHistoricalLoggingEntriesStream> GetHistoricalLoggingEntriesStreamAsync(QGetHistoricalLoggingEntriesStream q)
        {
            // A second open with the same RequestID does not start another query: it reports the
            // existing stream's Length and leaves that stream untouched.
            if (this.historicalLoggingEntriesStreams.ContainsKey(q.RequestID))
            {
                DebugTrace.WriteLine(DebugTraceLevel.Warning, "WebGateway", WebGatewayTraceGroups.Logging, "Historical alarm items stream with given guid already exists");
                return new RGetHistoricalLoggingEntriesStream
                {
                    Result = "Stream already exists;",
                    RequestID = q.RequestID,
                    Length = this.historicalLoggingEntriesStreams[q.RequestID].Length
                };
            }

            var errors = new StringBuilder();
            
            var filterData = new HistoricalLoggingFilter()
            {
                CategoryNames = q.CategoryNames,
                ClientMachines = q.ClientMachines,
                EventNames = q.EventNames,
                FileNames = q.FileNames,
                MaxTime = q.MaxTime.ToDateTime(commandHandler.ProjectFileType == ProjectFileModel.ProjectFileType.RaldeRenXml),
                MinTime = q.MinTime.ToDateTime(commandHandler.ProjectFileType == ProjectFileModel.ProjectFileType.RaldeRenXml),
                Users = q.Users
            };

            // Starts empty and is replaced by the clauses built from the filter; null filter lists
            // become null arrays through the null-conditional ToArray, so BuildClauses receives
            // null for each criterion the command did not set.
            RemClause[] clauses = new RemClause[0];
            if (filterData != null)
            {
                string[] categoryNames = filterData.CategoryNames?.ToArray();
                string[] clientMachines = filterData.ClientMachines?.ToArray();
                string[] eventNames = filterData.EventNames?.ToArray();
                string[] fileNames = filterData.FileNames?.ToArray();
                DateTime? maxTime = filterData.MaxTime;
                DateTime? minTime = filterData.MinTime;
                string[] users = filterData.Users?.ToArray();
                
                clauses = LogFilterClauseBuilder.BuildClauses(categoryNames, clientMachines, eventNames, fileNames, maxTime, minTime, users);
            }

            // The stream is registered only after it has been obtained, so a failed request leaves
            // no dictionary entry and the same RequestID can be used again.
            IReadOnlyStream<HistoricalLoggingEntry> stream = await raldeRenClient.LoggingManager.GetHistoricalLoggingEntriesStreamAsync(clauses).ConfigureAwait(false);
            this.historicalLoggingEntriesStreams.Add(q.RequestID, stream);

            return new RGetHistoricalLoggingEntriesStream
            {
                Result = errors.ToString(),
                Length = stream.Length
            };
        }

        /// <summary>
        /// Reads historical logging entries from stream with given guid.
        /// </summary>
        /// <param name="q">The command containing the parameters to get historical logging entries.</param>
        /// <returns>A <see cref="RReadHistoricalLoggingEntriesStream"/> response command containing the requested logging data.</returns>
        public async Task<RReadHistoricalLoggingEntriesStream> ReadHistoricalLoggingEntriesStreamAsync(QReadHistoricalLoggingEntriesStream q)
        {
            // Reading an unknown or already closed RequestID returns a null list with Count 0
            // instead of an error.
            if (!this.historicalLoggingEntriesStreams.ContainsKey(q.RequestID))
            {
                DebugTrace.WriteLine(DebugTraceLevel.Warning, "WebGateway", WebGatewayTraceGroups.Logging, "Historical alarm items stream with given guid does not exist");
                return new RReadHistoricalLoggingEntriesStream
                {
                    LoggingEntries = null,
                    Count = 0
                };
            }

            IReadOnlyStream<HistoricalLoggingEntry> stream = this.historicalLoggingEntriesStreams[q.RequestID];
            // Each read seeks from the beginning to the client's Position, so pages can be
            // requested in any order and a repeated Position reads the same entries again.
            await stream.SeekAsync(q.Position, SeekOrigin.Begin).ConfigureAwait(false);

            // q.Count is the most entries to read, and the response Count is the number actually
            // returned: asking for 50 near the end may return 30. Position is read from the stream
            // after the read, so the client can request the next page from there.
            HistoricalLoggingEntry[] result = await stream.ReadAsync(q.Count).ConfigureAwait(false);
            return new RReadHistoricalLoggingEntriesStream
            {
                LoggingEntries = result.Select(hli => hli.ToCustomModel()).ToList(),
                Count = result.Length,
                Position = stream.Position
            };
        }

        /// <summary>
        /// Closes stream with given guid.
        /// </summary>
        /// <param name="q">The command containing the parameters to close the stream.</param>
        /// <returns>An asynchronous operation.</returns>
        public async Task CloseHistoricalLoggingEntriesStreamAsync(CloseHistoricalLoggingEntriesStream q)
        {
            // Closing an unknown RequestID traces a warning and returns without error.
            if (!this.historicalLoggingEntriesStreams.ContainsKey(q.RequestID))
            {
                DebugTrace.WriteLine(DebugTraceLevel.Warning, "WebGateway", WebGatewayTraceGroups.Logging, "Historical alarm items stream with given guid does not exist");
                return;
            }

            await this.historicalLoggingEntriesStreams[q.RequestID].CloseAsync().ConfigureAwait(false);
            // The entry is removed only after CloseAsync completes; if closing throws, the entry
            // stays registered.
            this.historicalLoggingEntriesStreams.Remove(q.RequestID);
        }

        /// <summary>
        /// Gets a list of all logging categories.
        /// </summary>
        /// <param name="qglc">The command in the <see cref="QGetLoggingCategories"/> format.</param>
        /// <returns>An asynchronous operation containing the result of the process.</returns>
        public async Task<RGetLoggingCategories> GetLogCategoryFullNamesAsync(QGetLoggingCategories qglc)
        {
            string[] categories = await raldeRenClient.LoggingManager.GetLogCategoryFullNamesAsync().ConfigureAwait(false);

            // A null array from the manager stays null in Categories rather than becoming an empty
            // list.
            return new RGetLoggingCategories
            {
                Categories = categories?.ToList() ?? null
            };
        }

        /// <summary>
        /// Gets a list of all logging categories as well as their events.
        /// </summary>
        /// <param name="q">The command in the <see cref="QGetAllLoggingCategoriesWithEvents"/> format.</param>
        /// <returns>An asynchronous operation containing the result of the process.</returns>
        public async Task<RGetAllLoggingCategoriesWithEvents> GetAllLoggingCategoriesWithEventsAsync(QGetAllLoggingCategoriesWithEvents q)
        {
            // Categories and their events are fetched concurrently, and Task.WhenAll keeps input
            // order, so Categories follows the flattened list and each EventInstances follows its
            // events array. The number of calls grows with the data: two categories with three
            // events each make 1 + 2 event lookups + 2 category texts + 6 event texts = 11 remote
            // calls.
            RemLoggingCategoryDefinition[] remLoggingCategories = await raldeRenClient.LoggingManager.GetFlattenLogCategoriesAsync().ConfigureAwait(false);
            RGetAllLoggingCategoriesWithEvents result = new RGetAllLoggingCategoriesWithEvents()
            {
                Categories = (await Task.WhenAll(remLoggingCategories.Select(async cat =>
                {
                    RemLoggingEvent[] events = await raldeRenClient.LoggingManager.GetLogEventsAsync(cat.FullName).ConfigureAwait(false);
                    return new LoggingCategory
                    {
                        Name = cat.FullName,
                        LocalizedName = await raldeRenClient.LanguageManager.GetTextAsync(cat.LocalizableName).ConfigureAwait(false),
                        Enabled = cat.Enabled,
                        LocalizableText = cat.LocalizableName,
                        EventInstances = (await Task.WhenAll(events.Select(async remEvent =>
                        {
                            // Each event here records the full name of its category, which
                            // GetLoggingEventAsync leaves unset.
                            return new LoggingEvent
                            {
                                Name = remEvent.Name,
                                LocalizedName = await raldeRenClient.LanguageManager.GetTextAsync(remEvent.LocalizableName).ConfigureAwait(false),
                                Enabled = remEvent.Enabled,
                                CategoryFullName = cat.FullName,
                                LocalizableText = remEvent.LocalizableName
                            };
                        })).ConfigureAwait(false)).ToList()
                    };
                })).ConfigureAwait(false)).ToList(),
            };

            return result;
        }

        /// <summary>
        /// Gets a logging category with given full name as well as its events.
        /// </summary>
        /// <param name="qglc">The command in the <see cref="QGetLoggingCategory"/> format.</param>
        /// <returns>An asynchronous operation containing the result of the process.</returns>
        public async Task<RGetLoggingCategory> GetLoggingCategoryAsync(QGetLoggingCategory qglc)
        {
            RemLoggingCategory remCategory = await raldeRenClient.LoggingManager.GetLogCategoryAsync(qglc.CategoryFullName).ConfigureAwait(false);
            // An unknown category gives a response whose Category is left unset, not an error.
            if (remCategory == null)
            {
                return new RGetLoggingCategory();
            }
            
            // Unlike the all-categories path, this fills Events with event names only, without
            // localized text or per-event details.
            string[] eventNames = await raldeRenClient.LoggingManager.GetLogEventNamesAsync(qglc.CategoryFullName).ConfigureAwait(false);

            RGetLoggingCategory result = new RGetLoggingCategory()
            {
                Category = new LoggingCategory
                {
                    Name = remCategory.Name,
                    LocalizedName = await raldeRenClient.LanguageManager.GetTextAsync(remCategory.LocalizableName).ConfigureAwait(false),
                    Enabled = remCategory.Enabled,
                    Events = eventNames.ToList(),
                    LocalizableText = remCategory.LocalizableName
                }
            };

            return result;
        }

        /// <summary>
        /// Gets a logging event with given full name.
        /// </summary>
        /// <param name="qgle">The command in the <see cref="QGetLoggingEvent"/> format.</param>
        /// <returns>An asynchronous operation containing the result of the process.</returns>
        public async Task<RGetLoggingEvent> GetLoggingEventAsync(QGetLoggingEvent qgle)
        {
            RemLoggingEvent remEvent = await raldeRenClient.LoggingManager.GetLogEventAsync(qgle.EventFullName).ConfigureAwait(false);
            // An unknown event gives a response whose Event is left unset, not an error.
            if (remEvent == null)
            {
                return new RGetLoggingEvent();
            }

            RGetLoggingEvent result = new RGetLoggingEvent()
            {
                Event = new LoggingEvent
                {
                    Name = remEvent.Name,
                    LocalizedName = await raldeRenClient.LanguageManager.GetTextAsync(remEvent.LocalizableName).ConfigureAwait(false),
                    Enabled = remEvent.Enabled,
                    LocalizableText = remEvent.LocalizableName
                }
            };

            return result;
        }
    }
}
