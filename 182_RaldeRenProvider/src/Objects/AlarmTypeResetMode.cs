namespace RaldeRen.Provider
{
    /// <summary>
    /// How the alarms of an alarm type are reset: on their own when they go, or by acknowledging them.
    /// </summary>
    public enum AlarmTypeResetMode
    {
        Automatic,
        ByAcknowledge,
    }
}
