namespace RaldeRen.Provider
{
    /// <summary>
    /// The data type of an alarm's free parameter.
    /// </summary>
    public enum AlarmFreeParameterDataType
    {
        Int32,
        Double,
        Text,
    }
}
