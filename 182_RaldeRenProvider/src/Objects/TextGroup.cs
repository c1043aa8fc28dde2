namespace RaldeRen.Provider
{
    /// <summary>
    /// Text group of a project, as its system hands it out.
    /// </summary>
    public class TextGroup
    {
        public string Name { get; set; }
    }
}
