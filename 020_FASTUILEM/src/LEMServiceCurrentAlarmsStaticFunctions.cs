/*
 * Static helpers that tie LEM component entries, identified by a text reference id (the entry's
 * ETRID, or the component's TRID when ETRID is 0) and a hex event id (EID), to alarm-server
 * alarms, error texts and alarm group names. SetLEMAlarmString builds alarm names of the form
 * "Err_{ref}_{event}_{instance}", and ExistsVW7AlarmInLEMAlarms looks for the same pattern in
 * active alarms. GetCurrentLEMAlarms trims a received LEM snapshot to its live entries.
 * LEMErrorExists and GetLEMErrorText look entries up under keys "Err_{ref}.{event}".
 * LEMService.IsWebDiagnosis is static shared state that changes text lookup, group names and
 * timestamps, and ClearAllLEMCurrentAlarmsAsync also empties LEMService's alarm id lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FAST.UI.LEM.Contracts;
using static FAST.UI.LEM.Contracts.LEM;
using FAST.UI.Logbook.Contracts;
using FAST.UI.Runtime;
using FAST.UI.Service.Provider.Contracts;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.Runtime;
using FAST.UI.Logbook;

namespace FAST.UI.LEM
{
    public class LEMServiceCurrentAlarmsStaticFunctions
    {
        /// <summary>
        /// Group prefix put in front of every name built by SetLEMAlarmString, before the "#" that
        /// separates group and alarm.
        /// </summary>
        private const string LEMAlarmGroupPrefix = "LMH_AlarmGroup.";

        /// <summary>
        /// Returns true when an active alarm matches an entry in currentAlarms. Only alarms whose
        /// runtime type is exactly RemValueAlarm or RemActiveCustomAlarm, and whose class contains
        /// "LEM", are checked; subclasses and every other type give false.
        /// </summary>
        public static bool ExistsVW7AlarmInLEMAlarms(IEnumerable<LEMComponent>? currentAlarms,
            RemAlarmStateInfo remAlarm)
        {
            bool existsVW7AlarmInLEMAlarms = false;

            if (remAlarm.GetType() == typeof(RemValueAlarm))
                if (((RemNewAlarm) (remAlarm as RemValueAlarm)).Class.Contains("LEM"))
                {
                    // Value alarms are matched on AssignmentName with the instance id left out.
                    // Example: ETRID 12 and EID "0x1A" give "Err_12_26_", so "..._Err_12_26_3"
                    // matches.
                    var allLEMComponentEntries = currentAlarms.SelectMany(lemComponent =>
                        lemComponent.E.Where(lemComponentEntry =>
                            lemComponentEntry.ETRID == 0
                                ? ((remAlarm as RemValueAlarm).AssignmentName + "_").Contains($"Err_{lemComponent.TRID}_{Convert.ToInt32(lemComponentEntry.EID, 16)}_")
                                : ((remAlarm as RemValueAlarm).AssignmentName + "_").Contains($"Err_{lemComponentEntry.ETRID}_{Convert.ToInt32(lemComponentEntry.EID, 16)}_")));
                    // The event id must end the name or be followed by "_" (the instance id), so
                    // "Err_12_2" does not match a name holding "Err_12_26".
                    existsVW7AlarmInLEMAlarms = allLEMComponentEntries.Any();
                }
                else
                    existsVW7AlarmInLEMAlarms = false;
            else if (remAlarm.GetType() == typeof(RemActiveCustomAlarm))
                if (((RemCustomAlarm) (remAlarm as RemActiveCustomAlarm)).AlarmDefinition.Class.Contains("LEM"))
                {
                    // ReSharper disable once PossibleNullReferenceException
                    var allLEMComponentEntries =
                        currentAlarms.SelectMany(lemComponent =>
                            lemComponent.E.Where(lemComponentEntry =>
                                lemComponentEntry.ETRID == 0
                                    ? (remAlarm as RemActiveCustomAlarm).AlarmDefinition.Name.Contains(
                                        $"Err_{lemComponent.TRID}_{Convert.ToInt32(lemComponentEntry.EID, 16)}_{lemComponent.IID}")
                                    : (remAlarm as RemActiveCustomAlarm).AlarmDefinition.Name.Contains(
                                        $"Err_{lemComponentEntry.ETRID}_{Convert.ToInt32(lemComponentEntry.EID, 16)}_{lemComponent.IID}")));
                    // Custom alarms are matched on the definition name, including the component's
                    // IID, using the entry's ETRID or, when that is 0, the component's TRID.
                    existsVW7AlarmInLEMAlarms = allLEMComponentEntries.Any();
                    if (existsVW7AlarmInLEMAlarms)
                    {
                        return existsVW7AlarmInLEMAlarms;
                    }

                    // ReSharper disable once PossibleNullReferenceException
                    allLEMComponentEntries =
                        currentAlarms.SelectMany(lemComponent =>
                            lemComponent.E.Where(lemComponentEntry =>
                                lemComponentEntry.ETRID == 0
                                    ? (remAlarm as RemActiveCustomAlarm).AlarmDefinition.Name.Contains(
                                        $"Err_{lemComponent.ETRID}_{Convert.ToInt32(lemComponentEntry.EID, 16)}_{lemComponent.IID}")
                                    : (remAlarm as RemActiveCustomAlarm).AlarmDefinition.Name.Contains(
                                        $"Err_{lemComponentEntry.ETRID}_{Convert.ToInt32(lemComponentEntry.EID, 16)}_{lemComponent.IID}")));
                    existsVW7AlarmInLEMAlarms = allLEMComponentEntries.Any();
                    if (existsVW7AlarmInLEMAlarms)
                    {
                        return existsVW7AlarmInLEMAlarms;
                    }
                }
                else existsVW7AlarmInLEMAlarms = false;

            return existsVW7AlarmInLEMAlarms;
        }

        /// <summary>
        /// Returns true when the provider's ErrorDictionary has a key "Err_{ref}.{event}", where
        /// ref is the entry's ETRID or, when that is 0, the component's TRID, and event is EID read
        /// as hex. Example: TRID 7, ETRID 0, EID "0x05" gives "Err_7.5". A null provider or
        /// dictionary gives false.
        /// </summary>
        public static bool LEMErrorExists(ILEMServiceProvider lemServiceProvider,
            ILEMComponentEntry lemComponentEntry, ILEMComponent lemComponent)
        {
            bool existsItem = false;

            if (lemServiceProvider == null)
                return existsItem;

            if (lemServiceProvider.ErrorDictionary == null)
                return existsItem;

            if (lemComponentEntry?.ETRID != 0)
                existsItem = lemServiceProvider.ErrorDictionary.Any(x =>
                    x.Key == "Err_" + lemComponentEntry?.ETRID + "." + Convert.ToInt32(lemComponentEntry?.EID, 16));
            else
                existsItem = lemServiceProvider.ErrorDictionary.Any(x =>
                    x.Key == "Err_" + lemComponent?.TRID + "." + Convert.ToInt32(lemComponentEntry?.EID, 16));


            return existsItem;
        }

        /// <summary>
        /// Resolves display text for one entry. The dictionary text, found under the same key as in
        /// LEMErrorExists, is the fallback. Logbook text takes its place when it is found and not
        /// empty.
        /// </summary>
        public static async Task<string> GetLEMErrorText(ILEMServiceProvider lemServiceProvider,
            ILEMComponentEntry lemComponentEntry, ILEMComponent lemComponent, ILogbookService logbookService,
            IVariableConnectionManager variableConnectionManager, string localizedLEMErrorText)
        {
            string LEMErrorText = null;

            if (lemServiceProvider == null)
                return LEMErrorText;

            if (lemServiceProvider.ErrorDictionary == null)
                return LEMErrorText;

            if (lemComponentEntry.ETRID != 0)
                LEMErrorText = lemServiceProvider.ErrorDictionary.FirstOrDefault(x =>
                    x.Key == "Err_" + lemComponentEntry?.ETRID + "." + Convert.ToInt32(lemComponentEntry?.EID, 16)).Value;
            else
                LEMErrorText = lemServiceProvider.ErrorDictionary.FirstOrDefault(x =>
                        x.Key == "Err_" + lemComponent?.TRID + "." + Convert.ToInt32(lemComponentEntry?.EID, 16))
                    .Value;

            // In web diagnosis the logbook entry's ET text is used as it is. Otherwise the
            // language id is read, and the localized text passed in is filled with the logbook
            // entry's parameters.
            if (FAST.UI.Runtime.LEMService.IsWebDiagnosis)
            {
                // Logbook event id is "0x" plus ETRID in lowercase hex plus EID without its first
                // two characters. Example: ETRID 12 and EID "0x001A" give "0xc001a", compared with
                // the lowercased E of each logbook entry.
                var eventId = $"0x{lemComponentEntry?.ETRID.ToString("x").ToLower()}" +
                              lemComponentEntry?.EID.Remove(0, 2).ToLower();

                var lemErrorText = string.Empty;
                if (logbookService.Logbook.Any(x => x.E.ToLower() == eventId))
                    lemErrorText = logbookService.Logbook
                        .FirstOrDefault(x => x.E.ToLower() == eventId).ET;

                if (!string.IsNullOrEmpty(lemErrorText))
                    return lemErrorText;
            }
            else
            {
                var valueResult =
                    await variableConnectionManager.GetValueAsync("Internal.__CURRENT_LANGUAGE.LCID")
                        .ConfigureAwait(false);
                // Only an int result of 1033 or 0 leads to logbook lookup. Any other value, or a
                // non-int, returns the dictionary text.
                if (valueResult is int)
                    if ((int) valueResult == 1033 || (int) valueResult == 0)
                    {
                        var eventId = $"0x{lemComponentEntry?.ETRID.ToString("x").ToLower()}" +
                                      lemComponentEntry?.EID.Remove(0, 2).ToLower();

                        var localizedText = string.Empty;
                        if (logbookService?.Logbook?.Any(x => x.E.ToLower() == eventId) == true)
                        {
                            var logbookItem = logbookService?.Logbook?.FirstOrDefault(x => x.E.ToLower() == eventId);
                            if (logbookItem != null)
                                localizedText = logbookService?.LXDService?.ReplaceParameters(localizedLEMErrorText,
                                    logbookItem.P, logbookItem.TLID);
                        }


                        if (!string.IsNullOrEmpty(localizedText))
                            return localizedText;
                    }
            }


            // May be null when no key matched, because FirstOrDefault on a dictionary yields a
            // default pair whose Value is null.
            return LEMErrorText;
        }


        /// <summary>
        /// Keeps components that have at least one live entry, meaning EID is not "0", ETRID is not
        /// 0 and ES is not 0. Each kept component's E list is replaced with only its live entries,
        /// so the passed-in objects are changed.
        /// </summary>
        public static List<LEMComponent>? GetCurrentLEMAlarms(ILEM? lemCurrentAlarms, ref int numberOfCurrentAlarms)
        {
            List<LEMComponent>? tmpCurrentLEMAlarms = new List<LEMComponent>();

            // Filter out all null fields with empty IoHandler elements.
            var tmpNotNullAlarms = lemCurrentAlarms?.Component.Where(comp => comp.E.Any(elem =>
                elem?.EID != "0" &&
                elem?.ETRID != 0 &&
                elem?.ES != 0));

            // The count is reset here, so the value passed in by ref is ignored. It ends as the
            // total number of live entries over all kept components.
            numberOfCurrentAlarms = 0;
            // No alarms received yet (lemCurrentAlarms null) gives an empty list.
            foreach (var comp in tmpNotNullAlarms ?? Enumerable.Empty<LEMComponent>())
            {
                var entryAlarms = comp?.E.Where(elem =>
                    elem?.EID != "0" &&
                    elem?.ETRID != 0 &&
                    elem?.ES != 0);
                var lemComponent = comp;

                // Example: a component with three entries, one with EID "0", keeps two entries and
                // adds 2 to the count.
                var lemComponentEntries = entryAlarms as LEMComponentEntry[] ?? entryAlarms.ToArray();
                numberOfCurrentAlarms = numberOfCurrentAlarms + lemComponentEntries.Length;
                lemComponent.E = lemComponentEntries.ToList();
                tmpCurrentLEMAlarms.Add(lemComponent);
            }

            return tmpCurrentLEMAlarms;
        }

        /// <summary>
        /// Builds an alarm group path from a dotted instance path. Example, outside web diagnosis:
        /// "IoConfig_Globals.Station1.ModuleHandlerBase.Axis" with name "Axis 1" becomes [Station1,
        /// Axis], then [Station1, Axis1], and returns "Station1.Axis1.Axis 1". In web diagnosis it
        /// returns "Station1.Axis1".
        /// </summary>
        public static string SetLEMAlarmGroups(string instancePath, string instanceName, string device,
            string application)
        {
            if (instancePath == null || instanceName == null)
                return "";

            // Empty segments from leading, trailing or doubled dots are dropped before filtering.
            var splitInstancePath = instancePath.Split(new[] {'.'}, StringSplitOptions.RemoveEmptyEntries).ToList();

            // List.Remove drops only the first occurrence of each of these three segment names.
            if (splitInstancePath?.Contains("IoConfig_Globals") == true)
            {
                splitInstancePath.Remove("IoConfig_Globals");
            }

            if (splitInstancePath?.Contains("ModuleHandlerBase") == true)
            {
                splitInstancePath.Remove("ModuleHandlerBase");
            }

            if (splitInstancePath?.Contains("DeviceModuleHandler") == true)
            {
                splitInstancePath.Remove("DeviceModuleHandler");
            }

            if (!string.IsNullOrEmpty(instanceName))
            {
                // When the name is not already a segment, it replaces the last segment, with all
                // whitespace removed, since Split with a null separator splits on whitespace.
                if (splitInstancePath?.Any(x => x == instanceName) == false)
                {
                    
                    if (splitInstancePath?.Count > 0)
                    {
                        splitInstancePath?.RemoveAt(splitInstancePath.Count - 1);
                    }

                    var splittedInstanceName =
                        string.Join("", instanceName.Split((string[]) null, StringSplitOptions.RemoveEmptyEntries));
                    splitInstancePath.Add(splittedInstanceName);
                }
            }

            if (LEMService.IsWebDiagnosis)
            {
                return splitInstancePath?.Count > 0 ? string.Join(".", splitInstancePath.ToArray()) : string.Empty;
            }

            // A single remaining segment is prefixed with the device name. Two or more keep only
            // the first two segments and append the unmodified instance name. None gives an empty
            // string.
            if (splitInstancePath?.Count == 1)
            {
                return device + "." + splitInstancePath?[0];
            }
            
            return splitInstancePath?.Count > 1 ? splitInstancePath[0] + "." + splitInstancePath[1] + "." + instanceName : string.Empty;
        }

        

        /// <summary>
        /// The event's own text reference wins when it is non-zero. Otherwise the component's
        /// textRefId string is used.
        /// </summary>
        public static string GetLEMTextRefId(ushort eventTextRefId, string textRefId)
        {
            if (eventTextRefId != 0)
            {
                return eventTextRefId.ToString();
            }
            else
            {
                return textRefId;
            }
        }
        /// <summary>
        /// Example: eventTextRefId 12, eventId "0x1A", instandId "3" give
        /// "LMH_AlarmGroup.Err_12#Err_12_26_3". A zero eventTextRefId puts textRefId in both
        /// places. eventId must be a valid hex string, or Convert.ToInt32 throws.
        /// </summary>
        public static string SetLEMAlarmString(ushort eventTextRefId, string textRefId, string eventId, string alarmGroupName, string instandId)
        {
            if (eventTextRefId != 0)
            {
                if (LEMService.IsWebDiagnosis)
                {
                    return
                        $"{LEMAlarmGroupPrefix}Err_{eventTextRefId}#Err_{eventTextRefId}_{Convert.ToInt32(eventId, 16)}_{instandId}";
                }
                else
                {
                    return
                        $"{LEMAlarmGroupPrefix}Err_{eventTextRefId}#Err_{eventTextRefId}_{Convert.ToInt32(eventId, 16)}_{instandId}";
                }

            }
            else
            {
                if (LEMService.IsWebDiagnosis)
                {
                    return $"{LEMAlarmGroupPrefix}Err_{textRefId}#Err_{textRefId}_{Convert.ToInt32(eventId, 16)}_{instandId}";
                }
                else
                {
                    return
                        $"{LEMAlarmGroupPrefix}Err_{textRefId}#Err_{textRefId}_{Convert.ToInt32(eventId, 16)}_{instandId}";
                }
            }
        }

        /// <summary>
        /// Packs the text reference into the high 16 bits and the error id into the low bits.
        /// Example: "3" and "5" give 3 &lt;&lt; 16 | 5 = 196613. An unparsable or out-of-range
        /// string counts as 0, because TryParse sets its out value to 0 when it fails.
        /// </summary>
        public static int GetEventId(string textRefId, string errorId)
        {
            var tmpTextRefId = (short) 0;
            short.TryParse(textRefId, out tmpTextRefId);
            var tmpErrorId = (short) 0;
            short.TryParse(errorId, out tmpErrorId);

            var tmpEventId = (int) tmpTextRefId;
            tmpEventId <<= 16;
            tmpEventId |= tmpErrorId;
            return tmpEventId;
        }

        /// <summary>
        /// dateTimeHigh counts seconds from 1970-01-01, and dateTimeLow divided by 1,000,000 with
        /// integer division counts milliseconds. Example: 60 and 2,500,000,000 give 00:01:02.5 on
        /// 1970-01-01. The result's DateTimeKind is Unspecified.
        /// </summary>
        public static DateTime GetFullDateTime(UInt32 dateTimeHigh, UInt32 dateTimeLow)
        {
            var betweenTime = new DateTime(1970, 1, 1, 0, 0, 0, 0) + TimeSpan.FromSeconds(dateTimeHigh);
            betweenTime = betweenTime.AddMilliseconds(dateTimeLow / 1000000);

            return betweenTime;
        }

        /// <summary>
        /// Acknowledges, then clears, alarms in the LEM classes. Returns true and empties
        /// LEMService's id lists once no active LEM custom alarm remains, and returns false
        /// otherwise.
        /// </summary>
        public static async Task<bool> ClearAllLEMCurrentAlarmsAsync(IAlarmServer alarmServer,
            LEMUserInfo lemUserInfo)
        {
            var remCurrentAlarms = await alarmServer.GetActiveAlarmsAsync();
            if (remCurrentAlarms.Length == 0)
                return true;

            var DesiredClasses = new[]
                {"WARNING_LEM", "FAULT_LEM", "ERROR_LEM", "WARNING_LOCK_LEM", "TROUBLE_LEM"};
            var remClauses = ClauseBuilder.BuildClauses(DesiredClasses);
            // Active alarms are read again before each step because the step before may have
            // changed them.
            remCurrentAlarms = await alarmServer.GetActiveAlarmsAsync();
            if (remCurrentAlarms.Length != 0)
            {
                // Web diagnosis passes the raw UTC time, and other modes pass it through
                // ToValidTimestamp.
                if (LEMService.IsWebDiagnosis)
                {
                      var successAcknowlededAlarms = await alarmServer.AcknowledgeAlarmsAsync(lemUserInfo,
                        FastDateTime.UtcNow,
                        remClauses).ConfigureAwait(false);
                }
                else
                {
                      var successAcknowlededAlarms = await alarmServer.AcknowledgeAlarmsAsync(lemUserInfo,
                        FastDateTime.UtcNow.ToValidTimestamp(),
                        remClauses).ConfigureAwait(false);

                }

            }

            // The clear step also covers INFO_LEM, which the acknowledge step leaves out.
            DesiredClasses = new[]
                {"WARNING_LEM", "FAULT_LEM", "ERROR_LEM", "WARNING_LOCK_LEM", "WARNING_LEM", "INFO_LEM", "TROUBLE_LEM"};
            remClauses = ClauseBuilder.BuildClauses(DesiredClasses);
            remCurrentAlarms = await alarmServer.GetActiveAlarmsAsync();
            if (remCurrentAlarms.Length != 0)
            {
                if (LEMService.IsWebDiagnosis)
                { 
                    var successClearedAlarms = await alarmServer.ClearAlarmsAsync(lemUserInfo,
                        FastDateTime.UtcNow,
                        remClauses);
                }
                else
                {
                     var successClearedAlarms = await alarmServer.ClearAlarmsAsync(lemUserInfo,
                        FastDateTime.UtcNow.ToValidTimestamp(),
                        remClauses);
                }
            }


            remCurrentAlarms = await alarmServer.GetActiveAlarmsAsync();
            // The final check looks only at alarms of exact type RemActiveCustomAlarm. A remaining
            // LEM value alarm does not make the result false.
            var remActiveCustomAlarms =
                remCurrentAlarms.Where(x => x.GetType().Equals(typeof(RemActiveCustomAlarm)));
            // ReSharper disable once PossibleNullReferenceException
            var existsLemAlarms =
                remActiveCustomAlarms.Any(x => (x as RemCustomAlarm).AlarmDefinition.Class.Contains("LEM"));
            if (remCurrentAlarms.Length == 0 || existsLemAlarms == false)
            {
                LEMService.AlarmsIdList.Clear();
                LEMService.DynAlarmsIdList.Clear();
                return true;
            }

            return false;
        }
    }
}
