namespace RaldeRen.WebGateway.Commands.Subclasses
{
    /// <summary>
    /// Represents a historical alarm
    /// </summary>
    public class HistoricalAlarm : AlarmBase
    {
        /// <summary>
        /// The file name of the archive file
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// the historical ID of the alarm in the archive file
        /// </summary>
        public int HistoricalID { get; set; }
    }
}
