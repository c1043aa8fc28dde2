using System.Collections.Generic;

namespace IDE.Extensibility.ContextMenu.ProjectExplorer
{
	/// <summary>
	///		Provides access to the currently selected nodes in the context menu trigered on the project 
	///		view node.
	/// </summary>
	public abstract class ProjectExplorerContextMenuProvider : IContextMenuProvider<ProjectExplorerViewNode>
	{
		/// <summary>
		///		A list of <see cref="ProjectExplorerViewNode"/>s which are selected in the ProjectExplorer.
		/// </summary>
		public abstract List<ProjectExplorerViewNode> SelectedNodes
		{
			// The caller gets the provider's own list, and this declaration does not promise
			// whether it is a copy.
			get;
		}
	}
}
