/*
 * Builds and updates per-class recipe status records from the result of a recipe action. Create
 * starts a record with three empty detail slots, and UpdateInfoDetails works on a deep clone of an
 * existing record. Both pass through SetInfoDetails, which copies the two change flags and places
 * a cloned copy of the result details into the slot chosen by the action.
 */
using System;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;

// ReSharper disable once CheckNamespace
namespace RaldeRen.Runtime.Mdb
{
    internal static class RemRecipeClassInfoExtensions
    {
        public static RemRecipeClassInfo Create(this RemRecipeResultData recipeResultData, RemRecipeChangedAction fromAction)
        {
            var recipeClassInfo = new RemRecipeClassInfo
                                      {
                                          Class = recipeResultData.Class,
                                          LastRecipeLoadedToBuffer = new RemRecipeInfoDetails(),
                                          LastRecipeSavedToFile = new RemRecipeInfoDetails(),
                                          LastRecipeSentToProcess = new RemRecipeInfoDetails()
                                      };

            SetInfoDetails(recipeClassInfo, fromAction, recipeResultData);

            return recipeClassInfo;
        }

        public static RemRecipeClassInfo UpdateInfoDetails(this RemRecipeClassInfo recipeClassInfo, RemRecipeChangedAction fromAction, RemRecipeResultData recipeResultData)
        {
            // Cloning first leaves the caller's record untouched; the caller gets a new instance
            // with the flags and one detail slot replaced.
            var targetRecipeClassInfo = recipeClassInfo.DeepClone();

            SetInfoDetails(targetRecipeClassInfo, fromAction, recipeResultData);

            return targetRecipeClassInfo;
        }

        private static void SetInfoDetails(RemRecipeClassInfo targetRecipeClassInfo, RemRecipeChangedAction fromAction, RemRecipeResultData recipeResultData)
        {
            targetRecipeClassInfo.HasChangesForFile = recipeResultData.HasChangesForFile;
            targetRecipeClassInfo.HasChangesForPlc = recipeResultData.HasChangesForPlc;

            // The four load or restore actions fill LastRecipeLoadedToBuffer, OverwritePlc and
            // SetValues fill LastRecipeSentToProcess, and SaveFile fills LastRecipeSavedToFile;
            // for example, ReloadOldAndGet updates only the loaded slot. Any other action throws
            // ArgumentOutOfRangeException after the change flags have already been written.
            switch (fromAction)
            {
                case RemRecipeChangedAction.LoadFile:
                case RemRecipeChangedAction.RestoreRam:
                case RemRecipeChangedAction.RestoreFile:
                case RemRecipeChangedAction.ReloadOldAndGet:
                    targetRecipeClassInfo.LastRecipeLoadedToBuffer = recipeResultData.Details.DeepClone();
                    break;
                case RemRecipeChangedAction.OverwritePlc:
                case RemRecipeChangedAction.SetValues:
                    targetRecipeClassInfo.LastRecipeSentToProcess = recipeResultData.Details.DeepClone();
                    break;
                case RemRecipeChangedAction.SaveFile:
                    targetRecipeClassInfo.LastRecipeSavedToFile = recipeResultData.Details.DeepClone();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("fromAction", fromAction, null);
            }
        }
    }
}
