/*
 * Contract for recipe handling per recipe class, run under the ISystemManager lifecycle. It reads
 * class definitions, members, sub-recipes, files, change records and notes. It loads, saves, sets
 * and transfers recipe values between files and the process, and it guards access with locks.
 * Events report changes to the buffer, notes, files and locks. The seven operations that move
 * values return RemRecipeActionAsyncResult rather than a bool, and the file reads, loads, saves
 * and sends take a normalized flag.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System;
using static RaldeRen.Runtime.System.Recipe.Contract;

namespace RaldeRen.Runtime.System.Recipe
{
  public interface IRecipeManager : ISystemManager
  {
    event EventHandler<RemRecipeCallbackData[]> RecipeBufferChanged;
    event EventHandler<RemRecipeNotesChange[]> RecipeNotesChanged;
    event EventHandler<RecipeFileChangedEventArgs> RecipeFileChanged;
    event EventHandler<RemRecipeLockChangedEventArgs> RecipeLockChanged;

    Task<string[]> GetRecipeClassNamesAsync();
    Task<RemRecipeClassDefinition> GetRecipeClassDefinitionAsync(string className);
    /// <summary>
    /// filterClauses defaults to null, as it does in GetRecipeNotesAsync.
    /// </summary>
    Task<RemRecipeChange[]> GetRecipeChangesAsync(string className, string fileName, RemClause[] filterClauses = null);
    Task<bool> ClearRecipeChangesAsync(string className);
    Task<RemRecipeFileInfo> GetRecipeFileInfoAsync(string className, string fileName);
    Task<RemRecipeFileInfo[]> GetRecipeFileInfosAsync(string className, string[] fileNames = null);
    Task<RemRecipeLockInfo> GetRecipeLockStateAsync(string className);
    Task<RemRecipeValue[]> GetRecipeValuesAsync(string className, string[] memberNames);
    Task<RemRecipeValue[]> GetRecipeValuesFromFileAsync(string className, string fileName, string[] memberNames, bool normalized);
    /// <summary>
    /// Locking comes in three shapes: TryLockRecipeAsync answers with a bool, LockRecipeAsync takes
    /// a TimeSpan timeout and returns a RemRecipeLock, and UnlockRecipeAsync takes a forceUnlock
    /// flag.
    /// </summary>
    Task<bool> TryLockRecipeAsync(string className);
    Task<bool> UnlockAllRecipesAsync();
    Task<bool> UnlockRecipeAsync(string className, bool forceUnlock);
    Task<RemRecipeLock> LockRecipeAsync(string className, TimeSpan timeout);
    Task<RemRecipeActionAsyncResult> LoadValuesFromFileAsync(string className, string fileName, bool normalized);
    Task<RemRecipeActionAsyncResult> SetRecipeValuesAsync(string className, string[] memberNames, object[] values);
    /// <summary>
    /// By default, values come from RemRecipeDefaultValueSource.ClassInitValue and recursive is
    /// true.
    /// </summary>
    Task<RemRecipeActionAsyncResult> SetDefaultValuesAsync(string className, RemRecipeDefaultValueSource defaultValueSource = RemRecipeDefaultValueSource.ClassInitValue, bool recursive = true);
    Task<RemRecipeActionAsyncResult> SaveValuesToFileAsync(string className, string fileName, string description, bool forceReplace, bool normalized);
    Task<RemRecipeActionAsyncResult> SendFileValuesToProcessAsync(string className, string fileName, bool normalized);
    Task<RemRecipeActionAsyncResult> WriteValuesToProcessAsync(string className);
    Task<RemRecipeActionAsyncResult> ReadValuesFromProcessAsync(string className);
    Task<RemRecipeClassInfo[]> GetRecipeClassInfosAsync(string[] classNames);
    Task<RemRecipeClassInfo> GetRecipeClassInfoAsync(string className);
    Task<RemRecipeNote[]> GetRecipeNotesAsync(string className, string fileName, RemClause[] filterClauses = null);
    Task<int> AddRecipeNoteAsync(string className, string note, DateTimeOffset timestamp = default(DateTimeOffset));
    Task<bool> RemoveRecipeNoteAsync(string className, int noteId);
    Task<bool> ClearRecipeNotesAsync(string className);
    Task<string[]> GetRecipeClassVariableNamesAsync(string className);
    Task<RemRecipeMemberDefinition[]> GetRecipeClassMemberDefinitionsAsync(string className);
    Task<string[]> GetRecipeFileNamesAsync(string className);
    Task<RemRecipeSubClassDefinition[]> GetSubRecipesAsync(string className);
    Task<string> GetCurrentRecipePathAsync(string className);
    /// <summary>
    /// Returns RemChangeDirectorySuccess, the same result type that
    /// IStorageHandlerManager.ChangeCurrentDirectoryAsync uses.
    /// </summary>
    Task<RemChangeDirectorySuccess> SetCurrentRecipePathAsync(string className, string path);
    Task<bool> IsExistingRecipeFileAsync(string className, string fileName);
    Task<RemDeleteStorageSuccess> DeleteRecipeFileAsync(string className, string fileName);
  }
}
