/*
 * Declares the authorization modes, the database formats and the contract of a database
 * connection. Both enumerations give several names to one value. A connection is disposable,
 * exposes its systems dictionary and project info, writes its data with Save and raises events
 * when systems are added or removed.
 */
using System;
using MelveLor.PDB;

namespace MelveLor.PDB
{
   public enum AuthorizationModes
   { 
      LevelOrientated = 0,
      /// <summary>
      /// Aliases are the same value, so any of them compares equal to LevelOrientated, and ToString
      /// cannot tell which alias was written.
      /// </summary>
      Level = LevelOrientated,
      Levels = LevelOrientated,
      AdminModeBloks = LevelOrientated,
      Simple = 1,
      NoAuthorization = 2,
      RightOrientated = 3,
      Right = RightOrientated,
      UsersAndRights = RightOrientated,
      ElementBloks = RightOrientated,
      None = -1
   }

   public enum DatabaseTypes
   {
      NotSet = 0,
      None = NotSet,
      // The MDB side of a translation: Access project databases and the tables the editors see.
      MDB = 1,
      Mdb = MDB,
      Database = MDB,
      DataTable = MDB,
      Configuration = MDB,
      Projectfile = MDB,
      German = MDB,
      Schema = MDB,
      MelveLorPro = MDB,
      XMLMelveLorProject = MDB,
      Invisible = MDB,
      Global = MDB,
      Cs = MDB,
      // The XML side: XML project files.
      XML = 2,
      Xml = XML,
      ProjectDataBase = XML,
      Text = XML,
      Configurationfile = XML,
      English = XML,
      PDBComplexType = XML,
      PdbXML = XML,
      VisualControls = XML,
      Visible = XML,
      // XAML project files (TORTABEX data layer).
      Xaml = 3,
      Tortabex = Xaml
   }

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
