using System;
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.UserManagement
{
    /// <summary>
    /// Interface for the SybeRen user manager.
    /// </summary>
    public interface IUserManager : ISystemManager
    {
        /// <summary>
        /// Returns with Info of the current user
        /// </summary>
        Task<RemUserInfo> GetCurrentUserAsync();

        /// <summary>
        /// Get the type of authorization system used.
        /// </summary>
        Task<RemAuthorizationSystemTypes> GetAuthorizationSystemAsync();

        /// <summary>
        /// Add new Rights
        /// </summary>
        /// <param name="newRights">The new rights to add.</param>
        Task<NamedResult<RemAddRightSuccess>[]> AddRightsAsync(RemRight[] newRights);

        /// <summary>
        /// Adds a User
        /// </summary>
        /// <param name="newUsers">The new user to add.</param>
        Task<RemAddUserResult> AddUserAsync(RemUserDefinition newUsers);

        /// <summary>
        /// Adds Usergroups
        /// </summary>
        /// <param name="groups">The groups to add.</param>
        Task<NamedResult<RemAddGroupSuccess>[]> AddUserGroupsAsync(RemUserGroup[] groups);

        /// <summary>
        /// Changes the password of a User
        /// </summary>
        /// <param name="userName">Name of the user to change the password.</param>
        /// <param name="newPassword">The new password.</param>
        /// <param name="oldPassword">The old password.</param>
        Task<RemChangePasswordResult> ChangePasswordAsync(string userName, string newPassword, string oldPassword);
        
        /// <summary>
        /// Changes existing rights.
        /// </summary>
        /// <param name="changedRights">The changed rights to set.</param>
        Task<NamedResult<RemChangeRightSuccess>[]> ChangeRightsAsync(RemRight[] changedRights);

        /// <summary>
        /// Change a User (except Password)
        /// </summary>
        /// <param name="changedUsers">The changed user.</param>
        Task<RemChangeUserResult> ChangeUserAsync(RemUserDefinition changedUsers);
        
        /// <summary>
        /// Changes usergroups.
        /// </summary>
        /// <param name="groups">The usergroup to set.</param>
        Task<NamedResult<RemChangeGroupSuccess>[]> ChangeUserGroupsAsync(RemUserGroup[] groups);
        
        /// <summary>
        /// Gets all Machine-Groups for a user.
        /// </summary>
        /// <param name="userName">The name of the user for whom to get the machine-groups.</param>
        Task<RemMGMachineGroup[]> GetMachineGroupsForUserAsync(string userName);

        /// <summary>
        /// Gets an access right.
        /// </summary>
        /// <param name="rightName">Name of the right to get.</param>
        Task<RemRight> GetRightAsync(string rightName);

        /// <summary>
        /// Gets all defined rights.
        /// </summary>
        Task<RemRight[]> GetRightsAsync();
        
        /// <summary>
        /// Returns the definition of a group
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        Task<RemUserGroup> GetUserGroupAsync(string groupName);

        /// <summary>
        /// Returns all user groups.
        /// </summary>
        Task<RemUserGroup[]> GetUserGroupsAsync();
        
        /// <summary>
        /// Gets all User-GroupNames on a machine.
        /// </summary>
        /// <param name="machineName">The name of the machine for which to get the user-groups.</param>
        Task<RemMGUserGroup[]> GetUserGroupsForMachineAsync(string machineName);
        
        /// <summary>
        /// Returns info of a user.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        Task<RemUserInfo> GetUserInfoAsync(string userName);

        /// <summary>
        /// Returns info of all users.
        /// </summary>
        Task<RemUserInfo[]> GetUsersAsync();
        
        /// <summary>
        /// Returns info of the members of a group.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        Task<RemUserInfo[]> GetUsersOfGroupAsync(string groupName);

        /// <summary>
        /// The active user logs off
        /// </summary>
        /// <param name="automaticByTime">True for autologoff</param>
        Task<bool> LogOffAsync(bool automaticByTime);
        
        /// <summary>
        /// A user logs on.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        Task<RemLogOnVerifySuccess> LogOnAsync(string userName, string password);

        /// <summary>
        /// A user logs on with optional code. Used, if userlogon
        /// is used with (automatic) rows
        /// </summary>
        /// <param name="newUser">name of user to logon</param>
        /// <param name="password">password of user to logon</param>
        /// <param name="code">optional key code to recognize row</param>
        Task<RemLogOnVerifySuccess> LogOnAsync(string newUser, string password, string code);
        
        /// <summary>
        /// A user logs on with a Code and a password.
        /// Normally used by RfId systems.
        /// </summary>
        /// <param name="code">The code for a User-Card (RfId).</param>
        /// <param name="password">The password.</param>
        Task<RemLogOnResult> LogOnWithCodeAsync(string code, string password);
        
        /// <summary>
        /// Deletes a Machine from Machine-Group-Table.
        /// </summary>
        /// <param name="machineName">The name of the machine to delete.</param>
        Task<bool> MGDeleteMachineAsync(string machineName);
        
        /// <summary>
        /// Deletes a User from Machine-Group-Table.
        /// </summary>
        /// <param name="userName">The name of the user to delete.</param>
        Task<bool> MGDeleteUserAsync(string userName);
        
        /// <summary>
        /// Deletes all entries in Machine-Group-Table that contain a certain Group-Name.
        /// </summary>
        /// <param name="groupName">Name of the group to remove.</param>
        Task<bool> MGDeleteUserGroupAsync(string groupName);

        /// <summary>
        /// Deletes a relation between a user and a machine in Machine-Group-Table.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="machineName">The name of the machine to delete.</param>
        /// <returns>True if a relation has been deleted.</returns>
        Task<bool> MGDeleteUserOnMachineAsync(string userName, string machineName);

        /// <summary>
        /// Remove access rights.
        /// </summary>
        /// <param name="rightNames">The names of the rights to remove.</param>
        Task<NamedResult<RemRemoveRightSuccess>[]> RemoveRightsAsync(string[] rightNames);

        /// <summary>
        /// Removes user groups.
        /// </summary>
        /// <param name="groupNames">The names of the groups to remove.</param>
        Task<NamedResult<RemRemoveGroupSuccess>[]> RemoveUserGroupsAsync(string[] groupNames);

        /// <summary>
        /// Removes users.
        /// </summary>
        /// <param name="userNames">The names of the users to remove.</param>
        Task<NamedResult<RemRemoveUserSuccess>[]> RemoveUsersAsync(string[] userNames);
        
        /// <summary>
        /// Changes Machine-Group relations for a certain user.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="machineAndGroups">All machine-group relations for the user. Machines may not be duplicate</param>
        Task<bool> SetMachineGroupsForUserAsync(string userName, RemMGMachineGroup[] machineAndGroups);

        /// <summary>
        /// Changes User-Group relations for a certain machine.
        /// </summary>
        /// <param name="machineName">The name of the machine.</param>
        /// <param name="userAndGroups">All user-group relations for the machine. Users may not be duplicate</param>
        Task<bool> SetUserGroupsForMachineAsync(string machineName, RemMGUserGroup[] userAndGroups);

        /// <summary>
        /// Verifies a password. No LogOn is done, only RaldeRen Userchecks are done (Active, Expired, ...)
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="oldPassword">The old password.</param>
        /// <param name="newPassword">The new password.</param>
        Task<RemVerifyPasswordResult> VerifyPasswordAsync(string userName, string oldPassword, string newPassword);

        /// <summary>
        /// Occurs, when access rights have changed.
        /// </summary>
        event EventHandler<RemRightsModifiedEventArgs> RightsModified;

        /// <summary>
        /// Occurs, when user groups were changed
        /// </summary>
        event EventHandler<RemGroupsModifiedEventArgs> GroupsModified;

        /// <summary>
        /// Occurs, when user info is changed.
        /// </summary>
        event EventHandler<RemUsersModifiedEventArgs> UsersModified;
        
        /// <summary>
        /// Verify User. No LogOn is done, only RaldeRen Userchecks are done (Active, Expired, ...)
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        /// <param name="code">The optional key code (e.g. row label).</param>
        Task<RemLogOnVerifySuccess> VerifyUserAsync(string userName, string password, string code);
    }

    /// <summary>
    /// Success of the logon process.
    /// </summary>
    public enum LogOnSuccess
    {
        /// <summary>
        /// Unknown user
        /// </summary>
        UnknownUser,

        /// <summary>
        /// Invalid password
        /// </summary>
        InvalidPassword,

        /// <summary>
        /// Logon succeeded
        /// </summary>
        Succeeded,

        /// <summary>
        /// User deactivated
        /// </summary>
        UserDeactivated,

        /// <summary>
        /// Password expired
        /// </summary>
        PasswordExpired,

        /// <summary>
        /// Too many failed logons
        /// </summary>
        TooManyFailedLogOns,

        /// <summary>
        /// Password must be renewed
        /// </summary>
        RenewPassword,
    
        /// <summary>
        /// No corresponding local user class, but another from same Domain for same user
        /// </summary>
        NoCorrespondingLocalUserClass,
    
        /// <summary>
        /// Couldn't access domain info
        /// </summary>
        CantAccessDomainInfo,

        /// <summary>
        /// Calling the logon method failed
        /// </summary>
        MethodCallFailed,
    }

    /// <summary>
    /// State of a user
    /// </summary>
    public enum UserState
    {
        /// <summary>
        /// User is logged off
        /// </summary>
        Deactivated,
        /// <summary>
        /// User has logged on
        /// </summary>
        Active,
        /// <summary>
        /// User is invalidated
        /// </summary>
        Invalidated,
        /// <summary>
        /// Password has expired
        /// </summary>
        PasswordExpired,
        /// <summary>
        /// Unknown state
        /// </summary>
        Unknown,
    }   
}
