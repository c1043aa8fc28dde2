namespace RaldeRen.Provider
{
    /// <summary>
    /// Server project of a project, as its system hands it out.
    /// </summary>
    public class ServerProject
    {
        public string Name { get; set; }
    }
}
