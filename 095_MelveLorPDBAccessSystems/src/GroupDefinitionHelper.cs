using System.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems
{
    /// <summary>
    /// Helperclass for parameterhandling.
    /// </summary>
    /// <typeparam name="T0">Typeparameter1.</typeparam>
    /// <typeparam name="T1">Typeparameter2.</typeparam>
    internal abstract class GroupDefinitionHelper<T0, T1>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="systemHelper">SystemHelper.</param>
        internal GroupDefinitionHelper(T0 systemHelper)
        {
        }

        /// <summary>
        /// Initialize node.
        /// </summary>
        /// <param name="viewNode">ViewNode.</param>
        internal abstract void Initialize(Node viewNode);

        /// <summary>
        /// Get EditorTable of definitions.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <returns>EditorTable or null.</returns>
        internal abstract EditorTable GetDefinitions(Node viewNode);

        /// <summary>
        /// Get EditorTable of definition.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <returns>EditorTable or null.</returns>
        internal abstract EditorTable GetDefinition(Node viewNode);

        /// <summary>
        /// Add definition to editor.
        /// </summary>
        /// <param name="viewNodeParent">Parent viewnode.</param>
        /// <param name="editorTableHelper">EditorTableHelper.</param>
        internal abstract void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper);

        /// <summary>
        /// Add definition to editor.
        /// </summary>
        /// <param name="viewNodeParent">Parent viewnode.</param>
        /// <param name="withEvent">Execute with event.</param>
        internal abstract Node AddDefinition(Node viewNodeParent, bool withEvent);

        /// <summary>
        /// Remove definitions to editor.
        /// </summary>
        /// <param name="viewNodeParent">Parent viewnode.</param>
        /// <param name="editorTableHelper">EditorTableHelper.</param>
        internal abstract void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper);

        /// <summary>
        /// Remove definition to editor.
        /// </summary>
        /// <param name="viewNodeDelete">Viewnode to delete.</param>
        /// <param name="withEvent">Execute with event.</param>
        /// <returns>True if definition deleted.</returns>
        internal abstract bool RemoveDefinition(Node viewNodeDelete, bool withEvent);

        /// <summary>
        /// Modify definition to editortable.
        /// </summary>
        /// <param name="viewNodeParent">Parent node.</param>
        /// <param name="editorTableHelper">EditorTableHelper.</param>
        internal abstract void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper);

        /// <summary>
        /// Modify definition to editortable.
        /// </summary>
        /// <param name="viewNodeParent">Parent node.</param>
        /// <param name="dataRowInfoModified">DataRowInfoModified.</param>
        internal abstract void ModifyDefinition(Node viewNodeParent, DataRowInfoModified dataRowInfoModified);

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
        /// Add new view node to editor.
        /// </summary>
        /// <param name="viewNodeParent">Parent viewnode.</param>
        /// <param name="modelDefinition">T1.</param>
        /// <param name="withEvent">With event.</param>
        /// <returns>Node.</returns>
        internal abstract Node AddViewNode(Node viewNodeParent, T1 modelDefinition, bool withEvent);

        /// <summary>
        /// Create new view node to editor.
        /// </summary>
        /// <param name="viewNodeParent">Parent viewnode.</param>
        /// <param name="modelDefinition">T1.</param>
        /// <returns>Node.</returns>
        internal abstract Node CreateNewViewNode(Node viewNodeParent, T1 modelDefinition);

        /// <summary>
        /// Create new DataRow to EditorTable.
        /// </summary>
        /// <param name="editorTable">EditorTable.</param>
        /// <param name="modelDefinition">Definition.</param>
        internal abstract void CreateNewDataRow(EditorTable editorTable, T1 modelDefinition);

        /// <summary>
        /// Write Value in DataRow.
        /// </summary>
        /// <param name="modelDefinition">Modeldefinition with values.</param>
        /// <param name="dataRow">DataRow.</param>
        internal abstract void WriteInDataRow(T1 modelDefinition, DataRow dataRow);

        /// <summary>
        /// Write Value to Object.
        /// </summary>
        /// <param name="modelDefinition">T1.</param>
        /// <param name="dataRowInfo">DataRowInfo with values.</param>
        /// <param name="dummyName">The name for a new definition.</param>
        internal abstract void WriteInObject(T1 modelDefinition, DataRowInfo dataRowInfo, object dummyName);

        /// <summary>
        /// Get the name for a new object.
        /// </summary>
        /// <param name="viewNodeParent">Parentnode.</param>
        /// <param name="defaultPrefix">Default for object.</param>
        /// <returns>The name for a new object.</returns>
        internal abstract string GetObjectDefaultName(Node viewNodeParent, string defaultPrefix);
    }
}
