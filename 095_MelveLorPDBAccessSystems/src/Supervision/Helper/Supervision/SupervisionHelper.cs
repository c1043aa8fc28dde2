using System.Data;

using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;

using MelveLor.PDB.Access.Systems.Supervision.Helper.Group;

namespace MelveLor.PDB.Access.Systems.Supervision.Helper.Supervision
{
    internal partial class SupervisionHelper : ItemsHelper<SupervisionSystemHelper>
    {
        private readonly SupervisionSystemHelper supervisionSystemHelper;
        private readonly ItemDefinitionHelper definitionHelper;

        public SupervisionHelper(SupervisionSystemHelper systemHelper)
                : base(systemHelper)
        {
            supervisionSystemHelper = systemHelper;
            definitionHelper = new ItemDefinitionHelper(supervisionSystemHelper);
        }

        /// <summary>
        /// Load a list of items for the given view node from project file into rows of a global initialized editor table.
        /// The compare column is here the ID of the group that is superordinated to the given view node.
        /// </summary>
        /// <param name="viewNode">The viewNode on which the table of data rows DataRow is be presented.
        /// In an item definition the ViewNode is specified as a group definition (node type 50)
        /// that is superordinated to the item definition in the tree structure. </param>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            EditorTable editorTable = definitionHelper.GetDefinitions(viewNode);

            // The same load sequence as for groups: set the parent node, accept changes as the
            // baseline, then end initialization.
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
                return editorTable;
            }
            return null;
        }

        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            supervisionSystemHelper.SupervisionSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

            // Create a modified rows editor table helper
            var editorTableHelper = new EditorTableHelper(editorTable, SupervisonConsts.Columns.Name);

            // Inform all PlugIns about the all pending changes of the given editor table
            definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            // The order is remove, add, modify, and changes are accepted only after all three.
            definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);

            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Definition helper for supervisions
        /// </summary>
        private partial class ItemDefinitionHelper : Access.Systems.ItemDefinitionHelper<SupervisionSystemHelper, Row<TpsvSupervisionsColumns>>
        {
            private readonly SupervisionSystemHelper supervisionSystemHelper;
            private readonly TpsvSupervisions tpsvSupervisionsAll;

            public ItemDefinitionHelper(SupervisionSystemHelper systemHelper)
                    : base(systemHelper)
            {
                supervisionSystemHelper = systemHelper;
                // This holds the table with all supervisions, fetched once at construction.
                tpsvSupervisionsAll = supervisionSystemHelper.SupervisionSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpsvSupervisions>();
            }
        }
    }
}
