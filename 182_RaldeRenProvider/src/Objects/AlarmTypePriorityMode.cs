namespace RaldeRen.Provider
{
    /// <summary>
    /// Where an alarm type takes its priority from: the type's data or the alarm's definition.
    /// </summary>
    public enum AlarmTypePriorityMode
    {
        DataType,
        AlarmDefinition,
        UseField = AlarmDefinition,
        UseAlarmTypePriority = DataType,
    }
}
