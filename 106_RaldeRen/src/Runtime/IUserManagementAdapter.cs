namespace RaldeRen.Runtime
{
	using System;
	using System.Threading.Tasks;
	using RaldeRen.RemoteService;
	using RaldeRen.RuntimeManagement;

	/// <summary>
	/// Defines the adapter for the user management service.
	/// </summary>
	public interface IUserManagementAdapter
	{
		/// <summary>
		/// Logs on a user asynchronously. The outcome of the command is specified in the 'success' value of the structure
		/// returned. This could be one of the following:\n
		///    <UL>
		///       <LI>Unknown user name reason = InvalidUserCredentials</LI>
		///       <LI>Bad password reason = InvalidUserCredentials</LI>
		///       <LI>Successful with password about to expire reason = PasswordAboutToExpire</LI>
		///       <LI>Required password changing reason = PasswordNotYetValid</LI>
		///       <LI>Required second verification = SecondVerificationRequired</LI>
		///       <LI>Invalid code = InvalidUserCode</LI>
		///    </UL>
		/// Otherwise CodeRequried will be true and the user has to get a code and call method VerifyUserAsync. \n
		///    <UL>
		///       <LI>Only possible if user has a defined Code and Login with code is defined =
		/// LoginWithCodeOnly</LI>
		///       <LI>Invalid code = InvalidUserCode</LI>
		///       <LI>Successful with password about to expire = success, PasswordAboutToExpire</LI>
		///       <LI>Required password changing = success, PasswordNotYetValid</LI>
		///       <LI>Successful = success</LI>
		///       </UL>
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemLogOnVerifySuccess> LogOnAsync(RemClientInformation clientInfo, string newUser, string password, string code);

		/// <summary>
		/// Log on action by using a code instead of password according to the settings in the project or null
		/// if no code is specified.
		/// </summary>
		/// <param name="code">
		/// The code.
		/// </param>
		/// <param name="password">
		/// The password is ignored.
		/// </param>
		/// <returns>
		/// Success and reason where SucceededLogOn is set according to the settings in the project.
		/// </returns>
		Task<RemLogOnResult> LogOnWithCodeAsync(RemClientInformation clientInfo, string code, string password);

		/// <summary>
		/// Logs off the current user or NobodyUser asynchronously.\n\n
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> LogOffAsync(RemClientInformation clientInfo, bool automaticByTime);

		/// <summary>
		/// Asynchronously adds a new user to an RaldeRen Manager Gateway. The return properties contain the number of successfully added users and specify which users were
		/// successfully or unsuccessfully added. The emitter is expected to have the right to add a user.\n
		/// The arguments values are checked by the RaldeRen Manager Gateway to satisfy its needs.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemAddUserResult> AddUserAsync(RemClientInformation clientInfo, RemUserDefinition newUsers);

		/// <summary>
		/// Asynchronously adds new rights to the specified RaldeRen Manager Gateway. The successfully added rights and the unsuccessfully added
		/// are specified in the returning properties. The emitter is expected to have the right to add a right.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<NamedResult<RemAddRightSuccess>[]> AddRightsAsync(RemClientInformation clientInfo, RemRight[] newRights);

		/// <summary>
		/// Asynchronously adds new groups to the specified RaldeRen Manager Gateway. The emitter will be assigned as the
		/// leader of the emitted groups in case no leaders are specified. The emitter is expected to have the right to add a group.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<NamedResult<RemAddGroupSuccess>[]> AddUserGroupsAsync(RemClientInformation clientInfo, RemUserGroup[] group);

		/// <summary>
		/// Asynchronously changes the password of a user - could be called by all users, the administrator
		/// (user with right to change password) and the leaders of user groups.
		/// The password has to fit the password rules.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemChangePasswordResult> ChangePasswordAsync(RemClientInformation clientInfo, string userName, string newPassword, string oldPassword);

		/// <summary>
		/// Asynchronously changes the properties of the specified users. The emitter can only modify the users of the groups he is assigned as the leader.
		/// Only users within the same authorization system are allowed to be changed at the same time.\n\n
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemChangeUserResult> ChangeUserAsync(RemClientInformation clientInfo, RemUserDefinition changedUsers);

		/// <summary>
		/// Asynchronously changes the configuration of the specified rights of the specified RaldeRen Manager Gateway.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<NamedResult<RemChangeRightSuccess>[]> ChangeRightsAsync(RemClientInformation clientInfo, RemRight[] changedRights);

		/// <summary>
		/// Asynchronously changes the properties of the specified group of the specified RaldeRen Manager Gateway.
		/// The emitter is expected to have the right to change a group.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<NamedResult<RemChangeGroupSuccess>[]> ChangeUserGroupsAsync(RemClientInformation clientInfo, RemUserGroup[] groups);

		/// <summary>
		/// Removes the specified users from the specified storage asynchronously.\n
		/// The specific user NobodyUser can not be removed.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<NamedResult<RemRemoveUserSuccess>[]> RemoveUsersAsync(RemClientInformation clientInfo, string[] userNames);

		/// <summary>
		/// Removes specified rights from the specified storage asynchronously.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<NamedResult<RemRemoveRightSuccess>[]> RemoveRightsAsync(RemClientInformation clientInfo, string[] rightNames);

		/// <summary>
		/// Asynchronously removes specified groups from the specified storage.\n
		/// The group can be removed only if all references to the group are removed first.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<NamedResult<RemRemoveGroupSuccess>[]> RemoveUserGroupsAsync(RemClientInformation clientInfo, string[] groupNames);

		/// <summary>
		/// Informs about a change of rights.
		/// </summary>
		event EventHandler<RemRightsModifiedEventArgs> RightsModified;

		/// <summary>
		/// Informs about a change of groups.
		/// </summary>
		event EventHandler<RemGroupsModifiedEventArgs> GroupsModified;

		/// <summary>
		/// Informs about a change of users.
		/// </summary>
		event EventHandler<RemUsersModifiedEventArgs> UsersModified;

		/// <summary>
		/// Verifies a user asynchronously without logging on. The current logged on user will not be changed.\n
		/// To log on a user see page <see cref="LogOnAsync"/>.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemLogOnVerifySuccess> VerifyUserAsync(RemClientInformation clientInfo, string userName, string password, string code);

		/// <summary>
		/// Verifies the password of the user and the policy for the new password without logging this user. The new password has to fit the password rule.
		/// If the new password fits the rule, the verify password will always succeed as well.\n
		/// If the setting in project properties 'Permit empty password' is set to true,
		/// empty passwords can be successfully checked.\n
		/// Do note: If the user doesn't exist an exception will be thrown!
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemVerifyPasswordResult> VerifyPasswordAsync(RemClientInformation clientInfo, string userName, string oldPassword, string newPassword);

		/// <summary>
		/// Retrieves asynchronously the properties of the specified user from the specified storage.\n
		/// The returned user is assigned to a group.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemUserInfo> GetUserInfoAsync(RemClientInformation clientInfo, string userName);

		/// <summary>
		/// Retrieves asynchronously an array of information for users from the specified storage.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemUserInfo[]> GetUsersAsync(RemClientInformation clientInfo);

		/// <summary>
		/// Retrieves asynchronously an array of information of users of the specified user group. UserId and NewPassword are set to Null.\n
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemUserInfo[]> GetUsersOfGroupAsync(RemClientInformation clientInfo, string groupName);

		/// <summary>
		/// Retrieves asynchronously information of the specified group from the specified storage.\n
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemUserGroup> GetUserGroupAsync(RemClientInformation clientInfo, string groupName);

		/// <summary>
		/// Retrieves asynchronously information of the existing groups from the specified storage.\n
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemUserGroup[]> GetUserGroupsAsync(RemClientInformation clientInfo);

		/// <summary>
		/// Retrieves asynchronously information about the specified right from the specified storage.\n
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRight> GetRightAsync(RemClientInformation clientInfo, string rightName);

		/// <summary>
		/// Retrieves asynchronously an array of all rights from the specified storage.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRight[]> GetRightsAsync(RemClientInformation clientInfo);

		/// <summary>
		/// Retrieves asynchronously the selected authorization system.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemAuthorizationSystemTypes> GetAuthorizationSystemAsync();

		/// <summary>
		/// Gets the machine-group-dependencies of the indicated user of the specified server asynchronously.\n\n
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemMGMachineGroup[]> GetMachineGroupsForUserAsync(RemClientInformation clientInfo, string userName);

		/// <summary>
		/// Gets the user-group-dependencies of the specified machine of the specified server asynchronously.
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemMGUserGroup[]> GetUserGroupsForMachineAsync(RemClientInformation clientInfo, string machineName);

		/// <summary>
		/// Deletes a machine from its group dependencies of the indicated server asynchronously.\n\n
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> MGDeleteMachineAsync(RemClientInformation clientInfo, string machineName);

		/// <summary>
		/// Deletes a user from its machine dependencies of the indicated server asynchronously.\n\n
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> MGDeleteUserAsync(RemClientInformation clientInfo, string userName);

		/// <summary>
		/// Deletes the specified user group of the indicated server asynchronously.\n
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> MGDeleteUserGroupAsync(RemClientInformation clientInfo, string groupName);

		/// <summary>
		/// Removes a user with a specified machine from its machine-group-dependencies
		/// of the indicated server asynchronously.\n
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> MGDeleteUserOnMachineAsync(RemClientInformation clientInfo, string userName, string machineName);

		/// <summary>
		/// Sets the machine-group-dependencies of the indicated user of the specified server asynchronously.\n\n
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> SetMachineGroupsForUserAsync(RemClientInformation clientInfo, string userName, RemMGMachineGroup[] machineAndGroups);

		/// <summary>
		/// Sets the user-group-dependencies of the indicated machine of the specified server asynchronously.\n\n
		///
		/// If the user management service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> SetUserGroupsForMachineAsync(RemClientInformation clientInfo, string machineName, RemMGUserGroup[] userAndGroups);
	}
}
