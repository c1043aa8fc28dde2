/*
 * Exposes the channel group of the data access system to the view layer by forwarding every call
 * to one GroupDefinitionHelper created in the constructor. The view fetches editor tables for the
 * channels list or for a single channel, edits them, and hands them back. The Set methods apply
 * the changes and then call AcceptChanges so that the row states are reset.
 */
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.Development;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Helper;
using MelveLor.PDB;
using MelveLor.PDB.Access;
using MelveLor.PDB.Access.Systems;
using MelveLor.PDB.Access.Systems.DataAccess;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Channel
{
    internal partial class ChannelHelper : GroupsHelper<DataAccessSystemHelper>
    {
        #region Constructors and destructor

        public ChannelHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;
            // Created once, so its device table reference and row helpers are shared by every
            // call.
            definitionHelper = new GroupDefinitionHelper(this.dataAccessSystemHelper);
        }
        #endregion

        #region Members

        readonly DataAccessSystemHelper dataAccessSystemHelper;
        readonly GroupDefinitionHelper definitionHelper;
        #endregion

        #region Methods

        internal override void Initialize(Node viewNodeParent)
        {
            definitionHelper.Initialize(viewNodeParent);
        }

        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            // Nodes created or removed through these two methods raise no node events, since
            // withEvent is false.
            return definitionHelper.AddDefinition(viewNodeParent, false);
        }

        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            return definitionHelper.RemoveDefinition(viewNodeDelete, false);
        }

        internal override EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable editorTable = definitionHelper.GetDefinition(viewNode);
            if (editorTable != null)
            {
               editorTable.ParentNode = viewNode;
               // AcceptChanges marks the freshly filled rows as unchanged, so only later edits
               // appear as modified. EndInit closes the BeginInit from GetEditorTable.
               editorTable.AcceptChanges();
               editorTable.EndInit();
               return editorTable;
            }
            return null;
         }

      internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
      {
         dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

         EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
         // ModifyDefinition searches the children of the node it receives, so the channel's parent
         // is looked up by ParentKey. Only the first modified row is applied.
         definitionHelper.ModifyDefinition(dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[viewNode.ParentKey], editorTableHelper.ModifiedRows[0]);
         editorTable.AcceptChanges(); 
      }

      internal override EditorTable GetGroupsForView(Node viewNode)
        {
            EditorTable editorTable = definitionHelper.GetDefinitions(viewNode);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
                return editorTable;
            }
            return null;
        }

        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

            // Removals run first and read each deleted row's Original version. AcceptChanges
            // detaches deleted rows, so it must come last.
            definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);

            editorTable.AcceptChanges();
        }
        #endregion
    }
}
