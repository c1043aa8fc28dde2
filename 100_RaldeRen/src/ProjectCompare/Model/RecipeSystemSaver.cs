/*
 * Writes an edited recipe comparison tree back to both recipe systems. SaveSystem gets the
 * IRecipeSystem pair from the root, then SaveRecipeSystem saves the configuration and the recipe
 * classes. Classes are saved in three passes over the same list: every class first, then every
 * class's sub-recipes, then every class's variables. Each item merges its node's CopyState with
 * the PastePropertiesToObjects result and hands both objects and name-keyed delegates to
 * WriteObjToSystems. The enclosing class container's Name keys the sub-recipe and variable calls.
 */
namespace RaldeRen.ProjectCompare.Model
{
    using System.Collections.Generic;
    using RaldeRen.Provider;
    using RaldeRen.ProjectCompare.Extensions;
    using static RaldeRen.ProjectCompare.Model.Lambda;

    class RecipeSystemSaver
    {
        private const string SavingRecipeClasses = nameof(SavingRecipeClasses);
        private readonly IRecipeSystem systemLeft;
        private readonly IRecipeSystem systemRight;

        /// <summary>
        /// Progress is set to 1 even when the tree is null.
        /// </summary>
        public static void SaveSystem(CompareContainer recipeSystem, NestableProgress nestableProgress)
        {
            if (recipeSystem is not null)
            {
                var systemLeft = recipeSystem.SystemLeft as IRecipeSystem;
                var systemRight = recipeSystem.SystemRight as IRecipeSystem;
                new RecipeSystemSaver(systemLeft, systemRight).SaveRecipeSystem(recipeSystem, nestableProgress);
            }
            nestableProgress.Report(1d);
        }

        private RecipeSystemSaver(IRecipeSystem systemLeft, IRecipeSystem systemRight)
        {
            this.systemLeft = systemLeft;
            this.systemRight = systemRight;
        }

        private void SaveRecipeSystem(CompareContainer recipeSystem, NestableProgress nestableProgress)
        {
            // The configuration is written before the progress step for classes is reported.
            SaveConfiguration(recipeSystem.FindFirstOf(CompareObjectType.RecipeSystemConfiguration) as CompareObject);
            nestableProgress.Report(0d, SavingRecipeClasses);
            SaveClasses(recipeSystem.FindFirstOf(CompareObjectType.RecipeClasses) as CompareContainer);
        }

        private void SaveClasses(CompareContainer classesCon)
        {
            if (classesCon is null)
            {
                return;
            }
            // The result is checked for null once before the three passes use it.
            IEnumerable<CompareBase> classes = classesCon.FindAllOfFirstLevelChilds(CompareObjectType.Recipe);
            if (classes is null)
            {
                return;
            }
            // All classes are written before any sub-recipe, and all sub-recipes before any
            // variable.
            foreach (CompareContainer classCon in classes)
            {
                SaveClass(classCon);
            }
            foreach (CompareContainer classCon in classes)
            {
                SaveSubRecpies(classCon);
            }
            foreach (CompareContainer classCon in classes)
            {
                SaveRecipeVariables(classCon);
            }
        }

        private void SaveRecipeVariables(CompareContainer classCon)
        {
            // Returns early when the class has no RecipeVariables container.
            if (classCon is null || (classCon.FindFirstOf(CompareObjectType.RecipeVariables) is not CompareContainer variablesCon))
            {
                return;
            }
            foreach (CompareObject varObj in variablesCon.FindAllOfFirstLevelChilds(CompareObjectType.RecipeVariable))
            {
                var originalVar = varObj.ObjectLeft as RecipeVariable;
                var editedVar = varObj.ObjectRight as RecipeVariable;
                CopyState copyState = varObj.CopyState | varObj.PastePropertiesToObjects();

                // textInfos may be null from the as cast. Text infos are written only when both
                // databases support RecipeVariable.TextInfos, and the state that write returns is
                // added to copyState.
                var textInfos = varObj.FindFirstOf(CompareObjectType.TextInfos) as CompareTextInfos;
                if (typeof(RecipeVariable).GetProperty(nameof(RecipeVariable.TextInfos)).IsSupportedByBoth(varObj.DbInfo))
                {
                    copyState |= Lambda.SaveTextInfos<RecipeVariable>(textInfos, originalVar, editedVar, (o, v) => o.TextInfos = v);
                }

                // Get, delete and update address the variable by class name and variable name,
                // while insert needs only the class name; for class "Mix" and variable "Temp", the
                // getter calls GetRecipeVariable("Mix", "Temp").
                WriteObjToSystems(systemLeft, systemRight, originalVar, editedVar, copyState,
                    s => s.GetRecipeVariable(classCon.Name, varObj.Name),
                    s => s.DeleteRecipeVariable(classCon.Name, varObj.Name),
                    (s, o) => s.InsertRecipeVariable(classCon.Name, o),
                    (s, o) => s.UpdateRecipeVariable(classCon.Name, varObj.Name, o));
            }
        }

        /// <summary>
        /// Works like the variable saver but without text infos; each sub-recipe is addressed by
        /// class name plus the node's Name.
        /// </summary>
        private void SaveSubRecpies(CompareContainer classCon)
        {
            if (classCon is null || (classCon.FindFirstOf(CompareObjectType.SubRecipes) is not CompareContainer subRecipeCon))
            {
                return;
            }
            foreach (CompareObject subRecipeObj in subRecipeCon.FindAllOfFirstLevelChilds(CompareObjectType.SubRecipe))
            {
                var originalSubRecipe = subRecipeObj.ObjectLeft as SubRecipe;
                var editedSubRecipe = subRecipeObj.ObjectRight as SubRecipe;
                CopyState copyState = subRecipeObj.CopyState | subRecipeObj.PastePropertiesToObjects();

                WriteObjToSystems(systemLeft, systemRight, originalSubRecipe, editedSubRecipe, copyState,
                    s => s.GetSubRecipe(classCon.Name, subRecipeObj.Name),
                    s => s.DeleteSubRecipe(classCon.Name, subRecipeObj.Name),
                    (s, o) => s.InsertSubRecipe(classCon.Name, o),
                    (s, o) => s.UpdateSubRecipe(classCon.Name, subRecipeObj.Name, o));
            }
        }

        private void SaveClass(CompareContainer classCon)
        {
            if (classCon is null)
            {
                return;
            }
            var originalClass = classCon.ObjectLeft as Recipe;
            var editedClass = classCon.ObjectRight as Recipe;
            CopyState copyState = classCon.CopyState | classCon.PastePropertiesToObjects();

            var textInfos = classCon.FindFirstOf(CompareObjectType.TextInfos) as CompareTextInfos;
            // Class text infos pass the same support check as variable text infos, here against
            // Recipe.TextInfos.
            if (typeof(Recipe).GetProperty(nameof(Recipe.TextInfos)).IsSupportedByBoth(classCon.DbInfo))
            {
                copyState |= Lambda.SaveTextInfos<Recipe>(textInfos, originalClass, editedClass, (o, v) => o.TextInfos = v);
            }

            // Recipes are keyed by the class node's Name alone, and insert takes only the recipe.
            WriteObjToSystems(systemLeft, systemRight, originalClass, editedClass, copyState,
                s => s.GetRecipe(classCon.Name),
                s => s.DeleteRecipe(classCon.Name),
                (s, o) => s.InsertRecipe(o),
                (s, o) => s.UpdateRecipe(classCon.Name, o));
        }

        /// <summary>
        /// Only get and update delegates are passed, since the configuration getter takes no key.
        /// </summary>
        private void SaveConfiguration(CompareObject configCon)
        {
            if (configCon is null)
            {
                return;
            }
            var originalRecipeConfiguration = configCon.ObjectLeft as RecipeConfiguration;
            var editedRecipeConfiguration = configCon.ObjectRight as RecipeConfiguration;
            CopyState copyState = configCon.CopyState | configCon.PastePropertiesToObjects();

            WriteObjToSystems(systemLeft, systemRight, originalRecipeConfiguration, editedRecipeConfiguration, copyState,
                s => s.GetRecipeConfiguration(), (s, o) => s.UpdateRecipeConfiguration(o));
        }
    }
}
