namespace RaldeRen.Provider
{
    /// <summary>
    /// Server components of a project, as its system hands it out.
    /// </summary>
    public class ServerComponents
    {
        public string Name { get; set; }

        public bool AlarmSystemActive { get; set; }

        public bool LoggingSystemActive { get; set; }

        public bool RecipeSystemActive { get; set; }

        public bool TrendSystemActive { get; set; }

        public bool UserSystemActive { get; set; }
    }
}
