namespace RaldeRen.Provider
{
    /// <summary>
    /// Server configuration of a project, as its system hands it out.
    /// </summary>
    public class ServerConfiguration
    {
        public string Name { get; set; }
    }
}
