/*
 * Watches a trigger variable and, when it changes to a nonzero value of good quality, runs a
 * recipe action in the background. CreateAsync builds the handler and subscribes it to the named
 * variable. On a trigger, InvokeRecipeAction reads the recipe name and variation from optional
 * variables, calls the supplied delegate, and writes the outcome back: 0 to the handler's own
 * VariableHandle, then error code, recipe name and description to their optional handles. A
 * volatile flag drops any trigger that arrives while an action is still running.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.RecipeServer
{
    internal class RecipeActionFromVariable : ValueChangeCallbackHandler<object>, IRecipeActionFromVariable
    {
        // prevents multiple simultaneous and overlapping recipe actions.
        private volatile bool pendingAction = false;
        /// <summary>
        /// Receives the recipe, the resolved recipe name and the variation; the result it returns
        /// is written back to the result variables.
        /// </summary>
        private readonly Func<Recipe, string, string, Task<RemRecipeActionAsyncResult>> recipeAction;

        internal Recipe Recipe { get; }
        /// <summary>
        /// Every handle is optional, and a null one is neither read nor written. Item1 and Item2
        /// are read as recipe name and variation; Item3, Item4 and Item5 receive error, recipe name
        /// and description.
        /// </summary>
        public (uint? BitVariableHandle, uint? IntVariableHandle, uint? ErrorHandle, uint? RecipeNameHandle, uint? DescriptionHandle) VariableHandles { get; }

        internal static async Task<RecipeActionFromVariable> CreateAsync(string variableName, Recipe recipe, (uint? BitVariableHandle, uint? IntVariableHandle, uint? ErrorHandle, uint? RecipeNameHandle, uint? DescriptionHandle) variableHandles, IVariableConnectionManager variableConnectionManager, Func<Recipe, string, string, Task<RemRecipeActionAsyncResult>> recipeAction)
        {
            var recipeActionFromVariable = new RecipeActionFromVariable(recipe, variableHandles, variableConnectionManager, recipeAction);

            // The subscription is made after the constructor has run, so OnValueChangedAsync can
            // only be called on a fully initialised instance.
            await recipeActionFromVariable.AddConnectionAsync(variableName).ConfigureAwait(false);

            return recipeActionFromVariable;
        }

        private RecipeActionFromVariable(Recipe recipe, (uint?, uint?, uint?, uint?, uint?) variableHandles, IVariableConnectionManager variableConnectionManager, Func<Recipe, string, string, Task<RemRecipeActionAsyncResult>> recipeAction) : base(variableConnectionManager)
        {
            Recipe = recipe;
            VariableHandles = variableHandles;
            this.recipeAction = recipeAction;
        }

        private async Task<(string RecipeName, string variation)> GetRecipeNameFromVariableAsync()
        {
            var list = new List<uint>();
            if (VariableHandles.Item1.HasValue)
                list.Add(VariableHandles.Item1.Value);

            if (VariableHandles.Item2.HasValue)
                list.Add(VariableHandles.Item2.Value);

            // Both source variables are fetched in a single call.
            var values = await ConnectionManager.GetVariableValuesAsync(list, true).ConfigureAwait(false);
            var variation = string.Empty;
            // Defaults apply when a handle is null or its value has bad quality: the recipe's
            // InitialRecipeName and an empty variation.
            var recipeName = Recipe.InitialRecipeName;

            foreach (var v in values)
            {
                if (VariableHandles.Item1.HasValue && v.VariableHandle == VariableHandles.Item1.Value && v.Quality.IsGood)
                    recipeName = v.Value.ToString();

                // The value is converted with ToString, so an integer 5 in the Item2 variable
                // gives the variation "5".
                if (VariableHandles.Item2.HasValue && v.VariableHandle == VariableHandles.Item2.Value && v.Quality.IsGood)
                    variation = v.Value.ToString();
            }
            return (recipeName, variation);
        }


        // the callback is used to listen to changed values.
        public override Task OnValueChangedAsync(VariableValueChange<object> args)
        {
            // no action if the value has bad quality
            if (!args.Quality.IsGood)
            {
                RuntimeServerAsync<RecipeSystem, RecipeSystemTraceGroups>.TraceSource.TraceVerbose(RecipeSystemTraceGroups.FunctionCalls, $"Recipe '{Recipe.Name}' triggered, with bad quality!");
                return Task.CompletedTask;
            }

            try
            {
                // Convert.ToInt32 accepts bools, numbers and numeric strings, so true gives 1 and
                // 0.4 rounds to 0, which does not trigger. A value that cannot be converted throws
                // and is logged below.
                var bitValue = Convert.ToInt32(args.Value, CultureInfo.InvariantCulture);

                // trigger the recipe action on a nonzero value
                if (bitValue != 0)
                {
                    // here we don't wait on the finishing of the recipe completion
                    InvokeRecipeAction();
                }
            }
            catch (Exception ex)
            {
                RuntimeServerAsync<RecipeSystem, RecipeSystemTraceGroups>.TraceSource.TraceException(RecipeSystemTraceGroups.FunctionCalls, ex.ToString());
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Because this is async void, the caller continues at the first await and nothing can
        /// observe failures, so every exception is caught and traced here.
        /// </summary>
        private async void InvokeRecipeAction()
        {
            // A second trigger that arrives while an action runs is logged as an error and
            // discarded, not queued.
            if (pendingAction)
            {
                RuntimeServerAsync<RecipeSystem, RecipeSystemTraceGroups>.TraceSource.TraceError(RecipeSystemTraceGroups.FunctionCalls, $"There is a pending recipe action of recipe class '{Recipe.Name}'. The new request is skipped!");
                return;
            }

            pendingAction = true;

            try
            {
                (var recipeName, var variation) = await GetRecipeNameFromVariableAsync().ConfigureAwait(false);

                // For example, an empty InitialRecipeName with no good-quality name variable ends
                // here, and UnknownError is written to the error variable.
                if (string.IsNullOrEmpty(recipeName))
                {
                    RuntimeServerAsync<RecipeSystem, RecipeSystemTraceGroups>.TraceSource.TraceError(RecipeSystemTraceGroups.FunctionCalls, $"No recipe name could be determined for trigger action");
                    await SetRecipeErrorToVariablesAsync(RemRecipeActionSuccess.UnknownError).ConfigureAwait(false);
                    return;
                }
                var remRecipeActionAsyncResult = await recipeAction(Recipe, recipeName, variation).ConfigureAwait(false);
                await SetRecipeResultToVariablesAsync(remRecipeActionAsyncResult).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                RuntimeServerAsync<RecipeSystem, RecipeSystemTraceGroups>.TraceSource.TraceException(RecipeSystemTraceGroups.FunctionCalls, ex.ToString());
            }
            finally
            {
                // The flag is cleared even after an exception, so later triggers are accepted
                // again.
                pendingAction = false;
            }
        }

        /// <summary>
        /// Yields in this order: 0 to the trigger, the error code, the recipe name only if
        /// non-empty, and the description only if non-empty. The description is the only value
        /// written with the Init_Shared change source rather than System.
        /// </summary>
        private IEnumerable<RemValueHandle> GetVariablesAsync(RemRecipeActionAsyncResult remRecipeActionAsyncResult)
        {
            yield return new RemValueHandle { VariableHandle = VariableHandle, ChangeSource = RemChangeSources.System, Value = 0 };

            if (VariableHandles.Item3.HasValue)
            {
                yield return new RemValueHandle { VariableHandle = VariableHandles.Item3.Value, ChangeSource = RemChangeSources.System, Value = remRecipeActionAsyncResult.Data.Error };
            }
            if (VariableHandles.Item4.HasValue && !string.IsNullOrEmpty(remRecipeActionAsyncResult.Data.Recipe))
            {
                yield return new RemValueHandle { VariableHandle = VariableHandles.Item4.Value, ChangeSource = RemChangeSources.System, Value = remRecipeActionAsyncResult.Data.Recipe };
            }
            if (VariableHandles.Item5.HasValue)
            {
                if (!string.IsNullOrEmpty(remRecipeActionAsyncResult.Data.Details?.Description))
                {
                    yield return new RemValueHandle { VariableHandle = VariableHandles.Item5.Value, ChangeSource = RemChangeSources.Init_Shared, Value = remRecipeActionAsyncResult.Data.Details.Description };
                }
            }
        }

        /// <summary>
        /// Only Class and Error are set, so Recipe and Details stay null and only the trigger reset
        /// and the error code are written.
        /// </summary>
        private Task SetRecipeErrorToVariablesAsync(RemRecipeActionSuccess success) =>
            SetRecipeResultToVariablesAsync(new RemRecipeActionAsyncResult
            {
                Data = new RemRecipeResultData
                {
                    Class = Recipe.Name,
                    Error = success
                }
            });

        private async Task SetRecipeResultToVariablesAsync(RemRecipeActionAsyncResult remRecipeActionAsyncResult)
        {
            // Failures on individual variables are traced per handle and not thrown, so the action
            // counts as finished either way.
            var result = await ConnectionManager.SetVariableValuesAsync(GetVariablesAsync(remRecipeActionAsyncResult)).ConfigureAwait(false);
            foreach (var errorCode in result.ErrorCodes)
            {
                if (errorCode.ErrorCode != RemVariableValueErrorCode.Succeeded)
                {
                    RuntimeServerAsync<RecipeSystem, RecipeSystemTraceGroups>.TraceSource.TraceError(RecipeSystemTraceGroups.Errors, $"Set Recipe result variable ({errorCode.VariableHandle}) {errorCode.ErrorCode}");
                }
            }
        }
    }
}
