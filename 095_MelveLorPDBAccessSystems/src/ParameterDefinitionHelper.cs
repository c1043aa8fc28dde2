using System.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems
{
    /// <summary>
    /// Helperclass for parameterhandling.
    /// </summary>
    /// <typeparam name="T0">Typeparameter1.</typeparam>
    internal abstract class ParameterDefinitionHelper<T0>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="systemHelper">SystemHelper.</param>
        internal ParameterDefinitionHelper(T0 systemHelper)
        {
        }

        /// <summary>
        /// Get EditorTable of definition.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <returns>EditorTable or null.</returns>
        internal abstract EditorTable GetDefinition(Node viewNode);

        /// <summary>
        /// Set EditorTable of definition from view to project file.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <param name="editorTable">EditorTable.</param>
        internal abstract void SetDefinition(Node viewNode, EditorTable editorTable);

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
        /// Write Value in DataRow.
        /// </summary>
        /// <param name="dataRow">DataRow with values.</param>
        internal abstract void WriteInDataRow(DataRow dataRow);

        /// <summary>
        /// Write Value to Object.
        /// </summary>
        /// <param name="dataRow">DataRow with values.</param>
        internal abstract void WriteInObject(DataRow dataRow);
    }
}
