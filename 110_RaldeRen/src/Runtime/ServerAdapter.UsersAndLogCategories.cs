/*
 * Exposes the adapter's user, right, group, machine-group and logging-category operations as
 * asynchronous calls. Most methods hand one communicator call to TaskFromCommunicatorResult or
 * InvokeInCommunicatorAsync along with the client information. The batch change and remove methods
 * run each item on its own through HandleArrayToSingleActions. They raise a single modified event
 * for the items that succeeded and return every input name paired with its own result.
 * Logging-category queries read the cache exposed by Caches and return already completed tasks
 * rather than going through the communicator helpers.
 */
#define MDB

namespace RaldeRen.Runtime
{
    using System;
    using System.Collections.Generic;
    using System.IO.Compression;
    using System.Linq;
    using System.Management;
    using System.Threading.Tasks;
    using RaldeRen.Communication.NetCommand;
    using RaldeRen.Diagnostics;
    using RaldeRen.ProjectServerExtension.Runtime;
    using RaldeRen.RemoteService;
    using RaldeRen.Runtime.Internals;
    using RaldeRen.Runtime.Mdb;
    using RaldeRen.Runtime.Security;
    using RaldeRen.RuntimeManagement;
    using RaldeRen.Server;
    
    
    #region extension

    public partial class ServerAdapter : ProjectServerExtension.Runtime.IExtendedAlarmHandling, IExtensionsTest, IServerAdapterDebugTrace, IMdbServerAdapter, IServerAdapter, IProjectAdapter,
        IStorageHandlerManagerAdapter, IVariablesAdapter, ILanguageAdapter, IAlarmAdapter, ITrendAdapter, IRecipeAdapter, IUserManagementAdapter, ILoggingAdapter, IAdapterProjectDataBase,
        IRuntimeControlExecution, IOwnerChannelCallback, IDisposable
    {
        /// <summary>
        /// Each right is passed to ChangeRight one at a time. For a right that succeeds, GetRight
        /// reads it back from the communicator, so the event carries the communicator's stored
        /// state rather than the caller's object. Successes holds exactly one entry per input, in
        /// input order, so Zip pairs each right with its own result. A null right yields a null
        /// Name instead of throwing.
        /// </summary>
        public async Task<NamedResult<RemChangeRightSuccess>[]> ChangeRightsAsync(RemClientInformation clientInfo, RemRight[] changedRights)
        {

            var changes = await InvokeInCommunicatorAsync(clientInfo, com => HandleArrayToSingleActions(
                changedRights, RemChangeRightSuccess.Succeeded, com.ChangeRight, changedRight => com.GetRight(changedRight.Name))).ConfigureAwait(false);

            // The event is raised only when at least one item succeeded. An empty input, or a
            // batch in which every item failed, raises nothing.
            if (changes.Changes.Length > 0)
                FireRightsModifiedEvent(RemItemModifiedCause.Changed, changes.Changes);

            return changedRights.Zip(changes.Successes, (right, success) => new NamedResult<RemChangeRightSuccess> { Name = right?.Name, Result = success }).ToArray();
        }

        /// <summary>
        /// A removed right can no longer be read back, so the change entry is a new RemRight that
        /// holds only the name. Results are zipped with the input names in order.
        /// </summary>
        public async Task<NamedResult<RemRemoveRightSuccess>[]> RemoveRightsAsync(RemClientInformation clientInfo, string[] rightNames)
        {
            var changes = await InvokeInCommunicatorAsync(clientInfo, com => HandleArrayToSingleActions(
                rightNames, RemRemoveRightSuccess.Succeeded, com.RemoveRight, rightName => new RemRight { Name = rightName })).ConfigureAwait(false);

            if (changes.Changes.Length > 0)
                FireRightsModifiedEvent(RemItemModifiedCause.Removed, changes.Changes);

            return rightNames.Zip(changes.Successes, (rightName, success) => new NamedResult<RemRemoveRightSuccess> { Name = rightName, Result = success }).ToArray();
        }

        /// <summary>
        /// Works like RemoveRightsAsync. Each removed user is reported to UsersModified as a
        /// RemUserInfo that carries only its name.
        /// </summary>
        public async Task<NamedResult<RemRemoveUserSuccess>[]> RemoveUsersAsync(RemClientInformation clientInfo, string[] userNames)
        {
            var changes = await InvokeInCommunicatorAsync(clientInfo, com => HandleArrayToSingleActions(
                userNames, RemRemoveUserSuccess.Succeeded, com.RemoveUser, userName => new RemUserInfo { Name = userName })).ConfigureAwait(false);

            if (changes.Changes.Length > 0)
                FireUsersModifiedEvent(RemItemModifiedCause.Removed, changes.Changes);

            return userNames.Zip(changes.Successes, (userName, success) => new NamedResult<RemRemoveUserSuccess> { Name = userName, Result = success }).ToArray();
        }

        /// <summary>
        /// Works like RemoveRightsAsync. Each removed group is reported to GroupsModified as a
        /// RemUserGroup that carries only its name.
        /// </summary>
        public async Task<NamedResult<RemRemoveGroupSuccess>[]> RemoveUserGroupsAsync(RemClientInformation clientInfo, string[] groupNames)
        {
            var changes = await InvokeInCommunicatorAsync(clientInfo, com => HandleArrayToSingleActions(
                groupNames, RemRemoveGroupSuccess.Succeeded, com.RemoveUserGroup, groupName => new RemUserGroup { Name = groupName })).ConfigureAwait(false);

            if (changes.Changes.Length > 0)
                FireGroupsModifiedEvent(RemItemModifiedCause.Removed, changes.Changes);

            return groupNames.Zip(changes.Successes, (name, success) => new NamedResult<RemRemoveGroupSuccess> { Name = name, Result = success }).ToArray();
        }

        /// <summary>
        /// Items are handled in enumeration order. Every result is appended to Successes, but only
        /// a result that compares equal to success adds an entry to Changes. For example, results
        /// Succeeded, a failure value, then Succeeded give three Successes and two Changes, built
        /// from the first and third items. handleToChangeFunc runs after handleOneItemFunc for the
        /// same item, so a read-back sees the applied change. An exception from either delegate is
        /// not caught here and ends the loop.
        /// </summary>
        private static HandleArrayToSingleActionsResult<TChange, TRes> HandleArrayToSingleActions<TItem, TChange, TRes>(IEnumerable<TItem> items,
            TRes success, Func<TItem, TRes> handleOneItemFunc, Func<TItem, TChange> handleToChangeFunc) where TRes : System.IComparable
        {
            var changes = new List<TChange>();
            var successes = new List<TRes>();
            foreach (var item in items)
            {
                var result = handleOneItemFunc(item);
                if (result.CompareTo(success) == 0)
                    changes.Add(handleToChangeFunc(item));

                successes.Add(result);
            }

            return new HandleArrayToSingleActionsResult<TChange, TRes>
            {
                Changes = changes.ToArray(),
                Successes = successes.ToArray()
            };
        }

        /// <summary>
        /// Both passwords arrive encrypted and are decrypted before the communicator is invoked.
        /// The lambda then captures the decrypted values.
        /// </summary>
        public Task<RemVerifyPasswordResult> VerifyPasswordAsync(RemClientInformation clientInfo, string userName, string oldPassword, string newPassword)
        {
            oldPassword = CryptoHelper.Decrypt(oldPassword);
            newPassword = CryptoHelper.Decrypt(newPassword);

            return TaskFromCommunicatorResult(clientInfo, com =>
            {
                var result = com.ChangePassword(userName, oldPassword, newPassword);
                // Verification works by really changing the password and, on success, changing it
                // back with the arguments swapped. For a moment the new password is in force. If
                // the second call fails (e.g. a policy against reusing a recent password), the
                // user is left with the new password, and the verify reports a failed call.
                if (result.Result == RemChangePasswordSuccess.Succeeded // reset old password back to the original one
                    && com.ChangePassword(userName, newPassword, oldPassword).Result != RemChangePasswordSuccess.Succeeded)
                    return new RemVerifyPasswordResult { Result = RemVerifyPasswordSuccess.MethodCallFailed, PasswordCompliance = result.PasswordCompliance };

                // Otherwise the first change call decides the reported outcome. A rejected old
                // password or a compliance failure is mapped to the verify result along with the
                // compliance details.
                return new RemVerifyPasswordResult { Result = result.Result.ToVerifyPasswordSuccess(), PasswordCompliance = result.PasswordCompliance };
            });
        }

        public Task<RemUserInfo[]> GetUsersAsync(RemClientInformation clientInfo)
        {
            // Passes an empty group name to EnumUsers, where GetUsersOfGroupAsync passes the
            // caller's group name.
            return TaskFromCommunicatorResult(clientInfo, com => com.EnumUsers(string.Empty));
        }

        public Task<RemUserInfo[]> GetUsersOfGroupAsync(RemClientInformation clientInfo, string groupName)
        {
            return TaskFromCommunicatorResult(clientInfo, com => com.EnumUsers(groupName));
        }

        public Task<RemRight[]> GetRightsAsync(RemClientInformation clientInfo)
        {
            return TaskFromCommunicatorResult(clientInfo, com => com.EnumRights());
        }

        public Task<RemUserGroup[]> GetUserGroupsAsync(RemClientInformation clientInfo)
        {
            return TaskFromCommunicatorResult(clientInfo, com => com.EnumUserGroups(string.Empty));
        }

        public Task<RemRight> GetRightAsync(RemClientInformation clientInfo, string rightName)
        {
            return TaskFromCommunicatorResult(clientInfo, com => com.GetRight(rightName));
        }

        public Task<RemAuthorizationSystemTypes> GetAuthorizationSystemAsync()
        {
            // No client information is available here, so a null RemClientInformation? is passed
            // to the helper.
            return TaskFromCommunicatorResult(default(RemClientInformation?), com => com.AuthorizationSystem);
        }

        public Task<RemUserInfo> GetUserInfoAsync(RemClientInformation clientInfo, string userName)
        {
            return TaskFromCommunicatorResult(clientInfo, com => com.GetExtUserInfo(userName));
        }

        public Task<RemUserGroup> GetUserGroupAsync(RemClientInformation clientInfo, string groupName)
        {
            return TaskFromCommunicatorResult(clientInfo, com => com.GetUserGroup(groupName));
        }

        public Task<RemMGMachineGroup[]> GetMachineGroupsForUserAsync(RemClientInformation clientInfo, string userName)
        {
            return TaskFromCommunicatorResult(clientInfo, com =>
            {
                string[] groupNames;
                string[] machineNames;
                // The communicator returns two parallel arrays. A false return is reported as an
                // empty array rather than null.
                if (!com.EnumMachineGroupsForUser(userName, out groupNames, out machineNames))
                    return new RemMGMachineGroup[0];

                // The result length comes from groupNames. Index i pairs groupNames[i] with
                // machineNames[i], so machineNames must be at least as long as groupNames.
                var mags = new RemMGMachineGroup[groupNames.Length];

                for (int i = 0; i < groupNames.Length; i++)
                {
                    mags[i] = new RemMGMachineGroup { MachineName = machineNames[i], UserGroupName = groupNames[i] };
                }

                return mags;
            });
        }

        public Task<RemMGUserGroup[]> GetUserGroupsForMachineAsync(RemClientInformation clientInfo, string machineName)
        {
            return TaskFromCommunicatorResult(clientInfo, com =>
            {
                string[] groupNames;
                string[] userNames;
                // The out parameters come in the order user names, then group names. This is the
                // reverse of EnumMachineGroupsForUser, and the variables are passed to match.
                if (!com.EnumUserGroupsForMachine(machineName, out userNames, out groupNames))
                    return new RemMGUserGroup[0];

                var mugs = new RemMGUserGroup[groupNames.Length];

                for (int i = 0; i < groupNames.Length; i++)
                {
                    mugs[i] = new RemMGUserGroup { UserName = userNames[i], UserGroupName = groupNames[i] };
                }

                return mugs;
            });
        }

        public Task<bool> MGDeleteMachineAsync(RemClientInformation clientInfo, string machineName)
        {
            return TaskFromCommunicatorResult(clientInfo, com => com.MGDeleteMachine(machineName));
        }

        public Task<bool> MGDeleteUserAsync(RemClientInformation clientInfo, string userName)
        {
            return TaskFromCommunicatorResult(clientInfo, com => com.MGDeleteUser(userName));
        }

        public Task<bool> MGDeleteUserGroupAsync(RemClientInformation clientInfo, string groupName)
        {
            return TaskFromCommunicatorResult(clientInfo, com => com.MGDeleteUserGroup(groupName));
        }

        public Task<bool> MGDeleteUserOnMachineAsync(RemClientInformation clientInfo, string userName, string machineName)
        {
            return TaskFromCommunicatorResult(clientInfo, com => com.MGDeleteUserOnMachine(userName, machineName));
        }

        /// <summary>
        /// Splits the pairs into two parallel arrays, group names first and machine names second,
        /// both in the same input order. Element i of each array therefore describes one pair.
        /// </summary>
        public Task<bool> SetMachineGroupsForUserAsync(RemClientInformation clientInfo, string userName, RemMGMachineGroup[] machineAndGroups)
        {
            return TaskFromCommunicatorResult(clientInfo, com => com.SetMachineGroupsForUser(userName,
                                                                                            machineAndGroups.Select(mag => mag.UserGroupName).ToArray(),
                                                                                            machineAndGroups.Select(mag => mag.MachineName).ToArray()));
        }

        /// <summary>
        /// The arrays are passed as user names, then group names, which is the order
        /// EnumUserGroupsForMachine uses for its outputs.
        /// </summary>
        public Task<bool> SetUserGroupsForMachineAsync(RemClientInformation clientInfo, string machineName, RemMGUserGroup[] userAndGroups)
        {
            return TaskFromCommunicatorResult(clientInfo, com => com.SetUserGroupsForMachine(machineName,
                                                                                             userAndGroups.Select(uag => uag.UserName).ToArray(),
                                                                                             userAndGroups.Select(uag => uag.UserGroupName).ToArray()));
        }

        public event EventHandler<RemRightsModifiedEventArgs> RightsModified;
        /// <summary>
        /// Each Fire method hands the event name, the handler delegate and new event args to
        /// FireNewEvent under the UserEvents trace group.
        /// </summary>
        private void FireRightsModifiedEvent(RemItemModifiedCause cause, RemRight[] rights)
        {
            FireNewEvent(RuntimeAdapterTraceGroups.UserEvents, nameof(RightsModified), RightsModified, new RemRightsModifiedEventArgs { Cause = cause, Rights = rights });
        }

        public event EventHandler<RemGroupsModifiedEventArgs> GroupsModified;
        /// <summary>
        /// Wraps one group in a single-element array. Unlike FireUserModifiedEvent, it does not
        /// check for null.
        /// </summary>
        private void FireGroupModifiedEvent(RemItemModifiedCause cause, RemUserGroup group)
        {
            FireGroupsModifiedEvent(cause, new[] { group });
        }

        private void FireGroupsModifiedEvent(RemItemModifiedCause cause, RemUserGroup[] groups)
        {
            FireNewEvent(RuntimeAdapterTraceGroups.UserEvents, nameof(GroupsModified), GroupsModified, new RemGroupsModifiedEventArgs { Cause = cause, Groups = groups });
        }

        public event EventHandler<RemUsersModifiedEventArgs> UsersModified;
        private void FireUserModifiedEvent(RemItemModifiedCause cause, RemUserInfo userInfo)
        {
            // A null user is dropped silently, so no event with a null element is raised.
            if (userInfo == null)
                return;

            FireUsersModifiedEvent(cause, new[] { userInfo });
        }
        private void FireUsersModifiedEvent(RemItemModifiedCause cause, RemUserInfo[] userInfo)
        {
            FireNewEvent(RuntimeAdapterTraceGroups.UserEvents, nameof(UsersModified), UsersModified, new RemUsersModifiedEventArgs { Cause = cause, Users = userInfo });
        }

        /// <summary>
        /// Gives internal access to the communicators field through its IDataCacheHandler
        /// interface. The logging methods below read their data from this cache.
        /// </summary>
        internal IDataCacheHandler Caches => communicators;

        public Task<string[]> GetLogCategoryFullNamesAsync(RemClientInformation clientInfo)
        {
            // Answers synchronously from the cached categories and returns each category's full
            // name.
            return Task.FromResult(Caches.LoggingCategories.Select(cat => cat.LoggingCategory.FullName).ToArray());
        }

        public Task<string[]> GetLogEventNamesAsync(RemClientInformation clientInfo, string categoryFullName)
        {
            Server.Communicator.LogCategory foundCat;

            // An unknown category name returns null rather than an empty array.
            if (!Caches.LoggingCategories.TryGetValue(categoryFullName, out foundCat))
                return Task.FromResult<string[]>(null);

            var dataCach = foundCat.Events;
            // A category found without an events collection also returns null. Callers must
            // therefore handle null separately from an empty list.
            if (dataCach == null)
                return Task.FromResult<string[]>(null);

            return Task.FromResult(dataCach.Select(evt => evt.Event.Name).ToArray());
        }

        public Task<RemLoggingCategory[]> GetLogCategoriesAsync(RemClientInformation clientInfo, string[] categoryFullNames)
        {
            // A null or empty name list selects every cached category. Otherwise the cache's Where
            // overload filters by the given names.
            var cats = categoryFullNames.IsNullOrEmpty() ? Caches.LoggingCategories : Caches.LoggingCategories.Where(categoryFullNames);

            // Each selected cached category is converted with GetRemLoggingCategory. The finished
            // array is returned in an already completed task.
            return Task.FromResult(cats.Select(cat => cat.GetRemLoggingCategory()).ToArray());
        }
    }
    #endregion
}
