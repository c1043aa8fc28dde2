/*
 * Mirrors the LEM alarm state reported for each component into the alarm server, and publishes the
 * alarm list as variables. SetLEMCurrentAlarmsAsync runs in up to three phases. It can clear all
 * LEM alarms. It then acknowledges and clears server alarms with "LEM" in their class that the
 * incoming components no longer report. Last, it walks every component entry and sets or resets an
 * alarm by its event state, falling back to dynamic custom alarms when no predefined definition
 * fits. Alarm identities are shared with the rest of the runtime through the static
 * LEMService.AlarmsIdList and DynAlarmsIdList maps, which this class adds to and removes from.
 * Group names come from LMH component instance paths, so entries are skipped while the LMH
 * function view has no components.
 */
namespace FAST.UI.LEM
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using static global::FAST.UI.LEM.Contracts.LEM;
    using global::FAST.UI.LMH.Enums;
    using global::FAST.UI.Logging.Contracts;
    using global::FAST.UI.Logbook.Contracts;
    using global::FAST.UI.Service.Provider.Contracts;
    using global::FAST.UI.Runtime;

    using RaldeRen.RemoteService;
    using RaldeRen.Runtime;
    using RaldeRen.Runtime.AlarmServer;
    using RaldeRen.Runtime.LanguageServer;
    using RaldeRen.Runtime.StorageHandler;
    using RaldeRen.Runtime.VariableServer;
    using RaldeRen.Xaml;

    /// <summary>
    /// The LEM-service.
    /// </summary>
    public class LEMServiceCurrentAlarms : ILEMServiceCurrentAlarms
    {
        /// <summary>
        /// The _logger.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// The variable connection manager.
        /// </summary>
        private readonly IVariableConnectionManager _variableConnectionManager;

        /// <summary>
        /// The alarm server.
        /// </summary>
        private readonly IAlarmServer _alarmServer;

        /// <summary>
        /// The language server.
        /// </summary>
        private readonly ILanguageServer _languageServer;

        /// <summary>
        /// The LMH ServiceProvider.
        /// </summary>
        private readonly ILMHServiceProvider _lmhServiceProvider;

        /// <summary>
        /// The LEM ServiceProvider.
        /// </summary>
        private readonly ILEMServiceProvider _lemServiceProvider;

        /// <summary>
        /// The logbook service.
        /// </summary>
        private readonly ILogbookService _logbookService;

        /// <summary>
        /// The LXD service.
        /// </summary>
        private readonly ILXDService _lxdService;

        /// <summary>
        /// The _object service.
        /// </summary>
        private readonly IObjectService _objectService;

        public const int CurrentLcid = 1031;

        /// <summary>
        /// The current user.
        /// </summary>
        public const string CurrentUser = "system";

        /// <summary>
        /// The machine name.
        /// </summary>
        public const string MachineName = "localhost";

        /// <summary>
        /// The device.
        /// </summary>
        public const string Device = "Device";

        /// <summary>
        /// The application.
        /// </summary>
        public const string Application = "Application";

        /// <summary>
        /// The LEM number of current alarms variable name.
        /// </summary>
        public const string LEMNumberOfCurrentAlarmsVariableName = "__FAST.LEM.NumberOfCurrentAlarms";

        /// <summary>
        /// The LEM alarm group.
        /// </summary>
        public const string LEMAlarmGroup = "LMH_AlarmGroup.Device.Application.OnlineAlarms";

        /// <summary>
        /// The LEM alarm group prefix.
        /// </summary>
        public const string LEMAlarmGroupPrefix = "LMH_AlarmGroup.";

        /// <summary>
        /// The Param1
        /// </summary>
        public const string PARAM1 = "Param1";

        /// <summary>
        /// The Param2
        /// </summary>
        public const string PARAM2 = "Param2";

        /// <summary>
        /// The alarm text id.
        /// </summary>
        public const string TextRefID = "";

        /// <summary>
        /// The event id.
        /// </summary>
        public const string EventID = " ";

        /// <summary>
        /// The text parameter name.
        /// </summary>
        public const string TextParameterName = "#Text#";

        /// <summary>
        /// The LEM current alarms variable name.
        /// </summary>
        public const string LEMCurrentAlarmsVariableName = "__FAST.LEM.CurrentAlarms";

        /// <summary>
        /// The LEM alarm class name.
        /// </summary>
        public const string LEMAlarmClassName = "ERROR_LEM";

        /// <summary>
        /// The LEM fault class name.
        /// </summary>
        public const string LEMFaultClassName = "FAULT_LEM";

        /// <summary>
        /// The LEM trouble class name.
        /// </summary>
        public const string LEMTroubleClassName = "TROUBLE_LEM";

        /// <summary>
        /// The LEM warning class name.
        /// </summary>
        public const string LEMWarningClassName = "WARNING_LEM";

        /// <summary>
        /// The LEM info class name.
        /// </summary>
        public const string LEMInfoClassName = "INFO_LEM";

        /// <summary>
        /// The _lem user info.
        /// </summary>
        private readonly LEMUserInfo _lemUserInfo = new LEMUserInfo();

        private readonly List<LEMComponent> _currentAlarmsComponents = new List<LEMComponent>();

        /// <summary>
        /// Creates the dynamic custom alarms used when an entry has no usable predefined alarm
        /// definition; one instance serves every call on this service.
        /// </summary>
        private DynamicAlarms dynamicAlarms = new DynamicAlarms();

        /// <summary>
        /// Its string form is the key under which the change handler is registered and later
        /// unregistered, so both calls must see the same value.
        /// </summary>
        private Guid _guid = new Guid();

        /// <summary>
        /// Initializes a new instance of the <see cref="LEMServiceCurrentAlarms"/> class.
        /// </summary>
        /// <param name="logger">
        /// The logger.
        /// </param>
        public LEMServiceCurrentAlarms(
            ILogger logger,
            IVariableConnectionManager variableConnectionManager,
            IAlarmServer alarmServer,
            ILanguageServer languageServer,
            ILMHServiceProvider lmhServiceProvider,
            ILEMServiceProvider lemServiceProvider,
            IObjectService objectService,
            ILogbookService logbookService,
            ILXDService lxdService)
        {
            // Dependencies are stored without checks; most methods dereference them directly, so a
            // null passed here only surfaces later as an exception inside the method that uses it.
            _logger = logger;
            _variableConnectionManager = variableConnectionManager;
            _alarmServer = alarmServer;
            _languageServer = languageServer;
            _lmhServiceProvider = lmhServiceProvider;
            _lemServiceProvider = lemServiceProvider;
            _objectService = objectService;
            _logbookService = logbookService;
            _lxdService = lxdService;

        }

        /// <summary>
        /// Subscribes RegisteredAlarmValuesChanged with the alarm server under the _guid key, so
        /// changed alarm states start reaching the logging handler below.
        /// </summary>
        public async Task RegisterLEMCurrentAlarmChangedAsync()
        {
            Action<RemAlarmStateInfo[]> registeredAlarmValuesChanged = RegisteredAlarmValuesChanged;
            await _alarmServer.RegisterChangeHandlerAsync(_guid.ToString(), registeredAlarmValuesChanged).ConfigureAwait(false);
        }

        /// <summary>
        /// Removes the subscription by the same _guid key used in registration; the server call
        /// takes only the key, not the delegate.
        /// </summary>
        public async Task UnregisterLEMCurrentAlarmChangedAsync()
        {
            Action<RemAlarmStateInfo[]> registeredAlarmValuesChanged = RegisteredAlarmValuesChanged;
            await _alarmServer.UnregisterChangeHandlerAsync(_guid.ToString());
        }

        /// <summary>
        /// Receives batches of changed alarm states and logs the details of each custom alarm;
        /// value, bit-block and new alarms are matched but ignored, and any other type falls
        /// through the switch with no action.
        /// </summary>
        private void RegisteredAlarmValuesChanged(RemAlarmStateInfo[] remAlarmStateInfos)
        {
            foreach (var remAlarmStateInfo in remAlarmStateInfos)
            {
                // Type patterns also match derived types, so any subclass of RemCustomAlarm lands
                // in the first case, whose checks come before the other types.
                switch (remAlarmStateInfo)
                {
                    case RemCustomAlarm remAlarm:
                        {
                            try
                            {
                                // The try keeps one badly formed alarm from stopping the loop. For
                                // example, a null AlarmDefinition, or an empty ParameterValues
                                // array read at index 0, throws while the message is built and is
                                // only logged.
                                _logger.Log(
                                    $"\r --> RegisteredAlarmValuesChanged --> " +
                                    $"\r User : {remAlarm.User} " +
                                    $"\r Name : {remAlarm.GetName()} " +
                                    $"\r Type : {remAlarmStateInfo.GetType()} " +
                                    $"\r ID : {remAlarm.ID} " +
                                    $"\r Machine : {remAlarm.Machine} " +
                                    $"\r State : {remAlarm.State} " +
                                    $"\r GroupFullName : {remAlarm.AlarmDefinition.GroupFullName} " +
                                    $"\r LocalizableName : {remAlarm.AlarmDefinition.LocalizableName} " +
                                    $"\r AcknowledgeMode : {remAlarm.AlarmDefinition.AcknowledgeMode} " +
                                    $"\r Class : {remAlarm.AlarmDefinition.Class} " +
                                    $"\r Name : {remAlarm.AlarmDefinition.Name} " +
                                    $"\r ID : {remAlarm.AlarmDefinition.ID} " +
                                    $"\r LocalizableName : {(remAlarm.ParameterValues?[0] as RemLocalizableTextParameterValue)?.LocalizableText} " +
                                    $"\r TextID : {remAlarm.AlarmDefinition.TextID} " +
                                    $"\r <-- RegisteredAlarmValuesChanged ",
                                    LogType.Info);
                            }
                            catch (Exception exception)
                            {
                                // Only the exception message is logged here, without the stack
                                // trace that other handlers in this class add.
                                _logger?.Log("RegisteredAlarmValuesChanged Exception " + exception.Message, LogType.Error);
                            }
                            break;
                        }

                    case RemValueAlarm _:
                        break;

                    case RemBitBlockAlarm _:
                        break;

                    case RemNewAlarm _:
                        break;
                }
            }
        }

        /// <summary>
        /// The get server text id.
        /// </summary>
        /// <param name="localizableKey">
        /// The localizable key.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string GetServerTextId(string localizableKey)
        {
            // Null or empty keys are returned unchanged instead of being passed to the language
            // server; any other key is translated by the server.
            if (string.IsNullOrEmpty(localizableKey))
            {
                return localizableKey;
            }

            return _languageServer.GetServerTextId(localizableKey);
        }

        /// <summary>
        /// Clears the active value alarm for each entry of the given components, skipping entries
        /// that are already in the ResetAlarm state and entries with no LMH group. It returns the
        /// outcome of the most recent clear attempt, or false if none ran. If the server reports no
        /// active alarms, it returns true at once.
        /// </summary>
        public async Task<bool> ClearLEMAllCurrentAlarmsAsync(IEnumerable<LEMComponent> currentAlarms)
        {
            var remCurrentAlarms = await _alarmServer.GetActiveAlarmsAsync().ConfigureAwait(false);
            var success = false;

            // An empty active list means there is nothing to clear, so success is reported without
            // looking at the components at all.
            if (remCurrentAlarms?.Length == 0)
            {
                return true;
            }

            foreach (LEMComponent lemComponent in currentAlarms)
            {
                foreach (var lemComponentEntry in lemComponent.E)
                {
                    // Defaults used when the LMH instance path has fewer than two dot-separated
                    // segments.
                    var alarmGroupName = "";
                    var device = Device;
                    var application = Application;

                    // The LMH component whose InstanceID equals this LEM component's IID. It is
                    // null when the function view or its component array is missing, or when no
                    // component matches, because Array.Find returns the default in that case.
                    var lmhComponent =
                        _lmhServiceProvider?.LMHFunctionView?.Components == null ? null :
                        Array.Find(
                            _lmhServiceProvider?.LMHFunctionView?.Components,
                            y => y.InstanceID == lemComponent.IID);

                    // For an instance path such as "Dev1.App1.Motor" the first two segments become
                    // device "Dev1" and application "App1"; a single-segment path keeps the
                    // defaults.
                    if (lmhComponent?.InstancePath.Split('.').Length > 1)
                    {
                        device = lmhComponent?.InstancePath.Split('.').GetValue(0).ToString();
                        application = lmhComponent?.InstancePath.Split('.').GetValue(1).ToString();
                    }

                    // With no component array, the group name stays empty and the entry is skipped
                    // by the next check. With one, an entry whose component lacks a path or a name
                    // is skipped immediately.
                    if (_lmhServiceProvider.LMHFunctionView?.Components != null)
                    {
                        if (lmhComponent?.InstancePath == null || lmhComponent?.Name == null) continue;

                        alarmGroupName = LEMServiceCurrentAlarmsStaticFunctions.SetLEMAlarmGroups(lmhComponent?.InstancePath, lmhComponent?.Name,device,application);
                    }

                    if (alarmGroupName?.Length == 0) continue;

                    _logger.Log($"SetLEMCurrentAlarmsAsync lemComponentEntry.ETRID: {lemComponentEntry.ETRID} --- lemComponent.TRID: {lemComponent.TRID} --- alarmGroupName: {alarmGroupName} --- lemComponentEntry.EID: {lemComponentEntry.EID}");

                    // Builds the server alarm name for the entry from its text reference ids,
                    // event id, group and instance id; SetLEMCurrentAlarmsAsync builds its names
                    // the same way, so both methods address the same alarms.
                    var lemAlarm = LEMServiceCurrentAlarmsStaticFunctions.SetLEMAlarmString(
                        lemComponentEntry.ETRID,
                        lemComponent.TRID,
                        lemComponentEntry.EID,
                        alarmGroupName,
                        lemComponent.IID);

                    // An active alarm matches when its GroupFullName + "." + name + "#" +
                    // AssignmentName equals the built name; for alarms that are not value alarms
                    // both parts are null, which string concatenation treats as empty.
                    var alarmExists = remCurrentAlarms.Any(
                        remAlarm => (remAlarm as RemValueAlarm)?.GroupFullName + "." + remAlarm.GetName() + "#" + (remAlarm as RemValueAlarm)?.AssignmentName == lemAlarm);

                    // Only entries whose alarm is currently active and whose state is not
                    // ResetAlarm go on to be cleared.
                    if (!alarmExists || (EventStateEnum)lemComponentEntry.ES == EventStateEnum.ResetAlarm)
                    {
                        continue;
                    }

                    try
                    {
                        // Re-reads the active list just before clearing, because earlier
                        // iterations of this loop may already have cleared alarms since the first
                        // snapshot.
                        var activeAlarms = await _alarmServer.GetActiveAlarmsAsync().ConfigureAwait(false);

                        if (activeAlarms.Any(x => (x as RemValueAlarm)?.GroupFullName + "." + x.GetName() + "#" + (x as RemValueAlarm)?.AssignmentName == lemAlarm))

                        {
                            // Web diagnosis passes the UTC time as is; otherwise the time goes
                            // through ToValidTimestamp before the clear.
                            if (LEMService.IsWebDiagnosis)
                            {
                                success = await _alarmServer.ClearAlarmAsync(lemAlarm, FastDateTime.UtcNow, _lemUserInfo)
                                    .ConfigureAwait(false);
                            }
                            else
                            {
                                success = await _alarmServer.ClearAlarmAsync(lemAlarm, FastDateTime.UtcNow.ToValidTimestamp(), _lemUserInfo)
                                    .ConfigureAwait(false);
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        // A thrown clear counts as failure for this entry and is logged with its
                        // stack trace; the loop continues with the next entry.
                        _logger.Log("EventStateEnum.ClearAlarm error ClearLEMAllCurrentAlarmsAsync " + e.Message + " " + e.StackTrace, LogType.Error);
                        success = false;
                    }

                    // Each entry that reaches this point is logged at Error level, whether the
                    // clear succeeded or not; only the message text differs.
                    _logger.Log(success
                            ? $"LEM AlarmServer ClearAlarm ClearLEMAllCurrentAlarmsAsync Success : {lemAlarm} - EventState : {lemComponentEntry.ES}"
                            : $"LEM AlarmServer ClearAlarm ClearLEMAllCurrentAlarmsAsync Error : {lemAlarm} - EventState : {lemComponentEntry.ES}",
                            LogType.Error);
                }
            }

            return success;
        }

        /// <summary>
        /// The set lem current alarms async.
        /// </summary>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<bool> SetLEMCurrentAlarmsAsync(IEnumerable<LEMComponent> currentAlarms, IList<ILogbookEntry> _lemLogbookEntries)
        {

            // Phase one clears every LEM alarm when no entry carries a non-zero event state. Phase
            // two removes server alarms that the components no longer report. Phase three sets or
            // resets an alarm per entry. The result is the success of the last alarm operation
            // attempted, or false if none ran.
            _logger.Log("SetLEMCurrentAlarms before");

            var success = false;
            // Current UTC time; outside web diagnosis the local offset is added, so with an offset
            // of +02:00 a UTC time of 10:00 becomes 12:00. Used for the acknowledge and clear
            // calls of phase two.
            var dateTime = FastDateTimeOffset.Now.UtcDateTime;

            if (!LEMService.IsWebDiagnosis)
            {
                dateTime += DateTimeOffset.Now.Offset;
            }

            //clear all active alarms to avoid orphaned LEM alarms
            if (!currentAlarms.Any(x => x.E.Any(y => y.ES != 0)))
            {
                // Reached only when every entry of every component has event state 0, or when
                // there are no entries at all, because Any over an empty sequence is false.
                await LEMServiceCurrentAlarmsStaticFunctions.ClearAllLEMCurrentAlarmsAsync(_alarmServer, _lemUserInfo).ConfigureAwait(false);
            }

            // Snapshot taken after the optional clear-all; phase two walks this list and does not
            // see alarms changed later.
            var remCurrentAlarms = await _alarmServer.GetActiveAlarmsAsync().ConfigureAwait(false);

            foreach (var remAlarm in remCurrentAlarms)
            {
                // Server alarms that some incoming LEM component still reports are kept; only the
                // rest are candidates for acknowledgement and clearing.
                if (LEMServiceCurrentAlarmsStaticFunctions.ExistsVW7AlarmInLEMAlarms(currentAlarms, remAlarm)) continue;

                switch (remAlarm)
                {
                    case RemValueAlarm valueAlarm:
                        {
                            // Only value alarms whose class name contains "LEM" are touched, so
                            // alarms of other subsystems stay active.
                            if (!valueAlarm.Class.Contains("LEM")) break;

                            // Same group.name#assignment key used for matching elsewhere, e.g.
                            // group "G", name "N" and assignment "A" give "G.N#A".
                            var lemAlarm =
                                ((RemValueAlarm)(valueAlarm))?.GroupFullName + "." +
                                (valueAlarm)?.GetName() + "#" + (remAlarm as RemValueAlarm)?.AssignmentName;

                            string id = null;
                            // The alarm is handled only if AlarmsIdList holds a record whose
                            // EventId equals this key; the first such record's key is the one
                            // removed after a successful clear.
                            if (FAST.UI.Runtime.LEMService.AlarmsIdList.Values.Any(x => x.EventId == lemAlarm))
                            {
                                id = FAST.UI.Runtime.LEMService.AlarmsIdList.FirstOrDefault(x => x.Value.EventId == lemAlarm).Key;
                            }

                            if (!string.IsNullOrEmpty(id))
                            {
                                try
                                {
                                    var activeAlarms = await _alarmServer.GetActiveAlarmsAsync().ConfigureAwait(false);

                                    // The alarm is acknowledged first and the active list is read
                                    // again; the clear is sent only if the alarm is still active
                                    // after acknowledging.
                                    success = await _alarmServer.AcknowledgeAlarmAsync(lemAlarm, dateTime, "", _lemUserInfo)
                                        .ConfigureAwait(false);

                                    activeAlarms = await _alarmServer.GetActiveAlarmsAsync().ConfigureAwait(false);

                                    if (activeAlarms.Any(x => (x as RemValueAlarm)?.GroupFullName + "." + x.GetName() + "#" + (x as RemValueAlarm)?.AssignmentName == lemAlarm))
                                    {
                                        success = await _alarmServer.ClearAlarmAsync(lemAlarm, dateTime, _lemUserInfo)
                                            .ConfigureAwait(false);

                                        if (success)
                                        {
                                            // The id record is dropped only after a successful
                                            // clear, so a failed clear leaves it in place and the
                                            // alarm is tried again on the next call.
                                            FAST.UI.Runtime.LEMService.AlarmsIdList.TryRemove(id, out _);
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    _logger.Log("SetLEMCurrentAlarmsAsync ClearAlarmAsync ERROR: " + e.Message + " " + e.StackTrace, LogType.Error);
                                    success = false;
                                }
                            }

                            // Logged even when no AlarmsIdList record existed; in that case
                            // success still holds the value of the previous operation.
                            _logger.Log(success ? "SetLEMCurrentAlarmsAsync ClearAlarmAsync Success : " + lemAlarm : "SetLEMCurrentAlarmsAsync ClearAlarmAsync Error : " + lemAlarm,
                                success ? LogType.Info : LogType.Error);

                            break;
                        }

                    case RemCustomAlarm _:
                        {
                            // Only custom alarms whose definition class contains "LEM" are
                            // handled; the rest leave the switch untouched.
                            if (!(remAlarm as RemCustomAlarm).AlarmDefinition.Class.Contains("LEM")) break;

                            uint dynAlarmsIdListId = 0;

                            var name = (remAlarm as RemCustomAlarm).AlarmDefinition.Name;
                            dynAlarmsIdListId = 0;

                            // Scans every DynAlarmsIdList record. A record matches when the text
                            // after the last '#' of its EventId equals that of the definition
                            // name, or when its numeric key printed as text equals the name. The
                            // last match wins and 0 means none was found. For example, EventId
                            // "Err_5#Err_5_12_7" matches a name ending in "#Err_5_12_7".
                            foreach (var current in FAST.UI.Runtime.LEMService.DynAlarmsIdList)
                            {

                                if (current.Value.EventId.Split('#').Last() == name.Split('#').Last())
                                {
                                    dynAlarmsIdListId = current.Key;

                                }
                                else if (current.Key.ToString() == name)
                                {
                                    dynAlarmsIdListId = current.Key;
                                }
                            }

                            var remCurrentCustomAlarms = await _alarmServer.GetActiveAlarmsAsync().ConfigureAwait(false);

                            // Acknowledges when the tracked id is still active, or when no record
                            // was found. Warning and info classes are never acknowledged here and
                            // go straight to the clear step below.
                            if ((remCurrentCustomAlarms.Any(x => x.ID == dynAlarmsIdListId) || dynAlarmsIdListId == 0) &&
                                (remAlarm as RemCustomAlarm).AlarmDefinition.Class != LEMWarningClassName &&
                                (remAlarm as RemCustomAlarm).AlarmDefinition.Class != LEMInfoClassName)
                            {
                                try
                                {
                                    // A tracked id is acknowledged by its numeric id; without one,
                                    // the alarm is acknowledged by its definition name.
                                    if (dynAlarmsIdListId != 0)
                                    {
                                        success = await _alarmServer.AcknowledgeAlarmAsync(dynAlarmsIdListId, dateTime, "", _lemUserInfo)
                                            .ConfigureAwait(false);
                                    }
                                    else
                                    {
                                        success = await _alarmServer.AcknowledgeAlarmAsync((remAlarm as RemCustomAlarm).AlarmDefinition.Name, dateTime, "", _lemUserInfo)
                                            .ConfigureAwait(false);

                                        // If acknowledging by name fails, the call is repeated
                                        // once for each active custom alarm with the same
                                        // definition name, and the outcome of the last repeat is
                                        // kept.
                                        if (!success)
                                        {
                                            var items = remCurrentCustomAlarms;
                                            foreach (var alarmItem in items)
                                            {
                                                // Exact type comparison, so other subclasses of
                                                // these types are not considered for the retry.
                                                if (alarmItem.GetType() == typeof(RemActiveCustomAlarm) || alarmItem.GetType() == typeof(RemCustomAlarm))
                                                {
                                                    if ((alarmItem as RemCustomAlarm).AlarmDefinition.Name == (remAlarm as RemCustomAlarm).AlarmDefinition.Name)
                                                    {
                                                        success = await _alarmServer.AcknowledgeAlarmAsync((remAlarm as RemCustomAlarm).AlarmDefinition.Name, dateTime, "", _lemUserInfo)
                                                            .ConfigureAwait(false);
                                                    }
                                                }
                                            }
                                        }
                                    }


                                }
                                catch (Exception e)
                                {
                                    _logger.Log("SetLEMCurrentAlarmsAsync ClearAlarmAsync ERROR: " + e.Message + " " + e.StackTrace, LogType.Error);
                                    success = false;
                                }

                                // TryRemove returns false when no record has that key, for example
                                // when the id is 0. This is logged as an error but changes nothing
                                // else.
                                if (success)
                                {
                                    bool result = FAST.UI.Runtime.LEMService.DynAlarmsIdList.TryRemove(dynAlarmsIdListId, out _);
                                    if (!result)
                                    {
                                        _logger.Log($"SetLEMCurrentAlarmsAsync DynAlarmsIdList RemoveAlarm Removed: {result} {dynAlarmsIdListId}", LogType.Error);
                                    }

                                }

                            }

                            // Re-reads the active list after acknowledging. The clear step runs
                            // under the same tracked-or-zero rule for every class, including
                            // warning and info.
                            remCurrentCustomAlarms = await _alarmServer.GetActiveAlarmsAsync().ConfigureAwait(false);

                            if (remCurrentCustomAlarms.Any(x => x.ID == dynAlarmsIdListId) || dynAlarmsIdListId == 0)
                            {
                                try
                                {
                                    if (dynAlarmsIdListId != 0)
                                    {
                                        // These two awaits resume on the captured context, unlike
                                        // the other awaits in this method.
                                        success = await _alarmServer.ClearAlarmAsync(dynAlarmsIdListId, dateTime, _lemUserInfo)
                                            .ConfigureAwait(true);
                                    }
                                    else
                                    {
                                        success = await _alarmServer.ClearAlarmAsync((remAlarm as RemCustomAlarm).AlarmDefinition.Name, dateTime, _lemUserInfo)
                                            .ConfigureAwait(true);
                                    }

                                }
                                catch (Exception e)
                                {
                                    _logger.Log("SetLEMCurrentAlarmsAsync ClearAlarmAsync ERROR: " + e.Message + " " + e.StackTrace, LogType.Error);
                                    success = false;
                                }

                                // The same removal as after acknowledging; if the record was
                                // already removed there, TryRemove fails here and the error line
                                // is logged.
                                if (success)
                                {
                                    bool result = FAST.UI.Runtime.LEMService.DynAlarmsIdList.TryRemove(dynAlarmsIdListId, out _);
                                    if (!result)
                                    {
                                        _logger.Log($"SetLEMCurrentAlarmsAsync DynAlarmsIdList RemoveAlarm Removed: {result} {dynAlarmsIdListId}", LogType.Error);
                                    }

                                }
                            }

                            // When the server has no active alarms left at all, every dynamic id
                            // record is discarded, whichever component it belonged to.
                            remCurrentCustomAlarms = await _alarmServer.GetActiveAlarmsAsync().ConfigureAwait(false);

                            if (remCurrentCustomAlarms.Length == 0)
                            {
                                FAST.UI.Runtime.LEMService.DynAlarmsIdList.Clear();
                            }

                            _logger.Log(success
                                    ? "SetLEMCurrentAlarmsAsync ClearAlarmAsync Success : " + name
                                    : "SetLEMCurrentAlarmsAsync ClearAlarmAsync Error : " + name,
                                    success ? LogType.Info : LogType.Error);

                            break;
                        }

                    // Any other alarm type, and a null entry, which type patterns never match,
                    // only produces an info log line.
                    default:
                        _logger.Log("SetLEMCurrentAlarmsAsync ClearAlarmAsync Error : remAlarm == null", LogType.Info);
                        break;
                }
            }


            // Fresh snapshot for phase three. It is not refreshed as alarms are set, so the
            // SetAlarm branch decides on the state as it was at this point.
            remCurrentAlarms = await _alarmServer.GetActiveAlarmsAsync().ConfigureAwait(false);

            foreach (LEMComponent lemComponent in currentAlarms)
            {
                // Entry time built from the component's high and low timestamp parts, then shifted
                // by the local offset outside web diagnosis, like the time used in phase two.
                var lemComponentUpdateDateTime = LEMServiceCurrentAlarmsStaticFunctions.GetFullDateTime(lemComponent.ETSH, lemComponent.ETSL);

                if (!LEMService.IsWebDiagnosis)
                {
                    lemComponentUpdateDateTime += DateTimeOffset.Now.Offset;
                }

                foreach (var lemComponentEntry in lemComponent.E)
                {
                    // Per-entry defaults; if the LMH component array is missing, the group name
                    // stays empty and the entry is skipped below.
                    var alarmGroupName = "";
                    var componentName = "";
                    var lemGroupServerTextID = "";
                    var device = Device;
                    var application = Application;
                    var lemErrorDefText = "";

                    if (_lmhServiceProvider.LMHFunctionView?.Components != null)
                    {
                        // Looks up the LMH component whose InstanceID equals the LEM instance id,
                        // as in ClearLEMAllCurrentAlarmsAsync.
                        var lmhComponent = System.Array.Find(_lmhServiceProvider.LMHFunctionView.Components, y => y.InstanceID == lemComponent.IID);

                        // Entries whose component is unknown to LMH, or has no path or name, are
                        // skipped because no group can be derived for them.
                        if (lmhComponent?.InstancePath == null || lmhComponent?.Name == null) continue;

                        // The group name is computed while device and application still hold their
                        // defaults; the path segments read next only affect the values used later
                        // in this iteration.
                        alarmGroupName = LEMServiceCurrentAlarmsStaticFunctions.SetLEMAlarmGroups(lmhComponent?.InstancePath, lmhComponent?.Name, device, application);

                        if (lmhComponent?.InstancePath.Split('.').Length > 1)
                        {
                            device = lmhComponent?.InstancePath.Split('.').GetValue(0).ToString();
                            application = lmhComponent?.InstancePath.Split('.').GetValue(1).ToString();
                        }

                        // Splitting with null separators splits on white space, and joining the
                        // pieces drops it, so "Pump  Unit 1" becomes "PumpUnit1".
                        string replacedname = string.Join("", lmhComponent?.Name.Split((string[])null, StringSplitOptions.RemoveEmptyEntries));

                        componentName = replacedname;
                    }

                    if (alarmGroupName?.Length == 0) continue;

                    _logger.Log($"SetLEMCurrentAlarmsAsync lemComponentEntry.ETRID: {lemComponentEntry.ETRID} --- lemComponent.TRID: {lemComponent.TRID} --- alarmGroupName: {alarmGroupName} --- lemComponentEntry.EID: {lemComponentEntry.EID}");

                    // Built in the same way as in ClearLEMAllCurrentAlarmsAsync; the SetAlarm
                    // branch matches it against alarm definitions and reuses it in log lines.
                    var lemAlarmText = LEMServiceCurrentAlarmsStaticFunctions.SetLEMAlarmString(lemComponentEntry.ETRID, lemComponent.TRID, lemComponentEntry.EID, alarmGroupName, lemComponent.IID);

                    var lemErrorExists = LEMServiceCurrentAlarmsStaticFunctions.LEMErrorExists(_lemServiceProvider, lemComponentEntry, lemComponent);

                    var lemErrorText = string.Empty;

                    // lemErrorDefText gets the form Err_<ref>#Err_<ref>_<event> only when the
                    // error dictionary has the key Err_<ref>.<event>, with the EID hex string
                    // turned into decimal. For example, ETRID 5 and EID "0x000C" look up
                    // "Err_5.12" and give "Err_5#Err_5_12".
                    if (_lemServiceProvider.ErrorDictionary != null)
                    {
                        // The entry-level ETRID takes precedence; when it is 0, the
                        // component-level ids are used instead.
                        if (lemComponentEntry.ETRID != 0)
                        {
                            if (_lemServiceProvider.ErrorDictionary.Any(x => x.Key == ("Err_" + lemComponentEntry.ETRID.ToString() + "." + Convert.ToInt32(lemComponentEntry.EID, 16).ToString())))
                            {
                                lemErrorDefText = $"Err_{lemComponentEntry.ETRID.ToString()}#Err_{lemComponentEntry.ETRID.ToString()}_{Convert.ToInt32(lemComponentEntry.EID, 16).ToString()}";
                            }
                        }
                        else
                        {
                            if (_lemServiceProvider.ErrorDictionary.Any(x => x.Key == $"Err_{lemComponent.TRID.ToString()}" + "." + Convert.ToInt32(lemComponentEntry.EID, 16).ToString()))
                            {
                                lemErrorDefText = $"Err_{lemComponent.ETRID}#Err_{lemComponent.ETRID}_{Convert.ToInt32(lemComponentEntry.EID, 16).ToString()}";
                            }
                        }
                    }

                    // lemErrorText is still empty at this point, so it starts as this placeholder
                    // until a branch below replaces it with the result of GetLEMErrorText.
                    if (string.IsNullOrEmpty(lemErrorText))
                    {
                        lemErrorText = "[Event-ID is not defined in ErrorManagement-TextList in the PLC project]";
                    }

                    // Only ResetAlarm and SetAlarm are acted on; entries in any other event state
                    // pass through the switch with no server call.
                    var eventStateEnum = (EventStateEnum)lemComponentEntry.ES;

                    switch (eventStateEnum)
                    {
                        // Reset clears the dynamic alarm recorded for this entry's definition text
                        // and instance id if that alarm is active. If no record exists, a dynamic
                        // alarm is first created from the entry's texts, and then the lookup and
                        // clear are repeated.
                        case EventStateEnum.ResetAlarm:
                            try
                            {
                                success = false;

                                var lemErrorServerTextID = "";
                                var idDyn = (uint)0;

                                if (lemErrorDefText != null)
                                {
                                    // Dynamic records are keyed by EventId, which is the
                                    // definition text, then "_", then the instance id; for
                                    // example, "Err_5#Err_5_12" with IID 7 gives
                                    // "Err_5#Err_5_12_7".
                                    if (FAST.UI.Runtime.LEMService.DynAlarmsIdList.Values.Any(x => x.EventId == lemErrorDefText + "_" + lemComponent.IID))
                                    {
                                        idDyn = (from current in FAST.UI.Runtime.LEMService.DynAlarmsIdList where current.Value.EventId == lemErrorDefText + "_" + lemComponent.IID select current.Key)
                                            .FirstOrDefault();

                                        // The clear is sent only if the record id is non-zero and
                                        // present in a freshly read active list.
                                        if (idDyn != 0)
                                        {
                                            var remCurrentAlarms3 = await _alarmServer.GetActiveAlarmsAsync().ConfigureAwait(false);

                                            if (remCurrentAlarms3.Any(x => x.ID == idDyn))
                                            {
                                                success = await _alarmServer.ClearAlarmAsync(idDyn, lemComponentUpdateDateTime, _lemUserInfo)
                                                    .ConfigureAwait(false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        var eventIdText = "unknown event";

                                        // Hex logbook id: "0x", the ETRID in lower-case hex, then
                                        // the EID without its first two characters; ETRID 26 and
                                        // EID "0x000C" give "0x1a000c".
                                        string lemErroreTextID = "0x" + lemComponentEntry?.ETRID.ToString("x").ToLower() + lemComponentEntry?.EID.Remove(0, 2).ToLower();

                                        string lemErrorTextID = "Err_";

                                        // Text id uses '.' between the reference and event parts,
                                        // unlike the '#' in lemErrorDefText; for example
                                        // "Err_5.Err_5_12".
                                        if (lemComponentEntry.ETRID != 0)
                                        {
                                            lemErrorTextID = $"Err_{lemComponentEntry.ETRID.ToString()}.Err_{lemComponentEntry.ETRID.ToString()}_{Convert.ToInt32(lemComponentEntry.EID, 16).ToString()}";
                                        }
                                        else
                                        {
                                            lemErrorTextID = $"Err_{lemComponent.ETRID.ToString()}.Err_{lemComponent.ETRID.ToString()}_{Convert.ToInt32(lemComponentEntry.EID, 16).ToString()}";
                                        }

                                        if (!LEMService.IsWebDiagnosis)
                                        {
                                            // The LCID comes from the current-language variable
                                            // when that reads as a non-zero int; otherwise the
                                            // fallback is kept.
                                            var lcid = 1033; // use english as fallback
                                            RemLanguageInformation languageInformation = _languageServer.GetLanguageInformation();
                                            var result = await _variableConnectionManager.GetValueAsync("Internal.__CURRENT_LANGUAGE.LCID").ConfigureAwait(false);
                                            if (result is int && (int)result != 0)
                                            {
                                                lcid = (int)result;
                                            }

                                            // Looks up the localized event text under the
                                            // AlarmSystem value-type key, which is the text id
                                            // followed by "Text".
                                            eventIdText = await _languageServer.GetTextAsync(lcid, "@AlarmSystem.ValueTypes." + lemErrorTextID + "Text", new List<RemParameterValue>()).ConfigureAwait(false);
                                            lemErrorText = await LEMServiceCurrentAlarmsStaticFunctions.GetLEMErrorText(_lemServiceProvider, lemComponentEntry, lemComponent, _logbookService, _variableConnectionManager, eventIdText);

                                            var localizableName = "@AlarmSystem.Groups.LMH_AlarmGroup." + alarmGroupName;

                                            await _languageServer.GetTextAsync(lcid, localizableName, new List<RemParameterValue>()).ConfigureAwait(false);

                                            // Server text ids for the group and the error, passed
                                            // to the dynamic alarm so it can refer to server-side
                                            // texts.
                                            lemGroupServerTextID = GetServerTextId("@AlarmSystem.Groups.LMH_AlarmGroup." + alarmGroupName);

                                            lemErrorTextID = "@AlarmSystem.ValueTypes." + lemErrorTextID + "Text";
                                            lemErrorServerTextID = GetServerTextId(lemErrorTextID);
                                        }
                                        else
                                        {
                                            lemErrorText = await LEMServiceCurrentAlarmsStaticFunctions.GetLEMErrorText(_lemServiceProvider, lemComponentEntry, lemComponent, _logbookService, _variableConnectionManager, string.Empty);

                                            // In web diagnosis the whitespace-free component name
                                            // becomes the group, and both server text ids stay
                                            // empty.
                                            alarmGroupName = componentName;
                                        }

                                        // When no usable language text was found, the first
                                        // logbook entry whose E contains the hex id supplies its
                                        // ET text, with the error text as fallback.
                                        if (string.IsNullOrEmpty(eventIdText) || eventIdText == "unknown event")
                                        {
                                            eventIdText = GetErrorText(_lemLogbookEntries, lemErroreTextID, lemComponentEntry, lemComponent, lemErrorText);
                                        }

                                        // Checked in the fixed fallback language; if the group has
                                        // no text there, the component name is used as the group's
                                        // text id instead.
                                        var lemGroupAlarmText =
                                            await _languageServer.GetTextAsync(1033, "@AlarmSystem.Groups.LMH_AlarmGroup." + alarmGroupName, new List<RemParameterValue>());

                                        if (string.IsNullOrEmpty(lemGroupAlarmText))
                                        {
                                            lemGroupServerTextID = componentName;
                                        }

                                        /*create new Custom Alarm with values*/

                                        var customAlarm = await dynamicAlarms.CreateNewAlarmAsync(
                                                _objectService,
                                                LEMServiceCurrentAlarmsStaticFunctions.GetLEMTextRefId(lemComponentEntry.ETRID, lemComponent.TRID),
                                                Convert.ToInt32(lemComponentEntry.EID, 16).ToString(),
                                                lemErrorText,
                                                alarmGroupName,
                                                LEMServiceCurrentAlarmsStaticFunctions.GetEventId(
                                                    LEMServiceCurrentAlarmsStaticFunctions.GetLEMTextRefId(
                                                        lemComponentEntry.ETRID,
                                                        lemComponent.TRID),
                                                    Convert.ToInt32(lemComponentEntry.EID, 16).ToString()),
                                                Device,
                                                Application,
                                                CurrentUser,
                                                MachineName,
                                                _logger,
                                                lemComponentEntry.S,
                                                lemComponent.IID,
                                                lemComponentUpdateDateTime,
                                                lemErrorServerTextID,
                                                lemGroupServerTextID)
                                            .ConfigureAwait(false);

                                        // Repeats the lookup after the alarm has been created; the
                                        // clear happens only if a matching record now exists and
                                        // its id is in a fresh active list.
                                        if (FAST.UI.Runtime.LEMService.DynAlarmsIdList.Values.Any(x => x.EventId == lemErrorDefText + "_" + lemComponent.IID))
                                        {
                                            idDyn = (from current in FAST.UI.Runtime.LEMService.DynAlarmsIdList where current.Value.EventId == lemErrorDefText + "_" + lemComponent.IID select current.Key)
                                                .FirstOrDefault();

                                            if (idDyn != 0)
                                            {
                                                var remCurrentAlarms3 = await _alarmServer.GetActiveAlarmsAsync().ConfigureAwait(false);

                                                if (remCurrentAlarms3.Any(x => x.ID == idDyn))
                                                {
                                                    success = await _alarmServer.ClearAlarmAsync(idDyn, lemComponentUpdateDateTime, _lemUserInfo)
                                                        .ConfigureAwait(false);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Any failure during the reset, including in text lookup or alarm
                                // creation, marks this entry as failed and is logged with its
                                // stack trace.
                                _logger.Log("EventStateEnum.ResetAlarm error ClearAlarmAsync " + e.Message + " " + e.StackTrace, LogType.Error);
                                success = false;
                            }
                            _logger.Log(success
                                    ? $"LEM AlarmServer ResetAlarm ClearAlarmAsync Success : {lemAlarmText} - EventState : {lemComponentEntry.ES}"
                                    : $"LEM AlarmServer ResetAlarm ClearAlarmAsync Error : {lemAlarmText} - EventState : {lemComponentEntry.ES}",
                                success ? LogType.Info : LogType.Error);
                            break;

                        // Set first tries a predefined alarm definition. It uses that definition
                        // only when group.name##name of some definition is a prefix of the built
                        // alarm name, and then records the entry in AlarmsIdList and sets the
                        // alarm. If that fails or no definition fits, it falls back to a dynamic
                        // alarm.
                        case EventStateEnum.SetAlarm:

                            try
                            {
                                var alarmDefs = _alarmServer.GetAlarmDefs();

                                // For example, a definition with group "LMH_AlarmGroup.Dev.App"
                                // and name "N" matches any built name starting with
                                // "LMH_AlarmGroup.Dev.App.N##N".
                                success = alarmDefs.Any(x => lemAlarmText.StartsWith(x.GroupFullName + "." + x.Name + "##" + x.Name));

                                if (success)
                                {
                                    // The id record is added before the server call, so it stays
                                    // in place even if SetAlarmAsync returns false.
                                    AddToAlarmsIdList(lemAlarmText, lemComponentEntry, lemComponent);

                                    success = await _alarmServer
                                        .SetAlarmAsync(lemAlarmText, lemComponentUpdateDateTime, _lemUserInfo, null)
                                        .ConfigureAwait(false);
                                }

                                // Fallback path: it runs when no definition matched or when
                                // setting the predefined alarm failed.
                                if (!success)
                                {
                                    var lemErrorServerTextID = "";
                                    var eventIdText = "unknown event";
                                    // Same hex logbook id as in the reset branch, e.g. "0x1a000c"
                                    // for ETRID 26 and EID "0x000C".
                                    string lemErroreTextID = "0x" + lemComponentEntry?.ETRID.ToString("x").ToLower() + lemComponentEntry?.EID.Remove(0, 2).ToLower();
                                    var lemErrorTextID = "Err_";

                                    if (lemComponentEntry.ETRID != 0)
                                    {
                                        lemErrorTextID = $"Err_{lemComponentEntry.ETRID.ToString()}.Err_{lemComponentEntry.ETRID.ToString()}_{Convert.ToInt32(lemComponentEntry.EID, 16).ToString()}";
                                    }
                                    else
                                    {
                                        lemErrorTextID = $"Err_{lemComponent.ETRID.ToString()}.Err_{lemComponent.ETRID.ToString()}_{Convert.ToInt32(lemComponentEntry.EID, 16).ToString()}";
                                    }

                                    // Turned into the full language key before it is used for
                                    // lookup and for the server text id below.
                                    lemErrorTextID = "@AlarmSystem.ValueTypes." + lemErrorTextID + "Text";

                                    if (!LEMService.IsWebDiagnosis)
                                    {
                                        var lcid = 1033;
                                        // The LCID comes from the current-language variable when
                                        // that reads as a non-zero int; otherwise 1033 is used, as
                                        // in the reset branch.
                                        var variable = await _variableConnectionManager.GetValueAsync("Internal.__CURRENT_LANGUAGE.LCID").ConfigureAwait(false);
                                        if (variable is int && (int)variable != 0)
                                        {
                                            lcid = (int)variable;
                                        }

                                        eventIdText = await _languageServer.GetTextAsync(lcid, lemErrorTextID, new List<RemParameterValue>()).ConfigureAwait(false);
                                        lemErrorText = await LEMServiceCurrentAlarmsStaticFunctions.GetLEMErrorText(_lemServiceProvider, lemComponentEntry, lemComponent, _logbookService, _variableConnectionManager, eventIdText);

                                        var localizableName = "@AlarmSystem.Groups.LMH_AlarmGroup." + alarmGroupName;

                                        await _languageServer.GetTextAsync(lcid, localizableName, new List<RemParameterValue>()).ConfigureAwait(false);

                                        lemErrorServerTextID = GetServerTextId(lemErrorTextID);
                                        lemGroupServerTextID = GetServerTextId("@AlarmSystem.Groups.LMH_AlarmGroup." + alarmGroupName);
                                    }
                                    else
                                    {
                                        lemErrorText = await LEMServiceCurrentAlarmsStaticFunctions.GetLEMErrorText(_lemServiceProvider, lemComponentEntry, lemComponent, _logbookService, _variableConnectionManager, string.Empty);

                                        // In web diagnosis the group name here is
                                        // device.application.component, unlike the ResetAlarm
                                        // branch, which uses only the component name.
                                        alarmGroupName = device + "." + application + "." + componentName;
                                    }

                                    // Falls back to logbook text, then to the error text, when the
                                    // language server gave nothing usable.
                                    if (string.IsNullOrEmpty(eventIdText) || eventIdText == "unknown event")
                                    {
                                        eventIdText = GetErrorText(_lemLogbookEntries, lemErroreTextID, lemComponentEntry, lemComponent, lemErrorText);
                                    }

                                    // isDynAlarm becomes true only when a recorded dynamic alarm
                                    // exists and its state in the phase-three snapshot is Normal.
                                    // In that case nothing is set and success keeps its false
                                    // value.
                                    var isDynAlarm = false;
                                    uint id = 0;

                                    if (FAST.UI.Runtime.LEMService.DynAlarmsIdList.Values.Any(x => x.EventId == lemErrorDefText + "_" + lemComponent.IID))
                                    {
                                        id = (from current in FAST.UI.Runtime.LEMService.DynAlarmsIdList where current.Value.EventId == lemErrorDefText + "_" + lemComponent.IID select current.Key)
                                            .FirstOrDefault();

                                        if (id != 0)
                                        {
                                            // Uses the snapshot taken before phase three, not a
                                            // fresh read.
                                            if (remCurrentAlarms.Any(x => x.ID == id))
                                            {
                                                var reset = remCurrentAlarms.FirstOrDefault(x => x.ID == id)
                                                    .State;
                                                if (reset == RemAlarmStates.Normal)
                                                {
                                                    isDynAlarm = true;
                                                }
                                            }
                                        }
                                    }

                                    /*set the event variable*/
                                    if (!isDynAlarm)
                                    {
                                        // A recorded id whose alarm in the snapshot is a custom
                                        // alarm is set again with its existing parameter values.
                                        // Otherwise, or if that set fails, a new dynamic alarm is
                                        // created.
                                        var success2 = false;

                                        if (id != 0)
                                        {
                                            var remActiveAlarm = remCurrentAlarms.FirstOrDefault(x => x.ID == id);
                                            if (remActiveAlarm is RemCustomAlarm)
                                            {
                                                // Both flags take the server's answer: success2
                                                // decides whether to create a new alarm, and success
                                                // feeds the log line and the result.
                                                success2 = success = await _alarmServer
                                                    .SetAlarmAsync(id, lemComponentUpdateDateTime, _lemUserInfo,
                                                        (remActiveAlarm as RemCustomAlarm).ParameterValues).ConfigureAwait(false);
                                            }
                                        }

                                        if (!success2)
                                        {
                                            var lemGroupAlarmText =
                                                await _languageServer.GetTextAsync(1033, "@AlarmSystem.Groups.LMH_AlarmGroup." + alarmGroupName, new List<RemParameterValue>());

                                            // An empty group text in the fallback language makes
                                            // the whitespace-free component name serve as the
                                            // group text id.
                                            if (string.IsNullOrEmpty(lemGroupAlarmText))
                                            {
                                                lemGroupServerTextID = componentName;
                                            }

                                            var customAlarm = await dynamicAlarms.CreateNewAlarmAsync(
                                                    _objectService,
                                                    LEMServiceCurrentAlarmsStaticFunctions.GetLEMTextRefId(lemComponentEntry.ETRID, lemComponent.TRID),
                                                    Convert.ToInt32(lemComponentEntry.EID, 16).ToString(),
                                                    lemErrorText,
                                                    alarmGroupName,
                                                    LEMServiceCurrentAlarmsStaticFunctions.GetEventId(
                                                        LEMServiceCurrentAlarmsStaticFunctions.GetLEMTextRefId(
                                                            lemComponentEntry.ETRID,
                                                            lemComponent.TRID),
                                                        Convert.ToInt32(lemComponentEntry.EID, 16).ToString()),
                                                    Device,
                                                    Application,
                                                    CurrentUser,
                                                    MachineName,
                                                    _logger,
                                                    lemComponentEntry.S,
                                                    lemComponent.IID,
                                                    lemComponentUpdateDateTime,
                                                    lemErrorServerTextID,
                                                    lemGroupServerTextID)
                                                .ConfigureAwait(false);

                                            // Creation that returns without an exception counts as
                                            // success for this entry.
                                            success = true;

                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Any failure in the set path, including text lookup and alarm
                                // creation, marks this entry as failed.
                                _logger.Log("EventStateEnum.SetAlarm error SetAlarmAsync " + e.Message + " " + e.StackTrace, LogType.Error);
                                success = false;
                            }
                            _logger.Log(success
                                    ? $"LEM AlarmServer SetAlarm SetAlarmAsync Success : {lemAlarmText} - EventState : {lemComponentEntry.ES}"
                                    : $"LEM AlarmServer SetAlarm SetAlarmAsync Error : {lemAlarmText} - EventState : {lemComponentEntry.ES}",
                                success ? LogType.Info : LogType.Error);
                            break;
                    }
                }
            }

            _logger.Log("SetLEMCurrentAlarms after");

            return success;
        }

        /// <summary>
        /// Returns the ET of the first logbook entry whose E contains the given id text. If no
        /// entry matches, it returns the supplied error text. A null result in either case becomes
        /// an empty string.
        /// </summary>
        private static string GetErrorText(IList<ILogbookEntry> lemLogbookEntries, string logbookText, LEM.Contracts.ILEMComponentEntry lemComponentEntry, LEM.Contracts.ILEMComponent lemComponent, string lemErrorText)
        {
            var logbookEntry = lemLogbookEntries.FirstOrDefault(x => x.E.Contains(logbookText));

            return logbookEntry == null ? (lemErrorText ?? "") : (logbookEntry.ET ?? "");
        }

        /// <summary>
        /// Records the alarm under the key &lt;IID&gt;_0x&lt;ref&gt;_&lt;EID&gt;, where ref is the
        /// entry ETRID or, when that is 0, the component TRID, written as four-digit lower-case
        /// hex. For example, IID 7, ETRID 26 and EID "0x000C" give "7_0x001a_0x000C". The stored
        /// timestamp is the raw component time, without the local offset. Returns false without
        /// change when the key already exists.
        /// </summary>
        public bool AddToAlarmsIdList(string lemAlarm, LEM.Contracts.ILEMComponentEntry lemComponentEntry, LEM.Contracts.ILEMComponent lemComponent)
        {
            var etrid = "";
            if (lemComponentEntry.ETRID != 0)
            {
                etrid = lemComponentEntry.ETRID.ToString("x4");
            }
            else
            {
                etrid = Convert.ToUInt32(lemComponent.TRID).ToString("x4");
            }


            if (!FAST.UI.Runtime.LEMService.AlarmsIdList.ContainsKey(lemComponent.IID + "_0x" + etrid + "_" + lemComponentEntry.EID))
            {
                FAST.UI.Runtime.LEMService.AlarmsIdList.TryAdd(lemComponent.IID + "_0x" + etrid + "_" + lemComponentEntry.EID,
                    new AlarmItem
                    {
                        EventId = lemAlarm,
                        DateTimeStamp = LEMServiceCurrentAlarmsStaticFunctions.GetFullDateTime(lemComponent.ETSH, lemComponent.ETSL)
                    });

                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the JSON alarm list and its count to the two LEM variables and returns whether
        /// the write succeeded. It returns false when there is no variable manager or when the
        /// write throws.
        /// </summary>
        public async Task<bool> WriteLEMCurrentAlarmsVariableAsync(string jsonCurrentAlarms, int numberOfCurrentAlarms)
        {
            // Without a variable manager nothing is written; this is logged only at Debug level.
            if (this._variableConnectionManager == null)
            {
                this._logger.Log(
                    "WriteLEMCurrentAlarmsVariableAsync value failed: variableServer : null",
                    LogType.Debug);
                return false;
            }

            try
            {
                // Both values are sent in a single SetVariableValuesAsync call, so the count is
                // written together with the list it describes.
                var variableValues = new List<RemValueWithFullName>
                {
                    new RemValueWithFullName { VariableFullName = LEMCurrentAlarmsVariableName, ChangeSource = RemChangeSources.Unknown, Value = jsonCurrentAlarms},
                    new RemValueWithFullName { VariableFullName = LEMNumberOfCurrentAlarmsVariableName, ChangeSource = RemChangeSources.Unknown, Value = numberOfCurrentAlarms}
                };

                var result = await this._variableConnectionManager.SetVariableValuesAsync(variableValues).ConfigureAwait(false);

                this._logger.Log($"WriteLEMCurrentAlarmsVariableAsync SetVariableValuesAsync Result: {result.Succeeded}", LogType.Debug);

                // The overall Succeeded flag is returned.
                return result.Succeeded;
            }
            catch (Exception exception)
            {
                // Failures are logged at Warning level and reported as false instead of
                // propagating to the caller.
                _logger.Log("WriteLEMCurrentAlarmsVariableAsync Value: WriteAsync failed: " + exception.Message, LogType.Warning);
                return false;
            }
        }
    }
}
