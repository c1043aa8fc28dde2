namespace RaldeRen.Provider
{
    /// <summary>
    /// Global configuration of a project, as its system hands it out.
    /// </summary>
    public class GlobalConfiguration
    {
        public string Name { get; set; }
    }
}
