#region Using Directives

using RaldeRen.CFInteroperability;
using RaldeRen.Runtime.Security;
using RaldeRen.Runtime.UserManagerServer;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement;
using RaldeRen.RuntimeManagement.Diagnostics;
using RaldeRen.Diagnostics;

using System;
using System.Threading.Tasks;
using System.Linq;
using System.Diagnostics;

#if !(COMPACTFRAMEWORK)
#endif

#endregion // Using Directives


namespace RaldeRen.Runtime
{
    /// <summary>
    /// Represents the server adapter. This class is automatically instanciated when the
    /// runtime library is loaded.
    /// </summary>
    public sealed partial class ServerAdapter : 
        IServerAdapter,
        IProjectAdapter,
        IStorageHandlerManagerAdapter,
        IVariablesAdapter,
        ILanguageAdapter,
        IAlarmAdapter,
        ITrendAdapter,
        IRecipeAdapter,
        IUserManagementAdapter,
        ILoggingAdapter,
        IAdapterProjectDataBase,
        IRuntimeControlExecution,
        ILocalServerAdapter,
        IDisposable,
        IServerAdapterDebugTrace,
        IServerProjectDiagnostics,
        IVariablesDiagnostics,
        IDataAccessDiagnostics,
        IAlarmDiagnostics,
        IDeviceDriverDiagnostics,
        IServerProjectDiagnosticsAsync,
        IVariablesDiagnosticsAsync,
        IDataAccessDiagnosticsAsync,
        IAlarmDiagnosticsAsync,
        IDeviceDriverDiagnosticsAsync
    {
        #region UserManager API

        /// <summary>
        /// Returns all user informations.
        /// </summary>
        /// <returns>User info.</returns>
        public Task<RemUserInfo[]> GetUsersAsync(RemClientInformation clientInfo)
        {
            return CallRuntimeFunctionAsync(userManager, runtime => runtime.GetUsersAsync(), nameof(GetUsersAsync));
        }

        /// <summary>
        /// Returns all user informations from a specific group.
        /// </summary>
        /// <param name="groupName">Group name as string.</param>
        /// <returns>User info array.</returns>
        public async Task<RemUserInfo[]> GetUsersOfGroupAsync(RemClientInformation clientInfo, string groupName)
        {
            var allUsers = await CallRuntimeFunctionAsync(userManager, runtime => runtime.GetUsersAsync(), nameof(GetUsersOfGroupAsync)).ConfigureAwait(false);

            return string.IsNullOrEmpty(groupName) ? allUsers : allUsers.Where(usr => usr.Group == groupName).ToArray();
        }

        /// <summary>
        /// Verifies the given user in the local userlist or via Win32 administration.
        /// </summary>
        /// <param name="strUser">User name.</param>
        /// <param name="strPassword">Password of user.</param>
        /// <param name="strCode">Logon code alternative to username.</param>
        /// <returns><see langword="true"/> if user can be verified.</returns>
        public Task<RemLogOnVerifySuccess> VerifyUserAsync(RemClientInformation clientInfo, string strUser, string strPassword, string strCode)
        {
            strPassword = CryptoHelper.Decrypt(strPassword);

            return CallRuntimeFunctionAsync(userManager, runtime => runtime.VerifyUserAsync(strUser, clientInfo.MachineName, strPassword, strCode), nameof(VerifyUserAsync));
        }

        /// <summary>
        /// Verifies the given password for a user in the local userlist.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="oldPassword">User password.</param>
        /// <param name="newPassword">Candidated new password.</param>
        /// <returns><see langword="true"/> if password is verified.</returns>
        public Task<RemVerifyPasswordResult> VerifyPasswordAsync(RemClientInformation clientInfo, string userName, string oldPassword, string newPassword)
        {
            oldPassword = CryptoHelper.Decrypt(oldPassword);
            newPassword = CryptoHelper.Decrypt(newPassword);

            return CallRuntimeFunctionAsync(userManager, runtime => runtime.VerifyPasswordAsync(userName, oldPassword, newPassword), nameof(VerifyPasswordAsync));
        }

        /// <summary>
        /// Loggs the given user in the local user list or via Win32 administration.
        /// </summary>
        /// <param name="strUser">User name.</param>
        /// <param name="strPassword">Password of user.</param>
        /// <param name="strCode">Logon code alternative to username.</param>
        /// <returns><see langword="true"/> if user name and password are correct.</returns>
        public Task<RemLogOnVerifySuccess> LogOnAsync(RemClientInformation clientInfo, string strUser, string strPassword, string strCode)
        {
            strPassword = CryptoHelper.Decrypt(strPassword);

            return CallRuntimeFunctionAsync(userManager, runtime => runtime.LogOnAsync(strUser, clientInfo.MachineName, strPassword, strCode), nameof(LogOnAsync));
        }

        /// <summary>
        /// Loggs the user, who is identified by its code, in the local userlist or via Win32
        /// administration.
        /// </summary>
        /// <param name="strCode">Current code.</param>
        /// <param name="strPassword">Password of user.</param>
        /// <returns>Struct that contains information about success.</returns>
        public Task<RemLogOnResult> LogOnWithCodeAsync(RemClientInformation clientInfo, string strCode, string strPassword)
        {
            strPassword = CryptoHelper.Decrypt(strPassword);

            return CallRuntimeFunctionAsync(userManager, runtime => runtime.LogOnWithCodeAsync(strCode, clientInfo.MachineName, strPassword), nameof(LogOnWithCodeAsync));
        }

        /// <summary>
        /// Logs out the given user in the local user list or via Win32 administration.
        /// </summary>
        /// <returns><see langword="true"/> if log out was successful.</returns>
        public Task<bool> LogOffAsync(RemClientInformation clientInfo, bool bAuto)
        {
            return CallRuntimeFunctionAsync(userManager, async runtime =>
            {
                await runtime.LogOffAsync(clientInfo.MachineName, clientInfo.CurrentUser, bAuto).ConfigureAwait(false);
                
                return true;
            }, nameof(LogOffAsync));
        }

        /// <summary>
        /// Adds the given new usergroup to the local list.
        /// </summary>
        /// <param name="groups">New usergroup data.</param>
        /// <returns>
        /// <see langword="true"/> if adding group succeeded or <see langword="false"/> if not.
        /// </returns>
        public Task<NamedResult<RemAddGroupSuccess>[]> AddUserGroupsAsync(RemClientInformation clientInfo, RemUserGroup[] groups)
        {
            return CallRuntimeFunctionAsync(userManager, runtime => runtime.AddUserGroupsAsync(clientInfo.CurrentUser, clientInfo.MachineName, groups), nameof(AddUserGroupsAsync));
        }

        /// <summary>
        /// Deletes the given usergroups from the local list.
        /// </summary>
        /// <param name="groupNames">Names of the user groups that should be deleted.</param>
        /// <returns>
        /// <see langword="true"/> if deletion was successful or <see langword="false"/> if not.
        /// </returns>
        public Task<NamedResult<RemRemoveGroupSuccess>[]> RemoveUserGroupsAsync(RemClientInformation clientInfo, string[] groupNames)
        {
            return CallRuntimeFunctionAsync(userManager, runtime => runtime.RemoveUserGroupsAsync(clientInfo.CurrentUser, clientInfo.MachineName, groupNames), nameof(RemoveUserGroupsAsync));
        }

        /// <summary>
        /// Changes the given user groups in the local list.
        /// </summary>
        /// <param name="groups">Struct containing changed usergroup data.</param>
        /// <returns>
        /// <see langword="true"/> if changing the usergroup succeeded or <see langword="false"/> if
        /// not.
        /// </returns>
        public Task<NamedResult<RemChangeGroupSuccess>[]> ChangeUserGroupsAsync(RemClientInformation clientInfo, RemUserGroup[] groups)
        {
            return CallRuntimeFunctionAsync(userManager, runtime => runtime.ChangeUserGroupsAsync(clientInfo.CurrentUser, clientInfo.MachineName, groups), nameof(ChangeUserGroupsAsync));
        }

        /// <summary>
        /// Returns the user group with the given name.
        /// </summary>
        /// <param name="groupName">Group name as string.</param>
        /// <returns>User group struct.</returns>
        public Task<RemUserGroup> GetUserGroupAsync(RemClientInformation clientInfo, string groupName)
        {
            return CallRuntimeFunctionAsync(userManager, runtime => runtime.GetUserGroupAsync(groupName), nameof(GetUserGroupAsync));
        }

        /// <summary>
        /// Returns all user groups.
        /// </summary>
        /// <returns>Array of user group structs.</returns>
        public Task<RemUserGroup[]> GetUserGroupsAsync(RemClientInformation clientInfo)
        {
            return CallRuntimeFunctionAsync(userManager, runtime => runtime.GetUserGroupsAsync(), nameof(GetUserGroupsAsync));
        }

        /// <summary>
        /// Adds the given new userright to the local list.
        /// </summary>
        /// <param name="newRights">New right data.</param>
        /// <returns>
        ///  <see langword="true"/> if adding right succeeded or <see langword="false"/> if not.
        /// </returns>
        public Task<NamedResult<RemAddRightSuccess>[]> AddRightsAsync(RemClientInformation clientInfo, RemRight[] newRights)
        {
            return CallRuntimeFunctionAsync(userManager, runtime => runtime.AddRightsAsync(clientInfo.CurrentUser, clientInfo.MachineName, newRights), nameof(AddRightsAsync));
        }

        /// <summary>
        /// Changes the given userrights in the local list.
        /// </summary>
        /// <param name="changedRights">User rights that should be changed.</param>
        /// <returns>
        /// <see langword="true"/> if changing the right succeeded or <see langword="false"/> if not.
        /// </returns>
        public Task<NamedResult<RemChangeRightSuccess>[]> ChangeRightsAsync(RemClientInformation clientInfo, RemRight[] changedRights)
        {
            return CallRuntimeFunctionAsync(userManager, runtime => runtime.ChangeRightsAsync(clientInfo.CurrentUser, clientInfo.MachineName, changedRights), nameof(ChangeRightsAsync));
        }

        /// <summary>
        /// Deletes the given userright from the local list.
        /// </summary>
        /// <param name="rightNames">Names of the user rights that should be deleted.</param>
        /// <returns>
        /// <see langword="true"/> if deletion was successful or <see langword="false"/> if not.
        /// </returns>
        public Task<NamedResult<RemRemoveRightSuccess>[]> RemoveRightsAsync(RemClientInformation clientInfo, string[] rightNames)
        {
            return CallRuntimeFunctionAsync(userManager, runtime => runtime.RemoveRightsAsync(clientInfo.CurrentUser, clientInfo.MachineName, rightNames), nameof(RemoveRightsAsync));
        }

        /// <summary>
        /// Returns the userright with the given name.
        /// </summary>
        /// <param name="rightName">Userright name.</param>
        /// <returns>User right struct.</returns>
        public Task<RemRight> GetRightAsync(RemClientInformation clientInfo, string rightName)
        {
            return CallRuntimeFunctionAsync(userManager, runtime => runtime.GetUserRightAsync(rightName), nameof(GetRightAsync));
        }

        /// <summary>
        /// Returns all userrights.
        /// </summary>
        /// <returns>Array of user right structs.</returns>
        public Task<RemRight[]> GetRightsAsync(RemClientInformation clientInfo)
        {
            return CallRuntimeFunctionAsync(userManager, runtime => runtime.GetUserRightsAsync(), nameof(GetRightsAsync));
        }

        #endregion

        #region MachineGroups

        #region MachineGroups API

        /// <summary>
        /// Sets user and groups for a machine.
        /// </summary>
        /// <param name="machineName"> Name of machine for setting user groups.</param>
        /// <param name="userAndGroups">Array of user and groups.</param>
        public Task<bool> SetUserGroupsForMachineAsync(RemClientInformation clientInfo, string machineName, RemMGUserGroup[] userAndGroups)
        {
            return CallRuntimeAction(machineGroups, runtime => runtime.SetUserGroupsForMachine(machineName, userAndGroups), nameof(SetUserGroupsForMachineAsync));
        }

        /// <summary>
        /// Sets the machine groups for a user.
        /// </summary>
        /// <param name="userName"> Name of user.</param>
        /// <param name="groupAndMachines">Array of group and machines.</param>
        public Task<bool> SetMachineGroupsForUserAsync(RemClientInformation clientInfo, string userName, RemMGMachineGroup[] groupAndMachines)
        {
            return CallRuntimeAction(machineGroups, runtime => runtime.SetMachineGroupsForUser(userName, groupAndMachines), nameof(SetMachineGroupsForUserAsync));
        }

        /// <summary>
        /// Gets the user groups for a machine.
        /// </summary>
        /// <param name="machineName">Name of the machine to collect the user groups.</param>
        public Task<RemMGUserGroup[]> GetUserGroupsForMachineAsync(RemClientInformation clientInfo, string machineName)
        {
            return CallRuntimeFunction(machineGroups, runtime => runtime.GetUserGroupsForMachine(machineName), nameof(GetUserGroupsForMachineAsync));
        }

        /// <summary>
        /// Gets the machine group for user.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        public Task<RemMGMachineGroup[]> GetMachineGroupsForUserAsync(RemClientInformation clientInfo, string userName)
        {
            return CallRuntimeFunction(machineGroups, runtime => runtime.GetMachineGroupsForUser(userName), nameof(GetMachineGroupsForUserAsync));
        }

        /// <summary>
        /// Deletes the user on machine.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="machineName">Name of the machine.</param>
        public Task<bool> MGDeleteUserOnMachineAsync(RemClientInformation clientInfo, string userName, string machineName)
        {
            return CallRuntimeAction(machineGroups, runtime => runtime.DeleteUserFromMachine(userName, machineName), nameof(MGDeleteUserOnMachineAsync));
        }

        /// <summary>
        /// Deletes the machine.
        /// </summary>
        /// <param name="machineName">Name of the machine.</param>
        public Task<bool> MGDeleteMachineAsync(RemClientInformation clientInfo, string machineName)
        {
            return CallRuntimeAction(machineGroups, runtime => runtime.DeleteMachine(machineName), nameof(MGDeleteMachineAsync));
        }

        /// <summary>
        /// Deletes the user group.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        public Task<bool> MGDeleteUserGroupAsync(RemClientInformation clientInfo, string groupName)
        {
            return CallRuntimeAction(machineGroups, runtime => runtime.DeleteUserGroup(groupName), nameof(MGDeleteUserGroupAsync));
        }

        /// <summary>
        /// Deletes the user.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        public Task<bool> MGDeleteUserAsync(RemClientInformation clientInfo, string userName)
        {
            return CallRuntimeAction(machineGroups, runtime => runtime.DeleteUser(userName), nameof(MGDeleteUserAsync));
        }

        #endregion // MachineGroups API

        #endregion // MachineGroups

        #region RemUser.RemObject

        /// <summary>
        /// User management inner class for passing rightsmodified event or forwarding to
        /// remword.dll. Affected Functions: AddRightAsync, ChangeRightAsync, RemoveRightAsync
        /// </summary>
        private void userManager_RightsModified(object sender, RemRightsModifiedEventArgs e)
        {
            ForwardEvent(RightsModified, () => { return e; }, nameof(userManager_RightsModified));
        }

        /// <summary>
        /// User management inner class for passing groupsmodified event or forwarding to
        /// remworld.dll. Affected Functions: AddUserGroupAsync, ChangeUserGroupAsync,
        /// RemoveUserGroupAsync
        /// </summary>
        private void userManager_GroupsModified(object sender, RemGroupsModifiedEventArgs e)
        {
            ForwardEvent(GroupsModified, () => { return e; }, nameof(userManager_GroupsModified));
        }

        /// <summary>
        /// User management inner class for passing usersmodified event or forwarding to
        /// remworld.dll.
        /// </summary>
        private void userManager_UsersModified(object sender, RemUsersModifiedEventArgs e)
        {
            ForwardEvent(UsersModified, () => { return e; }, nameof(userManager_UsersModified));
        }

        /// <summary>
        /// The RightsModified event, which is raised if one of the methods AddRight, ChangeRight,
        /// or RemoveRight was sucessfully called.
        /// </summary>
        public event EventHandler<RemRightsModifiedEventArgs> RightsModified;

        /// <summary>
        /// The GroupsModified event which is raised if one of the methods AddUserGroup,
        /// ChangeUserGroup or RemoveUserGroup was sucessfully called.
        /// </summary>
        public event EventHandler<RemGroupsModifiedEventArgs> GroupsModified;

        /// <summary>
        /// UsersModified event which is raised when one of the methods VerifyUser, Logon,
        /// LogoffUserWin32, RegisterUserSK, LogonWithCode, LogoffUserWithCodeSK or LogoffUserSK
        /// were sucessfully called.
        /// </summary>
        public event EventHandler<RemUsersModifiedEventArgs> UsersModified;
        #endregion

        #region IVariablesAdapter member - remote variable server

        #region IVariablesAdapter member - member processing

        /// <summary>
        /// Attaches the specified variables and reads and returns their values.
        /// </summary>
        /// <param name="variableHandles">Handles of variables to attach.</param>
        /// <returns>Struct containing information about read variables.</returns>
        public Task<RemReadVariableValuesResult> AttachAndReadAsync(RemClientInformation clientInfo, uint[] variableHandles)
        {
            VerifyLicense(clientInfo, true);

            return CallRuntimeFunctionAsync(variableServer, server => server.AttachAndReadAsync(clientInfo, variableHandles, true), nameof(AttachAndReadAsync));
        }

        /// <summary>
        /// Attaches the specified variables and returns an identifier.
        /// </summary>
        /// <param name="clientInfo">Required client information.</param>
        /// <param name="variableHandles">The handles of the variables to attach.</param>
        /// <returns>Struct containing information about attached variables.</returns>
        public Task<RemAttachResult> AttachVariablesAsync(RemClientInformation clientInfo, uint[] variableHandles)
        {
            return CallRuntimeFunctionAsync(variableServer, server => server.AttachAsync(clientInfo.ClientId, variableHandles), nameof(AttachVariablesAsync));
        }

        /// <summary>
        /// Activates or deactivates the specified group for the given client.
        /// </summary>
        /// <param name="clientInfo">Required client information.</param>
        /// <param name="activationKey">The key of the group to modify.</param>
        /// <param name="active">Activation flag.</param>
        public Task ChangeGroupActivationAsync(RemClientInformation clientInfo, string activationKey, bool active)
        {
            return CallRuntimeActionAsync(variableServer, runtimeInterface => runtimeInterface.ChangeNamedActivationAsync(clientInfo.ClientId, activationKey, active), nameof(ChangeGroupActivationAsync));
        }

        /// <summary>
        /// Detaches the previously attached variables for the specified client.
        /// </summary>
        /// <param name="clientInfo">Required client information.</param>
        /// <param name="variableHandles">The handles of the variables to detach.</param>
        /// <returns>Struct containing information about detached variables.</returns>
        public Task<RemDetachResult> DetachVariablesAsync(RemClientInformation clientInfo, uint[] variableHandles)
        {
            return CallRuntimeFunctionAsync(variableServer, server => server.DetachAsync(clientInfo.ClientId, variableHandles), nameof(DetachVariablesAsync));
        }

        /// <summary>
        /// Returns the unit class of the specified variable.
        /// </summary>
        /// <param name="clientInfo">Required client information.</param>
        /// <param name="variableName">Variable name.</param>
        /// <returns>Unit class or <see langword="null"/> if variable was not found.</returns>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="clientInfo"/> is null.</para>
        /// <para>- or -</para>
        /// <para><paramref name="variableName"/> is null.</para>
        /// </exception>
        public Task<RemUnitClass> GetDisplayUnitClassAsync(RemClientInformation clientInfo, string variableName)
        {
            return CallRuntimeFunction(variableServer, server => server.GetDisplayUnitClass(variableName), nameof(GetDisplayUnitClassAsync));
        }

        /// <summary>
        /// Returns information about the specified variable.
        /// </summary>
        /// <param name="clientInfo">Required client information.</param>
        /// <param name="variableNames">Names of the variables - or <see langword="null"/>.</param>
        /// <returns>Array including <see cref="RemVariableInfo"/> structs.</returns>
        public Task<RemVariableInfo[]> GetFullVariableInfoAsync(RemClientInformation clientInfo, string[] variableNames)
        {
            return CallRuntimeFunction(variableServer, server => server.GetFullVariableInfos(variableNames), nameof(GetFullVariableInfoAsync));
        }

        /// <summary>
        /// Returns the process unit class of the specified variable.
        /// <para>Only supported by levels 4 - 7 (= fullserver), otherwise <see langword="null"/> is returned.</para>
        /// </summary>
        /// <param name="clientInfo">Required client information.</param>
        /// <param name="variableName">Variable name.</param>
        /// <returns>Unit class or <see langword="null"/> if variable was not found.</returns>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="clientInfo"/> is null.</para>
        /// <para>- or -</para>
        /// <para><paramref name="variableName"/> is null.</para>
        /// </exception>
        public Task<RemUnitClass> GetProcessUnitClassAsync(RemClientInformation clientInfo, string variableName)
        {
            return CallRuntimeFunction(variableServer, server => server.GetProcessUnitClass(variableName), nameof(GetProcessUnitClassAsync));
        }

        /// <summary>
        /// Returns the values of the specified variable property for multiple variables.
        /// </summary>
        /// <param name="clientInfo">Required client information.</param>
        /// <param name="variableHandles">Handles of the variables.</param>
        /// <param name="propertyName">
        /// Requested property (like in JavaScript, case sensitive). Allowed values:
        /// <para>"DefaultValue", "UnitID", "DecPoint", "Unit", "Comment", "MaxValueItem",
        /// "MinValueItem"</para>
        /// </param>
        /// <returns>
        /// Array of values objects with the same ordering as <paramref name="variableHandles"/>.
        /// When <paramref name="propertyName"/> is invalid, <see langword="null"/> will
        /// be returned. If <paramref name="propertyName"/> is valid, but no variable matches the
        /// specified handle, <see langword="null"/> will be returned. Otherwise the array will
        /// have the same size as <paramref name="variableHandles"/> and all as yet unknown
        /// handles will have the value <see langword="null"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="clientInfo"/> is null.</para>
        /// <para>- or -</para>
        /// <para><paramref name="variableHandles"/> is null.</para>
        /// </exception>
        public Task<object[]> GetPropertiesAsync(RemClientInformation clientInfo, uint[] variableHandles, string propertyName)
        {
            return CallRuntimeFunction(variableServer, server =>
            {
                if (!ParseHelper.EnumTryParse(propertyName, out VariableProperties property))
                {
                    return null;
                }

                var variableNames = server.GetVariableNames(variableHandles);
                var variableInfos = server.GetFullVariableInfos(variableNames);

                if (variableInfos == null)
                {
                    return null;
                }

                return variableInfos.Select<RemVariableInfo, object>(info =>
                {
                    switch (property)
                    {
                        case VariableProperties.DefaultValue:
                            return null;
                        case VariableProperties.UnitID:
                            return info.DisplayUnitClass.ID;
                        case VariableProperties.DecPoint:
                            // The decimal places of the display unit class's default unit (switch
                            // state 0), the unit the class shows until its switch selects another.
                            return server.GetUnit(info.DisplayUnitClass.ID, 0)?.DecimalPoint;
                        case VariableProperties.Unit:
                            return info.DisplayUnitClass.Name;
                        case VariableProperties.Comment:
                            return info.Comment;
                        case VariableProperties.MaxValueItem:
                            return info.Maximum.VariableName;
                        case VariableProperties.MinValueItem:
                            return info.Minimum.VariableName;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }).ToArray();
            }, nameof(GetPropertiesAsync));
        }

        /// <summary>
        /// Returns the specified unit with unit name, class etc.
        /// </summary>
        /// <param name="clientInfo">Required client information.</param>
        /// <returns>Struct containing information.</returns>
        /// <exception cref="ArgumentNullException">
        /// clientInfo is null.
        /// </exception>
        public Task<RemUnit> GetUnitAsync(RemClientInformation clientInfo, int unitId, int switchId)
        {
            return CallRuntimeFunction(variableServer, server => server.GetUnit(unitId, switchId), nameof(GetUnitAsync));
        }

        /// <summary>
        /// Returns the unit class ID for the given unit class name.
        /// </summary>
        /// <param name="unitName">Unit class name.</param>
        /// <returns>Unit class ID or <c>-1</c> (<see cref="NoUnitId"/>) if no class matched
        /// the name.</returns>
        /// <seealso cref="VariableServer.GetUnitClassId"/>
        public Task<int> GetUnitClassIdAsync(RemClientInformation clientInfo, string unitName)
        {
            return CallRuntimeFunction(variableServer, server => server.GetUnitClassId(unitName), nameof(GetUnitClassIdAsync));
        }

        /// <summary>
        /// Returns the switch count and displayed switch number for the given unit class.
        /// </summary>
        /// <param name="unitID">Id of the unit class to check.</param>
        /// <returns>Switch information.</returns>
        /// <exception cref="UnitClassNotFoundException"></exception>
        public Task<RemUnitClassSwitchInfo> GetUnitClassSwitchInfoAsync(RemClientInformation clientInfo, int unitID)
        {
            return CallRuntimeFunction(variableServer, server => server.GetUnitClassSwitchInfo(unitID), nameof(GetUnitClassSwitchInfoAsync));
        }

        #endregion // IVariablesAdapter member - member processing

        #endregion // IVariablesAdapter member - remote variable server
    }
}
