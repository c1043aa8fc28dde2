/*
 * Stores and reads recipe data as recipe files of type T, on top of the static file storage
 * handler. Initialization reads the file format and a data-validation flag from the archive
 * configuration, and that flag later controls checksum checks on load and is passed to the file
 * when saving. Saving opens an existing file or creates a new one for the context, adds each
 * stored data item, and saves it. Each load and query goes through GetDataFromRecipeFile, which
 * opens the file, runs a callback on it and can verify its checksum. Failures come back as
 * RemRecipeActionSuccess codes, not as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.SystemLogging;
using RecipeSystemServer = RaldeRen.Runtime.Internals.RuntimeServerAsync<RaldeRen.ProjectFileModel.RecipeSystem, RaldeRen.Runtime.RecipeServer.RecipeSystemTraceGroups>;
using LocalizationValuesService = FAST.UI.LEM.DynAlarms.LocalizationValuesService;

namespace RaldeRen.Runtime.StorageHandler
{
    public abstract class RecipeFileStorageHandler<T> : StaticFileStorageHandler<T>, IRecipeStorageHandler where T : class, IRecipeFile, new()
    {
        public RecipeFileFormat FileFormat { get; private set; }
        public bool EnableDataValidation { get; private set; }

        protected RecipesLoggingEventManager Log { get; } = new RecipesLoggingEventManager();

        public RecipeFileStorageHandler() : base(RemRaldeRenServers.RecipeServer) { }

        /// <summary>
        /// A null file yields a completed false task, so callers always get a task to await.
        /// </summary>
        protected override Task<bool> OnValidateFileAsync(T file) => file?.ValidateClass(Name) ?? Task.FromResult(false);

        protected override Task OnInitializeAsync(IObjectService objectService)
        {
            // Logging is set up only when a localization service can be created from the object
            // service.
            if (LocalizationValuesService.TryCreate(objectService, out var localizationService))
                Log.Init(RecipeSystemServer.TraceSource.ModuleName, ArchiveConfiguration.GetProjectFile(), localizationService, objectService.GetObject<ISystemLoggingServer>());

            if (ArchiveConfiguration is RecipeFileStorageHandlerConfiguration config)
            {
                // A missing format falls back to the enum's default value, and the validation flag
                // mirrors the configuration's Encrypt setting.
                this.FileFormat = config.FileFormat ?? default;
                this.EnableDataValidation = config.Encrypt;
            }
            else
            {
                this.FileFormat = default;
                this.EnableDataValidation = false;
            }

            // The base initialization runs only after both properties are set, so they are in
            // place before base setup completes.
            return base.OnInitializeAsync(objectService);
        }

        public async Task<RemRecipeActionSuccess> SaveAsync(ExecutingUserInfo userInfo, string contextName, IEnumerable<RaldeRen.Runtime.RecipeServer.IStoredRecipeData> storedRecipeData, bool overwriteExisting)
        {
            // A null context is rejected before any storage is touched.
            if (contextName == null)
                return RemRecipeActionSuccess.InvalidParameter;

            var file = default(T);
            // Without overwrite, an existing file is reused and the new data is added to it; with
            // overwrite, the lookup is skipped and a new file is always created.
            if (!overwriteExisting)
                file = await this.GetFileAsync(contextName, false).ConfigureAwait(false);

            if (file == null)
            {
                try
                {
                    file = await this.CreateFileAsync(contextName, overwriteExisting).ConfigureAwait(false);
                }
                catch (ArgumentException) // too many subdirectories or invalid context path or not supported chars in the path
                {
                    return RemRecipeActionSuccess.InvalidParameter;
                }
                catch (System.IO.DirectoryNotFoundException) // context path not found
                {
                    return RemRecipeActionSuccess.FileNotFound;
                }
                catch (System.IO.DriveNotFoundException) // context path not found
                {
                    return RemRecipeActionSuccess.FileNotFound;
                }
                catch (System.IO.PathTooLongException)
                {
                    return RemRecipeActionSuccess.InvalidParameter;
                }
                catch (System.IO.IOException) // when overwriting not existing or not overwritten existing files
                {
                    // The same IOException means different things depending on the flag:
                    // UnableToOverwrite when overwriting, FileNotCreated otherwise.
                    return overwriteExisting ? RemRecipeActionSuccess.UnableToOverwrite : RemRecipeActionSuccess.FileNotCreated;
                }
                catch
                {
                    return RemRecipeActionSuccess.UnknownError;
                }
            }

            // Creation can still return null, and that case is reported as UnableToOverwrite
            // whatever the flag.
            if (file == null)
                return RemRecipeActionSuccess.UnableToOverwrite;

            // The file is disposed when the method returns, which happens after its own SaveAsync
            // has finished.
            using var _ = file;

            // add data to file
            foreach (var storableData in storedRecipeData)
            {
                // Null entries in the input are skipped without affecting the result.
                if (storableData is null)
                    continue;

                await file.AddAsync(storableData.RecipeInfo, storableData.Values, storableData.Notes, storableData.Changes).ConfigureAwait(false);
            }

            return await file.SaveAsync(this.EnableDataValidation).ConfigureAwait(false);
        }

        protected override async Task<RemDeleteStorageSuccess> OnDeleteAsync(ExecutingUserInfo userInfo, string contextName, string filePath)
        {
            // Only archives whose configuration parent is a Recipe have a logging category; for
            // all others the deletion is not logged.
            var loggingCategoryName = ((ItemDefinitionBase<IHierarchicalItem>)this.ArchiveConfiguration).Parent is Recipe recipe ? recipe.LoggingCategoryName : null;
            var result = await base.OnDeleteAsync(userInfo, contextName, filePath).ConfigureAwait(false);
            if (result != RemDeleteStorageSuccess.Succeeded)
                return result;

            // Logging happens only after a successful delete, and it records the success code as
            // text.
            if (loggingCategoryName != null)
                this.Log.Invoke(loggingCategoryName, log => log.RecipeDeleted(userInfo.MachineName, userInfo.UserName, filePath, contextName, result.ToString()));

            return result;
        }

        public Task<(RecipeServer.IStoredRecipeData data, RemRecipeActionSuccess result)> LoadAsync(ExecutingUserInfo userInfo, string contextName, string className)
            => this.GetDataFromRecipeFile(contextName, this.EnableDataValidation, (file) => file.GetStoredDataAsync(className));

        public async Task<(RecipeServer.IStoredRecipeData data, RemRecipeActionSuccess dataResult, (RecipeServer.IStoredRecipeData subClassData, RemRecipeActionSuccess subClassResult)[] subClassesResults)> LoadAsync(ExecutingUserInfo userInfo, string contextName, string className, IEnumerable<string> subClasses)
        {
            // The callback returns ((root data, subclass results), root result), so x is the inner
            // tuple and y is the root class result. The subclass loads run concurrently, each
            // carrying its own result code. If the checksum fails, x becomes a default tuple, so
            // both the data and the subclass array come back null.
            var (x, y) = await GetDataFromRecipeFile(contextName, EnableDataValidation, async (file) =>
            {
                var root = await file.GetStoredDataAsync(className).ConfigureAwait(false);
                var set = await subClasses.Select(file.GetStoredDataAsync).WhenAll().ConfigureAwait(false);
                return ((storedData: root.data, set), root.result);
            }).ConfigureAwait(false);
            return (x.storedData, y, x.set);
        }

        public Task<(RemRecipeFileInfo info, RemRecipeActionSuccess result)> GetRecipeInfoAsync(string contextName, string className)
            => this.GetDataFromRecipeFile(contextName, checkEncrypt: false, async (file) =>
            {
                var result = await file.GetRecipeInfoAsync(className).ConfigureAwait(false);

                if (this.EnableDataValidation && result.result == RemRecipeActionSuccess.Succeeded)
                    result.result = file.ValidateChecksum() ?? false ? result.result : RemRecipeActionSuccess.FileCorrupted;

                return result;
            });

        public async Task<(IEnumerable<RecipeServer.IRecipeValue> values, RemRecipeActionSuccess result)> GetRecipeValuesAsync(string contextName, string className, string[] variableNames)
        {
            var (recipeValues, success) = await GetArrayDataFromRecipeFile(contextName, (file) => file.GetRecipeValuesAsync(className)).ConfigureAwait(false);
            // This reuses the sequence when it is already an array and avoids a copy. It is never
            // null because GetArrayDataFromRecipeFile substitutes an empty array.
            var recipeValuesArray = recipeValues as RecipeServer.IRecipeValue[] ?? recipeValues.ToArray();
            if (recipeValuesArray.IsNullOrEmpty())
                return (recipeValuesArray, success);

            // With names given, the join keeps only values whose VariableName matches, in the
            // requested names' order. For example, names ["A","C"] against values A, B, C yield A,
            // C. A null list returns every value.
            return (variableNames?.Join(recipeValuesArray, name => name, rv => rv.VariableName, (name, rv) => rv) ?? recipeValues, success);
        }

        public Task<(IEnumerable<RecipeServer.IRecipeChange> changes, RemRecipeActionSuccess result)> GetRecipeChangesAsync(string contextName, string className, IEnumerable<IClause> filter)
            => this.GetArrayDataFromRecipeFile(contextName, (file) => file.GetRecipeChangesAsync(className, filter));

        public Task<(IEnumerable<RecipeServer.IRecipeNote> notes, RemRecipeActionSuccess result)> GetRecipeNotesAsync(string contextName, string className, IEnumerable<IClause> filter)
            => this.GetArrayDataFromRecipeFile(contextName, (file) => file.GetRecipeNotesAsync(className, filter));

        /// <summary>
        /// The callback runs before the checksum check, so its result is discarded when the
        /// checksum fails. Any exception, whether from opening the file, the callback or the check,
        /// is reported as FileCorrupted.
        /// </summary>
        async Task<(TData data, RemRecipeActionSuccess success)> GetDataFromRecipeFile<TData>(string contextName, bool checkEncrypt, Func<IRecipeFile, Task<(TData, RemRecipeActionSuccess)>> recipeFileFunc)
        {
            try
            {
                using var file = await this.GetFileAsync(contextName, true).ConfigureAwait(false);
                // A missing file returns FileNotFound and default data, and the callback is not
                // run.
                if (file == null)
                    return (default, RemRecipeActionSuccess.FileNotFound);

                var result = await recipeFileFunc.Invoke(file).ConfigureAwait(false);

                if (checkEncrypt)
                {
                    // A null checksum result counts as a failed check.
                    if (!(file.ValidateChecksum() ?? false))
                        return (default, RemRecipeActionSuccess.FileCorrupted);
                }

                return result;
            }
            catch
            {
                return (default, RemRecipeActionSuccess.FileCorrupted);
            }
        }

        async Task<(IEnumerable<TItem> recipeChanges, RemRecipeActionSuccess success)> GetArrayDataFromRecipeFile<TItem>(string contextName, Func<IRecipeFile, Task<(IEnumerable<TItem>, RemRecipeActionSuccess)>> recipeFileFunc)
        {
            var result = await this.GetDataFromRecipeFile(contextName, this.EnableDataValidation, recipeFileFunc).ConfigureAwait(false);
            // This gives callers an empty sequence instead of null on FileNotFound, FileCorrupted
            // or a null callback result.
            result.data ??= Array.Empty<TItem>();
            return result;
        }
    }

    /// <summary>
    /// Mutable holder of loaded recipe data whose arrays start empty rather than null. Its explicit
    /// interface members expose those same arrays as sequences.
    /// </summary>
    class StorableRecipeDataFromFile : RecipeServer.IStoredRecipeData
    {
        public RecipeServer.IRecipeValue[] Values { get; set; } = new RecipeServer.IRecipeValue[0];
        public RecipeServer.IRecipeNote[] Notes { get; set; } = new RecipeServer.IRecipeNote[0];
        public RecipeServer.IRecipeChange[] Changes { get; set; } = new RecipeServer.IRecipeChange[0];

        IEnumerable<RecipeServer.IRecipeValue> RecipeServer.IStoredRecipeData.Values => this.Values;
        IEnumerable<RecipeServer.IRecipeNote> RecipeServer.IStoredRecipeData.Notes => this.Notes;
        IEnumerable<RecipeServer.IRecipeChange> RecipeServer.IStoredRecipeData.Changes => this.Changes;
        public string Name { get; set; }
        public RecipeServer.IRecipeInfo RecipeInfo { get; set; }
    }
}
