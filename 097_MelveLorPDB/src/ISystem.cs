/*
 * Declares the administration modes and the contract of a system: its type, root node and state
 * flags, its node events, group setup, the exchange of data pages by node key, and adding or
 * removing nodes.
 */
using MelveLor.PDB;

namespace MelveLor.PDB
{
   #region	" AdminSystem "

   public enum AdminSystem 
   { 
      Local = 0, 
      Internal = Local,
      RaldeRen = Local,
      MelrebexUserLite = Local,
      DomainUserAdminstration = 1, 
      Domain = DomainUserAdminstration,
      DCDomainUsers = DomainUserAdminstration,
      WindowsLocal = 2, 
      CrossProjectClient = 3, 
      Remote = CrossProjectClient,
      CrossProjectServer = 4,
      Sg2kIcsServer = CrossProjectServer,
      DomainAndWindowsLocal = 5,
      ManageUsersByLDAP = 6,
      ManageUsersByUserDefinedService = 7,
      /// <summary>
      /// Undefined and its alias AdminSystemNone sit at -1, outside the 0 to 7 range that the
      /// defined modes use.
      /// </summary>
      Undefined = -1,
      AdminSystemNone = Undefined
   }

   #endregion
   
   public interface ISystem
   {
      SystemTypes SystemType { get; }
      RootNode SystemRoot { get; }
      bool IsInitialized { get; }
      bool IsVisible { get; }

      event NodeChangedEventHandler AfterNodeAdded;
      event NodeChangedEventHandler AfterNodeUpdated;
      event NodeChangedEventHandler BeforeNodeDeleted;

      void InitializeGroups();

      SystemDataPage GetDataPage(string key, EditorTableTypes editorTableTypes);
      void SetDataPage(string key, SystemDataPage dp);

      /// <summary>
      /// AddNode takes the key of the parent node and returns the Node it created.
      /// </summary>
      Node AddNode(string parentkey);
      bool RemoveNode(string key);
   }
}
