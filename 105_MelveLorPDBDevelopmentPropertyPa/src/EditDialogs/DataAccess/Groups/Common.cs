/*
 * Edits one group node in a property page. Setting DataSource binds a GroupNode and first detaches
 * the change handlers. It then fills the activation-mode list, copies name, scan time, comment and
 * the active flag into the controls, applies restriction parameters to the update-rate field and
 * reattaches the handlers. From then on, each handler writes its edit straight into the node, and
 * SaveData, called from OnLeave, commits the node with ApplyChanges. Handlers are detached while
 * values are loaded, so filling the controls never writes back into the node.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Helper;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

#endregion

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Groups
{
	/// <summary>
	/// Dialog und Funktionalität für Gruppen
	/// </summary>
	public partial class Common: MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		#region Membervariable / Properties

		/// <summary>
		/// Variable, die eine Datenzeile enthält bzw. manipuliert
		/// </summary>
		private GroupNode _group;

		private enum DataAccess
		{
			Synchron,
			Asynchron
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Builds the designer controls only; change handlers are attached later, each time a group
		/// is bound through DataSource.
		/// </summary>
		public Common()
		{
			// Designer generated code.
			InitializeComponent();

			// Spezifische Initialisierung
			InitTagProperties();

			CreateEvents();
		}

		#endregion

		#region Ereignistextabruf

		private void CreateEvents()
		{
		}

		/// <summary>
		/// Removing the field handlers here is the only cleanup DisposeObjects performs.
		/// </summary>
		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}

		#endregion

		#region Disposed

		/// <summary>
		/// Handlers are removed only on the managed path, when disposing is true.
		/// </summary>
		private void DisposeObjects(bool disposing)
		{
			if ( disposing )
			{
				DeleteEvents();
			}
		}

		#endregion


		#region MelveLor.Development

		/// <summary>
		/// Maps the keys "Name", "UpdateRate", "Comment" and "Enabled" to their input controls and
		/// ignores any other key; labels stay enabled. The DataSource setter reassigns
		/// txtName.Enabled, so a "Name" entry given before binding is overwritten.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string s in disableControls) {
				switch (s) {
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
				}
			}
		}

		/// <summary>
		/// Uses the same keys as SetControlsDisabled and also hides only the input controls, so
		/// their labels and the "ms" unit label stay visible.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string s in InvisibleControls)
			{
				switch (s)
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
				}
			}
		}

		/// <summary>
		/// The caption text is looked up through the base class with the key "grpStandard".
		/// </summary>
		public string Caption { get { return GetMyText("grpStandard"); } }

		/// <summary>
		/// A value that is not a GroupNode, or null, leaves _group null and the handlers detached,
		/// so the controls keep their old contents but edits reach no node.
		/// </summary>
		public object DataSource
		{
			set
			{
				_group = value as GroupNode;
				// This comes before the controls are filled so that loading values raises no
				// write-back. Because CreateGridRefreshEvents adds the handlers again at the end,
				// rebinding keeps exactly one subscription per event.
				DeleteGridRefreshEvents();

				if (_group != null)
				{
					InitMe();

					// Turns the node's integer ActiveMode into the index of the matching combo
					// item.
					cboActivationMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboActivationMode, _group.ActiveMode);
					txtName.Value = MelveLor.Development.CGlobal.GetStringValue(_group.Name);
					// The group named "Standard" keeps its name; its name field is locked.
					txtName.Enabled = _group.Name != "Standard";
					numUpdateRate.Value = _group.ScanTime;
					txtComment.Value = MelveLor.Development.CGlobal.GetStringValue(_group.Comment);
					chkEnabled.Checked = _group.DefinitionActive;

					// Runs after the values are loaded, so restriction limits and the enabled
					// state override the designer defaults of the update-rate field.
					RestrictionSetParameter();

					CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// Commits the edits already written into the node; it does nothing when no group is bound.
		/// </summary>
		public void SaveData()
		{
			if (_group != null) _group.ApplyChanges();
		}

		#endregion

		#region Sonstiges

		/// <summary>
		/// Sammlung von Methoden zum Initialisieren bestimmter Controls.
		/// </summary>

		private void InitTagProperties()
		{
		}

		private void InitMe()
		{
			FillActivationMode();
		}

		/// <summary>
		/// The list is filled only while it is empty, so items taken from the first bound group's
		/// configuration stay for every later group.
		/// </summary>
		private void FillActivationMode()
		{
			if (cboActivationMode.Items.Count == 0) {
				ComboBoxItemInt32.FillComboBoxEnums(cboActivationMode, _group.Configuration["ActivationMode"].EnumerationValues.ToArray());
			}
		}

		private string GetMyText(string name)
		{
			return base.GetText(name);
		}

		/// <summary>
		/// Speichern der im Dialog veränderten Daten in das Objekt
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			// Leaving the page commits pending edits before the base handling runs.
			SaveData();

			base.OnLeave(e);
		}

		#endregion

		#region Events / Eventhandler

		private void CreateGridRefreshEvents()
		{
			this.chkEnabled.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);

			this.txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.txtComment.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.numUpdateRate.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.cboActivationMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
		}

		/// <summary>
		/// Removing a delegate that is not subscribed has no effect, so this is also safe to call
		/// before the first bind.
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			this.chkEnabled.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);

			this.txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtComment.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numUpdateRate.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.cboActivationMode.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
		}

		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			EditControl cb = sender as EditControl;

			if (cb != null)
			{
				if (cb == this.txtName)
				{
					try {
						// The new name is checked against the group's table. If it is rejected,
						// the field is reset to the value it had before the edit.
						if (Global.IsInputAllowed("Name", _group.Table, cb.Value, true))
							_group.Name = (string)cb.Value;
						else
							cb.Value = (string)e.PreviousValue;
					} catch (ConstraintException) {
						// A ConstraintException raised while assigning the name shows the
						// definition-exists message and restores the previous name.
						MessageBox.Show(GTH.MessageDefinitionExists((string)cb.Value), GTH.MessageDefinitionExistsCaption);
						cb.Value = (string)e.PreviousValue;
					}
					return;
				}
				if (cb == this.txtComment)
				{
					_group.Comment = (string)cb.Value;
					return;
				}
				if (cb == this.numUpdateRate)
				{
					// Non-numeric input falls back to 0 as the scan time.
					_group.ScanTime = CGlobal.GetNumericValue(cb.Value, 0);
					return;
				}
			}
		}

		private void CheckBoxChanged(object sender, EventArgs e)
		{
			CheckBox chk = sender as CheckBox;

			if (chk != null)
			{
				if (chk == this.chkEnabled) 
				{
					_group.DefinitionActive = chk.Checked;
					return;
				}
			}
		}

		private void ComboBoxChanged(object sender, EventArgs e)
		{
			ComboBox combo = sender as ComboBox;

			if (combo != null)
			{
				if (combo == this.cboActivationMode) 
				{ 
					// Stores the integer value of the selected item, the reverse of the mapping
					// used when binding.
					_group.ActiveMode = ComboBoxItemInt32.GetComboBoxValue(combo);
					return;
				}
			}
		}

		#endregion

		#region Restriction

		private void RestrictionSetParameter()
		{
			// Without a restriction helper for the project's communicator, the update-rate field
			// keeps its current settings.
			RestrictionHelper h = RestrictionHelper.GetRestrictionHelper(_group.Project.Communicator);
			if (h != null)
			{
				MelveLor.Development.Restriction.Parameter para = h.GetGroupParameter(SystemTypes.Runtime, NodeTypes.Group, "UpdateRate");

				// Control-Properties verändern sich, wenn im Code nicht explizit neu gesetzt wird
				if ((para != null) && (this.numUpdateRate.Enabled))
				{
					// Enabled is only ever lowered here, so a field disabled elsewhere is not
					// re-enabled by a restriction that allows it.
					this.numUpdateRate.Enabled = para.Enabled;
				}

				// Limits are cast to int. For example, a MaxValue of 5000 gives LimitMax 5000;
				// without a maximum, the designer value 2147483647 stays.
				if ((para != null) && (para.MaxValue != null))
					numUpdateRate.LimitMax = (int)para.MaxValue;

				if ((para != null) && (para.MinValue != null))
					numUpdateRate.LimitMin = (int)para.MinValue;
			}
		}

		#endregion
	}
}
