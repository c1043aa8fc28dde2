/*
 * Runs the user management server. It keeps users, user groups and rights in System, answers
 * log-on, log-off and password requests, and lets clients add, change and remove these items.
 * OnCreateAsync builds the shared helpers and registers them with ObjectService. OnInitAsync then
 * initializes Windows access, fetches a storage handler and checks stored checksums, so create
 * must run before init. Credential requests go through CheckWindowsUserAccess, which may hand them
 * to Windows account access before the local user list and LogOnManager are used. Add, change and
 * remove operations record their edits through RuntimeObjects, persist them with SaveRuntimeData
 * and announce them through the three modified events.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;

using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals.License;
using RaldeRen.Runtime.UserManagerServer.WindowsUserAccess;

namespace RaldeRen.Runtime.UserManagerServer
{
    using System;
    using ProjectFileModel;
    using Internals;
    using ProjectFileModel.Internals;
    using Shared;
    using Diagnostics;
    using RuntimeManagement;
    using StorageServer;
    using Internals.License;

    using SystemLogging;

    using Guard = RaldeRen.Runtime.Shared.Guard;

    /// <summary>
    /// This class is a server object of the RaldeRen UserManager.
    /// </summary>
    public partial class UserManagerServer : RuntimeServerWithLogAsync<UserManagerSystem, UserManagerSystemTraceGroups, UserAdministrationLoggingEventManager>, IUserManagerServer
    {
        /// <summary>
        /// Created in OnCreateAsync and registered with ObjectService as the IMachineGroups object.
        /// </summary>
        private MachineUserGroupsMapping machineUserGroupsMapping;
        /// <summary>
        /// Created in OnCreateAsync with this server. It handles password history and policies,
        /// log-on registration, conversion to RemUserInfo and per-machine log-off. Most request
        /// methods dereference it without a null check, so they depend on OnCreateAsync having run.
        /// </summary>
        private LogOnManager logOnManager;
        /// <summary>
        /// Built from System in OnCreateAsync but only initialized in OnInitAsync.
        /// CheckWindowsUserAccess decides when a request is handed to it.
        /// </summary>
        private WindowsUserAccess.WindowsUserAccess windowsUserAccess;

        /// <summary>
        /// Set in OnInitAsync only when an IStorageHandlerManager is registered; otherwise it stays
        /// null. Every CalculateRuntimeCheckSumAsync call in this class receives it as it is.
        /// </summary>
        internal IUserManagerStorageHandler StorageHandler { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserManagerServer"/> class.
        /// </summary>
        public UserManagerServer()
            : base(RemRaldeRenServers.UserManagerServer, "RaldeRen 7 User Management Server", new Version(1, 0))
        {
        }

        /// <summary>
        /// Called when [create].
        /// </summary>
        /// <returns></returns>
        protected override Task<RemServerRuntimeStatus> OnCreateAsync()
        {
            this.machineUserGroupsMapping = new MachineUserGroupsMapping();
            // Registers this server and the machine group mapping under their interfaces, so other
            // components can look them up with ObjectService.GetObject, the same way OnInitAsync
            // finds the storage handler manager.
            ObjectService.RegisterObject<IUserManagerServer>(this);
            ObjectService.RegisterObject<IMachineGroups>(this.machineUserGroupsMapping);

            // Built here, before any request method can run, because those methods use
            // logOnManager directly.
            this.logOnManager = new LogOnManager(this);

            // The Windows access object is created from System but not initialized until
            // OnInitAsync. Its UserDomainAccessLicense is registered as the ILicenseValue right
            // away.
            this.windowsUserAccess = new WindowsUserAccess.WindowsUserAccess(this.System);
            ObjectService.RegisterObject<ILicenseValue>(this.windowsUserAccess.UserDomainAccessLicense);

            // Loaded is the status for a finished create step; OnInitAsync reports Started once
            // its checks are done.
            return Task.FromResult(RemServerRuntimeStatus.Loaded);
        }

        /// <summary>
        /// Called when [initialize].
        /// </summary>
        /// <returns></returns>
        protected override async Task<RemServerRuntimeStatus> OnInitAsync()
        {
            // Initialize runs here rather than in OnCreateAsync, so Windows account access is only
            // ready after the init step.
            this.windowsUserAccess.Initialize();

            // When no IStorageHandlerManager is registered, GetObject returns null, the storage
            // handler step is skipped and StorageHandler stays null for all later checksum
            // calculations.
            var storageHandlerManager = ObjectService.GetObject<IStorageHandlerManager>();
            if (storageHandlerManager != null)
            {
                var storageHandler = await storageHandlerManager.CreateStorageHandlerAsync<IUserManagerStorageHandler>(this, new UserManagerFileConfig(this.System)).ConfigureAwait(false);
                this.StorageHandler = storageHandler;
            }

            // Groups with a wrong checksum are collected here and removed only after the loop, so
            // System.UserGroups is not changed while its enumerator is still in use.
            var invalidGroups = new List<UserGroup>();
#pragma warning disable IDE0063
            using (var foo = this.System.UserGroups.GetEnumerator())
            {
                while (foo.MoveNext())
                {
                    var group = foo.Current;
#pragma warning restore IDE0063
                    // A group whose calculated checksum differs from its stored Checksum is traced
                    // and dropped as a whole; its users and rights are then not checked.
                    var checkGroup = group.CalculateCheckSum();
                    if (checkGroup != group.Checksum)
                    {
                        DebugTrace.WriteLine(DebugTraceLevel.Warning, RuntimeTraceGroupNames.UserManagerSystem, "Wrong UserGroup checksum", group.Name);
                        invalidGroups.Add(group);
                    }
                    else
                    {
                        // For each user of a valid group, the runtime checksum is calculated and
                        // waited for through Result. A null task or a null checksum counts as a
                        // match, so only a non-null value that differs from the user's stored
                        // Checksum selects the user.
                        foreach (var user in group.Users.Select(item => new { item, ch = item.CalculateRuntimeCheckSumAsync(this.StorageHandler)?.Result }).Where(a => a.ch != null && a.ch != a.item.Checksum).Select(a => a.item))
                        {
                            // A user with a wrong checksum stays in the group but is set to
                            // Deactivated in memory. No RuntimeObjects record or save follows for
                            // this change.
                            user.State = UserState.Deactivated;
                            DebugTrace.WriteLine(DebugTraceLevel.Warning, TraceSource.ModuleName, "Checksum of user '{0}' is invalid. User is deactivated.", user.Name);
                        }

                        // Rights named by the group that are missing from System.Rights are only
                        // traced; the group keeps those names.
                        foreach (var right in group.RightNames.Where(item => !this.System.Rights.Contains(item.Value)))
                        {
                            DebugTrace.WriteLine(DebugTraceLevel.Warning, RuntimeTraceGroupNames.UserManagerSystem, "User right {0} does not exist.", right.Value);
                        }
                    }
                }
            }

            // Removes the collected groups in memory only; nothing is recorded through
            // RuntimeObjects or saved here.
            foreach (var group in invalidGroups)
            {
                this.System.UserGroups.Remove(group);
            }

            return RemServerRuntimeStatus.Started;
        }

        /// <summary>
        /// Called when [exit].
        /// </summary>
        /// <returns></returns>
        protected override Task<RemServerRuntimeStatus> OnExitAsync()
        {
            return Task.FromResult(RemServerRuntimeStatus.OnExit);
        }

        /// <summary>
        /// Creates the user info using the OS user name received from the client.
        /// This name will be completed by the configured domain
        /// and if a full user name is configured for this account, then this name is used instead.
        /// </summary>
        /// <param name="clientInformation"> Information about client machine</param>
        /// <returns></returns>
        public ExecutingUserInfo CreateExecutingUserInfo(RemClientInformation clientInformation)
        {
            // When StoreFullUserName is set, the OS user name sent by the client is replaced by a
            // full name if one can be found. If none is found, CurrentUser stays as it was sent.
            if (this.System.Config.StoreFullUserName)
            {
                var fullName = this.GetFullUserName(clientInformation.CurrentUser);
                if (!string.IsNullOrEmpty(fullName))
                {
                    // The passed clientInformation object is changed in place, so the caller also
                    // sees the full name in CurrentUser afterwards.
                    clientInformation.CurrentUser = fullName;
                }
            }

            return ExecutingUserInfo.Create(clientInformation);
        }

        private string GetFullUserName(string userName)
        {
            // An empty or null name returns null without any Windows or local lookup.
            if (string.IsNullOrEmpty(userName))
            {
                return null;
            }

            var user = this.System.GetUserOrDefault(userName);
            WindowsUserInfo winUser = null;
            // The Windows lookup is used only when CheckWindowsUserAccess allows it and
            // GetUserInfo returns true, and winUser is filled through the lambda's out parameter.
            // Otherwise the local user's FullName is returned, or null when no local user has that
            // name.
            if (this.CheckWindowsUserAccess(manager => manager.GetUserInfo(userName, out winUser), user))
            {
                return winUser.FullUserName;
            }

            return user?.FullName;
        }

        /// <summary>
        /// Gets information about the given user.
        /// </summary>
        /// <param name="userName"> Name of the user </param>
        /// <returns></returns>
        public Task<RemUserInfo> GetUserAsync(string userName)
        {
            // An empty or null name gives a null result without touching Windows access or the
            // local list.
            if (string.IsNullOrEmpty(userName))
            {
                return Task.FromResult((RemUserInfo)null);
            }

            var user = this.System.GetUserOrDefault(userName);

            WindowsUserInfo winUser = null;
            // On the Windows path the result is built entirely from the Windows account and Name
            // echoes the requested name. With CheckDomainFirst set, this holds even when a local
            // user of that name exists.
            if (this.CheckWindowsUserAccess(manager => manager.GetUserInfo(userName, out winUser), user))
            {
                return Task.FromResult(new RemUserInfo
                {
                    Name = userName,
                    FullName = winUser.FullUserName,
                    Comment = winUser.Comment,
                    DeactivationTime = winUser.DeactivationTime,
                    RemainingLogOns = winUser.RemainingLogOns,
                    RenewPassword = winUser.RenewPassword,
                    State = winUser.ToRemState(),
                });
            }

            // Neither a Windows account nor a local user was found, so the result is null.
            if (user == null)
            {
                return Task.FromResult((RemUserInfo)null);
            }

            // A local user is converted to RemUserInfo by LogOnManager.
            return this.logOnManager.GetUserInfoAsync(user);
        }

        /// <summary>
        /// Gets all users.
        /// </summary>
        /// <returns></returns>
        public Task<RemUserInfo[]> GetUsersAsync()
        {
            // Runs before System.UserGroups is read, so a missing System is reported through Guard
            // before any member access.
            this.CheckUserManagerConfiguration();

            // Users are gathered by walking each group's Users in group order; the sequence is
            // handed to LogOnManager without being materialized first.
            var users = this.System.UserGroups.SelectMany(grp => grp.Users);

            return this.logOnManager.GetUserInfosAsync(users);
        }

        /// <summary>
        /// Verifies a password change of a user.
        /// </summary>
        /// <param name="userName"> Name of the user </param>
        /// <param name="oldPassword"> Old password </param>
        /// <param name="newPassword"> New password </param>
        /// <returns></returns>
        public async Task<RemVerifyPasswordResult> VerifyPasswordAsync(string userName, string oldPassword, string newPassword)
        {
            // The internal result also carries the matched user. It is dropped here because the
            // remote result holds only the outcome and the compliance details.
            var result = await this.InternalVerifyPasswordAsync(userName, oldPassword, newPassword).ConfigureAwait(false);

            return new RemVerifyPasswordResult
            {
                Result = result.Result,
                PasswordCompliance = result.Compliance
            };
        }

        /// <summary>
        /// Changes the password of a user.
        /// </summary>
        /// <param name="executingUserName"> Name of Windows user who execute the change of password</param>
        /// <param name="executingClientMachine"> Name of machine where the application are running who execute the change of password</param>
        /// <param name="userName"> User name to change the password</param>
        /// <param name="oldPassword"> Old password </param>
        /// <param name="newPassword"> New password </param>
        /// <returns></returns>
        public async Task<RemChangePasswordResult> ChangePasswordAsync(string executingUserName, string executingClientMachine, string userName, string oldPassword, string newPassword)
        {
            // Verification runs every policy check first; the new password is written only when it
            // returned Succeeded and a local user exists.
            var result = await this.InternalVerifyPasswordAsync(userName, oldPassword, newPassword).ConfigureAwait(false);
            // The state-change log entry is kept as a delegate so it is written only after the
            // save succeeds, and after the password-changed entry.
            Action logStateChanged = null;

            // A user changed by Windows alone (no local account) has nothing to store here.
            if (result.Result == RemVerifyPasswordSuccess.Succeeded && result.User != null)
            {
                // Kept so the user's state can be set back if saving fails.
                var previousState = result.User.State;

                var pwdCrypted = newPassword.CryptString();
                // The crypted password is recorded in RuntimeObjects and assigned only when the
                // new value is non-empty and differs from the stored one; an unchanged password is
                // not recorded again.
                if (this.CompareAndStoreParameter(result.User, result.User.CryptedPassword, pwdCrypted, nameof(result.User.CryptedPassword)))
                {
                    result.User.CryptedPassword = pwdCrypted;
                }

                // A successful change ends the MustChangePassword state. For example, a user in
                // MustChangePassword who sets a valid new password ends Activated, and
                // StateChanged is logged after the save.
                if (result.User.State == UserState.MustChangePassword)
                {
                    result.User.State = UserState.Activated;
                    RuntimeObjects.Change(result.User, nameof(result.User.State), UserState.Activated);
                    logStateChanged = () => Log.UserChanged.StateChanged(executingClientMachine, executingUserName, result.User.Name, result.User.FullName, UserState.MustChangePassword, result.User.State);
                }

                // The checksum is calculated after the password and state are set, so it covers
                // the new values; it is recorded only when it differs.
                var checkSum = await result.User.CalculateRuntimeCheckSumAsync(this.StorageHandler).ConfigureAwait(false);
                if (this.CompareAndStoreParameter(result.User, result.User.Checksum, checkSum, nameof(result.User.Checksum)))
                {
                    result.User.Checksum = checkSum;
                }

                // If saving fails, the in-memory password is crypted again from the old plain
                // value the caller sent, the previous state is restored, and no log entries are
                // written.
                if (!this.SaveRuntimeData())
                {
                    result.User.CryptedPassword = oldPassword.CryptString();
                    result.User.State = previousState;
                    return new RemChangePasswordResult { Result = RemChangePasswordSuccess.UnableToSavePassword };
                }

                // Both log entries are written only after a successful save, the password entry
                // first.
                Log.UserChanged.PasswordChanged(executingClientMachine, executingUserName, result.User.Name, result.User.FullName);
                logStateChanged?.Invoke();
            }

            // Compliance is set only when the local path reaches the policy checks. On the Windows
            // path, for an unknown user, for a wrong old password or for a password-history
            // failure it stays null.
            return new RemChangePasswordResult()
            {
                Result = result.Result.ToChangePasswordResult(),
                PasswordCompliance = result.Compliance,
            };
        }

        /// <summary>
        /// Internal carrier that hands the matched local user from InternalVerifyPasswordAsync to
        /// ChangePasswordAsync, so the user is not looked up a second time.
        /// </summary>
        class VerifyPasswordResult
        {
            /// <summary>
            /// Null when no local user with the requested name exists.
            /// </summary>
            public User User { get; set; }

            public RemPasswordCompliance Compliance { get; set; }

            public RemVerifyPasswordSuccess Result { get; set; }
        }

        /// <summary>
        /// Runs the checks in a fixed order and returns at the first one that decides: Windows
        /// access, unknown user, old password, password history, then the name and password
        /// policies together with the minimum-difference rule.
        /// </summary>
        private async Task<VerifyPasswordResult> InternalVerifyPasswordAsync(string userName, string oldPassword, string newPassword)
        {
            this.CheckUserManagerConfiguration();

            var result = RemVerifyPasswordSuccess.MethodCallFailed;
            var user = this.System.GetUserOrDefault(userName);
            // The Windows path is taken when CheckDomainFirst is set or no local user exists. The
            // request then goes to manager.ChangePassword with the new password before the old
            // one, and its outcome is returned with the local user, which may be null. If
            // ChangePassword returns false, the local checks below continue.
            if
            (
                CheckWindowsUserAccess
                (
                    manager => manager.ChangePassword(
                        userName,
                        newPassword,
                        oldPassword,
                        out result),
                    user
                ))
            {
                return new VerifyPasswordResult
                {
                    User = user,
                    Result = result
                };
            }

            // The name is unknown locally and Windows did not decide, so the result is UnknownUser
            // without a user.
            if (user == null)
            {
                return new VerifyPasswordResult
                {
                    Result = RemVerifyPasswordSuccess.UnknownUser
                };
            }

            // The old password is checked by crypting the sent value and comparing it with the
            // stored crypted password.
            if (user.CryptedPassword != oldPassword.CryptString())
            {
                return new VerifyPasswordResult
                {
                    User = user,
                    Result = RemVerifyPasswordSuccess.OldPasswordInvalid
                };
            }

            var cryptedNewPassword = newPassword.CryptString();
            // The history check receives the crypted new password. A false result ends with
            // ViolatedPolicies and no compliance details.
            var ok = await this.logOnManager.CheckPasswordHistoryAsync(user, cryptedNewPassword).ConfigureAwait(false);
            if (!ok)
            {
                return new VerifyPasswordResult
                {
                    User = user,
                    Result = RemVerifyPasswordSuccess.ViolatedPolicies
                };
            }

            // LogOnManager fills a compliance object from the configured policies for this
            // password and name; the minimum-difference flag below is added to that same object.
            var compliance = this.logOnManager.CheckPasswordPolicies(newPassword, userName);

            // Check min number of different chars
            if (this.System.PasswordPolicies.MinimumDiffCharsToPriorPW > 0 && oldPassword != null && newPassword != null)
            {
                // Counts the positions where the two passwords differ, up to the shorter length,
                // and adds the length difference. For example "abcd" to "abxde" gives 1 differing
                // position plus 1 for the length, so 2. The count is by position, so "abcd" to
                // "xabcd" gives 4 plus 1, so 5.
                var diffChars = oldPassword.Zip(newPassword, (x, y) => x == y).Count(z => z != true) + Math.Abs(oldPassword.Length - newPassword.Length);
                // The flag is set to true when there are fewer differences than the policy
                // minimum; with a minimum of 3, the value 2 from "abcd" to "abxde" sets it.
                compliance.MinimumDiffCharsToPriorPW = diffChars < this.System.PasswordPolicies.MinimumDiffCharsToPriorPW;
            }

            // The outcome is decided only by compliance.IsValid, which runs after the
            // minimum-difference flag has been written into compliance.
            return new VerifyPasswordResult
            {
                User = user,
                Compliance = compliance,
                Result = compliance.IsValid()
                    ? RemVerifyPasswordSuccess.Succeeded
                    : RemVerifyPasswordSuccess.ViolatedPolicies
            };
        }

        /// <summary>
        /// Checks the password and state of the user. Performs the custom log on function.
        /// </summary>
        /// <param name="userName"> Name of the user </param>
        /// <param name="clientMachine"> Name of client machine where the user login is performed</param>
        /// <param name="password">Password of the user. </param>
        /// <param name="code"> MachineCode of the user </param>
        /// <returns></returns>
        public async Task<RemLogOnVerifySuccess> LogOnAsync(string userName, string clientMachine, string password, string code)
        {
            // Runs before verification reads System, so a missing System is reported through Guard
            // first.
            this.CheckUserManagerConfiguration();

            var (verifySuccess, user) = await this.InternalVerifyUserAsync(userName, clientMachine, password, code).ConfigureAwait(false);

            // Only Succeeded and RenewPassword go on to the log-on steps; every other verification
            // outcome is returned as it is.
            if (verifySuccess != RemLogOnVerifySuccess.Succeeded && verifySuccess != RemLogOnVerifySuccess.RenewPassword)
            {
                return verifySuccess;
            }

            // For a user verified by Windows alone, the requested name is logged, and the full
            // name and rights are null.
            Log.UserLoggedOn(null, null, user?.Name ?? userName, user?.FullName, clientMachine, user?.GetRightNames());
            if (user == null)
            {
                // No local account (a user verified by Windows alone): nothing to deactivate or register.
                return verifySuccess;
            }

            // The deactivation time is fixed before the log-on is registered, so the registration
            // already sees it.
            await this.EnsureUserDeactivationTimeAsync(user).ConfigureAwait(false);

            // The result of RegisterLogOnAsync replaces the verification outcome.
            return await this.logOnManager.RegisterLogOnAsync(user, clientMachine, verifySuccess).ConfigureAwait(false);
        }

        /// <summary>
        /// Log On with code.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="clientMachine"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public async Task<RemLogOnResult> LogOnWithCodeAsync(string code, string clientMachine, string password)
        {
            this.CheckUserManagerConfiguration();

            // Passing string.Empty instead of null makes InternalVerifyUserAsync look the user up
            // by code and skip the Windows path. It also means a null code does not hit the
            // both-null shortcut; it searches for a user whose Code is null.
            var (verifySuccess, user) = await this.InternalVerifyUserAsync(userName: string.Empty, clientMachine, password, code).ConfigureAwait(false);
            // UserName is null when no user matched the code.
            var result = new RemLogOnResult
            {
                // individual result from verify-user
                Result = verifySuccess,
                UserName = user?.Name
            };

            // Only Succeeded goes on; unlike LogOnAsync, a RenewPassword outcome is returned
            // without logging the user on or registering the log-on.
            if (result.Result == RemLogOnVerifySuccess.Succeeded)
            {
                Log.UserLoggedOn(null, null, result.UserName, user?.FullName, clientMachine, user?.GetRightNames());
                await this.EnsureUserDeactivationTimeAsync(user).ConfigureAwait(false);

                // overwrite result with individual result from do-log-on
                result.Result = await this.logOnManager.RegisterLogOnAsync(user, clientMachine, RemLogOnVerifySuccess.Succeeded).ConfigureAwait(false);
            }

            return result;
        }

        /// <summary>
        /// Ensures that a startup configured deactivation time is active as soon as the user logs on.
        /// </summary>
        /// <param name="user"> User item the authenticate user </param>
        /// <returns> Task finishing  the asynchronous operation</returns>
        private async Task EnsureUserDeactivationTimeAsync(User user)
        {
            // This applies only to TimeSpan mode with no date set yet, so the first log-on turns
            // the span into a fixed date. Example: ActiveTimeSpan of 8 hours and a log-on at 09:00
            // give a DeactivationTime of 17:00. Because DeactivationTime has a value,
            // ChangeUserAsync also switches DeactivationMode to DateTime, so later log-ons do not
            // restart the span. The executing user and machine are logged as null.
            if (user.DeactivationMode == UserDeactivationMode.TimeSpan && user.DeactivationDate == DateTime.MinValue)
            {
                await this.ChangeUserAsync(
                    executingUserName: null,
                    executingClientMachine: null,
                    userToChange: new RemUserDefinition { Name = user.Name, DeactivationTime = FastDateTime.Now + user.ActiveTimeSpan }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Check if user is valid. This function is called from MES-Runtime.
        /// </summary>
        /// <param name="userName">If username is null, the code is used. This feature is used for the RFID reader.</param>
        /// <param name="clientMachine">Client machine name.</param>
        /// <param name="password">Password of the user.</param>
        /// <param name="code">MachineCode of the user.</param>
        /// <returns></returns>
        public async Task<RemLogOnVerifySuccess> VerifyUserAsync(string userName, string clientMachine, string password, string code)
        {
            // Runs before verification reads System.
            this.CheckUserManagerConfiguration();
            var result = await this.InternalVerifyUserAsync(userName, clientMachine, password, code).ConfigureAwait(false);
            // Only the outcome is returned; the matched user is used by the log-on methods alone.
            return result.Item1;
        }

        /// <summary>
        /// Returns the verification outcome together with the matched local user. The user is null
        /// when nothing matched or the user was verified by Windows alone.
        /// </summary>
        private async Task<Tuple<RemLogOnVerifySuccess, User>> InternalVerifyUserAsync(string userName, string clientMachine, string password, string code)
        {
            User user = null;
            // With both name and code null, no check runs: the result is Succeeded with no user.
            // LogOnAsync then logs a log-on with a null name and returns without registering it.
            if (userName == null && code == null)
            {
                return Tuple.Create(RemLogOnVerifySuccess.Succeeded, user);
            }

            var result = RemLogOnVerifySuccess.MethodCallFailed;
            // An empty or null name selects the user by code. This lookup never goes through
            // Windows access.
            if (string.IsNullOrEmpty(userName))
            {
                user = this.System.SingleUserOrDefault(item => item.Code == code);
            }
            else
            {
                user = this.System.GetUserOrDefault(userName);
                // Whatever the Windows path decides is returned with the local user, if there is
                // one; the checksum is not updated on this path.
                if (this.CheckWindowsUserAccess(manager => manager.VerifyUser(userName, password, out result), user))
                {
                    return Tuple.Create(result, user);
                }
            }

            // LogOnManager verifies the password, code and state for the local user; it also
            // receives a null user when no match was found.
            result = await this.logOnManager.VerifyUserAsync(user, password, code).ConfigureAwait(false);
            if (result == RemLogOnVerifySuccess.Succeeded || result == RemLogOnVerifySuccess.RenewPassword)
            {
                // After a successful verification the runtime checksum is calculated again and
                // recorded only when it differs from the stored one.
                var checkSum = await user.CalculateRuntimeCheckSumAsync(this.StorageHandler).ConfigureAwait(false);
                if (this.CompareAndStoreParameter(user, user.Checksum, checkSum, nameof(user.Checksum)))
                {
                    user.Checksum = checkSum;
                }
            }

            return Tuple.Create(result, user);
        }

        /// <summary>
        /// Call this function, if the user is logged off. This function is called from MES-Runtime.
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="clientMachineName"></param>
        /// <param name="automaticLoggedOff"></param>
        /// <returns></returns>
        public Task LogOffAsync(string userName, string clientMachineName, bool automaticLoggedOff)
        {
            this.CheckUserManagerConfiguration();

            // The userName argument is replaced by the name that LogOnManager has for
            // clientMachineName. It is looked up before logOnManager.LogOff handles the machine,
            // and the Windows session of that name is logged off.
            if (this.windowsUserAccess != null)
            {
                userName = this.logOnManager.GetUserNameOfClientMachine(clientMachineName);
                if (!string.IsNullOrEmpty(userName))
                {
                    this.windowsUserAccess.LogOff(userName);
                }
            }

            this.logOnManager.LogOff(clientMachineName, automaticLoggedOff);
            // The client machine name is passed both as the executing machine and as the machine
            // that was logged off.
            Log.UserLoggedOff(clientMachineName, userName, clientMachineName, automaticLoggedOff);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Gets if server running in authorization mode.
        /// </summary>
        public RemAuthorizationSystemTypes AuthorizationMode => this.System.Config.AuthorizationMode.ToRemAuthorizationSystemTypes();

        /// <summary>
        /// Get the user group with the given name.
        /// </summary>
        public Task<RemUserGroup> GetUserGroupAsync(string groupName)
        {
            // A null name returns null before the configuration check runs.
            if (groupName == null)
            {
                return Task.FromResult((RemUserGroup)null);
            }

            this.CheckUserManagerConfiguration();

            if (this.System.UserGroups.Contains(groupName))
            {
                var group = this.System.UserGroups[groupName];

                if (group != null)
                {
                    // The group's position in System.UserGroups is passed as a uint to
                    // ToRemUserGroup, so remote groups carry their list index; AddUserGroupsAsync
                    // and UserGroupsRightsSynchronization pass the index the same way.
                    var index = this.System.UserGroups.IndexOf(group);
                    return Task.FromResult((this.System.UserGroups[groupName]).ToRemUserGroup((uint)index));
                }
            }

            return Task.FromResult<RemUserGroup>(null);
        }

        /// <summary>
        /// Get all user groups.
        /// </summary>
        public Task<RemUserGroup[]> GetUserGroupsAsync()
        {
            this.CheckUserManagerConfiguration();

            // GetRemoteUserGroups does the conversion; ToArray materializes it before the task
            // completes.
            return Task.FromResult(this.System.GetRemoteUserGroups().ToArray());
        }

        /// <summary>
        /// Get all Rights.
        /// </summary>
        public Task<RemRight[]> GetUserRightsAsync()
        {
            this.CheckUserManagerConfiguration();

            return Task.FromResult(this.System.Rights.Select(item => item.ToRemRight()).ToArray());
        }

        /// <summary>
        /// Get a right with the given name.
        /// </summary>
        public Task<RemRight> GetUserRightAsync(string rightName)
        {
            if (rightName == null)
            {
                return Task.FromResult((RemRight)null);
            }

            this.CheckUserManagerConfiguration();

            // An unknown right name gives null through the null-conditional conversion.
            var right = this.System.Rights.GetValueOrDefault(rightName);
            return Task.FromResult(right?.ToRemRight());
        }

        /// <summary>
        /// Add a new user.
        /// </summary>
        public async Task<RemAddUserResult> AddUserAsync(string executingUserName, string executingClientMachine, RemUserDefinition userToAdd)
        {
            // A null definition returns null rather than a result object, before the configuration
            // check.
            if (userToAdd == null)
            {
                return null;
            }

            this.CheckUserManagerConfiguration();

            var result = new RemAddUserResult();

            // Looks for a conflict first by name, then for any user with the same FullName or the
            // same non-empty Code, so an empty code never counts as a conflict. Example: an
            // existing user with FullName "Anna B" blocks a new user "ann" with that full name,
            // and the result is FullUserExists.
            var user = this.System.GetUserOrDefault(userToAdd.Name)
                     ?? this.System.SingleUserOrDefault(item => item.FullName == userToAdd.FullName || !string.IsNullOrEmpty(item.Code) && item.Code == userToAdd.Code);
            if (user != null)
            {
                // For backward compatibility: order of checking is different than that of the SI2 UserAdmin service
                if (this.System.CompareUserNames(user.Name, userToAdd.Name) == 0)
                {
                    result.Result = RemAddUserSuccess.UserExists;
                }
                else if (user.FullName == userToAdd.FullName)
                {
                    result.Result = RemAddUserSuccess.FullUserExists;
                }
                else
                {
                    result.Result = RemAddUserSuccess.MachineCodeExists;
                }
                return result;
            }

            // The group must exist before any policy is checked.
            if (this.System.UserGroups.GetValueOrDefault(userToAdd.Group) == null)
            {
                result.Result = RemAddUserSuccess.UnknownGroup;
                return result;
            }

            // The user name policy is checked before the password policy; the first failure
            // returns with its compliance details filled in.
            result.UserCompliance = this.logOnManager.CheckUserNamePolicies(userToAdd.Name);
            if (!result.UserCompliance.IsValid())
            {
                result.Result = RemAddUserSuccess.ViolatedUserPolicies;
                return result;
            }

            result.PasswordCompliance = this.logOnManager.CheckPasswordPolicies(userToAdd.Password, userToAdd?.Name);
            if (!result.PasswordCompliance.IsValid())
            {
                result.Result = RemAddUserSuccess.ViolatedPasswordPolicies;
                return result;
            }

            // The helper turns the single DeactivationTime into a mode, a date and a span; see
            // UserDeactivationModeHelper for the cases.
            var helper = new UserDeactivationModeHelper(userToAdd.DeactivationTime);

            user = new User()
            {
                Name = userToAdd.Name,
                FullName = userToAdd.FullName,
                Comment = userToAdd.Comment,
                DeactivationMode = helper.Mode,
                DeactivationDate = helper.DateTime,
                ActiveTimeSpan = helper.TimeSpan,
                State = userToAdd.State.ToUserState(),
                Code = userToAdd.Code,
                CryptedPassword = userToAdd.Password.CryptString(),
                GroupName = userToAdd.Group
            };
            // The user is added to System.Users before its checksum is calculated and before
            // RuntimeObjects.Add, so the checksum is taken from the fully built user.
            this.System.Users.Add(user);

            // The log entry is written before the save, so it exists even when the result is
            // UnableToSaveUser.
            Log.UserAdded(executingClientMachine, executingUserName, user.Name, user.FullName, user.GroupName, user.DeactivationDate, user.State);

            user.Checksum = await user.CalculateRuntimeCheckSumAsync(this.StorageHandler).ConfigureAwait(false);
            RuntimeObjects.Add(user);

            // Listeners get the Added event before SaveRuntimeData runs.
            await this.FireUserAddedAsync(user).ConfigureAwait(false);

            // Once all checks have passed, the outcome depends only on whether saving succeeds.
            result.Result = this.SaveRuntimeData()
                ? RemAddUserSuccess.Succeeded
                : RemAddUserSuccess.UnableToSaveUser;
            return result;
        }

        /// <summary>
        /// Remove users.
        /// </summary>
        public Task<NamedResult<RemRemoveUserSuccess>[]> RemoveUsersAsync(string executingUserName, string executingClientMachine, string[] userNames)
        {
            // A null or empty list returns an empty array before the configuration check.
            if (userNames.IsNullOrEmpty())
            {
                return Task.FromResult(new NamedResult<RemRemoveUserSuccess>[] { });
            }

            this.CheckUserManagerConfiguration();

            // The first pass only decides each name's result; removal happens afterwards for the
            // users that passed.
            var deletedUsers = new List<User>(userNames.Count());
            var results = new List<NamedResult<RemRemoveUserSuccess>>();

            foreach (var userName in userNames)
            {
                var result = new NamedResult<RemRemoveUserSuccess>() { Name = userName };

                var userToRemove = this.System.GetUserOrDefault(userName);
                // Each name gets exactly one result: UnknownUser, DeletePermitted when the user's
                // PermitDelete is false, or Succeeded.
                if (userToRemove == null)
                {
                    result.Result = RemRemoveUserSuccess.UnknownUser;
                }
                else if (!userToRemove.PermitDelete)
                {
                    result.Result = RemRemoveUserSuccess.DeletePermitted;
                }
                else
                {
                    result.Result = RemRemoveUserSuccess.Succeeded;
                    deletedUsers.Add(userToRemove);
                }

                results.Add(result);
            }

            // Each user is removed from RuntimeObjects before its named entry is removed from
            // System.Users, and the deletion is logged per user.
            foreach (var user in deletedUsers)
            {
                RuntimeObjects.Remove(user);
                this.System.Users.RemoveNamedElement(user.Name);
                Log.UserDeleted(executingClientMachine, executingUserName, user.Name, user.FullName);
            }

            // The Removed event fires only after a successful save, with the names of the deleted
            // users.
            if (this.SaveRuntimeData())
            {
                this.FireUsersRemoved(deletedUsers.Select(u => u.Name));
            }
            else
            {
                // When saving fails, every result becomes UnableToSaveUser, including ones that
                // were UnknownUser, while the removed users stay out of System.Users.
                results.ForEach(result => result.Result = RemRemoveUserSuccess.UnableToSaveUser);
            }

            return Task.FromResult(results.ToArray());
        }

        /// <summary>
        /// Change the given user.
        /// </summary>
        public async Task<RemChangeUserResult> ChangeUserAsync(string executingUserName, string executingClientMachine, RemUserDefinition userToChange)
        {
            this.CheckUserManagerConfiguration();

            // An unknown name ends here before any conflict or policy check.
            var user = this.System.GetUserOrDefault(userToChange?.Name);
            if (user == null)
            {
                return new RemChangeUserResult { Result = RemChangeUserSuccess.UnknownUser };
            }

            // Another user with the same FullName, or with the same non-empty Code, blocks the
            // change; a match on the user itself is allowed.
            var existedUser = this.System.SingleUserOrDefault(item => item.FullName == userToChange.FullName || !string.IsNullOrEmpty(item.Code) && item.Code == userToChange.Code);
            if (existedUser != null && existedUser != user)
            {
                // A FullName conflict is reported before a code conflict.
                if (existedUser.FullName == userToChange.FullName)
                {
                    return new RemChangeUserResult { Result = RemChangeUserSuccess.FullUserExists };
                }

                return new RemChangeUserResult { Result = RemChangeUserSuccess.MachineCodeExists };
            }

            // The requested password is crypted once and used for the history check and the
            // comparison below.
            var userToChangeCryptedPassword = userToChange.Password.CryptString();

            var result = new RemChangeUserResult();

            // History and policies are checked only when a non-empty password differs from the
            // stored one, so sending the current password again skips them.
            if (!string.IsNullOrEmpty(userToChange.Password) && user.CryptedPassword != userToChangeCryptedPassword)
            {
                var ok = await this.logOnManager.CheckPasswordHistoryAsync(user, userToChangeCryptedPassword).ConfigureAwait(false);
                if (!ok)
                {
                    result.Result = RemChangeUserSuccess.ViolatedPolicies;
                    return result;
                }

                result.PasswordCompliance = this.logOnManager.CheckPasswordPolicies(userToChange.Password, userToChange?.Name);
                if (!result.PasswordCompliance.IsValid())
                {
                    result.Result = RemChangeUserSuccess.ViolatedPolicies;
                    return result;
                }
            }

            // The clone keeps the old values for the deferred log messages, because the user is
            // changed in place below.
            var oldUser = user.CreateClone() as User;

            // Log actions are collected and run only after a successful save.
            var loglist = new List<Action>();

            // For string fields a null or empty value in the request means "keep", so FullName,
            // Code, Comment and the group name cannot be cleared through this call.
            if (this.CompareAndStoreParameter(user, user.FullName, userToChange.FullName, nameof(user.FullName)))
            {
                user.FullName = userToChange.FullName;
                loglist.Add(() => Log.UserChanged.FullNameChanged(executingClientMachine, executingUserName, user.Name, oldUser.FullName, user.FullName));
            }

            if (this.CompareAndStoreParameter(user, user.Code, userToChange.Code, nameof(user.Code)))
            {
                user.Code = userToChange.Code;
                loglist.Add(() => Log.UserChanged.MachineCodeChanged(executingClientMachine, executingUserName, user.Name, user.FullName));
            }

            if (this.CompareAndStoreParameter(user, user.Comment, userToChange.Comment, nameof(user.Comment)))
            {
                user.Comment = userToChange.Comment;
                loglist.Add(() => Log.UserChanged.CommentChanged(executingClientMachine, executingUserName, user.Name, oldUser.Comment, user.Comment));
            }

            if (this.CompareAndStoreParameter(user, user.GroupName, userToChange.Group, nameof(user.GroupName)))
            {
                user.GroupName = userToChange.Group;
                loglist.Add(() => Log.UserChanged.GroupChanged(executingClientMachine, executingUserName, user.Name, user.FullName, oldUser.GroupName, user.GroupName));
            }

            // DeactivationTime wins over ActiveTimeSpan. With neither given, the mode stays None,
            // and because the mode overload of CompareAndStoreParameter has no "keep" value,
            // DeactivationMode is reset to None while the stored date and span are kept.
            var deactivationMode = UserDeactivationMode.None;
            if (userToChange.DeactivationTime.HasValue)
            {
                deactivationMode = UserDeactivationMode.DateTime;
                // A DeactivationTime of DateTime.MinValue is not recorded, so the date stays, but
                // the mode is still set to DateTime.
                if (this.CompareAndStoreParameter(user, user.DeactivationDate, userToChange.DeactivationTime.Value, nameof(user.DeactivationDate)))
                {
                    user.DeactivationDate = userToChange.DeactivationTime.Value;
                    loglist.Add(() => Log.UserChanged.DeactivationTimeChanged(executingClientMachine, executingUserName, user.Name, user.FullName, oldUser.DeactivationDate, user.DeactivationDate));
                }
            }
            else if (userToChange.ActiveTimeSpan.HasValue)
            {
                deactivationMode = UserDeactivationMode.TimeSpan;
                // A span of TimeSpan.Zero is not recorded, so the span stays, but the mode is
                // still set to TimeSpan.
                if (this.CompareAndStoreParameter(user, user.ActiveTimeSpan, userToChange.ActiveTimeSpan.Value, nameof(user.ActiveTimeSpan)))
                {
                    user.ActiveTimeSpan = userToChange.ActiveTimeSpan.Value;
                    loglist.Add(() => Log.UserChanged.ActiveTimeSpanChanged(executingClientMachine, executingUserName, user.Name, user.FullName, oldUser.ActiveTimeSpan, user.ActiveTimeSpan));
                }
            }

            if (this.CompareAndStoreParameter(user, user.DeactivationMode, deactivationMode, nameof(user.DeactivationMode)))
            {
                user.DeactivationMode = deactivationMode;
                loglist.Add(() => Log.UserChanged.DeactivationModeChanged(executingClientMachine, executingUserName, user.Name, user.FullName, oldUser.DeactivationMode, user.DeactivationMode));
            }

            // A new password also ends MustChangePassword by setting the user to Activated.
            if (!string.IsNullOrEmpty(userToChange.Password) && this.CompareAndStoreParameter(user, user.CryptedPassword, userToChangeCryptedPassword, nameof(user.CryptedPassword)))
            {
                user.CryptedPassword = userToChangeCryptedPassword;
                loglist.Add(() => Log.UserChanged.PasswordChanged(executingClientMachine, executingUserName, user.Name, user.FullName));
                if (user.State == UserState.MustChangePassword)
                {
                    user.State = UserState.Activated;
                }
            }

            // A requested state is applied after the password step, so it can override that
            // Activated. AccountLocked is ignored, so this call cannot lock an account.
            if (userToChange.State.HasValue)
            {
                if (userToChange.State.Value != RemUserStates.AccountLocked)
                {
                    user.State = userToChange.State.ToUserState();
                }
            }

            // The state is not passed through CompareAndStoreParameter, so its change is recorded
            // here by comparing against the clone; this covers both the password step and an
            // explicit state.
            if (oldUser.State != user.State)
            {
                RuntimeObjects.Change(user, nameof(user.State), user.State);
                loglist.Add(() => Log.UserChanged.StateChanged(executingClientMachine, executingUserName, user.Name, user.FullName, oldUser.State, user.State));
            }

            // The checksum is calculated after all fields are set and recorded only when it
            // differs.
            var checkSum = await user.CalculateRuntimeCheckSumAsync(this.StorageHandler).ConfigureAwait(false);
            if (this.CompareAndStoreParameter(user, user.Checksum, checkSum, nameof(user.Checksum)))
            {
                user.Checksum = checkSum;
            }

            // Listeners get the Changed event before SaveRuntimeData runs.
            await this.FireUserChangedAsync(user).ConfigureAwait(false);

            // When saving fails, the in-memory changes stay and none of the collected log entries
            // are written.
            if (!this.SaveRuntimeData())
            {
                result.Result = RemChangeUserSuccess.UnableToSaveUser;
            }
            else
            {
                foreach (var log in loglist)
                {
                    log();
                }

                result.Result = RemChangeUserSuccess.Succeeded;
            }

            return result;
        }

        /// <summary>
        /// Add new user groups.
        /// </summary>
        public Task<NamedResult<RemAddGroupSuccess>[]> AddUserGroupsAsync(string executingUserName, string executingClientMachine, RemUserGroup[] userGroups)
        {
            // Only null returns early; an empty array still runs the save and fires an Added event
            // with no groups.
            if (userGroups == null)
            {
                return Task.FromResult(new NamedResult<RemAddGroupSuccess>[] { });
            }

            this.CheckUserManagerConfiguration();

            // The first pass decides each group's result; the accepted groups are added to System
            // afterwards.
            var newUsersGroups = new List<UserGroup>(userGroups.Count());
            var results = new List<NamedResult<RemAddGroupSuccess>>();

            foreach (var remUserGroup in userGroups)
            {
                var result = new NamedResult<RemAddGroupSuccess> { Name = remUserGroup?.Name };

                // A null entry or an empty name gives EmptyGroupName; a null entry's result also
                // has a null Name.
                if (string.IsNullOrEmpty(remUserGroup?.Name))
                {
                    result.Result = RemAddGroupSuccess.EmptyGroupName;
                }
                else if (this.System.UserGroups.Contains(remUserGroup.Name))
                {
                    result.Result = RemAddGroupSuccess.GroupAlreadyDefined;
                }
                else if (remUserGroup.Rights != null &&
                    !remUserGroup.Rights.All(item => this.System.Rights.Contains(item)))
                {
                    result.Result = RemAddGroupSuccess.UnknownRight;
                }
                else
                {
                    result.Result = RemAddGroupSuccess.Succeeded;
                    // DontDelete from the request is inverted into PermitDelete.
                    var newGroup = new UserGroup
                    {
                        Name = remUserGroup.Name,
                        Comment = remUserGroup.Comment,
                        Level = remUserGroup.Level,
                        AutoLogOffTime = remUserGroup.AutoLogoff,
                        PermitDelete = !remUserGroup.DontDelete,
                        InvalidateAfterFailedLogOns = remUserGroup.InvalidateAfterFailedLogons,
                        RenewPassword = remUserGroup.RenewPassword
                    };

                    // A group with rights logs its right names; a group without rights logs its
                    // level.
                    if (remUserGroup.Rights != null && remUserGroup.Rights.IsNotNullOrEmpty())
                    {
                        newGroup.RightNames.AddRange(remUserGroup.Rights ?? Enumerable.Empty<string>());
                        Log.UserGroupAdded(executingClientMachine, executingUserName, remUserGroup.Name, newGroup.RightNames.Select(r => r.Value));
                    }
                    else
                    {
                        Log.UserGroupAddedWithLevel(executingClientMachine, executingUserName, remUserGroup.Name, newGroup.Level);
                    }

                    newUsersGroups.Add(newGroup);
                }

                results.Add(result);
            }

            // Each group is added to System before its checksum is calculated, and then registered
            // with RuntimeObjects.
            foreach (var newGroup in newUsersGroups)
            {
                this.System.UserGroups.Add(newGroup);
                newGroup.Checksum = newGroup.CalculateCheckSum();
                RuntimeObjects.Add(newGroup);
            }

            if (this.SaveRuntimeData())
            {
                // The index is read after the groups were added, so each event entry carries the
                // group's final list position.
                this.FireUserGroupsAdded(newUsersGroups.Select(ug => ug.ToRemUserGroup((uint)this.System.UserGroups.IndexOf(ug))));
            }
            else
            {
                // When saving fails, every result becomes UnableToSaveGroup, including rejected
                // ones.
                results.ForEach(result => result.Result = RemAddGroupSuccess.UnableToSaveGroup);
            }

            return Task.FromResult(results.ToArray());
        }

        /// <summary>
        /// Change the user group with the given name.
        /// </summary>
        /// <param name="executingUserName">Name of Windows user who execute the function</param>
        /// <param name="executingClientMachine">Name of machine where the application are running who execute the function</param>
        /// <param name="userGroups">List of changing user group</param>
        /// <returns></returns>
        public Task<NamedResult<RemChangeGroupSuccess>[]> ChangeUserGroupsAsync(string executingUserName, string executingClientMachine, RemUserGroup[] userGroups)
        {
            // A null or empty list returns an empty array before the configuration check.
            if (userGroups.IsNullOrEmpty())
            {
                return Task.FromResult(new NamedResult<RemChangeGroupSuccess>[] { });
            }

            this.CheckUserManagerConfiguration();

            var userGroupsToChange = new List<RemUserGroup>();
            var results = new List<NamedResult<RemChangeGroupSuccess>>();

            foreach (var remUserGroup in userGroups)
            {
                var result = new NamedResult<RemChangeGroupSuccess> { Name = remUserGroup?.Name };

                // A null entry, an empty name and an unknown name all give UnknownGroup.
                if (string.IsNullOrEmpty(remUserGroup?.Name))
                {
                    result.Result = RemChangeGroupSuccess.UnknownGroup;
                }
                else if (!this.System.UserGroups.Contains(remUserGroup.Name))
                {
                    result.Result = RemChangeGroupSuccess.UnknownGroup;
                }
                else if (remUserGroup.Rights != null && !remUserGroup.Rights.All(item => this.System.Rights.Contains(item)))
                {
                    result.Result = RemChangeGroupSuccess.UnknownRight;
                }
                else
                {
                    result.Result = RemChangeGroupSuccess.Succeeded;
                    userGroupsToChange.Add(remUserGroup);
                }

                results.Add(result);
            }

            // The second pass applies the changes. Each field's log entry is written before the
            // assignment, so it shows the old value next to the new one, and it is written
            // immediately rather than after the save as in ChangeUserAsync.
            foreach (var remUserGroup in userGroupsToChange)
            {
                var userGroupToChange = this.System.UserGroups[remUserGroup.Name];

                // An empty or null comment in the request leaves the stored comment unchanged.
                if (this.CompareAndStoreParameter(userGroupToChange, userGroupToChange.Comment, remUserGroup.Comment, nameof(userGroupToChange.Comment)))
                {
                    Log.UserGroupChanged.CommentChanged(executingClientMachine, executingUserName, userGroupToChange.Name, userGroupToChange.Comment, remUserGroup.Comment);
                    userGroupToChange.Comment = remUserGroup.Comment;
                }

                if (this.CompareAndStoreParameter(userGroupToChange, userGroupToChange.Level, remUserGroup.Level, nameof(userGroupToChange.Level)))
                {
                    Log.UserGroupChanged.LevelChanged(executingClientMachine, executingUserName, userGroupToChange.Name, userGroupToChange.Level, remUserGroup.Level);
                    userGroupToChange.Level = remUserGroup.Level;
                }

                if (this.CompareAndStoreParameter(userGroupToChange, userGroupToChange.AutoLogOffTime, remUserGroup.AutoLogoff, nameof(userGroupToChange.AutoLogOffTime)))
                {
                    Log.UserGroupChanged.AutoLogOffTimeChanged(executingClientMachine, executingUserName, userGroupToChange.Name, userGroupToChange.AutoLogOffTime, remUserGroup.AutoLogoff);
                    userGroupToChange.AutoLogOffTime = remUserGroup.AutoLogoff;
                }

                // DontDelete is inverted to compare with PermitDelete; for example DontDelete true
                // against PermitDelete true is a change, to false.
                if (this.CompareAndStoreParameter(userGroupToChange, userGroupToChange.PermitDelete, !remUserGroup.DontDelete, nameof(userGroupToChange.PermitDelete)))
                {
                    Log.UserGroupChanged.PermitDeleteChanged(executingClientMachine, executingUserName, userGroupToChange.Name, userGroupToChange.PermitDelete, !remUserGroup.DontDelete);
                    userGroupToChange.PermitDelete = !remUserGroup.DontDelete;
                }

                if (this.CompareAndStoreParameter(userGroupToChange, userGroupToChange.InvalidateAfterFailedLogOns, remUserGroup.InvalidateAfterFailedLogons, nameof(userGroupToChange.InvalidateAfterFailedLogOns)))
                {
                    Log.UserGroupChanged.InvalidateAfterFailedLogOnsChanged(executingClientMachine, executingUserName, userGroupToChange.Name, userGroupToChange.InvalidateAfterFailedLogOns, remUserGroup.InvalidateAfterFailedLogons);
                    userGroupToChange.InvalidateAfterFailedLogOns = remUserGroup.InvalidateAfterFailedLogons;
                }

                if (this.CompareAndStoreParameter(userGroupToChange, userGroupToChange.RenewPassword, remUserGroup.RenewPassword, nameof(userGroupToChange.RenewPassword)))
                {
                    Log.UserGroupChanged.RenewPasswordChanged(executingClientMachine, executingUserName, userGroupToChange.Name, userGroupToChange.RenewPassword, remUserGroup.RenewPassword);
                    userGroupToChange.RenewPassword = remUserGroup.RenewPassword;
                }

                // Rights are synchronized with the requested list, which may be null, before the
                // checksum is calculated, so the checksum covers the rights.
                this.UserGroupRightsSynchronization(executingClientMachine, executingUserName, userGroupToChange, remUserGroup.Rights);

                var newChecksum = userGroupToChange.CalculateCheckSum();
                if (this.CompareAndStoreParameter(userGroupToChange, userGroupToChange.Checksum, newChecksum, nameof(userGroupToChange.Checksum)))
                {
                    userGroupToChange.Checksum = newChecksum;
                }
            }

            if (this.SaveRuntimeData())
            {
                // The Changed event carries the request objects, not the stored groups.
                this.FireUserGroupsChanged(userGroupsToChange);
            }
            else
            {
                results.ForEach(result => result.Result = RemChangeGroupSuccess.UnableToSaveGroup);
            }

            return Task.FromResult(results.ToArray());
        }

        /// <summary>
        /// Runs the single-group rights synchronization with a null rights list for each group. A
        /// group for which that returns true and whose checksum then changes gets the new checksum
        /// and is collected. The Where predicate has side effects and runs once per group because
        /// ToArray consumes it. A non-empty collection fires a Changed event before any save, and
        /// the method returns whether one fired.
        /// </summary>
        private bool UserGroupsRightsSynchronization(string executingClientMachine, string executingUserName)
        {
            var remUserGroups = this.System.UserGroups
                .Where(userGroup =>
                {
                    if (this.UserGroupRightsSynchronization(executingClientMachine, executingUserName, userGroup, null))
                    {
                        var newChecksum = userGroup.CalculateCheckSum();
                        if (this.CompareAndStoreParameter(userGroup, userGroup.Checksum, newChecksum, nameof(userGroup.Checksum)))
                        {
                            userGroup.Checksum = newChecksum;
                            return true;
                        }
                    }

                    return false;
                })
                .Select(g => g.ToRemUserGroup((uint)this.System.UserGroups.IndexOf(g))).ToArray();

            if (remUserGroups.Length != 0)
            {
                this.OnFireUserGroupsModified(RemItemModifiedCause.Changed, remUserGroups);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Remove a user group with the given name.
        /// </summary>
        /// <param name="executingUserName">Name of Windows user who execute the function</param>
        /// <param name="executingClientMachine">Name of machine where the application are running who execute the function</param>
        /// <param name="groupNames">Name of group to delete</param>
        /// <returns></returns>
        public async Task<NamedResult<RemRemoveGroupSuccess>[]> RemoveUserGroupsAsync(string executingUserName, string executingClientMachine, string[] groupNames)
        {
            // A null or empty list returns an empty array before the configuration check.
            if (groupNames.IsNullOrEmpty())
            {
                return Array.Empty<NamedResult<RemRemoveGroupSuccess>>();
            }

            this.CheckUserManagerConfiguration();

            var removedGroups = new List<string>();
            var results = new List<NamedResult<RemRemoveGroupSuccess>>();

            foreach (var groupName in groupNames)
            {
                var result = new NamedResult<RemRemoveGroupSuccess> { Name = groupName };

                if (string.IsNullOrEmpty(groupName))
                {
                    result.Result = RemRemoveGroupSuccess.InvalidGroup;
                }
                else
                {
                    var userGroup = this.System.UserGroups.GetValueOrDefault(groupName);
                    if (userGroup == null)
                    {
                        result.Result = RemRemoveGroupSuccess.UnknownGroup;
                    }
                    else if ((await this.GetUsersAsync().ConfigureAwait(false)).Any(usr => usr.Group == groupName) && !userGroup.PermitDelete)
                    {
                        result.Result = RemRemoveGroupSuccess.DeleteNotPermitted;
                    }
                    else
                    {
                        result.Result = RemRemoveGroupSuccess.Succeeded;
                        // Removal happens inside the loop, so a name repeated in the same request
                        // gets UnknownGroup the second time.
                        RuntimeObjects.Remove(userGroup);
                        this.System.UserGroups.RemoveNamedElement(groupName);
                        removedGroups.Add(groupName);
                    }
                }

                results.Add(result);
            }

            if (this.SaveRuntimeData())
            {
                this.FireUserGroupsRemoved(removedGroups);
            }
            else
            {
                // When saving fails, every result becomes UnableToSaveGroup while the groups stay
                // removed in memory.
                results.ForEach(result => result.Result = RemRemoveGroupSuccess.UnableToSaveGroup);
            }
            return results.ToArray();
        }

        /// <summary>
        /// Add new rights.
        /// </summary>
        public Task<NamedResult<RemAddRightSuccess>[]> AddRightsAsync(string executingUserName, string executingClientMachine, RemRight[] rights)
        {
            // A null or empty list returns an empty array before the configuration check.
            if (rights.IsNullOrEmpty())
            {
                return Task.FromResult(new NamedResult<RemAddRightSuccess>[] { });
            }

            this.CheckUserManagerConfiguration();

            var addedRights = new List<RemRight>();
            var results = new List<NamedResult<RemAddRightSuccess>>();

            foreach (var remRight in rights)
            {
                var result = new NamedResult<RemAddRightSuccess> { Name = remRight.Name };

                // With authorization mode None, every right in the request is rejected with
                // NotValidForAuthorizationSystem.
                if (this.System.Config.AuthorizationMode == ServerAuthorization.None)
                {
                    result.Result = RemAddRightSuccess.NotValidForAuthorizationSystem;
                }
                else if (string.IsNullOrEmpty(remRight.Name))
                {
                    result.Result = RemAddRightSuccess.WrongParam;
                }
                else if (this.System.Rights.Contains(remRight.Name))
                {
                    // Rights are added inside the loop, so a name repeated in the same request
                    // gets RightAlreadyDefined the second time.
                    result.Result = RemAddRightSuccess.RightAlreadyDefined;
                }
                else
                {
                    result.Result = RemAddRightSuccess.Succeeded;
                    // Disabled from the request is inverted into Enabled.
                    var newRight = new Right { Name = remRight.Name, Comment = remRight.Comment, Enabled = !remRight.Disabled };
                    this.System.Rights.Add(newRight);
                    RuntimeObjects.Add(newRight);
                    addedRights.Add(remRight);
                }

                results.Add(result);
            }

            if (this.SaveRuntimeData())
            {
                // The Added event carries the request objects of the rights that were added.
                this.FireRightsAdded(addedRights);
            }
            else
            {
                results.ForEach(result => result.Result = RemAddRightSuccess.UnableToSaveRight);
            }

            return Task.FromResult(results.ToArray());
        }

        /// <summary>
        /// Remove the rights with the given names.
        /// </summary>
        /// <param name="executingUserName">Name of Windows user who execute the function</param>
        /// <param name="executingClientMachine">Name of machine where the application are running who execute the function</param>
        /// <param name="rightNames">Name of Right to delete</param>
        /// <returns></returns>
        public Task<NamedResult<RemRemoveRightSuccess>[]> RemoveRightsAsync(string executingUserName, string executingClientMachine, string[] rightNames)
        {
            if (rightNames.IsNullOrEmpty())
            {
                return Task.FromResult(new NamedResult<RemRemoveRightSuccess>[] { });
            }

            this.CheckUserManagerConfiguration();

            var removedRights = new List<string>();
            var results = new List<NamedResult<RemRemoveRightSuccess>>();

            foreach (var rightName in rightNames)
            {
                var result = new NamedResult<RemRemoveRightSuccess> { Name = rightName };

                // An empty or null name and an unknown name both give UnknownRight.
                if (string.IsNullOrEmpty(rightName))
                {
                    result.Result = RemRemoveRightSuccess.UnknownRight;
                }
                else
                {
                    var right = this.System.Rights.GetValueOrDefault(rightName);
                    if (right == null)
                    {
                        result.Result = RemRemoveRightSuccess.UnknownRight;
                    }
                    else
                    {
                        result.Result = RemRemoveRightSuccess.Succeeded;
                        // Removal happens inside the loop, so a name repeated in the same request
                        // gets UnknownRight the second time.
                        RuntimeObjects.Remove(right);
                        this.System.Rights.RemoveNamedElement(rightName);
                        removedRights.Add(rightName);
                    }
                }

                results.Add(result);
            }

            // Groups are synchronized after all removals, so they see the final set of rights. Any
            // GroupsModified event from this step fires before the save result is known.
            this.UserGroupsRightsSynchronization(executingClientMachine, executingUserName);

            if (this.SaveRuntimeData())
            {
                this.FireRightsRemoved(removedRights);
            }
            else
            {
                // When saving fails, every result becomes UnableToSaveRight while the rights stay
                // removed in memory.
                results.ForEach(result => result.Result = RemRemoveRightSuccess.UnableToSaveRight);
            }

            return Task.FromResult(results.ToArray());
        }

        /// <summary>
        /// Change the right with the given name.
        /// </summary>
        public Task<NamedResult<RemChangeRightSuccess>[]> ChangeRightsAsync(string executingUserName, string executingClientMachine, RemRight[] remRights)
        {
            // A null or empty list returns an empty array before the configuration check.
            if (remRights.IsNullOrEmpty())
            {
                return Task.FromResult(new NamedResult<RemChangeRightSuccess>[] { });
            }

            this.CheckUserManagerConfiguration();

            var remRightsToChange = new List<RemRight>();
            var results = new List<NamedResult<RemChangeRightSuccess>>();

            foreach (var remRight in remRights)
            {
                var result = new NamedResult<RemChangeRightSuccess> { Name = remRight.Name };

                if (string.IsNullOrEmpty(remRight.Name))
                {
                    result.Result = RemChangeRightSuccess.UnknownRight;
                }
                else
                {
                    var right = this.System.Rights.GetValueOrDefault(remRight.Name);
                    if (right == null)
                    {
                        result.Result = RemChangeRightSuccess.UnknownRight;
                    }
                    else
                    {
                        // The result is Succeeded as soon as the right exists, so an unchanged
                        // right is still reported and included in the Changed event.
                        result.Result = RemChangeRightSuccess.Succeeded;

                        // An empty or null comment leaves the stored comment unchanged; the log
                        // entry gets the old comment because it is written before the assignment.
                        if (this.CompareAndStoreParameter(right, right.Comment, remRight.Comment, nameof(right.Comment)))
                        {
                            Log.RightChanged.CommentChanged(executingClientMachine, executingUserName, right.Name, right.Comment, remRight.Comment);
                            right.Comment = remRight.Comment;
                        }

                        // Enabled and Disabled are opposite flags, so equal values mean the state
                        // differs. Example: Enabled true with Disabled true changes Enabled to
                        // false, while Enabled true with Disabled false changes nothing.
                        if (right.Enabled == remRight.Disabled)
                        {
                            RuntimeObjects.Change(right, nameof(right.Enabled), !remRight.Disabled);
                            Log.RightChanged.RightEnableChanged(executingClientMachine, executingUserName, right.Name, right.Enabled, !remRight.Disabled);
                            right.Enabled = !remRight.Disabled;
                        }

                        remRightsToChange.Add(remRight);
                    }
                }

                results.Add(result);
            }

            // Groups are synchronized after all right changes, before the save.
            this.UserGroupsRightsSynchronization(executingClientMachine, executingUserName);

            if (this.SaveRuntimeData())
            {
                this.FireRightsChanged(remRightsToChange);
            }
            else
            {
                results.ForEach(result => result.Result = RemChangeRightSuccess.UnableToSaveRight);
            }

            return Task.FromResult(results.ToArray());
        }

        #region Event Declaration

        /// <summary> Rights have been modified event. </summary>
        public event EventHandler<RemRightsModifiedEventArgs> RightsModified;

        /// <summary> User groups have been modified event. </summary>
        public event EventHandler<RemGroupsModifiedEventArgs> GroupsModified;

        /// <summary> Users have been modified event. </summary>
        public event EventHandler<RemUsersModifiedEventArgs> UsersModified;

        #endregion

        /// <summary>
        /// Passes System to Guard.ThrowIfReferenceNull under the name "UserManagerSystem". Most
        /// public methods call this first, so a missing System is reported through Guard before any
        /// of its members are read.
        /// </summary>
        private void CheckUserManagerConfiguration()
        {
            Guard.ThrowIfReferenceNull("UserManagerSystem", this.System);
        }

        /// <summary>
        /// The Windows path is chosen when CheckDomainFirst is configured, or when no local user
        /// exists and windowsUserAccess is set. The caller runs only then, because &amp;&amp; stops
        /// early. The callback's own result is returned, so a false from Windows lets the local
        /// path continue. Example: with CheckDomainFirst false, a known local user never reaches
        /// Windows, but an unknown name does.
        /// </summary>
        private bool CheckWindowsUserAccess(Func<WindowsUserAccess.WindowsUserAccess, bool> caller, User user)
        {
            return (this.System.Config.CheckDomainFirst || (user == null && this.windowsUserAccess != null)) &&
                   caller(this.windowsUserAccess);
        }

        /// <summary>
        /// Turns the single DeactivationTime of a RemUserDefinition into a deactivation mode with
        /// its date or span; AddUserAsync uses it to fill a new user.
        /// </summary>
        class UserDeactivationModeHelper
        {
            internal UserDeactivationMode Mode { get; private set; }
            internal DateTime DateTime { get; private set; }
            internal TimeSpan TimeSpan { get; private set; }

            /// <summary>
            /// A missing value, or one whose OLE Automation value is 0 (DateTime.MinValue also
            /// converts to 0), gives None. A value before the 1970 cutoff gives TimeSpan mode, with
            /// the span measured from OA value 0; for example, OA value 1.5 gives a span of 1.5
            /// days. Any later value is used as a fixed deactivation date.
            /// </summary>
            internal UserDeactivationModeHelper(DateTime? deactivationTime)
            {
                if (!deactivationTime.HasValue || (deactivationTime.Value.ToOADate() == 0))
                {
                    this.Mode = UserDeactivationMode.None;
                    this.DateTime = DateTime.MinValue;
                    this.TimeSpan = TimeSpan.Zero;
                }
                else if (deactivationTime.Value < new DateTime(1970, 1, 1))
                {
                    this.Mode = UserDeactivationMode.TimeSpan;
                    this.DateTime = DateTime.MinValue;
                    this.TimeSpan = deactivationTime.Value - DateTime.FromOADate(0.0);
                }
                else
                {
                    this.Mode = UserDeactivationMode.DateTime;
                    this.DateTime = deactivationTime.Value;
                    this.TimeSpan = TimeSpan.Zero;
                }
            }
        }

        /// <summary>
        /// Returns the changed string when it is non-empty and differs from the original; otherwise
        /// it keeps the original. This follows the same "empty means keep" rule as
        /// CompareAndStoreParameter but records nothing.
        /// </summary>
        private static string CheckForParameterChanges(string originial, string changed)
        {
            if (!string.IsNullOrEmpty(changed) && originial != changed)
            {
                return changed;
            }

            return originial;
        }

        /// <summary>
        /// Returns the changed date unless it is DateTime.MinValue or equal to the original, in
        /// which case the original is kept.
        /// </summary>
        private static DateTime CheckForParameterChanges(DateTime originial, DateTime changed)
        {
            if (DateTime.MinValue != changed && originial != changed)
            {
                return changed;
            }

            return originial;
        }

        /// <summary>
        /// Returns the changed span unless it is TimeSpan.Zero or equal to the original, in which
        /// case the original is kept.
        /// </summary>
        private static TimeSpan CheckForParameterChanges(TimeSpan originial, TimeSpan changed)
        {
            if (TimeSpan.Zero != changed && originial != changed)
            {
                return changed;
            }

            return originial;
        }

        /// <summary>
        /// Returns the changed mode unless it is None or equal to the original, in which case the
        /// original is kept.
        /// </summary>
        private static UserDeactivationMode CheckForParameterChanges(UserDeactivationMode originial, UserDeactivationMode changed)
        {
            if (changed != UserDeactivationMode.None && originial != changed)
            {
                return changed;
            }

            return originial;
        }

        /// <summary>
        /// When the new string is non-empty and differs, records it for the named property in
        /// RuntimeObjects and returns true; the caller then assigns the property itself. A null or
        /// empty new value returns false, so a string cannot be cleared through it.
        /// </summary>
        private bool CompareAndStoreParameter<T>(T item, string originial, string changed, string parameterName) where T : IHierarchicalItem
        {
            if (!string.IsNullOrEmpty(changed) && originial != changed)
            {
                RuntimeObjects.Change(item, parameterName, changed);
                return true;
            }

            return false;
        }

        /// <summary>
        /// DateTime.MinValue counts as "not given": it returns false and nothing is recorded.
        /// </summary>
        private bool CompareAndStoreParameter<T>(T item, DateTime originial, DateTime changed, string parameterName) where T : IHierarchicalItem
        {
            if (DateTime.MinValue != changed && originial != changed)
            {
                RuntimeObjects.Change(item, parameterName, changed);
                return true;
            }

            return false;
        }

        /// <summary>
        /// TimeSpan.Zero counts as "not given": it returns false and nothing is recorded.
        /// </summary>
        private bool CompareAndStoreParameter<T>(T item, TimeSpan originial, TimeSpan changed, string parameterName) where T : IHierarchicalItem
        {
            if (TimeSpan.Zero != changed && originial != changed)
            {
                RuntimeObjects.Change(item, parameterName, changed);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any different int, including 0, is recorded and returns true.
        /// </summary>
        private bool CompareAndStoreParameter<T>(T item, int originial, int changed, string parameterName) where T : IHierarchicalItem
        {
            if (originial != changed)
            {
                RuntimeObjects.Change(item, parameterName, changed);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any different bool is recorded and returns true.
        /// </summary>
        private bool CompareAndStoreParameter<T>(T item, bool originial, bool changed, string parameterName) where T : IHierarchicalItem
        {
            if (originial != changed)
            {
                RuntimeObjects.Change(item, parameterName, changed);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any different mode is recorded and returns true, including None, unlike the
        /// CheckForParameterChanges mode variant.
        /// </summary>
        private bool CompareAndStoreParameter<T>(T item, UserDeactivationMode originial, UserDeactivationMode changed, string parameterName) where T : IHierarchicalItem
        {
            if (originial != changed)
            {
                RuntimeObjects.Change(item, parameterName, changed);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Saves everything recorded through RuntimeObjects. Any exception is traced and turned
        /// into false, so callers report an UnableTo... result instead of throwing.
        /// </summary>
        private bool SaveRuntimeData()
        {
            try
            {
                RuntimeObjects.Save();
                return true;
            }
            catch (Exception ex)
            {
                DebugTrace.Write(RuntimeTraceGroupNames.UserManagerSystem, ex);
            }

            return false;
        }

        private void FireRightsAdded(IEnumerable<RemRight> remRights)
        {
            this.OnFireRightsModified(RemItemModifiedCause.Added, remRights);
        }

        /// <summary>
        /// Removed events carry only names, wrapped in new RemRight objects.
        /// </summary>
        private void FireRightsRemoved(IEnumerable<string> rightNames)
        {
            this.OnFireRightsModified(RemItemModifiedCause.Removed, rightNames.Select(name => new RemRight { Name = name }));
        }

        private void FireRightsChanged(IEnumerable<RemRight> remRights)
        {
            this.OnFireRightsModified(RemItemModifiedCause.Changed, remRights);
        }

        /// <summary>
        /// The rights are copied with ToArray when the event args are built, and the
        /// null-conditional invoke makes the call a no-op when nobody subscribed.
        /// </summary>
        private void OnFireRightsModified(RemItemModifiedCause cause, IEnumerable<RemRight> remRights)
        {
            RightsModified?.Invoke(this, new RemRightsModifiedEventArgs { Cause = cause, Rights = remRights.ToArray() });
        }

        /// <summary>
        /// The event entry is built by LogOnManager from the user's current values.
        /// </summary>
        private async Task FireUserAddedAsync(User user)
        {
            var remUserInfo = await this.logOnManager.GetUserInfoAsync(user).ConfigureAwait(false);

            this.OnFireUsersModified(RemItemModifiedCause.Added, new[] { remUserInfo });
        }

        /// <summary>
        /// Removed events carry only names, wrapped in new RemUserInfo objects.
        /// </summary>
        private void FireUsersRemoved(IEnumerable<string> userNames)
        {
            this.OnFireUsersModified(RemItemModifiedCause.Removed, userNames.Select(name => new RemUserInfo { Name = name }));
        }

        /// <summary>
        /// The event entry is built by LogOnManager from the user's values after the change.
        /// </summary>
        private async Task FireUserChangedAsync(User user)
        {
            var remUserInfo = await this.logOnManager.GetUserInfoAsync(user).ConfigureAwait(false);

            this.OnFireUsersModified(RemItemModifiedCause.Changed, new[] { remUserInfo });
        }

        /// <summary>
        /// The users are copied with ToArray when the event args are built; without subscribers
        /// nothing is sent.
        /// </summary>
        private void OnFireUsersModified(RemItemModifiedCause cause, IEnumerable<RemUserInfo> remUsers)
        {
            UsersModified?.Invoke(this, new RemUsersModifiedEventArgs { Cause = cause, Users = remUsers.ToArray() });
        }

        private void FireUserGroupsAdded(IEnumerable<RemUserGroup> remUserGroups)
        {
            this.OnFireUserGroupsModified(RemItemModifiedCause.Added, remUserGroups);
        }

        /// <summary>
        /// Removed events carry only names, wrapped in new RemUserGroup objects.
        /// </summary>
        private void FireUserGroupsRemoved(IEnumerable<string> userGroupNames)
        {
            this.OnFireUserGroupsModified(RemItemModifiedCause.Removed, userGroupNames.Select(name => new RemUserGroup { Name = name }));
        }

        private void FireUserGroupsChanged(IEnumerable<RemUserGroup> remUserGroups)
        {
            this.OnFireUserGroupsModified(RemItemModifiedCause.Changed, remUserGroups);
        }

        /// <summary>
        /// The groups are copied with ToArray when the event args are built; without subscribers
        /// nothing is sent.
        /// </summary>
        private void OnFireUserGroupsModified(RemItemModifiedCause cause, IEnumerable<RemUserGroup> remUserGroups)
        {
            GroupsModified?.Invoke(this, new RemGroupsModifiedEventArgs { Cause = cause, Groups = remUserGroups.ToArray() });
        }
    }
}
