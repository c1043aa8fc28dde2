/*
 * Edits the event-log and event-view settings of one ClientConfigurationNode through a log file
 * name, a size in kilobytes, a clear-on-start box, and window position, topmost and disable
 * controls. Assigning DataSource detaches all change handlers, fills the position list and copies
 * the node's values into the controls, and only then reattaches the handlers, so loading never
 * writes back into the node. After that, each control's handler writes its change straight into
 * the node. SaveData, which runs whenever focus leaves the page, calls ApplyChanges to commit the
 * changes.
 */
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using System;
using System.Windows.Forms;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
    public partial class Extended2WPF : global::MelveLor.Development.PropertyDialogBase, global::MelveLor.Development.IPropertyDialog
    {
        /// <summary>
        /// The node being edited; null until DataSource receives a ClientConfigurationNode. The
        /// change handlers write into it and are attached only while it is non-null.
        /// </summary>
        private ClientConfigurationNode _client;
    
        /// <summary>
        /// Builds the controls only; no change handlers are attached here, so edits have no effect
        /// until DataSource is set.
        /// </summary>
        public Extended2WPF() : base()
        {
            this.InitializeComponent();
    
            this.CreateEvents();
            this.ResizeMe();
        }
    
        /// <summary>
        /// Reached from Dispose in the designer partial; handlers are detached only when disposing
        /// is true, that is on explicit disposal and not during finalization.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if(disposing == true)
            {
                this.DeleteEvents();
            }
        }
    
        private void CreateEvents()
        {
        }
    
        private void DeleteEvents()
        {
            this.DeleteGridRefreshEvents();
        }
    
        internal void SetControlsDisabled(string[] disableControls)
        {
            // Each entry is matched against the section names; a name that matches neither case is
            // ignored, and an empty array changes nothing.
            foreach(string disableSection in disableControls)
            {
                switch(disableSection)
                {
                    case "Diaplay":
                        break;
                    case "File":
                        break;
                }
            }
        }
    
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach(string hideSection in InvisibleControls)
            {
                switch(hideSection)
                {
                    case "Diaplay":
                        break;
                    case "File":
                        break;
                }
            }
        }
    
        #region -----------------------------------  IPropertyDialog  ------------------------------------
    
        /// <summary>
        /// Title of this page, looked up as localized text under the key grpExtended2.
        /// </summary>
        public string Caption
        {
            get
            {
                return this.GetMyText("grpExtended2");
            }
        }
    
        public object DataSource
        {
            set
            {
                this._client = value as ClientConfigurationNode;
                // Handlers are removed first so that filling the controls below does not fire them
                // and write the loaded values straight back, and so that a repeated assignment
                // does not subscribe them twice.
                this.DeleteGridRefreshEvents();
                // A value that is not a ClientConfigurationNode leaves _client null; the controls
                // then keep their previous contents and the handlers stay detached.
                if(this._client != null)
                {
                    // The position list has to be filled before an entry can be selected in it.
                    this.InitMe();
                    // Maps the stored position value to the index of the matching combo entry.
                    this.cboWindowPosition.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboWindowPosition, this._client.EventViewPosition);
                    // The topmost flag is stored as a number, so any nonzero value shows as
                    // checked; CheckBoxChanged writes back 1 or 0.
                    this.chkWindowTopMost.Checked = Convert.ToBoolean(this._client.EventViewTopmost);
                    this.chkDeleteLogFileByStart.Checked = this._client.EventLogClear;
                    this.txtLogFileName.Value = this._client.EventLogFile;
                    // The node holds bytes and the field shows kilobytes, matching the kB label;
                    // for example, 2048000 bytes shows as 2048, and numLogFileSize_ValueChanged
                    // multiplies by the same factor of 1000.
                    this.numLogFileSize.Value = this._client.EventLogMaxSize/1000;
                    this.chkWindowDeactivate.Checked = this._client.EventViewDisabled;
    
                    
                    // Attached last, so only edits the user makes after loading reach the node.
                    this.CreateGridRefreshEvents();
                }
            }
        }
    
        /// <summary>
        /// Commits the values the handlers have written into the node; does nothing while no node
        /// is set.
        /// </summary>
        public void SaveData()
        {
            if(this._client != null)
            {
                this._client.ApplyChanges();
            }
        }
    
        #endregion
    
        #region ------------------------------------------  My Code  ------------------------------------------
    
        private void InitMe()
        {
            // Nine positions with values 0 to 8, each labelled by the localized text whose key
            // ends in the same number.
            MelveLor.PDB.Collections.EnumerationValue[] positionValues = new MelveLor.PDB.Collections.EnumerationValue[]{new MelveLor.PDB.Collections.EnumerationValue(0, this.GetText("window.Position.Enum.0")),
                                                                                                                             new MelveLor.PDB.Collections.EnumerationValue(1, this.GetText("window.Position.Enum.1")),
                                                                                                                             new MelveLor.PDB.Collections.EnumerationValue(2, this.GetText("window.Position.Enum.2")),
                                                                                                                             new MelveLor.PDB.Collections.EnumerationValue(3, this.GetText("window.Position.Enum.3")),
                                                                                                                             new MelveLor.PDB.Collections.EnumerationValue(4, this.GetText("window.Position.Enum.4")),
                                                                                                                             new MelveLor.PDB.Collections.EnumerationValue(5, this.GetText("window.Position.Enum.5")),
                                                                                                                             new MelveLor.PDB.Collections.EnumerationValue(6, this.GetText("window.Position.Enum.6")),
                                                                                                                             new MelveLor.PDB.Collections.EnumerationValue(7, this.GetText("window.Position.Enum.7")),
                                                                                                                             new MelveLor.PDB.Collections.EnumerationValue(8, this.GetText("window.Position.Enum.8"))};
            ComboBoxItemInt32.FillComboBoxEnums(this.cboWindowPosition, positionValues);
        }
    
        #region .......................................  Recources  .......................................
    
        private void ResizeMe()
        {
        }
    
        private string GetMyText(string name)
        {
            return GetText(name);
        }
        #endregion
    
        /// <summary>
        /// Saving here applies edits as soon as focus moves off the page, without an explicit save
        /// by the host.
        /// </summary>
        protected override void OnLeave(System.EventArgs e)
        {
            this.SaveData();
            base.OnLeave(e);
        }
    
        #region .......................................  EventHandler  .......................................
    
        private void CreateGridRefreshEvents()
        {
            this.cboWindowPosition.SelectedIndexChanged += this.ComboBoxChanged;
            this.chkWindowTopMost.CheckedChanged += this.CheckBoxChanged;
    
            this.chkDeleteLogFileByStart.CheckedChanged += this.CheckBoxChanged;
            
            this.chkWindowDeactivate.CheckedChanged += this.CheckBoxChanged;
    
            this.txtLogFileName.ValueChanged += this.TextBoxChanged;
            
            this.numLogFileSize.ValueChanged += this.numLogFileSize_ValueChanged;
        }
    
        /// <summary>
        /// Removing a handler that is not attached has no effect, so this can run before the first
        /// CreateGridRefreshEvents and again from DeleteEvents during disposal.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.cboWindowPosition.SelectedIndexChanged -= this.ComboBoxChanged;
            this.chkWindowTopMost.CheckedChanged -= this.CheckBoxChanged;
    
            this.chkDeleteLogFileByStart.CheckedChanged -= this.CheckBoxChanged;
    
            this.chkWindowDeactivate.CheckedChanged -= this.CheckBoxChanged;
    
            this.txtLogFileName.ValueChanged -= this.TextBoxChanged;
    
            this.numLogFileSize.ValueChanged -= this.numLogFileSize_ValueChanged;
        }
    
        /// <summary>
        /// Writes the log file name into the node as a string; txtLogFileName is the only control
        /// wired to this handler.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl editControl = sender as EditControl;
            if (editControl != null)
            {
                if (editControl == this.txtLogFileName)
                {
                    this._client.EventLogFile = CGlobal.GetStringValue(editControl.Value);
                }
            }
        }
    
        private void numLogFileSize_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl editControl = sender as EditControl;
            if (editControl != null)
            {
                if (editControl == this.numLogFileSize)
                {
                    // Converts the kilobyte entry back to bytes, e.g. 2048 becomes 2048000; falls
                    // back to 0 when the value is not numeric. A large entry is capped at the
                    // largest kB value whose product still fits in Int32.
                    this._client.EventLogMaxSize = Math.Min(CGlobal.GetNumericValue(editControl.Value, 0), Int32.MaxValue / 1000) * 1000;
                }
            }
        }
    
        /// <summary>
        /// Stores the numeric value of the selected position entry, not its list index.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo != null)
            {
                if (this.cboWindowPosition == combo)
                {
                    this._client.EventViewPosition = ComboBoxItemInt32.GetComboBoxValue(combo);
                }
            }
        }
        
        /// <summary>
        /// One handler serves three check boxes; it tells them apart by sender identity and returns
        /// after handling the matching one.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox check = sender as CheckBox;
            if (check != null)
            {
                if (check == this.chkWindowTopMost)
                {
                    // Stored as 1 or 0 because the node keeps this flag as a number, which
                    // DataSource reads back with Convert.ToBoolean.
                    this._client.EventViewTopmost = check.Checked ? 1 : 0;
                    return;
                }
    
                if (check == this.chkWindowDeactivate)
                {
                    this._client.EventViewDisabled = check.Checked;
                    return;
                }

                if (check == this.chkDeleteLogFileByStart)
                {
                    this._client.EventLogClear = check.Checked;
                    return;
                }
            }
        }

        #endregion
        #endregion
    }
}
