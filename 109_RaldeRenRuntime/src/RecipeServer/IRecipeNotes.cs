/*
 * Declares how notes on a recipe class are added, removed, cleared and read from a named file with
 * filter clauses, each call carrying the executing user. Change notifications go to one Action per
 * client Guid, registered and unregistered by that Guid.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.RecipeServer
{
    public interface IRecipeNotes
    {
        Task<int> AddRecipeNoteAsync(ExecutingUserInfo userInfo, string className, DateTimeOffset timestamp, string noteText);
        Task<bool> RemoveRecipeNoteAsync(ExecutingUserInfo userInfo, string className, int noteId);
        Task<bool> ClearRecipeNotesAsync(ExecutingUserInfo userInfo, string className);
        Task<RemRecipeNote[]> GetRecipeNotesFromFileAsync(ExecutingUserInfo userInfo, string className, string fileName, IClause[] filter);
        Task<bool> RegisterRecipeNotesChangedHandler(Guid clientInfoClientId, Action<RemRecipeNotesChange[]> action);
        Task<bool> UnregisterRecipeNotesChangedHandler(Guid clientInfoClientId);
    }
}
