/*
 * Keeps one record per recipe class, keyed by recipe name, that holds the latest "saved to file",
 * "loaded to buffer" and "sent to process" details. GetRecipeClassInfos maps a recipe action to
 * one of these three slots, builds a fresh details record from the user, recipe info and location,
 * and stores it through the private AddOrUpdate helper. That helper swaps in a new class record on
 * every call rather than editing the stored one. It returns the details it wrote, so callers can
 * use the same values elsewhere.
 */
using System;
using System.Collections.Concurrent;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.StorageHandler;

namespace RaldeRen.Runtime.RecipeServer
{
    internal static class RecipeClassInfoDictionaryExtensions
    {
        /// <summary>
        /// Returns the details written for this action. Any action value outside the listed cases
        /// throws ArgumentOutOfRangeException before the dictionary is touched.
        /// </summary>
        internal static RemRecipeInfoDetails GetRecipeClassInfos(this ConcurrentDictionary<string, RemRecipeClassInfo> recipeClassInfos, RemRecipeChangedAction action, ExecutingUserInfo executingUserInfo, IRecipeInfo recipeInfo, Recipe recipe, Uri url)
        {
            // Create and SaveBufferToFile both fill the saved-to-file slot, and Delete shares the
            // loaded-to-buffer slot with the two buffer actions.
            switch (action)
            {
                case RemRecipeChangedAction.Create:
                    return recipeClassInfos.AddOrUpdate(recipe, info => info.LastRecipeSavedToFile = MakeDetails());
                case RemRecipeChangedAction.Delete:
                case RemRecipeChangedAction.LoadFileToBuffer:
                case RemRecipeChangedAction.ChangeBufferInProject:
                    return recipeClassInfos.AddOrUpdate(recipe, info => info.LastRecipeLoadedToBuffer = MakeDetails());
                case RemRecipeChangedAction.WriteBufferToProcess:
                case RemRecipeChangedAction.ReadProcessToBuffer:
                    return recipeClassInfos.AddOrUpdate(recipe, info => info.LastRecipeSentToProcess = MakeDetails());
                case RemRecipeChangedAction.SaveBufferToFile:
                    return recipeClassInfos.AddOrUpdate(recipe, info => info.LastRecipeSavedToFile = MakeDetails());
                default: throw new ArgumentOutOfRangeException(nameof(action), action, null);
            }

            // Callers here pass no arguments, so User and Machine always come from
            // executingUserInfo. A null url leaves Directory null, and the timestamp is taken when
            // the record is built.
            RemRecipeInfoDetails MakeDetails(string userName = null, string machineName = null)
            {
                return new RemRecipeInfoDetails
                {
                    Directory = url?.LocalPath,
                    Name = recipeInfo.Name,
                    Timestamp = DateTimeOffset.Now,
                    User = userName ?? executingUserInfo.UserName,
                    Machine = machineName ?? executingUserInfo.MachineName,
                    Description = recipeInfo.Description
                };
            }
        }

        /// <summary>
        /// Keyed by recipe.Name, and Class is set to that key. The lambda passed in assigns one
        /// slot on the new record and returns the value it assigned.
        /// </summary>
        private static RemRecipeInfoDetails AddOrUpdate(this ConcurrentDictionary<string, RemRecipeClassInfo> recipeClassInfos, Recipe recipe, Func<RemRecipeClassInfo, RemRecipeInfoDetails> setRecipeInfo)
        {
            RemRecipeInfoDetails recipeInfoDetails = null;
            // ConcurrentDictionary may run these factories more than once under contention, so
            // recipeInfoDetails ends up holding the value from this thread's last factory call.
            recipeClassInfos.AddOrUpdate(recipe.Name,
                clsName =>
                {
                    var recipeClassInfo = new RemRecipeClassInfo
                    {
                        Class = clsName
                    };
                    recipeInfoDetails = setRecipeInfo(recipeClassInfo);
                    return recipeClassInfo;
                },
                (clsName, classInfo) =>
                {
                    // Copies all three slots into a new record before the setter changes one of
                    // them. A record another caller has already read is therefore never changed in
                    // place.
                    var recipeClassInfo = new RemRecipeClassInfo
                    {
                        Class = clsName,
                        LastRecipeSentToProcess = classInfo.LastRecipeSentToProcess,
                        LastRecipeLoadedToBuffer = classInfo.LastRecipeLoadedToBuffer,
                        LastRecipeSavedToFile = classInfo.LastRecipeSavedToFile,
                    };
                    recipeInfoDetails = setRecipeInfo(recipeClassInfo);
                    return recipeClassInfo;
                });
            return recipeInfoDetails;
        }
    }
}
