using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems
{
    /// <summary>
    /// Helperclass for itemhandling.
    /// </summary>
    /// <typeparam name="T0">Typeparameter1.</typeparam>
    internal abstract class ItemsHelper<T0>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="systemHelper">SystemHelper.</param>
        internal ItemsHelper(T0 systemHelper)
        {
        }

        /// <summary>
        /// Get EditorTable of items.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <returns>EditorTable or null.</returns>
        internal abstract EditorTable GetItemsForView(Node viewNode);

        /// <summary>
        /// Set EditorTable of items from view to project file.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <param name="editorTable">EditorTable.</param>
        internal abstract void SetItemsFromView(Node viewNode, EditorTable editorTable);
    }
}
