/*
 * Property page that edits one alarm-system configuration node: which alarm state changes are
 * logged, and how the historical log files are named, stored, rotated and buffered. Assigning
 * DataSource fills the controls from the node while the write-back handlers are detached, applies
 * restriction settings, and then attaches those handlers. From then on each control change is
 * written straight into the node. SaveData, which also runs whenever the page loses focus, asks
 * the node to apply the collected changes. Button handlers open selection dialogs and put the
 * result into the paired edit control, whose own change event then stores it.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Configurations
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using MelveLor.Development.EditControl;
    using MelveLor.Development.Helper;
    using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
    using MelveLor.Development.Selection.Dialogs;
    using static MelveLor.Development.Selection.Dialogs.CommonDialogs;
    using MelveLor.Development;
    using ItemDataTypeFilter = RaldeRen.Controls.Design.ItemDataTypeFilter;

    /// <summary>
    /// Every write-back handler reads _config without a null check. They are therefore attached
    /// only inside DataSource, after a non-null node has been stored.
    /// </summary>
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The node being edited. It is null until DataSource is set, and also when DataSource
        /// receives an object that is not an AlarmSystemConfigurationNode.
        /// </summary>
        private AlarmSystemConfigurationNode _config;
        private System.ComponentModel.IContainer components;
        private MelveLor.Development.EditControl.EditControl txtFileName;
        private MelveLor.Development.EditControl.EditControl txtFilePath;
        private MelveLor.Development.EditControl.EditControl txtTriggerVar;
        private MelveLor.Development.EditControl.EditControl numMaxFilesSize;
        private MelveLor.Development.EditControl.EditControl numMaxFilesCount;
        private System.Windows.Forms.Label lblMaxFilesSizeUnit;
        private System.Windows.Forms.Label lblFileChangeEvent;
        private System.Windows.Forms.Label lblMaxFilesCount;
        private System.Windows.Forms.Label lblMaxFilesSize;
        private System.Windows.Forms.Label lblFilePath;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Label lblTriggerVar;
        private System.Windows.Forms.Button btnFilePath;
        private System.Windows.Forms.Button btnTriggerVar;
        private System.Windows.Forms.Button btnFileName;
        private System.Windows.Forms.ComboBox cboFileChangeEvent;
        private System.Windows.Forms.CheckBox chkHistoricalOut;
        private System.Windows.Forms.CheckBox chkHistoricalOutAck;
        private System.Windows.Forms.CheckBox chkHistoricalInAck;
        private System.Windows.Forms.CheckBox chkHistoricalIn;
        private MelveLor.Development.Seperator sepHistoricalProtocol;
        private MelveLor.Development.Seperator sepHistoricalGlobal;
        /// <summary>
        /// Index 0 stands for an empty stored file name and disables the name editor. Index 1
        /// stands for a stored name that the user edits; see SetControlFileName and
        /// ControlFileName.
        /// </summary>
        private System.Windows.Forms.ComboBox cboFileName;
        private System.Windows.Forms.CheckBox chkHistoricalCleared;
        private MelveLor.Development.EditControl.EditControl numMaximumEntriesPerFile;
        private System.Windows.Forms.Label lblMaximumEntriesPerFile;
        private MelveLor.Development.EditControl.EditControl numBufferFlushTime;
        private System.Windows.Forms.Label lblBufferFlushTimeUnit;
        private System.Windows.Forms.Label lblBufferFlushTime;
        private MelveLor.Development.EditControl.EditControl numMaximumBufferedEntriesCount;
        private System.Windows.Forms.Label lblMaximumBufferedEntriesCountUnit;
        private System.Windows.Forms.Label lblMaximumBufferedEntriesCount;
        private System.Windows.Forms.Label lblMaximumEntriesPerFileUnit;
        /// <summary>
        /// Day, hour, minute and second spinners for the file change timeout. The designer maxima
        /// of 364, 23, 59 and 59 keep each value inside the range of the matching TimeSpan
        /// component, so Timespan_ValueChanged rebuilds exactly what is shown.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numDay;
        private System.Windows.Forms.Label lblDay;
        private System.Windows.Forms.Label lblHour;
        private System.Windows.Forms.NumericUpDown numHour;
        private System.Windows.Forms.Label lblMinute;
        private System.Windows.Forms.NumericUpDown numMinute;
        private System.Windows.Forms.Label lblSecond;
        private System.Windows.Forms.NumericUpDown numSecond;

        /// <summary>
        /// The order matters. InitializeComponent creates the controls that CreateEvents and
        /// InitTagProperties touch, and InitTagProperties must run before any button click, because
        /// the Select handlers find their target edit control through the button's Tag.
        /// </summary>
        public Common()
        {
            this.InitializeComponent();
            this.CreateEvents();
            this.InitTagProperties();

            // Replaces the two designer items with localized texts at the same indexes 0 and 1,
            // which ControlFileName and SetControlFileName rely on.
            this.FillFileNameTypes();
        }

        /// <summary>
        /// Detaches both handler groups and drops the reference to the node when called with
        /// disposing set to true. With false it does nothing.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                this.DeleteEvents();

                if (this._config != null)
                {
                    this._config = null;
                }
            }
        }

        /// <summary>
        /// These handlers stay attached for the page's whole lifetime. They open dialogs and toggle
        /// visibility but write nothing to the node themselves, so loading values through
        /// DataSource may trigger them.
        /// </summary>
        private void CreateEvents()
        {
            this.btnFilePath.Click += new EventHandler(this.SelectPath);
            this.btnFileName.Click += new EventHandler(this.SelectText);
            this.btnTriggerVar.Click += new EventHandler(this.SelectIntegerItem);
            this.cboFileChangeEvent.SelectedIndexChanged += new EventHandler(this.cboFileChangeEvent_SelectedIndexChanged);
            this.cboFileName.SelectedIndexChanged += new EventHandler(this.cboFileName_SelectedIndexChanged);
        }

        /// <summary>
        /// Also removes the write-back handlers, so after this call no control event reaches the
        /// node.
        /// </summary>
        private void DeleteEvents()
        {
            this.btnFilePath.Click -= new EventHandler(this.SelectPath);
            this.btnFileName.Click -= new EventHandler(this.SelectText);
            this.btnTriggerVar.Click -= new EventHandler(this.SelectIntegerItem);
            this.cboFileChangeEvent.SelectedIndexChanged -= new EventHandler(this.cboFileChangeEvent_SelectedIndexChanged);
            this.cboFileName.SelectedIndexChanged -= new EventHandler(this.cboFileName_SelectedIndexChanged);

            this.DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Hides only the edit control or combo box named by each key, not its label or browse
        /// button. Unknown keys are ignored. A null array throws when foreach starts.
        /// </summary>
        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (string value in disableControls)
            {
                switch (value)
                {
                    case "TriggerVar":
                        this.txtTriggerVar.Visible = false;
                        break;
                    case "FileChangeEvent":
                        this.cboFileChangeEvent.Visible = false;
                        break;
                    case "FileName":
                        this.txtFileName.Visible = false;
                        break;
                    case "FilePath":
                        this.txtFilePath.Visible = false;
                        break;
                    case "MaxFilesCount":
                        this.numMaxFilesCount.Visible = false;
                        break;
                    case "MaxFilesSize":
                        this.numMaxFilesSize.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Same keys as SetControlsInvisible. EnableFileChangeControls sets txtTriggerVar.Enabled
        /// again whenever it runs, so a disable of TriggerVar made here lasts only until the next
        /// DataSource assignment or file change event selection.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string value in disableControls)
            {
                switch (value)
                {
                    case "TriggerVar":
                        this.txtTriggerVar.Enabled = false;
                        break;
                    case "FileChangeEvent":
                        this.cboFileChangeEvent.Enabled = false;
                        break;
                    case "FileName":
                        this.txtFileName.Enabled = false;
                        break;
                    case "FilePath":
                        this.txtFilePath.Enabled = false;
                        break;
                    case "MaxFilesCount":
                        this.numMaxFilesCount.Enabled = false;
                        break;
                    case "MaxFilesSize":
                        this.numMaxFilesSize.Enabled = false;
                        break;
                }
            }
        }

        #region IPropertyDialog Member

        /// <summary>
        /// The localized text stored under the key "grpStandard".
        /// </summary>
        public string Caption
        {
            get { return this.GetMyText("grpStandard"); }
        }

        public object DataSource
        {
            set
            {
                // The "as" cast yields null for any other type. Then the if block below is skipped
                // and the controls keep whatever values they showed before.
                this._config = value as AlarmSystemConfigurationNode;
                // The write-back handlers are detached while the controls are filled, so that
                // loading values into them does not write those same values, or the blanked
                // file name from SetControlFileName, back into the configuration. They are
                // attached again only at the end of the if block below.
                this.DeleteGridRefreshEvents();
                // When the node is null, the write-back handlers stay detached, so later edits on
                // the page are not stored anywhere.
                if (this._config != null)
                {
                    // Must run before the combo box index is set below, because the file change
                    // event items are built from _config.Configuration and the combo box is empty
                    // until then.
                    this.InitMe();

                    this.txtFileName.Value = CGlobal.GetStringValue(this._config.HistoricalFileStorageHelper.FileName);
                    this.txtFileName.ParamNames = CGlobal.GetStringValue(this._config.FileNameParameters);
                    this.txtFilePath.Value = CGlobal.GetStringValue(this._config.HistoricalFileStorageHelper.FilePath);
                    // Setting SelectedIndex raises SelectedIndexChanged only if the index actually
                    // changes, so the explicit EnableFileChangeControls call on the next line also
                    // covers a reload where the index stays the same.
                    this.cboFileChangeEvent.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboFileChangeEvent, this._config.HistoricalFileStorageHelper.FileChangeEvent);
                    this.EnableFileChangeControls(this._config.HistoricalFileStorageHelper.FileChangeEvent);
                    this.txtTriggerVar.Value = CGlobal.GetStringValue(this._config.HistoricalFileStorageHelper.TriggerVariable);
                    // The five numeric edit controls are loaded here; their write-back through
                    // TextBoxChanged happens only after CreateGridRefreshEvents at the end of this
                    // block.
                    this.numMaxFilesCount.Value = this._config.HistoricalFileStorageHelper.MaxFilesCount;
                    this.numMaxFilesSize.Value= this._config.HistoricalFileStorageHelper.MaxFilesSize;

                    this.numBufferFlushTime.Value = this._config.HistoricalFileStorageHelper.FlushTime;
                    this.numMaximumBufferedEntriesCount.Value = this._config.HistoricalFileStorageHelper.MaximumBufferedEntriesCount;
                    this.numMaximumEntriesPerFile.Value = this._config.HistoricalFileStorageHelper.MaximumEntriesPerFile;

                    // The four spinners take the components of the stored TimeSpan, so a timeout
                    // is shown in full only when it is below 365 days (numDay allows 0 to 364;
                    // more days are shown as 364).
                    // Milliseconds are not shown, and they are dropped when the value is rebuilt
                    // in Timespan_ValueChanged.
                    this.numDay.Value = Math.Min(this._config.HistoricalFileStorageHelper.FileChangeTimeout.Days, this.numDay.Maximum);
                    this.numHour.Value = this._config.HistoricalFileStorageHelper.FileChangeTimeout.Hours;
                    this.numMinute.Value = this._config.HistoricalFileStorageHelper.FileChangeTimeout.Minutes;
                    this.numSecond.Value = this._config.HistoricalFileStorageHelper.FileChangeTimeout.Seconds;

                    // Each check box mirrors one of the five alarm state flags, using the same
                    // pairing that CheckBoxChanged uses to write them back.
                    this.chkHistoricalIn.Checked = this._config.SaveAlarmStateActive;
                    this.chkHistoricalInAck.Checked = this._config.SaveAlarmStateActiveAcknowledged;
                    this.chkHistoricalOut.Checked = this._config.SaveAlarmStateInactive;
                    this.chkHistoricalOutAck.Checked = this._config.SaveAlarmStateInactiveAcknowledged;
                    this.chkHistoricalCleared.Checked = this._config.SaveAlarmStateCleared;

                    // Chooses index 0 or 1 of cboFileName from the stored name. For index 0 it
                    // also clears the name text and its parameter names in the controls, while the
                    // stored values stay untouched.
                    this.SetControlFileName(this._config.HistoricalFileStorageHelper.FileName);
                    
                    // Runs after EnableFileChangeControls and ControlFileName have set Enabled on
                    // some of the same controls, so whatever Global.SetControlsRestrictions sets
                    // on them is applied last.
                    this.RestrictionSetParameter();

                    // DeleteGridRefreshEvents ran at the top of this setter, so assigning
                    // DataSource again does not stack a second copy of each handler.
                    this.CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// The controls have already pushed every edit into the node. This call only has the node
        /// apply them, and it does nothing while no node is set.
        /// </summary>
        public void SaveData()
        {
            if (this._config != null)
            {
                this._config.ApplyChanges();
            }
        }

        #endregion

        #region My Functions

        /// <summary>
        /// Links each browse button to the edit control it fills; SelectPath, SelectText and
        /// SelectIntegerItem cast the Tag back to EditControl.
        /// </summary>
        private void InitTagProperties()
        {
            this.btnFilePath.Tag = this.txtFilePath;
            this.btnTriggerVar.Tag = this.txtTriggerVar;
            this.btnFileName.Tag = this.txtFileName;
        }

        /// <summary>
        /// Kept separate from the constructor because it needs _config, which exists only once
        /// DataSource has been assigned.
        /// </summary>
        private void InitMe()
        {
            this.FillFileChangeEvents();
        }

        /// <summary>
        /// Clearing first keeps exactly two items, so that index 0 and index 1 always mean the same
        /// two choices.
        /// </summary>
        private void FillFileNameTypes()
        {
            this.cboFileName.Items.Clear();
            this.cboFileName.Items.Add(this.GetText("cboFileName.Enum.0"));
            this.cboFileName.Items.Add(this.GetText("cboFileName.Enum.1"));
        }

        /// <summary>
        /// Index 0 blanks the name and parameter names. Once the write-back handlers are attached,
        /// those blank values reach the node through TextBoxChanged and ParamNamesChanged, so an
        /// empty FileName and empty FileNameParameters are stored. Any other index only re-enables
        /// the editor and keeps the text.
        /// </summary>
        private void ControlFileName()
        {
            if (this.cboFileName.SelectedIndex == 0)
            {
                this.txtFileName.Value = "";
                this.txtFileName.ParamNames = "";

                this.txtFileName.Enabled = false;
                this.btnFileName.Enabled = false;
            }
            else
            {
                this.txtFileName.Enabled = true;
                this.btnFileName.Enabled = true;
            }
        }

        /// <summary>
        /// Example: a stored name of null or "" gives index 0 and a blanked, disabled editor, while
        /// "alarms" gives index 1 with the editor enabled. Setting SelectedIndex may already run
        /// ControlFileName through cboFileName_SelectedIndexChanged. The explicit call repeats it,
        /// which changes nothing further, and also covers the case where the index did not change.
        /// </summary>
        private void SetControlFileName(string archiveFileName)
        {
            if (archiveFileName == null || archiveFileName.Length == 0)
            {
                this.cboFileName.SelectedIndex = 0;
            }
            else
            {
                this.cboFileName.SelectedIndex = 1;
            }

            this.ControlFileName();
        }

        private string GetMyText(string name)
        {
            return this.GetText(name);
        }

        /// <summary>
        /// Fills the list only while it is empty, so after the first DataSource assignment the
        /// items stay those built from the first node's "PageEvent" enumeration. Needs a non-null
        /// _config.
        /// </summary>
        private void FillFileChangeEvents()
        {
            if (this.cboFileChangeEvent.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(this.cboFileChangeEvent, this._config.Configuration["PageEvent"].EnumerationValues.ToArray());
            }
        }

        /// <summary>
        /// Only the values 6 and 4 are checked. For 6 the timeout spinners and their labels are
        /// shown and the trigger variable editor is disabled. For 4 the spinners are hidden and the
        /// editor and its button are enabled. Any other value, for example 0, hides the spinners
        /// and disables the trigger variable controls.
        /// </summary>
        private void EnableFileChangeControls(int fileChangeEvent)
        {
            bool enableTimeExpired = (fileChangeEvent == 6) ? true : false;
            bool enableTriggerVar = (fileChangeEvent == 4) ? true : false;

            this.numDay.Visible = enableTimeExpired;
            this.lblDay.Visible = enableTimeExpired;
            this.numHour.Visible = enableTimeExpired;
            this.lblHour.Visible = enableTimeExpired;
            this.numMinute.Visible = enableTimeExpired;
            this.lblMinute.Visible = enableTimeExpired;
            this.numSecond.Visible = enableTimeExpired;
            this.lblSecond.Visible = enableTimeExpired;
            this.txtTriggerVar.Enabled = enableTriggerVar;
            this.btnTriggerVar.Enabled = enableTriggerVar;
        }

        /// <summary>
        /// Applies the choice immediately. When the write-back handlers are attached, choosing
        /// index 0 clears the stored file name as described at ControlFileName.
        /// </summary>
        private void cboFileName_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ControlFileName();
        }

        /// <summary>
        /// Asks ItemSelectionDialogFilter for a filter that matches the project type, system type
        /// and node type, keyed by the clipboard name of the clicked button. The item picked in the
        /// dialog becomes the edit control's value, and TextBoxChanged stores it.
        /// </summary>
        private void SelectIntegerItem(object sender, EventArgs e)
        {
            Button btn = (Button) sender;
            if (btn != null && btn.Tag != null)
            {
                EditControl ctrl = (EditControl) btn.Tag;

                ItemSelectionDialogSettings filter = ItemSelectionDialogFilter.GetFilter(this._config.Project.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.VariableProvider, this._config.SystemType, this._config.NodeType,
                                                       false, GetClipboardName(btn));
                // With no predefined filter, a default settings object is built that admits the
                // scalar and array data types listed here.
                if (filter == null)
                {
                    filter = new ItemSelectionDialogSettings();
                    filter.ItemDataTypeFilter = ItemDataTypeFilter.ExpandString |
                                                ItemDataTypeFilter.BoolArray |
                                                ItemDataTypeFilter.Bool |
                                                ItemDataTypeFilter.StringArray |
                                                ItemDataTypeFilter.String |
                                                ItemDataTypeFilter.DateTimeArray |
                                                ItemDataTypeFilter.DateTime |
                                                ItemDataTypeFilter.SByte |
                                                ItemDataTypeFilter.ByteArray |
                                                ItemDataTypeFilter.Byte |
                                                ItemDataTypeFilter.SByteArray |
                                                ItemDataTypeFilter.Int16Array |
                                                ItemDataTypeFilter.Int16 |
                                                ItemDataTypeFilter.UInt16Array |
                                                ItemDataTypeFilter.UInt16 |
                                                ItemDataTypeFilter.Int32Array |
                                                ItemDataTypeFilter.Int32 |
                                                ItemDataTypeFilter.UInt32Array |
                                                ItemDataTypeFilter.UInt32 |
                                                ItemDataTypeFilter.Int64Array |
                                                ItemDataTypeFilter.Int64 |
                                                ItemDataTypeFilter.UInt64Array |
                                                ItemDataTypeFilter.UInt64 |
                                                ItemDataTypeFilter.FloatArray |
                                                ItemDataTypeFilter.Float |
                                                ItemDataTypeFilter.DoubleArray |
                                                ItemDataTypeFilter.Double;
                }
               // Seeds the dialog with the current text so that the existing item can be
               // preselected.
               filter.Item =(string)ctrl.Value;
                
                ItemSelectionDialogSettings settings = CommonDialogs.SelectItem(this._config.Project.Communicator, filter);
                // A null result leaves the control and the node unchanged.
                if (settings != null)
                {
                    ctrl.Value = settings.Item;
                }
            }
        }

        /// <summary>
        /// Only btnTriggerVar has a clipboard name; every other button gets "".
        /// </summary>
        private string GetClipboardName(Button btn)
        {
            string clip = "";
            if (btn == this.btnTriggerVar)
            {
                clip = "TriggerVariable"; 
            }

            return clip;
        }

        /// <summary>
        /// Passes the current text, its parameter names and the control's font to the localized
        /// text dialog. A non-null result replaces both the value and the parameter names, which
        /// raise ValueChanged and ParamNamesChanged in turn, so FileName and FileNameParameters are
        /// both updated.
        /// </summary>
        private void SelectText(object sender, EventArgs e)
        {
            Button btn = (Button) sender;
            if (btn != null && btn.Tag != null)
            {
                EditControl ctrl = (EditControl) btn.Tag;
                LocalizedTextInfo txtInfo = CommonDialogs.SelectLocalizedText(this._config.Project.Communicator,
                                                                              new LocalizedTextInfo((string)ctrl.Value, ctrl.ParamNames), ctrl.Font);
                if (txtInfo != null)
                {
                    ctrl.Value = txtInfo.Text;
                    ctrl.ParamNames = txtInfo.Paramnames;
                }
            }
        }

        /// <summary>
        /// The folder dialog starts at the current path. A null return leaves the path unchanged,
        /// while any other return is stored through TextBoxChanged.
        /// </summary>
        private void SelectPath(object sender, EventArgs e)
        {
            Button btn = (Button) sender;
            if (btn != null && btn.Tag != null)
            {
                EditControl ctrl = (EditControl) btn.Tag;
                string path = CEditDialogs.ShowSelectFolderDialog((string)ctrl.Value);
                if (path != null)
                {
                    ctrl.Value = path;
                }
            }
        }

        /// <summary>
        /// Index -1 means nothing is selected and is ignored, and so is any item that is not a
        /// ComboBoxItemInt32. This handler only updates visibility; ComboBoxChanged stores the
        /// value.
        /// </summary>
        private void cboFileChangeEvent_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cboFileChangeEvent.SelectedIndex != -1)
            {
                ComboBoxItemInt32 item = this.cboFileChangeEvent.Items[this.cboFileChangeEvent.SelectedIndex] as ComboBoxItemInt32;
                if (item != null)
                {
                    this.EnableFileChangeControls(item.DisplayValue);
                }
            }
        }

        #endregion

        #region Save Grid Events

        /// <summary>
        /// Leaving the page commits the pending edits before the base class raises the Leave event.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            this.SaveData();

            base.OnLeave(e);
        }

        /// <summary>
        /// Must match DeleteGridRefreshEvents one for one. A handler added here but not removed
        /// there would fire while DataSource loads values and write them back into the node.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.txtFileName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtFileName.ParamNamesChanged += new EventHandler(this.ParamNamesChanged);
            this.txtFilePath.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtTriggerVar.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaxFilesCount.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaxFilesSize.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);

            this.numBufferFlushTime.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaximumBufferedEntriesCount.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaximumEntriesPerFile.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);

            this.chkHistoricalIn.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkHistoricalInAck.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkHistoricalOut.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkHistoricalOutAck.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkHistoricalCleared.CheckedChanged += new EventHandler(this.CheckBoxChanged);

            // This is a second SelectedIndexChanged handler, next to the one that CreateEvents
            // attaches for visibility, and it is the one that stores the selected value.
            this.cboFileChangeEvent.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
            
            this.numDay.ValueChanged += Timespan_ValueChanged;
            this.numHour.ValueChanged += Timespan_ValueChanged;
            this.numMinute.ValueChanged += Timespan_ValueChanged;
            this.numSecond.ValueChanged += Timespan_ValueChanged;

            this.txtTriggerVar.KeyUp += new KeyEventHandler(TxtTriggerVar_KeyUp);
        }

        /// <summary>
        /// A handler is removed even though a new delegate instance is created here, because
        /// delegates with the same target and method compare equal. Removing a handler that is not
        /// attached does nothing, so calling this before the first CreateGridRefreshEvents has no
        /// effect.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.txtFileName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtFileName.ParamNamesChanged -= new EventHandler(this.ParamNamesChanged);
            this.txtFilePath.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtTriggerVar.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaxFilesCount.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaxFilesSize.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);

            this.numBufferFlushTime.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaximumBufferedEntriesCount.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaximumEntriesPerFile.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);

            this.chkHistoricalIn.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkHistoricalInAck.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkHistoricalOut.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkHistoricalOutAck.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkHistoricalCleared.CheckedChanged -= new EventHandler(this.CheckBoxChanged);

            this.cboFileChangeEvent.SelectedIndexChanged -= new EventHandler(this.ComboBoxChanged);

            this.numDay.ValueChanged -= Timespan_ValueChanged;
            this.numHour.ValueChanged -= Timespan_ValueChanged;
            this.numMinute.ValueChanged -= Timespan_ValueChanged;
            this.numSecond.ValueChanged -= Timespan_ValueChanged;

            this.txtTriggerVar.KeyUp -= new KeyEventHandler(TxtTriggerVar_KeyUp);
        }

        /// <summary>
        /// Any one spinner change rebuilds the whole timeout from all four spinners. Example: 1
        /// day, 2 h, 3 min, 4 s gives new TimeSpan(1, 2, 3, 4), which is 1.02:03:04.
        /// </summary>
        void Timespan_ValueChanged(object sender, EventArgs e)
        {
            _config.HistoricalFileStorageHelper.FileChangeTimeout = new TimeSpan(Convert.ToInt32(this.numDay.Value), Convert.ToInt32(this.numHour.Value), Convert.ToInt32(this.numMinute.Value), Convert.ToInt32(this.numSecond.Value));
        }

        /// <summary>
        /// Finds the sender by reference, writes the matching node property and stops at the first
        /// match. A sender that matches no control is ignored.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl ctrl = sender as EditControl;
            if (ctrl != null)
            {
                if (ctrl == this.txtFileName)
                {
                    this._config.HistoricalFileStorageHelper.FileName = (string) ctrl.Value;
                    return;
                }

                if (ctrl == this.txtFilePath)
                {
                    this._config.HistoricalFileStorageHelper.FilePath = (string) ctrl.Value;
                    return;
                }

                if (ctrl == this.txtTriggerVar)
                {
                    this._config.HistoricalFileStorageHelper.TriggerVariable = (string) ctrl.Value;
                    return;
                }

                // The numeric edit controls convert their value through CGlobal.GetNumericValue,
                // with 0 as the second argument, before storing it.
                if (ctrl == this.numMaxFilesSize)
                {
                    this._config.HistoricalFileStorageHelper.MaxFilesSize = CGlobal.GetNumericValue(ctrl.Value, 0);
                    return;
                }

                if (ctrl == this.numMaxFilesCount)
                {
                    this._config.HistoricalFileStorageHelper.MaxFilesCount =  CGlobal.GetNumericValue(ctrl.Value, 0);
                    return;
                }

                if (ctrl == this.numBufferFlushTime)
                {
                    this._config.HistoricalFileStorageHelper.FlushTime = CGlobal.GetNumericValue(ctrl.Value, 0);
                    return;
                }

                if (ctrl == this.numMaximumBufferedEntriesCount)
                {
                    this._config.HistoricalFileStorageHelper.MaximumBufferedEntriesCount = CGlobal.GetNumericValue(ctrl.Value, 0);
                    return;
                }

                if (ctrl == this.numMaximumEntriesPerFile)
                {
                    this._config.HistoricalFileStorageHelper.MaximumEntriesPerFile = CGlobal.GetNumericValue(ctrl.Value, 0);
                    return;
                }
            }
        }

        /// <summary>
        /// Only the parameter names of the file name editor are stored. They go to the node itself,
        /// not to HistoricalFileStorageHelper.
        /// </summary>
        private void ParamNamesChanged(object sender, EventArgs e)
        {
            EditControl ctrl = sender as EditControl;
            if (ctrl != null)
            {
                if (ctrl == this.txtFileName)
                {
                    this._config.FileNameParameters = ctrl.ParamNames;
                    return;
                }
            }
        }

        /// <summary>
        /// The pairs are: In to SaveAlarmStateActive, InAck to SaveAlarmStateActiveAcknowledged,
        /// Out to SaveAlarmStateInactive, OutAck to SaveAlarmStateInactiveAcknowledged, and Cleared
        /// to SaveAlarmStateCleared.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox ctrl = sender as CheckBox;
            if (ctrl != null)
            {
                if (ctrl == this.chkHistoricalIn)
                {
                    this._config.SaveAlarmStateActive = ctrl.Checked;
                    return;
                }

                if (ctrl == this.chkHistoricalInAck)
                {
                    this._config.SaveAlarmStateActiveAcknowledged = ctrl.Checked;
                    return;
                }

                if (ctrl == this.chkHistoricalOut)
                {
                    this._config.SaveAlarmStateInactive = ctrl.Checked;
                    return;
                }

                if (ctrl == this.chkHistoricalOutAck)
                {
                    this._config.SaveAlarmStateInactiveAcknowledged = ctrl.Checked;
                    return;
                }

                if (ctrl == this.chkHistoricalCleared)
                {
                    this._config.SaveAlarmStateCleared = ctrl.Checked;
                    return;
                }
            }
        }

        /// <summary>
        /// Stores the value of the selected combo item, not its index, as the file change event.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox ctrl = sender as ComboBox;
            if (ctrl != null)
            {
                if (ctrl == this.cboFileChangeEvent)
                {
                    this._config.HistoricalFileStorageHelper.FileChangeEvent = ComboBoxItemInt32.GetComboBoxValue(ctrl);
                    return;
                }
            }
        }

        /// <summary>
        /// Passes every key release in the trigger variable editor, together with the node, to
        /// Global.GoToVariable, which decides what to do with it.
        /// </summary>
        private void TxtTriggerVar_KeyUp(object sender, KeyEventArgs e)
        {
            MelveLor.PDB.Development.PropertyPages.Global.GoToVariable(sender, e, this._config);
        }

        #region ControlRights

        /// <summary>
        /// Without a RestrictionHelper for the project's communicator, no control is changed.
        /// Otherwise each group of controls is handed the restriction parameter of one setting,
        /// identified by its clipboard name.
        /// </summary>
        private void RestrictionSetParameter()
        {
            //get rights
            RestrictionHelper helper =
                RestrictionHelper.GetRestrictionHelper(this._config.Project.Communicator);
            if (helper != null)
            {
                SetRestrictionControls(helper, new Control[] {this.chkHistoricalIn},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.SaveAlarmStateActive.ClipboardName);
                SetRestrictionControls(helper, new Control[] {this.chkHistoricalOut},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.SaveAlarmStateInactive.ClipboardName);
                SetRestrictionControls(helper, new Control[] {this.chkHistoricalInAck},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.SaveAlarmStateActiveAcknowledged.ClipboardName);
                SetRestrictionControls(helper, new Control[] {this.chkHistoricalOutAck},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.SaveAlarmStateInactiveAcknowledged.ClipboardName);
                SetRestrictionControls(helper, new Control[] {this.chkHistoricalCleared},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.SaveAlarmStateCleared.ClipboardName);
                // All four timeout spinners share the single FileChangeTimeout parameter, because
                // together they edit one value.
                SetRestrictionControls(helper, new Control[] {this.numDay, this.numHour, this.numMinute, this.numSecond},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.FileChangeTimeout.ClipboardName);
                SetRestrictionControls(helper, new Control[] { this.txtFilePath, this.btnFilePath},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.FilePath.ClipboardName);
                SetRestrictionControls(helper, new Control[] {this.txtFileName, this.cboFileName},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.FileName.ClipboardName);
                SetRestrictionControls(helper, new Control[] {this.txtTriggerVar, this.btnTriggerVar},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.TriggerVariable.ClipboardName);
                SetRestrictionControls(helper, new Control[] {this.numMaximumEntriesPerFile},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.MaximumEntriesPerFile.ClipboardName);       
				SetRestrictionControls(helper, new Control[] {this.numMaxFilesSize},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.MaxFilesSize.ClipboardName);      
				SetRestrictionControls(helper, new Control[] {this.numMaxFilesCount},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.MaxFilesCount.ClipboardName);     
				// The maximum buffered entries editor is governed by the FlushMaxAlarms parameter.
				SetRestrictionControls(helper, new Control[] {this.numMaximumBufferedEntriesCount},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.FlushMaxAlarms.ClipboardName);         
				SetRestrictionControls(helper, new Control[] {this.numBufferFlushTime},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.FlushTime.ClipboardName);    
				SetRestrictionControls(helper, new Control[] {this.cboFileChangeEvent},
                                       PDBNamesHelper.Instance.AlarmSystem.Configuration.FileChangeEvent.ClipboardName);
			}
        }

        /// <summary>
        /// Looks up the parameter for the PDB system type and the alarm configuration node type. A
        /// null helper gives a null parameter, which is still passed on to
        /// Global.SetControlsRestrictions.
        /// </summary>
        private void SetRestrictionControls(RestrictionHelper restrictionHelper, Control[] controls, string clipboardName)
        {
            MelveLor.Development.Restriction.Parameter desc = restrictionHelper?.GetGroupParameter(SystemTypes.PDB, NodeTypes.PDBAlarmConfiguration, clipboardName);
            Global.SetControlsRestrictions(desc, controls, this._config);
        }

        #endregion

        #endregion

        #region Designer

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose and only when one
            // exists; base.Dispose then disposes the child controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtFileName = new MelveLor.Development.EditControl.EditControl();
            this.txtFilePath = new MelveLor.Development.EditControl.EditControl();
            this.txtTriggerVar = new MelveLor.Development.EditControl.EditControl();
            this.numMaxFilesSize = new MelveLor.Development.EditControl.EditControl();
            this.numMaxFilesCount = new MelveLor.Development.EditControl.EditControl();
            this.lblMaxFilesSizeUnit = new System.Windows.Forms.Label();
            this.lblFileChangeEvent = new System.Windows.Forms.Label();
            this.lblMaxFilesCount = new System.Windows.Forms.Label();
            this.lblMaxFilesSize = new System.Windows.Forms.Label();
            this.lblFilePath = new System.Windows.Forms.Label();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lblTriggerVar = new System.Windows.Forms.Label();
            this.btnFilePath = new System.Windows.Forms.Button();
            this.btnTriggerVar = new System.Windows.Forms.Button();
            this.btnFileName = new System.Windows.Forms.Button();
            this.cboFileChangeEvent = new System.Windows.Forms.ComboBox();
            this.chkHistoricalOut = new System.Windows.Forms.CheckBox();
            this.chkHistoricalOutAck = new System.Windows.Forms.CheckBox();
            this.chkHistoricalInAck = new System.Windows.Forms.CheckBox();
            this.chkHistoricalIn = new System.Windows.Forms.CheckBox();
            this.sepHistoricalGlobal = new MelveLor.Development.Seperator();
            this.sepHistoricalProtocol = new MelveLor.Development.Seperator();
            this.cboFileName = new System.Windows.Forms.ComboBox();
            this.chkHistoricalCleared = new System.Windows.Forms.CheckBox();
            this.numMaximumEntriesPerFile = new MelveLor.Development.EditControl.EditControl();
            this.lblMaximumEntriesPerFile = new System.Windows.Forms.Label();
            this.numBufferFlushTime = new MelveLor.Development.EditControl.EditControl();
            this.lblBufferFlushTimeUnit = new System.Windows.Forms.Label();
            this.lblBufferFlushTime = new System.Windows.Forms.Label();
            this.numMaximumBufferedEntriesCount = new MelveLor.Development.EditControl.EditControl();
            this.lblMaximumBufferedEntriesCountUnit = new System.Windows.Forms.Label();
            this.lblMaximumBufferedEntriesCount = new System.Windows.Forms.Label();
            this.lblMaximumEntriesPerFileUnit = new System.Windows.Forms.Label();
            this.numDay = new System.Windows.Forms.NumericUpDown();
            this.lblDay = new System.Windows.Forms.Label();
            this.lblHour = new System.Windows.Forms.Label();
            this.numHour = new System.Windows.Forms.NumericUpDown();
            this.lblMinute = new System.Windows.Forms.Label();
            this.numMinute = new System.Windows.Forms.NumericUpDown();
            this.lblSecond = new System.Windows.Forms.Label();
            this.numSecond = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTriggerVar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaximumEntriesPerFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBufferFlushTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaximumBufferedEntriesCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSecond)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtFileName
            // 
            this.txtFileName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtFileName.LimitMax = 255D;
            this.txtFileName.Location = new System.Drawing.Point(351, 87);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(243, 20);
            this.txtFileName.TabIndex = 12;
            this.txtFileName.Text = "txtFileName";
            // 
            // txtFilePath
            // 
            this.txtFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtFilePath.LimitMax = 255D;
            this.txtFilePath.Location = new System.Drawing.Point(164, 62);
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.Size = new System.Drawing.Size(430, 20);
            this.txtFilePath.TabIndex = 8;
            this.txtFilePath.Text = "txtFilePath";
            // 
            // txtTriggerVar
            // 
            this.txtTriggerVar.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTriggerVar.LimitMax = 255D;
            this.txtTriggerVar.Location = new System.Drawing.Point(164, 137);
            this.txtTriggerVar.Name = "txtTriggerVar";
            this.txtTriggerVar.Size = new System.Drawing.Size(430, 20);
            this.txtTriggerVar.TabIndex = 25;
            this.txtTriggerVar.Text = "txtTriggerVar";
            // 
            // numMaxFilesSize
            // 
            this.numMaxFilesSize.DataType = MelveLor.Development.EditControl.DataTypes.Int;
            this.numMaxFilesSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.LimitGreaterThan;
            this.numMaxFilesSize.LimitMax = 2147483647D;
            this.numMaxFilesSize.Location = new System.Drawing.Point(164, 162);
            this.numMaxFilesSize.MaxLength = 9;
            this.numMaxFilesSize.Name = "numMaxFilesSize";
            this.numMaxFilesSize.Size = new System.Drawing.Size(90, 20);
            this.numMaxFilesSize.TabIndex = 28;
            this.numMaxFilesSize.Text = "numMaxFilesSize";
            // 
            // numMaxFilesCount
            // 
            this.numMaxFilesCount.DataType = MelveLor.Development.EditControl.DataTypes.Int;
            this.numMaxFilesCount.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.LimitGreaterThan;
            this.numMaxFilesCount.LimitMax = 2147483647D;
            this.numMaxFilesCount.Location = new System.Drawing.Point(164, 213);
            this.numMaxFilesCount.MaxLength = 9;
            this.numMaxFilesCount.Name = "numMaxFilesCount";
            this.numMaxFilesCount.Size = new System.Drawing.Size(90, 20);
            this.numMaxFilesCount.TabIndex = 40;
            this.numMaxFilesCount.Text = "numMaxFilesCount";
            // 
            // lblMaxFilesSizeUnit
            // 
            this.lblMaxFilesSizeUnit.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMaxFilesSizeUnit.Location = new System.Drawing.Point(254, 165);
            this.lblMaxFilesSizeUnit.Name = "lblMaxFilesSizeUnit";
            this.lblMaxFilesSizeUnit.Size = new System.Drawing.Size(64, 16);
            this.lblMaxFilesSizeUnit.TabIndex = 29;
            this.lblMaxFilesSizeUnit.Text = "_k";
            this.lblMaxFilesSizeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFileChangeEvent
            // 
            this.lblFileChangeEvent.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFileChangeEvent.Location = new System.Drawing.Point(1, 113);
            this.lblFileChangeEvent.Name = "lblFileChangeEvent";
            this.lblFileChangeEvent.Size = new System.Drawing.Size(162, 16);
            this.lblFileChangeEvent.TabIndex = 14;
            this.lblFileChangeEvent.Text = "_Dateiwechselereignis";
            this.lblFileChangeEvent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaxFilesCount
            // 
            this.lblMaxFilesCount.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMaxFilesCount.Location = new System.Drawing.Point(53, 214);
            this.lblMaxFilesCount.Name = "lblMaxFilesCount";
            this.lblMaxFilesCount.Size = new System.Drawing.Size(110, 16);
            this.lblMaxFilesCount.TabIndex = 39;
            this.lblMaxFilesCount.Text = "_max. Anzahl Dateien";
            this.lblMaxFilesCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaxFilesSize
            // 
            this.lblMaxFilesSize.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMaxFilesSize.Location = new System.Drawing.Point(1, 163);
            this.lblMaxFilesSize.Name = "lblMaxFilesSize";
            this.lblMaxFilesSize.Size = new System.Drawing.Size(162, 16);
            this.lblMaxFilesSize.TabIndex = 27;
            this.lblMaxFilesSize.Text = "_max Dateigesamtgröße";
            this.lblMaxFilesSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFilePath
            // 
            this.lblFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFilePath.Location = new System.Drawing.Point(1, 63);
            this.lblFilePath.Name = "lblFilePath";
            this.lblFilePath.Size = new System.Drawing.Size(162, 16);
            this.lblFilePath.TabIndex = 7;
            this.lblFilePath.Text = "_Dateipfad";
            this.lblFilePath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFileName
            // 
            this.lblFileName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFileName.Location = new System.Drawing.Point(1, 89);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(162, 16);
            this.lblFileName.TabIndex = 10;
            this.lblFileName.Text = "_Dateiname";
            this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTriggerVar
            // 
            this.lblTriggerVar.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblTriggerVar.Location = new System.Drawing.Point(1, 138);
            this.lblTriggerVar.Name = "lblTriggerVar";
            this.lblTriggerVar.Size = new System.Drawing.Size(162, 16);
            this.lblTriggerVar.TabIndex = 24;
            this.lblTriggerVar.Text = "_Triggervariable";
            this.lblTriggerVar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnFilePath
            // 
            this.btnFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnFilePath.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnFilePath.Location = new System.Drawing.Point(597, 61);
            this.btnFilePath.Name = "btnFilePath";
            this.btnFilePath.Size = new System.Drawing.Size(22, 21);
            this.btnFilePath.TabIndex = 9;
            this.btnFilePath.UseVisualStyleBackColor = true;
            // 
            // btnTriggerVar
            // 
            this.btnTriggerVar.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnTriggerVar.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnTriggerVar.Location = new System.Drawing.Point(597, 136);
            this.btnTriggerVar.Name = "btnTriggerVar";
            this.btnTriggerVar.Size = new System.Drawing.Size(22, 21);
            this.btnTriggerVar.TabIndex = 26;
            this.btnTriggerVar.UseVisualStyleBackColor = true;
            // 
            // btnFileName
            // 
            this.btnFileName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnFileName.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnFileName.Location = new System.Drawing.Point(597, 87);
            this.btnFileName.Name = "btnFileName";
            this.btnFileName.Size = new System.Drawing.Size(22, 21);
            this.btnFileName.TabIndex = 13;
            this.btnFileName.UseVisualStyleBackColor = true;
            this.btnFileName.Visible = false;
            // 
            // cboFileChangeEvent
            // 
            this.cboFileChangeEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFileChangeEvent.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboFileChangeEvent.FormattingEnabled = true;
            this.cboFileChangeEvent.Location = new System.Drawing.Point(164, 112);
            this.cboFileChangeEvent.Name = "cboFileChangeEvent";
            this.cboFileChangeEvent.Size = new System.Drawing.Size(181, 21);
            this.cboFileChangeEvent.TabIndex = 15;
            // 
            // chkHistoricalOut
            // 
            this.chkHistoricalOut.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkHistoricalOut.Location = new System.Drawing.Point(164, 30);
            this.chkHistoricalOut.Name = "chkHistoricalOut";
            this.chkHistoricalOut.Size = new System.Drawing.Size(110, 17);
            this.chkHistoricalOut.TabIndex = 3;
            this.chkHistoricalOut.Text = "_gegangen";
            this.chkHistoricalOut.UseVisualStyleBackColor = true;
            // 
            // chkHistoricalOutAck
            // 
            this.chkHistoricalOutAck.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkHistoricalOutAck.Location = new System.Drawing.Point(288, 30);
            this.chkHistoricalOutAck.Name = "chkHistoricalOutAck";
            this.chkHistoricalOutAck.Size = new System.Drawing.Size(129, 17);
            this.chkHistoricalOutAck.TabIndex = 4;
            this.chkHistoricalOutAck.Text = "_quittiert gegangen";
            this.chkHistoricalOutAck.UseVisualStyleBackColor = true;
            // 
            // chkHistoricalInAck
            // 
            this.chkHistoricalInAck.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkHistoricalInAck.Location = new System.Drawing.Point(288, 12);
            this.chkHistoricalInAck.Name = "chkHistoricalInAck";
            this.chkHistoricalInAck.Size = new System.Drawing.Size(129, 17);
            this.chkHistoricalInAck.TabIndex = 2;
            this.chkHistoricalInAck.Text = "_gekommen quittiert";
            this.chkHistoricalInAck.UseVisualStyleBackColor = true;
            // 
            // chkHistoricalIn
            // 
            this.chkHistoricalIn.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkHistoricalIn.Location = new System.Drawing.Point(164, 12);
            this.chkHistoricalIn.Name = "chkHistoricalIn";
            this.chkHistoricalIn.Size = new System.Drawing.Size(110, 17);
            this.chkHistoricalIn.TabIndex = 1;
            this.chkHistoricalIn.Text = "_gekommen";
            this.chkHistoricalIn.UseVisualStyleBackColor = true;
            // 
            // sepHistoricalGlobal
            // 
            this.sepHistoricalGlobal.Location = new System.Drawing.Point(0, 49);
            this.sepHistoricalGlobal.Name = "sepHistoricalGlobal";
            this.sepHistoricalGlobal.Size = new System.Drawing.Size(644, 13);
            this.sepHistoricalGlobal.TabIndex = 6;
            this.sepHistoricalGlobal.Text = "_Historische Meldungen";
            // 
            // sepHistoricalProtocol
            // 
            this.sepHistoricalProtocol.Location = new System.Drawing.Point(0, 0);
            this.sepHistoricalProtocol.Name = "sepHistoricalProtocol";
            this.sepHistoricalProtocol.Size = new System.Drawing.Size(644, 13);
            this.sepHistoricalProtocol.TabIndex = 0;
            this.sepHistoricalProtocol.Text = "_Protokulierte Meldezustände";
            // 
            // cboFileName
            // 
            this.cboFileName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFileName.FormattingEnabled = true;
            this.cboFileName.Items.AddRange(new object[] {
            "(Automatic)",
            "(Manual)"});
            this.cboFileName.Location = new System.Drawing.Point(164, 87);
            this.cboFileName.Name = "cboFileName";
            this.cboFileName.Size = new System.Drawing.Size(181, 21);
            this.cboFileName.TabIndex = 11;
            // 
            // chkHistoricalCleared
            // 
            this.chkHistoricalCleared.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chkHistoricalCleared.Location = new System.Drawing.Point(445, 12);
            this.chkHistoricalCleared.Name = "chkHistoricalCleared";
            this.chkHistoricalCleared.Size = new System.Drawing.Size(101, 17);
            this.chkHistoricalCleared.TabIndex = 5;
            this.chkHistoricalCleared.Text = "_gelöscht";
            this.chkHistoricalCleared.UseVisualStyleBackColor = true;
            // 
            // numMaximumEntriesPerFile
            // 
            this.numMaximumEntriesPerFile.DataType = MelveLor.Development.EditControl.DataTypes.Int;
            this.numMaximumEntriesPerFile.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.LimitGreaterThan;
            this.numMaximumEntriesPerFile.LimitMax = 2147483647D;
            this.numMaximumEntriesPerFile.Location = new System.Drawing.Point(164, 187);
            this.numMaximumEntriesPerFile.MaxLength = 9;
            this.numMaximumEntriesPerFile.Name = "numMaximumEntriesPerFile";
            this.numMaximumEntriesPerFile.Size = new System.Drawing.Size(90, 20);
            this.numMaximumEntriesPerFile.TabIndex = 34;
            this.numMaximumEntriesPerFile.Text = "numMaximumEntriesPerFile";
            // 
            // lblMaximumEntriesPerFile
            // 
            this.lblMaximumEntriesPerFile.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMaximumEntriesPerFile.Location = new System.Drawing.Point(53, 188);
            this.lblMaximumEntriesPerFile.Name = "lblMaximumEntriesPerFile";
            this.lblMaximumEntriesPerFile.Size = new System.Drawing.Size(110, 16);
            this.lblMaximumEntriesPerFile.TabIndex = 33;
            this.lblMaximumEntriesPerFile.Text = "max entries per file";
            this.lblMaximumEntriesPerFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numBufferFlushTime
            // 
            this.numBufferFlushTime.DataType = MelveLor.Development.EditControl.DataTypes.Int;
            this.numBufferFlushTime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.LimitGreaterThan;
            this.numBufferFlushTime.LimitMax = 2147483647D;
            this.numBufferFlushTime.Location = new System.Drawing.Point(504, 162);
            this.numBufferFlushTime.MaxLength = 9;
            this.numBufferFlushTime.Name = "numBufferFlushTime";
            this.numBufferFlushTime.Size = new System.Drawing.Size(90, 20);
            this.numBufferFlushTime.TabIndex = 31;
            this.numBufferFlushTime.Text = "numBufferFlushTime";
            // 
            // lblBufferFlushTimeUnit
            // 
            this.lblBufferFlushTimeUnit.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblBufferFlushTimeUnit.Location = new System.Drawing.Point(594, 163);
            this.lblBufferFlushTimeUnit.Name = "lblBufferFlushTimeUnit";
            this.lblBufferFlushTimeUnit.Size = new System.Drawing.Size(61, 16);
            this.lblBufferFlushTimeUnit.TabIndex = 32;
            this.lblBufferFlushTimeUnit.Text = "_Minuten";
            this.lblBufferFlushTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBufferFlushTime
            // 
            this.lblBufferFlushTime.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblBufferFlushTime.Location = new System.Drawing.Point(358, 163);
            this.lblBufferFlushTime.Name = "lblBufferFlushTime";
            this.lblBufferFlushTime.Size = new System.Drawing.Size(144, 16);
            this.lblBufferFlushTime.TabIndex = 30;
            this.lblBufferFlushTime.Text = "_Vorhaltezeit des Puffers";
            this.lblBufferFlushTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numMaximumBufferedEntriesCount
            // 
            this.numMaximumBufferedEntriesCount.DataType = MelveLor.Development.EditControl.DataTypes.Int;
            this.numMaximumBufferedEntriesCount.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.LimitGreaterThan;
            this.numMaximumBufferedEntriesCount.LimitMax = 2147483647D;
            this.numMaximumBufferedEntriesCount.Location = new System.Drawing.Point(504, 187);
            this.numMaximumBufferedEntriesCount.MaxLength = 9;
            this.numMaximumBufferedEntriesCount.Name = "numMaximumBufferedEntriesCount";
            this.numMaximumBufferedEntriesCount.Size = new System.Drawing.Size(90, 20);
            this.numMaximumBufferedEntriesCount.TabIndex = 37;
            this.numMaximumBufferedEntriesCount.Text = "numMaximumBufferedEntriesCount";
            // 
            // lblMaximumBufferedEntriesCountUnit
            // 
            this.lblMaximumBufferedEntriesCountUnit.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMaximumBufferedEntriesCountUnit.Location = new System.Drawing.Point(594, 190);
            this.lblMaximumBufferedEntriesCountUnit.Name = "lblMaximumBufferedEntriesCountUnit";
            this.lblMaximumBufferedEntriesCountUnit.Size = new System.Drawing.Size(61, 16);
            this.lblMaximumBufferedEntriesCountUnit.TabIndex = 38;
            this.lblMaximumBufferedEntriesCountUnit.Text = "_alarms";
            this.lblMaximumBufferedEntriesCountUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMaximumBufferedEntriesCount
            // 
            this.lblMaximumBufferedEntriesCount.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMaximumBufferedEntriesCount.Location = new System.Drawing.Point(355, 188);
            this.lblMaximumBufferedEntriesCount.Name = "lblMaximumBufferedEntriesCount";
            this.lblMaximumBufferedEntriesCount.Size = new System.Drawing.Size(147, 16);
            this.lblMaximumBufferedEntriesCount.TabIndex = 36;
            this.lblMaximumBufferedEntriesCount.Text = "_max Größe des Puffers";
            this.lblMaximumBufferedEntriesCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaximumEntriesPerFileUnit
            // 
            this.lblMaximumEntriesPerFileUnit.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMaximumEntriesPerFileUnit.Location = new System.Drawing.Point(254, 188);
            this.lblMaximumEntriesPerFileUnit.Name = "lblMaximumEntriesPerFileUnit";
            this.lblMaximumEntriesPerFileUnit.Size = new System.Drawing.Size(64, 16);
            this.lblMaximumEntriesPerFileUnit.TabIndex = 35;
            this.lblMaximumEntriesPerFileUnit.Text = "_alarms";
            this.lblMaximumEntriesPerFileUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numDay
            // 
            this.numDay.Location = new System.Drawing.Point(351, 112);
            this.numDay.Maximum = new decimal(new int[] {
            364,
            0,
            0,
            0});
            this.numDay.Name = "numDay";
            this.numDay.Size = new System.Drawing.Size(36, 20);
            this.numDay.TabIndex = 16;
            // 
            // lblDay
            // 
            this.lblDay.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblDay.Location = new System.Drawing.Point(387, 115);
            this.lblDay.Name = "lblDay";
            this.lblDay.Size = new System.Drawing.Size(32, 16);
            this.lblDay.TabIndex = 17;
            this.lblDay.Text = "_Tag";
            this.lblDay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHour
            // 
            this.lblHour.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblHour.Location = new System.Drawing.Point(454, 115);
            this.lblHour.Name = "lblHour";
            this.lblHour.Size = new System.Drawing.Size(32, 16);
            this.lblHour.TabIndex = 19;
            this.lblHour.Text = "_Std";
            this.lblHour.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numHour
            // 
            this.numHour.Location = new System.Drawing.Point(421, 112);
            this.numHour.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.numHour.Name = "numHour";
            this.numHour.Size = new System.Drawing.Size(32, 20);
            this.numHour.TabIndex = 18;
            // 
            // lblMinute
            // 
            this.lblMinute.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMinute.Location = new System.Drawing.Point(521, 115);
            this.lblMinute.Name = "lblMinute";
            this.lblMinute.Size = new System.Drawing.Size(32, 16);
            this.lblMinute.TabIndex = 21;
            this.lblMinute.Text = "_Min";
            this.lblMinute.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numMinute
            // 
            this.numMinute.Location = new System.Drawing.Point(488, 112);
            this.numMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numMinute.Name = "numMinute";
            this.numMinute.Size = new System.Drawing.Size(32, 20);
            this.numMinute.TabIndex = 20;
            // 
            // lblSecond
            // 
            this.lblSecond.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblSecond.Location = new System.Drawing.Point(588, 115);
            this.lblSecond.Name = "lblSecond";
            this.lblSecond.Size = new System.Drawing.Size(32, 16);
            this.lblSecond.TabIndex = 23;
            this.lblSecond.Text = "_Sek";
            this.lblSecond.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numSecond
            // 
            this.numSecond.Location = new System.Drawing.Point(554, 112);
            this.numSecond.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numSecond.Name = "numSecond";
            this.numSecond.Size = new System.Drawing.Size(32, 20);
            this.numSecond.TabIndex = 22;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numSecond);
            this.Controls.Add(this.numMinute);
            this.Controls.Add(this.numHour);
            this.Controls.Add(this.numDay);
            this.Controls.Add(this.numMaximumBufferedEntriesCount);
            this.Controls.Add(this.lblMaximumBufferedEntriesCount);
            this.Controls.Add(this.numBufferFlushTime);
            this.Controls.Add(this.lblBufferFlushTime);
            this.Controls.Add(this.numMaximumEntriesPerFile);
            this.Controls.Add(this.chkHistoricalCleared);
            this.Controls.Add(this.cboFileName);
            this.Controls.Add(this.chkHistoricalOut);
            this.Controls.Add(this.chkHistoricalOutAck);
            this.Controls.Add(this.chkHistoricalInAck);
            this.Controls.Add(this.chkHistoricalIn);
            this.Controls.Add(this.sepHistoricalProtocol);
            this.Controls.Add(this.numMaxFilesSize);
            this.Controls.Add(this.numMaxFilesCount);
            this.Controls.Add(this.txtTriggerVar);
            this.Controls.Add(this.btnFilePath);
            this.Controls.Add(this.btnTriggerVar);
            this.Controls.Add(this.btnFileName);
            this.Controls.Add(this.cboFileChangeEvent);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.txtFilePath);
            this.Controls.Add(this.sepHistoricalGlobal);
            this.Controls.Add(this.lblMaximumEntriesPerFileUnit);
            this.Controls.Add(this.lblMaxFilesSizeUnit);
            this.Controls.Add(this.lblMaximumBufferedEntriesCountUnit);
            this.Controls.Add(this.lblBufferFlushTimeUnit);
            this.Controls.Add(this.lblDay);
            this.Controls.Add(this.lblHour);
            this.Controls.Add(this.lblMinute);
            this.Controls.Add(this.lblSecond);
            this.Controls.Add(this.lblMaximumEntriesPerFile);
            this.Controls.Add(this.lblFileChangeEvent);
            this.Controls.Add(this.lblMaxFilesCount);
            this.Controls.Add(this.lblMaxFilesSize);
            this.Controls.Add(this.lblFilePath);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.lblTriggerVar);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(647, 239);
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTriggerVar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaximumEntriesPerFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBufferFlushTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaximumBufferedEntriesCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSecond)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
