/*
 * Turns active LEM component entries into alarm keys and alarm-group paths, and matches them
 * against remote alarms and the provider's error dictionary. GetCurrentLEMAlarms trims a snapshot
 * down to active entries, while SetLEMAlarmGroups and SetLEMAlarmString build the group path and
 * alarm string. Every key converts the hex event id to decimal with Convert.ToInt32(..., 16), so a
 * non-hex id throws FormatException.
 */
using FAST.UI.LEM.Contracts;
using FAST.UI.LEM.Contracts.LEM;
using FAST.UI.Service.Provider.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.RemoteService;

namespace FAST.UI.LEM
{
    public class LEMServiceCurrentAlarmsHelper
    {
        /// <summary>
        /// Root of every string SetLEMAlarmString builds; its trailing dot separates it from the
        /// group name.
        /// </summary>
        private const string LEMAlarmGroupPrefix = @"LMH_AlarmGroup.";
        /// <summary>
        /// True when any entry of any component yields the alarm's assignment name as
        /// Err_{ETRID}_{EID in decimal}; e.g. ETRID 12 with EID "1A" gives Err_12_26. A null
        /// remAlarm matches nothing.
        /// </summary>
        public static bool ExistsVW7AlarmsInLEMAlarms(IEnumerable<LEMComponent> currentAlarms, RemAlarm remAlarm)
        {
            return currentAlarms.SelectMany(lemComponent => lemComponent.E.Where(lemComponentEntry => ((RemValueAlarm)remAlarm)?.AssignmentName == $"Err_{lemComponentEntry.ETRID}_{Convert.ToInt32(lemComponentEntry.EID, 16)}")).Any();
        }

        /// <summary>
        /// The key uses a dot, unlike the underscore key above, and falls back to the component's
        /// TRID when ETRID is 0; e.g. ETRID 0, TRID 5, EID "FF" looks for Err_5.255.
        /// </summary>
        public static bool LEMErrorExists(ILEMServiceProvider lemServiceProvider, ILEMComponentEntry lemComponentEntry, ILEMComponent lemComponent)
        {
            var errorExists = false;

            if (lemComponentEntry.ETRID != 0)
            {
                errorExists = lemServiceProvider.ErrorDictionary.Any(x => x.Key == $"Err_{lemComponentEntry.ETRID}.{Convert.ToInt32(lemComponentEntry.EID, 16)}");
            }
            else
            {
                errorExists = lemServiceProvider.ErrorDictionary.Any(x => x.Key == $"Err_{lemComponent.TRID}.{Convert.ToInt32(lemComponentEntry.EID, 16)}");
            }

            return errorExists;
        }

        /// <summary>
        /// Keeps components with at least one entry whose EID is not "0" and whose ETRID and ES are
        /// nonzero. Each kept component's E is overwritten in place with just those entries, and
        /// the counter is reset and then summed over them.
        /// </summary>
        public static List<LEMComponent> GetCurrentLEMAlarms(ILEM lemCurrentAlarms, ref int numberOfCurrentAlarms)
        {
            var filteredCurrentAlarmsList = new List<LEMComponent>();
            var lemComponents = lemCurrentAlarms.Component.Where(comp => comp.E.Any(elem => elem.EID != @"0" && elem.ETRID != 0 && elem.ES != 0));
            numberOfCurrentAlarms = 0;
            foreach (var lemComponent in lemComponents)
            {
                var lemComponentEntries = lemComponent.E.Where(elem => elem.EID != @"0" && elem.ETRID != 0 && elem.ES != 0);
                var lemComponentEntriesAsArray = lemComponentEntries as LEMComponentEntry[] ?? lemComponentEntries.ToArray();
                numberOfCurrentAlarms += lemComponentEntriesAsArray.Length;
                lemComponent.E = lemComponentEntriesAsArray.ToList();
                filteredCurrentAlarmsList.Add(lemComponent);
            }

            return filteredCurrentAlarmsList;
        }

        /// <summary>
        /// Drops the first IoConfig_Globals segment and the last segment; e.g.
        /// IoConfig_Globals.Line1.Station2.Motor gives Line1.Station2. Null or single-segment paths
        /// give an empty string.
        /// </summary>
        public static string SetLEMAlarmGroups(string instancePath)
        {
            var separator = new[] { "." };
            var pathEntriesList = instancePath?.Split(separator, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (pathEntriesList?.Contains(@"IoConfig_Globals") == true)
            {
                pathEntriesList.Remove(@"IoConfig_Globals");
            }
            if (pathEntriesList?.Count > 0)
            {
                pathEntriesList?.RemoveAt(pathEntriesList.Count - 1);
            }

            return pathEntriesList?.Count > 0 ? string.Join(@".", pathEntriesList.ToArray()) : string.Empty;
        }

        /// <summary>
        /// E.g. eventTextRefId 0, textRefId "7", eventId "10" and group Line1 give
        /// LMH_AlarmGroup.Line1.Err_7#Err_7_16; the part after # has the shape
        /// ExistsVW7AlarmsInLEMAlarms compares.
        /// </summary>
        public static string SetLEMAlarmString(ushort eventTextRefId, string textRefId, string eventId, string alarmGroupName)
        {
            if (eventTextRefId != 0)
            {
                return $"{LEMAlarmGroupPrefix}{alarmGroupName}.Err_{eventTextRefId}#Err_{eventTextRefId}_{Convert.ToInt32(eventId, 16)}";
            }

            return $"{LEMAlarmGroupPrefix}{alarmGroupName}.Err_{textRefId}#Err_{textRefId}_{Convert.ToInt32(eventId, 16)}";
        }
    }
}
