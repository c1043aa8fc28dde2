using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems
{
    /// <summary>
    /// Helperclass for parameterhandling.
    /// </summary>
    /// <typeparam name="T1">Typeparameter1.</typeparam>
    internal abstract class GroupsHelper<T1>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="systemHelper">SystemHelper.</param>
        internal GroupsHelper(T1 systemHelper)
        {
        }

        /// <summary>
        /// Initialize node.
        /// </summary>
        /// <param name="viewNodeParent">Parent viewnode.</param>
        internal abstract void Initialize(Node viewNodeParent);

        /// <summary>
        /// Create new view node to editor.
        /// </summary>
        /// <param name="viewNodeParent">Parent viewnode.</param>
        /// <returns>Node.</returns>
        internal abstract Node CreateNewViewNode(Node viewNodeParent);

        /// <summary>
        /// Remove view node to editor.
        /// </summary>
        /// <param name="viewNodeDelete">Viewnode to delete.</param>
        /// <returns>True if definition deleted.</returns>
        internal abstract bool RemoveViewNode(Node viewNodeDelete);

        /// <summary>
        /// Get EditorTable for view. Only one row.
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

        /// <summary>
        /// Get EditorTable of groups.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <returns>EditorTable or null.</returns>
        internal abstract EditorTable GetGroupsForView(Node viewNode);

        /// <summary>
        /// Set EditorTable of groups from view to project file.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <param name="editorTable">EditorTable.</param>
        internal abstract void SetGroupsFromView(Node viewNode, EditorTable editorTable);
    }
}
