namespace RaldeRen.Provider
{
    /// <summary>
    /// Plug in dependency of a project, as its system hands it out.
    /// </summary>
    public class PlugInDependency
    {
        public string Name { get; set; }

        public string ProjectName { get; set; }
    }
}
