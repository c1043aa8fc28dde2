using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Development.Communication.Access;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjectHelper;
using DataSets = MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataSets;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using EditControl = MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.StructureItems
{
    /// <summary>
    /// Summary description for Limits.
    /// </summary>
    public partial class Limits : PropertyDialogBase, IPropertyDialog
    {   //--------------------------------------------------------------
        // member variables
        //--------------------------------------------------------------
        //
        private DataAccessStrucMembersRowObject _struMember = null;

        #region required methods

        /// <summary>
        /// constructor
        /// </summary>
        public Limits()
        {
            // required for Windows.Forms Class Composition Designer support
            InitializeComponent();
            //

            InitTagProperties();
            CreateEvents();
        }   // constructor

        private void CreateEvents()
        {
        }   // CreateEvents

        /// <summary>
        /// Delete all events with double occurance protection
        /// </summary>
        private void DeleteEvents()
        {
            // Removing a handler that was never added has no effect, so this is harmless even when
            // DataSource was never set.
            DeleteGridRefreshEvents();
        }

        //
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                // Handlers are removed only on explicit disposal, not from the finalizer path.
                DeleteEvents();
            }
        }   // DisposeObjects

        #endregion
        #region required interface methods

        /// <summary>
        /// Overgiven property "Caption" of IPropertyDialog
        /// </summary>
        public string Caption
        {
            // The caption comes from the text resource "grpLimits", so it follows the page's text
            // lookup rather than a fixed string.
            get { return GetMyText("grpLimits"); }
        }   // Property Caption


        /// <summary>
        /// Set DataRow with PDB member
        /// </summary>
        public object DataSource
        {
            set
            {
                _struMember = value as DataAccessStrucMembersRowObject;

                // A value that is not a DataAccessStrucMembersRowObject leaves the page without
                // handlers and with the previous control contents. DataSource may be set again
                // on the same page, so handlers are removed first; assigning the text boxes and
                // check boxes below would otherwise write the loaded values straight back into
                // the member through TextBoxChanged.
                DeleteGridRefreshEvents();
                if (_struMember == null) return;
                InitMe();
                //
                // fill width aktual values
                txtMaxValItem.Value = _struMember.MaxValItem;
                txtMinValItem.Value = _struMember.MinValItem;
                txtMaximum.Value = _struMember.MaxVal;
                txtMinimal.Value = _struMember.MinVal;
                //
                // set dynamic

                if (!String.IsNullOrEmpty(_struMember.MaxValItem) && (_struMember.MaxValItem.Length > 0))

                    chkLimitMaxDynamic.Checked = true;
                else
                    chkLimitMaxDynamic.Checked = false;
                
                // Unchecking clears the variable box; for a member without a max variable this
                // sets it to "" while no handlers are attached, so the member keeps its stored
                // value.
                SetMaxStates();
                //

                if (!String.IsNullOrEmpty(_struMember.MinValItem) && (_struMember.MinValItem.Length > 0))

                    chkLimitMinDynamic.Checked = true;
                else
                    chkLimitMinDynamic.Checked = false;
                
                // Handlers are reattached only after all four values and both check boxes are set,
                // so loading never marks the member as changed.
                SetMinStates();
                //
                CreateGridRefreshEvents();
            }
        }   // Property DataSource
        
        /// <summary>
        /// Method of IDialog interface
        /// saves all changes
        /// For more information see <see cref="IPropertyDialog:SaveData"/>
        /// </summary>
        public void SaveData()
        {
            // SaveData can be called before any DataSource was set, or after a value of the wrong
            // type, in which case nothing is applied.
            if (_struMember != null)
                _struMember.ApplyChanges();
        }   // IDialog.SaveData

        #endregion

        #region internal methods

        /// <summary>
        /// Sets controls disabled
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string s in disableControls)
            {
                switch (s)
                {
                    // Only the names "Maximum" and "Minimal" are recognised; other names are
                    // ignored without error, and only the fixed value boxes are affected.
                    case "Maximum":
                        txtMaximum.Enabled = false;
                        break;

                    case "Minimal":
                        txtMinimal.Enabled = false;
                        break;
                }
            }
        }   // SetControlsDisabled

        /// <summary>
        /// Sets controls invisible
        /// </summary>
        /// <param name="InvisibleControls">Names of the controls to make invisible</param>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string s in InvisibleControls)
            {
                switch (s)
                {
                    // Same name set as SetControlsDisabled; the dynamic check boxes and variable
                    // boxes stay visible.
                    case "Maximum":
                        txtMaximum.Visible = false;
                        break;

                    case "Minimal":
                        txtMinimal.Visible = false;
                        break;
                }
            }
        }   // SetControlsInvisible


        #endregion

        #region private methods

        /// <summary>
        /// Returns the text property.
        /// </summary>
        /// <param name="name">Name of the text property</param>
        /// <returns>Value of the text property</returns>
        private string GetMyText(string name)
        {
            return GetText(name);
        }   // GetMyText

        /// <summary>
        /// Initializes the Tag property
        /// </summary>
        private void InitTagProperties()
        {
            // SelectNumericItem reads the target text box from the button's Tag; this replaces the
            // designer value "NO" and must run before any button is clicked.
            btnMaxValItem.Tag = txtMaxValItem;
            btnMinValItem.Tag = txtMinValItem;
        }   // InitTagProperties

        private void InitMe()
        {
        }   // InitMe

        private void chkLimitMinDynamic_CheckedChanged(object sender, EventArgs e)
        {
            SetMinStates();
            // The dialog opens automatically only when the box is switched on with an empty
            // variable name; a null Value skips it, and an existing name is kept without asking.
            if ((chkLimitMinDynamic.Checked) && (txtMinValItem.Value != null) && (String.IsNullOrEmpty(txtMinValItem.Value.ToString()))) 
                SelectNumericItem(btnMinValItem, EventArgs.Empty);
        }   // chkLimitMinDynamic_CheckedChanged

        private void chkLimitMaxDynamic_CheckedChanged(object sender, EventArgs e)
        {
            SetMaxStates();
            // Same rule as for the minimum: only an empty, non-null variable name opens the
            // selection dialog on checking.
            if ((chkLimitMaxDynamic.Checked) && (txtMaxValItem.Value != null) && (String.IsNullOrEmpty(txtMaxValItem.Value.ToString()))) 
                SelectNumericItem(btnMaxValItem, EventArgs.Empty);
        }   // chkLimitMaxDynamic_CheckedChanged
        
        private void btnMaxValItem_Click(object sender, EventArgs e)
        {
            SelectNumericItem(sender, e);
        }   // btnMaxValItem_Click

        private void btnMinValItem_Click(object sender, EventArgs e)
        {
            SelectNumericItem(sender, e);
        }   // btnMinValItem_Click

        protected override void OnLeave(EventArgs e)
        {
            // Leaving the page is the only place changes are applied here, besides explicit
            // SaveData calls; edits are written to the member as they happen but only committed on
            // ApplyChanges.
            SaveData();
            base.OnLeave(e);
        }   // OnLeave

        /// <summary>
        /// Create events for grid and editbox sync
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            txtMaximum.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtMinimal.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtMaxValItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtMinValItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);

            // Item edit controls
            txtMaxValItem.KeyUp += new KeyEventHandler(TxtItem_KeyUp);
            txtMinValItem.KeyUp += new KeyEventHandler(TxtItem_KeyUp);
        }   // CreateGridRefreshEvents

        /// <summary>
        /// Delete events for grid and editbox sync
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            txtMaximum.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtMinimal.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtMaxValItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtMinValItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);

            txtMaxValItem.KeyUp -= new KeyEventHandler(TxtItem_KeyUp);
            txtMinValItem.KeyUp -= new KeyEventHandler(TxtItem_KeyUp);
        }   // DeleteGridRefreshEvents

        /// <summary>
        /// Events for grid and editbox sync
        /// </summary>
        /// <param name="sender">object raised the event</param>
        /// <param name="e">event args</param>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl.EditControl ctrl = sender as EditControl.EditControl;
            if (ctrl == null) return;
            //
            if (ctrl == txtMaximum)
            {
                // An empty or non-numeric entry is stored as 0 rather than rejected.
                _struMember.MaxVal = CGlobal.GetNumericValue(ctrl.Value, 0);
            }
            else if(ctrl == txtMinimal) 
            {
                _struMember.MinVal = CGlobal.GetNumericValue(ctrl.Value, 0);
            }
            else if(ctrl == txtMaxValItem) 
            {
                // A missing value is stored as an empty string, which DataSource later reads as
                // "not dynamic".
                _struMember.MaxValItem = CGlobal .GetStringValue(ctrl.Value,"");
            }
            else if(ctrl == txtMinValItem) 
            {
                _struMember.MinValItem = CGlobal.GetStringValue(ctrl.Value,"");
            }
        }   // TextBoxChanged

        /// <summary>
        /// keyboard navigation
        /// </summary>
        private void TxtItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Key handling for the variable boxes is passed on together with the member so
            // navigation can resolve the variable in its context.
            Global.GoToVariable(sender, e, _struMember);
        }   // TxtItem_KeyUp


        //--------------------------------------------------------------
        /// <summary>
        /// sets the states of the maximal controls
        /// </summary>
        private void SetMaxStates()
        {
            btnMaxValItem.Enabled = chkLimitMaxDynamic.Checked;
            txtMaxValItem.Enabled = chkLimitMaxDynamic.Checked;
            lblMaxValItem.Enabled = chkLimitMaxDynamic.Checked;
            // Clearing the variable name while handlers are attached also clears MaxValItem on the
            // member, so unchecking drops the dynamic link rather than just hiding it.
            if (chkLimitMaxDynamic.Checked == false)
                txtMaxValItem.Value = "";
        }   // SetMaxStates

        /// <summary>
        /// sets the states of the minimal controls
        /// </summary>
        private void SetMinStates()
        {
            btnMinValItem.Enabled = chkLimitMinDynamic.Checked;
            txtMinValItem.Enabled = chkLimitMinDynamic.Checked;
            lblMinValItem.Enabled = chkLimitMinDynamic.Checked;
            // Clearing the variable name while handlers are attached also clears MinValItem on the
            // member.
            if (chkLimitMinDynamic.Checked == false)
                txtMinValItem.Value = "";
        }   // SetMinStates

        /// <summary>
        /// Opens the selection dialog and applies the item selected there.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectNumericItem(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            if (_struMember == null) return;
            if ((btn != null) && (btn.Tag != null))
            {
                // The cast throws if Tag was not replaced by InitTagProperties, since the designer
                // sets it to a string.
                EditControl.EditControl txtC = (EditControl.EditControl)btn.Tag;
                //
                ItemSelectionDialogSettings settings = Global.GetSelectionDialogSettings(_struMember.Configuration, GetClipboardName(btn)) ??
                                                       Global.GetMaxMinItemSelectionDialogSettings();
                // Passing the current name lets the dialog start at the variable already linked.
                settings.Item = (string)txtC.Value;
                //
                ItemSelectionDialogSettings retSettings =
                    CommonDialogs.SelectItem(_struMember.Project.Communicator, settings);
                // A null result means the dialog was cancelled, so the text box and the member
                // stay unchanged.
                if (retSettings != null)
                {
                    // Setting Value raises ValueChanged, which stores the chosen name on the
                    // member through TextBoxChanged.
                    txtC.Value = retSettings.Item;
                }
            }
        }   // SelectNumericItem

        /// <summary>
        /// Determines with button was used and so deliveres the required clipboard name.
        /// </summary>
        /// <param name="btn"></param>
        /// <returns>the name for the coice dialog</returns>
        private string GetClipboardName(Button btn)
        {
            // An unknown button yields an empty name, which makes the settings lookup fall back to
            // the general max/min selection settings.
            string DatenquelleName = "";
            //
            if (btn == btnMaxValItem) 
                DatenquelleName = "MaxValueItem";
            else if (btn == btnMinValItem) 
                DatenquelleName = "MinValueItem";
            //
            return DatenquelleName;
		}   // GetClipboardName
        #endregion
    }   // Limits
}   // MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.StructureItems
