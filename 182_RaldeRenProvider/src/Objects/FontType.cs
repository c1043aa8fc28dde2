namespace RaldeRen.Provider
{
    /// <summary>
    /// Font type of a project, as its system hands it out.
    /// </summary>
    public class FontType
    {
        public string Name { get; set; }
    }
}
