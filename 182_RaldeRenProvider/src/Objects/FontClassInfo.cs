namespace RaldeRen.Provider
{
    /// <summary>
    /// Font class info of a project, as its system hands it out.
    /// </summary>
    public class FontClassInfo
    {
        public string Name { get; set; }

        public int LCID { get; set; }
    }
}
