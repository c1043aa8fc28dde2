/*
 * Declares the assignment of users and user groups to machines, which can be read and written from
 * either side: by machine name or by user name.
 */
namespace RaldeRen.Runtime.UserManagerServer
{
   using RaldeRen.RemoteService;

   /// <summary>
   /// Assignment of users and user groups to machines.
   /// </summary>
   public interface IMachineGroups
   {
      void SetUserGroupsForMachine( string machineName, RemMGUserGroup[] userAndGroups );

      void SetMachineGroupsForUser( string userName, RemMGMachineGroup[] machineAndGroups );

      RemMGUserGroup[] GetUserGroupsForMachine( string machineName );

      RemMGMachineGroup[] GetMachineGroupsForUser( string userName );

      /// <summary>
      /// Removes a single user-machine pairing, while the other delete methods each take only one
      /// name.
      /// </summary>
      void DeleteUserFromMachine( string userName, string machineName );

      void DeleteMachine( string machineName );

      void DeleteUserGroup( string groupName );

      void DeleteUser( string userName );
   }
}
