namespace FAST.UI.Interfaces
{
    //Class representing load event file component entries (structure inside *.LEM file)
    public interface ILEMComponentEntry
    {
        /// <summary>
        /// Each field is a single byte, so values above 255 in a file will not fit.
        /// </summary>
        byte Control { get; set; }
        string EventId { get; set; }
        byte EventState { get; set; }
        /// <summary>
        /// ushort limits text reference ids to the range 0 to 65535.
        /// </summary>
        ushort EventTextRefId { get; set; }
        byte Priority { get; set; }
        byte Severity { get; set; }
        byte TargetGroup { get; set; }
    }
}
