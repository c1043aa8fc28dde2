namespace RaldeRen.Provider
{
    /// <summary>
    /// Application configuration of a project, as its system hands it out.
    /// </summary>
    public class ApplicationConfiguration
    {
        public string Name { get; set; }

        public ServerConnection ServerConnection { get; set; }
    }
}
