using System;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.RuntimeManagement;
using System.Linq;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Client-side PDB linker.
    /// </summary>
    public partial class PDBLinker
    {
        #region Public Functions

        /// <summary>
        /// Sends a one-element batch and unwraps its single result; if the call yields null or an
        /// empty array, the caller gets the enum's default value rather than an exception.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public async Task<RemChangeGroupSuccess> ChangeUserGroupAsync(RemUserGroup group)
        {
            // The bool arguments after the delegate are omitted here, so this write uses the
            // helper's default flags, unlike the read methods below that pass false.
            var result = await CallUserManagerFunctionAsync(async (remIf, ci) =>
                await remIf.ChangeUserGroupsAsync(ci, new[] { group }), functionName: "ChangeUserGroupAsync").ConfigureAwait(false);
            return result?.FirstOrDefault()?.Result ?? default(RemChangeGroupSuccess);
        }

        /// <summary>
        /// Returns the per-group results unchanged, including null when the helper yields null, so
        /// callers must check for it themselves.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public async Task<NamedResult<RemChangeGroupSuccess>[]> ChangeUserGroupsAsync(RemUserGroup[] groups)
        {
            var result = await CallUserManagerFunctionAsync(async (remIf, ci) =>
                await remIf.ChangeUserGroupsAsync(ci, groups), functionName: "ChangeUserGroupsAsync").ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Wraps the name in a one-element array for the batch remove call; a null or empty result
        /// falls back to the enum's default value.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public async Task<RemRemoveGroupSuccess> RemoveUserGroupAsync(string strName)
        {
            var result = await CallUserManagerFunctionAsync(async (remIf, ci) =>
                await remIf.RemoveUserGroupsAsync(ci, new[] { strName }), functionName: "RemoveUserGroupAsync").ConfigureAwait(false);
            return result?.FirstOrDefault()?.Result ?? default(RemRemoveGroupSuccess);
        }

        /// <summary>
        /// Retrieves the user group.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public Task<RemUserGroup> GetUserGroupAsync(string strName)
        {
            return CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.GetUserGroupAsync(ci, strName), false, functionName: "GetUserGroupAsync");
        }

        /// <summary>
        /// Retrieves the a users group.
        /// </summary>
        [Obsolete]
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public Task<RemUserGroup> GetAUsersGroupAsync(string strUser)
        {
            // Takes two round trips: first the user's info, then the group it names. An unknown
            // user returns null without making the second call.
            return CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                {
                    var userInfo = await remIf.GetUserInfoAsync(ci, strUser).ConfigureAwait(false);
                    // Returning null here keeps GetUserGroupAsync from being called with a missing
                    // group name.
                    if (userInfo == null) return null;
                    return await remIf.GetUserGroupAsync(ci, userInfo.Group).ConfigureAwait(false);
                }, false, functionName: "GetAUsersGroupAsync");
        }

        /// <summary>
        /// Retrieves the user groups.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public Task<RemUserGroup[]> GetUserGroupsAsync()
        {
            return CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.GetUserGroupsAsync(ci), false, functionName: "GetUserGroupsAsync");
        }

        /// <summary>
        /// When the result is null or empty, this reports MethodCallFailed, so a missing answer is
        /// not mistaken for success.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public async Task<RemAddRightSuccess> AddRightAsync(RemRight newRight)
        {
            var result = await CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.AddRightsAsync(ci, new[] { newRight }), functionName: "AddRightAsync").ConfigureAwait(false);
            return result?.FirstOrDefault()?.Result ?? RemAddRightSuccess.MethodCallFailed;
        }

        /// <summary>
        /// Same fallback as AddRightAsync: a null or empty result becomes MethodCallFailed.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public async Task<RemChangeRightSuccess> ChangeRightAsync(RemRight changedRight)
        {
            var result = await CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.ChangeRightsAsync(ci, new[] { changedRight }), functionName: "ChangeRightAsync").ConfigureAwait(false);
            return result?.FirstOrDefault()?.Result ?? RemChangeRightSuccess.MethodCallFailed;
        }

#if false
        // Another copy of RemoveRightAsync: the one built is in PDBLinker.RemoveFunctionsAndDialogs.cs (a missing answer
        // gives MethodCallFailed there).
        /// <summary>
        /// Same fallback as AddRightAsync: a null or empty result becomes MethodCallFailed.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public async Task<RemRemoveRightSuccess> RemoveRightAsync(string strName)
        {
            var result = await CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.RemoveRightsAsync(ci, new[] { strName }), functionName: "RemoveRightAsync").ConfigureAwait(false);
            return result?.FirstOrDefault()?.Result ?? RemRemoveRightSuccess.MethodCallFailed;
        }

#endif

        /// <summary>
        /// Retrieves the right.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public Task<RemRight> GetRightAsync(string strName)
        {
            return CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.GetRightAsync(ci, strName), false, functionName: "GetRightAsync");
        }

        /// <summary>
        /// Retrieves the rights.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public Task<RemRight[]> GetRightsAsync()
        {
            return CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.GetRightsAsync(ci), false, functionName: "GetRightsAsync");
        }


        #region Offline user management

        /// <summary>
        /// The offline machine-group calls pass true, false to the helper, while the plain reads
        /// pass only false; keep these flags in line with the helper's parameter order if it
        /// changes.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public Task<bool> SetUserGroupsForMachineAsync(string strMachine, RemMGUserGroup[] userAndGroupNames)
        {
            return CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.SetUserGroupsForMachineAsync(ci, strMachine, userAndGroupNames), true, false, functionName: "SetUserGroupsForMachineAsync");
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public Task<bool> SetMachineGroupsForUserAsync(string strUser, RemMGMachineGroup[] groupNameAndMachines)
        {
            return CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.SetMachineGroupsForUserAsync(ci, strUser, groupNameAndMachines), true, false, functionName: "SetMachineGroupsForUserAsync");
        }

        /// <summary>
        /// Read-only query, so it passes the same single false flag as the other getters.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public Task<RemMGUserGroup[]> EnumUserGroupsForMachineAsync(string strMachine)
        {
            return CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.GetUserGroupsForMachineAsync(ci, strMachine), false, functionName: "EnumUserGroupsForMachineAsync");
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public Task<RemMGMachineGroup[]> EnumMachineGroupsForUserAsync(string strUser)
        {
            return CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.GetMachineGroupsForUserAsync(ci, strUser), false, functionName: "EnumMachineGroupsForUserAsync");
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public Task<bool> MGDeleteUserOnMachineAsync(string strUser, string strMachine)
        {
            return CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.MGDeleteUserOnMachineAsync(ci, strUser, strMachine), true, false, functionName: "MGDeleteUserOnMachineAsync");
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public Task<bool> MGDeleteMachineAsync(string strMachine)
        {
            return CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.MGDeleteMachineAsync(ci, strMachine), true, false, functionName: "MGDeleteMachineAsync");
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public Task<bool> MGDeleteUserGroupAsync(string strGroup)
        {
            return CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.MGDeleteUserGroupAsync(ci, strGroup), true, false, functionName: "MGDeleteUserGroupAsync");
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
        public Task<bool> MGDeleteUserAsync(string strUser)
        {
            return CallUserManagerFunctionAsync(
                async (remIf, ci) =>
                    await remIf.MGDeleteUserAsync(ci, strUser), true, false, functionName: "MGDeleteUserAsync");
        }
        #endregion



        /// <summary>
        /// Raised through InvokeSynchronized so handlers run under the linker's synchronization
        /// rather than on the calling thread; a null event means no listeners and nothing is
        /// raised.
        /// </summary>
        public void FireRightsModified(PDBRightsModifiedEventArgs e)
        {
            InvokeSynchronized(() => RightsModifiedEvent?.Invoke(this, e));
        }

        public void FireGroupsModified(PDBGroupsModifiedEventArgs e)
        {
            InvokeSynchronized(() => GroupsModifiedEvent?.Invoke(this, e));
        }

        public void FireUsersModified(PDBUsersModifiedEventArgs e)
        {
            InvokeSynchronized(() => UsersModifiedEvent?.Invoke(this, e));
        }


        #endregion
    }
}
