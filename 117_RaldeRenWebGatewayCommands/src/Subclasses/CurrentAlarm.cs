namespace RaldeRen.WebGateway.Commands.Subclasses
{
    /// <summary>
    /// Represents a current alarm
    /// </summary>
    public class CurrentAlarm
    {
        /// <summary>
        /// Object (RaldeRen.Runtime.System.Alarm.CurrentAlarms) representing the alarm
        /// </summary>
        public RaldeRen.Runtime.System.Alarm.CurrentAlarms IcurrentAlarms { get; set; }
    }
}
