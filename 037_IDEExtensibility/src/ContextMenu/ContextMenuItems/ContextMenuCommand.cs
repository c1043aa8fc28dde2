using System.Windows.Controls;
using System.Windows.Input;

namespace IDE.Extensibility.ContextMenu.ContextMenuItems
{
	/// <summary>
	///		Represents an item that can be added to the context menu that appears for certain nodes in 
	///		the Project Explorer.
	/// </summary>
	public class ContextMenuCommand : ContextMenuItem
	{
		/// <summary>
		///		Gets or sets the text of the menu item.
		///	</summary>
		/// <value>
		///		The text for this menu item.
		/// </value>
		public string Text
		{
			get;
			set;
		}

		/// <summary>
		///		Gets or sets the icon associated with the context menu item.
		///	</summary>
		/// <value>
		///		The icon associated with the context menu item.
		/// </value>
		public Image Icon
		{
			// A WPF Image is a UI element and can have only one visual parent, so do not reuse one
			// instance across menus.
			get;
			set;
		}

		/// <summary>
		///		Gets or sets the key gesture text for this menu item.
		/// </summary>
		/// <value>
		///		The key gesture text for this menu item.
		/// </value>
		public string KeyGestureText
		{
			get;
			set;
		}

		/// <summary>
		///		The key gesture to invoke this menu item.
		/// </summary>
		public KeyGesture KeyGesture
		{
			// KeyGestureText is kept separate from this value. Setting one does not fill in the
			// other.
			get;
			set;
		}

		/// <summary>
		///		Gets or sets a value indicating the <see cref="System.Windows.Input.ICommand"/> to invoke
		///		when clicked.
		/// </summary>
		/// <value>
		///		The command to invoke when clicked.
		/// </value>
		public ICommand Command
		{
			// The command is invoked when the item is clicked. If it is null, the item runs
			// nothing.
			get;
			set;
		}
	}
}
