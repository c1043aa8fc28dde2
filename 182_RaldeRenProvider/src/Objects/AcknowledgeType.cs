namespace RaldeRen.Provider
{
    /// <summary>
    /// How the alarms of a class are acknowledged: each on its own, or as their alarm type says; centrally, or automatically.
    /// </summary>
    public enum AcknowledgeType
    {
        Normal,
        AlarmTypeAcknowledge,
        Individual = Normal,
        Central,
        Automatic,
    }
}
