/*
 * Translates the remote service's user state and log-on verification enums into the runtime's own
 * UserState and LogOnSuccess values through two switch-based extension methods. Neither throws: a
 * value with no matching case falls to a fixed default.
 */
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System.UserManagement;

namespace RaldeRen.Runtime.System.UserManagement
{
    public static class UserManagerEnumExtensions
    {
        /// <summary>
        /// Each named state maps to the UserState of the same name. Unknown and any unlisted value,
        /// such as a cast integer, give UserState.Unknown.
        /// </summary>
        public static UserState ToUserState(this RemUserStates state)
        {
            switch (state)
            {
                case RemUserStates.Deactivated:
                    return UserState.Deactivated;

                case RemUserStates.Active:
                    return UserState.Active;

                case RemUserStates.Invalidated:
                    return UserState.Invalidated;

                case RemUserStates.PasswordExpired:
                    return UserState.PasswordExpired;

                case RemUserStates.Unknown:
                default:
                    return UserState.Unknown;

            }
        }

        /// <summary>
        /// Most results map to the LogOnSuccess of the same name. Two have no counterpart and are
        /// folded into existing values, and anything unlisted reports MethodCallFailed.
        /// </summary>
        public static LogOnSuccess ToLogOnSuccess(this RemLogOnVerifySuccess result)
        {
            switch (result)
            {
                case RemLogOnVerifySuccess.MethodCallFailed:
                    return LogOnSuccess.MethodCallFailed;
                case RemLogOnVerifySuccess.UnknownUser:
                    return LogOnSuccess.UnknownUser;
                case RemLogOnVerifySuccess.InvalidPassword:
                    return LogOnSuccess.InvalidPassword;
                case RemLogOnVerifySuccess.Succeeded:
                    return LogOnSuccess.Succeeded;
                case RemLogOnVerifySuccess.UserDeactivated:
                    return LogOnSuccess.UserDeactivated;
                case RemLogOnVerifySuccess.PasswordExpired:
                    return LogOnSuccess.PasswordExpired;
                case RemLogOnVerifySuccess.TooManyFailedLogOns:
                    return LogOnSuccess.TooManyFailedLogOns;
                case RemLogOnVerifySuccess.RenewPassword:
                    return LogOnSuccess.RenewPassword;
                case RemLogOnVerifySuccess.NoCorrespondingLocalUserClass:
                    return LogOnSuccess.NoCorrespondingLocalUserClass;
                case RemLogOnVerifySuccess.CantAccessDomainInfo:
                    return LogOnSuccess.CantAccessDomainInfo;
                // ValidNWPassword is reported as plain Succeeded, so callers cannot tell it apart
                // from an ordinary successful log-on.
                case RemLogOnVerifySuccess.ValidNWPassword:
                    return LogOnSuccess.Succeeded;
                // NWPasswordExpired maps to UserDeactivated, not PasswordExpired, so callers see
                // it as a deactivated account.
                case RemLogOnVerifySuccess.NWPasswordExpired:
                    return LogOnSuccess.UserDeactivated;
                default:
                    return LogOnSuccess.MethodCallFailed;
            }
        }

    }
}
