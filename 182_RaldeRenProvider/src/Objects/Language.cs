namespace RaldeRen.Provider
{
    /// <summary>
    /// Language of a project, as its system hands it out.
    /// </summary>
    public class Language
    {
        public string Name { get; set; }

        public int LCID { get; set; }
    }
}
