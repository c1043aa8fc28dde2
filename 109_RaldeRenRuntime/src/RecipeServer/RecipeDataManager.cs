/*
 * Keeps in-memory recipe buffers in a concurrent dictionary, one per data owner and recipe name,
 * and moves their values between the process and clients. InitializeServices must run first,
 * because reads and writes go through the variable connection manager and new buffers are built
 * against the variable server. Owners come from the server's GetDataOwner. GetOrAddRecipeData
 * creates a buffer on demand, and for recipes that keep sub-recipes in their file it also builds
 * and attaches their buffers. SetAsync pushes a buffer to the process, GetAsync refills it from
 * the process, and the value, default, load, change and note methods each act on one buffer looked
 * up by owner and name.
 */
namespace RaldeRen.Runtime.RecipeServer
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using RaldeRen.ProjectFileModel;
    using RaldeRen.RemoteService;
    using RaldeRen.Runtime.Internals;
    using RaldeRen.Runtime.Internals.Extensions;
    using RaldeRen.Runtime.Shared;
    using RaldeRen.Runtime.VariableServer;
    using RaldeRen.ProjectFileModel.Internals;

    internal class RecipeDataManager
    {
        /// <summary>
        /// This is a dictionary that is indexed by the data owner and <see cref="Recipe.Name"/>.  It allows you
        /// to keep track of recipe details per data owner.
        /// </summary>
        private readonly ConcurrentDictionary<(Guid dataOwner, string className), RecipeData> recipes = new ConcurrentDictionary<(Guid, string), RecipeData>();

        /// <summary>
        /// These three services stay null until InitializeServices runs; later members use them
        /// with the null-forgiving operator.
        /// </summary>
        private IVariableConnectionManager? variableConnectionManager;
        private IVariableServer? variableServer;
        private IObjectService? objectService;
        private readonly RecipeServer server;

        public RecipeDataManager(RecipeServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// The variable connection manager and variable server are both resolved from the given
        /// object service, so that service must be able to supply them before any read, write or
        /// buffer creation.
        /// </summary>
        internal void InitializeServices(IObjectService objectService)
        {
            this.objectService = objectService;
            this.variableConnectionManager = this.objectService.GetObject<IVariableConnectionManager>()!;
            this.variableServer = this.objectService.GetObject<IVariableServer>()!;
        }

        internal IBufferInfo[] GetBufferInfos(Guid dataOwner)
        {
            // Returns the requesting owner's buffers together with those held under the
            // server-side client id, so shared server buffers show up for every owner.
            return this.recipes
                .Where(g => g.Key.dataOwner == dataOwner || g.Key.dataOwner == ServerSideConstants.ClientId)
                .Select(g => g.Value.GetBufferInfo())
                .ToArray();
        }

        /// <summary>
        /// Writes one existing buffer to the process and reports a result per written member; it
        /// never creates a buffer, and it returns a null buffer with no results when none exists
        /// for this owner and name.
        /// </summary>
        public async Task<(RecipeData Data, RemRecipeMemberResult[] Values)> SetAsync(ExecutingUserInfo executingUserInfo, string className)
        {
            Guard.ThrowIfStringIsNullOrWhitspace(nameof(className), className);

            RecipeData recipeData = this.GetRecipeData(executingUserInfo, className);

            if (recipeData == null)
            {
                return (null, Array.Empty<RemRecipeMemberResult>());
            }

            RemValueWithFullName[] variableValues = recipeData.GetVariableValues().ToArray();
            RemWriteVariableValuesResult response = await this.variableConnectionManager!.SetVariableValuesAsync(variableValues).ConfigureAwait(false);

            // The flag is cleared before the results are checked, so it ends up true only if at
            // least one member write failed below.
            recipeData.HasChangesForPLC = false;

            List<RemRecipeMemberResult> result = new List<RemRecipeMemberResult>(variableValues.Length);

            // Each error code is paired with the variable value at the same position, so the
            // results keep the order of the written values.
            for (int i = 0; i < response.ErrorCodes.Length; i++)
            {
                var errorCode = response.ErrorCodes[i];
                var value = variableValues[i];

                if (errorCode.ErrorCode != RemVariableValueErrorCode.Succeeded)
                {
                    RuntimeServerAsync<RecipeSystem, RecipeSystemTraceGroups>.TraceSource.TraceError(RecipeSystemTraceGroups.Set, $"Write RecipeMember '{value.VariableFullName}' ({errorCode.VariableHandle}) value {value.Value} failed {errorCode.ErrorCode}");
                    recipeData.HasChangesForPLC = true;
                }

                result.Add(new RemRecipeMemberResult { ErrorCode = errorCode.ErrorCode.ToRecipeMemberErrorCode(), VariableName = value.VariableFullName });
            }

            return (recipeData, result.ToArray());
        }

        /// <summary>
        /// Initializes recipe data from plc.
        /// </summary>
        /// <param name="executingUserInfo">client user info.</param>
        /// <param name="recipeClass">The recipe class.</param>
        /// <returns>
        /// Returns the recipe data and the member results. After this call it should be in sync with the data on plc.
        /// </returns>
        /// <exception cref="ArgumentNullException">recipeClass is null.</exception>
        /// <exception cref="ArgumentException">executingUserInfo.MachineName is null, empty or whitespace.</exception>
        public async Task<(RecipeData Data, RemRecipeMemberResult[] Values)> GetAsync(ExecutingUserInfo executingUserInfo, Recipe recipeClass)
        {
            Guard.ThrowIfArgumentNull(nameof(recipeClass), recipeClass);
            Guard.ThrowIfStringIsNullOrWhitspace("MachineName", executingUserInfo.MachineName);

            // Unlike SetAsync, this creates the buffer when it is missing, so a first read always
            // yields a buffer.
            var recipeData = this.GetOrAddRecipeData(this.server.GetDataOwner(recipeClass.Name, executingUserInfo), recipeClass);

            // Includes sub-recipe file-name variables only when sub-recipes are not stored in the
            // file (see GetAllEnabledItemNames).
            var variableNames = recipeClass.GetAllEnabledItemNames().ToArray();
            var values = (await this.variableConnectionManager!.GetVariableValuesAsync(variableNames, true).ConfigureAwait(false)).ToArray();

            // from variable server will come new values
            recipeData.UpdateBufferInfo(executingUserInfo, recipeData.HasChangesForFile, false);

            // Zip pairs each name with the value at the same position and stops at the shorter
            // sequence.
            var result = recipeData.SetValuesFromProcess(executingUserInfo, variableNames.Zip(values, (rn, v) => (rn, v))).ToArray();

            return (recipeData, result);
        }

        /// <summary>
        /// Gets the recipe data.
        /// </summary>
        /// <param name="recipeClassName">Name of the recipe class.</param>
        /// <returns>
        /// Returns the recipe data or null.
        /// </returns>
        private RecipeData GetRecipeData(ExecutingUserInfo executingUserInfo, string recipeClassName)
        {
            // Logs that the buffer is missing and returns null rather than throwing, so callers
            // decide how to treat an unknown name.
            var dataOwner = this.server.GetDataOwner(recipeClassName, executingUserInfo);
            if (this.recipes.TryGetValue(RecipeData.GetKey(recipeClassName, dataOwner), out var recipeData) && recipeData != null)
            {
                return recipeData;
            }

            RuntimeServerAsync<RecipeSystem, RecipeSystemTraceGroups>.TraceSource.LogRecipeBufferDoesNotExist(recipeClassName, executingUserInfo.MachineName);
            return null;
        }

        /// <summary>
        /// Gets or adds recipe data.
        /// </summary>
        /// <param name="recipeClass">The recipe class.</param>
        /// <returns>
        /// Returns recipe data.
        /// </returns>
        internal RecipeData GetOrAddRecipeData(Guid dataOwner, Recipe recipeClass, bool? includeSubRecipesInFile = null)
        {
            // Set only inside the factory, so the sub-recipe walk below runs only when this call
            // built the buffer.
            var created = false;
            var recipeData = this.recipes.GetOrAdd(RecipeData.GetKey(recipeClass.Name, dataOwner), key =>
            {
                created = true;
                return RecipeData.Create(recipeClass, dataOwner, this.server.Log, this.variableServer!, out _, RemRecipeDefaultValueSource.Recipe);
            });

            // An explicit argument overrides the recipe's own IncludeSubRecipesInFile. For
            // example, with a null argument and a recipe whose flag is false, the buffer comes
            // back with no sub-recipe buffers attached.
            if (!created || !(includeSubRecipesInFile ?? recipeClass.IncludeSubRecipesInFile))
            {
                return recipeData;
            }

            // Sub-recipe names that the server cannot resolve are skipped. The recursive call
            // passes true, so sub-recipes of sub-recipes are attached as well, under the same
            // owner.
            foreach (var subRecipe in recipeClass.SubRecipes!)
            {
                if (this.server.TryGetInternalRecipeDefinition(subRecipe.RecipeName, out var subRecipeClass, true))
                {
                    this.GetOrAddRecipeData(dataOwner, subRecipeClass!, true).AttachTo(recipeData);
                }
            }

            return recipeData;
        }

        /// <summary>
        /// Adds a new buffer built from defaults, or resets an existing one to the chosen default
        /// source. Either branch fills recipeValues through the closure before the tuple is built.
        /// </summary>
        public (IBufferInfo bufferInfo, RemRecipeMemberResult[] values) SetDefaultValues(ExecutingUserInfo executingUserInfo, Recipe recipeClass, RemRecipeDefaultValueSource defaultValueSource)
        {
            var dataOwner = this.server.GetDataOwner(recipeClass.Name, executingUserInfo);
            RemRecipeMemberResult[] recipeValues = null;

            return (this.recipes.AddOrUpdate(RecipeData.GetKey(recipeClass.Name, dataOwner), key => RecipeData.Create(recipeClass, dataOwner, this.server.Log, this.variableServer!, out recipeValues, defaultValueSource), (key, data) =>
                {
                    recipeValues = data.SetToDefaults(executingUserInfo, defaultValueSource).ToArray();
                    return data;
                }).GetBufferInfo(), recipeValues);
        }

        /// <summary>
        /// Writes client values into the buffer only, not to the process. After all items are
        /// handled, the buffer info is updated once with both flags true.
        /// </summary>
        public Task<(IBufferInfo bufferInfo, RemRecipeMemberResult[] results, ((string variableName, object value) item, int index)[]? error)> SetValuesAsync(ExecutingUserInfo executingUserInfo, Recipe recipeClass, (string variableName, object value)[] variableValues)
        {
            return this.InvokeGetOrSet(
               executingUserInfo,
               recipeClass,
               variableValues,
               (recipeData, variableValue) =>
               {
                   // Only a member the buffer lacks (OldValueForMember) is invalid; InvokeGetOrSet
                   // sorts it into "variable not found" or "not in buffer". A failed conversion
                   // keeps its own error code.
                   var (errorCode, newValue) = recipeData.SetNewValue(executingUserInfo, variableValue.variableName, variableValue.value, RecipeValueChangeSource.Application);

                   return ((RemRecipeMemberResult) new RemRecipeValue
                   {
                       VariableName = variableValue.variableName,
                       Value = newValue,
                       ErrorCode = errorCode,
                   }, errorCode != RemRecipeMemberErrorCode.OldValueForMember);
               },
               data => data.UpdateBufferInfo(executingUserInfo, true, true));
        }

        /// <summary>
        /// Maps items to results in input order. An item the callback marks invalid becomes
        /// VariableDoesNotExist when the variable server does not know the name; otherwise it
        /// becomes CannotWriteNotInBuffer and is also listed with its index. For example, for items
        /// a, b, c where b exists but is not in the buffer, there are three results and the error
        /// list is [(b, 1)]. The buffer is created if missing.
        /// </summary>
        public async Task<(IBufferInfo bufferInfo, TRes[] results, (T item, int index)[]? error)> InvokeGetOrSet<T, TRes>(ExecutingUserInfo userInfo, Recipe recipeClass, T[] items, Func<RecipeData, T, (TRes res, bool valid)> getResultFunc, Action<RecipeData> finallyAction = null)
            where TRes : RemRecipeMemberResult
        {
            Guid dataOwner = this.server.GetDataOwner(recipeClass.Name, userInfo);
            var recipeData = this.GetOrAddRecipeData(dataOwner, recipeClass);
            var result = new TRes[items.Length];
            var notFound = new List<(T item, int index)>(items.Length);
            for (var i = 0; i < items.Length; i++)
            {
                var item = items[i];

                var (res, valid) = getResultFunc(recipeData, item);
                result[i] = res;

                // An invalid result keeps the object returned by the callback; only its error code
                // is overwritten here.
                if (!valid)
                {
                    if (!variableServer.IsExistingVariable(res.VariableName))
                    {
                        res.ErrorCode = RemRecipeMemberErrorCode.VariableDoesNotExist;
                    }
                    else
                    {
                        res.ErrorCode = RemRecipeMemberErrorCode.CannotWriteNotInBuffer;
                        notFound.Add((item, i));
                    }
                }
            }

            // Runs once after all items and before the buffer info is read, so the returned info
            // reflects it.
            finallyAction?.Invoke(recipeData);

            // Null instead of an empty array when every item was valid or only had unknown
            // variables.
            return (recipeData.GetBufferInfo(), result, notFound.Count <= 0 ? null : notFound.ToArray());
        }

        public Task<(IBufferInfo bufferInfo, RemRecipeValue[] values, (string variableName, int index)[]? error)> GetValuesAsync(ExecutingUserInfo executingUserInfo, Recipe recipeClass, string[] variableNames)
        {
            // No finally action here, so a read does not change the buffer info.
            return this.InvokeGetOrSet(executingUserInfo, recipeClass, variableNames, (recipeData, variableName) => recipeData.GetValue(variableName));
        }

        /// <summary>
        /// Returns a pair of nulls for a null recipe. Otherwise it makes sure the buffer exists and
        /// snapshots it for storage, together with the class name and the given name and
        /// description.
        /// </summary>
        internal (Recipe recipeClass, StorableRecipeData storableRecipeData) BuildStorableRecipeData(ExecutingUserInfo executingUserInfo, string name, string description, Recipe recipeClass)
        {
            if (recipeClass == null)
            {
                return (null, null);
            }

            var recipeData = this.GetOrAddRecipeData(this.server.GetDataOwner(recipeClass.Name, executingUserInfo), recipeClass);
            return (recipeClass, recipeData.CreateStorableRecipeData(executingUserInfo, (recipeClass.Name, name, description)));
        }

        internal (RecipeData data, RemRecipeMemberResult[] errors) SetLoadedData(ExecutingUserInfo userInfo, Recipe recipeClass, IStoredRecipeData? storedRecipeData)
        {
            return SetLoadedData(RecipeData.GetKey(recipeClass.Name, this.server.GetDataOwner(recipeClass.Name, userInfo)), recipeClass, storedRecipeData);
        }

        /// <summary>
        /// Uses the parent's current owner machine as the data owner, then attaches the loaded
        /// buffer to the parent.
        /// </summary>
        internal (RecipeData data, RemRecipeMemberResult[] errors) SetLoadedData(Recipe recipeClass, IStoredRecipeData? storedRecipeData, RecipeData parent)
        {
            Guard.ThrowIfArgumentNull(nameof(recipeClass), recipeClass);
            
            var (data, errors) = SetLoadedData(RecipeData.GetKey(recipeClass.Name, parent.CurrentOwnerMachine), recipeClass, storedRecipeData);
            data?.AttachTo(parent);
            return (data, errors);
        }

        /// <summary>
        /// Both the add and update branches build a fresh buffer from the stored data, so any
        /// existing buffer under this key is replaced rather than merged. The errors come from
        /// whichever branch ran.
        /// </summary>
        private (RecipeData data, RemRecipeMemberResult[] errors) SetLoadedData((Guid dataOwner, string className) dataKey, Recipe recipeClass, IStoredRecipeData? storedRecipeData)
        {
            RemRecipeMemberResult[] errors = null;
            return (this.recipes.AddOrUpdate(
                dataKey, 
                key => RecipeData.Create(recipeClass, key.dataOwner, this.server.Log, this.variableServer!, storedRecipeData, out errors),
                (key, data) => RecipeData.Create(recipeClass, key.dataOwner, this.server.Log, this.variableServer!, storedRecipeData, out errors)),
                errors);
        }

        /// <summary>
        /// Matches entries by the buffer's CurrentOwnerMachine, not by the owner part of the key.
        /// The keys are copied to an array first and removed afterwards.
        /// </summary>
        internal void ClientRemoved(Guid bufferKey)
        {
            foreach (var item in this.recipes.Where(item => item.Value.CurrentOwnerMachine == bufferKey).Select(item => item.Key).ToArray())
            {
                this.recipes.TryRemove(item, out _);
            }
        }

        /// <summary>
        /// Missing buffers do not stop the loop. For example, with names A and B where only A
        /// exists, A's changes are cleared and the result is false.
        /// </summary>
        internal bool ClearChanges(ExecutingUserInfo executingUserInfo, IEnumerable<string> classNames)
        {
            bool result = true;
            foreach (var className in classNames)
            {
                var rData = this.GetRecipeData(executingUserInfo, className);
                if (rData == null)
                {
                    result = false;
                    continue;
                }

                rData.Changes.Clear();
            }

            return result;
        }

        internal IEnumerable<IRecipeChange> GetChanges(ExecutingUserInfo executingUserInfo, IEnumerable<string> classNames)
        {
            // Unknown names add nothing. SelectMany is deferred, so the buffer lookups run only
            // when the result is enumerated.
            return classNames.SelectMany(className => this.GetRecipeData(executingUserInfo, className)?.Changes ?? Enumerable.Empty<RecipeData.Change>());
        }
        
        internal int AddNote(ExecutingUserInfo executingUserInfo, string className, DateTimeOffset timestamp, string noteText)
        {
            var rData = this.GetRecipeData(executingUserInfo, className);
            if (rData == null)
            {
                // -1 also serves as the result when the note has no id after being added.
                return -1;
            }

            var note = new RecipeData.Note
            {
                Machine = executingUserInfo.MachineName,
                User = executingUserInfo.UserName,
                
                Timestamp = timestamp,
                
                Text = noteText,
            };

            rData.Notes.Add(note);

            // The id is read after the note joins the buffer's note list.
            return note.Id ?? -1;
        }

        internal bool RemoveNote(ExecutingUserInfo executingUserInfo, string className, int noteId)
        {
            var rData = this.GetRecipeData(executingUserInfo, className);
            if (rData == null)
            {
                return false;
            }

            // The client-facing note id is converted to a list position before removal; true means
            // only that the buffer was found.
            rData.Notes.RemoveAt(noteId.IdToIndex());

            return true;
        }

        internal bool ClearNotes(ExecutingUserInfo executingUserInfo, string className)
        {
            var rData = this.GetRecipeData(executingUserInfo, className);
            if (rData == null)
            {
                return false;
            }

            rData.Notes.Clear();

            return true;
        }

        internal IEnumerable<IRecipeNote> GetNotes(ExecutingUserInfo executingUserInfo, IEnumerable<string> classNames)
        {
            // Like GetChanges, missing names contribute no notes and the lookups are deferred
            // until enumeration.
            return classNames.SelectMany(className => this.GetRecipeData(executingUserInfo, className)?.Notes ?? Enumerable.Empty<RecipeData.Note>());
        }
    }
}
