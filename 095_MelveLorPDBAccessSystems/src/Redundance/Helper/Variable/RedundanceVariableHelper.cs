using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Redundance.Helper.Variable
{
    /// <summary>
    /// Moves redundancy variables between the project file and an editor table, in the same way as
    /// the other item helpers.
    /// </summary>
    internal class RedundanceVariableHelper : ItemsHelper<RedundanceSystemHelper>
    {
        private readonly RedundanceSystemHelper redundanceSystemHelper;
        private readonly ItemDefinitionHelper definitionHelper;

        public RedundanceVariableHelper(RedundanceSystemHelper systemHelper) : base(systemHelper)
        {
            redundanceSystemHelper = systemHelper;
            definitionHelper = new ItemDefinitionHelper(redundanceSystemHelper);
        }

        internal override EditorTable GetItemsForView(Node viewNode)
        {
            // Get the items from the project file into an EditorTable
            EditorTable table = definitionHelper.GetDefinitions(viewNode);

            if (table != null)
            {
                // Rights need information about the node hierarchy (because of export)
                table.ParentNode = viewNode;

                // Accept Changes => When setting a definition, all rows must be 
                // valid. Unchanged rows will have no effect, except for
                // the "OldRowIndex" AutoNumber"
                table.AcceptChanges();

                // EndInit => Now the configuration can be used to set the
                // column types and create validator objects. This will
                // also stop logging of changes
                table.EndInit();

                return table;
            }

            return null;
        }

        /// <summary>
        /// Plug-in flags are written to the options first; then deletions run before additions and
        /// modifications.
        /// </summary>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            redundanceSystemHelper.RedundanceSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

            // Write in actual definition
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, RedundanceVariableConsts.Columns.ItemName);
            definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);

            // Accept Changes => The new data is entered into the table,
            // so that the setting has no effect for most of the rows
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Only stores the system helper; all item mapping comes from the base class.
        /// </summary>
        private class ItemDefinitionHelper : PDB.Access.Systems.ItemDefinitionHelper<RedundanceSystemHelper, RaldeRen.DataAccessLayerMdb.Data.Row<RaldeRen.DataAccessLayerMdb.Data.TredReplicationColumns>>
        {
            private readonly RedundanceSystemHelper redundanceSystemHelper;
            public ItemDefinitionHelper(RedundanceSystemHelper systemHelper) : base(systemHelper)
            {
                redundanceSystemHelper = systemHelper;
            }
        }
    }
}
