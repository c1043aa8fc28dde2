/*
 * Edits the upper and lower limits of a data access item. Each limit has a fixed numeric value
 * and, when its Dynamisch box is checked, a variable name that can be typed or picked from a
 * selection dialog. Setting DataSource loads the item's four limit values into the edit controls
 * with the change handlers unhooked, sets the checkboxes from the variable names, then hooks the
 * handlers. From then on TextBoxChanged writes each edit straight back to the item. The item's
 * changes are applied when focus leaves the control.
 */
using System;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;




namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
    public partial class	 Limits : PropertyDialogBase, IPropertyDialog
    {

        #region Member-Variables
        /// <summary>
        /// Item being edited; null until DataSource receives a DataAccessItemRowObject.
        /// TextBoxChanged uses it without a null check, which holds because its handlers are hooked
        /// only after a non-null item has been set.
        /// </summary>
        DataAccessItemRowObject _item;
        #endregion



        #region Constructor
        public Limits()
        {
            // The controls must exist before InitTagProperties can store the edit controls in the
            // button tags.
            InitializeComponent();
            // Replaces the designer's "NO" tags with the edit controls that SelectNumericItem
            // writes the chosen variable into.
            InitTagProperties();
            CreateEvents();
        }
        #endregion



        #region Create-/Delete-/DisposeObjects

        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            // Unhooks the value and key handlers so that no further edits reach the item.
            DeleteGridRefreshEvents();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        #endregion

        #region Properties
        public string Caption
        {
            get
            {
                // The caption is the grpLimits text entry, looked up through the base class's
                // GetText.
                return GetMyText("grpLimits");
            }
        }

        public object DataSource
        {
            set
            {
                // Handlers come off first, so loading the fields and the clearing done in
                // SetMaxStates/SetMinStates are not written into any item. When the value is not a
                // DataAccessItemRowObject, the handlers stay off and the controls keep their old
                // content.
                DeleteGridRefreshEvents();
                _item = value as DataAccessItemRowObject;
                if (_item != null)
                {
                    InitMe();

                    txtMaxValItem.Value = _item.MaxValItem;
                    txtMinValItem.Value = _item.MinValItem;
                    txtMaximum.Value = _item.MaxVal;
                    txtMinimal.Value = _item.MinVal;
                            

                    // A limit counts as dynamic exactly when its variable name is non-empty. For
                    // example, a MaxValItem of "" leaves the box unchecked, then SetMaxStates
                    // disables the variable field and empties it.
                    if (!string.IsNullOrEmpty(_item.MaxValItem) && _item.MaxValItem.Length > 0)
                    {
                        chkLimitMaxDynamic.Checked = true;
                    }
                    else
                    {
                        chkLimitMaxDynamic.Checked = false;
                    }
                    // Called explicitly because assigning Checked raises CheckedChanged only when
                    // the value actually changes; an unchanged box would otherwise keep the
                    // enabled states left from the previous item.
                    SetMaxStates();

                    if (!string.IsNullOrEmpty(_item.MinValItem) && _item.MinValItem.Length > 0)
                    {
                        chkLimitMinDynamic.Checked = true;
                    }
                    else
                    {
                        chkLimitMinDynamic.Checked = false;
                    }
                    SetMinStates();

                    // Hooked last, once all fields hold the new item's values.
                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
            if (_item != null)
            {
                // Edits already sit on the item through TextBoxChanged, so this only applies them.
                // It does nothing while no item has been set.
                _item.ApplyChanges();
            }
        }
        #endregion




        #region ControlsMethods
        internal void SetControlsDisabled(string[] disableControls)
        {
            // Only the names Maximum and Minimal are recognised, and each disables just the
            // numeric field, not its label or variable controls; any other name is ignored.
            foreach (string _ctrlName in disableControls)
            {
                switch (_ctrlName)
                {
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
            // Same names as SetControlsDisabled, hiding the numeric field instead of disabling it.
            foreach (string _ctrlName in InvisibleControls)
            {
                switch (_ctrlName)
                {
                    case "Maximum":
                        this.txtMaximum.Visible = false;
                        break;
                    case "Minimal":
                        this.txtMinimal.Visible = false;
                        break;
                }
            }
        }

        #endregion




        private string GetMyText(string name)
        {
            return GetText(name);
        }

        void InitTagProperties()
        {
            // The button tag carries the edit control that SelectNumericItem reads back with a
            // cast.
            btnMaxValItem.Tag = txtMaxValItem;
            btnMinValItem.Tag = txtMinValItem;
        }

        void InitMe()
        {
            
        }

        void chkLimitMinDynamic_CheckedChanged(object sender, EventArgs e)
        {
            SetMinStates();
            // Checking the box while the variable field is empty opens the selection dialog at
            // once. A field that already holds a name is left as it is.
            if (chkLimitMinDynamic.Checked && txtMinValItem.Value != null && string.IsNullOrEmpty(txtMinValItem.Value.ToString()))
            {
                SelectNumericItem(btnMinValItem, EventArgs.Empty);
            }
        }

        void chkLimitMaxDynamic_CheckedChanged(object sender, EventArgs e)
        {
            SetMaxStates();
            if (chkLimitMaxDynamic.Checked && txtMaxValItem.Value != null && string.IsNullOrEmpty(txtMaxValItem.Value.ToString()))
            {
                SelectNumericItem(btnMaxValItem, EventArgs.Empty);
            }
        }

        void btnMaxValItem_Click(object sender, EventArgs e)
        {
            SelectNumericItem(sender, e);
        }

        void btnMinValItem_Click(object sender, EventArgs e)
        {
            SelectNumericItem(sender, e);
        }


        protected override void OnLeave(EventArgs e)
        {
            // Edits are applied whenever focus moves off this page, before the base leave handling
            // runs.
            SaveData();
            base.OnLeave(e);
        }


        #region EventHandler

        #region Refresh-Events
        //Registrierung der Events
        private void CreateGridRefreshEvents()
        {
            txtMaximum.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtMinimal.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtMaxValItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtMinValItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);

            // Key presses in the two variable fields are passed to Global.GoToVariable together
            // with the current item.
            txtMaxValItem.KeyUp += new KeyEventHandler(TxtItem_KeyUp);
            txtMinValItem.KeyUp += new KeyEventHandler(TxtItem_KeyUp);
        }



        //Deaktivierung der Events
        private void DeleteGridRefreshEvents()
        {
            // Removing a delegate that is not attached does nothing, so this can run before
            // CreateGridRefreshEvents has ever been called.
            txtMaximum.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtMinimal.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtMaxValItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtMinValItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);

            txtMaxValItem.KeyUp -= new KeyEventHandler(TxtItem_KeyUp);
            txtMinValItem.KeyUp -= new KeyEventHandler(TxtItem_KeyUp);
        }
        #endregion



        /// <summary>
        /// Writes the edited field into the matching item property, chosen by the sender's
        /// identity. The two numeric fields are converted through CGlobal.GetNumericValue with 0 as
        /// the given default; the two variable fields go through CGlobal.GetStringValue with an
        /// empty string.
        /// </summary>
        void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl _ctrl = sender as EditControl;

            if (_ctrl != null)
            {
                if (_ctrl == txtMaximum)
                {
                    _item.MaxVal = CGlobal.GetNumericValue(_ctrl.Value, 0d);
                }
                else if (_ctrl == txtMinimal)
                {
                    _item.MinVal = CGlobal.GetNumericValue(_ctrl.Value, 0d);
                }
                else if (_ctrl == txtMaxValItem)
                {
                    _item.MaxValItem = CGlobal.GetStringValue(_ctrl.Value, "");
                }
                else if (_ctrl == txtMinValItem)
                {
                    _item.MinValItem = CGlobal.GetStringValue(_ctrl.Value, "");
                }
            }
        }

        private void TxtItem_KeyUp(object sender, KeyEventArgs e)
        {
            Global.GoToVariable(sender, e, _item);
        }




        void SetMaxStates()
        {
            // The variable button, field and label follow the checkbox. Unchecking also empties
            // the field, so a static limit shows no variable name.
            btnMaxValItem.Enabled = chkLimitMaxDynamic.Checked;
            txtMaxValItem.Enabled = chkLimitMaxDynamic.Checked;
            lblMaxValItem.Enabled = chkLimitMaxDynamic.Checked;

            if (!chkLimitMaxDynamic.Checked)
            {
                txtMaxValItem.Value = "";
            }
        }

        void SetMinStates()
        {
            btnMinValItem.Enabled = chkLimitMinDynamic.Checked;
            txtMinValItem.Enabled = chkLimitMinDynamic.Checked;
            lblMinValItem.Enabled = chkLimitMinDynamic.Checked;

            if (!chkLimitMinDynamic.Checked)
            {
                txtMinValItem.Value = "";
            }
        }

        void SelectNumericItem(object sender, EventArgs e)
        {
            // The sender is expected to be one of the two variable buttons, whose Tag holds the
            // target edit control.
            Button _btn = (Button)sender;

            if (_btn != null & _btn.Tag != null)
            {
                EditControl _ctrl = (EditControl)_btn.Tag;

                // Settings stored in the item's configuration under MaxValueItem or MinValueItem
                // come first; when that lookup returns null, the general max/min selection
                // settings are used.
                ItemSelectionDialogSettings _selSettings =
                    Global.GetSelectionDialogSettings(_item.Configuration, GetClipboardName(_btn)) ??
                    Global.GetMaxMinItemSelectionDialogSettings();


                // The field's current text preselects the item in the dialog, and the field
                // changes only when the dialog returns a result.
                _selSettings.Item = (string)_ctrl.Value;
                ItemSelectionDialogSettings _res = CommonDialogs.SelectItem(_item.Project.Communicator, _selSettings);

                if (_res != null)
                {
                    _ctrl.Value = _res.Item;
                }
            }
        }

        string GetClipboardName(Button btn)
        {
            // Any button other than the two variable buttons yields an empty name.
            string _clipName = "";

            if (btn == btnMaxValItem)
            {
                _clipName = "MaxValueItem";
            }
            else if (btn == btnMinValItem)
            {
                _clipName = "MinValueItem";
            }

            return _clipName;
        }

        #endregion

    }
}
