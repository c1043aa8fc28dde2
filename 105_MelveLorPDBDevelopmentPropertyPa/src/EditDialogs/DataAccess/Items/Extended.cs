/*
 * Edits the extended settings of a data-access item row: access path, maximum, minimum, substitute
 * value and the power-tag flag. Binding through DataSource detaches the handlers, copies the row
 * values into the controls, enables or disables the access path by node type and reattaches the
 * handlers. From then on, each edit is written directly into the row object, and leaving the page
 * commits it with ApplyChanges.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.EditControl;

#endregion

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
	/// <summary>
	/// Dialog und Funktionalität für generische Datenelemente
	/// </summary>
	public partial class Extended : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		#region Membervariable / Properties 

		/// <summary>
		/// Variable, die eine Datenzeile enthält bzw. manipuliert
		/// </summary>
		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessItemRowObject _item;

		#endregion

		#region Constructor

		/// <summary>
		/// Builds the controls only; handlers are attached when an item is bound through
		/// DataSource.
		/// </summary>
		public Extended()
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

		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}

		#endregion

		#region Disposed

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
		/// The caption text is looked up through the base class with the key "grpExtended".
		/// </summary>
		public string Caption { get { return GetMyText("grpExtended"); } }

		public object DataSource
		{
			set
			{
				_item = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessItemRowObject;
				// Detaching before filling keeps the loaded values from being written back, and it
				// avoids a second subscription when the page is rebound.
				DeleteGridRefreshEvents();

				if (_item != null)
				{
					InitMe();

					this.txtAccessPath.Value = _item.AccessPath;
					this.txtMaximum.Value = _item.MaxVal;
					this.txtMinimal.Value = _item.MinVal;
					this.txtDefaultValue.Value = _item.DefaultVal;
					this.chkPowerTags.Checked = _item.PowerTags;

					// Runs after the values are set, so the node type decides whether the access
					// path is enabled.
					TryToSetAllowedControls();

					CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData()
		{
			if (_item != null) _item.ApplyChanges();
		}

		/// <summary>
		/// Only "AccessPath", "Maximum" and "Minimal" are recognised; other keys, including the
		/// default value and the power-tag flag, are ignored.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string s in disableControls) {
				switch (s) {
					case "AccessPath":
						this.txtAccessPath.Enabled = false;
						break;
					case "Maximum":
						this.txtMaximum.Enabled = false;
						break;
					case "Minimal":
						this.txtMinimal.Enabled = false;
						break;
				}
			}
		}

		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string s in InvisibleControls)
			{
				switch (s)
				{
					case "AccessPath":
						this.txtAccessPath.Visible = false;
						break;
					case "Maximum":
						this.txtMaximum.Visible = false;
						break;
					case "Minimal":
						this.txtMinimal.Visible = false;
						break;
				}
			}
		}

		/// <summary>
		/// ByteArray, Real and String items enable the access path, and ExchangeBlock items disable
		/// it; other node types leave it as it is. This runs after SetControlsDisabled, so it can
		/// re-enable a path disabled there.
		/// </summary>
		private void TryToSetAllowedControls()
		{
			if (_item != null) {
				switch (_item.NodeType) {
					case NodeTypes.ByteArray:
					case NodeTypes.Real:
					case NodeTypes.String:
						if (!this.txtAccessPath.Enabled) {
							this.txtAccessPath.Enabled = true;
							return;
						}
						break;
					case NodeTypes.ExchangeBlock:
						if (this.txtAccessPath.Enabled) {
							this.txtAccessPath.Enabled = false;
						}
						break;
				}
			}
		}

		#endregion


        #region Sonstiges

		private string GetMyText(string name)
		{
			return base.GetText(name);
		}

		/// <summary>
		/// Sammlung von Methoden zum Initialisieren bestimmter Controls
		/// </summary>

		private void InitTagProperties()
		{
        }

		private void InitMe()
		{
		}

		/// <summary>
		/// Speichern der im Dialog veränderten Daten in das Objekt
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			// Pending edits are committed to the row before the base leave handling runs.
			SaveData();

			base.OnLeave(e);
		}

		#endregion


		#region Events / Eventhandler

		/// <summary>
		/// These handlers are paired with DeleteGridRefreshEvents and are attached only after
		/// binding, so every handler can assume _item is set.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			this.txtAccessPath.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtMaximum.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtMinimal.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtDefaultValue.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);

			this.chkPowerTags.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			this.txtAccessPath.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtMaximum.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtMinimal.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtDefaultValue.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);

			this.chkPowerTags.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
		}

		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			EditControl tb = sender as EditControl;

			if (tb != null)
			{
				if (tb == this.txtAccessPath)
				{
					_item.AccessPath = (string) tb.Value;
					return;
				}

				if (tb == this.txtMaximum)
				{
					// Non-numeric input falls back to 0.0. The same conversion is used for the
					// minimum below.
					_item.MaxVal = MelveLor.Development.CGlobal.GetNumericValue(tb.Value, 0.0);
					return;
				}

				if (tb == this.txtMinimal)
				{
					_item.MinVal = MelveLor.Development.CGlobal.GetNumericValue(tb.Value, 0.0); 
					return;
				}

				if (tb == this.txtDefaultValue)
				{
					_item.DefaultVal = (string)tb.Value;
					return;
				}
			}
		}

		private void CheckBoxChanged(object sender, EventArgs e)
		{
			CheckBox chk = sender as CheckBox;
			// Matches the sender directly against the power-tag box, the only check box this page
			// subscribes to.
			if (chk == this.chkPowerTags) {
				_item.PowerTags = chk.Checked;
				return;
			}
		}

		#endregion
	}
}
