/*
 * Mutable snapshot of one alarm as held by the runtime: its state, timestamps, the user and
 * machine behind it, counters, class, priority, localizable texts and named parameter values.
 */
using System;

namespace RaldeRen.ProjectServerExtension.Alarm
{
    public class ActiveAlarm
    {
        /// <summary>
        /// Joins group and name with a dot. GroupFullName "Plant.Line1" and Name "Overheat" give
        /// "Plant.Line1.Overheat", and a null group gives ".Overheat".
        /// </summary>
        public string FullName => GroupFullName + "." + Name;

        public string Name { get; set; }
        public AlarmState State { get; set; }
        public DateTime Timestamp { get; set; }
        public string User { get; set; }
        public string Machine { get; set; }
        public int ActivationOrder { get; set; }
        public DateTime DeactivationTime { get; set; }
        public DateTime AcknowledgeTime { get; set; }
        public int ActivationCounter { get; set; }
        public string Class { get; set; }
        public string GroupFullName { get; set; }
        public int Priority { get; set; }
        public string LocalizableText { get; set; }
        public string LocalizableName { get; set; }
        public (string propertyName, object propertyValue)[] ParameterValues { get; set; }
    }
}
