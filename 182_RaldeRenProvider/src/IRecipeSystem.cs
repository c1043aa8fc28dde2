using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The recipe system: recipes, their variables and sub recipes, and the recipe configuration.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface IRecipeSystem : ISystem
    {
        void DeleteRecipe(string name);

        void DeleteRecipeVariable(string parentName, string name);

        void DeleteSubRecipe(string parentName, string name);

        Recipe GetRecipe(string name);

        RecipeConfiguration GetRecipeConfiguration();

        RecipeVariable GetRecipeVariable(string parentName, string name);

        IEnumerable<RecipeVariable> GetRecipeVariables(string parentName);

        IEnumerable<Recipe> GetRecipes();

        SubRecipe GetSubRecipe(string parentName, string name);

        IEnumerable<SubRecipe> GetSubRecipes(string parentName);

        void InsertRecipe(Recipe item);

        void InsertRecipeVariable(string parentName, RecipeVariable item);

        void InsertSubRecipe(string parentName, SubRecipe item);

        void UpdateRecipe(string name, Recipe item);

        void UpdateRecipeConfiguration(RecipeConfiguration item);

        void UpdateRecipeVariable(string parentName, string name, RecipeVariable item);

        void UpdateSubRecipe(string parentName, string name, SubRecipe item);
    }
}
