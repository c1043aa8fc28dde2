/*
 * Binds an AlarmSystemConfigurationNode to this editor control. The DataSource setter fills the
 * choice lists, copies the node's values into the controls, applies the archive-mode layout and
 * the restriction rules, and only then attaches the change handlers that write each edit straight
 * back into the node. SaveData, which OnLeave also calls, passes the node's pending edits to
 * ApplyChanges. The archive mode decides which controls are shown or enabled. A RestrictionHelper
 * obtained from the project's communicator can then disable more controls, set numeric limits, fix
 * combo values and remove combo entries.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.Helper;
using System.Collections.Generic;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Configurations {
    public partial class Common : PropertyDialogBase, IPropertyDialog {

        #region Private fields

        /// <summary>
        /// Null until DataSource receives an AlarmSystemConfigurationNode. The value-changed
        /// handlers that write into it are attached only while it is non-null, but the
        /// selection-button handlers read it without a check.
        /// </summary>
        private AlarmSystemConfigurationNode _config;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        public Common() {
            // InitializeComponent must run first because the later calls use the controls it
            // creates. InitTagProperties then links each selection button to its edit control.
            InitializeComponent();
            CreateEvents();
            InitTagProperties();
            // Replaces the designer's two placeholder file-name entries with localized texts.
            // Index 0 is the entry that clears and disables the file name.
            FillFileNameTypes();
        }

        /// <summary>
        /// When disposing, detaches every handler this class added and drops the node reference.
        /// When not disposing, it does nothing.
        /// </summary>
        private void DisposeObjects(bool disposing) {
            if (disposing) {
                DeleteEvents();
                if (_config != null) { _config = null; }
            }
        }

        /// <summary>
        /// These handlers stay attached for the control's whole lifetime. The grid-refresh
        /// handlers, by contrast, are detached and re-attached on each DataSource assignment.
        /// </summary>
        private void CreateEvents() {
            this.btnFilePath.Click += new EventHandler(SelectPath);
            this.btnFileName.Click += new EventHandler(SelectText);
            this.btnTriggerVar.Click += new EventHandler(SelectIntegerItem);
            this.cboFileChangeEvent.SelectedIndexChanged += new EventHandler(cboFileChangeEvent_SelectedIndexChanged);
            this.cboFileName.SelectedIndexChanged += cboFileName_SelectedIndexChanged;
        }

        /// <summary>
        /// Removal with new delegate instances works because delegates compare equal by target and
        /// method. Removing a handler that is not attached does nothing.
        /// </summary>
        private void DeleteEvents() {
            this.btnFilePath.Click -= new EventHandler(SelectPath);
            this.btnFileName.Click -= new EventHandler(SelectText);
            this.btnTriggerVar.Click -= new EventHandler(SelectIntegerItem);
            this.cboFileChangeEvent.SelectedIndexChanged -= new EventHandler(cboFileChangeEvent_SelectedIndexChanged);
            this.cboFileName.SelectedIndexChanged -= cboFileName_SelectedIndexChanged;
            // Also detaches the node-writing handlers, so no edit reaches a node after teardown.
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Each name is matched case-sensitively, and unknown names are ignored. Only the input
        /// control is hidden; its label and any selection button stay visible.
        /// </summary>
        internal void SetControlsInvisible(string[] disableControls) {
            foreach (string str in disableControls) {
                switch (str) {
                    case "TriggerVar": {
                            txtTriggerVar.Visible = false;
                        }
                        break;
                    case "FileChangeEvent": {
                            cboFileChangeEvent.Visible = false;
                        }
                        break;
                    case "FileName": {
                            txtFileName.Visible = false;
                        }
                        break;
                    case "FilePath": {
                            txtFilePath.Visible = false;
                        }
                        break;
                    case "MaxFilesCount": {
                            numMaxFilesCount.Visible = false;
                        }
                        break;
                    case "MaxFilesSize": {
                            numMaxFilesSize.Visible = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same name matching as SetControlsInvisible but clears Enabled instead. Only the
        /// input control is affected.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls) {
            foreach (string str in disableControls) {
                switch (str) {
                    case "TriggerVar": {
                            txtTriggerVar.Enabled = false;
                        }
                        break;
                    case "FileChangeEvent": {
                            cboFileChangeEvent.Enabled = false;
                        }
                        break;
                    case "FileName": {
                            txtFileName.Enabled = false;
                        }
                        break;
                    case "FilePath": {
                            txtFilePath.Enabled = false;
                        }
                        break;
                    case "MaxFilesCount": {
                            numMaxFilesCount.Enabled = false;
                        }
                        break;
                    case "MaxFilesSize": {
                            numMaxFilesSize.Enabled = false;
                        }
                        break;
                }
            }
        }

        #endregion

        #region Public properties

        public string Caption {
            get {
                // The caption comes from the localized text with the key "grpHistoricalGlobal".
                return GetMyText("grpHistoricalGlobal");
            }
        }

        public object DataSource {
            set {
                // Any object that is not an AlarmSystemConfigurationNode, including null, leaves
                // _config null. In that case the controls keep their old contents and the writing
                // handlers stay detached.
                _config = value as AlarmSystemConfigurationNode;
                // Detaching first means the control assignments below do not write values back
                // into the node. It also stops ComboBoxChanged from re-running the layout once per
                // combo box.
                DeleteGridRefreshEvents();

                if (_config != null) {
                    // The combo boxes must be filled before the SelectedIndex assignments below,
                    // because GetComboBoxValue looks up the index of the item holding the given
                    // enum value.
                    InitMe();
                    this.txtFileName.Value = CGlobal.GetStringValue(_config.FileName);
                    this.txtFileName.ParamNames = CGlobal.GetStringValue(_config.FileNameParameters);
                    this.txtFilePath.Value = CGlobal.GetStringValue(_config.FilePath);
                    this.cboFileChangeEvent.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboFileChangeEvent, (int)_config.FileChangeEvent);
                    // Setting SelectedIndex raises the constructor-attached change handler only if
                    // the index actually changes. This explicit call sets the trigger controls
                    // even when the index stays the same.
                    if (_config.FileChangeEvent == AlarmFileChangeEvents.Trigger) {
                        EnableTriggerControls(true);
                    } else {
                        EnableTriggerControls(false);
                    }
                    this.txtTriggerVar.Value = CGlobal.GetStringValue(_config.TriggerVariable);
                    this.numMaxFilesCount.Value=_config.MaxFilesCount;
                    this.numMaxFilesSize.Value=_config.MaxFilesSize;
                    this.numFlushTime.Value = _config.FlushTime;
                    this.numFlushMaxAlarms.Value = _config.FlushMaxAlarms;
                    this.numBufferSize.Value = _config.BufferSize;
                    this.chkHistoricalIn.Checked = _config.SaveAlarmStateActive;
                    this.chkHistoricalInAck.Checked = _config.SaveAlarmStateActiveAcknowledged;
                    this.chkHistoricalOut.Checked = _config.SaveAlarmStateInactive;
                    this.chkHistoricalOutAck.Checked = _config.SaveAlarmStateInactiveAcknowledged;
                    cboFileFormat.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboFileFormat, (int)_config.FileFormat);
                    cboArchiveMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboArchiveMode, (int)_config.ArchiveMode);

                    // This order matters. The file-name mode is set first, so in CircularBuffer
                    // mode ArchveModeHasChanged can then override it and force the index-0 entry
                    // and the CSV format.
                    this.SetControlFileName(_config.FileName);
                    ArchveModeHasChanged(_config.ArchiveMode);
                    RestrictionSetParameter();
                    

                    // From this point on, every user edit is written immediately into the node.
                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData() {
            // Without a node there is nothing to apply, so the call is skipped.
            if (_config != null) { _config.ApplyChanges(); }
        }

        #endregion

        #region Initializing - Private Funcs	

        /// <summary>
        /// The selection handlers find the edit control they should fill through the clicked
        /// button's Tag.
        /// </summary>
        private void InitTagProperties() {
            btnFilePath.Tag = txtFilePath;
            btnTriggerVar.Tag = txtTriggerVar;
            btnFileName.Tag = txtFileName;
        }

        private void InitMe() {
            FillFileChangeEvents();
        }

        #endregion

        /// <summary>
        /// Index 0 clears both the file name and its parameter names and locks the field. Any other
        /// index, including -1, unlocks it. Example: when the user picks entry 0 after loading, the
        /// grid-refresh handlers are attached, so the clearing also writes an empty FileName and
        /// empty FileNameParameters into the node.
        /// </summary>
        private void ControlFileName() {
            if (cboFileName.SelectedIndex == 0) {
                txtFileName.Value=String.Empty;                
                txtFileName.ParamNames=String.Empty;
                txtFileName.Enabled = false;
                btnFileName.Enabled = false;
            } else {
                txtFileName.Enabled = true;
                btnFileName.Enabled = true;
            }
        }

        private void SetControlFileName(String archiveFileName) {
            // A null or empty name selects entry 0, and any other text selects entry 1.
            if (archiveFileName == null || archiveFileName.Length == 0) {
                cboFileName.SelectedIndex = 0;
            } else {
                cboFileName.SelectedIndex = 1;
            }
            // Called directly because SelectedIndexChanged does not fire when the index is
            // unchanged.
            ControlFileName();
        }

        private String GetMyText(String name) {
            return GetText(name);
        }

        /// <summary>
        /// Each list is filled only while it is empty, so repeated DataSource assignments never
        /// duplicate entries. The items therefore come from the configuration of the first node
        /// loaded. The node must have "PageEvent", "Format" and "Mode" entries in its
        /// Configuration.
        /// </summary>
        private void FillFileChangeEvents() {
            if (cboFileChangeEvent.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(cboFileChangeEvent, _config.Configuration["PageEvent"].EnumerationValues.ToArray());
            }
            if (cboFileFormat.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(cboFileFormat, _config.Configuration["Format"].EnumerationValues.ToArray());
            }
            if (cboArchiveMode.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(cboArchiveMode, _config.Configuration["Mode"].EnumerationValues.ToArray());
            }
        }

        private void FillFileNameTypes() {
            // Clearing first keeps the list at exactly two entries, so index 0 and 1 keep their
            // meaning.
            cboFileName.Items.Clear();
            cboFileName.Items.Add(GetText("cboFileName.Enum.0"));
            cboFileName.Items.Add(GetText("cboFileName.Enum.1"));
        }

        /// <summary>
        /// The trigger-variable field and its selection button are always enabled or disabled
        /// together.
        /// </summary>
        private void EnableTriggerControls(Boolean enabled) {
            txtTriggerVar.Enabled = enabled;
            btnTriggerVar.Enabled = enabled;
        }

        #region Events

        private void cboFileName_SelectedIndexChanged(object sender, EventArgs e) {
            ControlFileName();
        }

        /// <summary>
        /// Opens the item selection dialog for the edit control stored in the button's Tag. The
        /// dialog is limited to simple integer items of the input, output, internal and
        /// event-message-compound kinds and starts on the current value. A null result, for example
        /// when the dialog is cancelled, leaves the value unchanged.
        /// </summary>
        private void SelectIntegerItem(Object sender, EventArgs e) {
            Button btnSelect = (Button)sender;
            if (btnSelect != null && btnSelect.Tag != null) {
                MelveLor.Development.EditControl.EditControl txt = (MelveLor.Development.EditControl.EditControl)btnSelect.Tag;
                ItemSelectionDialogSettings settings = new ItemSelectionDialogSettings();
                settings.ItemComplexFilter = ItemComplexFilter.Simple;
                settings.ItemDataTypeFilter = ItemDataTypeFilter.Integer;
                settings.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.Input |
                                                    ItemDefinitionTypeFilter.Output |
                                                    ItemDefinitionTypeFilter.Internal |
                                                    ItemDefinitionTypeFilter.EventMessageCompound;
                // The cast assumes the edit control holds a string value.
                settings.Item = (String)txt.Value;
                ItemSelectionDialogSettings selectedItem = CommonDialogs.SelectItem(_config.Project.Communicator, settings);
                if (selectedItem != null) { txt.Value = selectedItem.Item; }
            }
        }

        /// <summary>
        /// Passes the current text, its parameter names and the control's font to the
        /// localized-text dialog. On a non-null result both text and parameter names are replaced,
        /// which raises ValueChanged and ParamNamesChanged in turn.
        /// </summary>
        private void SelectText(Object sender, EventArgs e) {
            Button btnSelect = (Button)sender;
            if (btnSelect != null && btnSelect.Tag != null) {
                MelveLor.Development.EditControl.EditControl txt = (MelveLor.Development.EditControl.EditControl)btnSelect.Tag;
                MelveLor.Development.Selection.Dialogs.CommonDialogs.LocalizedTextInfo info = CommonDialogs.SelectLocalizedText(_config.Project.Communicator, new MelveLor.Development.Selection.Dialogs.CommonDialogs.LocalizedTextInfo(txt.Value as string, txt.ParamNames), txt.Font);
                if (info != null) {
                    txt.Value = info.Text;
                    txt.ParamNames = info.Paramnames;
                }
            }
        }

        /// <summary>
        /// Starts the folder dialog at the current path. A null result keeps the old path.
        /// </summary>
        private void SelectPath(Object sender, EventArgs e) {
            Button btnSelect = (Button)sender;
            if (btnSelect != null && btnSelect.Tag != null) {
                MelveLor.Development.EditControl.EditControl txt = (MelveLor.Development.EditControl.EditControl)btnSelect.Tag;
                string selectedPath = CEditDialogs.ShowSelectFolderDialog((String)txt.Value);
                if (selectedPath != null) { txt.Value = selectedPath; }
            }
        }

        /// <summary>
        /// Index -1 is ignored. The selected item's integer value is compared with the Trigger
        /// event, and only Trigger unlocks the trigger variable.
        /// </summary>
        private void cboFileChangeEvent_SelectedIndexChanged(object sender, EventArgs e) {
            if (cboFileChangeEvent.SelectedIndex != -1) {
                ComboBoxItemInt32 selItem = cboFileChangeEvent.Items[cboFileChangeEvent.SelectedIndex] as ComboBoxItemInt32;
                if (selItem != null) {
                    if (selItem.DisplayValue == (int)AlarmFileChangeEvents.Trigger) {
                        EnableTriggerControls(true);
                    } else {
                        EnableTriggerControls(false);
                    }
                }
            }
        }

        /// <summary>
        /// Commits the node's changes every time focus leaves this control, before the base class
        /// handles the event.
        /// </summary>
        protected override void OnLeave(EventArgs e) {
            SaveData();
            base.OnLeave(e);
        }

        #endregion

        #region EventHandling grid refresh

        /// <summary>
        /// Every editable control gets a handler that copies its value into the matching node
        /// property on each change. cboFileChangeEvent ends up with two handlers, this one and the
        /// trigger toggle from CreateEvents.
        /// </summary>
        private void CreateGridRefreshEvents() {
            this.txtFileName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtFileName.ParamNamesChanged += new EventHandler(ParamNamesChanged);
            this.txtFilePath.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtTriggerVar.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaxFilesCount.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaxFilesSize.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numFlushMaxAlarms.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numFlushTime.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numBufferSize.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.chkHistoricalIn.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkHistoricalInAck.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkHistoricalOut.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkHistoricalOutAck.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.cboFileChangeEvent.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            this.cboFileFormat.SelectedIndexChanged += ComboBoxChanged;
            this.cboArchiveMode.SelectedIndexChanged += ComboBoxChanged;
        }

        /// <summary>
        /// Mirrors CreateGridRefreshEvents exactly. It can run before any attach because removing a
        /// handler that is not attached has no effect.
        /// </summary>
        private void DeleteGridRefreshEvents() {
            this.txtFileName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtFileName.ParamNamesChanged -= new EventHandler(ParamNamesChanged);
            this.txtFilePath.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtTriggerVar.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaxFilesCount.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaxFilesSize.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numFlushMaxAlarms.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numFlushTime.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numBufferSize.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.chkHistoricalIn.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkHistoricalInAck.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkHistoricalOut.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkHistoricalOutAck.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.cboFileChangeEvent.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            this.cboFileFormat.SelectedIndexChanged -= ComboBoxChanged;
            this.cboArchiveMode.SelectedIndexChanged -= ComboBoxChanged;
        }

        /// <summary>
        /// Finds the changed control by reference and writes its value into the corresponding node
        /// property. Numeric fields go through CGlobal.GetNumericValue with a default of 0.
        /// FlushMaxAlarms and FlushTime are cast to int, and BufferSize passes the unsigned default
        /// 0u.
        /// </summary>
        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e) {
            MelveLor.Development.EditControl.EditControl txtBox = sender as MelveLor.Development.EditControl.EditControl;
            if (txtBox != null) {
                if (txtBox == txtFileName) {
                    _config.FileName = (string)txtBox.Value;
                } else if (txtBox == txtFilePath) {
                    _config.FilePath = (string)txtBox.Value;
                } else if (txtBox == txtTriggerVar) {
                    _config.TriggerVariable = (string)txtBox.Value;
                } else if (txtBox == numMaxFilesSize) {
                    _config.MaxFilesSize = CGlobal.GetNumericValue(txtBox.Value, 0);
                } else if (txtBox == numMaxFilesCount) {
                    _config.MaxFilesCount = CGlobal.GetNumericValue(txtBox.Value, 0);
                } else if (txtBox == numFlushMaxAlarms) {
                    _config.FlushMaxAlarms = (int)CGlobal.GetNumericValue(txtBox.Value, 0);
                } else if (txtBox == numFlushTime) {
                    _config.FlushTime = (int)CGlobal.GetNumericValue(txtBox.Value, 0);
                } else if (txtBox == numBufferSize) {
                    _config.BufferSize = CGlobal.GetNumericValue(txtBox.Value, 0u);
                }
            }
        }

        private void ParamNamesChanged(object sender, EventArgs e) {
            MelveLor.Development.EditControl.EditControl txtBox = sender as MelveLor.Development.EditControl.EditControl;
            // Only the file name carries parameter names, so any other sender is ignored.
            if (txtBox != null && txtBox == txtFileName) {
                _config.FileNameParameters = txtBox.ParamNames;
            }
        }

        /// <summary>
        /// Each of the four checkboxes maps to one node flag: active, active acknowledged, inactive
        /// and inactive acknowledged.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e) {
            CheckBox chkBox = sender as CheckBox;
            if (chkBox != null) {
                if (chkBox == chkHistoricalIn) {
                    _config.SaveAlarmStateActive = chkBox.Checked;
                } else if (chkBox == chkHistoricalInAck) {
                    _config.SaveAlarmStateActiveAcknowledged = chkBox.Checked;
                } else if (chkBox == chkHistoricalOut) {
                    _config.SaveAlarmStateInactive = chkBox.Checked;
                } else if (chkBox == chkHistoricalOutAck) {
                    _config.SaveAlarmStateInactiveAcknowledged = chkBox.Checked;
                }
            }
        }

        private void ComboBoxChanged(object sender, EventArgs e) {
            ComboBox cboBox = sender as ComboBox;
            if (cboBox != null) {
                if (cboBox == cboFileChangeEvent) {
                    // GetComboBoxValue returns the integer value of the selected item, which is
                    // then cast to the node's enum.
                    _config.FileChangeEvent = (AlarmFileChangeEvents)ComboBoxItemInt32.GetComboBoxValue(cboBox);
                } else if (cboBox == cboFileFormat) {
                    _config.FileFormat = (FileFormat)ComboBoxItemInt32.GetComboBoxValue(cboBox);
                } else if (cboBox == cboArchiveMode) {
                    _config.ArchiveMode = (ArchiveMode)ComboBoxItemInt32.GetComboBoxValue(cboBox);
                }
                // Runs after any of the three combo boxes changes, not just the archive mode, and
                // always uses the node's current ArchiveMode. Example: choosing CircularBuffer
                // stores it in the node, then this call forces the automatic file name and the CSV
                // format.
                ArchveModeHasChanged(_config.ArchiveMode);
            }
        }

        /// <summary>
        /// InLogBook turns off the whole file panel and the format choice. Any other mode enables
        /// them, and ReportFile and CircularBuffer then adjust single controls. The final
        /// RestrictionSetParameter call only narrows these states, so the branches may enable
        /// controls freely.
        /// </summary>
        private void ArchveModeHasChanged(ArchiveMode archiveMode) {
            if(archiveMode==ArchiveMode.InLogBook) {
                panel1.Enabled = false;
                cboFileFormat.Enabled = false;

            } else {

                // Without a restriction helper the format choice is simply enabled. With one, the
                // "FileFormat" group parameter decides.
                RestrictionHelper restriction = RestrictionHelper.GetRestrictionHelper(_config.Project.Communicator);
                if(restriction!=null) {
                    cboFileFormat.Enabled = restriction.IsGroupParamterEnabled(SystemTypes.Alarm, NodeTypes.HistoricalAlarms, "FileFormat");
                } else {
                    cboFileFormat.Enabled = true;
                }
                panel1.Enabled = true;
                // numMaxFilesSize and numBufferSize share the same position, as do their labels
                // and unit labels. Each mode makes exactly one of the two sets visible.
                if(archiveMode==ArchiveMode.ReportFile) {
                    numMaxFilesSize.Visible = true;
                    lblMaxFilesSize.Visible = true;
                    lblMaxFilesSizeUnit.Visible = true;
                    numBufferSize.Visible = false;
                    lblBufferSize.Visible=false;
                    lblBufferSizeUnit.Visible = false;                    
                    numFlushMaxAlarms.Enabled = true;
                    this.lblFlushMaxAlarms.Enabled = true;
                    this.lblFlushMaxAlarmsUnit.Enabled = true;
                    numFlushTime.Enabled = true;
                    this.lblFlushTime.Enabled = true;
                    this.lblFlushTimeUnit.Enabled = true;
                    numMaxFilesCount.Enabled = true;
                    lblMaxFilesCount.Enabled = true;
                    numMaxFilesSize.Enabled = true;
                    lblMaxFilesSize.Enabled = true;
                    lblMaxFilesSizeUnit.Enabled = true;
                    cboFileChangeEvent.Enabled = true;
                    lblFileChangeEvent.Enabled = true;
                    lblTriggerVar.Enabled = true;
                    // The trigger variable is unlocked only for the Trigger event. Otherwise its
                    // current state is left as it is.
                    if(_config.FileChangeEvent==AlarmFileChangeEvents.Trigger) {
                        txtTriggerVar.Enabled = true;
                    }
                    cboFileFormat.Enabled = true;
                    cboFileName.Enabled = true;
                } else if(archiveMode==ArchiveMode.CircularBuffer) {
                    numMaxFilesSize.Visible = false;
                    lblMaxFilesSize.Visible = false;
                    lblMaxFilesSizeUnit.Visible = false;
                    numBufferSize.Visible = true;
                    lblBufferSize.Visible = true;
                    lblBufferSizeUnit.Visible = true;
                    lblBufferSize.Enabled = true;
                    lblBufferSizeUnit.Enabled = true;
                    numFlushMaxAlarms.Enabled=true;
                    this.lblFlushMaxAlarms.Enabled = true;
                    this.lblFlushMaxAlarmsUnit.Enabled = true;
                    numFlushTime.Enabled = true;
                    this.lblFlushTime.Enabled = true;
                    this.lblFlushTimeUnit.Enabled = true;                    
                    numMaxFilesCount.Enabled = false;
                    lblMaxFilesCount.Enabled = true;
                    numMaxFilesSize.Enabled = false;
                    lblMaxFilesSize.Enabled = true;
                    lblMaxFilesSizeUnit.Enabled = true;
                    cboFileChangeEvent.Enabled = false;
                    lblFileChangeEvent.Enabled = true;
                    txtTriggerVar.Enabled = false;
                    lblTriggerVar.Enabled = true;
                    // Forces the automatic file name and the CSV format and locks both choices.
                    ControlRingBufferAllocations();
                }
            }
            // Runs for every mode, including InLogBook, so restrictions always get the final say.
            RestrictionSetParameter();
        }

        private void ControlRingBufferAllocations() {
            if(cboFileName.SelectedItem!=null) {
                // Compares texts case-insensitively. The loop below then makes sure the index-0
                // text is still present in the list before selecting it.
                if(cboFileName.SelectedItem.ToString().ToLower()!=GetText("cboFileName.Enum.0").ToLower()) {
                    foreach(var item in cboFileName.Items) {
                        if(item.ToString().ToLower()==GetText("cboFileName.Enum.0").ToLower()) {
                            // Changing the selection raises cboFileName_SelectedIndexChanged,
                            // which clears the file name. If the grid-refresh handlers are
                            // attached, this also clears the node's FileName.
                            cboFileName.SelectedItem = GetText("cboFileName.Enum.0");
                            break;
                        }
                    }
                }
                // The combo is locked only when it has a selection. With no selection it is left
                // untouched.
                cboFileName.Enabled = false;
            }

            if(cboFileFormat.SelectedItem!=null) {
                // CSV is selected only if it is still among the items, since restrictions may have
                // removed it.
                if(ComboBoxItemInt32.GetComboBoxValue(cboFileFormat)!=(int)FileFormat.CSV) {
                    foreach(ComboBoxItemInt32 item in cboFileFormat.Items) {
                        if(item.DisplayValue==(int)FileFormat.CSV) {
                            // When the grid-refresh handlers are attached, this raises
                            // ComboBoxChanged. That writes CSV into the node and re-enters
                            // ArchveModeHasChanged, and the re-entry stops because the second pass
                            // finds CSV already selected.
                            cboFileFormat.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboFileFormat, (int)FileFormat.CSV);
                            break;
                        }
                    }
                }
                cboFileFormat.Enabled = false;
            }
        }

        /// <summary>
        /// Applies the group parameters for historical alarms. Each enabled state is checked before
        /// it is changed, so a restriction can only disable a control, never re-enable one the mode
        /// logic turned off. Without a helper nothing changes.
        /// </summary>
        private void RestrictionSetParameter() {
            RestrictionHelper restriction = RestrictionHelper.GetRestrictionHelper(_config.Project.Communicator);
            if(restriction!=null) {
                if(txtFilePath.Enabled) {
                    txtFilePath.Enabled = restriction.IsGroupParamterEnabled(SystemTypes.Alarm, NodeTypes.HistoricalAlarms, "FilePath");
                }                
                if(cboFileName.Enabled) {
                    // The combo, the text field and the button for the file name all follow the
                    // same "FileName" parameter.
                    cboFileName.Enabled = restriction.IsGroupParamterEnabled(SystemTypes.Alarm, NodeTypes.HistoricalAlarms, "FileName");
                }
                if(txtFileName.Enabled) {
                    txtFileName.Enabled = restriction.IsGroupParamterEnabled(SystemTypes.Alarm, NodeTypes.HistoricalAlarms, "FileName");
                }
                if(btnFileName.Enabled) {
                    btnFileName.Enabled = restriction.IsGroupParamterEnabled(SystemTypes.Alarm, NodeTypes.HistoricalAlarms, "FileName");
                }
                

                Restriction.Parameter parameter = restriction.GetGroupParameter(SystemTypes.Alarm, NodeTypes.HistoricalAlarms, "CircularBufferSize");
                if(parameter!=null) {
                    if(numBufferSize.Enabled) {
                        numBufferSize.Enabled = parameter.Enabled;
                    }
                    if(parameter.MaxValue.HasValue) {
                        // Example: a MaxValue of 10000 becomes LimitMax 10000.0 after the integer
                        // cast, replacing the designer maximum of 2147483647.
                        numBufferSize.LimitMax = (double)(int)parameter.MaxValue.Value;
                    }
                    if(parameter.MinValue.HasValue) {
                        numBufferSize.LimitMin = (double)(int)parameter.MinValue.Value;
                    }
                }

                Restriction.Parameter archiveParameter = restriction.GetGroupParameter(SystemTypes.Alarm, NodeTypes.HistoricalAlarms, "ArchivMode");
                if(archiveParameter!=null) {
                    // Archive mode and file format use the same combo-box restriction logic, which
                    // can fix the node's value and remove hidden entries.
                    RestrictionComboBoxValues(archiveParameter, cboArchiveMode );
                }

                Restriction.Parameter fileFormatParameter = restriction.GetGroupParameter(SystemTypes.Alarm, NodeTypes.HistoricalAlarms, "FileFormat");
                if(fileFormatParameter!=null) {
                    RestrictionComboBoxValues(fileFormatParameter, cboFileFormat );
                }
            }
        }

        /// <summary>
        /// Applies one restriction parameter to a combo box. If the parameter is disabled and has a
        /// fixed value, the item whose display text equals that value is written into the matching
        /// node property; the combo's selection itself is not changed. Entries the parameter marks
        /// as hidden are then removed, and the combo's enabled state is narrowed.
        /// </summary>
        private void RestrictionComboBoxValues(Restriction.Parameter parameter, ComboBox comboBox) {
            if(parameter!=null) {
                if(!parameter.Enabled && parameter.FixedValue!=null) {
                    foreach(var item in comboBox.Items) {
                        if(item is ComboBoxItemInt32 comboBoxEntryInt32) {
                            if(comboBoxEntryInt32.DisplayText==parameter.FixedValue) {
                                if(comboBox==cboArchiveMode) {
                                    _config.ArchiveMode=(ArchiveMode)comboBoxEntryInt32.DisplayValue;
                                } else if(comboBox==cboFileFormat) {
                                    _config.FileFormat=(FileFormat)comboBoxEntryInt32.DisplayValue;
                                } else if(comboBox==cboFileChangeEvent) {
                                    _config.FileChangeEvent=(AlarmFileChangeEvents)comboBoxEntryInt32.DisplayValue;
                                }
                                break;
                            }
                        }
                    }
                }

                // Hidden items are collected first and removed in a second loop, so the Items
                // collection is not changed while it is being enumerated.
                List<ComboBoxItemInt32> itemsToRemove = new List<ComboBoxItemInt32>();

                foreach(var item in comboBox.Items) {
                    if(item is ComboBoxItemInt32 comboBoxEntryInt32) {
                        if(parameter.IsHiddenEnumerationValue(comboBoxEntryInt32.DisplayText)) {
                            itemsToRemove.Add(comboBoxEntryInt32);
                        }
                    }
                }

                foreach(var itemToRemove in itemsToRemove) {
                    comboBox.Items.Remove(itemToRemove);
                }
                // As in RestrictionSetParameter, a combo box that is already disabled stays
                // disabled whatever the parameter says.
                if(comboBox.Enabled) {
                    comboBox.Enabled = parameter.Enabled;
                }
            }
        }

        #endregion
    }
}
