namespace RaldeRen.Provider
{
    /// <summary>
    /// Unit class language of a project, as its system hands it out.
    /// </summary>
    public class UnitClassLanguage
    {
        public string Name { get; set; }

        public int DefaultLanguage { get; set; }

        public string Comment { get; set; }
    }
}
