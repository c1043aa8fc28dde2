/*
 * Holds the activated alarms of a structured alarm in a concurrent dictionary keyed by alarm name.
 * AttachToInstance adds an alarm to the dictionary before the base attach runs, and
 * RemoveFromInstance takes it out again. Duplicate names and missing entries are only traced.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.VariableServer;

namespace RaldeRen.Runtime.AlarmServer.Internals
{
    internal abstract class StructureAlarmInstance : AlarmInstance
    {
        /// <summary>
        /// Keyed by ActivatedAlarm.Name, so "Alarm#Item" names from type items each get their own
        /// entry.
        /// </summary>
        ConcurrentDictionary<string, ActivatedAlarm> activatedAlarms = new ConcurrentDictionary<string, ActivatedAlarm>();

        protected StructureAlarmInstance(Alarm alarm, AlarmGroupInstance alarmGroup, AlarmSystem system)
            : base(alarm, alarmGroup, system)
        {
        }

        public override IEnumerable<ActivatedAlarm> EnumActivatedAlarms()
        {
            return activatedAlarms.Values;
        }

        public override void RemoveFromInstance(ActivatedAlarm activatedAlarm)
        {
            ActivatedAlarm actAla;
            // A name that is not present is traced as an error and otherwise ignored.
            if (!activatedAlarms.TryRemove(activatedAlarm.Name, out actAla))
                RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.TraceError(AlarmSystemTraceGroups.CreateAlarm, "Cannot remove alarm " + activatedAlarm.Name + " from instance.");
        }

        public override void AttachToInstance(ActivatedAlarm activatedAlarm)
        {
            // An alarm whose name is already present is not stored and not attached, so the first
            // alarm with that name stays in place.
            if (!activatedAlarms.TryAdd(activatedAlarm.Name, activatedAlarm))
            {
                RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.TraceError(AlarmSystemTraceGroups.CreateAlarm, "Cannot add alarm " + activatedAlarm.Name + " from instance.");
                return;
            }
            base.AttachToInstance(activatedAlarm);
        }
    }
}
