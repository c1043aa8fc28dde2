/*
 * Immutable records for the outcome of changing alarm states. Each ChangedAlarm holds a full name,
 * id, resulting state and result code, and ChangedAlarmsResult gathers them into an array.
 */
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.ProjectServerExtension.Alarm
{
    public class ChangedAlarm
    {
        public ChangedAlarm(string fullName, uint id, AlarmState state, ChangedAlarmResult result)
        {
            FullName = fullName;
            Id = id;
            State = state;
            Result = result;
        }

        public uint Id { get; }
        public AlarmState State { get; }
        public string FullName { get; }
        public ChangedAlarmResult Result { get; }
    }

    public class ChangedAlarmsResult
    {
        public ChangedAlarmsResult(IEnumerable<ChangedAlarm> alarms)
        {
            // An array argument is stored as is and shared with the caller; other sequences are
            // copied with ToArray, and null throws ArgumentNullException.
            Alarms = alarms as ChangedAlarm[] ?? alarms.ToArray();
        }

        public ChangedAlarm[] Alarms { get; }
    }
}
