namespace RaldeRen.Provider
{
    /// <summary>
    /// Unit language of a project, as its system hands it out.
    /// </summary>
    public class UnitLanguage
    {
        public string Name { get; set; }

        public int LangaugeLCID { get; set; }
    }
}
