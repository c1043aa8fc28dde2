using System;
using MelveLor.PDB;

namespace MelveLor.PDB
{
   public enum AuthorizationModes
   { 
      /// <summary>
      /// The values are stored as numbers, so gaps between them must stay as they are.
      /// </summary>
      LevelOrientated = 0,
      RightOrientated = 3
   }

   public enum DatabaseTypes
   {
      NotSet = 0,
      MDB = 1,
      XML = 2
   }

   /// <summary>
   /// Disposing the connection is part of the contract; Save persists the systems collection.
   /// </summary>
   public interface IDatabaseConnection : IDisposable
   {
      Collections.SystemDictionary Systems
      {
         get;
      }

      IProjectInfo ProjectInfo
      {
         get;
      }

      void Save();

      event SystemChangedEventHandler SystemAdded;
      event SystemChangedEventHandler SystemRemove;
   }
}
