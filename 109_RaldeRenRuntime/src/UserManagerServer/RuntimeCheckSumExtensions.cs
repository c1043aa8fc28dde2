/*
 * Translates user-manager outcomes between remote enum types, reduces sets of nullable compliance
 * flags to a single pass or fail, and computes a user's runtime checksum. ToChangePasswordResult
 * maps a verification outcome onto the change-password result, and any value it does not list
 * becomes MethodCallFailed. The two IsValid overloads check their flags one by one, return at the
 * first failing flag and skip flags that are null. CalculateRuntimeCheckSumAsync adds
 * logon-history values from the storage handler to the user's own check string and hashes the
 * result. If any exception is thrown, it returns the stored checksum instead.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.UserManagerServer
{
    static class RuntimeCheckSumExtensions
    {
        #region Methods

        public static RemChangePasswordSuccess ToChangePasswordResult(this RemVerifyPasswordSuccess result)
        {
            // PasswordFault has no counterpart in the change-password result, so it is reported as
            // MethodCallFailed. Because Win32Error.HResultToRemChangePasswordSuccess turns
            // ERROR_ACCESS_DENIED into PasswordFault, that native code ends up as MethodCallFailed
            // here.
            switch (result)
            {
                case RemVerifyPasswordSuccess.PasswordFault:
                    return RemChangePasswordSuccess.MethodCallFailed;
                case RemVerifyPasswordSuccess.OldPasswordInvalid:
                    return RemChangePasswordSuccess.OldPasswordInvalid;
                case RemVerifyPasswordSuccess.UnknownUser:
                    return RemChangePasswordSuccess.UnknownUser;
                case RemVerifyPasswordSuccess.ViolatedPolicies:
                    return RemChangePasswordSuccess.ViolatedPolicies;
                case RemVerifyPasswordSuccess.MethodCallFailed:
                    return RemChangePasswordSuccess.MethodCallFailed;
                case RemVerifyPasswordSuccess.Succeeded:
                    return RemChangePasswordSuccess.Succeeded;
                case RemVerifyPasswordSuccess.CantAccessDomainInfo:
                    return RemChangePasswordSuccess.CantAccessDomainInfo;
                // A value not listed above, including an integer cast to the enum, gives
                // MethodCallFailed rather than an exception.
                default:
                    return RemChangePasswordSuccess.MethodCallFailed;
            }
        }

        /// <summary>
        /// For user names a present flag passes only when it is true, so an explicit false fails
        /// and null is skipped. For example, NameMaximumLength true with NameMinimumLength null
        /// gives true, while NameMinimumLength false gives false.
        /// </summary>
        public static bool IsValid(this RemUserCompliance compliance)
        {
            if (compliance.NameMaximumLength.HasValue)
            {
                if (!compliance.NameMaximumLength.Value)
                {
                    return false;
                }
            }
            if (compliance.NameMinimumLength.HasValue)
            {
                if (!compliance.NameMinimumLength.Value)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This overload uses the opposite sense to the user-name one: a present flag fails the
        /// check when it is true, and null flags are skipped. All thirteen flags must be false or
        /// null for the result to be true.
        /// </summary>
        public static bool IsValid(this RemPasswordCompliance compliance)
        {
            if (compliance.ForbiddenPassword.HasValue)
            {
                if (compliance.ForbiddenPassword.Value)
                {
                    return false;
                }
            }
            if (compliance.MaximumLengthExeeded.HasValue)
            {
                if (compliance.MaximumLengthExeeded.Value)
                {
                    return false;
                }
            }
            if (compliance.MaximumSubsequentEqualChars.HasValue)
            {
                if (compliance.MaximumSubsequentEqualChars.Value)
                {
                    return false;
                }
            }
            if (compliance.MinimumDiffCharsToPriorPW.HasValue)
            {
                if (compliance.MinimumDiffCharsToPriorPW.Value)
                {
                    return false;
                }
            }
            if (compliance.MinimumDifferentChars.HasValue)
            {
                if (compliance.MinimumDifferentChars.Value)
                {
                    return false;
                }
            }
            if (compliance.MinimumLengthExeeded.HasValue)
            {
                if (compliance.MinimumLengthExeeded.Value)
                {
                    return false;
                }
            }
            if (compliance.MustContainDigits.HasValue)
            {
                if (compliance.MustContainDigits.Value)
                {
                    return false;
                }
            }
            if (compliance.MustContainLetters.HasValue)
            {
                if (compliance.MustContainLetters.Value)
                {
                    return false;
                }
            }
            if (compliance.MustContainSpecialCharacters.HasValue)
            {
                if (compliance.MustContainSpecialCharacters.Value)
                {
                    return false;
                }
            }
            if (compliance.MustContainUpperandLowerCase.HasValue)
            {
                if (compliance.MustContainUpperandLowerCase.Value)
                {
                    return false;
                }
            }
            if (compliance.PasswordAgingCount.HasValue)
            {
                if (compliance.PasswordAgingCount.Value)
                {
                    return false;
                }
            }
            if (compliance.PasswordAgingTime.HasValue)
            {
                if (compliance.PasswordAgingTime.Value)
                {
                    return false;
                }
            }
            if (compliance.UserNameUnequalPassword.HasValue)
            {
                if (compliance.UserNameUnequalPassword.Value)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// If the storage handler is null or returns no history record, the checksum covers the
        /// user's check string alone. Any exception, whether from building the string, reading the
        /// history or hashing, is caught and the method returns user.Checksum unchanged. The caller
        /// therefore never sees the failure.
        /// </summary>
        public static async Task<int> CalculateRuntimeCheckSumAsync(this User user, IUserManagerStorageHandler storageHandler)
        {
            try
            {
                var checkString = user.GetCheckString();

                if (storageHandler != null)
                {
                    var userInfo = await storageHandler.GetUserHistoryAsync(user.Name).ConfigureAwait(false);
                    if (userInfo != null)
                    {
                        // Values are appended in a fixed order (first logon, invalidated-until,
                        // last logon, password-used-since, remaining logons) and formatted with
                        // the invariant culture, so the text does not depend on the server's
                        // locale. Changing the order or format changes the computed checksum for
                        // existing users. For example, if only FirstLogOn and RemainingLogOns = 3
                        // are set, the text is the base string, then the first-logon value, then
                        // "3"; missing values add nothing.
                        if (userInfo.FirstLogOn.HasValue)
                        {
                            checkString.Append(userInfo.FirstLogOn.Value.ToString(CultureInfo.InvariantCulture));
                        }

                        if(userInfo.InvalidatedUntil.HasValue)
                        {
                            checkString.Append(userInfo.InvalidatedUntil.Value.ToString(CultureInfo.InvariantCulture));
                        }

                        if (userInfo.LastLogOn.HasValue)
                        {
                            checkString.Append(userInfo.LastLogOn.Value.ToString(CultureInfo.InvariantCulture));
                        }

                        if (userInfo.PasswordUsedSince.HasValue)
                        {
                            checkString.Append(userInfo.PasswordUsedSince.Value.ToString(CultureInfo.InvariantCulture));
                        }

                        if (userInfo.RemainingLogOns.HasValue)
                        {
                            checkString.Append(userInfo.RemainingLogOns.Value.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }

                return checkString.ToString().CryptString();
            }
            catch
            {
                return user.Checksum;
            }
        }

        #endregion
    }
}
