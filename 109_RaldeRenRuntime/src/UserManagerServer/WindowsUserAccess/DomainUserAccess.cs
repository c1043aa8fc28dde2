/*
 * Domain variant of the Windows user access: it finds the workstation's domain and a domain
 * controller and caches the controller machine name. Each inherited operation is guarded by a lazy
 * reconnect. GetUserDomain fills the two controller fields, and CheckReconnectDomain either reuses
 * a non-empty machine name or repeats the discovery. When that fails, each override returns its
 * own failure value. Group lookups use NetUserGetGroupNames instead of the local-group call used
 * by LocalWindowsUserAccess.
 */
using System;
using System.Security.Principal;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.UserManagerServer.WindowsUserAccess
{
    // http://www.pinvoke.net/index.aspx?query=NetLocalGroup

    class DomainUserAccess : WindowsUserAccessBase
    {
        internal bool IsDomainAccessable => !string.IsNullOrEmpty(this.DomainControllerMachine);

        internal void GetUserDomain()
        {
            // server is not in a domain or connection to a PDC is not possible
            // so raise an exception
            this.DomainControllerMachine = string.Empty;
            // Both fields are cleared before discovery. If discovery fails part-way, for example
            // after the domain name is set but before a controller is found, IsDomainAccessable
            // stays false and the next CheckReconnectDomain call tries again.
            this.DomainControllerName = string.Empty;

            try
            {
                _WKSTA_INFO_100 workstationInfo = NetGetDomainInfo();
                this.DomainControllerName = workstationInfo.wki100_langroup;
                this.DomainControllerMachine = this.NetGetAnyDCName();

                DebugTrace.WriteLine(DebugTraceLevel.Verbose, RuntimeTraceGroupNames.UserManagerSystem, "Using domain controller '{0}' from '{1}'", this.DomainControllerName, this.DomainControllerMachine);
            }
            catch (MissingMethodException ex)
            {
                // A missing native entry point is rethrown as an ApplicationException carrying the
                // text UserManagerServer.ApiNotAvailable. Other exceptions propagate unchanged.
                throw new ApplicationException("UserManagerServer.ApiNotAvailable", ex);
            }
        }

        private bool CheckReconnectDomain()
        {
            if (!string.IsNullOrEmpty(this.DomainControllerMachine))
            {
                return true;
            }

            try
            {
                this.GetUserDomain();
            }
            catch
            {
                // Any discovery error, including the wrapped ApplicationException, is swallowed
                // here and reported as false.
                return false;
            }

            return true;
        }

        internal override bool ChangePassword(string bstrUserName, string bstrOldPassword, string bstrNewPassword)
        {
            if (!this.CheckReconnectDomain())
            {
                return false;
            }

            return base.ChangePassword(bstrUserName, bstrOldPassword, bstrNewPassword);
        }

        internal WindowsUserInfo GetUserInfo(string bstrUserName)
        {
            return this.GetUserInfo(bstrUserName, true);
        }

        internal override WindowsUserInfo GetUserInfo(string bstrUserName, bool throwExe)
        {
            if (!this.CheckReconnectDomain())
            {
                return null;
            }

            return base.GetUserInfo(bstrUserName, throwExe);
        }

        internal override RemLogOnVerifySuccess VerifyUser(string bstrUserName, string bstrPassword)
        {
            if (!this.CheckReconnectDomain())
            {
                return RemLogOnVerifySuccess.MethodCallFailed;
            }

            return base.VerifyUser(bstrUserName, bstrPassword);
        }

        protected override _GROUP_USERS_INFO_0[] UserGetGroupNames(string userName)
        {
            return NetUserGetGroupNames(userName);
        }
    }
}
