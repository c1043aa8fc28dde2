/*
 * Flattens a stored-alarm query result into one self-contained RemStoredAlarm per state, where
 * each state refers to shared alarm, class, group and type definitions by id. The definitions are
 * indexed by id once, and each state is then resolved against them and given text ids through the
 * language server. Alarms are yielded lazily, so nothing runs until the sequence is enumerated,
 * and each enumeration repeats the work. Bit alarms take their priority and class from their own
 * definition and build their text keys from the group path. Other alarms take priority and class
 * from an instance type, and their text keys from their definition's own localizable text.
 */
using RaldeRen.RemoteService;
using RaldeRen.Runtime.LanguageServer;

namespace RaldeRen.Runtime
{
    using System.Collections.Generic;

    public static class StoredAlarmEntriesExtensions
    {
        public static IEnumerable<RemStoredAlarm> ToFlatStoredAlarms(this RemStoredAlarmEntries storedAlarmEntriese, ILanguageServer languageServer)
        {
            // Without storage information the sequence is empty, and none of the definitions or
            // states are read.
            if (storedAlarmEntriese.StorageInfo == null)
                yield break;

            // These tables are built once per enumeration. Every state below resolves its alarm,
            // group, class and type ids through them with GetWith.
            IndexDictionary<IStoredAlarmDefinition> alarmDefs = new IndexDictionary<IStoredAlarmDefinition>(itm => itm.Id, storedAlarmEntriese.AlarmDefinitions);
            IndexDictionary<RemStoredClassDefinition> classDefs = new IndexDictionary<RemStoredClassDefinition>(itm => itm.Id, storedAlarmEntriese.ClassDefinitions);
            IndexDictionary<RemStoredAlarmGroupDefinition> alarmGrpDefs = new IndexDictionary<RemStoredAlarmGroupDefinition>(itm => itm.Id, storedAlarmEntriese.GroupDefinitions);
            IndexDictionary<RemStoredAlarmInstanceType> types = new IndexDictionary<RemStoredAlarmInstanceType>(itm => itm.Id, storedAlarmEntriese.TypeDefinitions);
            // One RemStorage instance is created per enumeration, and that same instance is
            // assigned to every alarm yielded from it.
            RemStorage storage = new RemStorage
            {
                Name = storedAlarmEntriese.StorageInfo.ContextName,
                StorageHandlerName = storedAlarmEntriese.StorageInfo.StorageHandlerName,
                ServerName = storedAlarmEntriese.StorageInfo.ServerName
            };
            foreach (RemStoredAlarmState state in storedAlarmEntriese.States)
            {
                IStoredAlarmDefinition alarmDefinition = alarmDefs.GetWith(state.AlarmDefinitionId);
                // A null group lookup gives an empty group name. For a bit alarm this leaves two
                // dots in its keys, as in @AlarmSystem.Alarms..Overheat.
                string groupFullName = alarmGrpDefs.GetWith(alarmDefinition.GroupDefinitionId)?.FullName ?? string.Empty;
                int priority = 0;
                RemStoredClassDefinition classDefinition = null;
                string localText = null;
                string localName = null;
                // Bit alarm keys are built from the group path and the alarm name. Group
                // Plant.Line1 and name Overheat give @AlarmSystem.Alarms.Plant.Line1.Overheat for
                // the name, and the same key with Text appended for the text.
                if (alarmDefinition.AlarmInstanceType == RemAlarmInstanceTypeInfo.Bit)
                {
                    RemStoredBitAlarmDefinition typedAlarmDefinition = (RemStoredBitAlarmDefinition)alarmDefinition;
                    priority = typedAlarmDefinition.Priority;
                    classDefinition = classDefs.GetWith(typedAlarmDefinition.ClassDefinitionId);
                    localText = "@AlarmSystem.Alarms." + groupFullName + "." + alarmDefinition.Name + "Text";
                    localName = "@AlarmSystem.Alarms." + groupFullName + "." + alarmDefinition.Name;
                }
                else
                {
                    // A non-bit state without an AlarmTypeId keeps priority 0, no class definition
                    // and null text keys. Its acknowledge mode then falls back to NoAcknowledge,
                    // and its ClassName stays null.
                    if (state.AlarmTypeId.HasValue)
                    {
                        var type = types.GetWith(state.AlarmTypeId.Value);
                        var typedAlarmDefinition = (RemStoredComplexAlarmDefinition)alarmDefinition;
                        classDefinition = classDefs.GetWith(type.ClassDefinitionId);
                        priority = type.Priority;
                        localText = typedAlarmDefinition.LocalizableText;
                        localName = typedAlarmDefinition.LocalizableName;
                    }
                }

                RemStoredAlarm storedAlarm = new RemStoredAlarm
                {
                    AcknowledgeMode = classDefinition?.AcknowledgeMode ?? RemAcknowledgeMode.NoAcknowledge,
                    HistoricalID = state.Id,
                    Name = alarmDefinition.Name
                };

                var acknowledgeTime = state.AcknowledgeTime;
                // An absent acknowledge time stays null. A present one is converted to local time,
                // the same as ActivationTime and DeactivationTime.
                storedAlarm.AcknowledgeTime = !acknowledgeTime.HasValue ? null : new System.DateTime?(acknowledgeTime.GetValueOrDefault().LocalDateTime);

                storedAlarm.ActivationCounter = state.ActivationCounter;
                storedAlarm.ActivationOrder = state.ActivationOrder;
                storedAlarm.ActivationTime = state.ActivationTime.LocalDateTime;
                storedAlarm.ClassName = classDefinition?.Name;
                var deactivationTime = state.DeactivationTime;
                storedAlarm.DeactivationTime = !deactivationTime.HasValue ? null : new System.DateTime?(deactivationTime.GetValueOrDefault().LocalDateTime);
                storedAlarm.GroupFullName = groupFullName;
                storedAlarm.HasNotes = state.HasNotes;
                storedAlarm.Machine = state.Machine;
                storedAlarm.State = state.State;
                storedAlarm.Storage = storage;
                storedAlarm.Priority = priority;
                storedAlarm.StoredParameterValues = state.ParameterValues;
                // Text ids are requested even when a key is null, as for a non-bit alarm without
                // an AlarmTypeId.
                storedAlarm.LocalizableText = languageServer.GetServerTextId(localText);
                storedAlarm.LocalizableName = languageServer.GetServerTextId(localName);
                yield return storedAlarm;
            }
        }
    }
}
