/*
 * Authenticates users, changes their passwords and looks up their account details against Windows,
 * using a domain accessor, a local-machine accessor, or both. Which accessors exist is decided
 * once, by Initialize, from the configured user management flags and, for the domain, the domain
 * license. Initialize must therefore run before the other methods; until then both accessors are
 * null and every lookup or check returns false. For verification and password change, the domain
 * is asked first when reachable, and the local machine is asked only when that gave a failure-type
 * result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.UserManagerServer.WindowsUserAccess
{
    /// <summary>
    /// Raised by the domain accessor to ask whether a group name counts as valid; the handler
    /// answers by setting IsValid.
    /// </summary>
    class CheckUserGroupEventArgs : EventArgs
    {
        internal string GroupName { get; set; }
        internal bool IsValid { get; set; }
    }

    internal class WindowsUserAccess
    {
        #region Fields

        private readonly UserManagerSystem system;
        private readonly LicenseUserDomainAccessValue userDomainAccessLicense;

        /// <summary>
        /// Cached details for logged-on users, keyed by user name with the default ordinal,
        /// case-sensitive string comparison. GetUserInfo reads it while the domain is unreachable,
        /// and LogOff removes entries.
        /// </summary>
        readonly Dictionary<string, WindowsUserInfo> extendedLoggedOnUserInfos = new Dictionary<string, WindowsUserInfo>();

        #endregion

        #region Constructors

        internal WindowsUserAccess(UserManagerSystem system)
        {
            this.system = system;
            // The lambda reads system.Config each time it runs, so the license value follows the
            // current WindowsDomain flag rather than a copy taken here.
            this.userDomainAccessLicense = new LicenseUserDomainAccessValue(
                        () => (system.Config.UserManagementType).HasFlag(UserManagementType.WindowsDomain));
        }

        #endregion

        #region Properties

        internal DomainUserAccess DomainUserAccess { get; private set; }

        internal LocalWindowsUserAccess LocalUserAccess { get; private set; }

        public RaldeRen.Runtime.Internals.License.ILicenseValue UserDomainAccessLicense => this.userDomainAccessLicense;

        #endregion

        #region Methods

        internal void Initialize()
        {
            if (this.system.Config.UserManagementType.HasFlag(UserManagementType.LocalWindows))
            {
                this.LocalUserAccess = new LocalWindowsUserAccess();
            }
            // A domain accessor is created only when the WindowsDomain flag is set and the license
            // reports Valid; otherwise DomainUserAccess stays null.
            if (this.system.Config.UserManagementType.HasFlag(UserManagementType.WindowsDomain) && this.userDomainAccessLicense.Valid)
            {
                this.DomainUserAccess = new DomainUserAccess();
                // The group check is hooked up only when the primary user group is not used, so in
                // that mode no group filtering through this class takes place.
                if(!this.system.Config.DomainControllerUsePrimaryUserGroup)
                {
                    this.DomainUserAccess.CheckUserGroup += DomainUserAccess_CheckUserGroup;
                }
            }
        }

        private void DomainUserAccess_CheckUserGroup(object sender, CheckUserGroupEventArgs e)
        {
            // A group is accepted only if the system's own user group list contains the name.
            e.IsValid = this.system.UserGroups.Contains(e.GroupName);
        }


        internal bool ChangePassword(string userName, string newPassword, string oldPassword, out RemVerifyPasswordSuccess changePasswordSuccess)
        {
            changePasswordSuccess = RemVerifyPasswordSuccess.MethodCallFailed;
            if (this.DomainUserAccess != null && this.DomainUserAccess.IsDomainAccessable)
            {
                changePasswordSuccess = ValidateChangeWindowsPassword(this.DomainUserAccess, userName, oldPassword, newPassword);
            }

            if (this.LocalUserAccess != null)
            {
                // ViolatedPolicies from the domain does not trigger the local fallback and ends as
                // false. For example, a domain UnknownUser followed by a local Succeeded returns
                // true.
                if (changePasswordSuccess == RemVerifyPasswordSuccess.MethodCallFailed || changePasswordSuccess == RemVerifyPasswordSuccess.PasswordFault || changePasswordSuccess == RemVerifyPasswordSuccess.UnknownUser)
                {
                    changePasswordSuccess = ValidateChangeWindowsPassword(this.LocalUserAccess, userName, oldPassword, newPassword);
                }
            }
            // Any result other than the four failure values, such as Succeeded, counts as success.
            switch (changePasswordSuccess)
            {
                case RemVerifyPasswordSuccess.PasswordFault:
                case RemVerifyPasswordSuccess.UnknownUser:
                case RemVerifyPasswordSuccess.ViolatedPolicies:
                case RemVerifyPasswordSuccess.MethodCallFailed:
                    return false;

                default:
                    return true;
            }
        }

        private static RemVerifyPasswordSuccess ValidateChangeWindowsPassword(WindowsUserAccessBase windowsUserAccess, string strUserName, string strOld, string strNew)
        {
            // ChangePassword returning false maps to PasswordFault. An ApplicationException maps
            // to MethodCallFailed. A Win32Exception is translated from its native error code. Any
            // other exception is traced and also ends as PasswordFault.
            try
            {
                if (windowsUserAccess.ChangePassword(strUserName, strOld, strNew))
                {
                    return RemVerifyPasswordSuccess.Succeeded;
                }
            }
            catch (ApplicationException ex)
            {
                DebugTrace.Write(RuntimeTraceGroupNames.UserManagerSystem, ex);
                return RemVerifyPasswordSuccess.MethodCallFailed;
            }
            catch (Win32Exception ex)
            {
                return Win32Error.HResultToRemChangePasswordSuccess(ex.NativeErrorCode);
            }
            catch (Exception ex)
            {
                DebugTrace.Write(RuntimeTraceGroupNames.UserManagerSystem, ex);
            }
            return RemVerifyPasswordSuccess.PasswordFault;
        }

        internal bool GetUserInfo(string userName, out WindowsUserInfo extUserInfo)
        {
            extUserInfo = null;
            // check Domain Access
            if (this.DomainUserAccess != null)
            {
                // The domain is queried even when unreachable. In that case a cached entry for the
                // user, if one exists, replaces the query result.
                extUserInfo = GetUserDefinition(this.DomainUserAccess, userName);
                if(!this.DomainUserAccess.IsDomainAccessable && this.extendedLoggedOnUserInfos.ContainsKey(userName))
                {
                    extUserInfo = this.extendedLoggedOnUserInfos[userName];
                }
            }
            // The local machine is consulted only if the domain produced nothing, so a domain hit
            // takes precedence.
            if (LocalUserAccess != null && extUserInfo == null)
            {
                extUserInfo = GetUserDefinition(this.LocalUserAccess, userName);
            }

            if (extUserInfo != null)
            {
                return true;
            }
            return false;
        }

        private static WindowsUserInfo GetUserDefinition(WindowsUserAccessBase windowsUserAccess, string userName)
        {
            try
            {
                // Only ApplicationException and Win32Exception are caught and turned into null;
                // other exceptions propagate to the caller.
                return windowsUserAccess.GetUserInfo(userName, false);
            }
            catch (ApplicationException e)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Warning, RuntimeTraceGroupNames.UserManagerSystem, e.Message);
            }
            catch (Win32Exception e)
            {
                DebugTrace.Write(RuntimeTraceGroupNames.UserManagerSystem, e);
            }

            return null;
        }


        internal bool VerifyUser(string userName, string passwordString, out RemLogOnVerifySuccess logOnSuccess)
        {
            // This initial value means that, with no accessor available, the method returns false.
            logOnSuccess = RemLogOnVerifySuccess.InvalidPassword;
            // check Domain Access
            if (this.DomainUserAccess != null && this.DomainUserAccess.IsDomainAccessable)
            {
                logOnSuccess = this.DomainUserAccess.VerifyUser(userName, passwordString);
            }
            if (LocalUserAccess != null)
            {
                if (logOnSuccess == RemLogOnVerifySuccess.MethodCallFailed ||
                    logOnSuccess == RemLogOnVerifySuccess.InvalidPassword ||
                    logOnSuccess == RemLogOnVerifySuccess.UnknownUser)
                {
                    logOnSuccess = this.LocalUserAccess.VerifyUser(userName, passwordString);
                }
            }
            switch (logOnSuccess)
            {
                case RemLogOnVerifySuccess.InvalidPassword:
                case RemLogOnVerifySuccess.UnknownUser:
                case RemLogOnVerifySuccess.MethodCallFailed:
                    return false;
                default:
                    return true;
            }
        }
        
        internal void LogOff(string userName)
        {
            // The guard keeps a null name away from ContainsKey, which throws on a null key.
            if (!string.IsNullOrEmpty(userName))
            {
                if(this.extendedLoggedOnUserInfos.ContainsKey(userName))
                {
                    this.extendedLoggedOnUserInfos.Remove(userName);
                }
            }
        }
        #endregion
    }
}
