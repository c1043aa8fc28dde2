/*
 * Immutable outcome returned by IClient's Authenticate and CheckPLCSettings, carrying the success
 * flag, the allowed and denied rights, and the security-forced and user-manager flags.
 */
namespace FAST.UI.Auth
{
    public class LoginResults
    {
        #region Ctors and Initialization
        /// <summary>
        /// Each argument maps one-to-one onto a get-only property, so values cannot change after
        /// construction; the success flag comes last here but is assigned first.
        /// </summary>
        public LoginResults(UserRights allowedRights, UserRights deniedRights, bool isSecurityForced, bool isUserMgrActive, bool isLoginSucceeded)
        {
            IsLoginSucceeded = isLoginSucceeded;
            AllowedRights = allowedRights;
            DeniedRights = deniedRights;
            IsSecurityForced = isSecurityForced;
            IsUserMgrActive = isUserMgrActive;
        } 
        #endregion

        #region Public Properties
        public bool IsLoginSucceeded { get; }
        public UserRights AllowedRights { get; }
        public UserRights DeniedRights { get; }
        public bool IsSecurityForced { get; }
        public bool IsUserMgrActive { get; } 
        #endregion
    }
}
