using System.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems
{
    /// <summary>
    /// Helperclass for itemhandling.
    /// </summary>
    /// <typeparam name="T0">Typeparameter1.</typeparam>
    /// <typeparam name="T1">Typeparameter2.</typeparam>
    internal abstract class ItemDefinitionHelper<T0, T1>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="systemHelper">SystemHelper.</param>
        internal ItemDefinitionHelper(T0 systemHelper)
        {
        }

        /// <summary>
        /// Get EditorTable of definitions.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <returns>EditorTable or null.</returns>
        internal abstract EditorTable GetDefinitions(Node viewNode);

        /// <summary>
        /// Add definitions to editor.
        /// </summary>
        /// <param name="viewNode">Parent viewnode.</param>
        /// <param name="editorTableHelper">EditorTableHelper.</param>
        internal abstract void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper);

        /// <summary>
        /// Remove definitions to editor.
        /// </summary>
        /// <param name="viewNode">Parent viewnode.</param>
        /// <param name="editorTableHelper">EditorTableHelper.</param>
        internal abstract void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper);

        /// <summary>
        /// Modify definition to editortable.
        /// </summary>
        /// <param name="viewNode">Parent Node.</param>
        /// <param name="editorTableHelper">EditorTableHelper.</param>
        internal abstract void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper);

        /// <summary>
        /// Get EditorTable.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <returns>EditorTable.</returns>
        internal abstract EditorTable GetEditorTable(Node viewNode);

        /// <summary>
        /// Get Configuration.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <returns>Configuration.</returns>
        internal abstract ConfigurationDictionary GetConfiguration(Node viewNode);

        /// <summary>
        /// Create new DataRow to EditorTable.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <param name="editorTable">EditorTable.</param>
        /// <param name="modelDefinition">Definition.</param>
        internal abstract void CreateNewDataRow(Node viewNode, EditorTable editorTable, T1 modelDefinition);

        /// <summary>
        /// Write Value in DataRow.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <param name="modelDefinition">Modeldefinition with values.</param>
        /// <param name="dataRow">DataRow.</param>
        internal abstract void WriteInDataRow(Node viewNode,  T1 modelDefinition, DataRow dataRow);

        /// <summary>
        /// Write Value to Object.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <param name="modelDefinition">T1.</param>
        /// <param name="dataRowInfo">DataRowInfo with values.</param>
        internal abstract void WriteInModelDefinition(Node viewNode,  T1 modelDefinition, DataRowInfo dataRowInfo);
    }
}
