namespace RaldeRen.Provider
{
    /// <summary>
    /// Alarm free parameter of a project, as its system hands it out.
    /// </summary>
    public class AlarmFreeParameter
    {
        public string Name { get; set; }

        public AlarmFreeParameterDataType DataType { get; set; }
    }
}
