/*
 * Gives systems a common base that holds the root node and the initialization flag and raises the
 * node events through virtual On methods. GetDataPage and SetDataPage find a node by key in the
 * root's FlatNodes and move editor tables through protected hooks. By default these hooks return
 * null or do nothing, so a subclass supplies real tables by overriding them.
 */
using MelveLor.PDB.Helper;

namespace MelveLor.PDB
{
   public abstract class SystemBase : ISystem
   {
      #region	" Member "

      protected ResourceHelper _resTexts;
      protected RootNode _systemRoot;
      protected bool _initialized;

      #endregion

      #region	" Properties "

      public abstract SystemTypes SystemType { get; }
      public RootNode SystemRoot { get { return _systemRoot; } }
      public bool IsInitialized { get { return _initialized; } }
      public virtual bool IsVisible { get { return true; } }

      #endregion

      #region	" Events "

      public event NodeChangedEventHandler AfterNodeAdded;
      public event NodeChangedEventHandler AfterNodeUpdated;
      public event NodeChangedEventHandler BeforeNodeDeleted;

      #endregion

      #region	" Event-Methods "

      /// <summary>
      /// Raising goes through these virtual methods so a subclass can override them, and the null
      /// check skips raising when no handler is attached.
      /// </summary>
      public virtual void OnAfterNodeAdded(NodeEventArgs e)
      {
         if (AfterNodeAdded != null) AfterNodeAdded(this, e);
      }

      public virtual void OnAfterNodeUpdated(NodeEventArgs e)
      {
         if (AfterNodeUpdated != null) AfterNodeUpdated(this, e);
      }

      public virtual void OnBeforeNodeDeleted(NodeEventArgs e)
      {
         if (BeforeNodeDeleted != null) BeforeNodeDeleted(this, e);
      }

      #endregion

      #region	" Public Methods "

      public SystemDataPage GetDataPage(string key, EditorTableTypes editorTableTypes)
      {
         // Lazy setup: the first read runs InitializeGroups. _systemRoot must be set by then,
         // because the next line reads it.
         if (!_initialized) InitializeGroups();

         Node node = _systemRoot.FlatNodes[key];

         if (node == null)
            return null;

         SystemDataPage dp = new SystemDataPage(key, node);

         // Each flag bit asks for one table. For example, ParameterTable | ItemTable fills
         // Parameter and Items and leaves SubGroups null.
         if ((editorTableTypes & EditorTableTypes.ParameterTable) != 0) dp.Parameter = GetParameter(node);
         if ((editorTableTypes & EditorTableTypes.GroupTable) != 0) dp.SubGroups = GetSubGroups(node);
         if ((editorTableTypes & EditorTableTypes.ItemTable) != 0) dp.Items = GetElements(node);

         // A page with no table is returned as null, so callers get null both for an unknown key
         // and for a request that yielded nothing.
         if (dp.Parameter == null && dp.Items == null && dp.SubGroups == null) dp = null;

         return dp;
      }

      public void SetDataPage(string key, SystemDataPage dp)
      {
         if (key == null || key == "") return;

         Node node = _systemRoot.FlatNodes[key];
         if (node != null && dp != null)
         {
            // Only tables that are present and flagged as changed are written back, so an
            // unchanged table causes no write.
            if (dp.Parameter != null && dp.ParameterChanged) SetParameter(node, dp.Parameter);
            if (dp.SubGroups != null && dp.GroupsChanged) SetSubGroups(node, dp.SubGroups);
            if (dp.Items != null && dp.ItemsChanged) SetElements(node, dp.Items);
         }
      }

      #endregion

      #region	" ISystem "

      // Virtual with plain defaults, so that a system with no groups of its own (the XAML layer's
      // selection systems) needs to override only SystemType.
      public virtual void InitializeGroups() { _initialized = true; }
      public virtual Node AddNode(string parentkey) { return null; }
      public virtual bool RemoveNode(string key) { return false; }

      #endregion

      #region	" Protected Methods "

      protected virtual EditorTable GetParameter(Node node) { return null; }
      protected virtual void SetParameter(Node node, EditorTable parameter) { }
      protected virtual EditorTable GetSubGroups(Node node) { return null; }
      protected virtual EditorTable GetElements(Node node) { return null; }
      protected virtual void SetSubGroups(Node node, EditorTable groups) { }
      protected virtual void SetElements(Node node, EditorTable elements) { }

      #endregion
   }
}
