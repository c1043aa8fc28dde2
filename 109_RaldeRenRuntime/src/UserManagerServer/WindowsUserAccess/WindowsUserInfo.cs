using RaldeRen.RemoteService;
using System;

namespace RaldeRen.Runtime.UserManagerServer.WindowsUserAccess
{           
    /// <summary>
    /// Responsible for providing info about a user account.
    /// </summary>
    internal class WindowsUserInfo
    {
        /// <summary> 
        /// Gets or sets the full name of the user.
        /// </summary>
        internal string FullUserName { get; set; }

        /// <summary> 
        /// Gets or sets a comment associated with the user account.
        /// </summary>
        internal string Comment { get; set; }

        /// <summary> 
        /// Gets or sets a value indicating whether the account has been deactivated as of today's date.
        /// </summary>
        internal bool Deactivated { get; set; }

        /// <summary> 
        /// Gets or sets a value indicating whether the account has been locked out.
        /// </summary>
        internal bool Invalidated { get; set; }

        /// <summary> 
        /// Gets or sets a value indicating whether the user needs to reset the account password.
        /// </summary>
        internal bool MustChangePwd { get; set; }

        /// <summary> 
        /// Gets or sets a value indicating whether the user account is active.
        /// </summary>
        internal bool Activated { get; set; }

        /// <summary> 
        /// Gets or sets the number of logon attempts that will occur before the account is locked out.
        /// </summary>
        internal int RemainingLogOns { get; set; }

        /// <summary> 
        /// Gets or sets the date on which the account will be automatically deactivated.
        /// </summary>
        internal DateTime DeactivationTime { get; set; }

        /// <summary> 
        /// Gets or sets the number of days the password is still valid.
        /// </summary>
        internal int RenewPassword { get; set; }

        /// <summary> 
        /// Gets or sets the name of the user group the user is assigned.
        /// </summary>
        internal string UserGroup { get; set; }
    }         
}
