namespace RaldeRen.Settings
{
    /// <summary>
    /// How an alarm is raised: off, as an operating message, by its alarm type or by a numerical alarm type.
    /// </summary>
    public enum AlarmType
    {
        Off,
        Operating,
        ByAlarmType,
        NumericalType,
    }
}
