/*
 * A property page that edits a security right: the DataSource setter loads a rights row object's
 * name, localized text, parameter names, comment and group memberships into the controls, and
 * change handlers write each edit straight back to that object. The handlers are detached while
 * values are loaded and reattached afterwards, so loading never writes into the row. SaveData
 * applies the object's changes and runs whenever focus leaves the page. A button opens a
 * localized-text picker for the text box, and two helpers disable or hide the name and comment
 * boxes by key.
 */
using System;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security
{
    public partial class Right : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The row object being edited; it stays null until DataSource receives a
        /// RightsDataRowObject, and SaveData does nothing while it is null.
        /// </summary>
        PropertyObjects.RightsDataRowObject _right = null;

        public Right()
        {
            InitializeComponent();

            CreateEvents();

            InitTagProperties();
            // The designer adds one empty item, so the list is cleared here to leave Count at zero
            // and let InitMe fill it from the row's groups on the first load.
            this.lstUsergroups.Items.Clear();
        }

        #region Dispose objects
        /// <summary>
        /// Called from Dispose, so handlers are unhooked only on an explicit dispose, not during
        /// finalization.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }
        #endregion

        #region Events for controls
        private void CreateEvents()
        {
            this.btnText.Click += new EventHandler(SelectText);
        }
        private void DeleteEvents()
        {
            this.btnText.Click -= new EventHandler(SelectText);

            DeleteGridRefreshEvents();
        }
        #endregion

        #region Implementation of IPropertyDialog
        #region caption
        public string Caption
        {
            get
            {
                // The caption comes from the text resource keyed "grpStandard" through the base
                // class lookup.
                return this.GetMyText("grpStandard");
            }
        }
        #endregion

        #region DataSource
        public object DataSource
        {
            set
            {
                // Anything that is not a RightsDataRowObject becomes null; the handlers are still
                // removed, so the page then stops writing edits anywhere.
                _right = value as PropertyObjects.RightsDataRowObject;
                // Detaching first keeps the Value assignments below from firing the handlers and
                // writing the same values back into the row.
                DeleteGridRefreshEvents();

                if (_right != null)
                {
                    this.InitMe();

                    this.txtName.Value = CGlobal.GetStringValue(_right.Name);
                    this.txtText.Value = CGlobal.GetStringValue(_right.LocalizedText);
                    this.txtText.ParamNames = CGlobal.GetStringValue(_right.ParamNames);
                    this.txtComment.Value = CGlobal.GetStringValue(_right.Comment);

                    CreateGridRefreshEvents();
                }
            }
        }
        #endregion

        #region SaveData
        public void SaveData()
        {
            if (_right != null)
            {
                _right.ApplyChanges();
            }
        }
        #endregion

        #region SetControlsDiabled
        /// <summary>
        /// Only the keys "Comment", "omment" and "Name" have an effect; any other string is
        /// ignored, and an empty array changes nothing.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string s in disableControls)
            {
                switch (s)
                {
                    case ("omment"):
                    case ("Comment"):
                        this.txtComment.Enabled = false;
                        break;
                    case ("Name"):
                        this.txtName.Enabled = false;
                        break;
                }
            }
        }
        #endregion

        #region SetControlsInvisible
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string s in InvisibleControls)
            {
                switch (s)
                {
                    case ("omment"):
                    case ("Comment"):
                        this.txtComment.Visible = false;
                        break;
                    case ("Name"):
                        this.txtName.Visible = false;
                        break;
                }
            }
        }
        #endregion
        #endregion

        protected override void OnLeave(EventArgs e)
        {
            // Leaving the page commits the edits made so far, so switching pages does not need an
            // explicit save.
            SaveData();

            base.OnLeave(e);
        }

        #region InitTagProperties
        private void InitTagProperties()
        {
            // The designer put the string "NO" into Tag; this replaces it with the text box, which
            // SelectText casts Tag back to.
            this.btnText.Tag = txtText;
        }
        #endregion

        private void InitMe()
        {
            PDB.Collections.GroupToElementsConnections connections = _right.Groups;
            // The first load builds one entry per group, checked when connected. Later loads only
            // update check marks on entries whose text matches a group name, so groups missing
            // from the existing list are not added.
            if (lstUsergroups.Items.Count == 0)
            {
                foreach (PDB.Collections.GroupToElementConnection connection in connections)
                {
                    lstUsergroups.Items.Add(connection.Name, connection.Connected);
                }
            }
            else
            {
                foreach (PDB.Collections.GroupToElementConnection connection in connections)
                {
                    for (int i = 0; i < lstUsergroups.Items.Count; i++)
                    {
                        // Only mismatching entries are rewritten, which keeps SetItemChecked from
                        // being called when the mark is already right.
                        if (lstUsergroups.Items[i].ToString() == connection.Name && lstUsergroups.GetItemChecked(i) != connection.Connected)
                        {
                            lstUsergroups.SetItemChecked(i, connection.Connected);
                        }
                    }
                }
            }
        }

        #region GetMyText
        private string GetMyText(string name)
        {
            return base.GetText(name);
        }
        #endregion

        #region Select Texttranslation
        private void SelectText(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            if (button != null & button.Tag != null)
            {
                MelveLor.Development.EditControl.EditControl editControl = (MelveLor.Development.EditControl.EditControl)button.Tag;
                // The picker opens with the control's current text and parameter names; a null
                // result means nothing was chosen and the control stays as it was.
                CommonDialogs.LocalizedTextInfo info =
                    CommonDialogs.SelectLocalizedText(_right.Project.Communicator, new CommonDialogs.LocalizedTextInfo(editControl.Text, editControl.ParamNames), editControl.Font);
                if (info != null)
                {
                    editControl.Value = info.Text;
                    editControl.ParamNames = info.Paramnames;
                }
            }
        }
        #endregion

        #region change events
        private void CreateGridRefreshEvents()
        {
            txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtText.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            txtText.ParamNamesChanged += new EventHandler(ParamNamesChanged);
            txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            lstUsergroups.ItemCheck += new ItemCheckEventHandler(GroupsChanged);
        }
        private void DeleteGridRefreshEvents()
        {
            txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtText.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            txtText.ParamNamesChanged -= new EventHandler(ParamNamesChanged);
            txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            lstUsergroups.ItemCheck -= new ItemCheckEventHandler(GroupsChanged);
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            MelveLor.Development.EditControl.EditControl textBox = sender as MelveLor.Development.EditControl.EditControl;

            if (textBox != null)
            {
                if (textBox == txtName)
                {
                    try
                    {
                        // A name the global check rejects is not stored; the box falls back to the
                        // value it had before the edit.
                        if (Global.IsInputAllowed("Name", _right.Table, textBox.Value, true))
                        {
                            _right.Name = (string)textBox.Value;
                        }
                        else
                        {
                            textBox.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (System.Data.ConstraintException)
                    {
                        // Setting the name can throw ConstraintException, such as when another row
                        // already uses it; the user sees the message and the box reverts to its
                        // previous value.
                        MessageBox.Show(GTH.MessageDefinitionExists((string)textBox.Value), GTH.MessageDefinitionExistsCaption);
                        textBox.Value = (string)e.PreviousValue;
                    }
                }
                else if (textBox == txtText)
                {
                    // Text and comment are stored as typed, with no validation.
                    _right.LocalizedText = (string)textBox.Value;
                }
                else if (textBox == txtComment)
                {
                    _right.Comment = (string)textBox.Value;
                }
            }
        }
        private void ParamNamesChanged(object sender, EventArgs e)
        {
            MelveLor.Development.EditControl.EditControl editControl = sender as MelveLor.Development.EditControl.EditControl;

            // Only the text box carries parameter names into the row.
            if (editControl != null && editControl == txtText)
            {
                _right.ParamNames = editControl.ParamNames;
            }
        }

        private void GroupsChanged(object sender, ItemCheckEventArgs e)
        {
            // An index of -1 means no entry, so nothing is changed.
            if (e.Index > -1)
            {
                // The group is looked up by the selected entry's text, and only the first group
                // with that name is updated.
                string groupname = this.lstUsergroups.SelectedItem.ToString();
                CheckState newValue = e.NewValue;
                foreach (MelveLor.PDB.Collections.GroupToElementConnection r in _right.Groups)
                {
                    if (r.Name == groupname)
                    {
                        // ItemCheck fires before the list updates its own state, so the new state
                        // comes from e.NewValue; an Indeterminate state counts as not connected.
                        r.Connected = (newValue == CheckState.Checked);
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
