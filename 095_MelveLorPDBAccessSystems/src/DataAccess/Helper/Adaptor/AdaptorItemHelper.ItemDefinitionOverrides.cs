/*
 * Implements the base class's definition operations by delegating to the helper's own overloads.
 * Add and Modify pass the output-to-mapping lookup from GetOutItemToMappingItems together with the
 * adaptor states derived from the view node's definition via definitionViewNodeHelper.
 */
using System.Data;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;

namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Adaptor
{
    partial class AdaptorItemHelper
    {
        /// <summary>
        /// The base class's members, each handed to the helper's own form of it with the output
        /// lookup and the adaptor's states it takes.
        /// </summary>
        partial class ItemDefinitionHelper
        {
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                return this.TryToGetDefinitions(viewNode);
            }

            /// <summary>
            /// The lookup and the states are built anew on every call, from the definition that
            /// belongs to this view node.
            /// </summary>
            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                this.AddDefinitions(
                    viewNode,
                    editorTableHelper,
                    this.GetOutItemToMappingItems(),
                    this.GetAdaptorStates(definitionViewNodeHelper.GetDefinition(viewNode)));
            }

            /// <summary>
            /// Only the editor table is passed on; the view node is not used here.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                this.RemoveDefinitions(editorTableHelper);
            }

            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                this.ModifyDefinitions(
                    editorTableHelper,
                    this.GetOutItemToMappingItems(),
                    this.GetAdaptorStates(definitionViewNodeHelper.GetDefinition(viewNode)));
            }

            /// <summary>
            /// Only the output lookup goes along; unlike Add and Modify, no adaptor states are
            /// needed to write a row.
            /// </summary>
            internal override void WriteInDataRow(Node viewNode, Row<TpdbMappingOutsColumns> mappingOut, DataRow dataRow)
            {
                this.WriteInDataRow(viewNode, mappingOut, dataRow, this.GetOutItemToMappingItems());
            }
        }
    }
}
