/*
 * Loads stored recipe data from a storage handler into the runtime buffer, in two steps. The first
 * overload loads the parent recipe and, when the recipe keeps its sub-recipes in the same file,
 * every sub-recipe entry in one call. It hands back those raw entries with the parent's buffered
 * RecipeData. The second overload is then run once per sub-recipe: it picks that class's entry
 * from the array and attaches it to the already-loaded parent data. Any failure returns an error
 * result whose members are all marked Unknown, with null in place of the data.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.SystemLogging;

namespace RaldeRen.Runtime.RecipeServer
{
    public partial class RecipeServer : RuntimeServerWithLogAsync<RecipeSystem, RecipeSystemTraceGroups, RecipesLoggingEventManager>, IRecipeServer, IRecipeNotes, IClientDisconnectedCallback
    {
        /// <summary>
        /// Returns the buffer-load result, the parent RecipeData, and the raw sub-recipe entries.
        /// The entries are null when the recipe does not include sub-recipes in its file.
        /// </summary>
        private async Task<(RemRecipeResultData, RecipeData, (IStoredRecipeData recipeData, RemRecipeActionSuccess success)[])> LoadRecipeToBufferAsync([NotNull] Recipe recipe, [NotNull] ExecutingUserInfo executingUserInfo, [NotNull] IRecipeStorageHandler storageHandler, [NotNull] string fileName)
        {
            TraceSource.TraceVerbose(RecipeSystemTraceGroups.Load,
                $"Loading recipe data, of class '{recipe.Name}' from '{fileName}' to buffer");

            // A null storageHandler throws ArgumentNullException instead of returning an error
            // result.
            if (storageHandler == null)
            {
                throw new ArgumentNullException(nameof(storageHandler));
            }

            (IStoredRecipeData data, RemRecipeActionSuccess success, (IStoredRecipeData recipeData, RemRecipeActionSuccess success)[] subRecipes) loadedItems;
            // The sub-class names tell the storage handler which extra entries to read from the
            // same file.
            if (recipe.IncludeSubRecipesInFile)
            {
                loadedItems = await storageHandler.LoadAsync(executingUserInfo, fileName, recipe.Name, recipe.GetSubClassNames()).ConfigureAwait(false);
            }
            else
            {
                var loadedItem = await storageHandler.LoadAsync(executingUserInfo, fileName, recipe.Name).ConfigureAwait(false);
                // Item1 is the stored data and Item2 its load status.
                loadedItems = (loadedItem.Item1, loadedItem.Item2, null);
            }

            // Passes the storage handler's own status on, so the caller sees why the load failed.
            if (loadedItems.data == null)
            {
                return (executingUserInfo.CreateRecipeErrorResultData(recipe, fileName, loadedItems.success,
                    RemRecipeMemberErrorCode.Unknown), null, null);
            }

            RecipeData recipeData;
            // Turns the stored data into buffer data plus per-member results. A null buffer means
            // it could not be applied, which is reported as UnknownError.
            var (recipeDataTmp, memberResults) = recipeDataManager.SetLoadedData(executingUserInfo, recipe, loadedItems.data);
            recipeData = recipeDataTmp;
            if (recipeData == null)
            {
                return (executingUserInfo.CreateRecipeErrorResultData(recipe, fileName, RemRecipeActionSuccess.UnknownError,
                    RemRecipeMemberErrorCode.Unknown), null, null);
            }

            // The result comes from OnRecipeLoadedToBufferAsync, using the buffer info and the
            // member results.
            return (
                await OnRecipeLoadedToBufferAsync(executingUserInfo, recipeData.GetBufferInfo(), recipe, memberResults).ConfigureAwait(false),
                recipeData,
                loadedItems.subRecipes);
        }

        /// <summary>
        /// parentRecipeData must be the data returned by the first overload. storedSubRecipeData is
        /// the array that overload returned.
        /// </summary>
        private async Task<(RemRecipeResultData, RecipeData)> LoadRecipeToBufferAsync([NotNull] Recipe recipe, [CanBeNull] RecipeData parentRecipeData, [NotNull] ExecutingUserInfo executingUserInfo, [NotNull] string fileName, (IStoredRecipeData recipeData, RemRecipeActionSuccess success)[] storedSubRecipeData)
        {
            if (parentRecipeData == null)
            {
                // This should never happen. Parent recipe is always loaded before sub recipe.
                return (executingUserInfo.CreateRecipeErrorResultData(recipe, fileName, RemRecipeActionSuccess.UnknownError,
                    RemRecipeMemberErrorCode.Unknown), null);
            }

            // A missing class name gives the default tuple, so storedRecipeData is null and the
            // status is the enum's default value. When the entry exists but has no data, its real
            // load status is carried on.
            var (storedRecipeData, storedRecipeDataSuccess) =
                storedSubRecipeData.FirstOrDefault(sr => sr.recipeData.RecipeInfo.ClassName == recipe.Name);

            if (storedRecipeData == null)
            {
                return (executingUserInfo.CreateRecipeErrorResultData(recipe, fileName, storedRecipeDataSuccess,
                    RemRecipeMemberErrorCode.Unknown), null);
            }

            // This overload of SetLoadedData links the sub-recipe data to the parent instead of
            // taking user info.
            var (data, memberResults) = recipeDataManager.SetLoadedData(recipe, storedRecipeData, parentRecipeData);

            if (data == null)
            {
                return (executingUserInfo.CreateRecipeErrorResultData(recipe, fileName, RemRecipeActionSuccess.UnknownError,
                    RemRecipeMemberErrorCode.Unknown), null);
            }

            // Returns only the result and the data, because sub-recipes have no further entries to
            // pass down.
            return (
                await OnRecipeLoadedToBufferAsync(executingUserInfo, data.GetBufferInfo(), recipe, memberResults)
                    .ConfigureAwait(false),
                data
            );
        }
    }
}
