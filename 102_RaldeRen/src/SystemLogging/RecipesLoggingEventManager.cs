/*
 * Supplies the per-recipe category names for the collection: one RecipeLoggingEventManager per
 * recipe in the project's RecipeSystem with a non-empty LoggingCategoryName, and none when there
 * is no RecipeSystem.
 */
using System.Linq;
using System.Collections.Generic;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.SystemLogging
{
    [LocalizableName(1031, "Rezepte")]
    [LocalizableName(1033, "Recipes")]
    [LoggingCategory("Recipes")]
    public class RecipesLoggingEventManager : LoggingEventManagerCollection<RecipeLoggingEventManager>
    {
        protected override IEnumerable<string> OnGetLoggingEventManagerNames(ProjectFile projectFile)
        {
            var recipeSystem = projectFile.GetSystem<RecipeSystem>();

            // The query is deferred and runs when the base enumerates it in OnInitialized;
            // repeated names are not removed here.
            return recipeSystem == null
                ? new string[0]
                : recipeSystem.Recipes
                    .Where(r => !string.IsNullOrEmpty(r.LoggingCategoryName)
                                ).Select(r => r.LoggingCategoryName);
        }
    }
}
