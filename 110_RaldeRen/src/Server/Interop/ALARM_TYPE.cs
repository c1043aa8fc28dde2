namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// The types of alarms. Used for alarm transfer.
    /// </summary>
    public enum ALARM_TYPE
    {
        /// <summary>
        /// Values are not consecutive; members map to fixed native codes, so do not renumber.
        /// </summary>
        A_BIT = 2,
        A_VALUE = 3,
        EMPTY = 0,
        M_BIT = 8,
        M_VALUE = 9,
        S_ALARM = 4
    }
}
