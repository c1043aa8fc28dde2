/*
 * Saves recipes to storage, sends stored recipe values to process variables, applies default
 * values and reads file infos for the recipe server. A save builds storable data for the recipe,
 * plus its sub-recipes when IncludeSubRecipesInFile is set, passes it to the storage handler and
 * reports the outcome through OnRecipesFileChangedAsync. A send reads info and values from
 * storage, writes the non-null values through variableConnectionManager, merges both kinds of
 * member errors and then recurses into enabled sub-recipes. Save and send hold recipeLock for the
 * calling client and can update InitialRecipeName and InitialRecipeDescription, which are then
 * persisted through RuntimeObjects. Default values run under the lock only for server-side
 * recipes, and HandleRecipeValueChangesAsync then sets the change flags in the result.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Principal;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Security;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.SystemLogging;

namespace RaldeRen.Runtime.RecipeServer
{
    public partial class RecipeServer : RuntimeServerWithLogAsync<RecipeSystem, RecipeSystemTraceGroups, RecipesLoggingEventManager>, IRecipeServer, IRecipeNotes, IClientDisconnectedCallback
    {
        #region Public interface

        public async Task<RemRecipeActionAsyncResult> SaveRecipeAsync(ExecutingUserInfo executingUserInfo, string className, string fileName, string description, bool forceReplace)
        {
            // A missing machine name or file name returns InvalidParameter before any lookup or
            // locking is attempted.
            if (string.IsNullOrEmpty(executingUserInfo.MachineName) || string.IsNullOrEmpty(fileName))
            {
                return RecipeActionAsyncResultError(className, RemRecipeActionSuccess.InvalidParameter);
            }
            if (!TryGetInternalRecipeDefinition(className, out Recipe recipe, false))
            {
                return RecipeActionAsyncResultError(className, RemRecipeActionSuccess.NoRecipeClass);
            }

            // The delegate runs only when the lock for this recipe can be taken for the client. If
            // lockTaken is false, result is ignored and Locked is returned instead.
            var (lockTaken, result) = await recipeLock.TryInvokeLockedAsync(recipe, executingUserInfo.ClientId, async () =>
            {
                // The initial name and description change before the save runs, so they are
                // updated even if the save then fails.
                if (IsServerSideRecipe(recipe))
                {
                    recipe.InitialRecipeName = fileName;
                    recipe.InitialRecipeDescription = description;
                    RuntimeObjects.Change(recipe, nameof(recipe.InitialRecipeName), recipe.InitialRecipeName);
                    RuntimeObjects.Change(recipe, nameof(recipe.InitialRecipeDescription), recipe.InitialRecipeDescription);

                    // SaveAsync is not awaited. Errors go to TraceSource through HandleErrors, and
                    // the recipe save starts without waiting for the runtime objects to persist.
                    RuntimeObjects.SaveAsync().HandleErrors(TraceSource);
                }

                return await SaveRecipeInternalAsync(executingUserInfo, recipe, fileName, description, forceReplace).ConfigureAwait(false);
            }).ConfigureAwait(false);

            return lockTaken ? result : RecipeActionAsyncResultError(className, RemRecipeActionSuccess.Locked);
        }

        /// <summary>
        /// The parent's storable data always sits at index 0, followed by the sub-recipe data, and
        /// that order lets results.First() be the parent. ArgumentException maps to
        /// InvalidParameter, IOException to FileNotCreated with a warning trace, and anything else
        /// to UnknownError. The specific catches must come before the general Exception catch.
        /// </summary>
        internal async Task<RemRecipeActionAsyncResult> SaveRecipeInternalAsync(ExecutingUserInfo executingUserInfo, Recipe recipe, string name, string description, bool forceReplace)
        {
            var recipeStorableRecipeData = new List<(Recipe recoipe, StorableRecipeData storableRecipeData)>();
            try
            {
                recipeStorableRecipeData.Add(recipeDataManager.BuildStorableRecipeData(executingUserInfo, name, description, recipe));
                if (recipe.IncludeSubRecipesInFile)
                {
                    // Each sub-recipe is built with the parent's name and description, so all
                    // entries are saved under the one file name.
                    var subRecipeStorableRecipeData = await this.CallInSubRecipesWhileIncludeSubRecipesInFileAsync(recipe,
                        subRecipe => Task.FromResult(recipeDataManager.BuildStorableRecipeData(executingUserInfo, name, description, subRecipe)))
                            .ConfigureAwait(false);
                    recipeStorableRecipeData.AddRange(subRecipeStorableRecipeData);
                }
                // The storage handler receives only the storable data part of each pair. The
                // success code is not checked here and is passed on to the change handling.
                RemRecipeActionSuccess success = await InvokeInStorageHandlerAsync(recipe,
                    storageHandler => storageHandler.SaveAsync(executingUserInfo, name, recipeStorableRecipeData.Select(srd => srd.storableRecipeData),
                        forceReplace)).ConfigureAwait(false);

                RemRecipeResultData[] results = await OnRecipesFileChangedAsync(executingUserInfo, recipeStorableRecipeData, success).ConfigureAwait(false);

                // For a parent with two sub-recipes the list holds three entries. Data is the
                // first result and SubRecipesData holds the rest as returned by SubArray(1), with
                // null replaced by an empty array.
                return new RemRecipeActionAsyncResult
                {
                    Data = results.First(),
                    SubRecipesData = (results.SubArray(1) ?? Array.Empty<RemRecipeResultData>())
                };
            }
            catch (ArgumentException)
            {
                return RecipeActionAsyncResultError(recipe, RemRecipeActionSuccess.InvalidParameter);
            }
            catch (IOException e)
            {
                TraceSource.WriteLine(DebugTraceLevel.Warning, RecipeSystemTraceGroups.Save, string.Format("Exception occurred while accessing existing file on save operation: {0}", e));

                return RecipeActionAsyncResultError(recipe, RemRecipeActionSuccess.FileNotCreated);
            }
            catch (Exception e)
            {
                TraceSource.LogUnknownException(e, RecipeSystemTraceGroups.Save);

                return RecipeActionAsyncResultError(recipe, RemRecipeActionSuccess.UnknownError);
            }
        }

        /// <summary>
        /// The result is prefilled with the class name so that every early error return still
        /// identifies the class.
        /// </summary>
        public async Task<RemRecipeActionAsyncResult> SendRecipeAsync(ExecutingUserInfo executingUserInfo, string className, string fileName)
        {
            var result = new RemRecipeActionAsyncResult
            {
                Data = new RemRecipeResultData
                {
                    Class = className,
                }
            };

            if (string.IsNullOrEmpty(fileName))
            {
                result.Data.Error = RemRecipeActionSuccess.InvalidParameter;
                return result;
            }

            if (!TryGetInternalRecipeDefinition(className, out Recipe recipe, true))
            {
                result.Data.Error = RemRecipeActionSuccess.NoRecipeClass;
                return result;
            }

            // The lock is taken explicitly here and released in the finally block. Early returns
            // before this point therefore do not unlock anything.
            if (!await recipeLock.TryLockRecipeAsync(recipe, executingUserInfo.ClientId).ConfigureAwait(false))
            {
                result.Data.Error = RemRecipeActionSuccess.Locked;
                return result;
            }

            try
            {
                var subrecipeResults = new List<RemRecipeResultData>();
                // The recursive send fills subrecipeResults with the results of all nested
                // sub-recipes as one flat list.
                result.Data = await SendRecipeInternalAsync(executingUserInfo, recipe, fileName, subrecipeResults, recipe.IncludeSubRecipesInFile).ConfigureAwait(false);
                result.SubRecipesData = subrecipeResults.ToArray();

                // The initial name and description are taken from the result details when Error is
                // UnknownError or the enum's default value.
                if (result.Data.Error == RemRecipeActionSuccess.UnknownError || result.Data.Error == default(RemRecipeActionSuccess))
                {
                    recipe.InitialRecipeName = result.Data.Details.Name;
                    recipe.InitialRecipeDescription = result.Data.Details.Description;
                    RuntimeObjects.Change(recipe, nameof(recipe.InitialRecipeName), recipe.InitialRecipeName);
                    RuntimeObjects.Change(recipe, nameof(recipe.InitialRecipeDescription), recipe.InitialRecipeDescription);

                    RuntimeObjects.SaveAsync().HandleErrors(TraceSource);
                }
            }
            catch (ArgumentException)
            {
                result.Data.Error = RemRecipeActionSuccess.InvalidParameter;
            }
            catch (Exception e)
            {
                TraceSource.LogUnknownException(e, RecipeSystemTraceGroups.Load);

                result.Data.Error = RemRecipeActionSuccess.UnknownError;
            }
            finally
            {
                // The unlock uses the class name, not the recipe object. It runs after every
                // outcome once the lock was taken, including exceptions.
                await recipeLock.UnlockRecipeAsync(className, executingUserInfo.ClientId, false).ConfigureAwait(false);
            }

            // Logging runs after the unlock, for successful sends and for failures alike, and
            // includes the directory from the details when present.
            Log.Invoke(recipe?.LoggingCategoryName, manager => manager.RecipeSent(executingUserInfo.MachineName, executingUserInfo.UserName, executingUserInfo.ClientId.ToString(), className, ((LocalizableItemDefinitionBase<RecipeSystem>)recipe)?.LocalizableName, result.Data.Details?.Directory, fileName, result.ToString()));

            return result;
        }

        /// <summary>
        /// Storage is read in two steps, info and then values for the names of the recipe items. A
        /// failing step returns its error code with no values. Sub-recipe results are appended to
        /// the shared list after their own nested results, so for a parent P with sub-recipe A,
        /// which itself has sub-recipe B, the list ends up as [B, A].
        /// </summary>
        private async Task<RemRecipeResultData> SendRecipeInternalAsync(ExecutingUserInfo executingUserInfo, Recipe recipe, string fileName, IList<RemRecipeResultData> subRecipeResultDatas, bool includeSubrecipesInFile)
        {
            string[] variableNames = recipe.Items.Select(itm => itm.Name).ToArray();

            var (recipeInfo, recipeValues, error) = await InvokeInStorageHandlerAsync(recipe, async handler =>
            {
                (RemRecipeFileInfo info, RemRecipeActionSuccess remRecipeInformationError) = await handler.GetRecipeInfoAsync(fileName, recipe.Name).ConfigureAwait(false);
                // A failed info read stops here, so values are never requested for a file whose
                // info could not be read.
                if (remRecipeInformationError != RemRecipeActionSuccess.Succeeded)
                {
                    return (null, Array.Empty<IRecipeValue>(), remRecipeInformationError);
                }

                (IEnumerable<IRecipeValue> values, RemRecipeActionSuccess remRecipeValuesError) = await handler.GetRecipeValuesAsync(fileName, recipe.Name, variableNames).ConfigureAwait(false);
                if (remRecipeValuesError != RemRecipeActionSuccess.Succeeded)
                {
                    return (null, Array.Empty<IRecipeValue>(), remRecipeValuesError);
                }

                return (info, values.ToArray(), RemRecipeActionSuccess.Succeeded);
            }).ConfigureAwait(false);

            // This check runs after the storage read. The exception reaches the general catch in
            // SendRecipeAsync and becomes UnknownError.
            if (variableConnectionManager == null) { throw new NullReferenceException("No variable connection manager."); }

            // Both a null info and any error code lead to an error result with an Unknown member
            // error code, and no variables are written.
            if (recipeInfo == null || error != RemRecipeActionSuccess.Succeeded)
            {
                return executingUserInfo.CreateRecipeErrorResultData(recipe, fileName, error, RemRecipeMemberErrorCode.Unknown);
            }

            // Write all recipe members (which indicate no error) from the file to the variables.

            RemValueWithFullName[] valueWithName = recipeValues.Where(rv => rv.Value != null).Select(rv => new RemValueWithFullName
            {
                VariableFullName = rv.VariableName,
                Value = rv.Value
            }).ToArray();

            // All values with a non-null Value are written in one batch. Members without a value
            // are reported as errors below and are never written.
            RemWriteVariableValuesResult writtenVariables = await variableConnectionManager.SetVariableValuesAsync(valueWithName).ConfigureAwait(false);

            // ErrorCodes of RemValueWithFullName in valueWithName and RemvariableErrorCode in writtenVariables.ErrorCodes refer to each other by index

            var results = new List<RemRecipeMemberResult>(recipe.Items.Count);

            // These are the (already existing) members which have an error:

            results.AddRange(recipeValues.Where(rv => rv.Value == null).Select(rv => new RemRecipeMemberResult
            {
                ErrorCode = rv.ErrorCode,
                VariableName = rv.VariableName,
            }));

            // These are the results from the the errors that happened for the (non-error) elements (see above) that were tried to be written to variable storage:

            results.AddRange(valueWithName.Zip(writtenVariables.ErrorCodes, (fullName, code) => new RemRecipeValue
            {
                ErrorCode = RecipeMemberErrorExtensions.ToRecipeMemberErrorCode(code.ErrorCode),
                Value = fullName.Value,
                VariableName = fullName.VariableFullName,
            }));

            // results holds the file-side errors first and the write results after them. For five
            // items where one has no value there is one error entry followed by four write
            // entries. Zip stops at the shorter sequence, so write codes beyond the number of
            // values are dropped.
            TraceSource.LogSendGetFromFileError(results);

            // The buffer info combines the requested file name with the description read from
            // storage. This parent result is what the method returns, and sub-recipe results only
            // go into the list.
            RemRecipeResultData result = await OnRecipeSendToProcessAsync(executingUserInfo, new VirtualBufferInfo(executingUserInfo, fileName, recipeInfo.Description,
                recipe), recipe, results.ToArray()).ConfigureAwait(false);

            // Without sub-recipes the method ends here, whatever includeSubrecipesInFile says.
            if (recipe.SubRecipes.IsNullOrEmpty())
            {
                return result; //=> done
            }

            // subRecipeValues stays null when sub-recipes are stored in the parent's file, and
            // each sub-recipe then uses the parent's file name. Otherwise each sub-recipe's file
            // name is read from the parent file through its file name variable.
            RemRecipeValue[] subRecipeValues = null;

            // Send sub recipes
            if (!includeSubrecipesInFile)
            {
                // Get filenames from subrecipe filename variables
                string[] subRecipeFileNames =
                    recipe.SubRecipes.Select(subRecipe => subRecipe.RecipeFileNameVariableFullName).ToArray();

                subRecipeValues = await GetRecipeValuesFromFileAsync(recipe.Name, fileName, subRecipeFileNames).ConfigureAwait(false);
            }

            // Disabled sub-recipe entries are skipped, and so are unknown or disabled definitions,
            // all without adding any result.
            foreach (SubRecipe subRecipe in recipe.SubRecipes.Where(sr => sr.Enabled))
            {
                Recipe subRecipeDefinition = System.Recipes.GetValueOrDefault(subRecipe.RecipeName);
                if (subRecipeDefinition == null || !subRecipeDefinition.Enabled)
                {
                    continue;
                }

                // Get subrecipe filename from variable local to subrecipe
                string subRecipeFileName = subRecipeValues?.FirstOrDefault(rv => subRecipe.RecipeFileNameVariableFullName == rv.VariableName)?.Value as string;

                // Use specified subrecipe file if available, otherwise use parent recipe file
                string subRecipeFile = subRecipeValues != null ? subRecipeFileName : fileName;

                // This case occurs only when file names were read and no matching value was found
                // or the value is not a string. It records InvalidParameter for the sub-recipe and
                // traces the variable name.
                if (subRecipeFile == null)
                {
                    subRecipeResultDatas.Add(new RemRecipeResultData
                    {
                        Class = subRecipe.RecipeName,
                        Error = RemRecipeActionSuccess.InvalidParameter
                    });

                    TraceSource.TraceError(RecipeSystemTraceGroups.Send,
                        $"Recipe file value '{subRecipe.RecipeFileNameVariableFullName}' of '{subRecipe.RecipeName}' is not stored in file {fileName} of parent recipe '{recipe.Name}'");
                    continue;
                }

                // The recursion uses the sub-recipe definition's own IncludeSubRecipesInFile flag,
                // not the parent's.
                subRecipeResultDatas.Add(await SendRecipeInternalAsync(executingUserInfo, subRecipeDefinition, subRecipeFile, subRecipeResultDatas, subRecipeDefinition.IncludeSubRecipesInFile).ConfigureAwait(false));
            }

            return result;
        }

        /// <summary>
        /// Returns true with an ExceededRecursionsDepth error result, which uses an empty file
        /// name, when depth is above 100. A depth of exactly 100 passes and 101 fails.
        /// </summary>
        private static bool CheckRecursionDepth(ExecutingUserInfo executingUserInfo, Recipe r, int depth,
            out RemRecipeResultData errorResult)
        {
            const int maxRecursionDepth = 100; // arbitrary value which is probably big enough for most use cases
            if (depth > maxRecursionDepth)
            {
                TraceSource.LogRecipeStructureTooDeep(maxRecursionDepth, r.Name);
                errorResult = executingUserInfo.CreateRecipeErrorResultData(r, string.Empty,
                    RemRecipeActionSuccess.ExceededRecursionsDepth,
                    RemRecipeMemberErrorCode.Unknown);
                return true;
            }

            errorResult = null;
            return false;
        }

        /// <summary>
        /// Server-side recipes load from storage and apply defaults under the client's lock.
        /// Client-side recipes apply defaults directly, starting at depth 0. Either path yields the
        /// buffer info that HandleRecipeValueChangesAsync uses to set the file and PLC change
        /// flags.
        /// </summary>
        public async Task<RemRecipeActionAsyncResult> SetDefaultValuesAsync(ExecutingUserInfo executingUserInfo, string className, RemRecipeDefaultValueSource defaultValueSource, bool recursive)
        {
            var recipeActionResult = new RemRecipeActionAsyncResult
            {
                Data = new RemRecipeResultData
                {
                    Class = className
                }
            };

            if (!TryGetInternalRecipeDefinition(className, out Recipe recipe, true))
            {
                recipeActionResult.Data.Error = RemRecipeActionSuccess.NoRecipeClass;

                return recipeActionResult;
            }

            (RemRecipeResultData resultData, IBufferInfo bufferInfo) localRecipeData;

            if (IsServerSideRecipe(recipe))
            {
                // For server side recipes only apply default values that have been loaded previously

                (bool lockTaken, ((RemRecipeResultData resultData, IBufferInfo bufferInfo) localRecipeData, RemRecipeResultData[] subRecipeData) recipeDataSet) = await recipeLock.TryInvokeLockedAsync(recipe, executingUserInfo.ClientId, async () => await LoadFromStorageAndApplyDefaultValuesAsync(executingUserInfo, recipe, defaultValueSource, recursive).ConfigureAwait(false)).ConfigureAwait(false);

                // When locked, the method returns without evaluating value changes, so the change
                // flags stay at their defaults.
                if (!lockTaken)
                {
                    recipeActionResult.Data.Error = RemRecipeActionSuccess.Locked;

                    return recipeActionResult;
                }

                localRecipeData = recipeDataSet.localRecipeData;
                recipeActionResult.Data = localRecipeData.resultData;
                recipeActionResult.SubRecipesData = recipeDataSet.subRecipeData;
            }
            else
            {
                // For client side recipes apply default values for all recipe members

                var subResult = new List<RemRecipeResultData>();
                // subResult is filled by the callee with the results of the sub-recipes.
                localRecipeData = await ApplyDefaultValuesAsync(recipe, subResult, 0).ConfigureAwait(false);
                recipeActionResult.Data = localRecipeData.resultData;
                recipeActionResult.SubRecipesData = subResult.ToArray();
            }

            (bool hasChangesForFile, bool hasChangesForPlc) = await HandleRecipeValueChangesAsync(executingUserInfo, recipe, localRecipeData.bufferInfo).ConfigureAwait(false);

            recipeActionResult.Data.HasChangesForFile = hasChangesForFile;
            recipeActionResult.Data.HasChangesForPlc = hasChangesForPlc;

            return recipeActionResult;

            // The local function captures executingUserInfo, defaultValueSource and recursive, so
            // only the recipe, the result list and the depth vary between calls.
            Task<(RemRecipeResultData resultData, IBufferInfo bufferInfo)> ApplyDefaultValuesAsync(Recipe r, List<RemRecipeResultData> subResults, int depth)
                => this.ApplyDefaultValuesAsync(executingUserInfo, r, defaultValueSource, recursive, subResults, depth);
        }

        /// <summary>
        /// A null fileNames returns a completed task with a null array, not an empty one. Otherwise
        /// each file name is looked up in its own task, and WhenAll returns the infos in the same
        /// order as fileNames.
        /// </summary>
        public Task<RemRecipeFileInfo[]> GetRecipeInfosAsync(string className, string[] fileNames)
        {
            if (fileNames == null)
            {
                return Task.FromResult(default(RemRecipeFileInfo[]));
            }

            return Task.WhenAll(fileNames.Select(async fileName =>
            {
                // A null or unknown class name makes every entry null, because each file's task
                // checks it again.
                if (className == null)
                {
                    return null;
                }

                Recipe recipe = System.Recipes.GetValueOrDefault(className);
                if (recipe == null)
                {
                    return null;
                }

                (RemRecipeFileInfo info, RemRecipeActionSuccess error) = await InvokeInStorageHandlerAsync(recipe, storageHandler => storageHandler.GetRecipeInfoAsync(fileName, className)).ConfigureAwait(false);
                // The error code is discarded. Only a null info turns into a null entry, so
                // callers cannot tell why an entry is missing.
                if (info == null)
                {
                    return null;
                }

                return info;
            }));
        }

        #endregion Public interface
    }
}
