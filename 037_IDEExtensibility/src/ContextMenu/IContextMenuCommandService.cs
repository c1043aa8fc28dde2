using System.Collections.Generic;
using IDE.Extensibility.ContextMenu.ContextMenuItems;

namespace IDE.Extensibility.ContextMenu
{
	/// <summary>
	///		Provides methods to modify the context menu that appears for specific nodes in the Project Explorer 
	///		by adding context menu commands.
	/// </summary>
	public interface IContextMenuCommandService<in TProviderType, TSelectedObjectType> where TProviderType : IContextMenuProvider<TSelectedObjectType>
	{
		/// <summary>
		///		Modifies the context menu for the specific nodes in the Project Explorer by adding context menu commands, 
		///		before the context menu is shown.
		/// </summary>
		/// <param name="contextMenuProvider">
		///		The <see cref="IContextMenuProvider{ContextMenuSelectedObjectType}"/> which provides context menu commands and node selection for context menu modification.
		/// </param>
		/// <param name="contextMenuCommands">
		///		The contextMenuCommands contains a subset of <see cref="ContextMenuItem"/>s. A subset of selected <see cref="ContextMenuItem"/>s which the user has expanded in the ContextMenuPopup.
		/// </param>
		/// <returns>
		///		An IList&lt;ContextMenuItem&gt; used for added context menu commands.
		///	</returns>
		List<ContextMenuItem> ModifyContextMenu(TProviderType contextMenuProvider, List<ContextMenuItem> contextMenuCommands);
	}
}
