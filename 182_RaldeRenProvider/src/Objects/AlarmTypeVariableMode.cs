namespace RaldeRen.Provider
{
    /// <summary>
    /// Where an alarm type takes a variable name from: the alarm's name, the alarm's definition or the type's.
    /// </summary>
    public enum AlarmTypeVariableMode
    {
        AlarmName,
        AlarmDefinition,
        AlarmTypeDefinition,
        ConfigureVariableOrField = AlarmDefinition,
        UseVariableFromAlarmType = AlarmTypeDefinition,
    }
}
