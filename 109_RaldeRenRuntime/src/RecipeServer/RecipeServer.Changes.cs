/*
 * Fetches the change history of a recipe class and converts each change into a remote record.
 * Changes come either from the live recipe data manager or, when a file name is given, from
 * storage through the storage handler. Two nested helpers support the class: a filter that matches
 * stored recipe data by class name, and an enumerator that walks nested sub-recipe definitions and
 * produces one task per enabled sub-recipe.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Assemblies;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.RemoteService;
using RaldeRen.SystemLogging;
using System.Collections.Concurrent;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.RecipeServer
{
    public partial class RecipeServer : RuntimeServerWithLogAsync<RaldeRen.ProjectFileModel.RecipeSystem, RecipeSystemTraceGroups, RecipesLoggingEventManager>, IRecipeServer, IRecipeNotes, IClientDisconnectedCallback
    {
        /// <summary>
        /// Matches when the stored data's class name equals the held recipe's name, so recipe must
        /// be assigned before MatchesRecipe is used.
        /// </summary>
        private sealed class RecipeClassFilter
        {
            public Recipe recipe;

            internal bool MatchesRecipe((IStoredRecipeData, RemRecipeActionSuccess) sr)
            {
                return sr.Item1.RecipeInfo.ClassName == recipe.Name;
            }
        }

        private sealed class SubRecipeCallEnumerator<T>
        {
            public RecipeServer server;
            public Func<Recipe, Task<T>> callForRecipe;

            /// <summary>
            /// Lazy depth-first walk, so callForRecipe runs only as the caller enumerates. For
            /// sub-recipe B whose own list holds C, it yields the call for B first and then the
            /// call for C. The walk stops once depth exceeds 100: that collection is logged and
            /// yields nothing.
            /// </summary>
            internal IEnumerable<Task<T>> EnumerateCalls(SubRecipeCollection recipes, int depth = 0)
            {
                if (recipes != null)
                {
                    if (depth > 100)
                    {
                        // Logs the name of the parent recipe whose nested collection went past the
                        // depth limit.
                        TraceSource.LogRecipeStructureTooDeep(100, ((recipes as RaldeRen.ProjectFileModel.Internals.HierarchicalKeyedCollection<Recipe, string, SubRecipe>).Parent).Name);
                    }
                    else
                    {
                        foreach (var subRecipeDef in recipes)
                        {
                            // A definition naming a recipe that is not in the system is logged at
                            // the else branch and skipped.
                            if (server.System.Recipes.GetValueOrDefault(subRecipeDef.RecipeName) is { } subRecipe)
                            {
                                if (!subRecipe.Enabled)
                                {
                                    TraceSource.TraceInformation(RecipeSystemTraceGroups.Configuration, $"Recipe definition '{subRecipeDef.RecipeName}' is not executed when disabled.");
                                    // Skipping here also skips the disabled recipe's own
                                    // sub-recipes, because the recursion below is never reached.
                                    continue;
                                }
                                // recipe executed by callForRecipe below
                                yield return callForRecipe(subRecipe);

                                // Nested sub-recipes are followed only when the recipe includes
                                // them in the file.
                                if (subRecipe.SubRecipes is { } && subRecipe.IncludeSubRecipesInFile)
                                {
                                    foreach (var element in EnumerateCalls(subRecipe.SubRecipes, depth + 1))
                                        yield return element;
                                }
                            }
                            else
                            {
                                TraceSource.LogRecipeClassDoesNotExist(subRecipeDef.RecipeName);
                            }
                        }
                    }
                }
            }
        }

        /// <inheritdoc cref="IRecipeServer.GetRecipeChangesAsync"/>
        public async Task<RemRecipeChange[]> GetRecipeChangesAsync(ExecutingUserInfo executingUserInfo, string fileName, string className, RemClause[] filter)
        {
            // An unknown class name returns null rather than an empty array.
            if (!TryGetInternalRecipeDefinition(className, out var recipe, false))
                return null;

            IEnumerable<IRecipeChange> allChanges = null;
            try
            {
                // Class clauses choose which class names to query. Data clauses are passed only to
                // the storage handler.
                var (classFilter, dataFilter) = RecipeClassExtensions.SplitClassNames(filter);
                var classNames = recipe.GetFilteredClassNames(classFilter);
                // With no file name, changes come from the live data manager and the data clauses
                // are not applied.
                if (string.IsNullOrEmpty(fileName))
                    allChanges = recipeDataManager.GetChanges(executingUserInfo, classNames);
                else
                {
                    // Queries every class name at the same time and flattens the per-class change
                    // lists into one sequence.
                    allChanges = await InvokeInStorageHandlerAsync(recipe, async handler =>
                        (await Task.WhenAll(classNames.Select(clsName => handler.GetRecipeChangesAsync(fileName, clsName, dataFilter))).ConfigureAwait(false))
                                                                    .SelectMany(c => c.changes)).ConfigureAwait(false);
                }
            }
            catch(Exception ex)
            {
                // On failure the exception is logged and swallowed, so allChanges stays null and
                // the caller gets null.
                TraceSource.WriteLine(DebugTraceLevel.Error, RecipeSystemTraceGroups.Changes, $"Exception occurred while retrieving recipe changes from file/buffer: {ex}");
            }
            // Each variable name is formatted together with its indices.
            return allChanges?.Select(change => new RemRecipeChange()
            {
                VariableName = FormatVariableName(change.VariableName, change.Indices),
                Timestamp = change.Timestamp,
                MachineName = change.Machine,
                NewValue = change.NewValue,
                PreviousValue = change.PreviousValue,
                UserName = change.User
            }).ToArray();
        }
    }
}
