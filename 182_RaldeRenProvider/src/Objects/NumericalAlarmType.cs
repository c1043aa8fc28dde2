namespace RaldeRen.Provider
{
    /// <summary>
    /// Numerical alarm type of a project, as its system hands it out.
    /// </summary>
    public class NumericalAlarmType
    {
        public string Name { get; set; }
    }
}
