/*
 * Keeps one recipe file as a multi-table document, with an "Index" table holding one row per
 * recipe class and separate tables for each class's values, notes and changes, named by keys on
 * that class's index row. OpenAsync reads only the Index table. The first read of recipe data
 * through EnsureRecipeDataLoadedAsync loads the rest into Recipes. AddAsync and CreateRecipe edit
 * only the in-memory Index and Recipes, and SaveAsync rewrites those tables into the shared
 * document and writes it to FilePath. A PendingFileOperation is checked before most operations and
 * wraps the save, and the power-failure callbacks drive it into safe state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.PowerFail;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.Runtime.StorageHandler;


namespace RaldeRen.Runtime.MultipleTableDocument.XmlRecipeFile
{
    /// <summary>
    /// Is registered with the power-failure server when it is opened or created, and unregistered
    /// on close. Every index lookup uses a key built from a class name and this file's Name, so
    /// Name must be set before lookups can succeed.
    /// </summary>
    public class XmlRecipeFile : IRecipeFile, IPowerFailureCallback
    {      
        /// <summary>
        /// One document instance serves both loading and saving, so whether it was loaded decides
        /// in SaveAsync between updating it and creating a new one.
        /// </summary>
        private readonly MultipleTableDocument document;
        private IPowerFailureServer powerFailureServer;
        /// <summary>
        /// Shared gate for file work: most operations call ThrowExceptionOnSafeState before
        /// starting, the save runs inside its Enter scope, and the power-fail callbacks put it into
        /// safe state.
        /// </summary>
        private PendingFileOperation pendigFileOperation = new PendingFileOperation();

        /// <summary>
        /// One RecipeIndex per recipe class. Its Key, NotesKey and ChangesKey name that class's
        /// tables in the document.
        /// </summary>
        internal RecipeIndexCollection Index { get; private set; }
        /// <summary>
        /// Keyed by class name. It stays empty after OpenAsync and is filled lazily, or directly by
        /// AddAsync.
        /// </summary>
        internal RecipeDataCollection Recipes { get; private set; } 

        public string FilePath { get; private set; }
        public string Name { get; set; }
        public string Hash { get; protected set; }
        public DateTimeOffset Timestamp { get; protected set; }

        public XmlRecipeFile()
        {
              Recipes = new RecipeDataCollection();
              Index = new RecipeIndexCollection();
              document = new MultipleTableDocument();

        }

        /// <summary>
        /// FilePath is stored even when the file is missing. In that case it returns false without
        /// registering for power-failure callbacks.
        /// </summary>
        public async Task<bool> OpenAsync(IPowerFailureServer server, string fullPath, bool readOnly)
        {
            this.powerFailureServer = server;
            this.FilePath = fullPath;
            
            if (!File.Exists(fullPath))
            {
                return false;
            }

            // With a null server the null-coalescing gives a completed task, so nothing is
            // registered.
            await (powerFailureServer?.RegisterPowerFailureCallbackAsync(this) ?? Task.CompletedTask).ConfigureAwait(false);

            // Only the Index table is read here. LoadFromTable's guard throws if the document has
            // no table of that name.
            await document.LoadTableAsync(fullPath, "Index").ConfigureAwait(false);
            LoadFromTable(Index, "Index");
            // With an empty index, Name keeps its previous value (null on a fresh instance), so
            // later lookups report FileNotFound.
            if (Index is not null && Index.Count > 0)
            {
                this.Name = Index[0].Name;
            }
            return true;
        }

        /// <summary>
        /// Does not touch the disk. The file appears on the first SaveAsync that finds changes in
        /// Recipes.
        /// </summary>
        public async Task CreateAsync(IPowerFailureServer server, string fullPath, string originalName, string hash, DateTimeOffset? timestamp = null)
        {
            powerFailureServer = server;
            await (powerFailureServer?.RegisterPowerFailureCallbackAsync(this) ?? Task.CompletedTask).ConfigureAwait(false);

            this.Name = originalName;           
            FilePath = fullPath;

            File.Exists(fullPath);
        }
        
        /// <summary>
        /// The file's name is the name of its first index row; it is written with the next save.
        /// </summary>
        public Task ChangeMetaDataAsync<T>(string name, T value)
            where T : IConvertible
        {
            // Only the "Name" metadata item is applied, but every call still goes on to
            // SaveMetadataAsync.
            if (name == nameof(Name))
            {
                // Invariant culture keeps numeric or date values from rendering differently on
                // machines with different regional settings.
                this.Name = value?.ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (Index is not null && Index.Count > 0)
                {
                    Index[0].Name = this.Name;
                }
            }

            return SaveMetadataAsync();
        }

        public Task SaveMetadataAsync()
        {
            // Skips the save when Index is empty, because SaveAsync reads Index[0]. SaveAsync
            // itself returns early unless Recipes reports changes.
            return Index is not null && Index.Count > 0 ? SaveAsync(false) : Task.CompletedTask;
        }

        public bool IsValid()
        {
            return true;
        }
        
        /// <summary>
        /// Closing only unregisters the power-failure callback. The in-memory document and
        /// collections stay as they are.
        /// </summary>
        async Task IFileStorage.CloseAsync()
        {

            await (powerFailureServer?.UnregisterPowerFailureCallbackAsync(this) ?? Task.CompletedTask).ConfigureAwait(false);            
        }

        /// <summary>
        /// Passes through the document's own validity, which may be null.
        /// </summary>
        public bool? ValidateChecksum()
        {
            return document.Workbook.IsValid;
        }

        /// <summary>
        /// Must run after OpenAsync has filled Index, since one XmlRecipeData is built per index
        /// row whose class is not yet held. Tables absent from the document leave the matching
        /// collection empty rather than failing.
        /// </summary>
        internal async Task LoadRecipeDataAsync()
        {
            pendigFileOperation.ThrowExceptionOnSafeState();
            if (!File.Exists(FilePath))
            {
                return;
            }

            // Loads the whole file, every table, not just the Index table read by OpenAsync.
            await document.LoadAsync(FilePath).ConfigureAwait(false);
            foreach (RecipeIndex idx in Index)
            {
                // A class already held keeps its in-memory data, including edits that are not yet
                // saved, instead of being overwritten from disk.
                if (Recipes.Contains(idx.ClassName))
                {
                    continue;
                }

                XmlRecipeData data = new XmlRecipeData(idx);
                // The ContainsTable checks keep LoadFromTable's missing-table guard from throwing.
                if (document.ContainsTable(idx.Key))
                {
                    LoadFromTable(data.Values, idx.Key);
                }

                if (document.ContainsTable(idx.NotesKey))
                {
                    LoadFromTable(data.Notes, idx.NotesKey);
                }

                if (document.ContainsTable(idx.ChangesKey))
                {
                    LoadFromTable(data.Changes, idx.ChangesKey);
                }

                // Freshly loaded data must not count as a change, or the next SaveAsync would
                // rewrite the file for nothing.
                data.ResetDirty();

                Recipes.Add(data);
            }
        }

        public async Task<RemRecipeActionSuccess> SaveAsync(bool enableDataValidation)
        {
            // With nothing dirty it reports success without checking safe state or touching the
            // file.
            if (!Recipes.HasChanges)
            {
                return RemRecipeActionSuccess.Succeeded;
            }

            pendigFileOperation.ThrowExceptionOnSafeState();
            // Precondition: Index has at least one row, since author and timestamp come from
            // Index[0]. Updating a loaded document bumps MinorVersion, for example from 3 to 4. A
            // document that was never loaded is created fresh.
            if (document.IsLoaded)
            {
                document.LastAuthor = this.Index[0].LastSavedByUser;
                document.MinorVersion++;
            }
            else
            {
                document.Create(this.Index[0].LastSavedByUser, this.Index[0].LastSaved);
            }
            
            // Index is written first. A class's values, notes or changes are written only when
            // that collection has items, because StoreTable rejects an empty one. A table with
            // that name from a loaded document is then left as it was.
            StoreTable(Index, "Index");
            foreach (var data in Recipes)
            {
                if (data.Values.Count > 0)
                {
                    StoreTable(data.Values, data.Index.Key);
                }

                if (data.Notes.Count > 0)
                {
                    StoreTable(data.Notes, data.Index.NotesKey);
                }

                if (data.Changes.Count > 0)
                {
                    StoreTable(data.Changes, data.Index.ChangesKey);
                }
            }

            try
            {
                // The document save runs inside the operation's Enter scope and receives its
                // PowerfailToken.
                using (pendigFileOperation.Enter())
                {
                    await document.SaveAsync(this.FilePath, enableDataValidation, pendigFileOperation.PowerfailToken).ConfigureAwait(false);
                }                
            }
            catch
            {
                // Any save exception becomes FileNotCreated. The dirty flags stay set, so a later
                // save tries again.
                return RemRecipeActionSuccess.FileNotCreated;
            }  
      
            // Cleared only after a successful write, so a failed save keeps the changes pending.
            Recipes.ResetDirtyFlag();

            return RemRecipeActionSuccess.Succeeded;
        }

        /// <summary>
        /// Writes a header row of property names taken from the first item, then one row per item.
        /// For example, three notes give four rows. An empty sequence throws.
        /// </summary>
        private void StoreTable<T>(IEnumerable<T> propertyTables, string tableName) where T : IPropertyTable, new()
        {
            Guard.ThrowIfArgumentNull(nameof(propertyTables), propertyTables);
            Guard.ThrowIfArgumentNull(nameof(tableName), tableName);
            pendigFileOperation.ThrowExceptionOnSafeState();

            // An array is used as is, and any other sequence is copied once so it is enumerated
            // only one time.
            var tablesAsArray = (propertyTables as T[]) ?? propertyTables.ToArray();
            Guard.ThrowIfArgumentInvalid(nameof(propertyTables), () => tablesAsArray.Length == 0, $"No '{tableName}' table!");

            // The old table is removed first, so the new rows replace its contents instead of
            // being appended to them.
            document.RemoveTable(tableName);
            document.AddRow(tableName, tablesAsArray[0].GetPropertyNames());
            foreach (var idx in tablesAsArray)
            {
                document.AddRow(tableName, idx.GetPropertyValues());
            }
        }

        /// <summary>
        /// Changes only memory until SaveAsync. Values replace the class's earlier values, because
        /// CreateRecipe clears them, while notes and changes are appended to what the class already
        /// holds. Notes and changes may be null, values may not.
        /// </summary>
        public Task AddAsync(IRecipeInfo recipeInfo, IEnumerable<IRecipeValue> values, IEnumerable<IRecipeNote> notes, IEnumerable<IRecipeChange> changes)
        {
            Guard.ThrowIfArgumentNull(nameof(recipeInfo), recipeInfo);
            Guard.ThrowIfArgumentNull(nameof(values), values);
            
            pendigFileOperation.ThrowExceptionOnSafeState();
            XmlRecipeData recipeData = CreateRecipe(recipeInfo);

            foreach (var recipeValue in values)
            {
                AddValue(recipeData, recipeValue.VariableName, recipeValue.Value, recipeValue.DefinitionValueType);
            }

            if (changes != null)
            {
                foreach (var recipeChange in changes)
                {                    
                    recipeData.Changes.Add(new XmlRecipeValueChange(recipeChange));
                }
            }

            if (notes != null)
            {
                foreach (var recipeNote in notes)
                {
                    recipeData.Notes.Add(new XmlRecipeNote(recipeNote));
                }
            }

            return Task.CompletedTask;
        }        

        /// <summary>
        /// Fails with FileNotFound when Name is empty or the class has no index row. Any exception
        /// while loading or reading becomes FileCorrupted.
        /// </summary>
        public async Task<(IStoredRecipeData data, RemRecipeActionSuccess result)> GetStoredDataAsync(string className)
        {
            pendigFileOperation.ThrowExceptionOnSafeState();
            if (string.IsNullOrEmpty(Name))
            {
                return (null, RemRecipeActionSuccess.FileNotFound);
            }

            string indexKey = RecipeIndex.GetRecipeValuesKey(className, Name);
            if (!this.Index.Contains(indexKey))
            {
                return (null, RemRecipeActionSuccess.FileNotFound);
            }

            try
            {
                await EnsureRecipeDataLoadedAsync().ConfigureAwait(false);

                // The ToArray calls hand the caller snapshots, so later edits to Recipes do not
                // change the returned data.
                return (new StorableRecipeDataFromFile()
                {
                    Name = this.Name,
                    RecipeInfo = this.Index[indexKey],
                    Values = this.Recipes[className].Values.ToArray(),
                    Notes = this.Recipes[className].Notes.ToArray(),
                    Changes = this.Recipes[className].Changes.ToArray()
                }, RemRecipeActionSuccess.Succeeded);
            }
            catch
            {
                return (null, RemRecipeActionSuccess.FileCorrupted);
            }
        }

        /// <summary>
        /// Returns true only when an index row exists under the key built from this class name and
        /// Name, and its ClassName matches. Any exception yields false.
        /// </summary>
        public Task<bool> ValidateClass(string className)
        {
            pendigFileOperation.ThrowExceptionOnSafeState();
            try
            {
                if (!string.IsNullOrEmpty(Name))
                {
                    var idxKey = RecipeIndex.GetRecipeValuesKey(className, Name);
                    if (this.Index.Contains(idxKey))
                    {
                        return Task.FromResult(this.Index[idxKey].ClassName == className);
                    }
                }
            }
            catch
            {
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// Needs only the index row, so it never loads the value, note or change tables.
        /// </summary>
        public Task<(RemRecipeFileInfo info, RemRecipeActionSuccess result)> GetRecipeInfoAsync(string className)
        {
            pendigFileOperation.ThrowExceptionOnSafeState();
            if (!string.IsNullOrEmpty(Name))
            {
                var idxKey = RecipeIndex.GetRecipeValuesKey(className, Name);
                if (this.Index.Contains(idxKey))
                {
                    return Task.FromResult<(RemRecipeFileInfo, RemRecipeActionSuccess)>(
                        (this.Index[idxKey].ToRemRecipeFileInfo(),
                        RemRecipeActionSuccess.Succeeded));
                }
            }

            return Task.FromResult<(RemRecipeFileInfo, RemRecipeActionSuccess)>(
                (null, RemRecipeActionSuccess.FileNotFound));

        }

        public async Task<(IEnumerable<IRecipeValue> values, RemRecipeActionSuccess result)> GetRecipeValuesAsync(string className)
        {
            pendigFileOperation.ThrowExceptionOnSafeState();
            // Unlike the other readers it does not check Name for empty first. The key is built
            // from whatever Name holds.
            var idxKey = RecipeIndex.GetRecipeValuesKey(className, this.Name);

            if (!this.Index.Contains(idxKey))
            {
                return (Array.Empty<IRecipeValue>(), RemRecipeActionSuccess.FileNotFound);
            }

            try
            {
                await EnsureRecipeDataLoadedAsync().ConfigureAwait(false);

                // The class can be indexed yet still missing from Recipes, so this is checked
                // after loading.
                if (!this.Recipes.Contains(className))
                {
                    return (Array.Empty<IRecipeValue>(), RemRecipeActionSuccess.FileNotFound);
                }

                // Cast is lazy, so the caller enumerates the live Values collection, not a copy.
                return (this.Recipes[className].Values.Cast<IRecipeValue>(), RemRecipeActionSuccess.Succeeded);
            }
            catch (Exception e)
            {
                RuntimeServerAsync<ProjectFileModel.RecipeSystem, RecipeSystemTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Warning, RecipeSystemTraceGroups.Errors, $"Error in XML recipe '{this.Name}', class '{className}': {e.Message}");
                // The failure is traced with its message, and the caller receives an empty
                // sequence rather than null.
                return (Array.Empty<IRecipeValue>(), RemRecipeActionSuccess.FileCorrupted);
            }
        }

        /// <summary>
        /// Loads while any indexed class is not yet held in Recipes.
        /// </summary>
        private Task EnsureRecipeDataLoadedAsync()
        {
            // Rescans the index on each call. Once every indexed class is held, no file access
            // happens.
            if (Index.Any(idx => !Recipes.Contains(idx.ClassName)))
            {
                return LoadRecipeDataAsync();
            }

            return Task.CompletedTask;
        }

        public async Task<(IEnumerable<IRecipeChange> changes, RemRecipeActionSuccess result)> GetRecipeChangesAsync(string className, IEnumerable<RaldeRen.Runtime.IClause> filter)
        {
            pendigFileOperation.ThrowExceptionOnSafeState();

            // The changes are copied to an array, then filtered on four columns: Machine, User,
            // Timestamp and VariableName.
            var result = await GetFilteredRecipeDataAsync<XmlRecipeValueChange>(className, filter,
                (XmlRecipeData recipeData) =>
                {
                    return recipeData.Changes.ToArray();
                },
                GetChangeValues).ConfigureAwait(false);

            return (result.recipeData, result.success);
        }

        private static IDictionary<string, object> GetChangeValues(IRecipeChange change)
        {
            // The keys are the column names that filter clauses refer to, so each clause is
            // evaluated against this per-item dictionary.
            return new Dictionary<string, object>()
            {
                { Filter.RecipeColumns.Machine.ToString(), change.Machine },
                { Filter.RecipeColumns.User.ToString(), change.User },
                { Filter.RecipeColumns.Timestamp.ToString(), change.Timestamp },
                { Filter.RecipeColumns.VariableName.ToString(), change.VariableName }
            };
        }

        public async Task<(IEnumerable<IRecipeNote> notes, RemRecipeActionSuccess result)> GetRecipeNotesAsync(string className, IEnumerable<RaldeRen.Runtime.IClause> filter)
        {
            pendigFileOperation.ThrowExceptionOnSafeState();

            var result = await GetFilteredRecipeDataAsync<XmlRecipeNote>(className, filter,
                (XmlRecipeData recipeData) =>
                {
                    return recipeData.Notes.ToArray();
                },
                GetNoteValues).ConfigureAwait(false);

            return (result.recipeData, result.success);
        }

        private static IDictionary<string, object> GetNoteValues(IRecipeNote note)
        {
            // Notes expose only three filterable columns and have no VariableName entry.
            return new Dictionary<string, object>()
            {
                { Filter.RecipeColumns.Machine.ToString(), note.Machine },
                { Filter.RecipeColumns.User.ToString(), note.User },
                { Filter.RecipeColumns.Timestamp.ToString(), note.Timestamp }
            };
        }


        /// <summary>
        /// Clears the target collection, takes row 0 as the header, and builds one T from each
        /// later non-null row. Cells within the header width are set by column name, and extra
        /// cells by position. For example, with 4 header names and a 6-cell row, cells 4 and 5 go
        /// to TrySetPropertyByIndex.
        /// </summary>
        private void LoadFromTable<T>(ICollection<T> propertyTables, string tableName) where T : IPropertyTable, new()
        {
            Guard.ThrowIfArgumentInvalid(nameof(tableName), () => !this.document.ContainsTable(tableName), $"Missing table '{tableName}'");

            string[] headerColumns = null;
            propertyTables.Clear();

            // Header cells must be strings, or the Cast throws.
            headerColumns = this.document.GetRow(tableName, 0).Cast<string>().ToArray();
            for (int i = 1; i < this.document.GetRowCount(tableName); i++)
            {
                var row = this.document.GetRow(tableName, i);
                if (row != null)
                {
                    var idx = new T();
                    int nColumns = row.Count();
                    int nHeaderColumns = headerColumns.Length;
                    for (int j = 0; j < nColumns; j++)
                    {
                        object value = row.ElementAtOrDefault(j);
                        if (j < nHeaderColumns)
                        {
                            idx.TrySetPropertyByName(headerColumns[j], value);
                        }
                        else
                        {
                            idx.TrySetPropertyByIndex(j, value);
                        }
                    }
                    propertyTables.Add(idx);
                }
            }
        }

        /// <summary>
        /// Updates the class's index row or adds a new one, then reuses or creates its
        /// XmlRecipeData. A reused entry loses its values but keeps its notes and changes.
        /// </summary>
        private XmlRecipeData CreateRecipe(IRecipeInfo recipeInfo, bool createIndex = true)
        {
            RecipeIndex idx;
            var idxKey = RecipeIndex.GetRecipeValuesKey(recipeInfo.ClassName, Name);

            if (Index.Contains(idxKey))
            {
                idx = Index[idxKey];

                // An empty incoming description keeps the stored one. The save time becomes the
                // current time, not recipeInfo.LastSaved.
                if (!string.IsNullOrEmpty(recipeInfo.Description))
                {
                    idx.Description = recipeInfo.Description;
                }
                idx.LastSavedByUser = recipeInfo.LastSavedByUser;
                idx.LastSavedFromMachine = recipeInfo.LastSavedFromMachine;
                idx.LastSaved = DateTimeOffset.Now;
            }
            else
            {
                // A new row takes its LastSaved from recipeInfo and its Name from this file, which
                // makes its key match later lookups.
                idx = new RecipeIndex()
                {
                    ClassName = recipeInfo.ClassName,
                    Description = recipeInfo.Description,
                    Name = this.Name,
                    LastSaved = recipeInfo.LastSaved,
                    LastSavedByUser = recipeInfo.LastSavedByUser,
                    LastSavedFromMachine = recipeInfo.LastSavedFromMachine
                };
                Index.Add(idx);
            }

            XmlRecipeData data = null;
            if (Recipes.Contains(recipeInfo.ClassName))
            {
                data = Recipes[recipeInfo.ClassName];
                data.Values.Clear();
            }
            else
            {
                data = new XmlRecipeData(idx);
                Recipes.Add(data);
            }

            return data;
        }

        /// <summary>
        /// Loads data if needed, selects the class's items, and applies the clauses when a filter
        /// is given. Where is deferred, so the clauses run when the caller enumerates the result,
        /// after this method has returned.
        /// </summary>
        private async Task<(IEnumerable<T> recipeData, RemRecipeActionSuccess success)> GetFilteredRecipeDataAsync<T>(
            string className,
            IEnumerable<RaldeRen.Runtime.IClause> filter,
            Func<XmlRecipeData, IEnumerable<T>> getDataFunction,
            Func<T, IDictionary<string, object>> getDataSet)
        {
            try
            {
                await EnsureRecipeDataLoadedAsync().ConfigureAwait(false);
                if (filter != null)
                {
                    return (getDataFunction(this.Recipes[className]).Where(item =>
                        filter.ExecuteClauses(getDataSet(item))
                        ), RemRecipeActionSuccess.Succeeded);
                }
                return (getDataFunction(this.Recipes[className]), RemRecipeActionSuccess.Succeeded);
            }
            catch
            {
                RuntimeServerAsync<ProjectFileModel.RecipeSystem, RecipeSystemTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Warning, RecipeSystemTraceGroups.Errors, $"Error in XML recipe '{this.Name}' class:{className}");
                return (Array.Empty<T>(), RemRecipeActionSuccess.FileCorrupted);
            }
        }

        private void AddValue(XmlRecipeData recipeData, string variableName, object value, Type definitionValueType)
        {
            recipeData.Values.Add(new XmlRecipeValue()
            {
                VariableName = variableName,
                Value = value,
                DefinitionValueType = definitionValueType
            });
        }

        void IDisposable.Dispose()
        {

        }

        string IPowerFailureCallback.ModuleName
        {
            get
            {
                // Names the module by type and file name, for example "XmlRecipeFile: Batch1".
                return $"{GetType().Name}: {Name}";
            }
        }


        Task IPowerFailureCallback.OnStoreCachedDataAsync(StoreCachedDataCause cause)
        {
            // No need to enter a possibly long running safe state in case of a powerfail            
            return pendigFileOperation.EnterSafeStateAsync(false);
        }

        Task IPowerFailureCallback.OnQuickPowerDownAsync()
        {
            // A quick power-down enters safe state with true, while OnStoreCachedDataAsync passes
            // false.
            return pendigFileOperation.EnterSafeStateAsync(true);
        }
        Task IPowerFailureCallback.OnLeaveSafeStateAsync()
        {            
            // Nothing is done when safe state is left.
            return Task.CompletedTask;
        }

        Task IPowerFailureCallback.OnShutdownRequest(ShutDownRequestCause cause)
        {
            // No need to enter a possibly long running safe state in case of a graceful shutdown request
            return Task.CompletedTask;
        }
    }
}
