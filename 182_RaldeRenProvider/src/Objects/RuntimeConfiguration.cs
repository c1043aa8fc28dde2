namespace RaldeRen.Provider
{
    /// <summary>
    /// Runtime configuration of a project, as its system hands it out.
    /// </summary>
    public class RuntimeConfiguration
    {
        public string Name { get; set; }
    }
}
