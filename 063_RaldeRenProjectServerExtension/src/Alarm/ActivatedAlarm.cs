/*
 * Immutable records for the outcome of activating alarms. Each ActivatedAlarm pairs an alarm's
 * full name and id with its acknowledge mode and result code, and ActivatedAlarmsResult collects
 * them into an array.
 */
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.ProjectServerExtension.Alarm
{
    public class ActivatedAlarm
    {
        public ActivatedAlarm(string fullName, uint id, AcknowledgeMode mode, ActivatedAlarmResult result)
        {
            Mode = mode;
            Result = result;
            Id = id;
            FullName = fullName;
        }

        public AcknowledgeMode Mode { get; }
        public uint Id { get; }
        public string FullName { get; }
        public ActivatedAlarmResult Result { get; }
    }

    public class ActivatedAlarmsResult
    {
        public ActivatedAlarmsResult(IEnumerable<ActivatedAlarm> alarms)
        {
            // An array argument is kept as is and shared with the caller. Any other sequence is
            // copied once with ToArray, and a null argument throws ArgumentNullException.
            Alarms = alarms as ActivatedAlarm[] ?? alarms.ToArray();
        }

        public ActivatedAlarm[] Alarms { get; }
    }
}
