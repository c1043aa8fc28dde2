/*
 * Declares the editing contract for a project's recipes. Recipes stand at the top level under a
 * name, while recipe variables and sub recipes are addressed inside a parent named by parentName.
 * The recipe configuration is one unkeyed object with only a getter and an updater. Each
 * collection has single-object get, list, insert, update and delete plus batch forms over
 * sequences, and each write returns a bool.
 */
using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The recipe system: recipes, their variables and sub recipes, and the recipe configuration.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface IRecipeSystem : ISystem
    {
        bool DeleteRecipe(string name);

        bool DeleteRecipeVariable(string parentName, string name);

        bool DeleteSubRecipe(string parentName, string name);

        Recipe GetRecipe(string name);

        /// <summary>
        /// The recipe configuration has no key and no insert or delete; it is read here and written
        /// back whole through UpdateRecipeConfiguration.
        /// </summary>
        RecipeConfiguration GetRecipeConfiguration();

        RecipeVariable GetRecipeVariable(string parentName, string name);

        /// <summary>
        /// Lists the variables held under one parent; use the same parentName with
        /// GetRecipeVariable and the insert, update and delete methods.
        /// </summary>
        IEnumerable<RecipeVariable> GetRecipeVariables(string parentName);

        IEnumerable<Recipe> GetRecipes();

        SubRecipe GetSubRecipe(string parentName, string name);

        IEnumerable<SubRecipe> GetSubRecipes(string parentName);

        bool InsertRecipe(Recipe item);

        bool InsertRecipeVariable(string parentName, RecipeVariable item);

        bool InsertSubRecipe(string parentName, SubRecipe item);

        bool UpdateRecipe(string name, Recipe item);

        bool UpdateRecipeConfiguration(RecipeConfiguration item);

        bool UpdateRecipeVariable(string parentName, string name, RecipeVariable item);

        bool UpdateSubRecipe(string parentName, string name, SubRecipe item);

        bool InsertRecipeVariables(string parentName, IEnumerable<RecipeVariable> items);

        bool DeleteRecipeVariables(string parentName, IEnumerable<string> names);

        bool DeleteRecipes(IEnumerable<string> names);

        bool DeleteSubRecipes(string parentName, IEnumerable<string> names);

        bool InsertRecipes(IEnumerable<Recipe> items);

        bool InsertSubRecipes(string parentName, IEnumerable<SubRecipe> items);

        /// <summary>
        /// Batch updates take the lookup names and the new items as two sequences under one
        /// parentName; every entry must belong to that parent, and the caller keeps the two
        /// sequences in step.
        /// </summary>
        bool UpdateRecipeVariables(string parentName, IEnumerable<string> names, IEnumerable<RecipeVariable> items);

        bool UpdateRecipes(IEnumerable<string> names, IEnumerable<Recipe> items);

        bool UpdateSubRecipes(string parentName, IEnumerable<string> names, IEnumerable<SubRecipe> items);
    }
}
