/*
 * Turns web-gateway user-management requests into calls on the remote user manager and wraps each
 * result in a matching response that carries the request ID and the current Authorized flag. The
 * log-on methods set Authorized and LoggedInUser, and LogOnAsync also loads the user's group
 * rights into RightNames. LogOffAsync resets that state to the default right list, and
 * IsAuthorized reads the same state to decide whether a command may run. The Subscribe and
 * Unsubscribe methods attach and detach handlers on the user manager's change events, and those
 * handlers push converted notifications out through the command handler. The constructor's log-on
 * callback runs after each successful log-on and the log-off callback after each log-off.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Commands.Subclasses;
using RaldeRen.WebGateway.Commands.UserManagement;
using RaldeRen.WebGateway.Diagnostics;
using Right = RaldeRen.WebGateway.Commands.Subclasses.Right;
using UserGroup = RaldeRen.WebGateway.Commands.Subclasses.UserGroup;

namespace RaldeRen.WebGateway.Handler
{
    /// <summary>
    /// Every response built here copies Authorized as it stands when the response is created, so a
    /// request that runs before log-on reports false even if it reaches the remote user manager.
    /// </summary>
    internal class UserManagementHandler : HandlerBase
    {

        /// <summary>
        /// The default list holds one name, which matches the log-on request type, so with
        /// UseRaldeRenCommandRights set, IsAuthorized lets that command through before anyone has
        /// logged on.
        /// </summary>
        private static readonly List<string> DefaultRightNames = new List<string>() { "QLogOn" };
        /// <summary>
        /// Awaited after the state changes have been made: logOnAction only after a Succeeded
        /// result, logOffAction after every log-off.
        /// </summary>
        private readonly Func<Task> logOnAction;
        private readonly Func<Task> logOffAction;


        public UserManagementHandler(ICommandHandler commandHandler, ServerRuntimeClient vwClient, bool useRaldeRenCommandRights, Func<Task> logOnAction, Func<Task> logOffAction)
            : base(commandHandler, vwClient)
        {
            this.logOnAction = logOnAction;
            this.logOffAction = logOffAction;
            // Wraps the shared static list without copying it; nothing in this class mutates that
            // list, and RightNames is only ever replaced as a whole.
            RightNames = new ReadOnlyCollection<string>(DefaultRightNames);
            UseRaldeRenCommandRights = useRaldeRenCommandRights;
        }

        /// <summary>
        /// Becomes true only when a log-on result is Succeeded; a failed log-on or LogOffAsync sets
        /// it back to false.
        /// </summary>
        public bool Authorized { get; private set; }

        /// <summary>
        /// Userername in RaldeRen notation, can be same as passed by command but also resolved from code
        /// </summary>
        public string LoggedInUser { get; private set; }


        /// <summary>
        /// After a successful LogOnAsync that finds the user's group, this holds that group's right
        /// names. Otherwise it keeps its previous value.
        /// </summary>
        public IReadOnlyCollection<string> RightNames { get; private set; }


        /// <summary>
        /// When false, IsAuthorized depends on Authorized alone and RightNames is ignored for that
        /// check.
        /// </summary>
        public bool UseRaldeRenCommandRights { get; }


        /// <summary>
        /// A null Rights list becomes an empty array, so the remote call is still made. Each
        /// per-item result is returned as its string form, in the order the remote side returns
        /// them.
        /// </summary>
        public async Task<RAddRights> AddRightsAsync(QAddRights arg)
        {
            var rems = arg.Rights?.ToRemObject() ?? new RemRight[] { };

            var successes = await raldeRenClient.UserManager.AddRightsAsync(rems).ConfigureAwait(false);

            return new RAddRights
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Result = successes.Select(r => r.Result.ToString()).ToArray()
            };
        }

        public async Task<RAddUser> AddUserAsync(QAddUser arg)
        {
            // The conversion differs for projects stored as SybeRenxml files, so the project file
            // type is passed along.
            var definition = arg.UserDefinition.ToRemObject(commandHandler.ProjectFileType == ProjectFileType.RaldeRenXml);
            var result = await raldeRenClient.UserManager.AddUserAsync(definition).ConfigureAwait(false);
            return new RAddUser
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Result = result.ToCustomModel()
            };
        }

        public async Task<RAddUserGroups> AddUserGroupsAsync(QAddUserGroups arg)
        {
            var rems = arg.UserGroups?.ToRemObject() ?? new RemUserGroup[] { };
            var added = await raldeRenClient.UserManager.AddUserGroupsAsync(rems).ConfigureAwait(false);

            return new RAddUserGroups
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Result = added.Select(r => r.Result.ToString()).ToArray()
            };
        }

        /// <summary>
        /// The remote call takes the new password before the old one. VerifyPasswordAsync passes
        /// them in the opposite order, so keep the argument order as it is when editing either
        /// method.
        /// </summary>
        public async Task<RChangePassword> ChangePasswordAsync(QChangePassword arg)
        {
            var result = await raldeRenClient.UserManager.ChangePasswordAsync(arg.UserName, arg.NewPassword, arg.OldPassword).ConfigureAwait(false);
            return new RChangePassword
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Result = result.ToCustomModel()
            };
        }

        public async Task<RChangeRights> ChangeRightsAsync(QChangeRights arg)
        {
            var rems = arg.Rights?.ToRemObject() ?? new RemRight[] { };
            var added = await raldeRenClient.UserManager.ChangeRightsAsync(rems).ConfigureAwait(false);
            return new RChangeRights
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Result = added.Select(r => r.Result.ToString()).ToArray()
            };
        }

        public async Task<RChangeUser> ChangeUserAsync(QChangeUser arg)
        {
            var def = arg.UserDefinition.ToRemObject(commandHandler.ProjectFileType == ProjectFileType.RaldeRenXml);
            var result = await raldeRenClient.UserManager.ChangeUserAsync(def).ConfigureAwait(false);
            return new RChangeUser
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Result = result.ToCustomModel()
            };
        }

        public async Task<RChangeUserGroups> ChangeUserGroupsAsync(QChangeUserGroups arg)
        {
            var rems = arg.UserGroups?.ToRemObject() ?? new RemUserGroup[] { };
            var changed = await raldeRenClient.UserManager.ChangeUserGroupsAsync(rems).ConfigureAwait(false);

            return new RChangeUserGroups
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Result = changed.Select(r => r.Result.ToString()).ToArray()
            };
        }

        /// <summary>
        /// Returns the remote authorization system value as its string name.
        /// </summary>
        public async Task<RGetAuthorizationSystem> GetAuthorizationSystemAsync(QGetAuthorizationSystem arg)
        {
            var system = await raldeRenClient.UserManager.GetAuthorizationSystemAsync().ConfigureAwait(false);
            return new RGetAuthorizationSystem
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                AuthorizationSystem = system.ToString()
            };
        }

        public async Task<RGetRight> GetRightAsync(QGetRight arg)
        {
            var right = await raldeRenClient.UserManager.GetRightAsync(arg.RightName).ConfigureAwait(false);
            return new RGetRight
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Right = right.ToCustomModel()
            };
        }

        /// <summary>
        /// All rights are fetched and then filtered here by name. For example, a request for ["A"]
        /// against server rights A and B returns only A, and a null or empty request returns both.
        /// Requested names the server lacks simply do not appear.
        /// </summary>
        public async Task<RGetRights> GetRightsAsync(QGetRights qGetRight)
        {
            var requestedRights = qGetRight.RightNames ?? new List<string>();
            var rightsFromVwServer = await raldeRenClient.UserManager.GetRightsAsync().ConfigureAwait(false);

            var rights = requestedRights.Any() ? rightsFromVwServer.Where(r => requestedRights.Contains(r.Name)) : rightsFromVwServer;

            return new RGetRights
            {
                RequestID = qGetRight.RequestID,
                Authorized = this.Authorized,
                Rights = rights.ToCustomModel()
            };
        }

        public async Task<RGetUserGroup> GetUserGroupAsync(QGetUserGroup arg)
        {
            var userGroup = await raldeRenClient.UserManager.GetUserGroupAsync(arg.GroupName).ConfigureAwait(false);
            // The text id is read with ?., and the users are only looked up when the group exists.
            var groupText = await raldeRenClient.LanguageManager.GetTextAsync(userGroup?.TextID).ConfigureAwait(false);

            // When the group is not found, users stays null, and the null group is still handed to
            // the conversion extension together with the looked-up text.
            var users = userGroup != null ? await raldeRenClient.UserManager.GetUsersOfGroupAsync(userGroup.Name).ConfigureAwait(false) : null;

            return new RGetUserGroup
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                UserGroup = userGroup.ToCustomModel(groupText, users)
            };
        }

        public async Task<RGetUserGroups> GetUserGroupsAsync(QGetUserGroups arg)
        {
            var remUserGroups = await raldeRenClient.UserManager.GetUserGroupsAsync().ConfigureAwait(false);

            // One text lookup per group runs concurrently. Task.WhenAll returns results in input
            // order, so groupTexts[idx] belongs to the group at the same index.
            var groupTexts = await Task.WhenAll(remUserGroups.Select(grp => raldeRenClient.LanguageManager.GetTextAsync(grp?.TextID))).ConfigureAwait(false);
            var users = await raldeRenClient.UserManager.GetUsersAsync().ConfigureAwait(false);
            // All users are fetched once and bucketed by group name instead of making one remote
            // call per group. For example, users u1 and u2 in G1 and u3 in G2 give {G1: [u1, u2],
            // G2: [u3]}.
            var usersByGroup = users.GroupBy(u => u.Group).ToDictionary(g => g.Key, g => g.ToArray());

            // A group with no entry in the dictionary gets an empty user array rather than null.
            var groups = remUserGroups.Select((grp, idx) => grp.ToCustomModel(groupTexts[idx], usersByGroup.TryGetValue(grp.Name, out var groupUsers) ? groupUsers : Array.Empty<RemUserInfo>()));

            return new RGetUserGroups
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                UserGroups = groups.ToList()
            };
        }

        public async Task<RGetUserInfo> GetUserInfoAsync(QGetUserInfo arg)
        {
            var user = await raldeRenClient.UserManager.GetUserInfoAsync(arg.UserName).ConfigureAwait(false);
            // Like every user conversion in this class, this one receives the command handler's
            // UtcDifference.
            return new RGetUserInfo
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                UserInfo = user.ToCustomModel(commandHandler.UtcDifference)
            };
        }

        public async Task<RGetUsers> GetUsersAsync(QGetUsers arg)
        {
            var users = await raldeRenClient.UserManager.GetUsersAsync().ConfigureAwait(false);
            return new RGetUsers
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Users = users.Select(usr => usr.ToCustomModel(commandHandler.UtcDifference)).ToList()
            };
        }

        public async Task<RGetUsersOfGroup> GetUsersOfGroupAsync(QGetUsersOfGroup arg)
        {
            var users = await raldeRenClient.UserManager.GetUsersOfGroupAsync(arg.GroupName).ConfigureAwait(false);
            return new RGetUsersOfGroup
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                UserInfos = users.ToCustomModel(commandHandler.UtcDifference)
            };
        }

        /// <summary>
        /// For example, with UseRaldeRenCommandRights true and the default list,
        /// IsAuthorized("QLogOn") is true while any other command name is false until a log-on
        /// succeeds. If Authorized is true, every name passes.
        /// </summary>
        public bool IsAuthorized(string cmdName) => Authorized || (UseRaldeRenCommandRights && RightNames.Contains(cmdName));


        public async Task LogOffAsync()
        {
            // The remote log-off runs first. If it throws, Authorized and RightNames keep their
            // logged-on values and the callback does not run.
            await raldeRenClient.UserManager.LogOffAsync(false).ConfigureAwait(false);
            this.RightNames = new ReadOnlyCollection<string>(DefaultRightNames);
            this.Authorized = false;
            await logOffAction();
        }

        public async Task<RLogOn> LogOnAsync(QLogOn qlo)
        {
            // Traces the user name, or the code when no user name is given.
            DebugTrace.WriteLine(DebugTraceLevel.Information, "WebGateway", WebGatewayTraceGroups.Communication, "trying to log in user '{0}'", qlo.User ?? qlo.Code);

            var userName = qlo.User;
            RemLogOnVerifySuccess result;
            // A non-null User takes precedence over Code. In the code path, the user name comes
            // from the remote result rather than from the request.
            if (qlo.User != null)
            {
                result = await raldeRenClient.UserManager.LogOnAsync(qlo.User, qlo.Password).ConfigureAwait(false);
            }
            else
            {
                var res = await raldeRenClient.UserManager.LogOnWithCodeAsync(qlo.Code, qlo.Password).ConfigureAwait(false);
                userName = res.UserName;
                result = res.Result;
            }

            // Set before the response is built so the response reports the new value. A failed
            // attempt clears Authorized but leaves LoggedInUser and RightNames as they were.
            this.Authorized = result == RemLogOnVerifySuccess.Succeeded;

            var rlo = new RLogOn()
            {
                RequestID = qlo.RequestID,
                Result = result.ToString(),
                Authorized = this.Authorized
            };

            if (result == RemLogOnVerifySuccess.Succeeded)
            {
                this.LoggedInUser = userName;

                // The user info is looked up under the resolved name, so in the code path this
                // uses the name returned by the remote log-on.
                var vwUserInfo = await raldeRenClient.UserManager.GetUserInfoAsync(userName).ConfigureAwait(false);
                if (vwUserInfo != null)
                {
                    var vwUserGroup = await raldeRenClient.UserManager.GetUserGroupAsync(vwUserInfo.Group).ConfigureAwait(false);
                    if (vwUserGroup != null)
                    {
                        // RightNames is replaced with the group's right names only when the group
                        // is found. Otherwise the earlier list, such as the default one, stays in
                        // force for IsAuthorized.
                        this.RightNames = new ReadOnlyCollection<string>(vwUserGroup.Rights.ToList());

                        var vwRights = await raldeRenClient.UserManager.GetRightsAsync().ConfigureAwait(false);

                        // The full right list is filtered down to the group's names. If the remote
                        // call returns null, the response gets an empty list instead.
                        rlo.Rights = vwRights?.Where(r => this.RightNames.Contains(r.Name)).ToCustomModel() ?? new List<Right>();
                    }
                    else
                    {
                        DebugTrace.WriteLine(DebugTraceLevel.Warning, "WebGateway", WebGatewayTraceGroups.Communication, "returned usergroup is null");
                    }

                    rlo.User = vwUserInfo.ToCustomModel(commandHandler.UtcDifference);

                    var userGroupText = await raldeRenClient.LanguageManager.GetTextAsync(vwUserGroup?.TextID).ConfigureAwait(false);
                    // The group is converted with no user list, and this runs even when the group
                    // was not found.
                    rlo.UserGroup = vwUserGroup.ToCustomModel(userGroupText, null);
                }
                else
                {
                    DebugTrace.WriteLine(DebugTraceLevel.Warning, "WebGateway", WebGatewayTraceGroups.Communication, "returned userinfo is null");
                }

                // Runs for every successful log-on, including when the user info or group could
                // not be loaded.
                await this.logOnAction();
            }

            return rlo;
        }

        /// <summary>
        /// Unlike LogOnAsync, this sets LoggedInUser even when the log-on fails, and it does not
        /// load group rights, so RightNames is left unchanged.
        /// </summary>
        public async Task<RLogOnWithCode> LogOnWithCodeAsync(QLogOnWithCode arg)
        {
            var logOnResult = await raldeRenClient.UserManager.LogOnWithCodeAsync(arg.Code, arg.Password).ConfigureAwait(false);

            this.Authorized = logOnResult.Result == RemLogOnVerifySuccess.Succeeded;
            this.LoggedInUser = logOnResult.UserName;

            if (logOnResult.Result == RemLogOnVerifySuccess.Succeeded)
            {
                await this.logOnAction();
            }

            return new RLogOnWithCode
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Result = logOnResult.ToCustomModel()
            };
        }

        /// <summary>
        /// A null name list becomes an empty array. Each per-name result is returned as a string in
        /// the order the remote side gives them.
        /// </summary>
        public async Task<RRemoveRights> RemoveRightsAsync(QRemoveRights arg)
        {
            var rightNames = arg.RightNames ?? new List<string>();
            var successes = await raldeRenClient.UserManager.RemoveRightsAsync(rightNames.ToArray()).ConfigureAwait(false);

            return new RRemoveRights
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Result = successes.Select(r => r.Result.ToString()).ToArray()
            };
        }
        /// <summary>
        /// Follows the same pattern as RemoveRightsAsync, applied to group names.
        /// </summary>
        public async Task<RRemoveUserGroups> RemoveUserGroupsAsync(QRemoveUserGroups arg)
        {
            var groupNames = arg.GroupNames ?? new List<string>();
            var removed = await raldeRenClient.UserManager.RemoveUserGroupsAsync(groupNames.ToArray()).ConfigureAwait(false);

            return new RRemoveUserGroups
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Result = removed.Select(r => r.Result.ToString()).ToArray()
            };
        }

        /// <summary>
        /// Follows the same pattern as RemoveRightsAsync, applied to user names.
        /// </summary>
        public async Task<RRemoveUsers> RemoveUsersAsync(QRemoveUsers arg)
        {
            var userNames = arg.UserNames ?? new List<string>();
            var removeUsers = await raldeRenClient.UserManager.RemoveUsersAsync(userNames.ToArray()).ConfigureAwait(false);

            return new RRemoveUsers
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Result = removeUsers.Select(r => r.Result.ToString()).ToArray()
            };
        }

        public async Task<RVerifyPassword> VerifyPasswordAsync(QVerifyPassword arg)
        {
            var result = await raldeRenClient.UserManager.VerifyPasswordAsync(arg.UserName, arg.OldPassword, arg.NewPassword).ConfigureAwait(false);
            return new RVerifyPassword
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Result = result.ToCustomModel()
            };
        }

        public async Task<RVerifyUser> VerifyUserAsync(QVerifyUser arg)
        {
            // The code from the request is passed along with the user name and password, and the
            // result is returned as its string name.
            var result = await raldeRenClient.UserManager.VerifyUserAsync(arg.UserName, arg.Password, arg.Code).ConfigureAwait(false);
            return new RVerifyUser
            {
                RequestID = arg.RequestID,
                Authorized = this.Authorized,
                Result = result.ToString()
            };
        }

        public Task SubscribeRightsModifiedEventAsync(SubscribeRightsModifiedEvent arg)
        {
            // Removing the handler before adding it means repeated subscribe requests still leave
            // one handler attached, so each change is forwarded once.
            this.raldeRenClient.UserManager.RightsModified -= HandleRightsModified;
            this.raldeRenClient.UserManager.RightsModified += HandleRightsModified;
            return Task.CompletedTask;
        }

        private void HandleRightsModified(object sender, RemRightsModifiedEventArgs e)
        {
            // The rights list is null when the event carries none, and null entries in it stay
            // null after conversion.
            this.commandHandler.SendCommand(new RightsModified()
            {
                Cause = e.Cause.ToString(),
                Rights = e?.Rights?.Select(r => r?.ToCustomModel())?.ToList()
            });
        }

        public Task SubscribeUserGroupsModifiedEventAsync(SubscribeUserGroupsModifiedEvent arg)
        {
            // Uses the same detach-then-attach step as the rights subscription to keep a single
            // handler.
            this.raldeRenClient.UserManager.GroupsModified -= HandleGroupsModified;
            this.raldeRenClient.UserManager.GroupsModified += HandleGroupsModified;
            return Task.CompletedTask;
        }

        /// <summary>
        /// The method is async void to fit the event signature. Any exception raised while fetching
        /// texts or sending is caught here and not rethrown, so nothing escapes to the event
        /// raiser.
        /// </summary>
        private async void HandleGroupsModified(object sender, RemGroupsModifiedEventArgs e)
        {
            try
            {
                // Text lookups run concurrently and come back in group order, so groupTexts[idx]
                // below matches group idx.
                var groupTexts = await Task.WhenAll(e?.Groups?.Select(grp => raldeRenClient.LanguageManager.GetTextAsync(grp?.TextID))).ConfigureAwait(false);

                this.commandHandler.SendCommand(new UserGroupsModified()
                {
                    Cause = e.Cause.ToString(),
                    Groups = e?.Groups?.Select((g, idx) => g.ToCustomModel(groupTexts[idx], null)).ToList() ?? Array.Empty<UserGroup>().ToList()
                });
            }
            catch
            {
            }
        }

        public Task SubscribeUsersModifiedEventAsync(SubscribeUsersModifiedEvent arg)
        {
            // Uses the same detach-then-attach step as the rights subscription to keep a single
            // handler.
            this.raldeRenClient.UserManager.UsersModified -= HandleUsersModified;
            this.raldeRenClient.UserManager.UsersModified += HandleUsersModified;
            return Task.CompletedTask;
        }
        private void HandleUsersModified(object sender, RemUsersModifiedEventArgs e)
        {
            // Users are converted with UtcDifference as elsewhere, and null entries stay null.
            this.commandHandler.SendCommand(new UsersModified()
            {
                Cause = e.Cause.ToString(),
                Users = e?.Users?.Select(u => u?.ToCustomModel(commandHandler.UtcDifference)).ToList()
            });
        }
        public Task UnsubscribeRightsModifiedEventAsync(UnsubscribeRightsModifiedEvent arg)
        {
            // After this call, rights changes are no longer forwarded until the next subscribe
            // request.
            this.raldeRenClient.UserManager.RightsModified -= HandleRightsModified;
            return Task.CompletedTask;
        }

        public Task UnsubscribeGroupsModifiedEventAsync(UnsubscribeGroupsModifiedEvent arg)
        {
            // After this call, group changes are no longer forwarded until the next subscribe
            // request.
            this.raldeRenClient.UserManager.GroupsModified -= HandleGroupsModified;
            return Task.CompletedTask;
        }

        public Task UnsubscribeUsersModifiedEventAsync(UnsubscribeUsersModifiedEvent arg)
        {
            // After this call, user changes are no longer forwarded until the next subscribe
            // request.
            this.raldeRenClient.UserManager.UsersModified -= HandleUsersModified;
            return Task.CompletedTask;
        }
    }
}
