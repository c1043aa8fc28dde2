namespace RaldeRen.WebGateway.Commands.Subclasses
{
    /// <summary>
    /// Holds one trend sample; all three fields are strings, so a client must parse the number in
    /// State and Time itself.
    /// </summary>
    public class DataSample
    {
        /// <summary>
        /// contains the state of the data as number. 
        /// 0=normal
        /// 1=above the trend limits. 
        /// 2=below the trend limits
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// contains the time-stamp of the data as number (the time is in the file format)
        /// </summary>
        public string Time { get; set; }

        /// <summary>
        /// contains the value of the data
        /// </summary>
        public string Value { get; set; }
    }
}
