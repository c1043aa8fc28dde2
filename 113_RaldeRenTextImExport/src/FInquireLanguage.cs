/*
 * Asks the user which language an import file holds by listing every specific culture with its
 * LCID, name and display name, and returns the selected one as a Language. The static ShowDialog
 * creates and disposes the form. The constructor fills the list and names each subitem after its
 * column so the short name can be read by name, and a column-click sorter reorders the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	internal partial class FInquireLanguage
	{
		public static Language ShowDialog(string importFileName)
		{
			// Stays Language.Empty without a GUI or when the dialog is cancelled, which the caller
			// treats as no language found.
			var result = Language.Empty;

			if (Program.HasGui)
			{
				var dialog = new FInquireLanguage();

				dialog.txtImportFile.Text = importFileName;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					// OK is enabled only with exactly one selected item, so SelectedItems[0]
					// exists here.
					result = new Language(dialog.lvwLanguages.SelectedItems[0].SubItems["colShortName"].Text);
				}

				dialog.Dispose();
			}

			return result;
		}

		private readonly LanguageSorter languageSorter = new LanguageSorter();

		private FInquireLanguage()
		{
			InitializeComponent();

			TextRes.LoadTexts(this);

			this.helpProvider1.HelpNamespace = Program.HelpFile;


			this.pbxExclamation.Image = new Icon(SystemIcons.Exclamation, 32, 32).ToBitmap();

			this.languageSorter.ColumnName = "colLcid";
			this.lvwLanguages.ListViewItemSorter = languageSorter;

			foreach (var ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
			{
				// Sprachen ohne eigene LCID (4096) ausklammern
				if (ci.LCID != 4096)
				{
					var item = new ListViewItem(new string[] { string.Empty, ci.LCID.ToString(), ci.Name, ci.DisplayName });
					// Subitems are named after their columns so that LanguageSorter and ShowDialog
					// can look them up by column name.
					for (int i = 0; i < item.SubItems.Count && i < this.lvwLanguages.Columns.Count; i++)
						item.SubItems[i].Name = this.lvwLanguages.Columns[i].Name;

					this.lvwLanguages.Items.Add(item);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
					this.components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Events

		private void lvwLanguages_DoubleClick(object sender, EventArgs e)
		{
			this.cmdOK.PerformClick();
		}

		private void lvwLanguages_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Clicking the current sort column flips the order; another column starts ascending.
			if (this.languageSorter.ColumnName == this.lvwLanguages.Columns[e.Column].Name)
			{
				this.languageSorter.SortMode = this.languageSorter.SortMode == SortOrder.Ascending
					? SortOrder.Descending
					: SortOrder.Ascending;
			}
			else
			{
				this.languageSorter.SortMode = SortOrder.Ascending;
			}

			this.languageSorter.ColumnName = this.lvwLanguages.Columns[e.Column].Name;


			this.lvwLanguages.Sort();
		}

		private void lvwLanguages_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.cmdOK.Enabled = this.lvwLanguages.SelectedItems.Count == 1;
		}

		#endregion Events

		#region Helper-Classes

		private class LanguageSorter : IComparer
		{
			public SortOrder SortMode = SortOrder.Ascending;
			public string ColumnName;

			int IComparer.Compare(object x, object y)
			{
				var valueX = (x as ListViewItem).SubItems[ColumnName].Text;
				var valueY = (y as ListViewItem).SubItems[ColumnName].Text;
				int result;

				if (ColumnName == "colLcid")
				{
					// LCIDs compare as numbers, so 1031 sorts before 10241 rather than by text.
					result = int.Parse(valueX).CompareTo(int.Parse(valueY));
				}
				else
				{
					result = string.Compare(valueX, valueY);
				}

				if (SortMode == SortOrder.Descending)
				{
					result = -result;
				}

				return result;
			}
		}
		#endregion
	}
}
