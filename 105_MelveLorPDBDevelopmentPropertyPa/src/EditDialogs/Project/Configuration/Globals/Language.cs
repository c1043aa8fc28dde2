/*
 * Presents the values of the node's "Languages" configuration enumeration in a checkbox ListView
 * and keeps at most one entry checked as the node's LCID. Setting DataSource fills the list,
 * checks the row whose text equals the current LCID, and only then attaches LanguageChanged, so
 * that the initial check is not written back. The ItemCheck handler unchecks every other row.
 * LanguageChanged copies the checked value to LCID only while the list has focus. Clicking a
 * column header flips the sort order, and SaveData commits on leave.
 */
#region Imports

using System;
using System.Windows.Forms;

using MelveLor.Development;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

#endregion

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Globals
{
	public class Language : PropertyDialogBase, IPropertyDialog
	{
		#region Constructor

		public Language()
		{
			InitializeComponent();
			// Must run after InitializeComponent, which creates the two columns addressed here as
			// index 0 and 1.
			InitListviewTexts();
			CreateEvents();
		}

		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}

		#endregion

		#region Event Handling

		private void CreateEvents()
		{
			lvwLanguages.ItemCheck += new ItemCheckEventHandler(lvwLanguages_ItemCheck);
			lvwLanguages.ColumnClick += new ColumnClickEventHandler(lvwLanguages_ColumnClick);
		}

		private void DeleteEvents()
		{
			lvwLanguages.ItemCheck -= new ItemCheckEventHandler(lvwLanguages_ItemCheck);
			lvwLanguages.ColumnClick -= new ColumnClickEventHandler(lvwLanguages_ColumnClick);
			DeleteGridRefreshEvents();
		}

		#endregion

		#region set text and Style

		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string control in disableControls)
			{
				switch (control)
				{
					case ("Language"):
						lvwLanguages.Enabled = false;
						break;
				}
			}
		}

		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string control in InvisibleControls)
			{
				switch (control)
				{
					case ("Language"):
						lvwLanguages.Visible = false;
						break;
				}
			}
		}
		#endregion

		#region Interface IPropertyDialog

		public string Caption
		{
			get
			{
				return GetMyText("grpLanguage");
			}
		}

		public object DataSource
		{
			set
			{
				_system = value as GlobalConfigurationNode;
				DeleteGridRefreshEvents();
				if (_system != null)
				{
					InitMe();
					SetDefaultLanguage();
					CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData()
		{
			if (_system != null)
			{
				_system.ApplyChanges();
			}
		}

		#endregion

		#region private functions

		private void InitListviewTexts()
		{
			lvwLanguages.Columns[0].Text = this.GetMyText("columnLCID");
			lvwLanguages.Columns[1].Text = this.GetMyText("columnDescription");
		}

		private void InitMe()
		{
			FillLanguages();
		}

		private string GetMyText(string name)
		{
			return GetText(name);
		}

		/// <summary>
		/// The list is built only while it is empty, so a later DataSource reuses the rows from the
		/// first node.
		/// </summary>
		private void FillLanguages()
		{
			if (lvwLanguages.Items.Count == 0)
			{
				lvwLanguages.Items.Clear();
				// Each enumeration entry becomes one row: Value as the item text in column 0 and
				// DisplayValue as column 1.
				foreach (MelveLor.PDB.Collections.EnumerationValue enumValue in _system.Configuration["Languages"].EnumerationValues.ToArray())
				{
					ListViewItem lvwItem = lvwLanguages.Items.Add(enumValue.Value.ToString());
					lvwItem.SubItems.Add(enumValue.DisplayValue.ToString());
				}
			}
		}

		/// <summary>
		/// Matches by text, for example LCID 1031 against a row reading "1031". The first match is
		/// checked, and if nothing matches, no row is checked. Checking raises ItemCheck, which
		/// clears any other check.
		/// </summary>
		private void SetDefaultLanguage()
		{
			foreach (ListViewItem lvwItem in lvwLanguages.Items)
			{
				if (lvwItem.Text == _system.LCID.ToString())
				{
					lvwItem.Checked = true;
					break;
				}
			}
		}

		private int GetDefaultLanguage()
		{
			int intDefaultLCID = 1031;
			foreach (ListViewItem lvwItem in lvwLanguages.Items)
			{
				if (lvwItem.Checked)
				{
					intDefaultLCID = System.Convert.ToInt32(lvwItem.Text);
					break;
				}
			}
			return intDefaultLCID;
		}

		private void DeSelectLanguages(string NoDeselectLanguge)
		{
			foreach (ListViewItem lvwItem in lvwLanguages.Items)
			{
				if (NoDeselectLanguge != lvwItem.Text && lvwItem.Checked)
				{
					lvwItem.Checked = false;
				}
			}
		}


		/// <summary>
		/// The handler detaches itself while it unchecks the other rows, because each Checked =
		/// false raises ItemCheck again. Forcing NewValue to Checked on an already checked row
		/// means a click cannot uncheck it, so once one row is checked, one stays checked.
		/// </summary>
		private void lvwLanguages_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			lvwLanguages.ItemCheck -= new ItemCheckEventHandler(lvwLanguages_ItemCheck);
			if (e.CurrentValue == CheckState.Checked)
			{
				e.NewValue = CheckState.Checked;
			}

			foreach (ListViewItem itemChecked in ((ListView)sender).Items)
			{
				if (itemChecked != null && itemChecked.Index != e.Index && itemChecked.Index != -1 && itemChecked.Checked)
				{
					itemChecked.Checked = false;
				}
			}
			lvwLanguages.ItemCheck += new ItemCheckEventHandler(lvwLanguages_ItemCheck);
		}

		private void lvwLanguages_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			this.TryToSortListview(e.Column);
		}

		/// <summary>
		/// Sorting toggles on each click; when Sorting is still None, the first click sets
		/// Ascending. The comparer receives true for column 0 and false for every other column.
		/// </summary>
		private void TryToSortListview(int column)
		{
			if (lvwLanguages.Sorting == SortOrder.Ascending)
			{
				lvwLanguages.Sorting = SortOrder.Descending;
			}
			else
			{
				lvwLanguages.Sorting = SortOrder.Ascending;
			}

			lvwLanguages.Sort();
			if (column == 0)
			{
				lvwLanguages.ListViewItemSorter = new ListViewItemComparer(lvwLanguages.Sorting, column, true);
			}
			else
			{
				lvwLanguages.ListViewItemSorter = new ListViewItemComparer(lvwLanguages.Sorting, column, false);
			}
		}


		#endregion

		#region events

		/// <summary>
		/// Saving runs before the base call, so leaving the page commits the chosen LCID.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			this.SaveData();
			base.OnLeave(e);
		}

		private void CreateGridRefreshEvents()
		{
			this.lvwLanguages.ItemChecked += new ItemCheckedEventHandler(LanguageChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			this.lvwLanguages.ItemChecked -= new ItemCheckedEventHandler(LanguageChanged);
		}

		/// <summary>
		/// The focus test ignores checks made by code, such as SetDefaultLanguage or the unchecking
		/// in ItemCheck, so only a user's click changes LCID. The row text is parsed with
		/// Convert.ToInt32.
		/// </summary>
		private void LanguageChanged(object sender, ItemCheckedEventArgs e)
		{
			if (lvwLanguages.Focused && e.Item.Checked)
			{
				_system.LCID = Convert.ToInt32(e.Item.Text);
			}
		}

		#endregion

		#region members

		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.GlobalConfigurationNode _system;

		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;
		private MelveLor.Development.Seperator sepDeveloperLanguage;
		private System.Windows.Forms.ListView lvwLanguages;
		private System.Windows.Forms.ColumnHeader columnLCID;
		private System.Windows.Forms.ColumnHeader columnDescription;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.sepDeveloperLanguage = new MelveLor.Development.Seperator();
			this.lvwLanguages = new System.Windows.Forms.ListView();
			this.columnLCID = new System.Windows.Forms.ColumnHeader();
			this.columnDescription = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// sepDeveloperLanguage
			// 
			this.sepDeveloperLanguage.Text = "_Entwicklersprache";
			this.sepDeveloperLanguage.Location = new System.Drawing.Point(0, 0);
			this.sepDeveloperLanguage.Name = "sepDeveloperLanguage";
			this.sepDeveloperLanguage.Size = new System.Drawing.Size(543, 13);
			this.sepDeveloperLanguage.TabIndex = 0;
			this.sepDeveloperLanguage.TabStop = false;
			// 
			// lvwLanguages
			// 
			this.lvwLanguages.CheckBoxes = true;
			this.lvwLanguages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnLCID,
				this.columnDescription});
			this.lvwLanguages.Location = new System.Drawing.Point(14, 22);
			this.lvwLanguages.MultiSelect = false;
			this.lvwLanguages.Name = "lvwLanguages";
			this.lvwLanguages.Size = new System.Drawing.Size(517, 181);
			this.lvwLanguages.TabIndex = 1;
			this.lvwLanguages.UseCompatibleStateImageBehavior = false;
			this.lvwLanguages.View = System.Windows.Forms.View.Details;
			// 
			// columnLCID
			// 
			this.columnLCID.Text = "Value";
			this.columnLCID.Width = 96;
			// 
			// columnDescription
			// 
			this.columnDescription.Text = "_Sprache";
			this.columnDescription.Width = 407;
			// 
			// Language
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lvwLanguages);
			this.Controls.Add(this.sepDeveloperLanguage);
			this.Name = "Language";
			this.Size = new System.Drawing.Size(544, 208);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
