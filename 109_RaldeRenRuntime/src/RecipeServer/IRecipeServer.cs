/*
 * Declares the recipe server's operations, grouped as class discovery, moving whole recipes,
 * reading and writing single values, file load, save and send, defaults and file info, change
 * history, and buffer-change callbacks. Whole-recipe, value-writing, file and default actions
 * return a RemRecipeActionAsyncResult rather than a plain value. The calls that act on a recipe's
 * data take an ExecutingUserInfo, so the acting user travels with the request.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.RecipeServer
{
    public interface IRecipeServer
    {
        Task<string[]> GetRecipeClassesAsync();
        Task<RemRecipeClassDefinition[]> GetRecipeClassDefinitionsAsync(string[] classNames);
        Task<RemRecipeClassInfo[]> GetRecipeClassInfosAsync(string[] recipeClasses);
        Task<RemRecipeActionAsyncResult> SetRecipeAsync(ExecutingUserInfo executingUserInfo, string className);
        Task<RemRecipeActionAsyncResult> GetRecipeAsync(ExecutingUserInfo executingUserInfo, string className);


        Task<RemRecipeValue[]> GetRecipeValuesAsync(ExecutingUserInfo executingUserInfo, string className, string[] variableNames);
        /// <summary>
        /// Values go in as name/value tuples, so one call writes several variables of a class, e.g.
        /// [("Speed", 12), ("Mode", "Auto")] sets two members at once.
        /// </summary>
        Task<RemRecipeActionAsyncResult> SetRecipeValuesAsync(ExecutingUserInfo executingUserInfo, string className, (string variableName, object value)[] variables);


        Task<RemRecipeActionAsyncResult> LoadRecipeAsync(ExecutingUserInfo executingUserInfo, string className, string fileName);
        Task<RemRecipeActionAsyncResult> SaveRecipeAsync(ExecutingUserInfo executingUserInfo, string className, string fileName, string description, bool forceReplace);
        Task<RemRecipeActionAsyncResult> SendRecipeAsync(ExecutingUserInfo executingUserInfo, string className, string fileName);


        Task<RemRecipeActionAsyncResult> SetDefaultValuesAsync(ExecutingUserInfo executingUserInfo, string className, RemRecipeDefaultValueSource defaultValueSource, bool recursive);
        Task<RemRecipeFileInfo[]> GetRecipeInfosAsync(string className, string[] fileNames);

        /// <summary>
        /// Unlike GetRecipeValuesAsync, this reads from a named file and takes no user info.
        /// </summary>
        Task<RemRecipeValue[]> GetRecipeValuesFromFileAsync(string className, string fileName, string[] variableNames);

        

        Task<RemRecipeChange[]> GetRecipeChangesAsync(ExecutingUserInfo executingUserInfo, string className, string fileName, RemClause[] filter);
        Task<bool> ClearRecipeChangesAsync(ExecutingUserInfo executingUserInfo, string className);
         

        /// <summary>
        /// Unregistering takes only the client Guid, so a handler is identified by its client and
        /// not by the delegate.
        /// </summary>
        Task RegisterBufferChangedHandlerAsync(Guid clientId, Action<RemRecipeCallbackData[]> recipeBufferChangedAction);
        Task UnregisterBufferChangedHandlerAsync(Guid clientId);
    }
}
