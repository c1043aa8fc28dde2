/*
 * Helpers for the recipe server: they copy and classify the executing user, build error result
 * records, and look up the five recipe-info variable handles. ToRecipeChangedSource works by
 * reference equality, so a copy made by RemoveClientId is never reported as System. The error
 * builders stamp user, machine and time but leave the recipe name and description empty.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using static RaldeRen.RemoteService.RemRecipeChangedAction;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.Runtime.VariableServer;

namespace RaldeRen.Runtime.RecipeServer
{
    internal static class ExecutingUserInfoExtensions
    {
        /// <summary>
        /// The copy keeps Lcid, machine name and user name, and clears the client id.
        /// </summary>
        public static ExecutingUserInfo RemoveClientId(this ExecutingUserInfo userInfo)
        {
            return new InternalExecutingUserInfo(userInfo);
        }

        /// <summary>
        /// Only the exact ServerSideConstants.UserInfo instance counts as System, so even an
        /// equal-valued copy counts as Client.
        /// </summary>
        public static RemRecipeChangedSource ToRecipeChangedSource(this ExecutingUserInfo userInfo)
        {
            return ReferenceEquals(userInfo, ServerSideConstants.UserInfo)
                ? RemRecipeChangedSource.System
                : RemRecipeChangedSource.Client;
        }

        /// <summary>
        /// Every item of the recipe gets the same memberErrorCode, and both change flags are false.
        /// </summary>
        public static RemRecipeResultData CreateRecipeErrorResultData(this ExecutingUserInfo userInfo, Recipe recipe,
            string fileName, RemRecipeActionSuccess actionSuccess, RemRecipeMemberErrorCode memberErrorCode)
        {
            return new RemRecipeResultData
            {
                Class = recipe.Name,
                Recipe = fileName,
                HasChangesForFile = false,
                HasChangesForPlc = false,
                Error = actionSuccess,
                Details = new RemRecipeInfoDetails
                {
                    User = userInfo.UserName,
                    Machine = userInfo.MachineName,
                    Timestamp = FastDateTimeOffset.Now
                },
                MemberResults = recipe.Items.Select(ri => new RemRecipeMemberResult
                {
                    VariableName = ri.Name,
                    ErrorCode = memberErrorCode
                }).ToArray()
            };
        }

        /// <summary>
        /// Used when there is no recipe to read members from, so Recipe is empty and MemberResults
        /// is left unset.
        /// </summary>
        public static RemRecipeResultData CreateRecipeDoesNotExistErrorResultData(this ExecutingUserInfo userInfo,
            string recipeName)
        {
            return new RemRecipeResultData
            {
                Class = recipeName,
                Recipe = string.Empty,
                HasChangesForFile = false,
                HasChangesForPlc = false,
                Error = RemRecipeActionSuccess.FileNotFound,
                Details = new RemRecipeInfoDetails
                {
                    User = userInfo.UserName,
                    Machine = userInfo.MachineName,
                    Timestamp = FastDateTimeOffset.Now
                }
            };
        }

        private class InternalExecutingUserInfo : ExecutingUserInfo
        {
            public InternalExecutingUserInfo(ExecutingUserInfo executingUserInfo)
            {
                ClientId = Guid.Empty;
                Lcid = executingUserInfo.Lcid;
                MachineName = executingUserInfo.MachineName;
                UserName = executingUserInfo.UserName;
            }
        }
    }

    internal static class ArrayExtensions
    {
        public static (uint? nameOnTrigger, uint? descriptionOnTrigger, uint? resultOnTrigger, uint? nameInBuffer, uint? descriptionInBuffer) GetRecipeInfoVariableHandles(this IVariableServer variableServer, Recipe recipe)
        {
            // The handles are requested in a fixed order, and the tuple elements depend on that
            // order.
            uint[] handles = variableServer.GetVariableHandles(recipe.NameOnTriggerVariableFullName,
                recipe.DescriptionOnTriggerVariableFullName, recipe.ResultOnTriggerVariableFullName,
                recipe.NameInBufferVariableFullName, recipe.DescriptionInBufferVariableFullName);

            // For example, handles [7, 0, 3] give (7, null, 3, null, null).
            return (handles.GetHandle(0), handles.GetHandle(1), handles.GetHandle(2), handles.GetHandle(3), handles.GetHandle(4));
        }

        public static uint? GetHandle(this uint[] array, int index)
        {
            // A handle of 0, or an index past the end of the array, is treated as no handle.
            return index >= array.Length || array[index] == 0 ? (uint?) null : array[index];
        }

        /// <summary>
        /// Takes everything from start to the end. For five elements and start 2, the result holds
        /// elements 2 to 4.
        /// </summary>
        public static T[] SubArray<T>(this T[] array, int start)
        {
            return SubArray(array, start, array.Length - start);
        }

        public static T[] SubArray<T>(this T[] array, int start, int length)
        {
            // Invalid bounds give null, not an exception. A start equal to the length also gives
            // null rather than an empty array.
            if (array == null || start < 0 || length < 0 || array.Length <= start || array.Length < start + length)
            {
                return null;
            }

            // For [a,b,c,d,e] with start 1 and length 3, the loop copies b, c and d.
            var subArray = new T[length];
            for (var i = 0; i < length; i++)
            {
                subArray[i] = array[i + start];
            }
            return subArray;
        }
    }
}
