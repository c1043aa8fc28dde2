namespace RaldeRen.Provider
{
    /// <summary>
    /// Server connection of a project, as its system hands it out.
    /// </summary>
    public class ServerConnection
    {
        public string Name { get; set; }
    }
}
