using System.Windows.Controls;

namespace IDE.Extensibility.ContextMenu.ContextMenuItems
{

	/// <summary>
	///		Represents a separator that can be included in a context menu.
	/// </summary>
	public class ContextMenuSeparator : ContextMenuItem
	{
	}
}
