using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RaldeRen.Tools
{
	/// <summary>
	/// A combo box that shows a tooltip for the item under the mouse in its open list; the
	/// tooltips are in <see cref="ItemTooltips" />, in the order of the items.
	/// </summary>
	public class ComboBoxEx : ComboBox
	{
		private readonly ToolTip _toolTip = new ToolTip();

		public ComboBoxEx()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
		}

		public List<string> ItemTooltips { get; } = new List<string>();

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0)
			{
				TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
				if (DroppedDown && (e.State & DrawItemState.Selected) == DrawItemState.Selected && e.Index < ItemTooltips.Count)
				{
					_toolTip.Show(ItemTooltips[e.Index], this, e.Bounds.Right, e.Bounds.Bottom + Height);
				}
			}
			e.DrawFocusRectangle();
			base.OnDrawItem(e);
		}

		protected override void OnDropDownClosed(System.EventArgs e)
		{
			_toolTip.Hide(this);
			base.OnDropDownClosed(e);
		}
	}
}
