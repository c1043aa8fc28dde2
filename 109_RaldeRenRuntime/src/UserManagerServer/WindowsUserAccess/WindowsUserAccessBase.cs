using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using RaldeRen.RemoteService;


namespace RaldeRen.Runtime.UserManagerServer.WindowsUserAccess
{
    /// <summary>
    /// Provides properties and methods for access to Windows user management.
    /// </summary>
    internal abstract class WindowsUserAccessBase
    {
        #region Nested types

        /// <summary>
        /// LogonProvider as defined by
        /// <see href="https://docs.microsoft.com/de-de/windows/win32/api/winbase/nf-winbase-logonusera">LogonUserA</see>.
        /// </summary>
        internal enum LogonProvider : int
        {
            Default = 0,
            WinNT35 = 1,
            WinNT40 = 2,
            WinNT50 = 3,
            Virtual = 4
        }

        /// <summary>
        /// LogonType as defined by
        /// <see href="https://docs.microsoft.com/de-de/windows/win32/api/winbase/nf-winbase-logonusera">LogonUserA</see>.
        /// </summary>
        internal enum LogonType : int
        {
            Interactive = 2,
            Network = 3,
            Batch = 4,
            Service = 5,
            Unlock = 7,
            NetworkCleartext = 8,
            NewCredentials = 9
        }

        /// <summary>
        /// Defines the struct _GROUP_INFO_2 which contains information about global groups in Windows.
        /// </summary>
        /// <remarks>
        /// Equivalent to <see href="https://docs.microsoft.com/de-de/windows/win32/api/lmaccess/ns-lmaccess-group_info_2">GROUP_INFO_2</see>.
        /// </remarks>
        internal struct _GROUP_INFO_2
        {
            /// <summary>
            /// Name of the group.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string grpi2_name;

            /// <summary>
            /// Description of the group.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string grpi2_comment;

            /// <summary>
            /// Specifies the relative identifier of the group.
            /// </summary>
            internal uint grpi2_group_id;

            /// <summary>
            /// Specifies the attributes of the group at the time of the function call.
            /// </summary>
            internal uint grpi2_attributes;
        }

        /// <summary>
        /// Defines the struct _GROUP_USERS_INFO_0 which contains information about group users in Windows.
        /// </summary>
        /// <remarks>
        /// Equivalent to <see href="https://docs.microsoft.com/de-de/windows/win32/api/lmaccess/ns-lmaccess-group_users_info_0">GROUP_USERS_INFO_0</see>.
        /// </remarks>
        internal struct _GROUP_USERS_INFO_0
        {
            /// <summary>
            /// Name of the group that the user is in.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string grui0_name;
        }

        /// <summary>
        /// Specifies the user info states for Windows.
        /// </summary>
        /// <remarks>
        /// Equivalent to <see href="https://docs.microsoft.com/de-de/windows/win32/api/lmaccess/ns-lmaccess-user_info_3">USER_INFO_3</see>.
        /// </remarks>
        [Flags]
        internal enum UserInfoStates
        {
            Script                             = 0x0001,
            AccountDisable                     = 0x0002,
            HomedirRequired                    = 0x0008,
            LockOut                            = 0x0010,
            PasswdNotReqd                      = 0x0020,
            PasswdCantChange                   = 0x0040,
            EncryptedTextPasswordAllowed       = 0x0080,
            TempDuplicateAccount               = 0x0100,
            NormalAccount                      = 0x0200,
            InterdomainTrustAccount            = 0x0800,
            WorkstationTrustAccount            = 0x1000,
            ServerTrustAccount                 = 0x2000,
            DontExpirePasswd                   = 0x10000,
            MnsLogonAccount                    = 0x20000,
            SmartcardRequired                  = 0x40000,
            TrustedForDelegation               = 0x80000,
            NotDelegated                       = 0x100000,
            UseDesKeyOnly                      = 0x200000,
            DontRequirePreauth                 = 0x400000,
            PasswordExpired                    = 0x800000,
            TrustedToAuthenticateForDelegation = 0x1000000,
            NoAuthDataRequired                 = 0x2000000,
            PartialSecretsAccount              = 0x4000000,
            UseAesKeys                         = 0x8000000
        }

        /// <summary>
        /// Defines the struct _USER_INFO_3 which contains detailed information about a user in Windows.
        /// </summary>
        /// <remarks>
        /// Equivalent to <see href="https://docs.microsoft.com/de-de/windows/win32/api/lmaccess/ns-lmaccess-user_info_3">USER_INFO_3</see>.
        /// </remarks>
        internal struct _USER_INFO_3
        {
            /// <summary>
            /// Specifies a Unicode string that contains the name of the user account.
            /// The maximum length of the string is <see cref="LmcharsDefines.UNLEN"/> characters.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string usri3_name;
            /// <summary>
            /// This member should always be set to zero in the USER_INFO_3 structure. The API returns no
            /// indication whether a user account's password has been set, even though the password is retrieved in the query.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string usri3_password;
            /// <summary>
            /// Specifies how long, in seconds, the user password has been in effect.
            /// </summary>
            internal uint usri3_password_age;
            /// <summary>
            /// Specifies the privilege level of the user.
            /// </summary>
            internal uint usri3_priv;
            /// <summary>
            /// Specifies the path of the home directory of the user. The directory may not exist.
            /// The string can be empty.
            ///
            /// The value of the environment variable is expanded before the string is returned as the value of the
            /// USER_INFO_3 structure's <see cref="usri3_home_dir"/> member.
            /// For example, if the path defined for the HOME environment variable is %ROOTDRIVE%\HomeDir\,
            /// the function returns the expanded string C:\HomeDir\.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string usri3_home_dir;
            /// <summary>
            /// Specifies a comment associated with the account.
            /// The API ignores this field on domain controllers.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string usri3_comment;
            /// <summary>
            /// <see cref="UserInfoStates"/> field contains a set of bit flags that define the user's
            /// account status and properties.
            /// </summary>
            internal UserInfoStates usri3_flags;
            /// <summary>
            /// Specifies the path of the user's logon script (a batch file), which is run whenever the user logs on.
            /// The string can be empty.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string usri3_script_path;
            /// <summary>
            /// Currently reserved and must be null.
            /// </summary>
            internal uint usri3_auth_flags;
            /// <summary>
            /// Specifies the full name of the user. For example, Alex S. Smith. The string can be empty.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string usri3_full_name;
            /// <summary>
            /// Specifies a user-provided comment or description for the user.
            /// This value can be set with the <see href="https://docs.microsoft.com/de-de/windows/win32/api/lmaccess/nf-lmaccess-netuserset">NetUserSetInfo</see>
            /// function and retrieved with the <see href="https://docs.microsoft.com/de-de/windows/win32/api/lmaccess/nf-lmaccess-netuserseteinfo">NetUserGetInfo</see>
            /// function. However, only local administrators can change this value with the <see cref="NetUserSetInfo"/> or <see cref="NetUserSetEInfo"/> functions.
            /// The maximum length of the string is <see cref="LmcharsDefines.UNLEN"/> characters in length.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string usri3_usr_comment;
            /// <summary>
            /// Specifies parameters to pass to custom logon scripts.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string usri3_parms;
            /// <summary>
            /// Specifies a comma-separated list of computers that the user is permitted to log onto.
            /// A null list means the user can log onto all computers.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string usri3_workstations;
            /// <summary>
            /// A variable of type DWORD that specifies the date and time that the logon occurred.
            /// This value is stored as the number of seconds elapsed since midnight of January 1, 1970,
            /// Coordinated Universal Time (UTC).
            /// </summary>
            internal uint usri3_last_logon;
            /// <summary>
            /// Specifies the date and time that the logoff occurred.
            /// This value is stored as the number of seconds elapsed since midnight of January 1, 1970 UTC.
            /// If no logoff time has been set, this value is 0. If this value is <see cref="LmcharsDefines.TIMEQ_FOREVER"/>, the value is not applied.
            /// </summary>
            internal uint usri3_last_logoff;
            /// <summary>
            /// Specifies the date and time that the account expires.
            /// This value is stored as the number of seconds elapsed since midnight of January 1, 1970 UTC.
            /// If this value is <see cref="LmcharsDefines.TIMEQ_FOREVER"/>, the value is not applied.
            /// </summary>
            internal uint usri3_acct_expires;
            /// <summary>
            /// Specifies the maximum amount of disk space, in bytes, that the user can use.
            /// If this value is <see cref="LmcharsDefines.USER_MAXSTORAGE_UNLIMITED"/>, there is no limit
            /// on the amount of disk space the user can use.
            /// </summary>
            internal uint usri3_max_storage;
            /// <summary>
            /// Specifies the length of a time unit, in seconds.
            /// </summary>
            internal uint usri3_units_per_week;
            /// <summary>
            /// Logon hours that the user can access.
            /// </summary>
            internal IntPtr usri3_logon_hours;
            /// <summary>
            /// Specifies the number of incorrect logon attempts the user has made since the last successful logon.
            /// </summary>
            internal uint usri3_bad_pw_count;
            /// <summary>
            /// The number of times that the user has logged on successfully.
            /// If this value is <see cref="LmcharsDefines.USER_LOGON_COUNTER_UNITS_UNDEFINED"/>,
            /// the account has logon counting disabled and the actual user's logon count is not tracked.
            /// </summary>
            internal uint usri3_num_logons;
            /// <summary>
            /// Specifies the entity that the user logged onto.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string usri3_logon_server;
            /// <summary>
            /// Specifies the user's country code for Help files.
            /// </summary>
            internal uint usri3_country_code;
            /// <summary>
            /// Specifies the user's code page for Help files.
            /// </summary>
            internal uint usri3_code_page;
            /// <summary>
            /// Specifies the relative identifier associated with the user.
            /// </summary>
            internal uint usri3_user_id;
            /// <summary>
            /// Specifies the relative identifier of the global group the user has selected to use as its primary group.
            /// This member is used only for POSIX-compatible domains.
            /// </summary>
            /// <remarks>
            /// Windows Me/98/95:  This member is not supported. The <see href="https://docs.microsoft.com/de-de/windows/win32/api/lmaccess/nf-lmaccess-netuseradd">NetUserAdd</see> and
            /// <see href="https://docs.microsoft.com/de-de/windows/win32/api/lmaccess/nf-lmaccess-netuserset">NetUserSetInfo</see> functions can set this member only when adding a user account.
            /// </remarks>
            internal uint usri3_primary_group_id;
            /// <summary>
            /// Specifies the path to the user's profile. This structure can be set but not retrieved using the
            /// <see href="https://docs.microsoft.com/de-de/windows/win32/api/lmaccess/nf-lmaccess-netuserseteinfo">NetUserGetInfo</see>,
            /// <see href="https://docs.microsoft.com/de-de/windows/win32/api/lmaccess/nf-lmaccess-netuserset">NetUserSetInfo</see>,
            /// and <see href="https://docs.microsoft.com/de-de/windows/win32/api/lmaccess/nf-lmaccess-netuseradd">NetUserAdd</see> functions.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string usri3_profile;
            /// <summary>
            /// Specifies the drive letter assigned to the user's home directory for logon purposes.
            /// This member is a null-terminated string that contains the drive letter followed by a colon (:).
            /// There are no trailing backslashes (\).
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string usri3_home_dir_drive;
            /// <summary>
            /// Specifies the number of seconds right until the password expires.
            /// This value is a <see cref="LmcharsDefines.TIMEQ_FOREVER"/> if the password will not expire.
            /// </summary>
            internal uint usri3_password_expired;
        }

        /// <summary>
        /// Defines the struct _USER_MODALS_INFO_0 which contains global information for all users and groups in the database.
        /// </summary>
        /// <remarks>
        /// Equivalent to <see href="https://docs.microsoft.com/de-de/windows/win32/api/lmaccess/ns-lmaccess-user_modals_info_0">USER_MODALS_INFO_0</see>.
        /// </remarks>
        internal struct _USER_MODALS_INFO_0
        {
            internal uint usrmod0_min_passwd_len;
            internal uint usrmod0_max_passwd_age;
            internal uint usrmod0_min_passwd_age;
            internal uint usrmod0_force_logoff;
            internal uint usrmod0_password_hist_len;
        }

        /// <summary>
        /// Defines the struct USER_MODALS_INFO_3 which contains global information for all users and groups in the database.
        /// </summary>
        /// <remarks>
        /// Equivalent to <see href="https://docs.microsoft.com/de-de/windows/win32/api/lmaccess/ns-lmaccess-user_modals_info_3">USER_MODALS_INFO_3</see>.
        /// </remarks>
        internal struct _USER_MODALS_INFO_3
        {
            internal uint usrmod3_lockout_duration;
            internal uint usrmod3_lockout_observation_window;
            internal uint usrmod3_lockout_threshold;
        }

        /// <summary>
        /// Defines the struct WKSTA_INFO_100 which contains information about the computer,
        /// which includes the platform identifier, name, and the name of the domain or workgroup that the computer is a member of.
        /// </summary>
        /// <remarks>
        /// Equivalent to <see href="https://docs.microsoft.com/de-de/windows/win32/api/lmwksta/ns-lmwksta-wksta_info_100">WKSTA_INFO_100</see>.
        /// </remarks>
        internal struct _WKSTA_INFO_100
        {
            internal uint wki100_platform_id;
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string wki100_computername;
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string wki100_langroup;
            internal uint wki100_ver_major;
            internal uint wki100_ver_minor;
        }

        /// <summary>
        /// Results of a user logon.
        /// </summary>
        internal enum LogonUserResult
        {
            Success = 0,
            NoSuchUser = 1,
            WrongPassword = 2,
            InvalidPassword = 3,
            AccessDenied = 4,
            PasswordRestriction = 5,
            PasswordExpired = 6,
            NoSuchGroup = 7,
            AccountDisabled = 8,
            ConnectedOtherPassword = 9,
            CantAccessDomainInfo = 10,
            AccountLockedOut = 11,
            LogonFailure = 12
        }
        #endregion

        #region Methods

        /// <summary>
        /// Fills the information of the WKSTA_INFO_100 struct.
        /// </summary>
        /// <returns> The WKSTA_INFO_100 struct.</returns>
        internal _WKSTA_INFO_100 NetGetDomainInfo()
        {
            // The null server name queries the local workstation. Level 100 must match the
            // _WKSTA_INFO_100 layout read below.
            IntPtr buffer = IntPtr.Zero;
            int retVal = NetWkstaGetInfo(null, 100, out buffer);
            if (retVal != 0)
                throw new Win32Exception(retVal);

            return GetStructAndFreeBuffer<_WKSTA_INFO_100>(ref buffer);
        }

        /// <summary>
        /// Retrieves the name of an account domain controller or the primary domain controller (PDC).
        /// </summary>
        /// <returns> The name of the domain controller.</returns>
        internal string NetGetAnyDCName()
        {
            IntPtr buffer = IntPtr.Zero;
            // DomainControllerName is passed as the domain. The returned buffer holds a Unicode
            // string that must be freed with NetApiBufferFree.
            int retVal = NetGetAnyDCName(null, DomainControllerName, out buffer);
            if (retVal != 0)
                throw new Win32Exception(retVal);

            return GetStingAndFreeBuffer(ref buffer);
        }

        /// <summary>
        /// Reads level 3 (USER_INFO_3) for the user from DomainControllerMachine. A null or empty
        /// machine name means the local computer. Any nonzero NET_API_STATUS becomes a
        /// Win32Exception.
        /// </summary>
        internal _USER_INFO_3 NetUserGetInfo(string userName)
        {
            IntPtr buffer = IntPtr.Zero;
            int retVal = NetUserGetInfo(DomainControllerMachine, userName, 3, out buffer);
            if (retVal != 0)
                throw new Win32Exception(retVal);

            // The buffer is copied into a managed struct and freed right away, so string fields
            // stay valid after NetApiBufferFree.
            return GetStructAndFreeBuffer<_USER_INFO_3>(ref buffer);
        }

        protected abstract _GROUP_USERS_INFO_0[] UserGetGroupNames(string userName);

        internal bool UsePrimaryUserGroup { get; set; }

        internal string DomainControllerName { get; set; }
        internal string DomainControllerMachine { get; set; }

        internal event EventHandler<CheckUserGroupEventArgs> CheckUserGroup;

        /// <summary>
        /// Level 3 gives the lockout settings. A threshold of 0 means accounts are never locked
        /// out.
        /// </summary>
        internal _USER_MODALS_INFO_3 NetGetGlobalPasswortInfo()
        {
            IntPtr buffer = IntPtr.Zero;
            int retVal = NetUserModalsGet(DomainControllerMachine, 3, out buffer);
            if (retVal != 0)
                throw new Win32Exception(retVal);

            return GetStructAndFreeBuffer<_USER_MODALS_INFO_3>(ref buffer);
        }

        /// <summary>
        /// Level 0 gives password policy. usrmod0_max_passwd_age is in seconds, or TIMEQ_FOREVER
        /// when passwords never expire.
        /// </summary>
        internal _USER_MODALS_INFO_0 NetGetGlobalLogonInfo()
        {
            IntPtr buffer = IntPtr.Zero;
            int retVal = NetUserModalsGet(DomainControllerMachine, 0, out buffer);
            if (retVal != 0)
                throw new Win32Exception(retVal);

            return GetStructAndFreeBuffer<_USER_MODALS_INFO_0>(ref buffer);
        }

        internal _GROUP_USERS_INFO_0[] NetUserGetLocalGroupNames(string userName)
        {
            IntPtr buffer = IntPtr.Zero;
            uint entriesRead = 0, totalEntries = 0;
            // Null server means the local machine. Flags 0 return only direct local group
            // memberships. uint.MaxValue as prefmaxlen asks for all entries in one buffer, so
            // totalEntries equals the entries read on success.
            int retVal = NetUserGetLocalGroups(null, userName, 0, 0, out buffer, uint.MaxValue, out entriesRead, out totalEntries);
            if (retVal != 0)
                throw new Win32Exception(retVal);

            // totalEntries is used as the element count. This relies on prefmaxlen allowing the
            // whole list in one call.
            return GetStructArrayAndFreeBuffer<_GROUP_USERS_INFO_0>(ref buffer, (int)totalEntries);
        }

        internal _GROUP_USERS_INFO_0[] NetUserGetGroupNames(string userName)
        {
            IntPtr buffer = IntPtr.Zero;
            uint entriesRead = 0, totalEntries = 0;
            // Same one-buffer request as the local variant, but against DomainControllerMachine
            // for global groups.
            int retVal = NetUserGetGroups(DomainControllerMachine, userName, 0, out buffer, uint.MaxValue, out entriesRead, out totalEntries);
            if (retVal != 0)
                throw new Win32Exception(retVal);

            return GetStructArrayAndFreeBuffer<_GROUP_USERS_INFO_0>(ref buffer, (int)totalEntries);
        }

        internal _GROUP_INFO_2 NetGroupGetInfo(string groupName)
        {
            IntPtr buffer = IntPtr.Zero;
            int retVal = NetGroupGetInfo(DomainControllerMachine, groupName, 2, out buffer);
            if (retVal != 0)
                throw new Win32Exception(retVal);

            return GetStructAndFreeBuffer<_GROUP_INFO_2>(ref buffer);
        }

        /// <summary>
        /// Returns the name of the user's global group whose RID equals groupID, or an empty string
        /// when none matches. Each group costs one extra NetGroupGetInfo call, and any failing call
        /// throws.
        /// </summary>
        protected string FindDCUserClass(string userName, uint groupID)
        {
            _GROUP_USERS_INFO_0[] groups = NetUserGetGroupNames(userName);
            foreach (_GROUP_USERS_INFO_0 gr in groups)
            {
                _GROUP_INFO_2 info = NetGroupGetInfo(gr.grui0_name);
                if (info.grpi2_group_id == groupID)
                    return info.grpi2_name;
            }

            return string.Empty;
        }

        /// <summary>
        /// Asks CheckUserGroup handlers for each group in turn. The first group a handler marks
        /// IsValid wins, and a handler may replace GroupName. With no subscribers, or no accepted
        /// group, the result is empty.
        /// </summary>
        protected virtual string FindUserClass(string userName)
        {
            // No handler means no mapping is possible, so the group lookup is skipped entirely.
            if (CheckUserGroup == null)
                return string.Empty;

            _GROUP_USERS_INFO_0[] groups = UserGetGroupNames(userName);
            foreach (_GROUP_USERS_INFO_0 gr in groups)
            {
                // IsValid starts false for each group, so a handler must opt in explicitly.
                CheckUserGroupEventArgs args = new CheckUserGroupEventArgs { GroupName=gr.grui0_name, IsValid=false };
                CheckUserGroup.Invoke(this, args);

                if (args.IsValid)
                    return args.GroupName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds account state for one user. It throws for an empty name, for any failing NetApi
        /// call, and, when throwExe is set, for a user with no mapped user class.
        /// </summary>
        internal virtual WindowsUserInfo GetUserInfo(string bstrUserName, bool throwExe)
        { 
            if (string.IsNullOrEmpty(bstrUserName))
                throw new ArgumentNullException("userName");

            _USER_INFO_3 info = NetUserGetInfo(bstrUserName);
            string userClass = string.Empty;
            // UsePrimaryUserGroup maps by the primary group RID on the domain controller.
            // Otherwise the derived class's group list goes through the CheckUserGroup handlers.
            if (UsePrimaryUserGroup)
                userClass = FindDCUserClass(bstrUserName, info.usri3_primary_group_id);
            else
                userClass = FindUserClass(bstrUserName);
            // Non-short-circuit &, so both operands are evaluated. The result is the same as &&.
            if (string.IsNullOrEmpty(userClass) & throwExe)
                throw new Win32Exception(ERROR_NO_SUCH_GROUP);

            WindowsUserInfo userInfo = new WindowsUserInfo();
            userInfo.FullUserName = info.usri3_full_name;
            userInfo.Comment = info.usri3_comment;
            userInfo.UserGroup = userClass;
            userInfo.Deactivated = ((info.usri3_flags & UserInfoStates.AccountDisable) == UserInfoStates.AccountDisable);
            userInfo.Invalidated = ((info.usri3_flags & UserInfoStates.LockOut) == UserInfoStates.LockOut);
            // usri3_password_expired is nonzero when the password has expired, so the user must
            // change it before logging on.
            userInfo.MustChangePwd = info.usri3_password_expired != 0;
            // The account counts as active only when it is neither disabled, locked out, nor due a
            // password change.
            userInfo.Activated = !userInfo.Deactivated & !userInfo.Invalidated & !userInfo.MustChangePwd;

            _USER_MODALS_INFO_3 modals = NetGetGlobalPasswortInfo();
            // The unsigned subtraction is cast to int. Example: threshold 5, bad count 2 gives 3.
            // A threshold of 0 (no lockout) with 2 bad attempts wraps to 4294967294, which becomes
            // -2 as int.
            userInfo.RemainingLogOns = (int)(modals.usrmod3_lockout_threshold - info.usri3_bad_pw_count);

            _USER_MODALS_INFO_0 globalInfo = NetGetGlobalLogonInfo();
            // A domain-wide "never expires" policy reports 0 days.
            if (globalInfo.usrmod0_max_passwd_age == TIMEQ_FOREVER)
            {
                userInfo.RenewPassword = 0;
            }
            else if ((info.usri3_flags & UserInfoStates.DontExpirePasswd) == UserInfoStates.DontExpirePasswd)
            {
                // The account is exempt from expiry, so the full policy period in days is
                // reported. Example: 3628800 s / 86400 = 42.
                userInfo.RenewPassword = (int)(globalInfo.usrmod0_max_passwd_age / SECONDSPERDAY);
            }
            else
            {
                // The remaining seconds are cast to int before dividing, so this is integer
                // division. Example: max 3628800, age 864000 gives 32 days. An age larger than max
                // wraps in uint and gives a negative count.
                userInfo.RenewPassword = (int)(globalInfo.usrmod0_max_passwd_age - info.usri3_password_age) / SECONDSPERDAY;
            }

            // DateTime.MinValue stands for "account never expires".
            if (info.usri3_acct_expires == TIMEQ_FOREVER)
                userInfo.DeactivationTime = DateTime.MinValue;
            else
                userInfo.DeactivationTime = DateTime.FromOADate((info.usri3_acct_expires / (double)SECONDSPERDAY) + 25569);

            return userInfo;
        }

        internal virtual bool ChangePassword(string bstrUserName, string bstrOldPassword, string bstrNewPassword)
        {
            if (string.IsNullOrEmpty(bstrUserName))
                throw new ArgumentNullException("userName");

            // Any nonzero status from the API surfaces as a Win32Exception to the caller. The
            // method returns true only on success.
            NetUserChangePassword(bstrUserName, bstrOldPassword, bstrNewPassword);

            return true;
        }

        /// <summary>
        /// Checks credentials with an interactive LogonUser. The method maps failure codes to
        /// RemLogOnVerifySuccess and always closes any token it gets.
        /// </summary>
        internal virtual RemLogOnVerifySuccess VerifyUser(string bstrUserName, string bstrPassword)
        {
            if (string.IsNullOrEmpty(bstrUserName))
                throw new ArgumentNullException("userName");

            IntPtr phToken = IntPtr.Zero;
            try
            {
                // DomainControllerName is the domain for the logon. The token is only used to
                // prove the credentials and is closed in finally.
                if (!LogonUser(bstrUserName, DomainControllerName, bstrPassword, LogonType.Interactive, LogonProvider.Default, out phToken))
                {
                    // Reads the thread's last Win32 error, which SetLastError=true preserves from
                    // LogonUser.
                    RemLogOnVerifySuccess logonSuccess = Win32Error.HResultToLogonSuccess();
                    if (logonSuccess == RemLogOnVerifySuccess.InvalidPassword)
                    {
                        // check whether the account is locked out now
                        _USER_INFO_3 info = NetUserGetInfo(bstrUserName);
                        uint lockoutThreshold = NetGetGlobalPasswortInfo().usrmod3_lockout_threshold;
                        // The logon error only says the password was wrong. If this attempt
                        // reached the lockout threshold, it is reported as a lockout instead. A
                        // threshold of 0 means lockout is off.
                        if (lockoutThreshold != 0 && lockoutThreshold <= info.usri3_bad_pw_count)
                            logonSuccess = RemLogOnVerifySuccess.TooManyFailedLogOns;
                    }
                    return logonSuccess;
                }
            }
            catch (Win32Exception ex)
            {
                // Reached when a NetApi call (NetUserGetInfo or NetUserModalsGet) throws.
                RemLogOnVerifySuccess logonSuccess = Win32Error.HResultToLogonSuccess(ex.NativeErrorCode);
                if (logonSuccess == RemLogOnVerifySuccess.CantAccessDomainInfo)
                {
                    // An unreachable server clears DomainControllerMachine, so later NetApi calls
                    // target the local machine.
                    DomainControllerMachine = string.Empty;
                }
                return logonSuccess;
            }
            finally
            {
                // Closes the token on every path, including early returns and exceptions.
                if (phToken != IntPtr.Zero)
                    CloseHandle(phToken);
            }

            // user name and password are OK
            return RemLogOnVerifySuccess.Succeeded;
        }
        #region DllImport

        [DllImport(NetApi32Dll, EntryPoint = "NetWkstaGetInfo", SetLastError = true)]
        private static extern int NetWkstaGetInfo([MarshalAs(UnmanagedType.LPTStr)] string serverName, uint level, out IntPtr buffer);

        [DllImport(NetApi32Dll, EntryPoint = "NetGetAnyDCName", SetLastError = true)]
        private static extern int NetGetAnyDCName([MarshalAs(UnmanagedType.LPWStr)] string serverName,
            [MarshalAs(UnmanagedType.LPWStr)] string domainName, out IntPtr buffer);

        [DllImport(NetApi32Dll, EntryPoint = "NetApiBufferFree", SetLastError = true)]
        private static extern int NetApiBufferFree(IntPtr Buffer);

        [DllImport(NetApi32Dll, EntryPoint = "NetGroupGetInfo", SetLastError = true)]
        private static extern int NetGroupGetInfo([MarshalAs(UnmanagedType.LPWStr)] string serverName,
              [MarshalAs(UnmanagedType.LPWStr)] string groupname, uint level, out IntPtr buffer);

        [DllImport(NetApi32Dll, EntryPoint = "NetLocalGroupGetInfo", SetLastError = true)]
        private static extern int NetLocalGroupGetInfo([MarshalAs(UnmanagedType.LPWStr)] string serverName,
              [MarshalAs(UnmanagedType.LPWStr)] string groupname, uint level, out IntPtr buffer);

        [DllImport(NetApi32Dll, EntryPoint = "NetUserGetInfo", SetLastError = true)]
        private static extern int NetUserGetInfo([MarshalAs(UnmanagedType.LPWStr)] string servername,
           [MarshalAs(UnmanagedType.LPWStr)] string username, uint level, out IntPtr bufptr);

        [DllImport(NetApi32Dll, EntryPoint = "NetUserGetGroups", SetLastError = true)]
        private static extern int NetUserGetGroups([MarshalAs(UnmanagedType.LPWStr)] string servername,
            [MarshalAs(UnmanagedType.LPWStr)] string username, uint level,
            out IntPtr bufptr, uint prefmaxlen, out uint entriesread, out uint totalentries);

        [DllImport(NetApi32Dll, EntryPoint = "NetUserGetLocalGroups", SetLastError = true)]
        private static extern int NetUserGetLocalGroups([MarshalAs(UnmanagedType.LPWStr)] string servername,
            [MarshalAs(UnmanagedType.LPWStr)] string username, uint level, int flags,
            out IntPtr bufptr, uint prefmaxlen, out uint entriesread, out uint totalentries);

        [DllImport(NetApi32Dll, EntryPoint = "NetUserModalsGet", SetLastError = true)]
        private static extern int NetUserModalsGet([MarshalAs(UnmanagedType.LPWStr)] string serverName, uint level, out IntPtr buffer);

        [DllImport(NetApi32Dll, EntryPoint = "NetUserChangePassword", SetLastError = true)]
        private static extern int NetUserChangePassword([MarshalAs(UnmanagedType.LPWStr)] string domainname,
            [MarshalAs(UnmanagedType.LPWStr)] string username, [MarshalAs(UnmanagedType.LPWStr)] string oldpassword, [MarshalAs(UnmanagedType.LPWStr)] string newpassword);

        [DllImport(AdvApi32Dll, EntryPoint = "LogonUserW", SetLastError = true)]
        private static extern bool LogonUser([MarshalAs(UnmanagedType.LPWStr)] string userName, [MarshalAs(UnmanagedType.LPWStr)] string domainName, [MarshalAs(UnmanagedType.LPWStr)] string password,
            LogonType dwLogonType, LogonProvider dwLogonProvider, out IntPtr phToken);

        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "CloseHandle", ExactSpelling = true)]
        internal static extern int CloseHandle(IntPtr hObject);


        #endregion

        #region private
        private const string NetApi32Dll = "NetApi32.dll";
        private const string AdvApi32Dll = "ADVAPI32.DLL";
        private const string kernel32Dll = "kernel32.DLL";

        /// <summary>
        /// NetApi value meaning "never" or "unlimited" for time fields.
        /// </summary>
        private const uint TIMEQ_FOREVER = uint.MaxValue;
        private const int SECONDSPERDAY = 86400;
        private const int ERROR_NO_SUCH_GROUP = 1319;

        /// <summary>
        /// Copies the struct out before freeing. After NetApiBufferFree the native memory,
        /// including pointed-to strings, is invalid. Zeroing the ref prevents reuse of the freed
        /// pointer.
        /// </summary>
        private static T GetStructAndFreeBuffer<T>(ref IntPtr buffer)
        {
            T temp = (T)Marshal.PtrToStructure(buffer, typeof(T));
            NetApiBufferFree(buffer);
            buffer = IntPtr.Zero;
            return temp;
        }

        /// <summary>
        /// Reads arrayElements structs laid out back to back from buffer, then frees the whole
        /// block once.
        /// </summary>
        private static T[] GetStructArrayAndFreeBuffer<T>(ref IntPtr buffer, int arrayElements)
        {
            IntPtr pos = buffer;
            List<T> users = new List<T>();
            for (uint i = 0; i < arrayElements; i++)
            {
                T temp = (T)Marshal.PtrToStructure(pos, typeof(T));
                users.Add(temp);
                // Steps by the marshaled size of T, which must match the native element size for
                // the API level used.
                pos = pos + Marshal.SizeOf(typeof(T));
            }

            NetApiBufferFree(buffer);
            buffer = IntPtr.Zero;

            return users.ToArray();
        }

        private static string GetStingAndFreeBuffer(ref IntPtr buffer)
        {
            // Auto is Unicode on the Windows platforms this targets, matching the LPWStr the API
            // returns.
            string temp = Marshal.PtrToStringAuto(buffer);
            NetApiBufferFree(buffer);
            buffer = IntPtr.Zero;

            return temp;
        }

        /// <summary>
        /// Changes the password for a user on the specified server or domain controller.
        /// </summary>
        /// <param name="userName"> User logon name whose password is being changed.</param>
        /// <param name="oldPassword"> Old password.</param>
        /// <param name="newPassword"> New password.</param>
        internal void NetUserChangePassword(string userName, string oldPassword, string newPassword)
        {
            int retVal = NetUserChangePassword(DomainControllerMachine, userName, oldPassword, newPassword);
            if (retVal != 0)
                throw new Win32Exception(retVal);
        }

        #endregion

        #endregion
    }
}
