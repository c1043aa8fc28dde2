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
using RaldeRen.Runtime.WcfUtilLib.ClientProtocol;
using RaldeRen.RemoteService;
using RaldeRen.SystemLogging;
using System.Collections.Concurrent;
using RaldeRen.Mva.Server;
using RaldeRen.Runtime.ProcessStates.ProcessArea;
using RaldeRen.Runtime.ProcessStates;
using RaldeRen.Runtime.WcfUtilLib.Version;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.ProjectFileExtension.ProjectFile;
using RaldeRen.Runtime.ProjectFileExtension;
using RaldeRen.Runtime.RemoteService;
using RaldeRen.Runtime.Shared.RecipeTypes;

namespace RaldeRen.Runtime.RecipeServer
{
    public partial class RecipeServer : RuntimeServerWithLogAsync<RaldeRen.ProjectFileModel.RecipeSystem, RecipeSystemTraceGroups, RecipesLoggingEventManager>, IRecipeServer, IRecipeNotes, IClientDisconnectedCallback
    {
        /// <inheritdoc cref="IRecipeServer.SetDefaultValuesAsync"/>
        public async Task<RemRecipeResultData> SetDefaultValuesAsync(ExecutingUserInfo executingUserInfo, string recipeName, RemRecipeDefaultValueSource defaultValueSource, bool subRecipesRecurisve)
        {
            if (!TryGetInternalRecipeDefinition(recipeName, out var recipe, false))
            {
                await LogRecipeErrorAsync(RecipeErrorId.RecipeDoesNotExist, executingUserInfo, default(ProcessAreaOrLocation), recipeName, 0);
                return new RemRecipeResultData(RemRecipeErrorCode.RecipeDoesNotExist);
            }

            var recursive = subRecipesRecurisve;
            // The whole write, including the sub-recipe recursion, runs inside a single local-mode
            // invocation.
            var (data, subResults) = await InvokeInLocalModeAsync(async () =>
            {
                var subResult = new List<RemRecipeResultData>();
                return (await SetDefaultValuesAsync(recipe, subResult, 0).ConfigureAwait(false),
                subResult.ToArray());
            })
            .ConfigureAwait(false);

            // Only the root recipe's result is returned, and the collected sub-recipe results are
            // discarded.
            return data.Item1;

            async Task<(RemRecipeResultData, IBufferInfo)> SetDefaultValuesAsync(Recipe r, IList<RemRecipeResultData> subResults, int depth = 0)
            {
                // Once the depth limit is exceeded, the precomputed pass result is returned
                // without a buffer handle, and the recursion stops on that branch.
                if (CheckRecursionDepth(executingUserInfo, r, depth, out var pass))
                    return (pass, null);

                var (handle, subRecipeResult) = recipeDataManager.SetDefaultValues(executingUserInfo, r, defaultValueSource);
                var result = await OnRecipeSetToBufferAsync(executingUserInfo, handle, r, subRecipeResult).ConfigureAwait(false);
                
                // Each sub-recipe gets its own default-value write and buffer. Its results go into
                // the shared subResults list in depth-first order, and the root's result is
                // returned separately.
                if(recursive)
                {
                    if (r.SubRecipes != null)
                        foreach (var subRecipeDef in r.SubRecipes.Where(sr => sr.Enabled))
                        {
                            // Sub-recipes are processed only when both the sub-recipe reference
                            // and the referenced recipe definition are enabled. Unknown names are
                            // skipped silently here.
                            if (System.Recipes.GetValueOrDefault(subRecipeDef.RecipeName) is { } subRep && subRep.Enabled)
                                subResults.Add((await SetDefaultValuesAsync(subRep, subResults, depth + 1).ConfigureAwait(false)).Item1);
                        }
                }
                return (result, handle);
            }
        }

        /// <inheritdoc cref="IRecipeServer.SetValuesAsync"/>
        public async Task<RemRecipeResultData> SetValuesAsync(ExecutingUserInfo executingUserInfo, string recipeName, RemRecipeMemberValue[] unknownMemberValues)
        {
            if (!TryGetInternalRecipeDefinition(recipeName, out var recipe, false))
            {
                await LogRecipeErrorAsync(RecipeErrorId.RecipeDoesNotExist, executingUserInfo, default(ProcessAreaOrLocation), recipeName, 0);
                return new RemRecipeResultData(RemRecipeErrorCode.RecipeDoesNotExist);
            }

            var rootMembersResult = new Dictionary<string, RemRecipeMemberResult>();

            var v = await InvokeInLocalModeAsync(async () => await SetSubRecipeValuesAsync(recipe).ConfigureAwait(false))
            .ConfigureAwait(false);

            return v;

            async Task<RemRecipeResultData> SetSubRecipeValuesAsync(Recipe subRecipe)
            {
                var (bufferInfo, missingMembers, _) = await recipeDataManager.SetValuesAsync(executingUserInfo, subRecipe, unknownMemberValues).ConfigureAwait(false);
                // Unknown-member errors are dropped here, because the supplied values may target
                // members that belong to other recipes. Only the remaining member errors are
                // reported with this buffer.
                var memberResults = missingMembers.Where(v => v.ErrorCode != RemRecipeMemberErrorCode.RecipeHasUnknownMember).ToArray();
                var result = await OnRecipeSetToBufferAsync(executingUserInfo, bufferInfo, subRecipe, memberResults).ConfigureAwait(false);

                // remove missing members from root member result, because we have them now in the sub recipe result.
                foreach (var memberResult in memberResults.Where(memberResult => rootMembersResult.ContainsKey(memberResult.VariableName)))
                    rootMembersResult.Remove(memberResult.VariableName);

                return result;
            }
        }

        private sealed class RecipeClassFilter
        {
            public Recipe recipe;

            /// <summary>
            /// A stored entry matches when its class name equals the recipe's name. The recipe
            /// field must be set before this is called.
            /// </summary>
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
            /// This is lazy, and nothing runs until the sequence is enumerated. Each yielded task
            /// is started by callForRecipe at the moment it is produced. Disabled or unknown
            /// sub-recipes are traced and skipped, and a null collection yields nothing.
            /// </summary>
            internal IEnumerable<Task<T>> EnumerateCalls(SubRecipeCollection recipes, int depth = 0)
            {
                if (recipes != null)
                {
                    if (depth > 100)
                    {
                        // Past depth 100 the nested level is logged and skipped rather than
                        // enumerated. The cast assumes the collection is a
                        // HierarchicalKeyedCollection, so its Parent names the recipe whose
                        // sub-recipes were cut off.
                        TraceSource.LogRecipeStructureTooDeep(100, ((recipes as RaldeRen.ProjectFileModel.Internals.HierarchicalKeyedCollection<Recipe, string, SubRecipe>).Parent).Name);
                    }
                    else
                    {
                        foreach (var subRecipeDef in recipes)
                        {
                            if (server.System.Recipes.GetValueOrDefault(subRecipeDef.RecipeName) is { } subRecipe)
                            {
                                if (!subRecipe.Enabled)
                                {
                                    TraceSource.TraceInformation(RecipeSystemTraceGroups.Configuration, $"Recipe definition '{subRecipeDef.RecipeName}' is not executed when disabled.");
                                    continue;
                                }
                                // recipe executed by callForRecipe below
                                yield return callForRecipe(subRecipe);

                                // Children are descended into only when the sub-recipe includes
                                // its sub-recipes in the file. Each parent's call is yielded
                                // before its children, so callers see a depth-first, parent-first
                                // order.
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
            if (!TryGetInternalRecipeDefinition(className, out var recipe, false))
                return null;

            IEnumerable<IRecipeChange> allChanges = null;
            try
            {
                // The filter is split into class clauses, which narrow the recipe classes queried,
                // and data clauses, which are applied to the stored changes.
                var (classFilter, dataFilter) = RecipeClassExtensions.SplitClassNames(filter);
                var classNames = recipe.GetFilteredClassNames(classFilter);
                // With no file name, changes come from the live buffer. Otherwise they are read
                // from the stored recipe file, and only the file query receives dataFilter.
                if (string.IsNullOrEmpty(fileName))
                    allChanges = recipeDataManager.GetChanges(executingUserInfo, classNames);
                else
                {
                    // One storage query runs per class name, and all of them run concurrently
                    // through Task.WhenAll. Their change lists are then flattened into a single
                    // sequence, so the order follows the classNames order.
                    allChanges = await InvokeInStorageHandlerAsync(recipe, async handler =>
                        (await Task.WhenAll(classNames.Select(clsName => handler.GetRecipeChangesAsync(fileName, clsName, dataFilter))).ConfigureAwait(false))
                                                                    .SelectMany(c => c.changes)).ConfigureAwait(false);
                }
            }
            catch(Exception ex)
            {
                TraceSource.WriteLine(DebugTraceLevel.Error, RecipeSystemTraceGroups.Changes, $"Exception occurred while retrieving recipe changes from file/buffer: {ex}");
            }
            // If an exception was caught above, allChanges is still null and the method returns
            // null, not an empty array. An unknown className also returns null.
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
