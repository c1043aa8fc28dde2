/*
 * Serves the web gateway's alarm commands by forwarding them to the runtime client's alarm manager
 * and turning the results into command models. One-shot historical queries return their filter
 * errors at once, and a background task later pushes the results in chunks of 50. Historical
 * streams are kept per request ID and are opened, read by position and closed by separate
 * commands. Current-alarm lists are stored per request ID, and once RegisterChangeEvents has wired
 * their events, each alarm change is tagged with that ID and sent either alone or through a 500 ms
 * batch buffer, depending on the client's protocol version. Dispose sets a flag that mutes late
 * callbacks, releases every list and disposes the buffer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.CFInteroperability;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.Extensions;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.System;
using RaldeRen.Runtime.System.Alarm;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Commands.Alarms;
using RaldeRen.WebGateway.Commands.Subclasses;
using RaldeRen.WebGateway.Diagnostics;

namespace RaldeRen.WebGateway.Handler
{
    /// <summary>
    /// One instance serves one command handler; every entry in its dictionaries is keyed by a
    /// request ID chosen by the client.
    /// </summary>
    internal class AlarmHandler : HandlerBase, IDisposable
    {
        private const string TraceModuleName = "WebGateway";

        /// <summary>
        /// Set only in Dispose, and checked by both asynchronous send paths so that results or
        /// events arriving after disposal send nothing.
        /// </summary>
        private bool isDisposing;
        /// <summary>
        /// Stays null unless the client protocol supports the batched ChangeAlarms command;
        /// BuildAndSendChangeAlarms runs the same version check before touching it.
        /// </summary>
        private readonly DelayedKeyValueBatchBuffer<uint, ChangeAlarm> changeAlarmBuffer;

        /// <summary>
        /// Each value holds the alarm manager's live current-alarm list for one request;
        /// BuildChangeAlarm searches these values to map an event sender back to its request ID.
        /// </summary>
        private readonly ConcurrentDictionary<string, CurrentAlarm> currentAlarms = new ConcurrentDictionary<string, CurrentAlarm>(new Dictionary<string, CurrentAlarm>());

        /// <summary>
        /// Marks one-shot historical queries that are still pending; a completed query sends
        /// results only if its ID is still present here, and the entry is removed after sending.
        /// </summary>
        private readonly ConcurrentDictionary<string, HistoricalAlarmsRequest> historicalAlarmsRequests = new ConcurrentDictionary<string, HistoricalAlarmsRequest>();
        /// <summary>
        /// Wrapping each stream in AsyncLazy lets it be stored under its ID at once, while reads
        /// and closes await the same underlying query.
        /// </summary>
        private readonly ConcurrentDictionary<string, AsyncLazy<IReadOnlyStream<HistoricalAlarmItem>>>     historicalAlarmsStreams = new ConcurrentDictionary<string, AsyncLazy<IReadOnlyStream<HistoricalAlarmItem>>>();

        public AlarmHandler(ICommandHandler commandHandler, ServerRuntimeClient vwClient) : base(commandHandler, vwClient)
        {
            commandHandler.Serializer.AddStringEnumConverter(typeof(QGetHistoricalAlarmsStream));

            // Clients on older protocol versions get one ChangeAlarm command per alarm, and newer
            // ones get batches flushed by SendChangeAlarmsBatch after a 500 ms delay.
            if (commandHandler.WebClientProtocolVersion.SupportsChangeAlarmsCommand())
            {
                this.changeAlarmBuffer = new DelayedKeyValueBatchBuffer<uint, ChangeAlarm>(this.SendChangeAlarmsBatch, TimeSpan.FromMilliseconds(500));
            }
        }

        /// <summary>
        /// Only a resume re-subscribes, and only the InitAlarm event of each stored list; the other
        /// three events are left as RegisterChangeEvents set them.
        /// </summary>
        public override Task OnCommunicationStatusChangedAsync(bool suspended)
        {
            if (!suspended)
            {
                foreach (var ca in this.currentAlarms.Values)
                {
                    // Removing a delegate that is not attached does nothing in .NET, so
                    // remove-then-add leaves exactly one InitAlarm handler whether or not one was
                    // attached before.
                    ca.IcurrentAlarms.InitAlarm -= this.HandleInitAlarm; //never subscribe twice
                    ca.IcurrentAlarms.InitAlarm += this.HandleInitAlarm;
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns at once with only the filter validation errors; the alarms themselves arrive
        /// later as HistoricalAlarms commands from HandleGetHistoricalAlarmsCompleted. Unknown
        /// classes, groups or states are reported and dropped, and the query still runs with the
        /// remaining filter values.
        /// </summary>
        public Task<RGetHistoricalAlarms> GetHistoricalAlarmsAsync(QGetHistoricalAlarms q)
        {
            var errors = new StringBuilder();

            var desiredClasses = this.BuildFilter(q.DesiredClasses, this.raldeRenClient.AlarmManager.ClassNames, errors, "Alarmclass not defined");
            var desiredGroups = this.BuildFilter(q.DesiredGroups, this.raldeRenClient.AlarmManager.GroupFullNames, errors, "Alarmgroup not defined");
            var desiredStates = this.ParseAlarmState(q.DesiredStates, errors);

            // The conversion flag is true only when the project file type is RaldeRenXml, so the
            // same client timestamp can map to different DateTimes per project type.
            var minTime = q.MinTime.ToDateTime(this.commandHandler.ProjectFileType == ProjectFileType.RaldeRenXml);
            var maxTime = q.MaxTime.ToDateTime(this.commandHandler.ProjectFileType == ProjectFileType.RaldeRenXml);

            var filter = new AlarmFilterClauseBuilder
            {
                User = q.User,
                DesiredClasses = desiredClasses.ToArray(),
                DesiredGroups = desiredGroups.ToArray(),
                DesiredStates = desiredStates,
                MinPriority = q.MinPriority,
                MaxPriority = q.MaxPriority,
                MinTime = minTime,
                MaxTime = maxTime,
            };

            // A repeated request ID replaces the pending entry with a fresh request object rather
            // than being rejected.
            if (this.historicalAlarmsRequests.ContainsKey(q.RequestID))
            {
                this.historicalAlarmsRequests.TryRemove(q.RequestID, out var removed);
            }

            var historicalAlarmsRequest = new HistoricalAlarmsRequest();
            this.historicalAlarmsRequests.TryAdd(q.RequestID, historicalAlarmsRequest);

            // Runs without being awaited, so the command returns before the query finishes; a
            // query exception is captured and passed on instead of surfacing here.
            Task.Run(async () =>
                     {
                         HistoricalAlarmItem[] historicalAlarms = null;
                         Exception exception = null;

                         try
                         {
                             historicalAlarms = await this.raldeRenClient.AlarmManager.GetHistoricalAlarmsAsync(filter.BuildClauses()).ConfigureAwait(false);
                         }
                         catch (Exception ex)
                         {
                             exception = ex;
                         }

                         this.HandleGetHistoricalAlarmsCompleted(q.RequestID, historicalAlarms, exception);
                     });

            // Reading errors here is valid only because the ToArray calls in the filter
            // initializer have already enumerated BuildFilter, which appends its errors lazily; an
            // empty Result means every filter value was recognized.
            return Task.FromResult(new RGetHistoricalAlarms { Result = errors.ToString() });
        }

        /// <summary>
        /// Opens a server-side stream under the request ID and reports its length, so the client
        /// can page through it with ReadHistoricalAlarmsStreamAsync and must end it with
        /// CloseHistoricalAlarmsStreamAsync.
        /// </summary>
        public async Task<RGetHistoricalAlarmsStream> GetHistoricalAlarmsStreamAsync(QGetHistoricalAlarmsStream q)
        {
            // A known ID does not run a new query; the existing stream's length is returned
            // together with a "Stream already exists" message.
            if (this.historicalAlarmsStreams.TryGetValue(q.RequestID, out var streamTask))
            {
                DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, WebGatewayTraceGroups.Logic, "Historical alarm items stream with given guid already exists");

                return new RGetHistoricalAlarmsStream
                {
                    Result    = "Stream already exists;",
                    RequestID = q.RequestID,
                    Length    = (await streamTask).Length
                };
            }

            var errors = new StringBuilder();

            var desiredClasses = this.BuildFilter(q.DesiredClasses, this.raldeRenClient.AlarmManager.ClassNames, errors, "Alarmclass not defined");
            var desiredGroups  = this.BuildFilter(q.DesiredGroups, this.raldeRenClient.AlarmManager.GroupFullNames, errors, "Alarmgroup not defined");
            var minTime        = q.MinTime.ToDateTime(this.commandHandler.ProjectFileType == ProjectFileType.RaldeRenXml);
            var maxTime        = q.MaxTime.ToDateTime(this.commandHandler.ProjectFileType == ProjectFileType.RaldeRenXml);
            var desiredStates  = this.ParseAlarmState(q.DesiredStates, errors);

            var filter = new AlarmFilterClauseBuilder
            {
                User = q.User,
                DesiredClasses = desiredClasses.ToArray(),
                DesiredGroups = desiredGroups.ToArray(),
                DesiredStates = desiredStates,
                MinPriority = q.MinPriority,
                MaxPriority = q.MaxPriority,
                MinTime = minTime,
                MaxTime = maxTime,
            };

            // Awaiting the stored lazy value starts the alarm manager query; its filter errors
            // were already collected when BuildFilter was enumerated by ToArray above.
            var stream = await this.historicalAlarmsStreams.GetOrAdd(q.RequestID, new AsyncLazy<IReadOnlyStream<HistoricalAlarmItem>>(() =>
            {
                return this.raldeRenClient.AlarmManager.GetHistoricalAlarmsStreamAsync(filter.BuildClauses());
            }));

            return new RGetHistoricalAlarmsStream
            {
                Result    = errors.ToString(),
                Length    = stream.Length
            };
        }

        /// <summary>
        /// Each read is stateless for the client: it seeks to the absolute position, reads up to
        /// Count items, and returns the stream position afterwards. For example, Position 100 and
        /// Count 50 read from item 100 onward, and the returned Count is the number of items
        /// actually read. An unknown ID yields null Alarms and Count 0.
        /// </summary>
        public async Task<RReadHistoricalAlarmsStream> ReadHistoricalAlarmsStreamAsync(QReadHistoricalAlarmsStream q)
        {
            if (!this.historicalAlarmsStreams.TryGetValue(q.RequestID, out var streamTask))
            {
                DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, WebGatewayTraceGroups.Logic, "Historical alarm items stream with given guid does not exist. (read)");

                return new RReadHistoricalAlarmsStream { Alarms = null, Count = 0 };
            }

            var stream = await streamTask;

            await stream.SeekAsync(q.Position, System.IO.SeekOrigin.Begin).ConfigureAwait(false);
            var historicalAlarms = await stream.ReadAsync(q.Count).ConfigureAwait(false);

            return new RReadHistoricalAlarmsStream
                   {
                       Alarms   = historicalAlarms.Select(hai => hai.ToCustomModel(TimeSpan.Zero)).ToList(),
                       Count    = historicalAlarms.Length,
                       Position = stream.Position
                   };
        }

        public async Task CloseHistoricalAlarmsStreamAsync(CloseHistoricalAlarmsStream q)
        {
            // The entry is removed before the stream is closed, so reads arriving during the close
            // already report a missing stream.
            if (!this.historicalAlarmsStreams.TryRemove(q.RequestID, out var streamTask))
            {
                DebugTrace.WriteLine(DebugTraceLevel.Info, TraceModuleName, WebGatewayTraceGroups.Logic, "Historical alarm items stream with given guid does not exist. (close)");

                return;
            }

            var stream = await streamTask;
            await stream.CloseAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the one-shot query results unless the request entry is gone or the handler is
        /// disposing; a failed query is only traced and nothing is sent to the client.
        /// </summary>
        private void HandleGetHistoricalAlarmsCompleted(string requestId, HistoricalAlarmItem[] historicalAlarms, Exception exception)
        {
            if (!this.historicalAlarmsRequests.ContainsKey(requestId) || this.isDisposing)
            {
                return;
            }

            // Every chunk carries the total result count and not its own size. For 120 alarms,
            // three commands go out with 50, 50 and 20 items, each with Count 120; for exactly 100
            // alarms the final send is an empty third chunk, and for zero alarms a single empty
            // chunk is sent.
            HistoricalAlarms CreateNewHistoricalAlarms() => new HistoricalAlarms { RequestID = requestId, Count = historicalAlarms.Length };

            if (exception != null)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Error, TraceModuleName, WebGatewayTraceGroups.Logic, "Failed to get historical alarms: {0}", exception);

                return;
            }

            var req = this.historicalAlarmsRequests[requestId];

            var ha = CreateNewHistoricalAlarms();
            foreach (var rha in historicalAlarms)
            {
                var ca = rha.ToCustomModel(this.commandHandler.UtcDifference);
                ha.Alarms.Add(ca);

                // Once a chunk reaches 50 items it is sent and replaced, so no single command
                // holds more than 50 alarms.
                if (ha.Alarms.Count >= 50)
                {
                    this.commandHandler.SendCommand(ha);
                    ha = CreateNewHistoricalAlarms();
                }
            }

            this.commandHandler.SendCommand(ha);

            this.historicalAlarmsRequests.TryRemove(requestId, out var removed);
        }

        /// <summary>
        /// Creates at most one current-alarm list per request ID; a repeated ID leaves the existing
        /// list untouched and only adds an error. The list receives no events until
        /// RegisterChangeEvents is called.
        /// </summary>
        public async Task<RGetCurrentAlarms> GetCurrentAlarmsAsync(QGetCurrentAlarms qgca)
        {
            var errors = new StringBuilder();

            if (!this.currentAlarms.ContainsKey(qgca.RequestID))
            {
                var desiredClasses  = this.BuildFilter(qgca.DesiredClasses, this.raldeRenClient.AlarmManager.ClassNames, errors, "Alarmclass not defined");
                var desiredGroups   = this.BuildFilter(qgca.DesiredGroups, this.raldeRenClient.AlarmManager.GroupFullNames, errors, "Alarmgroup not defined");
                var desiredStates   = this.ParseAlarmState(qgca.DesiredStates, errors);

                // Classes and groups are passed as semicolon-joined strings, so ["A","B"] becomes
                // "A;B" and an empty selection becomes an empty string; string.Join also
                // enumerates BuildFilter, which fills errors.
                var filter = new AlarmFilter
                {
                    DesiredClasses = string.Join(";", desiredClasses),
                    DesiredGroups  = string.Join(";", desiredGroups),
                    DesiredStates  = desiredStates.ToAlarmState(),
                    MinPriority    = qgca.MinPriority,
                    MaxPriority    = qgca.MaxPriority
                };

                var currentAlarms = await this.raldeRenClient.AlarmManager.GetCurrentAlarmsAsync(filter, AlarmSortMode.NewestFaultOnTop).ConfigureAwait(false);

                var currentAlarm = new CurrentAlarm
                {
                    IcurrentAlarms = currentAlarms
                };

                this.currentAlarms.TryAdd(qgca.RequestID, currentAlarm);
            }
            else
            {
                errors.Append("Alarmlist already defined: ID " + qgca.RequestID + " ");
            }

            return new RGetCurrentAlarms { Result = errors.ToString() };
        }

        /// <summary>
        /// Lazy iterator: it yields each desired name found in the existing names and appends
        /// "&lt;error&gt;: &lt;name&gt;;" for each one that is not found, but only while the caller
        /// enumerates it. For example, desired ["A","X"] with existing ["A","B"] yields "A" and
        /// appends "Alarmclass not defined: X;". A null or empty desired collection yields nothing.
        /// </summary>
        private IEnumerable<string> BuildFilter(IReadOnlyCollection<string> desiredClassesOrGroups, IEnumerable<string> existingClassOrGroups, StringBuilder errors, string error)
        {
            if (desiredClassesOrGroups != null)
            {
                if (desiredClassesOrGroups.Count == 0)
                {
                    yield break;
                }

                foreach (var desiredClassOrGroup in desiredClassesOrGroups)
                {
                    if (existingClassOrGroups.Contains(desiredClassOrGroup))
                    {
                        yield return desiredClassOrGroup;
                    }
                    else
                    {
                        errors.Append(error + ": " + desiredClassOrGroup + ";");
                    }
                }
            }
        }

        /// <summary>
        /// Wires all four events of every stored list; remove-before-add makes repeated calls safe
        /// against double delivery, and lists that are null are skipped.
        /// </summary>
        public void RegisterChangeEvents()
        {
            foreach (var currentAlarm in this.currentAlarms.Values)
            {
                var ca = currentAlarm.IcurrentAlarms;
                if (ca == null)
                {
                    continue;
                }

                ca.ChangeAlarm -= this.HandleChangeAlarm;
                ca.ClearAlarm  -= this.HandleClearAlarm;
                ca.InitAlarm   -= this.HandleInitAlarm;
                ca.NewAlarm    -= this.HandleNewAlarm;
                ca.ChangeAlarm += this.HandleChangeAlarm;
                ca.ClearAlarm  += this.HandleClearAlarm;
                ca.InitAlarm   += this.HandleInitAlarm;
                ca.NewAlarm    += this.HandleNewAlarm;
            }
        }

        /// <summary>
        /// Completes synchronously: for each known ID it detaches the four handlers before removing
        /// the entry, so a released list sends no more events; unknown IDs are ignored.
        /// </summary>
        public Task ReleaseCurrentAlarmsAsync(ReleaseCurrentAlarms rca)
        {
            foreach (var guid in rca.IDs)
            {
                if (this.currentAlarms.ContainsKey(guid))
                {
                    var ca = this.currentAlarms[guid].IcurrentAlarms;
                    if (ca != null)
                    {
                        ca.ChangeAlarm -= this.HandleChangeAlarm;
                        ca.ClearAlarm  -= this.HandleClearAlarm;
                        ca.InitAlarm   -= this.HandleInitAlarm;
                        ca.NewAlarm    -= this.HandleNewAlarm;
                    }

                    this.currentAlarms.TryRemove(guid, out var removed);
                }
            }

            return Task.CompletedTask;
        }

        private void ReleaseAllCurrentAlarms()
        {
            var rca = new ReleaseCurrentAlarms();
            // The keys are copied into the command first, so the release loop does not depend on
            // the dictionary while entries are being removed from it.
            rca.IDs.AddRange(this.currentAlarms.Keys);
            this.ReleaseCurrentAlarmsAsync(rca);
        }

        /// <summary>
        /// The four event handlers differ only in the event type string ("Change", "Clear", "Init"
        /// or "New") that they stamp on each outgoing ChangeAlarm; they are async void to match the
        /// event signature.
        /// </summary>
        private async void HandleChangeAlarm(object sender, AlarmEventArgs e)
        {
            await this.BuildAndSendChangeAlarms(sender, e.Alarms, "Change").ConfigureAwait(false);
        }

        private async void HandleClearAlarm(object sender, AlarmEventArgs e)
        {
            await this.BuildAndSendChangeAlarms(sender, e.Alarms, "Clear").ConfigureAwait(false);
        }

        private async void HandleInitAlarm(object sender, AlarmEventArgs e)
        {
            await this.BuildAndSendChangeAlarms(sender, e.Alarms, "Init").ConfigureAwait(false);
        }

        private async void HandleNewAlarm(object sender, AlarmEventArgs e)
        {
            await this.BuildAndSendChangeAlarms(sender, e.Alarms, "New").ConfigureAwait(false);
        }

        /// <summary>
        /// Each alarm in an event becomes one ChangeAlarm; newer clients have it added to the batch
        /// buffer under the alarm ID, and older clients receive it immediately as its own command.
        /// </summary>
        private async Task BuildAndSendChangeAlarms(object sender, IEnumerable<AlarmItem> alarms, string eventType)
        {
            if (this.isDisposing)
            {
                return;
            }

            foreach (var ca in this.BuildChangeAlarms(sender, alarms, eventType))
            {
                if (this.commandHandler.WebClientProtocolVersion.SupportsChangeAlarmsCommand())
                {
                    await this.changeAlarmBuffer.AddOrUpdateAsync(ca.ID, ca).ConfigureAwait(false);
                }
                else
                {
                    this.commandHandler.SendCommand(ca);
                }
            }
        }

        private IEnumerable<ChangeAlarm> BuildChangeAlarms(object sender, IEnumerable<AlarmItem> alarms, string eventType)
        {
            // Alarms whose sender no longer maps to a stored list, for example one released while
            // the event was in flight, produce null and are filtered out.
            return alarms.Select(a => this.BuildChangeAlarm(sender, a, eventType)).Where(ca => ca != null);
        }

        private ChangeAlarm BuildChangeAlarm(object sender, AlarmItem alarm, string eventType)
        {
            // Reverse lookup by reference equality over all stored lists; when nothing matches,
            // FirstOrDefault returns a default pair whose Key is null.
            string requestID = this.currentAlarms.FirstOrDefault(kvp => kvp.Value.IcurrentAlarms == sender).Key;

            if (requestID == null)
            {
                return null;
            }

            var ca = alarm.ToCustomModel(this.commandHandler.UtcDifference);
            ca.RequestID = requestID;
            ca.EventType = eventType;

            return ca;
        }

        /// <summary>
        /// Called by the batch buffer with its collected items, which are wrapped into one
        /// ChangeAlarms command.
        /// </summary>
        private void SendChangeAlarmsBatch(ChangeAlarm[] changeAlarms)
        {
            var batchedChangeAlarms = new ChangeAlarms();
            batchedChangeAlarms.AddRange(changeAlarms);
            this.commandHandler.SendCommand(batchedChangeAlarms);
        }

        /// <summary>
        /// Combines all recognized state names with bitwise OR, so two valid names give the union
        /// of their flags and an empty input gives None. Unrecognized names are skipped, added to
        /// errors and traced as warnings.
        /// </summary>
        private RemAlarmStates ParseAlarmState(IEnumerable<string> stateStrings, StringBuilder errors)
        {
            RemAlarmStates desiredStates = RemAlarmStates.None;
            foreach (string stateString in stateStrings)
            {
                if (ParseHelper.EnumTryParse(stateString, out RemAlarmStates tempState))
                {
                    desiredStates = desiredStates | tempState;
                }
                else
                {
                    errors.Append("Alarmstate not defined: " + stateString + ";");
                    DebugTrace.WriteLine(DebugTraceLevel.Warning, TraceModuleName, WebGatewayTraceGroups.Logic, "couldn't parse alarmstate: '{0}'", stateString);
                }
            }

            return desiredStates;
        }

        /// <summary>
        /// A non-blank name takes precedence over the ID; if the name is blank and the ID is not
        /// positive, nothing is acknowledged.
        /// </summary>
        public async Task AcknowledgeAlarmAsync(AcknowledgeAlarm acknowledgeAlarm)
        {
            if (!string.IsNullOrWhiteSpace(acknowledgeAlarm.Name))
            {
                await this.raldeRenClient.AlarmManager.AcknowledgeAlarmAsync(acknowledgeAlarm.Name).ConfigureAwait(false);
            }
            else if (acknowledgeAlarm.Id > 0)
            {
                await this.raldeRenClient.AlarmManager.AcknowledgeAlarmAsync(acknowledgeAlarm.Id).ConfigureAwait(false);
            }
        }

        public Task AcknowledgeAlarmClassAsync(AcknowledgeAlarmClass q)
        {
            return this.raldeRenClient.AlarmManager.AcknowledgeAlarmClassAsync(q.ClassName);
        }

        public Task AcknowledgeAlarmGroupAsync(AcknowledgeAlarmGroup q)
        {
            return this.raldeRenClient.AlarmManager.AcknowledgeAlarmGroupAsync(q.GroupName);
        }

        public Task AcknowledgeAllAlarms(AcknowledgeAllAlarms q)
        {
            return this.raldeRenClient.AlarmManager.AcknowledgeAlarmsAsync();
        }


        public Task<RGetAlarmClassNames> GetAlarmClassNamesAsync(QGetAlarmClassNames qgacn)
        {
            // The null-conditional call leaves classNames null when the manager has no names, and
            // that case is reported as "Error" like an empty list.
            var classNames = this.raldeRenClient.AlarmManager.ClassNames?.ToList();

            return Task.FromResult(
                                   new RGetAlarmClassNames
                                   {
                                       ClassNames = classNames,
                                       Result     = classNames.IsNullOrEmpty() ? "Error" : "Ok"
                                   });
        }

        public Task<RGetAlarmGroupNames> GetAlarmGroupNamesAsync(QGetAlarmGroupNames qgagn)
        {
            var groupNames = this.raldeRenClient.AlarmManager.GroupFullNames?.ToList();

            return Task.FromResult(
                                   new RGetAlarmGroupNames
                                   {
                                       GroupNames = groupNames,
                                       Result     = groupNames.IsNullOrEmpty() ? "Error" : "Ok"
                                   });
        }


        /// <summary>
        /// Keeps only Name, Text and LocalizableText from each class returned by the alarm manager.
        /// </summary>
        public async Task<RGetAlarmClasses> GetAlarmClassesAsync(QGetAlarmClasses qgac)
        {
            var alarmClasses = await this.raldeRenClient.AlarmManager.GetClassesAsync().ConfigureAwait(false);

            return new RGetAlarmClasses()
                   {
                       AlarmClasses =
                           alarmClasses.Select(
                                               c => new Commands.Subclasses.AlarmClass() { Name = c.Name, Text = c.Text, LocalizableText = c.LocalizableText })
                                       .ToList()
                   };
        }

        public async Task<RGetAlarmGroups> GetAlarmGroupsAsync(QGetAlarmGroups qgag)
        {
            var alarmGroups = await this.raldeRenClient.AlarmManager.GetGroupsAsync().ConfigureAwait(false);

            return new RGetAlarmGroups()
                   {
                       AlarmGroups = alarmGroups.Select(g => g.ToCustomModel()).ToList()
                   };
        }

        /// <summary>
        /// Fetches the classes and then the groups one after the other, and combines both into a
        /// single reply shaped like those of GetAlarmClassesAsync and GetAlarmGroupsAsync.
        /// </summary>
        public async Task<RGetAlarmClassesAndGroups> GetAlarmClassesAndGroupsAsync(QGetAlarmClassesAndGroups q)
        {
            var classes   = await this.raldeRenClient.AlarmManager.GetClassesAsync().ConfigureAwait(false);
            var allGroups = await this.raldeRenClient.AlarmManager.GetGroupsAsync().ConfigureAwait(false);

            return new RGetAlarmClassesAndGroups()
                   {
                       AlarmClasses =
                           classes.Select(
                                          c => new Commands.Subclasses.AlarmClass() { Name = c.Name, Text = c.Text, LocalizableText = c.LocalizableText })
                                  .ToList(),

                       AlarmGroups = allGroups.Select(g => g.ToCustomModel()).ToList()
                   };
        }

        public async Task<RGetLocalizedParam1> GetLocalizedParam1Async(QGetLocalizedParam1 qglp)
        {
            var localizedParam1 = new RGetLocalizedParam1();
            localizedParam1.LocalizedParam1 = await this.raldeRenClient.AlarmManager.GetLocalizedParam1Async(qglp.AlarmId).ConfigureAwait(false);

            return localizedParam1;
        }

        /// <summary>
        /// The flag is set first so that callbacks already in progress stop sending; releasing the
        /// lists detaches their handlers, clearing the requests makes pending one-shot queries find
        /// no entry, and the buffer exists only for newer protocol versions.
        /// </summary>
        public void Dispose()
        {
            this.isDisposing = true;

            this.ReleaseAllCurrentAlarms();
            this.historicalAlarmsRequests.Clear();
            this.changeAlarmBuffer?.Dispose();
        }
    }
}
