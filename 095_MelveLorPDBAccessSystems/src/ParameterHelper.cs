using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems
{
    /// <summary>
    /// Helperclass for parameterhandling.
    /// </summary>
    /// <typeparam name="T1">Typeparameter1.</typeparam>
    internal abstract class ParameterHelper<T1>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="systemHelper">SystemHelper.</param>
        internal ParameterHelper(T1 systemHelper)
        {
        }

        /// <summary>
        /// Get EditorTable for view . Only one row.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <returns>EditorTable or null.</returns>
        internal abstract EditorTable GetParameterForView(Node viewNode);

        /// <summary>
        /// Set EditorTable from view to project file.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <param name="editorTable">EditorTable.</param>
        internal abstract void SetParameterFromView(Node viewNode, EditorTable editorTable);
    }
}
