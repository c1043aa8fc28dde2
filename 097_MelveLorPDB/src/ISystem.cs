using MelveLor.PDB;

namespace MelveLor.PDB
{
   #region	" AdminSystem "

   public enum AdminSystem 
   { 
      Local = 0, 
      DomainUserAdminstration = 1, 
      WindowsLocal = 2, 
      CrossProjectClient = 3, 
      CrossProjectServer = 4 
   }

   #endregion
   
   /// <summary>
   /// A subsystem with a node tree addressed by string keys and editable data pages for each node.
   /// </summary>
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

      /// <summary>
      /// editorTableTypes is a flag set; only the requested tables are filled in the page.
      /// </summary>
      SystemDataPage GetDataPage(string key, EditorTableTypes editorTableTypes);
      void SetDataPage(string key, SystemDataPage dp);

      Node AddNode(string parentkey);
      bool RemoveNode(string key);
   }
}
