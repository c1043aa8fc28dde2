/*
 * Declares the user management contract: logging users on and off from a client machine, verifying
 * credentials, reading users, rights and groups, and changing them on behalf of an executing user
 * and client machine. The batch add, change and remove methods return arrays of NamedResult values
 * rather than a single status. Three events report modifications of rights, groups and users.
 */
namespace RaldeRen.Runtime.UserManagerServer
{
   using System;
   using System.Threading.Tasks;
   using RaldeRen.RemoteService;
   using RaldeRen.RuntimeManagement;

   /// <summary>
   /// IUserManagerServer interface defines all methods of the user management.
   /// </summary>
   public interface IUserManagerServer
   {
      /// <summary>
      /// Builds the ExecutingUserInfo for a caller from its client information. This is the same
      /// type that the trend recording, trend server and trend storage interfaces take as their
      /// user argument.
      /// </summary>
      ExecutingUserInfo CreateExecutingUserInfo( RemClientInformation clientInformation );

      /// <summary>
      /// LogOnAsync and VerifyUserAsync share the same parameters and result type.
      /// LogOnWithCodeAsync starts from the code and returns a different result type,
      /// RemLogOnResult.
      /// </summary>
      Task<RemLogOnVerifySuccess> LogOnAsync( string userName, string clientMachine, string password, string code );

      Task<RemLogOnResult> LogOnWithCodeAsync( string code, string clientMachine, string password );

      /// <summary>
      /// The automaticLoggedOff flag tells the implementation whether the log-off was automatic
      /// rather than requested.
      /// </summary>
      Task LogOffAsync( string userName, string clientMachine, bool automaticLoggedOff );

      Task<RemLogOnVerifySuccess> VerifyUserAsync( string userName, string clientMachine, string password, string code );

      /// <summary>
      /// Like CreateExecutingUserInfo, this is synchronous, while most other members here return
      /// tasks.
      /// </summary>
      RemAuthorizationSystemTypes AuthorizationMode { get; }

      Task<RemUserInfo> GetUserAsync( string userName );

      Task<RemUserInfo[]> GetUsersAsync();

      Task<RemRight[]> GetUserRightsAsync();

      Task<RemRight> GetUserRightAsync( string rightName );

      Task<RemUserGroup> GetUserGroupAsync( string groupName );

      Task<RemUserGroup[]> GetUserGroupsAsync();

      /// <summary>
      /// VerifyPasswordAsync takes only the target user and both passwords. ChangePasswordAsync
      /// also names the executing user and client machine that perform the change.
      /// </summary>
      Task<RemVerifyPasswordResult> VerifyPasswordAsync( string userName, string oldPassword, string newPassword );

      Task<RemChangePasswordResult> ChangePasswordAsync( string executingUserName, string executingClientMachine, string userName, string oldPassword, string newPassword );

      /// <summary>
      /// Adding and changing a user return one result for one user. Removing users and every right
      /// and group operation below are batched over arrays.
      /// </summary>
      Task<RemAddUserResult> AddUserAsync( string executingUserName, string executingClientMachine, RemUserDefinition user );

      Task<RemChangeUserResult> ChangeUserAsync( string executingUserName, string executingClientMachine, RemUserDefinition user );

      Task<NamedResult<RemRemoveUserSuccess>[]> RemoveUsersAsync( string executingUserName, string executingClientMachine, string[] userNames );

      Task<NamedResult<RemAddRightSuccess>[]> AddRightsAsync( string executingUserName, string executingClientMachine, RemRight[] rights );

      Task<NamedResult<RemChangeRightSuccess>[]> ChangeRightsAsync( string executingUserName, string executingClientMachine, RemRight[] rights );

      Task<NamedResult<RemRemoveRightSuccess>[]> RemoveRightsAsync( string executingUserName, string executingClientMachine, string[] rightNames );

      Task<NamedResult<RemAddGroupSuccess>[]> AddUserGroupsAsync( string executingUserName, string executingClientMachine, RemUserGroup[] userGroups );

      Task<NamedResult<RemChangeGroupSuccess>[]> ChangeUserGroupsAsync( string executingUserName, string executingClientMachine, RemUserGroup[] userGroups );

      Task<NamedResult<RemRemoveGroupSuccess>[]> RemoveUserGroupsAsync( string executingUserName, string executingClientMachine, string[] groupNames );

      event EventHandler<RemRightsModifiedEventArgs> RightsModified;

      event EventHandler<RemGroupsModifiedEventArgs> GroupsModified;

      event EventHandler<RemUsersModifiedEventArgs> UsersModified;
   }

   /// <summary>
   /// Flags for UserManagerSystemTraceGroups.
   /// </summary>
   [Flags]
   public enum UserManagerSystemTraceGroups : uint
   {
      /// <summary>
      /// Each trace group is a distinct bit, so Initialize and UserHistory combine with bitwise OR
      /// into 3.
      /// </summary>
      Initialize = 1,

      UserHistory = 2
   }
}
