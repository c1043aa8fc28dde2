using System.Windows.Controls;

namespace IDE.Extensibility.ContextMenu.ContextMenuItems
{
	/// <summary>
	///		Base class for all context menu items. 
	/// </summary>
	public class ContextMenuItem
	{
	}
}
