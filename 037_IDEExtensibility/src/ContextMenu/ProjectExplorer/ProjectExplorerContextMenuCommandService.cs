using System.Collections.Generic;
using System.ComponentModel.Composition;
using IDE.Extensibility.ContextMenu.ContextMenuItems;

namespace IDE.Extensibility.ContextMenu.ProjectExplorer
{
	/// <summary>
	///		Provides methods to modify the context menu that appears for specific nodes in the Project Explorer 
	///		by adding context menu commands.
	/// </summary>
	[InheritedExport(typeof(ProjectExplorerContextMenuCommandService))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public abstract class ProjectExplorerContextMenuCommandService : IContextMenuCommandService<ProjectExplorerContextMenuProvider, ProjectExplorerViewNode>
	{
		/// <summary>
		/// Allows you to add context menu commands to the context menu for specific nodes in the Project Explorer, 
		/// before the context menu is shown.
		/// </summary>
		/// <param name="contextMenuProvider">Represents the provider which provides the context menu  for the nodes in the Project Explorer.</param>
		/// <param name="contextMenuCommands">Collection of the context menu popup.</param>
		/// <returns></returns>
		public abstract List<ContextMenuItem> ModifyContextMenu(ProjectExplorerContextMenuProvider contextMenuProvider , List<ContextMenuItem> contextMenuCommands);
	}
}
