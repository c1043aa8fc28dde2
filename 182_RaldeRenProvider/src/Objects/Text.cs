namespace RaldeRen.Provider
{
    /// <summary>
    /// Text of a project, as its system hands it out.
    /// </summary>
    public class Text
    {
        public string Name { get; set; }
    }
}
