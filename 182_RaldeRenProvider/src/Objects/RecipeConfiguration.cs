namespace RaldeRen.Provider
{
    /// <summary>
    /// Recipe configuration of a project, as its system hands it out.
    /// </summary>
    public class RecipeConfiguration
    {
        public string Name { get; set; }
    }
}
