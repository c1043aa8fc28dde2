namespace RaldeRen.Provider
{
    /// <summary>
    /// Global configuration of a project, as its system hands it out.
    /// </summary>
    public class GlobalConfiguration
    {
        public string Name { get; set; }

        public string Comment { get; set; }

        public string Customer { get; set; }

        public string Developer { get; set; }

        public string Version { get; set; }
    }
}
