/*
 * Mutable record of one alarm state transition, with its time, the user and machine behind it, and
 * a cleared flag.
 */
using System;

namespace RaldeRen.ProjectServerExtension.Alarm
{
    public class AlarmStateInfo
    {
        public uint Id { get; set; }
        public AlarmStateTransition StateTransition { get; set; }
        public DateTime Timestamp { get; set; }
        public string User { get; set; }
        public string Machine { get; set; }
        public bool Cleared { get; set; }
    }
}
