/*
 * Reads recipe values and notes from storage, edits recipe notes and pending changes, and tells
 * connected clients about recipe changes. Buffer, process and file events all build their result
 * through CreateRecipeResultDataAsync, which combines the buffer state, the storage location and
 * the class details. SendChanges then queues each result together with the client id that caused
 * it and triggers fireRecipeBufferChangeTask. InvokeRecipeDataCallbacks empties that queue and
 * gives each client's registered handler the changes that other clients caused. Note and change
 * edits go through InvokeRecipeDataAsync, which finds the class, applies the edit to
 * recipeDataManager and can save the recipe afterwards.
 */
namespace RaldeRen.Runtime.RecipeServer
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading.Tasks;
    using RaldeRen.Diagnostics;
    using RaldeRen.ProjectFileModel;
    using RaldeRen.ProjectFileModel.Internals;
    using RaldeRen.RemoteService;
    using RaldeRen.Runtime.Filter;
    using RaldeRen.Runtime.Internals;
    using RaldeRen.Runtime.Internals.Extensions;
    using RaldeRen.Runtime.SqlFileStorage;
    using RaldeRen.Runtime.VariableServer;
    using RaldeRen.SystemLogging;

    /// <summary>
    /// Implements the RecipeServer interface methods
    /// </summary>
    public partial class RecipeServer : RuntimeServerWithLogAsync<RecipeSystem, RecipeSystemTraceGroups, RecipesLoggingEventManager>, IRecipeServer, IRecipeNotes, IClientDisconnectedCallback
    {
        /// <summary>
        /// Gets the recipe values from file asynchronous.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <param name="name">Recipe name</param>
        /// <param name="variableNames">Variable names to retrieve (all when null or an empty array).</param>
        /// <returns>
        /// A Task returning the retrieved recipe values or null when the request failed
        /// </returns>
        public async Task<RemRecipeValue[]?> GetRecipeValuesFromFileAsync(string className, string name, string[] variableNames)
        {
            // A null recipe name returns null before the class is looked up, the same result as an
            // unknown class.
            if (name == null)
            {
                return null;
            }
            if (!this.TryGetInternalRecipeDefinition(className, out var recipe, false))
            {
                return null;
            }

            // A non-empty array requests specific variables and a null array is passed on
            // unchanged; an empty array returns an empty result without touching storage.
            if (variableNames?.Length == 0)
            {
                return Array.Empty<RemRecipeValue>();
            }

            var (values, success) = await this.InvokeInStorageHandlerAsync(recipe, handler => handler.GetRecipeValuesAsync(name, className, variableNames)).ConfigureAwait(false);
            // A storage failure or a null value list gives an empty array, not null, so callers
            // can only tell it apart from "no values" by an empty result.
            if (success != RemRecipeActionSuccess.Succeeded || values == null)
            {
                return Array.Empty<RemRecipeValue>();
            }
            // Each stored value is mapped one to one; a null value is reported as Unknown while
            // its variable name is still kept.
            return values.Select(val => new RemRecipeValue
            {
                VariableName = val.VariableName,
                ErrorCode = val.Value is null ? RemRecipeMemberErrorCode.Unknown : RemRecipeMemberErrorCode.Succeeded,
                Value = val.Value,
            }).ToArray();
        }

        /// <summary>
        /// Adds array indexes to a variable name inside angle brackets, for example "Var" with
        /// indexes [1,2] becomes "Var&lt;[1,2]&gt;".
        /// </summary>
        private string FormatVariableName(string name, int[] indexes)
        {
            // A null or empty index array returns the name unchanged.
            if (indexes != null && indexes.Length != 0)
            {
                StringBuilder sb = new StringBuilder(name);
                // If the name already ends with a closing bracket, such as "Var<x>", that bracket
                // is removed so the indexes go inside it: "Var<x" then becomes "Var<x[1,2]>".
                if (name.EndsWith(">"))
                {
                    sb.Remove(name.Length - 1, 1);
                }
                else
                {
                    sb.Append('<');
                }

                sb.Append('[');
                // Every index except the last is followed by a comma; the last one is written
                // separately so there is no trailing comma, and a single index [3] gives
                // "Var<[3]>".
                for (int i = 0; i < indexes.Length - 1; i++)
                {
                    sb.Append(indexes[i]);
                    sb.Append(',');
                }

                sb.Append(indexes[indexes.Length - 1]);
                sb.Append("]>");

                return sb.ToString();
            }

            return name;
        }

        /// <summary>
        /// Clears all recipe changes for one or all recipe classes.
        /// </summary>
        /// <param name="executingUserInfo"> the current execution user info </param>
        /// <param name="className">Name of the class.</param>
        /// <returns>
        /// the asynchronous result
        /// </returns>
        public Task<bool> ClearRecipeChangesAsync(ExecutingUserInfo executingUserInfo, string className)
        {
            // Runs through InvokeRecipeDataAsync, so an unknown class or a false result from the
            // data manager returns false and skips the follow-up save.
            return this.InvokeRecipeDataAsync(executingUserInfo, className, recipe =>
            {
                return recipeDataManager.ClearChanges(executingUserInfo, RecipeClassExtensions.GetFilteredClassNames(recipe, null));
            }, false, RecipeSystemTraceGroups.Changes);
        }

        /// <summary>
        /// Registers the recipe data changed handler.
        /// </summary>
        /// <param name="clientId"> the client identifier </param>
        /// <param name="recipeBufferChangedAction"> the recipe buffer changed action </param>
        /// <returns> the asynchronous task </returns>
        public Task RegisterBufferChangedHandlerAsync(Guid clientId, Action<RemRecipeCallbackData[]> recipeBufferChangedAction)
        {
            // Each client has at most one buffer handler; registering again replaces the earlier
            // action instead of adding a second one.
            this.recipeBufferChangedHandlers.AddOrUpdate(clientId, recipeBufferChangedAction, (a, b) => recipeBufferChangedAction);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Unregisters the recipe data changed handler.
        /// </summary>
        /// <param name="clientId"> the client identifier </param>
        /// <returns> the asynchronous task </returns>
        public Task UnregisterBufferChangedHandlerAsync(Guid clientId)
        {
            // Removing a client that was never registered does nothing.
            this.recipeBufferChangedHandlers.TryRemove(clientId, out _);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Registers the recipe notes changed handler.
        /// </summary>
        /// <param name="clientId"> the client identifier</param>
        /// <param name="action"> the action to send changes to the client</param>
        /// <returns> a task for registration</returns>
        public Task<bool> RegisterRecipeNotesChangedHandler(Guid clientId, Action<RemRecipeNotesChange[]> action)
        {
            // Works like buffer handler registration: a second registration for the same client
            // replaces the first action.
            this.recipeNotesChangedHandlers.AddOrUpdate(clientId, action, (a, b) => action);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Unregisters the recipe notes changed handler.
        /// </summary>
        /// <param name="clientId"> the client identifier</param>
        /// <returns> a task for unregistration</returns>
        public Task<bool> UnregisterRecipeNotesChangedHandler(Guid clientId)
        {
            this.recipeNotesChangedHandlers.TryRemove(clientId, out _);
            return Task.FromResult(true);
        }

        /// <summary>
        /// After the write to the process is reported, the recipe name is written to the PLC
        /// variable set on the recipe, if it has one, marked as a system change.
        /// </summary>
        private async Task<RemRecipeResultData> OnRecipeSendToProcessAsync(
            ExecutingUserInfo executingUserInfo,
            IBufferInfo recipeInfo,
            Recipe recipe,
            RemRecipeMemberResult[] memberErrors)
        {
            var resultData = await this.OnRecipeWrittenToProcessAsync(RemRecipeChangedAction.WriteBufferToProcess, executingUserInfo, recipeInfo, recipe, memberErrors, RemRecipeActionSuccess.Succeeded).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(recipe.NameInPlcVariableFullName))
            {
                // The value comes from the result details converted for this recipe, so it
                // reflects the class info built for this action.
                await this.variableConnectionManager.SetValueAsync(recipe.NameInPlcVariableFullName, resultData.Details.ToValue(recipe), RemChangeSources.System).ConfigureAwait(false);
            }
            return resultData;
        }

        private async Task<RemRecipeResultData> OnRecipeSetToProcessAsync(
            ExecutingUserInfo executingUserInfo,
            IBufferInfo recipeInfo,
            Recipe recipe,
            RemRecipeMemberResult[] memberErrors)
        {
            // Unlike OnRecipeSendToProcessAsync, this path also writes a RecipeSentToPLC log entry
            // with the user, class and result code.
            var result = await this.OnRecipeWrittenToProcessAsync(RemRecipeChangedAction.SetToProcess, executingUserInfo, recipeInfo, recipe, memberErrors, RemRecipeActionSuccess.Succeeded).ConfigureAwait(false);
            var recipeResultData = result;
            if (!string.IsNullOrEmpty(recipe.NameInPlcVariableFullName))
            {
                await this.variableConnectionManager.SetValueAsync(recipe.NameInPlcVariableFullName, recipeResultData.Details.ToValue(recipe), RemChangeSources.System).ConfigureAwait(false);
            }

            this.Log.Invoke(recipe.LoggingCategoryName, manager
                    => manager.RecipeSentToPLC(executingUserInfo.MachineName, executingUserInfo.UserName,
                        executingUserInfo.ClientId.ToString(), recipeResultData.Class, recipe.LocalizableName,
                        recipeResultData.Error.ToString()));
            return recipeResultData;
        }

        private Task<RemRecipeResultData> OnRecipeLoadedToBufferAsync(
            ExecutingUserInfo executingUserInfo,
            IBufferInfo recipeInfo,
            Recipe recipe,
            RemRecipeMemberResult[] values)
        {
            // The success code is worked out from the values: one member that did not succeed
            // turns the result into HasMemberErrors, and an empty array counts as Succeeded.
            return this.OnRecipeBufferChangedAsync(
                RemRecipeChangedAction.LoadFileToBuffer,
                executingUserInfo,
                recipeInfo,
                recipe,
                values,
                values.Any(v => v.ErrorCode != RemRecipeMemberErrorCode.Succeeded)
                        ? RemRecipeActionSuccess.HasMemberErrors
                        : RemRecipeActionSuccess.Succeeded);
        }

        private Task<RemRecipeResultData> OnRecipeSetToBufferAsync(
            ExecutingUserInfo executingUserInfo,
            IBufferInfo recipeInfo,
            Recipe recipe,
            RemRecipeMemberResult[] values)
        {
            // Uses the same member-error rule as loading a file, but reports the action as
            // SetValues.
            return this.OnRecipeBufferChangedAsync(
                RemRecipeChangedAction.SetValues,
                executingUserInfo,
                recipeInfo,
                recipe,
                values,
                values.Any(v => v.ErrorCode != RemRecipeMemberErrorCode.Succeeded)
                        ? RemRecipeActionSuccess.HasMemberErrors
                        : RemRecipeActionSuccess.Succeeded);
        }

        private Task<RemRecipeResultData> OnRecipeGetToBufferAsync(
            ExecutingUserInfo executingUserInfo,
            IBufferInfo recipeInfo,
            Recipe recipe,
            RemRecipeMemberResult[] memberErrors)
        {
            // Reading from the process always reports Succeeded; the member errors are passed
            // along but do not change the overall code.
            return this.OnRecipeBufferChangedAsync(RemRecipeChangedAction.ReadProcessToBuffer, executingUserInfo, recipeInfo, recipe, memberErrors, RemRecipeActionSuccess.Succeeded);
        }

        private async Task<(RemRecipeChangedSource source, RemRecipeResultData resultData)> CreateRecipeResultDataAsync(
            RemRecipeChangedAction action,
            ExecutingUserInfo executingUserInfo,
            IBufferInfo bufferInfo,
            Recipe recipe,
            RemRecipeMemberResult[] memberErrors,
            RemRecipeActionSuccess errorCode)
        {
            // The storage location is taken from the recipe's storage handler and passed into the
            // class info, so every result includes where the recipe is stored.
            var recipeLocation = await this.InvokeInStorageHandlerAsync(recipe, storageHandler => storageHandler.GetUrlAsync()).ConfigureAwait(false);
            var recipeClassInfo = this.recipeClassInfos.GetRecipeClassInfos(action, executingUserInfo, bufferInfo, recipe, recipeLocation);
            // The change source comes from the user info, and the change flags and names come from
            // the buffer info at the time this result is built.
            return (executingUserInfo.ToRecipeChangedSource(),
                    new RemRecipeResultData
                    {
                        Class = bufferInfo.ClassName,
                        Recipe = bufferInfo.Name,
                        HasChangesForFile = bufferInfo.HasChangesForFile,
                        HasChangesForPlc = bufferInfo.HasChangesForPLC,
                        Details = recipeClassInfo,
                        Error = errorCode,
                        MemberResults = memberErrors,
                    });
        }

        private async Task<RemRecipeResultData[]> OnRecipesFileChangedAsync(
            ExecutingUserInfo executingUserInfo, IEnumerable<(Recipe recipe, StorableRecipeData data)> storableRecipesData,
            RemRecipeActionSuccess result)
        {
            RemRecipeChangedAction action = RemRecipeChangedAction.FileChanged;
            // Builds result data for all saved recipes at the same time; Task.WhenAll keeps the
            // input order, so the notifications and the returned array follow the order of
            // storableRecipesData.
            return (await Task.WhenAll(storableRecipesData.Select(async srd =>
             {
                 var (actionRecipe, data) = srd;
                 // File changes carry no member results, only the overall result code given by the
                 // caller.
                 var (source, resultData) = await this.CreateRecipeResultDataAsync(action, executingUserInfo, data.RecipeInfo, actionRecipe, Array.Empty<RemRecipeMemberResult>(), result);
                 // Each save is logged with the directory, name and description from the class
                 // details built just before.
                 this.Log.Invoke(
                     actionRecipe.LoggingCategoryName,
                     manager => manager.RecipeSaved(executingUserInfo.MachineName, executingUserInfo.UserName, executingUserInfo.ClientId.ToString(), actionRecipe.Name, actionRecipe.LocalizableName, resultData.Details.Directory, resultData.Details.Name, resultData.Details.Description, resultData.Error.ToString()));
                 return (source, resultData);
             })).ConfigureAwait(false))
                .Select((recipeResult) =>
                {
                    // Changes are only queued after every result has been built, so one failing
                    // storage lookup throws before any notification is queued.
                    this.SendChanges(executingUserInfo.ClientId, action, recipeResult.source, recipeResult.resultData);
                    return recipeResult.resultData;
                })
                .ToArray();
        }

        private async Task<RemRecipeResultData> OnRecipeWrittenToProcessAsync(
            RemRecipeChangedAction action,
            ExecutingUserInfo executingUserInfo,
            IBufferInfo bufferInfo,
            Recipe recipe,
            RemRecipeMemberResult[] memberErrors,
            RemRecipeActionSuccess errorCode)
        {
            // Process writes always queue a notification, whatever kind of recipe it is.
            var (source, resultData) = await this.CreateRecipeResultDataAsync(action, executingUserInfo, bufferInfo, recipe, memberErrors, errorCode).ConfigureAwait(false);

            this.SendChanges(executingUserInfo.ClientId, action, source, resultData);
            return resultData;
        }

        private async Task<RemRecipeResultData> OnRecipeBufferChangedAsync(
            RemRecipeChangedAction action,
            ExecutingUserInfo executingUserInfo,
            IBufferInfo bufferInfo,
            Recipe recipe,
            RemRecipeMemberResult[] memberErrors,
            RemRecipeActionSuccess errorCode)
        {
            var (source, resultData) = await this.CreateRecipeResultDataAsync(action, executingUserInfo, bufferInfo, recipe, memberErrors, errorCode).ConfigureAwait(false);
            // Buffer changes are only sent out for server-side recipes; for other recipes the
            // result is returned to the caller but no other client is told.
            if (this.IsServerSideRecipe(recipe))
            {
                this.SendChanges(executingUserInfo.ClientId, action, source, resultData);
            }

            return resultData;
        }

        private void SendChanges(Guid clientId, RemRecipeChangedAction action, RemRecipeChangedSource source, RemRecipeResultData data)
        {
            // The callback data holds the action, its source and the full result, and is queued
            // together with the id of the client that caused it.
            RemRecipeCallbackData remRecipeCallbackData = new RemRecipeCallbackData
            {
                Action = action,
                Source = source,
                Result = data
            };
            TraceSource.TraceVerbose(RecipeSystemTraceGroups.Changes, $"SendChanges {action} from {source} for {data.Class}");
            // Changes are queued rather than sent directly, so many quick changes can be delivered
            // in one callback run.
            this.recipeCallbackData.Enqueue((clientId, remRecipeCallbackData));
            // If fireRecipeBufferChangeTask is not set, the change stays in the queue until some
            // later run empties it.
            this.fireRecipeBufferChangeTask?.Run(null);
        }

        private Task InvokeRecipeDataCallbacks()
        {
            // Emptying the queue into an array means each queued change goes out in one run only,
            // even if a handler throws.
            var recipeDataAndClients = this.recipeCallbackData.FlushToArray();
            TraceSource.TraceVerbose(RecipeSystemTraceGroups.Changes, $"InvokeRecipeDataCallbacks for {recipeDataAndClients.Length} changes");

            foreach (var changedHandler in this.recipeBufferChangedHandlers)
            {
                try
                {
                    // A client does not get back changes it caused itself; for example, with one
                    // change from client A and one from client B, A's handler gets only B's
                    // change, and a handler can get an empty array.
                    var recipeDataToSend = recipeDataAndClients
                        .Where(x => x.Item1 != changedHandler.Key)
                        .Select(x => x.Item2)
                        .ToArray();
                    changedHandler.Value(recipeDataToSend);
                }
                catch (Exception ex)
                {
                    // A handler that throws is traced and skipped, so the other clients still get
                    // their changes.
                    TraceSource.TraceException(RecipeSystemTraceGroups.Changes, $"Exception sending changes to client {changedHandler.Key}: {ex.Message}");
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Adds a recipe note
        /// </summary>
        /// <param name="executingUserInfo"> the current execution user info </param>
        /// <param name="className"> name of recipe class to add (e.g. "MyType.MyObject.Recipes1")</param>
        /// <param name="timestamp"> timestamp of the note </param>
        /// <param name="noteText"> text of the note</param>
        /// <returns>returns the id of the note. -1 if function failed.</returns>
        public Task<int> AddRecipeNoteAsync(ExecutingUserInfo executingUserInfo, string className, DateTimeOffset timestamp, string noteText)
        {
            // The note is added for className exactly as given, while remove and clear use the
            // name of the resolved recipe; a return of -1 counts as failure and skips the save.
            return this.InvokeRecipeDataAsync(executingUserInfo, className, recipe => recipeDataManager.AddNote(executingUserInfo, className, timestamp, noteText), -1, RecipeSystemTraceGroups.Notes);
        }

        /// <summary>
        /// Removes the recipe note
        /// </summary>
        /// <param name="executingUserInfo"> the current execution user info </param>
        /// <param name="className"> name of recipe class to remove note from (e.g. "MyType.MyObject.Recipes1")</param>
        /// <param name="noteId"> the note identifier </param>
        /// <returns> whether the note is removed or not</returns>
        public Task<bool> RemoveRecipeNoteAsync(ExecutingUserInfo executingUserInfo, string className, int noteId)
        {
            return this.InvokeRecipeDataAsync(executingUserInfo, className, recipe => recipeDataManager.RemoveNote(executingUserInfo, recipe.Name, noteId), false, RecipeSystemTraceGroups.Notes);
        }

        /// <summary>
        /// Clears the recipe notes for class in one recipe
        /// </summary>
        /// <param name="executingUserInfo"> the current execution user info </param>
        /// <param name="className">name of recipe class to clear notes of (e.g. "MyType.MyObject.Recipes1")</param>
        /// <returns>whether the note is cleared or not</returns>
        public Task<bool> ClearRecipeNotesAsync(ExecutingUserInfo executingUserInfo, string className)
        {
            return this.InvokeRecipeDataAsync(executingUserInfo, className, recipe => recipeDataManager.ClearNotes(executingUserInfo, recipe.Name), false, RecipeSystemTraceGroups.Notes);
        }

        /// <summary>
        /// Finds the recipe class, runs the edit, and if the edit did not return the error value,
        /// saves the initial recipe when the class is set to save on change.
        /// </summary>
        private async Task<T> InvokeRecipeDataAsync<T>(
            ExecutingUserInfo executingUserInfo,
            string className,
            Func<Recipe, T> invokeFunc,
            T error = default,
            RecipeSystemTraceGroups trace = RecipeSystemTraceGroups.Notes) where T : IComparable<T>
        {
            try
            {
                // The lookup passes true here, while the read paths in this class pass false.
                if (!this.TryGetInternalRecipeDefinition(className, out var recipe, true))
                {
                    return error;
                }

                T result = invokeFunc(recipe);
                // The error value also marks failure: for example, AddNote returning -1 or
                // RemoveNote returning false returns at once without saving.
                if (result.Equals(error))
                {
                    return error;
                }

                // Changes are only saved automatically when the class has SaveRecipeValuesOnChange
                // and a non-empty initial recipe name to save to.
                if (recipe.SaveRecipeValuesOnChange && !string.IsNullOrEmpty(recipe.InitialRecipeName))
                {
                    // The save is awaited, so it finishes before the caller gets the result, and
                    // an exception while saving is caught below and turns into the error value.
                    await this.SaveRecipeAsync(executingUserInfo, recipe.Name, recipe.InitialRecipeName, recipe.InitialRecipeDescription, true).ConfigureAwait(false);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Any exception from the lookup, the edit or the save is logged under the given
                // trace group, and the error value is returned.
                TraceSource.LogUnknownException(ex, trace);
            }

            return error;
        }

        /// <summary>
        /// Retrieve notes from the files in one recipe class
        /// </summary>
        /// <param name="executingUserInfo"> the current execution user info </param>
        /// <param name="className"> name of recipe class to retrieve (e.g. "MyType.MyObject.Recipes1") </param>
        /// <param name="fileName"> the file to read notes from </param>
        /// <param name="filter"> element filter to filter notes by field item </param>
        /// <returns> the recipe notes from the file (order is undefined) </returns>
        public async Task<RemRecipeNote[]?> GetRecipeNotesFromFileAsync(ExecutingUserInfo executingUserInfo, string className, string fileName, IClause[] filter)
        {
            // A null or unknown class gives null, which is different from an empty array of notes.
            if (className == null || !this.TryGetInternalRecipeDefinition(className, out var recipe, false))
            {
                return null;
            }

            IEnumerable<IRecipeNote>? notes = null;
            try
            {
                // The filter is split into class-name clauses, which narrow the classes searched,
                // and data clauses, which are only passed to the storage handler.
                var (classFilter, dataFilter) = filter.SplitClassNames();
                var classNames = recipe.GetFilteredClassNames(classFilter);
                if (string.IsNullOrEmpty(fileName))
                {
                    // With no file name, notes come from recipeDataManager for the filtered
                    // classes, and the data clauses are not applied.
                    notes = this.recipeDataManager.GetNotes(executingUserInfo, classNames);
                }
                else
                {
                    notes = await this.InvokeInStorageHandlerAsync(
                        recipe,
                        async handler =>
                        {
                            // With a file name, each class is queried from storage at the same
                            // time and the notes from each result's first item are joined into one
                            // sequence.
                            var tasks = classNames.Select(clsName => handler.GetRecipeNotesAsync(fileName, clsName, dataFilter));
                            return (await Task.WhenAll(tasks).ConfigureAwait(false))
                                    .SelectMany(c => c.Item1);
                        }).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // A failure here is only logged as a warning; notes stays null, so the method
                // returns null instead of a partial list.
                TraceSource.WriteLine(DebugTraceLevel.Warning, RecipeSystemTraceGroups.Notes, $"Exception occurred while retrieving recipe notes from file/buffer: {e}");
            }

            // Notes without an id are returned with ID -1.
            return notes?.Select(note => new RemRecipeNote()
            {
                Timestamp = note.Timestamp,
                ID = note.Id ?? -1,
                Text = note.Text,
                UserName = note.User,
                MachineName = note.Machine
            }).ToArray();
        }
    }
}
