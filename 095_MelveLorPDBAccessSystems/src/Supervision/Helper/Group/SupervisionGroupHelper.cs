using System.Data;

using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;

namespace MelveLor.PDB.Access.Systems.Supervision.Helper.Group
{
    internal partial class SupervisionGroupHelper : GroupsHelper<SupervisionSystemHelper>
    {
        private readonly SupervisionSystemHelper supervisionSystemHelper;
        private readonly GroupDefinitionHelper definitionHelper;

        public SupervisionGroupHelper(SupervisionSystemHelper systemHelper)
                : base(systemHelper)
        {
            supervisionSystemHelper = systemHelper;
            definitionHelper = new GroupDefinitionHelper(supervisionSystemHelper);
        }

        /// <summary>
        /// Building the group tree, adding and removing are all delegated to the definition helper.
        /// Removal always passes false as the second argument.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            definitionHelper.Initialize(viewNodeParent);
        }

        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            return definitionHelper.AddDefinition(viewNodeParent, false);
        }

        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            return definitionHelper.RemoveDefinition(viewNodeDelete, false);
        }

        /// <summary>
        /// Load the groups parameter defintion for the view node from the project file into the editor table cells.
        /// No row conversion necessary because a group has always just one parameter definition table data row.
        /// </summary>
        /// <param name="viewNode">The view node to get the group parameters.</param>
        /// <returns>The groups parameter editor table or null if failed.</returns>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable editorTable = definitionHelper.GetDefinition(viewNode);

            if (editorTable != null)
            {
                // AcceptChanges marks the rows as loaded as the baseline, so that later edits can
                // be told apart as modified rows.
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
                return editorTable;
            }
            return null;
        }

        /// <summary>
        /// Save the parameter defintions of a group from editor table cells to the project file.
        /// No row conversion necessary because a group has always just one data row in the parameter editor table.
        /// Also removing changes in group parameters are not possible like name or type of group (type is readonly).
        /// </summary>
        /// <param name="viewNode">The view node to set the group parameters.</param>
        /// <param name="editorTable">The modified rows editor table with data rows to modify.</param>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // Plug-in flags are applied to the table before the modified rows are collected.
            supervisionSystemHelper.SupervisionSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

            // Create a modified rows editor table helper
            var editorTableHelper = new EditorTableHelper(editorTable, SupervisionGroupConsts.Columns.Name);

            // Modify group data (group is a name in the model or tree structure of SG2K)
            // Just one row of supervision group is modified and row conversion is not necessary.
            definitionHelper.ModifyDefinition(supervisionSystemHelper.SupervisionSystem.SystemRoot.FlatNodes[viewNode.ParentKey], editorTableHelper.ModifiedRows[0]);

            // Clears the pending state only after the definition has been written.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Load a list of groups for the given view node from project file into rows of a global initialized editor table.
        /// The compare column is here the ID of the group that is superordinated to the given view node.
        /// </summary>
        /// <param name="viewNode">The viewNode on which the table of data rows DataRow is be presented.
        /// In a group definition the ViewNode is specified as a group definition (node type 50) or system (system type and node type 0)
        /// that is superordinated to the group definition in the tree structure. </param>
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
            supervisionSystemHelper.SupervisionSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

            // Create a modified rows editor table helper
            var editorTableHelper = new EditorTableHelper(editorTable, SupervisionGroupConsts.Columns.Name);

            // Inform all PlugIns about the all pending changes of the given editor table
            definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);

            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Definition helper for supervisions
        /// </summary>
        private partial class GroupDefinitionHelper : Access.Systems.GroupDefinitionHelper<SupervisionSystemHelper, Row<TpsvGroupsColumns>>
        {
            private readonly SupervisionSystemHelper supervisionSystemHelper;
            private readonly TpsvGroups tpsvGroups;

            /// <summary>
            /// The groups table is fetched once here and used for the life of this helper.
            /// </summary>
            public GroupDefinitionHelper(SupervisionSystemHelper systemHelper)
                    : base(systemHelper)
            {
                supervisionSystemHelper = systemHelper;
                tpsvGroups = supervisionSystemHelper.SupervisionSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpsvGroups>();
            }
        }
    }
}
