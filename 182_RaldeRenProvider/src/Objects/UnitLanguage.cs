namespace RaldeRen.Provider
{
    /// <summary>
    /// Unit language of a project, as its system hands it out.
    /// </summary>
    public class UnitLanguage
    {
        public string Name { get; set; }

        public int LangaugeLCID { get; set; }

        public string X1 { get; set; }

        public string X2 { get; set; }

        public string Y1 { get; set; }

        public string Y2 { get; set; }
    }
}
