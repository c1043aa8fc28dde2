using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.RecipeServer
{
    // The sub-recipe and default-value steps that the set, get, set-values and set-default-values
    // paths of the recipe server call.
    public partial class RecipeServer
    {
        /// <summary>
        /// Writes the buffer of one sub-recipe to the process, after its parent was written.
        /// </summary>
        private async Task<(RemRecipeResultData, RecipeData?)> SetRecipeInSubRecipeAsync(ExecutingUserInfo executingUserInfo,
            RecipeData? parentData, Recipe recipe, SubRecipe subRecipe)
        {
            var (recipeData, errors) = await recipeDataManager.SetAsync(executingUserInfo, recipe.Name).ConfigureAwait(false);
            if (recipeData is null)
            {
                return (executingUserInfo.CreateRecipeErrorResultData(recipe, string.Empty,
                    RemRecipeActionSuccess.NoBufferedValues, RemRecipeMemberErrorCode.Unknown), null);
            }

            return (await OnRecipeSetToProcessAsync(executingUserInfo, recipeData.GetBufferInfo(), recipe, errors)
                .ConfigureAwait(false), recipeData);
        }

        /// <summary>
        /// Reads the values of one sub-recipe from the process into its buffer, after its parent was read.
        /// </summary>
        private async Task<(RemRecipeResultData, RecipeData?)> GetRecipeInSubRecipeAsync(ExecutingUserInfo executingUserInfo,
            RecipeData? parentData, Recipe recipe, SubRecipe subRecipe)
        {
            var (recipeData, errors) = await recipeDataManager.GetAsync(executingUserInfo, recipe).ConfigureAwait(false);
            return (await OnRecipeGetToBufferAsync(executingUserInfo, recipeData.GetBufferInfo(), recipe, errors)
                .ConfigureAwait(false), recipeData);
        }

        /// <summary>
        /// Sets the values the root recipe does not hold in a sub-recipe stored in the same file. The members the
        /// sub-recipe takes replace the root's entries in <paramref name="rootMembersResult"/>.
        /// </summary>
        private async Task<RemRecipeResultData> OnLoadedLoadedSubRecipeSetterAsync(ExecutingUserInfo executingUserInfo,
            Recipe subRecipe, (string variableName, object value)[] values, Dictionary<string, RemRecipeMemberResult> rootMembersResult)
        {
            var (bufferInfo, results, _) = await recipeDataManager.SetValuesAsync(executingUserInfo, subRecipe, values)
                .ConfigureAwait(false);
            var takenResults = results.Where(r => r.ErrorCode == RemRecipeMemberErrorCode.Succeeded).ToArray();
            foreach (var memberResult in takenResults)
            {
                rootMembersResult[memberResult.VariableName] = memberResult;
            }

            return await OnRecipeSetToBufferAsync(executingUserInfo, bufferInfo, subRecipe, takenResults).ConfigureAwait(false);
        }

        /// <summary>
        /// Default values of a server-side recipe: a recipe that has no buffer yet first loads its initial recipe
        /// from storage, so that the defaults are applied to the values loaded before.
        /// </summary>
        private async Task<((RemRecipeResultData resultData, IBufferInfo bufferInfo) localRecipeData, RemRecipeResultData[] subRecipeData)>
            LoadFromStorageAndApplyDefaultValuesAsync(ExecutingUserInfo executingUserInfo, Recipe recipe,
                RemRecipeDefaultValueSource defaultValueSource, bool recursive)
        {
            var hasBuffer = recipeDataManager.GetBufferInfos(GetDataOwner(recipe.Name, executingUserInfo))
                .Any(b => b.ClassName == recipe.Name);
            if (!hasBuffer && !string.IsNullOrEmpty(recipe.InitialRecipeName))
            {
                var storageHandler = await GetStorageHandlerAsync(recipe).ConfigureAwait(false);
                if (storageHandler is not null)
                {
                    await LoadRecipeToBufferAsync(recipe, executingUserInfo, storageHandler, recipe.InitialRecipeName)
                        .ConfigureAwait(false);
                }
            }

            var subResult = new List<RemRecipeResultData>();
            var localRecipeData = await ApplyDefaultValuesAsync(executingUserInfo, recipe, defaultValueSource, recursive, subResult, 0)
                .ConfigureAwait(false);
            return (localRecipeData, subResult.ToArray());
        }

        /// <summary>
        /// Sets the buffer of a recipe to its default values; with <paramref name="recursive"/> also those of its
        /// sub-recipes, whose results are added to <paramref name="subResult"/> (each before its own sub-recipes).
        /// </summary>
        private async Task<(RemRecipeResultData resultData, IBufferInfo bufferInfo)> ApplyDefaultValuesAsync(
            ExecutingUserInfo executingUserInfo, Recipe recipe, RemRecipeDefaultValueSource defaultValueSource, bool recursive,
            List<RemRecipeResultData> subResult, int depth)
        {
            var (bufferInfo, values) = recipeDataManager.SetDefaultValues(executingUserInfo, recipe, defaultValueSource);
            var resultData = await OnRecipeSetToBufferAsync(executingUserInfo, bufferInfo, recipe, values).ConfigureAwait(false);

            if (recursive && recipe.SubRecipes.IsNotNullOrEmpty())
            {
                if (CheckRecursionDepth(executingUserInfo, recipe, depth + 1, out var recursionError))
                {
                    subResult.Add(recursionError);
                }
                else
                {
                    foreach (SubRecipe sub in recipe.SubRecipes)
                    {
                        if (!TryGetInternalRecipeDefinition(sub.RecipeName, out var subRecipe, true))
                        {
                            subResult.Add(executingUserInfo.CreateRecipeDoesNotExistErrorResultData(sub.RecipeName));
                            continue;
                        }

                        var index = subResult.Count;
                        var subRecipeData = await ApplyDefaultValuesAsync(executingUserInfo, subRecipe, defaultValueSource, recursive,
                            subResult, depth + 1).ConfigureAwait(false);
                        subResult.Insert(index, subRecipeData.resultData);
                    }
                }
            }

            return (resultData, bufferInfo);
        }
    }
}
