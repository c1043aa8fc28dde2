namespace RaldeRen.Provider
{
    /// <summary>
    /// User of a project, as its system hands it out.
    /// </summary>
    public class User
    {
        public string Name { get; set; }
    }
}
