/*
 * Declares storage of each user's history, keyed by user name: a list of former passwords and a
 * StoreableUser record that can be read for one name or for many names at once.
 */
namespace RaldeRen.Runtime.UserManagerServer
{
   using System;
   using System.Collections.Generic;
   using System.Threading.Tasks;
   using RaldeRen.Runtime.StorageServer;

   /// <summary>
   /// Interface for the storage of the user history.
   /// </summary>
   public interface IUserManagerStorageHandler : IStorageHandler
   {
      Task<IEnumerable<FormerPassword>> GetPasswordHistoryAsync( string userName );

      Task AddPasswordToHistoryAsync( string userName, FormerPassword formerPassword );

      Task RemoveUserHistoryAsync( string userName );

      Task<StoreableUser> GetUserHistoryAsync( string userName );

      Task<IEnumerable<StoreableUser>> GetUserHistoriesAsync( IEnumerable<string> userNames );

      Task SetUserHistoryAsync( string userName, StoreableUser storableUser );

      /// <summary>
      /// Takes both an age cutoff and a minimum count of password changes; how the two limits
      /// combine is decided by the implementation.
      /// </summary>
      Task RemoveExpiredPasswordsFromHistoryAsync( string userName, DateTime maximumPasswordAge, uint minimumPasswordChanges );
   }
}
