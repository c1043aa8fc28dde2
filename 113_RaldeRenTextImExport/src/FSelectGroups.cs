/*
 * Shows the given text groups as a checked list, each pre-ticked from its Selected flag, and on OK
 * writes every tick back into its group, while Cancel leaves all flags unchanged. The form is
 * created, filled, shown and disposed inside the static ShowDialog, so callers never hold the form
 * itself.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RaldeRen.TextImExport
{
	/// <summary>
	/// Lets the user tick the text groups to export; OK takes the ticks into
	/// <see cref="TextGroup.Selected" />.
	/// </summary>
	internal sealed class FSelectGroups : Form
	{
		private readonly CheckedListBox lstGroups = new CheckedListBox();

		public static DialogResult ShowDialog(TextGroupCollection textGroups)
		{
			using (var dialog = new FSelectGroups())
			{
				foreach (TextGroup textGroup in textGroups)
				{
					dialog.lstGroups.Items.Add(textGroup, textGroup.Selected);
				}

				DialogResult result = dialog.ShowDialog();
				if (result == DialogResult.OK)
				{
					// The list items are the TextGroup objects themselves, added in collection
					// order, so index i pairs each check state with the group it came from.
					for (int i = 0; i < dialog.lstGroups.Items.Count; i++)
					{
						((TextGroup)dialog.lstGroups.Items[i]).Selected = dialog.lstGroups.GetItemChecked(i);
					}
				}
				return result;
			}
		}

		private FSelectGroups()
		{
			Name = "FSelectGroups";
			Text = TextRes.GetText("FSelectGroups");
			ClientSize = new Size(360, 420);
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;

			var cmdOk = new Button { Name = "cmdOk", Text = TextRes.GetText("cmdOk"), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Bounds = new Rectangle(192, 386, 75, 25) };
			var cmdCancel = new Button { Name = "cmdCancel", Text = TextRes.GetText("cmdCancel"), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Bounds = new Rectangle(273, 386, 75, 25) };
			lstGroups.Bounds = new Rectangle(12, 12, 336, 364);
			lstGroups.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			// One click toggles a tick instead of first only selecting the row.
			lstGroups.CheckOnClick = true;
			Controls.AddRange(new Control[] { lstGroups, cmdOk, cmdCancel });
			AcceptButton = cmdOk;
			CancelButton = cmdCancel;
			TextRes.LoadTexts(this);
		}
	}
}
