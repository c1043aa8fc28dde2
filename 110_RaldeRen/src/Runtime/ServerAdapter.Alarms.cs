using RaldeRen.Async;
using RaldeRen.Communication.NetCommand;
using System;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectServerExtension.Alarm;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement;
using RaldeRen.Server;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Language;
using RaldeRen.Runtime.Mdb;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Runtime.Internals;


namespace RaldeRen.Runtime
{
    public partial class ServerAdapter : IAlarmAdapter
    {
        #region IExtendedAlarmHandling

        /// <summary>
        /// Builds the alarm inside the communicator and registers it in the custom-alarm cache in
        /// one step, so the name-based acknowledge and clear calls can later find its id.
        /// </summary>
        public Task<uint> CreateAlarmAsync(RemClientInformation clientInfo, RemCustomAlarm customAlarm)
        {
            var parameters = new RemParameterValueCollection(customAlarm.ParameterValues);

            // NOTE: all client code await Call....Async(...)! If client is a MdbtAdapter or a ServerAdapter, a Task will be returned and awaited,
            //       if client is a RemoteClient, the continuation will resume from DataOperationCompleted() on the Main Thread!!

            return InvokeInCommunicator(clientInfo,
                async (com) =>
                {
                    object[] textParameters = null;
                    string alarmText = null;

                    // A localizable text keeps its text id and parameters apart; any other text
                    // parameter is flattened with ToString, and with no text parameter the
                    // definition's TextID is used.
                    if (parameters.TryGetParameter(ParameterConstants.TEXT, out var text))
                    {
                        if (text is RemLocalizableTextParameterValue locText)
                        {
                            alarmText = locText.LocalizableText;
                            textParameters = locText.ParameterValues.ToTextParameters();
                        }
                        else
                        {
                            alarmText = text.GetValue().ToString();
                        }
                    }

                    var alarmParameters = parameters.ToAlarmParameters();
                    var customParameters = parameters.ToCustomParameters().ToArray();

                    var (success, createdAlarmId) = await Caches.CustomAlarms.TryAddAsync(() =>
                    {
                        var id = com.CreateAlarm(
                            customAlarm.AlarmDefinition.ID,
                            customAlarm.AlarmDefinition.GroupFullName,
                            customAlarm.AlarmDefinition.Class,
                            customAlarm.AlarmDefinition.Priority,
                            alarmText ?? customAlarm.AlarmDefinition.TextID.ToTextId(),
                            customAlarm.Timestamp,
                            textParameters,
                            alarmParameters,
                            customParameters);

                        // An id of 0 is the communicator's failure value; returning null lets the
                        // cache reject the entry, and the caller then reports 0 as well.
                        if (id == 0u)
                            return null; // CreateAlarm failed; provides no information why it did fail

                        // The definition is updated only after the communicator has assigned an
                        // id, so the cached entry carries the real id and uses that id as its
                        // name, e.g. id 42 gives the name "42".
                        customAlarm.AlarmDefinition.ID = id;
                        customAlarm.AlarmDefinition.Name = id.ToString();
                        // An unknown class leaves the acknowledge mode at the enum default instead
                        // of failing the creation.
                        customAlarm.AlarmDefinition.AcknowledgeMode = 
                            Caches.AlarmClasses.TryGetValue(customAlarm.AlarmDefinition.Class, out var rrclass) ?
                                rrclass.RemClass.AcknowledgeMode : default(RemAcknowledgeMode); 

                        customAlarm.AlarmDefinition.AttachedParameters = customAlarm.ParameterValues.Select(p => (RemParameter)p.Parameter).ToArray();

                        return customAlarm.AlarmDefinition;
                    }).ConfigureAwait(false);

                    // A rejected cache add becomes 0, the same value as a failed CreateAlarm, so
                    // clients have one failure code to check.
                    return (uint)(success ? createdAlarmId.ID : 0);
                });
        }

        public async Task<bool> SetAlarmAsync(RemClientInformation clientInfo, string alarmName, DateTime timestamp, RemParameterValue[] parameters)
        {
            // A null alarm name is passed to the trace text as an empty string so the log message
            // can still be built.
            var extensionResults = await TryInvokeAlarmExtension(
                @extension => @extension.SetAlarmsByNameAsync(AlarmWithName.Create(alarmName, timestamp, clientInfo, parameters.ToValueTuples())),
                alarmName ?? ""
            ).ConfigureAwait(false);

            // Only a null result, meaning the extension did not handle the call, lets the
            // communicator set the alarm.
            if (extensionResults is bool result)
                return result;

            var remParameters = new RemParameterValueCollection(parameters);
            var alarmParameters = remParameters.ToAlarmParameters();
            // Text, alarm and custom parameters are split out of the same values before the call,
            // so each part reaches its own argument of SetAlarm.
            var cutomParameters = remParameters.ToCustomParameters().ToArray();

            // NOTE: all client code await Call....Async(...)! If client is a MdbtAdapter or a ServerAdapter, a Task will be returned and awaited,
            //       if client is a RemoteClient, the continuation will resume from DataOperationCompleted() on the Main Thread!!
            return await TaskFromCommunicatorResult(clientInfo,
                com => com.SetAlarm(alarmName,
                                           timestamp,
                                           parameters.ToTextParameters(),
                                           alarmParameters,
                                           cutomParameters));
        }

        public async Task<bool> SetAlarmByIdAsync(RemClientInformation clientInfo, uint alarmId, DateTime timestamp, RemParameterValue[] parameters)
        {
            var extensionResults = await TryInvokeAlarmExtension(
                @extension => @extension.SetAlarmsAsync(AlarmWithId.Create(alarmId, timestamp, clientInfo, parameters.ToValueTuples())),
                $"{alarmId}"
            ).ConfigureAwait(false);

            if (extensionResults is bool result)
                return result;

            var remParameters = new RemParameterValueCollection(parameters);
            var alarmParameters = remParameters.ToAlarmParameters();
            var customParameters = remParameters.ToCustomParameters().ToArray();

            // NOTE: all client code await Call....Async(...)! If client is a MdbtAdapter or a ServerAdapter, a Task will be returned and awaited,
            //       if client is a RemoteClient, the continuation will resume from DataOperationCompleted() on the Main Thread!!
            return await TaskFromCommunicatorResult(clientInfo,
                com => com.SetAlarm(alarmId,
                                           timestamp,
                                           parameters.ToTextParameters(),
                                           alarmParameters,
                                           customParameters));
        }

        public async Task<bool> AcknowledgeAlarmAsync(RemClientInformation clientInfo, string alarmName, string alarmText, DateTime timestamp)
        {
            // The extension is asked only for alarms found in the custom-alarm cache, because it
            // works with ids; names not in the cache go straight to the communicator.
            if (Caches.CustomAlarms.TryGetId(alarmName, out var alarmId))
            {
                var extensionResults = await TryInvokeAlarmExtension(
                    @extension => @extension.AcknowledgeAlarmsAsync(AlarmWithId.Create(alarmId, timestamp, clientInfo)),
                    $"{alarmName}({alarmId})"
                ).ConfigureAwait(false);

                // When the extension returned true or false, that result is final and the
                // communicator is not called.
                if (extensionResults is bool result)
                    return result;
            }

            // NOTE: all client code await Call....Async(...)! If client is a MdbtAdapter or a ServerAdapter, a Task will be returned and awaited,
            //       if client is a RemoteClient, the continuation will resume from DataOperationCompleted() on the Main Thread!!
            return await TaskFromCommunicatorResult(clientInfo,
                com => com.AcknowledgeAlarm(alarmName, timestamp));
        }

        public async Task<bool> AcknowledgeAlarmByIdAsync(RemClientInformation clientInfo, uint alarmId, string alarmText, DateTime timestamp)
        {
            var extensionResults = await TryInvokeAlarmExtension(
                @extension => @extension.AcknowledgeAlarmsAsync(AlarmWithId.Create(alarmId, timestamp, clientInfo)),
                $"{alarmId}"
            ).ConfigureAwait(false);

            if (extensionResults is bool result)
                return result;

            // NOTE: all client code await Call....Async(...)! If client is a MdbtAdapter or a ServerAdapter, a Task will be returned and awaited,
            //       if client is a RemoteClient, the continuation will resume from DataOperationCompleted() on the Main Thread!!
            return await TaskFromCommunicatorResult(clientInfo,
                com => com.AcknowledgeAlarm(alarmId, timestamp));
        }

        public Task<bool> AcknowledgeAlarmClassAsync(RemClientInformation clientInfo, string className, DateTime timestamp)
        {
            // NOTE: all client code await Call....Async(...)! If client is a MdbtAdapter or a ServerAdapter, a Task will be returned and awaited,
            //       if client is a RemoteClient, the continuation will resume from DataOperationCompleted() on the Main Thread!!
            return TaskFromCommunicatorResult(clientInfo,
                com => com.AcknowledgeAlarmClass(className, timestamp));
        }

        public Task<bool> AcknowledgeAlarmGroupAsync(RemClientInformation clientInfo, string groupName, DateTime timestamp)
        {
            // NOTE: all client code await Call....Async(...)! If client is a MdbtAdapter or a ServerAdapter, a Task will be returned and awaited,
            //       if client is a RemoteClient, the continuation will resume from DataOperationCompleted() on the Main Thread!!
            return TaskFromCommunicatorResult(clientInfo,
                com => com.AcknowledgeAlarmGroup(groupName, timestamp));
        }

        public async Task<bool> AcknowledgeAlarmsAsync(RemClientInformation clientInfo, DateTime timestamp, RemClause[] clauses)
        {
            // With no clauses, every alarm is acknowledged in a single call instead of going
            // through the filter.
            if (clauses.IsNullOrEmpty())
                return await TaskFromCommunicatorResult(clientInfo, com => com.AcknowledgeAlarms(timestamp)).ConfigureAwait(false);
            var filter = new AlarmFilterCreator().CreateObject(clauses);
            var results = false;
            // Each filter is split into one call per class and one per group, so an alarm that
            // matches both may receive two acknowledge calls.
            foreach (var filterServer in filter)
            {
                // NOTE: all client code await Call....Async(...)! If client is a MdbtAdapter or a ServerAdapter, a Task will be returned and awaited,
                //       if client is a RemoteClient, the continuation will resume from DataOperationCompleted() on the Main Thread!!
                if (filterServer.DesiredClasses.IsNotNullOrEmpty())
                {
                    foreach (var className in filterServer.DesiredClasses)
                    {
                        var ret = await TaskFromCommunicatorResult(clientInfo,
                            com => com.AcknowledgeAlarmClass(className, timestamp)).ConfigureAwait(false);
                        // The overall result is true if at least one call succeeded; it is false
                        // only when every call failed or the filter named no classes or groups.
                        results = results || ret;
                    }
                }

                if (filterServer.DesiredGroups.IsNotNullOrEmpty())
                {
                    foreach (var groupName in filterServer.DesiredGroups)
                    {
                        var ret = await TaskFromCommunicatorResult(clientInfo,
                            com => com.AcknowledgeAlarmGroup(groupName, timestamp)).ConfigureAwait(false);
                        results = results || ret;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// The reset happens by writing true to the "__ACKNOWLEDGE_RESET" variable; the filter
        /// clauses are not used in this method.
        /// </summary>
        public async Task ResetAcknowledgedAlarmsAsync(RemClientInformation clientInfo, RemClause[] filterClauses)
        {
            var handles = await GetVariableHandlesAsync(clientInfo, new string[] { "__ACKNOWLEDGE_RESET" }).ConfigureAwait(false);

            // A handle of 0 means the variable could not be resolved, so nothing is written and
            // the method finishes quietly.
            if (handles.FirstOrDefault() != 0)
            {
                await TaskFromCommunicatorResult(clientInfo, com => com.SyncWrite(handles, new object[] { true }, out int[] _)).ConfigureAwait(false);
            }
        }

        public async Task<bool> ClearAlarmAsync(RemClientInformation clientInfo, string alarmName, DateTime timestamp)
        {
            if (Caches.CustomAlarms.TryGetId(alarmName, out var alarmId))
            {
                var extensionResults = await TryInvokeAlarmExtension(
                    @extension => @extension.ClearAlarmsAsync(AlarmWithId.Create(alarmId, timestamp, clientInfo)),
                    $"{alarmName}({alarmId})"
                ).ConfigureAwait(false);

                if (extensionResults is bool result)
                    return result;
            }

            // NOTE: all client code await Call....Async(...)! If client is a MdbtAdapter or a ServerAdapter, a Task will be returned and awaited,
            //       if client is a RemoteClient, the continuation will resume from DataOperationCompleted() on the Main Thread!!
            return await TaskFromCommunicatorResult(clientInfo,
                com => com.ClearAlarm(alarmName, timestamp));
        }

        public async Task<bool> ClearAlarmByIdAsync(RemClientInformation clientInfo, uint alarmId, DateTime timestamp)
        {
            var extensionResults = await TryInvokeAlarmExtension(
                @extension => @extension.ClearAlarmsAsync(AlarmWithId.Create(alarmId, timestamp, clientInfo)),
                $"{alarmId}"
            ).ConfigureAwait(false);

            if (extensionResults is bool result)
                return result;

            // NOTE: all client code await Call....Async(...)! If client is a MdbtAdapter or a ServerAdapter, a Task will be returned and awaited,
            //       if client is a RemoteClient, the continuation will resume from DataOperationCompleted() on the Main Thread!!
            return await TaskFromCommunicatorResult(clientInfo,
                com => com.ClearAlarm(alarmId, timestamp));
        }

        /// <summary>
        /// Returns true or false when the extension decided the outcome, and null when the caller
        /// should go on to the communicator; methodName is filled in by the compiler so the
        /// duration trace names the public method.
        /// </summary>
        private async Task<bool?> TryInvokeAlarmExtension(
            Func<IAlarmServerExtension, Task<AlarmResults>> extensionMethod, string alarmInfo, [System.Runtime.CompilerServices.CallerMemberName] string methodName = "")
        {
            if (ProjectServerExtensionsEnabled && alarmServerExtension != null)
            {
                using (ProjectServerExtension.Runtime.ExtensionManager.TraceSource.GetMethodDurationTracker(ProjectServerExtension.Runtime.ExtensionManagerTraceGroups.AlarmServerExtension, methodName))
                {
                    var extensionAlarmResult = await extensionMethod(alarmServerExtension).ConfigureAwait(false);

                    // Only the first entry of the extension's result list decides the outcome; an
                    // empty list counts as Undefined, so the call falls through to the
                    // communicator just as if no extension were registered.
                    switch (extensionAlarmResult.Results.FirstOrDefault()?.Result ?? AlarmServerExtensionResults.Unhandled)
                    {
                        case AlarmServerExtensionResults.Failed:
                            ProjectServerExtension.Runtime.ExtensionManager.TraceSource.TraceError(ProjectServerExtension.Runtime.ExtensionManagerTraceGroups.AlarmServerExtension, $"{nameof(ProjectServerExtension.Runtime.ExtensionManager)}.{extensionMethod.Method.Name} '{alarmInfo}' failed.");
                            return false;

                        // Undefined returns null rather than false, which tells callers the
                        // extension did not handle the alarm and the built-in communicator path
                        // must run.
                        case AlarmServerExtensionResults.Unhandled:
                            return null;

                        case AlarmServerExtensionResults.Succeeded:
                            return true;

                        default:
                            // Any result value other than Failure, Undefined or Success throws
                            // instead of being guessed at, so a newly added enum value surfaces
                            // here rather than silently skipping the communicator.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            // With extensions disabled or none registered, null sends every caller to its own
            // communicator path.
            return null;
        }

        public Task<bool> ClearAlarmClassAsync(RemClientInformation clientInfo, string className, DateTime timestamp)
        {
            // NOTE: all client code await Call....Async(...)! If client is a MdbtAdapter or a ServerAdapter, a Task will be returned and awaited,
            //       if client is a RemoteClient, the continuation will resume from DataOperationCompleted() on the Main Thread!!
            return TaskFromCommunicatorResult(clientInfo,
                com => com.ClearAlarmClass(className, timestamp));
        }

        public Task<bool> ClearAlarmGroupAsync(RemClientInformation clientInfo, string groupName, DateTime timestamp)
        {
            // NOTE: all client code await Call....Async(...)! If client is a MdbtAdapter or a ServerAdapter, a Task will be returned and awaited,
            //       if client is a RemoteClient, the continuation will resume from DataOperationCompleted() on the Main Thread!!
            return TaskFromCommunicatorResult(clientInfo,
                com => com.ClearAlarmGroup(groupName, timestamp));
        }

        public async Task<bool> ClearAlarmsAsync(RemClientInformation clientInfo, DateTime timestamp, RemClause[] clauses)
        {
            // With no clauses, every alarm is cleared in a single call.
            if (clauses.IsNullOrEmpty())
                return await TaskFromCommunicatorResult(clientInfo, com => com.ClearAlarms(timestamp)).ConfigureAwait(false);
            var filter = new AlarmFilterCreator().CreateObject(clauses);
            var results = false;
            foreach (var filterServer in filter)
            {
                // NOTE: all client code await Call....Async(...)! If client is a MdbtAdapter or a ServerAdapter, a Task will be returned and awaited,
                //       if client is a RemoteClient, the continuation will resume from DataOperationCompleted() on the Main Thread!!
                if (filterServer.DesiredClasses != null)
                {
                    foreach (var className in filterServer.DesiredClasses)
                    {
                        var ret = await TaskFromCommunicatorResult(
                            clientInfo,
                            com => com.ClearAlarmClass(className, timestamp)).ConfigureAwait(false);
                        // A success in any class or group call makes the whole call report
                        // success.
                        results = results || ret;
                    }
                }

                if (filterServer.DesiredGroups != null)
                {
                    foreach (var groupName in filterServer.DesiredGroups)
                    {
                        var ret = await TaskFromCommunicatorResult(clientInfo,
                            com => com.ClearAlarmGroup(groupName, timestamp)).ConfigureAwait(false);
                        results = results || ret;
                    }
                }
            }

            return results;
        }

        public async Task<IReadOnlyStream<RemAlarmClass>> GetAlarmClassesAsync(RemClientInformation clientInfo)
        {
            var classes = await TaskFromCommunicatorResult(clientInfo,
                com => com.GetAlarmClasses()).ConfigureAwait(false);

            // A null result from the communicator is returned as an empty stream, so callers never
            // have to check for null.
            if (classes == null)
                return new ReadOnlyInMemoryStream<RemAlarmClass>(Array.Empty<RemAlarmClass>());
            return new ReadOnlyInMemoryStream<RemAlarmClass>(classes);
        }

        public async Task<IReadOnlyStream<RemAlarmDef>> GetAlarmDefsAsync(RemClientInformation clientInfo)
        {
            var defs = await TaskFromCommunicatorResult(clientInfo,
                com => com.GetAlarmDefs(fixedFreeAlarmParameterLookup)).ConfigureAwait(false);

            if (defs == null)
                return new ReadOnlyInMemoryStream<RemAlarmDef>(Array.Empty<RemAlarmDef>());
            return new ReadOnlyInMemoryStream<RemAlarmDef>(defs);
        }

        public async Task<IReadOnlyStream<RemAlarmGroup>> GetAlarmGroupsAsync(RemClientInformation clientInfo)
        {
            var groups = await TaskFromCommunicatorResult(clientInfo,
                com => com.GetAlarmGroups()).ConfigureAwait(false);

            if (groups == null)
                return new ReadOnlyInMemoryStream<RemAlarmGroup>(Array.Empty<RemAlarmGroup>());
            return new ReadOnlyInMemoryStream<RemAlarmGroup>(groups);
        }

        #endregion IExtendedAlarmHandling

        public Task<RemHistoricalNote[]> GetAlarmFileNotesAsync(RemClientInformation clientInfo, string filename, RemClause[] clauses)
        {
            return InvokeInCommunicatorAsync(clientInfo,
                com =>
                {
                    // Only the first filter built from the clauses is applied; with no clauses
                    // this is null, and null is passed on to the communicator.
                    var filter = new AlarmNotesFilterCreator().CreateObject(clauses).FirstOrDefault();

                    return com.GetHistoricalAlarmNotes(filename, filter);
                });
        }

        public Task<int> AddAlarmNoteAsync(RemClientInformation clientInfo, string strFilename, int nHistoricalAlarmID, DateTimeOffset dtTimestamp, string strNote)
        {
            // Only the DateTime part of the offset is passed on, so the offset itself is dropped
            // and the note keeps the clock time as given.
            return InvokeInCommunicatorAsync(clientInfo, com => com.AddAlarmNote(strFilename, nHistoricalAlarmID, dtTimestamp.DateTime, strNote));
        }

        public Task<bool> ChangeAlarmNoteAsync(RemClientInformation clientInfo, string strFilename, int nNoteID, string strNote)
        {
            return InvokeInCommunicatorAsync(clientInfo, com => com.ChangeAlarmNote(strFilename, nNoteID, strNote));
        }
    }
}
