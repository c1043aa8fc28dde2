/*
 * Binds one data-access item row, passed in through DataSource, to an access-path edit box, two
 * checkboxes and an OPC UA access-rights combo box. Every user edit is written straight into the
 * item, and the item's ApplyChanges runs on SaveData or when focus leaves the panel. Which
 * controls are enabled depends on the item's NodeType, ClientIntern, WriteThru and StructID. This
 * is refreshed when the item raises ClientInternChanged or DataTypeChanged, and when the
 * write-single box is toggled. Control handlers are detached while values are loaded, so loading
 * does not write back into the item.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.Helper;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

#pragma warning disable IDE1006 // Naming Styles
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
    public partial class Extended : PropertyDialogBase, IPropertyDialog
    {
        #region Private

        /// <summary>
        /// Set only through the DataSource setter. Any value that is not a DataAccessItemRowObject
        /// leaves it null, and the controls keep whatever they last showed.
        /// </summary>
        private DataAccessItemRowObject _item = null;

        #endregion Private

        public Extended()
        {
            // Dieser Aufruf ist für den Designer erforderlich.
            InitializeComponent();

            InitTagProperties();
            CreateEvents();

            // Replaces the label text set in InitializeComponent, so the designer text never shows
            // at runtime.
            this.lblOPCUAAccessRights.Text = OPCUAAccessRightsHelper.TextOPCUAAccessRights;
        }

        private void CreateEvents()
        {
        }

        /// <summary>
        /// Detaches from both the bound item and the controls. It runs only on the disposing path
        /// of DisposeObjects.
        /// </summary>
        private void DeleteEvents()
        {
            DeleteClientInternEvents();
            DeleteGridRefreshEvents();
		}

        /// <summary>
        /// Called from Dispose before the designer components are disposed.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                // Objekt-Verweise werden gelöscht
                DeleteEvents();
            }
        }

        #region Public

        /// <summary>Headertext,von PropertyWindow anzuzeigen
        /// </summary>
        public string Caption
        {
            get
            {
                // The caption is looked up under the key "grpExtended", in the current language.
                return this.GetMyText("grpExtended");
            }
        }

        /// <summary>Businessklasse aus PropertyWindow; hier Holen der eingelesenen Daten
        /// </summary>
        public object DataSource
        {
            set
            {
                // The old item is unsubscribed before it is replaced, so its events no longer
                // reach this panel.
                if (_item != null)
                {
                    _item.DataTypeChanged -= _item_DataTypeChanged;
                    this.DeleteClientInternEvents();
                }

                _item = value as DataAccessItemRowObject;
                // Control handlers come off before the values below are loaded. Otherwise setting
                // Value, Checked and SelectedIndex would run the change handlers and write into
                // the item. For a null item they stay detached, because no _item exists for them
                // to use.
                DeleteGridRefreshEvents();
                if (_item != null)
                {
                    _item.DataTypeChanged += _item_DataTypeChanged;
                    this.CreateClientInternEvents();

                    // Fills the combo box from _item.Configuration, so it can run only after _item
                    // is set.
                    this.InitMe();

                    txtAccessPath.Value = _item.AccessPath;
                    this.chkWriteSingle.Checked = _item.WriteThru;

                    this.chkAutoBlockOptimization.Checked = _item.AutoBlockOptimization;
                    // Runs after both checkbox values are loaded, since its rule reads WriteThru
                    // from the item.
                    this.ControlAutoBlockOptimization();

                    // Turns the stored access-rights value into the combo box's selected index.
                    cboOPCUAAccessRights.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboOPCUAAccessRights, _item.OPCUAAccessRights);

                    // Enablement is applied last, once all values are in place.
                    this.TryToSetAllowedControls();
                    // Reattached at the end, so from here on only user edits reach the item.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>Daten speichern
        /// </summary>
        public void SaveData()
        {
            if (_item != null)
            {
                // Commits the item's pending changes, and does nothing when no item is bound.
                _item.ApplyChanges();
            }
        }

        /// <summary>Disable selected controls
        /// </summary>
        /// <param name="disableControls"></param>
        internal void SetControlsDisabled(string[] disableControls)
        {
            // Only "WriteSingle" and "AccessPath" are recognised, and other names are ignored.
            // TryToSetAllowedControls sets Enabled on the same controls, so a later call for a
            // Variable, Structure or VisiCOMVar node turns them back on.
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "WriteSingle":
                        this.chkWriteSingle.Enabled = false;
                        break;

                    case "AccessPath":
                        this.txtAccessPath.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>Make selected controls invisible
        /// </summary>
        /// <param name="InvisibleControls"></param>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            // Uses the same two names as SetControlsDisabled, with unknown names ignored, and
            // hides the controls instead of disabling them.
            foreach (string control in InvisibleControls)
            {
                switch (control)
                {
                    case "WriteSingle":
                        this.chkWriteSingle.Visible = false;
                        break;

                    case "AccessPath":
                        this.txtAccessPath.Visible = false;
                        break;
                }
            }
        }

        #endregion Public

        #region EventsAndCallbacks

        private void CreateClientInternEvents()
        {
            if (_item != null)
            {
                // The setter always removes this handler before adding it, so an item never holds
                // it twice.
                _item.ClientInternChanged += this.ClientInternChanged;
            }
        }

        private void DeleteClientInternEvents()
        {
            if (_item != null)
            {
                _item.ClientInternChanged -= this.ClientInternChanged;
            }
        }
 
        // Alles was wir bezüglich des Node-Types wissen müssen ist das was im ClientIntern
        // steht. Also könne wir auch erst in diesem hier auch alle Controls hier zur Laufzeit
        // enablen/disablen:
        private void ClientInternChanged(object sender, EventArgs e)
        {
            // The enabled state depends on ClientIntern, so it is worked out again each time that
            // value changes.
            this.TryToSetAllowedControls();
        }

        /// <summary>Aktivieren bzw. deaktivieren, je nach ausgewähltem NodeType
        /// </summary>
        private void TryToSetAllowedControls()
        {
            if (_item != null)
            {
                // Node types not listed here leave every control's Enabled state as it was.
                switch (_item.NodeType)
                {
                    case NodeTypes.Variable:
                    case NodeTypes.Structure:
                    case NodeTypes.VisiCOMVar:

                        if (!txtAccessPath.Enabled)
                        {
                            txtAccessPath.Enabled = true;
                        }
                        if (!chkWriteSingle.Enabled)
                        {
                            chkWriteSingle.Enabled = true;
                        }
                        if (!cboOPCUAAccessRights.Enabled)
                        {
                            cboOPCUAAccessRights.Enabled = true;
                        }
                        break;

                    case NodeTypes.Knoten:

                        if (txtAccessPath.Enabled)
                        {
                            txtAccessPath.Enabled = false;
                        }
                        if (chkWriteSingle.Enabled)
                        {
                            chkWriteSingle.Enabled = false;
                        }
                        // For a Knoten node, the combo box is usable only when ClientIntern is
                        // false. For example, ClientIntern true disables all three controls.
                        cboOPCUAAccessRights.Enabled = !_item.ClientIntern;
                        break;
                }
            }
        }
        
        #endregion EventsAndCallbacks

        #region Init

        /// <summary>Liefert den Text, abhängig von eingestellter Sprache
        /// </summary>
        /// <param name="name"></param>
        private string GetMyText(string name)
        {
            return this.GetText(name);
        }

        private void InitTagProperties()
        {
        }

        private void InitMe()
        {
            this.FillAccessRights();
        }

        private void FillAccessRights()
        {
            // The list is filled only while empty, so after a rebind the entries still come from
            // the first item's configuration.
            if (this.cboOPCUAAccessRights.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(this.cboOPCUAAccessRights, this._item.Configuration["OPCUAAccessRights"].EnumerationValues.ToArray());
            }
        }
        #endregion Init

        #region OverrideMethods

        /// <summary>
        /// Leaving the panel commits the edits, so changes survive even without an explicit
        /// SaveData call.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            // Wird gebraucht für PropertData.EventBoxEditWindow
            this.SaveData();
            base.OnLeave(e);
        }

        #endregion OverrideMethods

        #region ControlEvents

        private void CreateGridRefreshEvents()
        {
            // Both checkboxes share one handler, which tells them apart by sender. These handlers
            // use _item without a null check, which holds only because they are attached only
            // while an item is bound.
            this.chkWriteSingle.CheckedChanged += CheckBoxChanged;
            this.chkAutoBlockOptimization.CheckedChanged += CheckBoxChanged;
            this.txtAccessPath.ValueChanged += TextBoxChanged;
            this.cboOPCUAAccessRights.SelectedIndexChanged += ComboBoxChanged;
        }

        private void DeleteGridRefreshEvents()
        {
            this.chkWriteSingle.CheckedChanged -= CheckBoxChanged;
            this.chkAutoBlockOptimization.CheckedChanged -= CheckBoxChanged;
            this.txtAccessPath.ValueChanged -= TextBoxChanged;
            this.cboOPCUAAccessRights.SelectedIndexChanged -= ComboBoxChanged;
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            var edit = sender as EditControl;
            if (edit != null)
            {
                if (edit == this.txtAccessPath)
                {
                    // The new value is checked for the item's table under the access path's
                    // clipboard name before it is stored.
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Variable.AccessPath.ClipboardName, _item.Table, edit.Value, true))
                    {
                        _item.AccessPath = (string)edit.Value;
                    }
                    else
                    {
                        // A rejected input is undone by restoring the value the edit box held
                        // before the change.
                        edit.Value = (string)e.PreviousValue;
                    }
                }
            }
        }
        private void CheckBoxChanged(object sender, System.EventArgs e)
        {
            var chk = sender as CheckBox;
            if (chk != null)
            {
                if (chk == this.chkWriteSingle)
                {
                    // Auto block optimization depends on WriteThru, so its checkbox enablement is
                    // worked out again right away.
                    _item.WriteThru = chk.Checked;
                    this.ControlAutoBlockOptimization();
                }
                else if (chk == this.chkAutoBlockOptimization)
                {
                    _item.AutoBlockOptimization = chk.Checked;
                }
            }
        }

        private void ComboBoxChanged(object sender, System.EventArgs e)
        {
            var cbo = sender as ComboBox;
            if (cbo != null)
            {
                if (cbo == this.cboOPCUAAccessRights)
                {
                    // Stores the value behind the selected entry, not its index.
                    _item.OPCUAAccessRights = ComboBoxItemInt32.GetComboBoxValue(cbo);
                }
            }
        }


        #endregion ControlEvents

        //##############################################################
        //#### Eventhandler ins Businessobjekt: Extended (Limit-Prüfung, Single-Writeable)

        private void _item_DataTypeChanged(object sender, EventArgs e)
        {
            // Reruns the auto block optimization rule whenever the item reports a data type
            // change.
            this.ControlAutoBlockOptimization();
        }

		private void ControlAutoBlockOptimization()
		{

			// The box is enabled only when WriteThru is true and StructID is nonzero. For example,
			// WriteThru true with StructID 0 disables it, and its checked state stays as it was.
			if (!_item.WriteThru || _item.StructID == 0)
			{
				this.chkAutoBlockOptimization.Enabled = false;
			}
			else
			{
				this.chkAutoBlockOptimization.Enabled = true;
			}
		}		
	}
}
#pragma warning restore IDE1006 // Naming Styles
