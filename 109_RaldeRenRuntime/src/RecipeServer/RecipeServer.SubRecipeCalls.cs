/*
 * Runs an operation over a recipe's nested sub-recipes and gathers the results into flat arrays,
 * and handles per-client cleanup and recipe class info lookups for the recipe server. Sub-recipes
 * are resolved by name through System.Recipes, and each nesting level is checked against
 * CheckRecursionDepth before it is walked. One walk runs siblings concurrently and passes each
 * call's returned RecipeData on to that recipe's children. The other walk yields calls depth-first
 * for file inclusion and skips sub-recipe names that do not resolve.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.SystemLogging;

namespace RaldeRen.Runtime.RecipeServer
{
    public partial class RecipeServer : RuntimeServerWithLogAsync<RecipeSystem, RecipeSystemTraceGroups, RecipesLoggingEventManager>, IRecipeServer, IRecipeNotes, IClientDisconnectedCallback
    {
        #region Virtual BufferInfo

        /// <summary>
        /// Recipe info for a recipe that has no stored buffer. ClassName comes from the recipe
        /// definition, Name from the given recipe name, and the saving user and machine are read
        /// from the executing user info.
        /// </summary>
        private class VirtualBufferInfo : IBufferInfo, IRecipeInfo
        {
            private readonly ExecutingUserInfo info;

            public VirtualBufferInfo(ExecutingUserInfo info, string recipeName, string description, Recipe recipe)
            {
                ClassName = recipe.Name;
                Name = recipeName;
                Description = description;
                this.info = info;
                // LastSaved is fixed when the object is created and has no setter.
                LastSaved = FastDateTimeOffset.Now;
            }

            public string ClassName { get; }

            public string Name { get; }

            public string Description { get; }

            public string LastSavedByUser => info.UserName;

            public string LastSavedFromMachine => info.MachineName;

            public DateTimeOffset LastSaved { get; }

            /// <summary>
            /// Always reports no pending changes and no update history, so the update fields are
            /// MinValue and empty strings.
            /// </summary>
            public bool HasChangesForPLC => false;
            public bool HasChangesForFile => false;

            public DateTimeOffset LastUpdate => DateTimeOffset.MinValue;
            public string LastUpdateByUser => string.Empty;
            public string LastUpdateFromMachine => string.Empty;
        }

        #endregion

        /// <summary>
        /// Calls callForRecipe for each sub-recipe and recurses into its own sub-recipes. It
        /// returns one result per call, plus an error result for each sub-recipe that is missing or
        /// disabled. A null collection yields an empty array.
        /// </summary>
        private async Task<RemRecipeResultData[]> CallInSubRecipesAsync(ExecutingUserInfo executingUserInfo, SubRecipeCollection recipes, RecipeData? parentData, Func<Recipe, SubRecipe, RecipeData?, Task<(RemRecipeResultData, RecipeData?)>> callForRecipe, int depth = 0)
        {                       
            if (recipes == null)
            {
                return Array.Empty<RemRecipeResultData>();
            }

            // If the depth check fails, the only result for this level is the recursion error, and
            // no sub-recipe at this level is called.
            if (CheckRecursionDepth(executingUserInfo, recipes.Parent, depth, out var recursionError))
            {
                return new[] { recursionError! };
            }

            // Task.WhenAll keeps the order of the input, so the flattened array lists each
            // sub-recipe's own result followed by its descendants' results, in collection order.
            return (await Task.WhenAll(recipes.Select(async sub =>
            {
                var subRecipe = System.Recipes.GetValueOrDefault(sub.RecipeName);
                if (subRecipe == null)
                {
                    TraceSource.LogRecipeClassDoesNotExist(sub.RecipeName);
                    return new[] { executingUserInfo.CreateRecipeDoesNotExistErrorResultData(sub.RecipeName) };
                }
                
                // A disabled definition produces the same "does not exist" error result as a
                // missing one.
                if (!subRecipe.Enabled)
                {
                    TraceSource.TraceInformation(RecipeSystemTraceGroups.Configuration, "Recipe definition '" + sub.RecipeName + "' is not executed when disabled.");
                    return new[] { executingUserInfo.CreateRecipeDoesNotExistErrorResultData(sub.RecipeName) };
                }

                var result = await callForRecipe(subRecipe, sub, parentData).ConfigureAwait(false);                
                if (subRecipe.SubRecipes != null)
                {
                    // The RecipeData returned by this call becomes the parent data for the
                    // children, so data flows down each branch.
                    var subRes = await CallInSubRecipesAsync(executingUserInfo, subRecipe.SubRecipes, result.Item2, callForRecipe, ++depth).ConfigureAwait(false);
                    return new[]{
                        new[] { result.Item1 },
                        subRes
                    }.SelectMany(r => r).ToArray();
                }
                return new[] { result.Item1 };
            }))).SelectMany(r => r).ToArray();
        }

        /// <summary>
        /// Returns nothing unless the recipe includes sub-recipes in its file. Otherwise it
        /// collects callForRecipe results for every resolvable descendant.
        /// </summary>
        private Task<T[]> CallInSubRecipesWhileIncludeSubRecipesInFileAsync<T>(Recipe recipe, Func<Recipe, Task<T>> callForRecipe)
        {
            if (recipe == null || !recipe.IncludeSubRecipesInFile || recipe.SubRecipes == null)
            {
                return Task.FromResult(Array.Empty<T>());
            }

            // Lazy pre-order iterator: each sub-recipe's call is yielded before the calls of its
            // children.
            IEnumerable<Task<T>> CallForSubClasses(SubRecipeCollection recipes, int depth = 0)
            {
                foreach (SubRecipe sub in recipes)
                {
                    var subRecipe = System.Recipes.GetValueOrDefault(sub.RecipeName);
                    if (subRecipe == null)
                    {
                        // not existent subrecipe
                        continue;
                    }

                    yield return callForRecipe(subRecipe);

                    // Uses default user info and discards the error, so exceeding the depth only
                    // stops descending and produces no result entry.
                    if (subRecipe.SubRecipes != null && CheckRecursionDepth(default, recipes.Parent, depth, out _) == false)
                    {
                        foreach (Task<T> subRes in CallForSubClasses(subRecipe.SubRecipes, ++depth))
                        {
                            yield return subRes;
                        }
                    }
                }
            }

            // WhenAll enumerates the iterator, which starts every call, and returns the results in
            // pre-order.
            return Task.WhenAll(CallForSubClasses(recipe.SubRecipes, 0));
        }

        /// <summary>
        /// Drops the client's change handlers, informs the data manager, and releases every recipe
        /// lock the client holds.
        /// </summary>
        public Task ClientDisconnected(Guid clientId)
        {
            recipeBufferChangedHandlers.TryRemove(clientId, out _);
            recipeNotesChangedHandlers.TryRemove(clientId, out _);

            recipeDataManager.ClientRemoved(clientId);

            // With no lock manager there is nothing to unlock, so the method completes at once.
            return recipeLock?.UnlockAllRecipesAsync(clientId) ?? Task.CompletedTask;
        }

        public Task<RemRecipeClassInfo[]> GetRecipeClassInfosAsync(string[] recipeClasses)
        {
            var result = new RemRecipeClassInfo[recipeClasses.Length];
            for (int i = 0; i < recipeClasses.Length; ++i)
            {
                var recipeClass = recipeClasses[i];
                // The output keeps the input order and length. An unknown class gets a placeholder
                // that holds only its name.
                result[i] = recipeClassInfos.TryGetValue(recipeClass, out var info) ? info : new RemRecipeClassInfo() { Class = recipeClass };
            }

            return Task.FromResult(result);
        }
    }
}
