namespace RaldeRen.Provider
{
    /// <summary>
    /// Alarm configuration of a project, as its system hands it out.
    /// </summary>
    public class AlarmConfiguration
    {
        public string Name { get; set; }
    }
}
