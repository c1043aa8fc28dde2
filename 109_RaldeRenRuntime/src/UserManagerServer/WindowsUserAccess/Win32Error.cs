/*
 * Maps Win32 and network-management error codes to the remote service's result enums for logon
 * verification and password change. The constants name the codes that the switch statements
 * recognise, and IsUserNotFount tests for the two user-not-found codes. The parameterless
 * HResultToLogonSuccess reads the calling thread's last Win32 error before mapping it.
 * Unrecognised codes become MethodCallFailed for logon and PasswordFault for password change.
 */
using System.ComponentModel;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.UserManagerServer.WindowsUserAccess
{
    static class Win32Error
    {
        // https://learn.microsoft.com/en-us/windows/win32/debug/system-error-codes--0-499-
        // https://learn.microsoft.com/en-us/windows/win32/debug/system-error-codes--1500-1699-
        // https://learn.microsoft.com/en-us/windows/win32/debug/system-error-codes--2000-2999-
        // https://learn.microsoft.com/en-us/windows/win32/debug/network-management-error-codes
        internal const int S_OK = 0x00;
        internal const int NERR_BASE = 2100;

        internal const int ERROR_NO_SUCH_USER = 1317;
        internal const int ERROR_BAD_USERNAME = 2202;
        internal const int ERROR_INVALID_ACCOUNT_NAME = 1315;
        internal const int ERROR_LOGON_FAILURE = 1326;
        internal const int NERR_UserNotFound = 2221;

        internal const int ERROR_INVALID_PASSWORD = 86;
        internal const int NERR_PasswordTooShort = 2245;

        internal const int ERROR_ACCESS_DENIED = 5;

        internal const int ERROR_PASSWORD_RESTRICTION = 1325;
        internal const int ERROR_WRONG_PASSWORD = 1323;
        internal const int ERROR_PASSWORD_EXPIRED = 1330;
        internal const int ERROR_NO_SUCH_GROUP = 1319;
        internal const int ERROR_ACCOUNT_LOCKED_OUT = 1909;
        internal const int ERROR_ACCOUNT_EXPIRED = 1793;
        internal const int ERROR_ACCOUNT_DISABLED = 1331;
        internal const int ERROR_INVALID_LOGON_HOURS = 1328;
        internal const int ERROR_PASSWORD_MUST_CHANGE = 1907;

        internal const int ERROR_CONNECTED_OTHER_PASSWORD = 2108;

        internal const int ERROR_CANT_ACCESS_DOMAIN_INFO = 1351;

        // LDAP
        internal const int NERR_InvalidComputer = 2351;
        internal const int NERR_NotPrimary = 2226;

        /// <summary>
        /// Only NERR_UserNotFound and ERROR_NO_SUCH_USER count here. ERROR_BAD_USERNAME and
        /// ERROR_INVALID_ACCOUNT_NAME return false, even though HResultToLogonSuccess reports them
        /// as UnknownUser.
        /// </summary>
        internal static bool IsUserNotFount(int errorCode)
        {
            return (NERR_UserNotFound == errorCode || ERROR_NO_SUCH_USER == errorCode);
        }

        internal static RemLogOnVerifySuccess HResultToLogonSuccess()
        {
            // The parameterless Win32Exception constructor takes the thread's last Win32 error.
            // This method must therefore run directly after the failing native call, before
            // another call can overwrite that error.
            Win32Exception e = new Win32Exception();
            return HResultToLogonSuccess(e.NativeErrorCode);
        }

        /// <summary>
        /// NERR_PasswordTooShort is reported as OldPasswordInvalid. ERROR_ACCESS_DENIED and every
        /// unlisted code become PasswordFault, which ToChangePasswordResult later turns into
        /// MethodCallFailed. For example, NERR_UserNotFound gives UnknownUser.
        /// </summary>
        internal static RemVerifyPasswordSuccess HResultToRemChangePasswordSuccess(int hr)
        {
            switch (hr)
            {
                case S_OK:
                    return RemVerifyPasswordSuccess.Succeeded;

                case ERROR_ACCESS_DENIED:
                    return RemVerifyPasswordSuccess.PasswordFault;

                case ERROR_INVALID_PASSWORD:
                    return RemVerifyPasswordSuccess.OldPasswordInvalid;

                // Invalid-computer and not-primary errors are not attributed to the password or
                // user and become MethodCallFailed.
                case NERR_InvalidComputer:
                case NERR_NotPrimary:
                    return RemVerifyPasswordSuccess.MethodCallFailed;

                case NERR_UserNotFound:
                    return RemVerifyPasswordSuccess.UnknownUser;

                case NERR_PasswordTooShort:
                    return RemVerifyPasswordSuccess.OldPasswordInvalid;
                default:
                    return RemVerifyPasswordSuccess.PasswordFault;
            }
        }

        /// <summary>
        /// ERROR_LOGON_FAILURE and the account-state errors (disabled, expired, locked out, outside
        /// logon hours) all become UnknownUser. Access denied, must-change and other-password
        /// errors all become InvalidPassword. The caller cannot tell these causes apart from the
        /// result alone.
        /// </summary>
        internal static RemLogOnVerifySuccess HResultToLogonSuccess(int hr)
        {
            switch (hr)
            {
                case ERROR_NO_SUCH_USER:
                case ERROR_BAD_USERNAME:
                case ERROR_LOGON_FAILURE:
                case ERROR_INVALID_ACCOUNT_NAME:
                case NERR_UserNotFound:
                    return RemLogOnVerifySuccess.UnknownUser;

                case ERROR_INVALID_PASSWORD:
                case ERROR_WRONG_PASSWORD:
                case ERROR_PASSWORD_RESTRICTION:
                case NERR_PasswordTooShort:
                    return RemLogOnVerifySuccess.InvalidPassword;

                case S_OK:
                    return RemLogOnVerifySuccess.Succeeded;

                case ERROR_ACCESS_DENIED: // No CORRECT password, not Failure
                    return RemLogOnVerifySuccess.InvalidPassword;

                case ERROR_PASSWORD_EXPIRED:
                    return RemLogOnVerifySuccess.PasswordExpired;

                // A missing group is reported as NoCorrespondingLocalUserClass rather than as a
                // user or password problem.
                case ERROR_NO_SUCH_GROUP:
                    return RemLogOnVerifySuccess.NoCorrespondingLocalUserClass;

                case ERROR_INVALID_LOGON_HOURS:
                case ERROR_ACCOUNT_DISABLED:
                case ERROR_ACCOUNT_EXPIRED:
                case ERROR_ACCOUNT_LOCKED_OUT:
                    return RemLogOnVerifySuccess.UnknownUser;

                case ERROR_PASSWORD_MUST_CHANGE:
                    return RemLogOnVerifySuccess.InvalidPassword;
                case ERROR_CONNECTED_OTHER_PASSWORD:
                    return RemLogOnVerifySuccess.InvalidPassword;

                // Any code not listed above means the verification itself could not be carried
                // out.
                default:
                    return RemLogOnVerifySuccess.MethodCallFailed;
            }
        }
    }
}
