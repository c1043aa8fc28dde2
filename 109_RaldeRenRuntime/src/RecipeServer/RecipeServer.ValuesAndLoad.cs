/*
 * Reads, writes and loads the values of recipe classes, and passes process-side value changes on
 * to the recipe buffers. Reads ask the data manager first, and when a recipe includes its
 * sub-recipes in its file, any names the root doesn't know are asked of the sub-recipes and
 * written back by their original index. Writes and client loads hold a per-client lock from
 * recipeLock, taken before the work and released in a finally block. Writes then set process
 * values or save to storage when the recipe asks for it. Process changes lock the root recipe
 * under the server client id and queue saves through a throttled handler kept per root recipe in
 * throttledSaveHandlers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.SystemLogging;

namespace RaldeRen.Runtime.RecipeServer
{
    public partial class RecipeServer : RuntimeServerWithLogAsync<RecipeSystem, RecipeSystemTraceGroups, RecipesLoggingEventManager>,
        IRecipeNotes, IClientDisconnectedCallback, IRecipeServer
    {
        /// <summary>
        /// Builds the default variable list for reads: an empty array for a disabled recipe,
        /// otherwise the names of enabled items plus sub-recipe contributions. Example: items A
        /// (enabled) and B (disabled), and one enabled separately stored sub-recipe whose file name
        /// variable is X, gives [A, X].
        /// </summary>
        private async Task<string[]> GetRecursiveEnabledRecipeVariableNamesAsync(Recipe recipe)
        {
            if (!recipe.Enabled)
            {
                return Array.Empty<string>();
            }
            var variableNames = new List<string>();
            variableNames.AddRange(recipe.Items.Where(itm => itm.Enabled).Select(itm => itm.Name));
            if (recipe.IncludeSubRecipesInFile)
            {
                // Each visited sub-recipe yields its own array, which is flattened into the result
                // once all are collected.
                var recursiveNames = await CallInSubRecipesWhileIncludeSubRecipesInFileAsync<string[]>(recipe, subRecipe =>
                {
                    var subRecipeItemNames = subRecipe.Items.Where(itm => itm.Enabled && !string.IsNullOrEmpty(itm.Name))
                        .Select(itm => itm.Name);
                    // A sub-recipe whose own sub-recipes are stored separately also contributes
                    // the variables holding their file names.
                    if (!subRecipe.IncludeSubRecipesInFile && subRecipe.SubRecipes is not null)
                    {
                        return Task.FromResult(subRecipeItemNames.Concat(subRecipe.SubRecipes.Where(ssr => ssr.Enabled
                         && !string.IsNullOrEmpty(ssr.RecipeFileNameVariableFullName))
                        .Select(subSubRecipe => subSubRecipe.RecipeFileNameVariableFullName)).ToArray());
                    }
                    return Task.FromResult(subRecipeItemNames.ToArray());
                }).ConfigureAwait(false);
                variableNames.AddRange(recursiveNames.SelectMany(s => s));
            }
            else if (recipe.SubRecipes is not null)
            {
                // Sub-recipes kept in their own files add only the variables that hold their file
                // names, not their item names.
                variableNames.AddRange(recipe.SubRecipes.Where(sr => sr.Enabled)
                        .Select(subRecipe => subRecipe.RecipeFileNameVariableFullName));
            }
            return variableNames.ToArray();
        }

        /// <summary>
        /// A null variableNames reads every name from GetRecursiveEnabledRecipeVariableNamesAsync.
        /// An unknown or disabled class, or any exception (which is logged), yields an empty array
        /// rather than per-member errors.
        /// </summary>
        public async Task<RemRecipeValue[]> GetRecipeValuesAsync(ExecutingUserInfo executingUserInfo,
            string className, string[] variableNames)
        {
            try
            {
                if (!this.TryGetInternalRecipeDefinition(className, out var recipe, true))
                {
                    return Array.Empty<RemRecipeValue>();
                }

                variableNames ??= await GetRecursiveEnabledRecipeVariableNamesAsync(recipe).ConfigureAwait(false);
                // returnValues lines up with variableNames, and unknownMembers pairs each name the
                // root could not resolve with its index in that array.
                var (_, returnValues, unknownMembers) =
                    await this.recipeDataManager.GetValuesAsync(executingUserInfo, recipe, variableNames)
                    .ConfigureAwait(false);
                if (recipe.IncludeSubRecipesInFile)
                {
                    var unknownMemberNames= unknownMembers.Select(t => t.variableName).ToArray();
                    var recursiveResults = await CallInSubRecipesWhileIncludeSubRecipesInFileAsync(
                        recipe, async subRecipe =>
                        {
                            // The sub-recipe is asked for the unknown names in unknownMembers
                            // order, so Zip can pair each answer with the index of the root entry
                            // it replaces. A null values array counts as no answers.
                            var result = (await this.recipeDataManager.GetValuesAsync(executingUserInfo, subRecipe, unknownMemberNames)
                            .ConfigureAwait(false)).values?.Zip(unknownMembers,
                                (recVal, nameIndexTuple) => (recVal, nameIndexTuple.index)).ToArray() ??
                                Array.Empty<(RemRecipeValue recVal, int index)>();
                            return result;
                        }).ConfigureAwait(false);
                    // Example: names [A, B, C] where the root lacks B (index 1). A sub-recipe
                    // value for B overwrites returnValues[1]. MemberNotFound answers are skipped
                    // so the root's entry stays, and if several sub-recipes answer, the one
                    // enumerated last wins.
                    foreach(var (recVal, index) in recursiveResults.SelectMany(r => r)
                        .Where(v => v.recVal.ErrorCode != RemRecipeMemberErrorCode.MemberNotFound))
                    {
                        returnValues[index] = recVal;
                    }
                }
                return returnValues;
            }
            catch (Exception ex)
            {
                TraceSource.LogUnknownException(ex, RecipeSystemTraceGroups.Get);
            }
            return Array.Empty<RemRecipeValue>();

        }

        /// <summary>
        /// The result starts as InvalidParameter and is only replaced by the buffer result at the
        /// end. Null input, an unknown or disabled class, or a lock held by another client returns
        /// early before the lock is taken, so the finally unlock runs only after a successful lock.
        /// </summary>
        public async Task<RemRecipeActionAsyncResult> SetRecipeValuesAsync(ExecutingUserInfo executingUserInfo,
            string className, (string variableName, object value)[] variables)
        {
            var result = new RemRecipeActionAsyncResult
            {
                Data = new RemRecipeResultData
                { Class = className, Error = RemRecipeActionSuccess.InvalidParameter }
            };

            if (variables is null)
            {
                result.Data.Error = RemRecipeActionSuccess.InvalidParameter;
                return result;
            }

            if (!this.TryGetInternalRecipeDefinition(className, out var recipe, true))
            {
                result.Data.Error = RemRecipeActionSuccess.FileNotFound;
                return result;
            }
            if (!await this.recipeLock.TryLockRecipeAsync(recipe, executingUserInfo.ClientId).ConfigureAwait(false))
            {
                result.Data.Error = RemRecipeActionSuccess.Locked;
                return result;
            }
            try
            {
                (var recipeInfo, var changedValuesResult, var unknownMemberValues) = 
                    await recipeDataManager.SetValuesAsync(executingUserInfo, recipe, variables)
                    .ConfigureAwait(false);
                // Names the root recipe rejected are offered to the sub-recipes in the same file.
                // The dictionary keyed by variable name lets the sub-recipe setter replace the
                // root's per-member results. Duplicate variable names make ToDictionary throw,
                // which ends in HasMemberErrors.
                if (recipe.IncludeSubRecipesInFile && unknownMemberValues is not null)
                {
                    var unknownValues = unknownMemberValues.Select(t => t.item).ToArray();
                    var rootMembersResult = changedValuesResult.ToDictionary(x => x.VariableName, x => x);
                    var subRecipesResult = await CallInSubRecipesWhileIncludeSubRecipesInFileAsync<RemRecipeResultData>(
                            recipe, subRecipe => OnLoadedLoadedSubRecipeSetterAsync(executingUserInfo, subRecipe,
                                unknownValues, rootMembersResult)).ConfigureAwait(false);
                    // Rebuilt from the dictionary so the entries updated by the sub-recipes reach
                    // the buffer notification.
                    changedValuesResult = rootMembersResult.Values.ToArray();
                    result.SubRecipesData = subRecipesResult.ToArray();
                }
                result.Data = await OnRecipeSetToBufferAsync(executingUserInfo, recipeInfo, recipe, changedValuesResult)
                    .ConfigureAwait(false);
                (var hasChangesForFile, var hasChangesForPlc) = await HandleRecipeValueChangesAsync
                    (executingUserInfo, recipe, recipeInfo).ConfigureAwait(false);
                result.Data.HasChangesForFile = hasChangesForFile;
                result.Data.HasChangesForPlc = hasChangesForPlc;
            }
            catch (Exception ex)
            {
                TraceSource.LogUnknownException(ex, RecipeSystemTraceGroups.Set);
                result.Data.Error = RemRecipeActionSuccess.HasMemberErrors;
            }
            finally
            {
                await this.recipeLock.UnlockRecipeAsync(className,
                     executingUserInfo.ClientId, false).ConfigureAwait(false);
            }

            return result;
        }
        /// <summary>
        /// Handles a ValueFromFile to a recipes with SaveRecipeValuesOnChange = true or a a ValueFromProcess to a recipe with 
        /// SetRecipeValuesToProcessOnChange = true 
        /// </summary>
        /// <param name="executingUserInfo"></param>
        /// <param name="recipe"></param>
        /// <param name="recipeInfo"></param>
        /// <returns>(hasChangesForFile, hasChangesForPlc)</returns>
        private async Task<(bool, bool)> HandleRecipeValueChangesAsync(ExecutingUserInfo executingUserInfo,Recipe recipe, IBufferInfo recipeInfo)
        {
            // When neither option applies, the buffer's own change flags are returned unchanged.
            bool hasChangesForFile = recipeInfo.HasChangesForFile;
            bool hasChangesForPlc = recipeInfo.HasChangesForPLC;
            if (recipe.SetRecipeValuesToProcessOnChange && recipeInfo.HasChangesForPLC)
            {
                var setResult = await SetRecipeInternalAsync(executingUserInfo.RemoveClientId(), recipe)
                    .ConfigureAwait(false);
                hasChangesForPlc = setResult.Data.HasChangesForPlc;
                hasChangesForFile = setResult.Data.HasChangesForFile;
            }
            // Saving needs InitialRecipeName, which LoadRecipeAsync fills after a successful
            // server-side load. Because the save runs after the process set, its flags take
            // precedence when both run.
            if (recipe.SaveRecipeValuesOnChange && !string.IsNullOrEmpty(recipe.InitialRecipeName) && recipeInfo.HasChangesForFile)
            {
                var saveResult = await SaveRecipeInternalAsync(executingUserInfo.RemoveClientId(), recipe,
                                recipe.InitialRecipeName, recipe.InitialRecipeDescription,true).ConfigureAwait(false);
                hasChangesForPlc = saveResult.Data.HasChangesForPlc;
                hasChangesForFile = saveResult.Data.HasChangesForFile;
            }
            return (hasChangesForFile, hasChangesForPlc);
        }

        /// <summary>
        /// Applies one value change that came from the process. The lock is taken on the root
        /// recipe under the server client id. If another client holds it, the change is dropped and
        /// only an error is traced.
        /// </summary>
        internal async Task RecipeValueFromProcessChanged(RecipeData recipeData, Recipe recipe,
            (string name, object value) change)
        {
            var rootRecipeClass = recipeData.GetRootRecipe();
            if (!await this.recipeLock.TryLockRecipeAsync(rootRecipeClass, ServerSideConstants.ClientId))
            {
                TraceSource.TraceError(RecipeSystemTraceGroups.ValueChange,
                    $"Failed to set member change '{change.name}' of recipe class '{recipe.Name}(parent:{rootRecipeClass.Name})'!" +
                    " It is locked by other client!");
                return;
            }
            try
            {
                (var result, var newValue) = recipeData.SetNewValue(ServerSideConstants.UserInfo, change.name, change.value,
                    RecipeValueChangeSource.Process);
                // Members that fail to take the value are skipped silently, without a buffer
                // notification or a save.
                if (result != RemRecipeMemberErrorCode.Succeeded)
                {
                    return;
                }
                _ = await OnRecipeSetToBufferAsync(ServerSideConstants.UserInfo, recipeData.GetBufferInfo(), recipe,
                    new[] { new RemRecipeValue { ErrorCode = result, Value = newValue, VariableName = change.name } })
                    .ConfigureAwait(false);
                if (recipeData.SaveRecipeValuesOnChange && !string.IsNullOrEmpty(rootRecipeClass.InitialRecipeName) 
                    && recipeData.HasChangesForFile)
                {
                    TraceSource.TraceVerbose(RecipeSystemTraceGroups.Save,
                        $"Start Save Request, {rootRecipeClass.Name}(from {recipe.Name}) by value {change.name} change");
                    // Saves are queued per root recipe through its throttled handler rather than
                    // run inline. A new handler object is built on every call, but GetOrAdd keeps
                    // only the first one stored for that recipe.
                    this.throttledSaveHandlers.GetOrAdd(rootRecipeClass, new ThrottledTaskHandler<(ExecutingUserInfo, Recipe)>
                        (InvokeSaveAsync, 0, 10))
                        .Run((ServerSideConstants.UserInfo, rootRecipeClass));
                }
            }
            finally
            {
                // Unlocks the root recipe, on which the lock was taken.
                await this.recipeLock.UnlockRecipeAsync(rootRecipeClass.Name, ServerSideConstants.ClientId, false)
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Saves under the recipe's current initial name and description, which are read when the
        /// throttled run fires, not when it was queued.
        /// </summary>
        private Task InvokeSaveAsync((ExecutingUserInfo executingUserInfo, Recipe recipe) e)
        {
            TraceSource.TraceVerbose(RecipeSystemTraceGroups.Save, $"Save Recipe of class {e.recipe.Name}");
            return SaveRecipeInternalAsync(e.executingUserInfo, e.recipe, e.recipe.InitialRecipeName,
                e.recipe.InitialRecipeDescription, true);
        }

        /// <summary>
        /// Performs the loading of the stored recipe data of given class recursively and loads it into process via driver.
        /// </summary>
        /// <param name="executingUserInfo">The client user information who wants to load the recipe.</param>
        /// <param name="className">Name of the recipe class.</param>
        /// <param name="fileName">Name of the recipe in storage to be loaded and applied to process. May be a absolute or relative file path.</param>
        public async Task<RemRecipeActionAsyncResult> LoadRecipeAsync(ExecutingUserInfo executingUserInfo,
            string className, string fileName)
        {
            // Unlike SetRecipeValuesAsync, the result starts with no error set, so it relies on
            // the load result assigned below.
            var result = new RemRecipeActionAsyncResult
            {
                Data = new RemRecipeResultData { Class = className }
            };

            if (fileName is null)
            {
                result.Data.Error = RemRecipeActionSuccess.InvalidParameter;
                return result;
            }
            if (!TryGetInternalRecipeDefinition(className, out var recipe, true))
            {
                result.Data.Error = RemRecipeActionSuccess.FileNotFound;
                return result;
            }

            // Only server-side recipes are locked. The finally block checks the same condition
            // before unlocking.
            if (IsServerSideRecipe(recipe))
            {
                if (!await recipeLock.TryLockRecipeAsync(recipe, executingUserInfo.ClientId).ConfigureAwait(false))
                {
                    result.Data.Error = RemRecipeActionSuccess.Locked;
                    return result;
                }
            }

            RecipeData recipeData;
            (IStoredRecipeData storedRecipeTuple, RemRecipeActionSuccess actionSuccess)[] storedSubRecipeData;
            try
            {
                var recipeStorageHandler = await GetStorageHandlerAsync(recipe).ConfigureAwait(false);
                (var loadResult, recipeData, storedSubRecipeData) =
                    await LoadRecipeToBufferAsync(recipe, executingUserInfo, recipeStorageHandler, fileName)
                    .ConfigureAwait(false);
                result.Data = loadResult;
                if (recipe.SubRecipes is not null)
                {
                    result.SubRecipesData = await CallInSubRecipesAsync(executingUserInfo, recipe.SubRecipes, recipeData,
                        async (subDef, subRecipe, parentData) =>
                        {
                            // Sub-recipes inside the parent's file are taken from the data already
                            // read. The others are stored separately, and their file name is read
                            // from a variable in the parent's loaded buffer data.
                            if (subRecipe.Parent.IncludeSubRecipesInFile)
                            {
                                return await LoadRecipeToBufferAsync(subDef, recipeData, executingUserInfo,
                                    fileName, storedSubRecipeData).ConfigureAwait(false);
                            }
                            object subRecipeFileNameValue = null;
                            if (parentData?.TryGetValue(subRecipe.RecipeFileNameVariableFullName, out subRecipeFileNameValue)
                                != true)
                            {
                                // A missing file name variable, or missing parent data, gives this
                                // sub-recipe a FileNotFound result with no buffer data instead of
                                // aborting the whole load.
                                return (executingUserInfo.CreateRecipeErrorResultData(subDef, string.Empty,
                                RemRecipeActionSuccess.FileNotFound, RemRecipeMemberErrorCode.MemberNotFound), null);
                            }
                            var subhandler = await GetStorageHandlerAsync(subDef).ConfigureAwait(false);
                            var (subResult, recdata, _) = await LoadRecipeToBufferAsync(subDef, executingUserInfo, subhandler, 
                                subRecipeFileNameValue?.ToString() ?? string.Empty).ConfigureAwait(false);
                            return (subResult, recdata);
                        }).ConfigureAwait(false);
                }
                // The loaded name becomes the target of later automatic saves. The runtime object
                // save is not awaited, and its errors are only reported through the trace source.
                if (IsServerSideRecipe(recipe) && result.Data.Error == RemRecipeActionSuccess.Succeeded)
                {
                    recipe.InitialRecipeName = result.Data.Details.Name;
                    recipe.InitialRecipeDescription = result.Data.Details.Description;
                    RuntimeObjects.Change(recipe, nameof(recipe.InitialRecipeName), recipe.InitialRecipeName);
                    RuntimeObjects.Change(recipe, nameof(recipe.InitialRecipeDescription), recipe.InitialRecipeDescription);
                    RuntimeObjects.SaveAsync().HandleErrors(TraceSource);
                }
            }
            catch (FileNotFoundException)
            {
                result.Data.Error = RemRecipeActionSuccess.FileNotFound;
            }
            catch (Exception ex)
            {
                TraceSource.LogUnknownException(ex, RecipeSystemTraceGroups.Load);
                result.Data.Error = RemRecipeActionSuccess.HasMemberErrors;
            }
            finally
            {
                if (IsServerSideRecipe(recipe))
                {
                    await this.recipeLock.UnlockRecipeAsync(className, executingUserInfo.ClientId, false)
                        .ConfigureAwait(false);
                }
            }
            return result;
        }

        /// <summary>
        /// The handler is looked up by this server's name and the name of the recipe's storage
        /// configuration.
        /// </summary>
        private Task<IRecipeStorageHandler> GetStorageHandlerAsync(Recipe recipe) =>
            this.storageHandlerManager.GetStorageHandler<IRecipeStorageHandler>(this.Name, recipe.StorageHandlerConfiguration.GetName());

        /// <summary>
        /// Returns default(T) without calling funcToInvoke when no storage handler is found.
        /// </summary>
        private async Task<T> InvokeInStorageHandlerAsync<T>(Recipe recipe, Func<IRecipeStorageHandler, Task<T>> funcToInvoke)
        {
            var handler = await GetStorageHandlerAsync(recipe)
                .ConfigureAwait(false);
            T result = default;
            if (handler is not null)
            {
                result = await funcToInvoke(handler).ConfigureAwait(false);
            }
            return result;
        }

        /// <summary>
        /// A blank name fails without logging. A disabled recipe with mustBeEnabled fails after
        /// logging, but recipe is still set to the found instance, so callers must check the return
        /// value rather than test recipe for null.
        /// </summary>
        internal bool TryGetInternalRecipeDefinition(string className, out Recipe recipe, 
            bool mustBeEnabled = false)
        {
            if (string.IsNullOrWhiteSpace(className))
            {
                recipe = null;
                return false;
            }
            if (this.System.Recipes.TryGetValue(className, out recipe))
            {
                if (!mustBeEnabled || recipe.Enabled)
                {
                    return true;
                }
                TraceSource.LogRecipeClassMustBeEnabled(className);
            }
            else
            {
                TraceSource.LogRecipeClassDoesNotExist(className);
            }
            return false;
        }
    }
}
