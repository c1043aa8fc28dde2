/*
 * Edits one GroupNode: its name, scan time in milliseconds, comment, active flag and read and
 * write access modes. Setting DataSource detaches the change handlers, fills the access combo
 * boxes from the group's configuration, loads the group's values into the controls, and then
 * reattaches the handlers, so loading values never writes them back. After that, each handler
 * writes its change straight into the group. SaveData, which also runs when the page loses focus,
 * then calls ApplyChanges. Name and comment edits are checked with Global.IsInputAllowed, and a
 * rejected value is put back to the previous one.
 */
using System;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Groups
{
	/// <summary>
	/// Standard Editor für DataChanges unter Access
	/// </summary>
	public partial class Common : PropertyDialogBase, IPropertyDialog
	{
		#region private var's

		/// <summary>
		/// Null until DataSource receives a GroupNode. The change handlers are only attached while
		/// this is non-null, so they can use it without a null check.
		/// </summary>
		private GroupNode _group;

		#endregion

		/// <summary>
		/// CreateEvents attaches nothing; the handlers are wired only when DataSource is set.
		/// </summary>
		public Common()
		{
			this.InitializeComponent();
			this.InitTagProperties();

			this.CreateEvents();
		}

		private void CreateEvents()
		{
		}

		private void DeleteEvents()
		{
			this.DeleteGridRefreshEvents();
		}

		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				this.DeleteEvents();
			}
		}
		/// <summary>
		/// Accepts the keys "Name", "UpdateRate", "Comment" and "Enabled", and ignores unknown
		/// keys. Setting DataSource afterwards sets txtName.Enabled again, so a call made before
		/// that loses its effect on the name.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string controlName in disableControls)
			{
				switch (controlName)
				{
					case "Name":
						this.txtName.Enabled = false;
						break;
					case "UpdateRate":
						this.numUpdateRate.Enabled = false;
						break;
					case "Comment":
						this.txtComment.Enabled = false;
						break;
					case "Enabled":
						this.chkEnabled.Enabled = false;
						break;
					default:
						// do nothing
						break;
				}
			}
		}
		/// <summary>
		/// Hides only the input control for each key. The matching label stays visible.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string controlName in InvisibleControls)
			{
				switch (controlName)
				{
					case "Name":
						this.txtName.Visible = false;
						break;
					case "UpdateRate":
						this.numUpdateRate.Visible = false;
						break;
					case "Comment":
						this.txtComment.Visible = false;
						break;
					case "Enabled":
						this.chkEnabled.Visible = false;
						break;
					default:
						// do nothing
						break;
				}
			}
		}

		#region ..Properties..
		#region IPropertyPage Members
		public string Caption
		{
			get { return GetMyText("grpStandard"); }
		}

		public object DataSource
		{
			set
			{
				// Any object other than a GroupNode yields null, which leaves the controls
				// unchanged and makes SaveData do nothing.
				_group = value as GroupNode;
				// trivially, but DataSource is called on every click
				// so event has to be deleted
				DeleteGridRefreshEvents();
				if (_group != null)
				{
					// The combo boxes must hold their items before SelectedIndex is set below.
					InitMe();
					this.txtName.Value = CGlobal.GetStringValue(_group.Name);
					// The group named "Standard" cannot be renamed.
					this.txtName.Enabled = _group.Name != "Standard";
					// The stored enum value is turned into the combo entry to select.
					this.cboAccessRead.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboAccessRead, (int)_group.ReadMode);
					this.cboAccessWrite.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboAccessWrite, (int)_group.WriteMode);
					this.numUpdateRate.Value = _group.ScanTime;
					this.txtComment.Value = CGlobal.GetStringValue(_group.Comment);
					this.chkEnabled.Checked = _group.DefinitionActive;

					// after initialization events will be created
					CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// Does nothing when no group is set; field edits already went into _group, so this only
		/// applies them.
		/// </summary>
		public void SaveData()
		{
			if (_group != null)
				_group.ApplyChanges();
		}
		#endregion
		#endregion


		#region ..private Methods..
		#region - initialization -

		/// <summary>
		/// Initialisiert die Properties der EditControls die auss der Klasse TagProperties abhängig sind
		/// </summary>
		private void InitTagProperties()
		{
			
		}

		private void InitMe()
		{
			this.FillReadAccess();
			this.FillWriteAccess();
		}

		/// <summary>
		/// Füllt die ComboBox mit Lesemöglichkeiten
		/// </summary>
		private void FillReadAccess()
		{
			// Items are loaded only while the list is empty, so the first group's ReadMode
			// configuration stays for every later group shown here.
			if (this.cboAccessRead.Items.Count == 0)
			{
				ComboBoxItemInt32.FillComboBoxEnums(this.cboAccessRead, _group.Configuration["ReadMode"].EnumerationValues.ToArray());
			}
		}

		/// <summary>
		/// Füllt die ComboBox mit Schreibmöglichkeiten
		/// </summary>
		private void FillWriteAccess()
		{
			if (this.cboAccessWrite.Items.Count == 0)
			{
				// Same rule for write modes: the first group's WriteMode values are kept.
				ComboBoxItemInt32.FillComboBoxEnums(this.cboAccessWrite, _group.Configuration["WriteMode"].EnumerationValues.ToArray());
			}
		}


		#endregion

		private string GetMyText(string name)
		{
			return this.GetText(name);
		}
		#region - Special events -

		/// <summary>
		/// Save on leave
		/// </summary>
		/// <param name="e"> EventArgs</param>
		protected override void OnLeave(EventArgs e)
		{
			// Changes are applied before the base class handles leaving.
			this.SaveData();
			base.OnLeave(e);
		}
		#endregion

		/// <summary>
		/// One TextBoxChanged handler serves all three edit controls and tells them apart by
		/// sender.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			this.chkEnabled.CheckedChanged += this.CheckBoxChanged;
			this.cboAccessWrite.SelectedIndexChanged += this.ComboBoxChanged;
			this.cboAccessRead.SelectedIndexChanged += this.ComboBoxChanged;
			this.txtName.ValueChanged += this.TextBoxChanged;
			this.txtComment.ValueChanged += this.TextBoxChanged;
			this.numUpdateRate.ValueChanged += this.TextBoxChanged;
		}

		/// <summary>
		/// Also runs on every DataSource set, so handlers are never added twice.
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			this.chkEnabled.CheckedChanged -= this.CheckBoxChanged;
			this.cboAccessWrite.SelectedIndexChanged -= this.ComboBoxChanged;
			this.cboAccessRead.SelectedIndexChanged -= this.ComboBoxChanged;
			this.txtName.ValueChanged -= this.TextBoxChanged;
			this.txtComment.ValueChanged -= this.TextBoxChanged;
			this.numUpdateRate.ValueChanged -= this.TextBoxChanged;
		}

		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl cbx = sender as MelveLor.Development.EditControl.EditControl;
			if (cbx != null)
			{
				if (cbx == this.txtName)
				{
					try
					{
						// The new name is checked against the group's table; if it is refused, the
						// field goes back to the previous value.
						if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Group.Name.ClipboardName, this._group.Table, cbx.Value, true))
						{
							_group.Name = (string)cbx.Value;
						}
						else
						{
							cbx.Value = (string)e.PreviousValue;
						}
					}
					catch (System.Data.ConstraintException)
					{
						string strMsg = GTH.MessageDefinitionExists((string)cbx.Value);
						string strCaption = GTH.MessageDefinitionExistsCaption;
                        System.Windows.Forms.MessageBox.Show(strMsg, strCaption);
						cbx.Value = (string)e.PreviousValue;
					}
				}
				else if (cbx == this.txtComment)
				{
					if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Group.Comment.ClipboardName, this._group.Table, cbx.Value, true))
					{
						_group.Comment = (string)cbx.Value;
					}
					else
					{
						cbx.Value = (string)e.PreviousValue;
					}
				}
				else if (cbx == this.numUpdateRate)
				{
					// Non-numeric input is stored as 0.
					_group.ScanTime = CGlobal.GetNumericValue(cbx.Value, 0);
				}
			}
		}


			
		private void CheckBoxChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.CheckBox cbx = sender as System.Windows.Forms.CheckBox;
			if ((cbx != null) && (cbx == this.chkEnabled))
				_group.DefinitionActive = cbx.Checked;
		}

		private void ComboBoxChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.ComboBox cbx = sender as System.Windows.Forms.ComboBox;
			if (cbx != null)
			{
				// The two checks are independent; the sender matches at most one box.
				if (cbx == this.cboAccessRead)
					_group.ReadMode = (AccessMode)ComboBoxItemInt32.GetComboBoxValue(cbx);
				if (cbx == this.cboAccessWrite)
					_group.WriteMode = (AccessMode)ComboBoxItemInt32.GetComboBoxValue(cbx);
			}
		}

		#endregion
	}
}
