/*
 * Filters stored alarm entries against query clauses and converts each match into a RemStoredAlarm
 * for remote use. SelectRemStoredAlarms prepares the clauses once, then, for each entry, has them
 * read column values from the entry's alarm state through GetColumnValue and lazily yields the
 * converted record for each match. The helper methods read class, priority and group from the
 * alarm definition for bit alarms, but class and priority from the instance type for complex
 * alarms. Text ids are resolved through the language server only after both alarm kinds have
 * filled them in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.SqlFileStorage;

namespace RaldeRen.Runtime.StorageHandler
{
    internal static class HistoricalAlarmsExtension
    {
        public static IEnumerable<RemStoredAlarm> SelectRemStoredAlarms(this IEnumerable<AlarmEntryToStore> alarmEntriesToStore, IEnumerable<IClause> clauses, ILanguageServer languageServer, RemStorage storage)
        {
            // The clauses are converted and materialized once, so the conversion is not repeated
            // for every entry. Because this is an iterator method, it runs only when enumeration
            // starts.
            var executableClauses = clauses.ToExecutableClauses<HistoricalAlarmColumns>()
                                            .ToArray();
            foreach (AlarmEntryToStore alarmEntryToStore in alarmEntriesToStore)
            {
                // For each where clause, the callback supplies the matching column value from this
                // entry's alarm state, and the prepared clauses decide whether the entry is
                // yielded.
                if (executableClauses.ExecuteClauses((whereClause) => GetColumnValue(alarmEntryToStore.AlarmToStore, whereClause)))
                {
                    yield return ToRemStoredAlarm(alarmEntryToStore, languageServer, storage);
                }
            }
        }

        /// <summary>
        /// Common fields are copied first, and the fields that depend on the alarm kind are filled
        /// afterwards. The times are converted to local time, with absent acknowledge and
        /// deactivation times left null. HasNotes is true only for a non-null, non-empty note text.
        /// </summary>
        internal static RemStoredAlarm ToRemStoredAlarm(this AlarmEntryToStore entryToStore, ILanguageServer languageServer, RemStorage storage)
        {
            var alarmToStore = entryToStore.AlarmToStore;
            var remAlarm = new RemStoredAlarm
            {
                HistoricalID = entryToStore.HistoricalId,
                ActivationTime = (alarmToStore.ActivationTime).LocalDateTime,
                AcknowledgeTime = alarmToStore.AcknowledgeTime?.LocalDateTime,
                DeactivationTime = alarmToStore.DeactivationTime?.LocalDateTime,
                ActivationCounter = alarmToStore.ActivationCounter,
                ActivationOrder = alarmToStore.ActivationOrder,
                HasNotes = !string.IsNullOrEmpty(entryToStore.NoteText),
                Machine = alarmToStore.Machine,
                State = alarmToStore.State,
                Storage = storage,
                StoredParameterValues = alarmToStore.ParameterValues.Select(pv => pv.FromStoreableParameterValue(languageServer)).ToArray()
            };

            // For any state type other than these two, name, class, group, priority and both text
            // keys keep their default values.
            switch (alarmToStore)
            {
                case StorableBitAlarmState bitAlarmState:
                    remAlarm.AcknowledgeMode = bitAlarmState.AlarmDefinition.ClassDefinition.AcknowledgeMode;
                    // The cast throws InvalidCastException when the bit alarm's definition is not
                    // a HistoricalAlarmDefinition.
                    remAlarm.Name = ((HistoricalAlarmDefinition)bitAlarmState.AlarmDefinition).Name;
                    remAlarm.ClassName = bitAlarmState.AlarmDefinition.ClassDefinition.Name;
                    remAlarm.GroupFullName = bitAlarmState.AlarmDefinition.GroupDefinition.FullName;
                    remAlarm.Priority = bitAlarmState.AlarmDefinition.Priority;
                    // Bit alarms build their keys from group and name. For example, group
                    // "Line1.Motors" and name "Overheat" give
                    // "@AlarmSystem.Alarms.Line1.Motors.OverheatText" here, and the same string
                    // without "Text" for the name.
                    remAlarm.LocalizableText = "@AlarmSystem.Alarms." + remAlarm.GroupFullName + "." + remAlarm.Name + "Text";
                    remAlarm.LocalizableName = "@AlarmSystem.Alarms." + remAlarm.GroupFullName + "." + remAlarm.Name;
                    break;

                // Complex alarms take class and priority from the instance type, but take the
                // group and the ready-made text keys from the alarm definition.
                case StorableComplexAlarmState complexAlarmState:
                    remAlarm.AcknowledgeMode = complexAlarmState.InstanceType.ClassDefinition.AcknowledgeMode;
                    remAlarm.Name = complexAlarmState.InstanceType.Name;
                    remAlarm.ClassName = complexAlarmState.InstanceType.ClassDefinition.Name;
                    remAlarm.GroupFullName = complexAlarmState.AlarmDefinition.GroupDefinition.FullName;
                    remAlarm.Priority = complexAlarmState.InstanceType.Priority;
                    remAlarm.LocalizableText = complexAlarmState.AlarmDefinition.LocalizableText;
                    remAlarm.LocalizableName = complexAlarmState.AlarmDefinition.LocalizableName;
                    break;
            }

            // Both branches' keys pass through the same lookup, so the stored record carries
            // server text ids rather than the raw keys.
            remAlarm.LocalizableText = languageServer.GetServerTextId(remAlarm.LocalizableText);
            remAlarm.LocalizableName = languageServer.GetServerTextId(remAlarm.LocalizableName);

            return remAlarm;
        }

        /// <summary>
        /// Returns null for state types other than bit and complex alarms. The ClassName column
        /// guards that null with ?., but the AcknowledgeMode column does not.
        /// </summary>
        internal static StorableClassDefinition GetStorableClassDefinition(this StorableAlarmState alarmStateToStore)
        {
            switch (alarmStateToStore)
            {
                case StorableBitAlarmState bitAlarmState:
                    return bitAlarmState.AlarmDefinition.ClassDefinition;

                case StorableComplexAlarmState complexAlarmState:
                    return complexAlarmState.InstanceType.ClassDefinition;
            }

            return null;
        }

        internal static int GetPriority(this StorableAlarmState alarmStateToStore)
        {
            switch (alarmStateToStore)
            {
                case StorableBitAlarmState bitAlarmState:
                    return bitAlarmState.AlarmDefinition.Priority;

                case StorableComplexAlarmState complexAlarmState:
                    return complexAlarmState.InstanceType.Priority;
            }

            // Other state types get priority 0.
            return default(int);
        }

        internal static StorableAlarmGroupDefinition GetAlarmGroup(this StorableAlarmState alarmStateToStore)
        {
            switch (alarmStateToStore)
            {
                case StorableBitAlarmState bitAlarmState:
                    return bitAlarmState.AlarmDefinition.GroupDefinition;

                case StorableComplexAlarmState complexAlarmState:
                    return complexAlarmState.AlarmDefinition.GroupDefinition;
            }

            // Unlike the class and priority helpers, an unknown state type raises an exception
            // here instead of returning a default.
            throw new ArgumentException(nameof(alarmStateToStore));
        }

        /// <summary>
        /// Maps the clause's column to this alarm state's value for comparison. Columns not listed
        /// here yield null.
        /// </summary>
        private static object GetColumnValue(this StorableAlarmState alarmStateToStore, IWhereClause whereClause)
        {
            var executableWhereClause = whereClause.ToExecutable<HistoricalAlarmColumns>();
            switch (executableWhereClause.Field)
            {
                case HistoricalAlarmColumns.Type:
                    // The instance type is compared in its string form.
                    return alarmStateToStore.GetStorableAlarmDefinition().AlarmInstanceType.ToString();

                case HistoricalAlarmColumns.ClassName:
                    return GetStorableClassDefinition(alarmStateToStore)?.Name;

                case HistoricalAlarmColumns.GroupFullName:
                    return GetAlarmGroup(alarmStateToStore)?.FullName;

                case HistoricalAlarmColumns.Name:
                    return alarmStateToStore.GetStorableAlarmDefinition().Name;

                case HistoricalAlarmColumns.AcknowledgeMode:
                    return GetStorableClassDefinition(alarmStateToStore).AcknowledgeMode;

                case HistoricalAlarmColumns.Priority:
                    return GetPriority(alarmStateToStore);

                case HistoricalAlarmColumns.Timestamp:
                    // Timestamp comes from GetTimestamp on the state rather than from any single
                    // time field.
                    return alarmStateToStore.GetTimestamp();

                case HistoricalAlarmColumns.User:
                    return alarmStateToStore.User;

                case HistoricalAlarmColumns.Machine:
                    return alarmStateToStore.Machine;

                case HistoricalAlarmColumns.State:
                    return alarmStateToStore.State;

                case HistoricalAlarmColumns.ActivationCount:
                    return alarmStateToStore.ActivationCounter;

                default:
                    return null;
            }
        }
    }
}
