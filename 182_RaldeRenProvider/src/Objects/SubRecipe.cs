namespace RaldeRen.Provider
{
    /// <summary>
    /// Sub recipe of a project, as its system hands it out.
    /// </summary>
    public class SubRecipe
    {
        public string Name { get; set; }

        public string RecipeName { get; set; }

        public string VariableFileName { get; set; }
    }
}
