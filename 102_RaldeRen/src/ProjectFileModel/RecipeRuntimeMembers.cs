namespace RaldeRen.ProjectFileModel
{
    // Members of the recipe and its system configuration that the runtime's recipe server (109) reads.

    public partial class Recipe
    {
        /// <summary>
        /// The recipe's buffer is held by the server for all clients instead of one buffer per client.
        /// </summary>
        public bool IsServerSideRecipe { get; set; }

        /// <summary>
        /// Variable that receives the result of a recipe action triggered by a variable.
        /// </summary>
        public string ResultOnTriggerVariableFullName { get; set; }
    }

    public partial class RecipeConfig
    {
        /// <summary>
        /// Shape of the value written to a recipe's NameInPlc variable.
        /// </summary>
        public RecipeNameInPlcVariableConfiguration NameInPlcVariableConfiguration { get; set; }

        /// <summary>
        /// Changes and notes of a recipe also list those of the sub-recipes stored in its file.
        /// </summary>
        public bool IncludeSubRecipesInFileForChangesAndNotes { get; set; }
    }
}
