/*
 * Mirrors LEM alarm entries into an alarm server and publishes LEM alarm data to two server
 * variables. For each entry of each LEMComponent, the code finds the LMH component whose
 * InstanceID equals the component's IID, turns its InstancePath into an alarm group and builds an
 * alarm key with LEMServiceCurrentAlarmsHelper. Active server alarms are matched against that key
 * as Group.Name#Assignment. Setting first clears server alarms absent from the LEM list, then acts
 * on each entry's event state. Every server call is wrapped so that an exception is logged and
 * counts as a failed result.
 */
using FAST.UI.Logging.Contracts;
using FAST.UI.LEM.Contracts.LEM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FAST.UI.LMH.Contracts.LMH;
using FAST.UI.Service.Provider.Contracts;
using RaldeRen.Communication.NetCommand;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.Xaml;

namespace FAST.UI.LEM
{
    /// <summary>
    /// Holds no mutable state beyond the injected services, so each public method reads the alarm
    /// server's active alarms fresh on every call instead of caching them between calls.
    /// </summary>
    public class LEMServiceCurrentAlarms : ILEMServiceCurrentAlarms
    {
        private readonly ILogger _logger;
        private readonly IVariableConnectionManager _variableConnectionManager;
        private readonly IAlarmServer _alarmServer;
        private readonly ILMHServiceProvider _lmhServiceProvider;
        private readonly ILEMServiceProvider _lemServiceProvider;
        private readonly List<LEMComponent> _currentAlarmsComponents = new List<LEMComponent>();

        /// <summary>
        /// Passed as the locale ID argument to every clear, acknowledge and set call so that all
        /// alarm operations use the same locale.
        /// </summary>
        private const int CurrentLcid = 1031;
        /// <summary>
        /// User and machine names are sent unchanged with every alarm server call made by this
        /// class.
        /// </summary>
        private const string CurrentUser = "system";
        private const string MachineName = "localhost";

        /// <summary>
        /// Receives the count argument of WriteLEMCurrentAlarmsVariableAsync, written in the same
        /// batch as the JSON variable below.
        /// </summary>
        public const string LEMNumberOfCurrentAlarmsVariableName = "__FAST.LEM.NumberOfCurrentAlarms";
        public const string LEMCurrentAlarmsVariableName = "__FAST.LEM.CurrentAlarms";

        /// <summary>
        /// Alarm class that SetLEMCurrentAlarmsAsync clears as a whole when it is given an empty
        /// LEM alarm sequence.
        /// </summary>
        public const string LEMAlarmClassName = "ERROR_LEM";

        public LEMServiceCurrentAlarms(
            ILogger logger,
            IVariableConnectionManager variableConnectionManager,
            IAlarmServer alarmServer,
            ILMHServiceProvider lmhServiceProvider,
            ILEMServiceProvider lemServiceProvider
        )
        {
            _logger = logger;
            _variableConnectionManager = variableConnectionManager;
            _alarmServer = alarmServer;
            _lmhServiceProvider = lmhServiceProvider;
            _lemServiceProvider = lemServiceProvider;
        }

        /// <summary>
        /// Clear all currently LEM Alarms in AlarmServer
        /// </summary>
        /// <param name="currentAlarms">New/Current LEM Alarm Component</param>
        /// <returns>Succeeded</returns>
        public async Task<bool> ClearLEMAllCurrentAlarmsAsync(IEnumerable<LEMComponent> currentAlarms)
        {
            //Get Current Active VW7 AlarmServer Alarms
            RemAlarm[] remCurrentAlarms = await _alarmServer.GetActiveAlarmsAsync();
            // Each clear attempt overwrites this flag, so the method returns the result of the
            // last clear call, or false when no entry matched an active server alarm.
            bool success = false;

            // With no active server alarms there is nothing to clear, so this counts as success
            // even though no call is made.
            if (remCurrentAlarms is null or { Length: 0 })
            {
                return true;
            }

            //Start check on current VW7 AlarmServer SetAlarms
            foreach (RemAlarm remCurrentAlarm in remCurrentAlarms)
            {
                // Logs each active alarm in the same Group.Name#Assignment form used for matching
                // below; for an alarm that is not a RemValueAlarm the assignment part is empty.
                _logger.Log("ClearLEMCurrentAlarmsAsync ActiveAlarm (vw7): " + remCurrentAlarm.GroupFullName + "." + remCurrentAlarm.GetName() + "#" + (remCurrentAlarm as RemValueAlarm)?.AssignmentName + " ");
            }

            //Clear Alarms
            foreach (LEMComponent lemComponent in currentAlarms)
            {
                foreach (var lemComponentEntry in lemComponent.E)
                {
                    // Starts as an empty string, so when no LMH function view or component list is
                    // available, the entry is skipped by the length check below.
                    string? alarmGroupName = "";

                    if (_lmhServiceProvider.LMHFunctionView?.Components != null)
                    {
                        // Takes the first LMH component with a matching instance ID; if there is
                        // none, a null InstancePath is handed to the helper.
                        LMHComponent? lmhComponent = _lmhServiceProvider.LMHFunctionView.Components.FirstOrDefault(y => y.InstanceID == lemComponent.IID);
                        alarmGroupName = LEMServiceCurrentAlarmsHelper.SetLEMAlarmGroups(lmhComponent?.InstancePath);
                    }

                    // Only an empty group name skips the entry; a null name does not satisfy this
                    // comparison and goes on to build an alarm string.
                    if (alarmGroupName?.Length == 0)
                    {
                        continue;
                    }

                    _logger.Log($"SetLEMCurrentAlarmsAsync lemComponentEntry.ETRID: {lemComponentEntry.ETRID} --- lemComponent.TRID: {lemComponent.TRID} --- alarmGroupName: {alarmGroupName} --- lemComponentEntry.EID: {lemComponentEntry.EID}");

                    //Set lemAlarm based on lemComponent and lemComponentEntry
                    string? lemAlarm = LEMServiceCurrentAlarmsHelper.SetLEMAlarmString(lemComponentEntry.ETRID, lemComponent.TRID, lemComponentEntry.EID, alarmGroupName);

                    //Check if Alarm exists in Current AlarmServer VW7 Alarms
                    Boolean alarmExists = remCurrentAlarms.Any(remAlarm => remAlarm.GroupFullName + "." + remAlarm.GetName() + "#" + (remAlarm as RemValueAlarm)?.AssignmentName == lemAlarm);

                    // Skips entries whose key is not among the active server alarms, and keeps
                    // remanent entries set even when they are active. For example, an active key
                    // Plant.E12#A with state AlarmRemanent is left alone.
                    if (!alarmExists || lemComponentEntry.ES == EventState.AlarmRemanent)
                    {
                        continue;
                    }

                    //If an Alarm in the Current AlarmServer VW7 Alarms matches, clear it in VW7
                    try
                    {
                        // The clear uses the local current time, not a time carried by the LEM
                        // entry.
                        success = await _alarmServer.ClearAlarmAsync(lemAlarm, DateTime.Now, CurrentLcid, CurrentUser, MachineName);
                    }
                    catch (Exception e)
                    {
                        _logger.Log("EventStateEnum.ClearAlarm error ClearLEMAllCurrentAlarmsAsync " + e.Message + " " + e.StackTrace, LogType.Error);
                        success = false;
                    }

                    // The message text reflects the outcome, but both the success and the failure
                    // text are written with the Error log type.
                    _logger.Log(success
                        ? $"LEM AlarmServer ClearAlarm ClearLEMAllCurrentAlarmsAsync Success : {lemAlarm} - EventState : {lemComponentEntry.ES}"
                        : $"LEM AlarmServer ClearAlarm ClearLEMAllCurrentAlarmsAsync Error : {lemAlarm} - EventState : {lemComponentEntry.ES}", LogType.Error);
                }
            }

            return success;
        }

        /// <summary>
        /// Sets all LEM Current Alarms in AlarmServer
        /// </summary>
        /// <param name="currentAlarms">New/Current LEM Alarm Component</param>
        /// <returns>Succeeded if AlarmServer had changes</returns>
        public async Task<bool> SetLEMCurrentAlarmsAsync(IEnumerable<LEMComponent> currentAlarms)
        {
            _logger.Log("SetLEMCurrentAlarms before");

            Boolean success = false;
            DateTime timestamp = DateTime.Now;

            // A null reply becomes an empty array, so the loops and the Length check below need no
            // null handling.
            RemAlarm[] remCurrentAlarms = await _alarmServer.GetActiveAlarmsAsync() ?? Array.Empty<RemAlarm>();

            //Start check on current VW7 AlarmServer SetAlarms
            foreach (RemAlarm remCurrentAlarm in remCurrentAlarms)
            {
                // The helper runs once for each active server alarm, and each run may walk the
                // whole currentAlarms sequence, so a lazy sequence is evaluated again every time.
                Boolean existsLEMAlarm = LEMServiceCurrentAlarmsHelper.ExistsVW7AlarmsInLEMAlarms(currentAlarms, remCurrentAlarm);

                if (!existsLEMAlarm)
                {
                    //Clear no longer existing VW7 Alarm
                    string? remCurrentAlarmString = (remCurrentAlarm as RemValueAlarm)?.GroupFullName + "." + (remCurrentAlarm as RemValueAlarm)?.GetName() + "#" + (remCurrentAlarm as RemValueAlarm)?.AssignmentName;

                    try
                    {
                        // ConfigureAwait(false) lets the rest of the method continue without
                        // returning to the captured context.
                        success = await _alarmServer.ClearAlarmAsync(remCurrentAlarmString, DateTime.Now, CurrentLcid, CurrentUser, MachineName).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        _logger.Log("SetLEMCurrentAlarmsAsync ClearAlarmAsync ERROR: " + e.Message + " " + e.StackTrace, LogType.Error);
                        success = false;
                    }

                    _logger.Log(success
                        ? "SetLEMCurrentAlarmsAsync ClearAlarmAsync Success : " + remCurrentAlarmString
                        : "SetLEMCurrentAlarmsAsync ClearAlarmAsync Error : " + remCurrentAlarmString, LogType.Error);
                }
            }

            #region VW7 AlarmServer SetLEMAlarms

            //Add/update VW7Alarm-server based on current LEM Alarms
            foreach (LEMComponent lemComponent in currentAlarms)
            {
                foreach (var lemComponentEntry in lemComponent.E)
                {
                    String? alarmGroupName = "";

                    if (_lmhServiceProvider.LMHFunctionView?.Components != null)
                    {
                        // Array.Find returns the first matching component, or null when none
                        // matches, just as FirstOrDefault does in the clear method.
                        LMHComponent? lmhComponent = Array.Find(_lmhServiceProvider.LMHFunctionView.Components, y => y.InstanceID == lemComponent.IID);
                        alarmGroupName = LEMServiceCurrentAlarmsHelper.SetLEMAlarmGroups(lmhComponent?.InstancePath);
                    }

                    if (alarmGroupName?.Length == 0)
                    {
                        continue;
                    }

                    _logger.Log($"SetLEMCurrentAlarmsAsync lemComponentEntry.ETRID: {lemComponentEntry.ETRID} --- lemComponent.TRID: {lemComponent.TRID} --- alarmGroupName: {alarmGroupName} --- lemComponentEntry.EID: {lemComponentEntry.EID}");

                    //Set lemAlarm based on lemComponent and lemComponentEntry
                    String? lemAlarm = LEMServiceCurrentAlarmsHelper.SetLEMAlarmString(lemComponentEntry.ETRID, lemComponent.TRID, lemComponentEntry.EID, alarmGroupName);

                    //Check if it is current in LEM AlarmServer
                    Boolean lemErrorExists = LEMServiceCurrentAlarmsHelper.LEMErrorExists(_lemServiceProvider, lemComponentEntry, lemComponent);

                    if (lemErrorExists)
                    {
                        // AlarmSet leads to a clear call and AlarmRemanent to a set call.
                        // AlarmReset leads to an acknowledge call when the key is active on the
                        // server, and to a set call otherwise.
                        switch (lemComponentEntry.ES)
                        {
                            case EventState.AlarmSet:
                            {
                                try
                                {
                                    success = await _alarmServer.ClearAlarmAsync(lemAlarm, DateTime.Now, CurrentLcid, CurrentUser, MachineName).ConfigureAwait(false);
                                }
                                catch (Exception e)
                                {
                                    _logger.Log("EventStateEnum.ResetAlarm error ClearAlarmAsync " + e.Message + " " + e.StackTrace, LogType.Error);
                                    success = false;
                                }

                                _logger.Log(success
                                    ? $"LEM AlarmServer ResetAlarm ClearAlarmAsync Success : {lemAlarm} - EventState : {lemComponentEntry.ES}"
                                    : $"LEM AlarmServer ResetAlarm ClearAlarmAsync Error : {lemAlarm} - EventState : {lemComponentEntry.ES}", LogType.Error);

                                break;
                            }

                            case EventState.AlarmReset:
                            {
                                // With no active server alarms the key cannot be active, so the
                                // set path in the else branch runs directly.
                                if (remCurrentAlarms.Length != 0)
                                {
                                    // Uses the same key format as the clear method, so a key such
                                    // as Plant.Line1.E12#A matches only an active value alarm with
                                    // exactly that group, name and assignment.
                                    Boolean remAlarmExists = remCurrentAlarms.Any(
                                        remAlarm => remAlarm.GroupFullName + "." + remAlarm.GetName() + "#" + (remAlarm as RemValueAlarm)?.AssignmentName == lemAlarm
                                    );

                                    if (remAlarmExists)
                                    {
                                        try
                                        {
                                            // The empty string is passed as the argument between
                                            // the locale ID and the user name.
                                            success = await _alarmServer.AcknowledgeAlarmAsync(lemAlarm, DateTime.Now, CurrentLcid, "", CurrentUser, MachineName);
                                        }
                                        catch (Exception e)
                                        {
                                            _logger.Log("EventStateEnum.ClearAlarm error AcknowledgeAlarmAsync " + e.Message + " " + e.StackTrace, LogType.Error);
                                            success = false;
                                        }

                                        _logger.Log(success
                                            ? $"LEM AlarmServer ClearAlarm AcknowledgeAlarmAsync Success : {lemAlarm} - EventState : {lemComponentEntry.ES}"
                                            : $"LEM AlarmServer ClearAlarm AcknowledgeAlarmAsync Error : {lemAlarm} - EventState : {lemComponentEntry.ES}", LogType.Error);
                                    }
                                    else
                                    {
                                        try
                                        {
                                            //Workaround to set archive property
                                            Task<Boolean>? setAlarmAsyncResult =
                                                _alarmServer.SetAlarmAsync(
                                                    lemAlarm,
                                                    DateTime.Now.Subtract(new TimeSpan(0, 0, 0, 0, 100)),
                                                    CurrentUser,
                                                    MachineName,
                                                    CurrentLcid
                                                );

                                            // The task is not awaited here; its result is read
                                            // through GetResultValue, once for this log line and
                                            // once for the parse below.
                                            _logger.Log($"SetAlarmAsync {lemAlarm} GetResultValue : {setAlarmAsyncResult.GetResultValue()}");

                                            // TryParse writes false into success when the result
                                            // text is not a boolean, so an unreadable result
                                            // counts as a failure.
                                            Boolean.TryParse((setAlarmAsyncResult.GetResultValue()).ToString(), out success);
                                            // Drops the local reference to the task; nothing after
                                            // this line in the block uses it.
                                            setAlarmAsyncResult = null;
                                        }
                                        catch (Exception e)
                                        {
                                            _logger.Log("EventStateEnum.ClearAlarm error SetAlarmAsync " + e.Message + " " + e.StackTrace, LogType.Error);
                                            success = false;
                                        }

                                        _logger.Log(success
                                            ? $"LEM AlarmServer ClearAlarm SetAlarmAsync + AcknowledgeAlarmAsync Success : {lemAlarm} - EventState : {lemComponentEntry.ES}"
                                            : $"LEM AlarmServer ClearAlarm SetAlarmAsync + AcknowledgeAlarmAsync Error : {lemAlarm} - EventState : {lemComponentEntry.ES}",
                                            LogType.Error);
                                    }
                                }
                                else
                                {
                                    // Same set path as in the inner else branch, used when the
                                    // server reported no active alarms at all.
                                    try
                                    {
                                        //Workaround to set archive property
                                        Task<Boolean>? setAlarmAsyncResult =
                                            _alarmServer.SetAlarmAsync(
                                                lemAlarm,
                                                DateTime.Now.Subtract(new TimeSpan(0, 0, 0, 0, 100)),
                                                CurrentUser,
                                                MachineName,
                                                CurrentLcid
                                            );

                                        _logger.Log($"SetAlarmAsync {lemAlarm} GetResultValue : {setAlarmAsyncResult.GetResultValue()}");

                                        Boolean.TryParse((setAlarmAsyncResult.GetResultValue()).ToString(), out success);
                                        setAlarmAsyncResult = null;
                                    }
                                    catch (Exception e)
                                    {
                                        _logger.Log("EventStateEnum.ClearAlarm error SetAlarmAsync " + e.Message + " " + e.StackTrace, LogType.Error);
                                        success = false;
                                    }

                                    _logger.Log(success
                                        ? $"LEM AlarmServer ClearAlarm SetAlarmAsync + AcknowledgeAlarmAsync Success : {lemAlarm} - EventState : {lemComponentEntry.ES}"
                                        : $"LEM AlarmServer ClearAlarm SetAlarmAsync + AcknowledgeAlarmAsync Error : {lemAlarm} - EventState : {lemComponentEntry.ES}",
                                        LogType.Error);
                                }

                                break;
                            }

                            case EventState.AlarmRemanent:
                            {
                                try
                                {
                                    // Unlike the reset path, the remanent set is awaited and uses
                                    // the current time with no 100 ms offset.
                                    success = await _alarmServer.SetAlarmAsync(lemAlarm, DateTime.Now, CurrentUser, MachineName, CurrentLcid).ConfigureAwait(false);
                                }
                                catch (Exception e)
                                {
                                    _logger.Log("EventStateEnum.SetAlarm error SetAlarmAsync " + e.Message + " " + e.StackTrace, LogType.Error);
                                    success = false;
                                }

                                _logger.Log(success
                                    ? $"LEM AlarmServer SetAlarm SetAlarmAsync Success : {lemAlarm} - EventState : {lemComponentEntry.ES}"
                                    : $"LEM AlarmServer SetAlarm SetAlarmAsync Error : {lemAlarm} - EventState : {lemComponentEntry.ES}", LogType.Error);

                                break;
                            }

                            // Uninitialized and unknown states make no server call and leave
                            // success unchanged.
                            case EventState.NotInitialized:
                            default:
                            {
                                break;
                            }
                        }
                    }
                }
            }

            #endregion

            //Clear Alarm-Class if LEM has no ErrorMessages
            if (!currentAlarms.Any())
            {
                success = await _alarmServer.ClearAlarmClassAsync(LEMAlarmClassName, DateTime.Now, CurrentLcid, CurrentUser, MachineName).ConfigureAwait(false);
            }

            _logger.Log("SetLEMCurrentAlarms after");

            return success;
        }

        /// <summary>
        /// Writes the collected Current LEM Alarms as Json and the number of current LEM Alarms to the corresponding VW7 Variable
        /// </summary>
        /// <param name="jsonCurrentAlarms">Collected Current LEM Alarms as Json</param>
        /// <param name="numberOfCurrentAlarms">Number of current LEM Alarms</param>
        /// <returns>Success</returns>
        public async Task<bool> WriteLEMCurrentAlarmsVariableAsync(string jsonCurrentAlarms, int numberOfCurrentAlarms)
        {
            // Without a connection manager nothing is written and the method returns false.
            if (_variableConnectionManager == null)
            {
                _logger.Log("WriteLEMLogbookVariablesAsync value failed: variableServer : null");
                return false;
            }

            try
            {
                // Both values go into a single list, so the JSON text and the count are sent
                // together in one SetVariableValuesAsync call.
                List<RemValueWithFullName>? variableValues = new()
                {
                    new RemValueWithFullName
                    {
                        // Both values are marked as a user change, and the JSON string is written
                        // unchanged.
                        VariableFullName = LEMCurrentAlarmsVariableName, ChangeSource = RemChangeSources.UserChange, Value = jsonCurrentAlarms
                    },
                    new RemValueWithFullName
                    {
                        VariableFullName = LEMNumberOfCurrentAlarmsVariableName, ChangeSource = RemChangeSources.UserChange, Value = numberOfCurrentAlarms
                    }
                };

                RemWriteVariableValuesResult result = await _variableConnectionManager.SetVariableValuesAsync(variableValues).ConfigureAwait(false);

                _logger.Log($"WriteLEMCurrentAlarmsVariableAsync SetVariableValuesAsync Result: {result.Succeeded}");

                // Success depends only on the Succeeded flag of the batch write, so a partial
                // write cannot be told apart from a failed one.
                return result.Succeeded;
            }
            catch (Exception e)
            {
                // Any exception from the write is logged as Fatal with its message only, without
                // the stack trace, and turns into a false result.
                _logger.Log("WriteLEMCurrentAlarmsVariableAsync Value: WriteAsync failed: " + e.Message, LogType.Fatal);
                return false;
            }
        }
    }
}
