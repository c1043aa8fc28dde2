/*
 * Forwards user, group, right and machine-group operations to a server adapter reached through the
 * client, and keeps the logged-on user locally. Every server call goes through
 * client.ExecuteServerAdapterAction or ExecuteServerAdapterFunction, whose lambda receives the
 * adapter and the clientInfo that most adapter methods take first. StartAsync subscribes to the
 * adapter's three modification events and re-raises them with this manager as sender; ResumeAsync
 * runs that subscription again. Passwords pass through CryptoHelper.Encrypt before reaching the
 * adapter, and user definitions are cloned first so the caller's object is left alone. A
 * successful logon triggers a second call that loads the user's info into CurrentUser, which
 * mirrors its name into client.Settings.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System;
using RaldeRen.Runtime.System.Diagnostics;
using RaldeRen.Runtime.Security;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime.System.UserManagement
{
    /// <summary>
    /// Holds no cached lists of users, groups or rights; the only local state is the current user,
    /// so every query is answered by the server.
    /// </summary>
    class UserManager : IUserManager, ISystemManager
    {
        /// <summary>
        /// Sole route to the server: each public method except GetCurrentUserAsync and the
        /// lifecycle methods builds a lambda and hands it to this client.
        /// </summary>
        private readonly IServerRuntimeClient client;
        /// <summary>
        /// Shared trace source taken from ServerRuntimeClient, so messages written here land with
        /// the client's own traces.
        /// </summary>
        private RuntimeSystemTraceSource TraceSource => ServerRuntimeClient.TraceSource;
        /// <summary>
        /// Null until a logon succeeds, and set back to null by LogOffAsync or by a successful
        /// logon whose user info came back null.
        /// </summary>
        private RemUserInfo currentUser;
        private RemUserInfo CurrentUser
        {
            get
            {
                return currentUser;
            }
            // Keeps client.Settings.CurrentUser in step with the cached user; assigning null
            // clears the stored name through the null-conditional access instead of throwing.
            set
            {
                currentUser = value;
                client.Settings.CurrentUser = value?.Name;
            }
        }

        public event EventHandler<RemRightsModifiedEventArgs> RightsModified;
        public event EventHandler<RemGroupsModifiedEventArgs> GroupsModified;
        public event EventHandler<RemUsersModifiedEventArgs> UsersModified;

        /// <summary>
        /// Only stores the client; no adapter events are attached until StartAsync runs.
        /// </summary>
        public UserManager(IServerRuntimeClient client)
        {
            this.client = client;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // The three subscriptions are separate calls, so an exception in one ends the try
            // block and the later ones are not attached; the failure is only traced and the
            // returned task still completes successfully.
            try
            {
                client.ExecuteServerAdapterAction((adapter, clientInfo) =>
                {
                    // The adapter's sender is replaced by this manager while the args pass through
                    // unchanged; with no subscribers here the null-conditional Invoke does
                    // nothing.
                    adapter.RightsModified += (sender, args) =>
                    {
                        this.RightsModified?.Invoke(this, args);
                    };
                });
                client.ExecuteServerAdapterAction((adapter, clientInfo) =>
                {
                    adapter.GroupsModified += (sender, args) =>
                    {
                        this.GroupsModified?.Invoke(this, args);
                    };
                });
                client.ExecuteServerAdapterAction((adapter, clientInfo) =>
                {
                    adapter.UsersModified += (sender, args) =>
                    {
                        this.UsersModified?.Invoke(this, args);
                    };
                });
            }
            catch
            {
                TraceSource.WriteLine(DebugTraceLevel.Fatal, RuntimeSystemTraceGroups.UserManagement, "Failed to attach user management events to server");
            }

            return Task.CompletedTask;
        }
        /// <summary>
        /// Leaves the adapter subscriptions attached and sends nothing to the server.
        /// </summary>
        public Task SuspendAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Resuming repeats StartAsync with no cancellation, so it attaches a fresh set of handlers
        /// to whatever adapter the client supplies.
        /// </summary>
        public Task ResumeAsync()
        {
            return StartAsync(CancellationToken.None);
        }


        /// <summary>
        /// Answers from the local cache without a server round trip; before any successful logon
        /// the task's result is null.
        /// </summary>
        public Task<RemUserInfo> GetCurrentUserAsync()
        {
            return Task.FromResult(this.CurrentUser);
        }

        /// <summary>
        /// Unlike the other adapter calls, this one is made without clientInfo.
        /// </summary>
        public Task<RemAuthorizationSystemTypes> GetAuthorizationSystemAsync()
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.GetAuthorizationSystemAsync();
            });
        }

        /// <summary>
        /// Typical pass-through: the adapter's task is returned directly, so its result or
        /// exception reaches the caller unchanged.
        /// </summary>
        public Task<NamedResult<RemAddRightSuccess>[]> AddRightsAsync(RemRight[] newRights)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.AddRightsAsync( clientInfo, newRights );
            });
        }



        public Task<RemAddUserResult> AddUserAsync(RemUserDefinition newUsers)
        {
            // A null definition is reported as MethodCallFailed without contacting the server.
            if (newUsers == null) return Task.FromResult(new RemAddUserResult() { Result = RemAddUserSuccess.MethodCallFailed });
            // Encryption happens on the clone, so the caller's definition keeps the password it
            // was given.
            newUsers = (RemUserDefinition)newUsers.Clone();
            newUsers.Password = CryptoHelper.Encrypt(newUsers.Password);
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.AddUserAsync( clientInfo, newUsers );
            });
        }

        public Task<NamedResult<RemAddGroupSuccess>[]> AddUserGroupsAsync(RemUserGroup[] groups)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.AddUserGroupsAsync( clientInfo, groups );
            });
        }

        public Task<RemChangePasswordResult> ChangePasswordAsync(string userName, string newPassword, string oldPassword)
        {
            // Both passwords are encrypted before the call; the user name is sent as given, and
            // the new password comes before the old one all the way to the adapter.
            newPassword = CryptoHelper.Encrypt(newPassword);
            oldPassword = CryptoHelper.Encrypt(oldPassword);
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.ChangePasswordAsync( clientInfo, userName, newPassword, oldPassword );
            });
        }

        public Task<NamedResult<RemChangeRightSuccess>[]> ChangeRightsAsync(RemRight[] changedRights)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.ChangeRightsAsync( clientInfo, changedRights );
            });
        }


        public Task<RemChangeUserResult> ChangeUserAsync(RemUserDefinition changedUsers)
        {
            // Same handling as AddUserAsync: null fails locally, otherwise a clone with an
            // encrypted password is sent.
            if (changedUsers == null) return Task.FromResult(new RemChangeUserResult() { Result = RemChangeUserSuccess.MethodCallFailed });
            changedUsers = (RemUserDefinition)changedUsers.Clone();
            changedUsers.Password = CryptoHelper.Encrypt(changedUsers.Password);
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.ChangeUserAsync( clientInfo, changedUsers );
            });
        }

        public Task<NamedResult<RemChangeGroupSuccess>[]> ChangeUserGroupsAsync(RemUserGroup[] groups)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.ChangeUserGroupsAsync( clientInfo, groups );
            });
        }

        /// <summary>
        /// Returns the machine groups the server associates with the user; the result array is
        /// passed through unchanged.
        /// </summary>
        public Task<RemMGMachineGroup[]> GetMachineGroupsForUserAsync(string userName)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.GetMachineGroupsForUserAsync( clientInfo, userName );
            });
        }

        public Task<RemRight> GetRightAsync(string rightName)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.GetRightAsync( clientInfo, rightName );
            });
        }

        public Task<RemRight[]> GetRightsAsync()
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.GetRightsAsync( clientInfo );
            });
        }

        public Task<RemUserGroup> GetUserGroupAsync(string groupName)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.GetUserGroupAsync( clientInfo, groupName );
            });
        }

        public Task<RemUserGroup[]> GetUserGroupsAsync()
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.GetUserGroupsAsync( clientInfo );
            });
        }

        public Task<RemMGUserGroup[]> GetUserGroupsForMachineAsync(string machineName)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.GetUserGroupsForMachineAsync( clientInfo, machineName );
            });
        }

        public Task<RemUserInfo> GetUserInfoAsync(string userName)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.GetUserInfoAsync( clientInfo, userName );
            });
        }

        public Task<RemUserInfo[]> GetUsersAsync()
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.GetUsersAsync( clientInfo );
            });
        }

        public Task<RemUserInfo[]> GetUsersOfGroupAsync(string groupName)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.GetUsersOfGroupAsync( clientInfo, groupName );
            });
        }

        /// <summary>
        /// The local user is cleared before the server is contacted, so even a failed or rejected
        /// log-off leaves CurrentUser and the stored settings name empty.
        /// </summary>
        public Task<bool> LogOffAsync(bool automaticByTime)
        {
            CurrentUser = null;
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.LogOffAsync( clientInfo, automaticByTime );
            });
        }

        public async Task<RemLogOnVerifySuccess> LogOnAsync(string userName, string password, string code)
        {
            // Reassigning the parameter means the lambda below captures the encrypted value, not
            // the plaintext.
            password = CryptoHelper.Encrypt(password);
            var result = await client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.LogOnAsync( clientInfo, userName, password, code );
            });
            // Runs only after the server answers; the result is returned to the caller whether or
            // not the logon succeeded.
            await HandleLogOnResultAsync(result, userName).ConfigureAwait(false);
            return result;
        }

        public Task<RemLogOnVerifySuccess> LogOnAsync(string userName, string password)
        {
            // Delegates with a null code, so encryption and the user-info load happen once, in the
            // three-argument overload.
            return LogOnAsync(userName, password, null);
        }

        public async Task<RemLogOnResult> LogOnWithCodeAsync(string code, string password)
        {
            password = CryptoHelper.Encrypt(password);
            var logOnResult = await client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.LogOnWithCodeAsync( clientInfo, code, password );
            }) ?? new RemLogOnResult { Result = RemLogOnVerifySuccess.MethodCallFailed };
            // A user manager that gave no answer is reported as a failed call, as in PDBLinker.
            // The server reports which user the code belongs to, so that name is used to load the
            // user info rather than anything the caller passed.
            await HandleLogOnResultAsync(logOnResult.Result, logOnResult.UserName).ConfigureAwait(false);
            return logOnResult;
        }

        /// <summary>
        /// Makes a second server call only on success; for example, Succeeded with a given user
        /// name fetches that user's info, stores it in CurrentUser and writes its Name to
        /// client.Settings.CurrentUser.
        /// </summary>
        private async Task HandleLogOnResultAsync(RemLogOnVerifySuccess result, string userName)
        {
            // Both Succeeded and SucceededChangePasswordSoon count as a successful logon; every other result leaves the
            // current user unchanged.
            if (result == RemLogOnVerifySuccess.Succeeded || result == RemLogOnVerifySuccess.SucceededChangePasswordSoon)
            {
                // Uses the name handed in, which for a code logon is the one the server returned;
                // if this call returns null, CurrentUser becomes null despite the successful
                // logon.
                var remUserInfo = await client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
                {
                    return adapter.GetUserInfoAsync( clientInfo, userName );
                }).ConfigureAwait(false);
                this.CurrentUser = remUserInfo;
            }
        }

        /// <summary>
        /// The MG delete calls each report success only as the bool the server returns.
        /// </summary>
        public Task<bool> MGDeleteMachineAsync(string machineName)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.MGDeleteMachineAsync( clientInfo, machineName );
            });
        }

        public Task<bool> MGDeleteUserAsync(string userName)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.MGDeleteUserAsync( clientInfo, userName );
            });
        }

        public Task<bool> MGDeleteUserGroupAsync(string groupName)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.MGDeleteUserGroupAsync( clientInfo, groupName );
            });
        }

        public Task<bool> MGDeleteUserOnMachineAsync(string userName, string machineName)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.MGDeleteUserOnMachineAsync( clientInfo, userName, machineName );
            });
        }

        /// <summary>
        /// The names array is forwarded as is; each success value comes back paired with a name in
        /// the NamedResult array.
        /// </summary>
        public Task<NamedResult<RemRemoveRightSuccess>[]> RemoveRightsAsync(string[] rightNames)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.RemoveRightsAsync( clientInfo, rightNames );
            });
        }

        public Task<NamedResult<RemRemoveGroupSuccess>[]> RemoveUserGroupsAsync(string[] groupNames)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.RemoveUserGroupsAsync( clientInfo, groupNames );
            });
        }

        public Task<NamedResult<RemRemoveUserSuccess>[]> RemoveUsersAsync(string[] userNames)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.RemoveUsersAsync( clientInfo, userNames );
            });
        }

        /// <summary>
        /// Sends the whole machine-and-group array for one user in a single call and returns the
        /// server's bool.
        /// </summary>
        public Task<bool> SetMachineGroupsForUserAsync(string userName, RemMGMachineGroup[] machineAndGroups)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.SetMachineGroupsForUserAsync( clientInfo, userName, machineAndGroups );
            });
        }

        public Task<bool> SetUserGroupsForMachineAsync(string machineName, RemMGUserGroup[] userAndGroups)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.SetUserGroupsForMachineAsync( clientInfo, machineName, userAndGroups );
            });
        }

        /// <summary>
        /// Takes the old password before the new one, the reverse of ChangePasswordAsync, and keeps
        /// that order when calling the adapter; both are encrypted first.
        /// </summary>
        public Task<RemVerifyPasswordResult> VerifyPasswordAsync(string userName, string oldPassword, string newPassword)
        {
            newPassword = CryptoHelper.Encrypt(newPassword);
            oldPassword = CryptoHelper.Encrypt(oldPassword);
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.VerifyPasswordAsync( clientInfo, userName, oldPassword, newPassword );
            });
        }

        /// <summary>
        /// Checks credentials like LogOnAsync but never touches CurrentUser or the stored settings
        /// name.
        /// </summary>
        public Task<RemLogOnVerifySuccess> VerifyUserAsync(string userName, string password, string code)
        {
            password = CryptoHelper.Encrypt(password);
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.VerifyUserAsync( clientInfo, userName, password, code );
            });
        }

        /// <summary>
        /// Encrypts and calls the adapter itself with a null code rather than delegating to the
        /// three-argument overload, so the password is encrypted once either way.
        /// </summary>
        public Task<RemLogOnVerifySuccess> VerifyUserAsync(string userName, string password)
        {
            password = CryptoHelper.Encrypt(password);
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) =>
            {
                return adapter.VerifyUserAsync( clientInfo, userName, password, null );
            });
        }
    }
}
