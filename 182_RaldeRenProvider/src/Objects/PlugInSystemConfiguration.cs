namespace RaldeRen.Provider
{
    /// <summary>
    /// Plug in system configuration of a project, as its system hands it out.
    /// </summary>
    public class PlugInSystemConfiguration
    {
        public string Name { get; set; }
    }
}
