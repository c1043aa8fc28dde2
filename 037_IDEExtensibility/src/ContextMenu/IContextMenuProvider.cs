using System.Collections.Generic;

namespace IDE.Extensibility.ContextMenu
{

	/// <summary>
	///		Provides access to the currently selected nodes in the context menu that appears 
	///		in response to user action, for example, after right-clicking the mouse.
	/// </summary>
	/// <typeparam name="TSelectedObjectType">
	///		The type associated with the nodes in the context menu the provide access to.
	///	</typeparam>
	/// <devdoc>
	///		The IContextMenuProvider interface is implemented by all context menus which
	///		wants to be extensibility capable.
	///	</devdoc>
	public interface IContextMenuProvider<TSelectedObjectType>
	{
		/// <summary>
		///		A subset of the selected objects for the context menu.
		/// </summary>
		List<TSelectedObjectType> SelectedNodes
		{
			// Implementations decide whether this is the whole selection or only part of it, and a
			// list with no items means nothing is selected.
			get;
		}
	}
}
