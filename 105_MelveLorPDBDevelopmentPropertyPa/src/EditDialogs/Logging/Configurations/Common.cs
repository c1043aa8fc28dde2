/*
 * Edits the common settings of one logging system configuration node: file path, file name, file
 * change event, trigger variable, file limits and flush settings. Assigning DataSource first
 * detaches the write-back handlers, then loads every control from the node, then reattaches them.
 * Loading therefore never writes into the node, while later user edits are copied into it one at a
 * time by TextBoxChanged, ParamNamesChanged and ComboBoxChanged. The browse buttons open selection
 * dialogs for the edit control held in their Tag and put the result back into that control.
 * SaveData, which also runs when the page loses focus, commits the node through ApplyChanges.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.Development.EditControl;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging.Configurations
{
	/// <summary>
	/// Allgemeine Konfigurationseinstellungen für ein Dialog Logging-System.
	/// </summary>
    public class Common : PropertyDialogBase, IPropertyDialog
	{
        /// <summary>
        /// The node being edited. It is null until DataSource receives a
        /// LoggingSystemConfigurationNode, and every handler that writes to it or reads its Project
        /// needs it set.
        /// </summary>
        private LoggingSystemConfigurationNode _config;

        #region Controls
        private System.ComponentModel.IContainer components = null;
        private Label lblFlushMaxEntriesUnit;
        private Label lblFlushTimeUnit;
        private EditControl numFlushTime;
        private EditControl numFlushMaxEntries;
        private Label lblFlushMaxEntries;
        private Label lblFlushTime;
        private EditControl numMaxFilesSize;
        private EditControl numMaxFilesCount;
        private Label lblMaxFilesSizeUnit;
        private Label lblFileChangeEvent;
        private Label lblMaxFilesCount;
        private Label lblMaxFilesSize;
        private Label lblFilePath;
        private Label lblFileName;
        private Label lblTriggerVar;
        private EditControl txtTriggerVar;
        private Button btnFilePath;
        private Button btnTriggerVar;
        private Button btnFileName;
        private ComboBox cboFileChangeEvent;
        private EditControl txtFileName;
        private EditControl txtFilePath;
        private ComboBox cboFileName;
        private EditControl numMaxFileEntries;
        private Label lblMaxFileEntries;
        #endregion

        #region Constructors

        /// <summary>
        /// Order matters here: the controls must exist before CreateEvents and InitTagProperties
        /// touch them. FillFileNameTypes then swaps the two file name items for localized texts in
        /// the same order.
        /// </summary>
        public Common()
		{
			InitializeComponent();
            CreateEvents();
            InitTagProperties();
            FillFileNameTypes();
		}

        #endregion

        #region Initialization
        /// <summary>
        /// When disposing is true, this unhooks all event handlers and drops the node reference;
        /// with false it does nothing.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();

                if (_config != null)
                {
                    _config = null;
                }
             }
        }

        private void CreateEvents()
        {
            this.btnFilePath.Click += new System.EventHandler(this.SelectPath);
            this.btnFileName.Click += new EventHandler(SelectText);
            this.btnTriggerVar.Click += new EventHandler(SelectIntegerItem);
            this.cboFileChangeEvent.SelectedIndexChanged += new System.EventHandler(this.cboFileChangeEvent_SelectedIndexChanged);
            this.cboFileName.SelectedIndexChanged += new EventHandler(cboFileName_SelectedIndexChanged);
        }

        private void DeleteEvents()
        {
            this.btnFilePath.Click -= new System.EventHandler(this.SelectPath);
            this.btnFileName.Click -= new EventHandler(SelectText);
            this.btnTriggerVar.Click -= new EventHandler(SelectIntegerItem);
            this.cboFileChangeEvent.SelectedIndexChanged -= new System.EventHandler(this.cboFileChangeEvent_SelectedIndexChanged);
            this.cboFileName.SelectedIndexChanged -= new EventHandler(cboFileName_SelectedIndexChanged);

            // Removing a handler that was never added does nothing in C#, so this call also works
            // when no node was ever loaded.
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Hides the edit control for each recognized key and ignores any other key. The matching
        /// label and button stay visible: {"FilePath"} hides only txtFilePath, while lblFilePath
        /// and btnFilePath remain.
        /// </summary>
        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (string e in disableControls)
            {
                switch (e)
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
        /// Takes the same keys as SetControlsInvisible but clears Enabled instead. ControlFileName
        /// and EnableTriggerControls set Enabled on txtFileName and txtTriggerVar again, so a later
        /// DataSource assignment or selection can re-enable those two.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string e in disableControls)
            {
                switch (e)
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

        #endregion

        #region Properties

        /// <summary>
        /// Caption property.
        /// </summary>
        public string Caption
        {
            // The caption comes from the base class text lookup under the key grpHistoricalGlobal.
            get { return GetMyText("grpHistoricalGlobal"); }
        }

        /// <summary>
		/// Property - sets the data object to be managed by this dialog.
		/// </summary>
		public object DataSource
		{
			set
            {
                // Any object that is not a LoggingSystemConfigurationNode yields null. The
                // controls then keep their contents and the write-back handlers stay detached.
                _config = value as LoggingSystemConfigurationNode;
                // Detaching here has two purposes. The assignments below must not write back into
                // the node, and reattaching at the end must not subscribe the handlers twice when
                // DataSource is set again.
                DeleteGridRefreshEvents();

				if (_config != null)
				{
                    // This must run before SelectedIndex is set below, because it fills the change
                    // event list on the first load.
                    InitMe();

                    
                    // The folder browse button is shown for Windows projects and hidden for WinCE
                    // ones. For any other framework type it keeps its current visibility, which
                    // starts out hidden.
                    if (_config.Project.ProjectInfo.FrameworkType == FrameworkTypes.Windows)
                    {
                        if (btnFilePath.Visible == false)
                            btnFilePath.Visible = true;
                    }
                    else if (_config.Project.ProjectInfo.FrameworkType == FrameworkTypes.WinCE)
                    {
                        if (btnFilePath.Visible == true)
                            btnFilePath.Visible = false;
                    }         
         
                    txtFileName.Value = CGlobal.GetStringValue(_config.FileName);
                    txtFileName.ParamNames = CGlobal.GetStringValue(_config.FileNameParameters);

                    txtFilePath.Value = CGlobal.GetStringValue(_config.FilePath);
					
                    // Maps the stored enum value to the index of the matching list item. Setting
                    // SelectedIndex also raises cboFileChangeEvent_SelectedIndexChanged, but the
                    // next statement sets the trigger controls from the enum anyway.
                    cboFileChangeEvent.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboFileChangeEvent, (int)_config.FileChangeEvent);

                    if (_config.FileChangeEvent == LoggingFileChangeEvents.Trigger)
                        EnableTriggerControls(true);
                    else
                        EnableTriggerControls(false);

                    txtTriggerVar.Value = CGlobal.GetStringValue(_config.TriggerVariable);
					
                    numMaxFilesCount.Value =  _config.MaxFilesCount;
                    numMaxFilesSize.Value = _config.MaxFilesSize;
                    numMaxFileEntries.Value = _config.MaxFileEntries;
                    numFlushTime.Value = _config.FlushTime;
                    numFlushMaxEntries.Value = _config.FlushMaxEntries;

                    // Chooses the file name mode from whether the stored name is empty. In the
                    // empty case ControlFileName clears and locks the name box while the
                    // write-back handlers are still detached.
                    SetControlFileName(_config.FileName);

                    // From here on, each edit through the handled events is copied into the node
                    // immediately.
                    CreateGridRefreshEvents();
                }
            }
        }

        #endregion

        #region Interface methods

        /// <summary>
        /// Edits already sit in the node through the change handlers, and ApplyChanges commits
        /// them. Without a loaded node this does nothing.
        /// </summary>
        public void SaveData()
        {
            if (_config != null)
            {
                _config.ApplyChanges();
            }
        }

        #endregion

        #region Local methods

        /// <summary>
        /// Each browse button carries its target edit control in Tag. This lets SelectPath,
        /// SelectText and SelectIntegerItem work on whichever control their button points to.
        /// </summary>
        private void InitTagProperties()
        {
            btnFilePath.Tag = this.txtFilePath;
            btnTriggerVar.Tag = this.txtTriggerVar;
            btnFileName.Tag = this.txtFileName;
        }

        private void InitMe() 
        {
            FillFileChangeEvents();
        }

        /// <summary>
        /// The two items must stay in this order. SetControlFileName picks index 0 for an empty
        /// stored name, and ControlFileName treats 0 as the mode without a name.
        /// </summary>
        private void FillFileNameTypes()
        {
            cboFileName.Items.Clear();
            cboFileName.Items.Add(base.GetText("cboFileName.Enum.0"));
            cboFileName.Items.Add(base.GetText("cboFileName.Enum.1"));
        }

        private void ControlFileName()
        {
            // Index 0 empties both the text and its parameter names and locks the box and its
            // button. Any other index, including -1 with no selection, unlocks them without
            // restoring a value.
            if (cboFileName.SelectedIndex == 0)
            {
                txtFileName.Value = "";
                txtFileName.ParamNames = "";
                txtFileName.Enabled = false;
                btnFileName.Enabled = false;
            }
            else
            {
                txtFileName.Enabled = true;
                btnFileName.Enabled = true;
            }
        }

        private void SetControlFileName(string archiveFileName)
        {
            // For example, null or "" selects index 0 and "log" selects index 1. ControlFileName
            // then applies the matching lock state.
            if (archiveFileName == null || archiveFileName.Length == 0)
            {
                cboFileName.SelectedIndex = 0;
            }
            else
            {
                cboFileName.SelectedIndex = 1;
            }
            ControlFileName();
        }

        private string GetMyText (string name)
        {
            return base.GetText(name);
        }
		
        /// <summary>
        /// Fills the file change events combobox
        /// </summary>
        private void FillFileChangeEvents()
        {
            // The list is filled only while it is empty, so repeated DataSource assignments do not
            // duplicate items. The options come from the PageEvent entry in the Configuration of
            // the first node loaded.
            if (cboFileChangeEvent.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(cboFileChangeEvent, _config.Configuration["PageEvent"].EnumerationValues.ToArray());
            }
        }

        /// <summary>
        /// Switches the trigger variable box and its browse button together.
        /// </summary>
        private void EnableTriggerControls(bool enabled)
        {
            txtTriggerVar.Enabled = enabled;
            btnTriggerVar.Enabled = enabled;
        }
        #endregion

        #region Event handling

        private void cboFileName_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlFileName();
        }

        /// <summary>
        /// Opens the item selection dialog limited to integer variables, with the current text
        /// preselected. When the dialog returns settings, the chosen item is copied into the
        /// button's edit control. It reads _config.Project, so a node must be loaded first.
        /// </summary>
        private void SelectIntegerItem(object sender, System.EventArgs e)
        {
            Button b = sender as Button;
            if (b != null && b.Tag != null)
            {
                EditControl edit = b.Tag as EditControl;
                ItemSelectionDialogSettings settings = new ItemSelectionDialogSettings();
                settings.ItemComplexFilter = ItemComplexFilter.Items;
                settings.ItemDataTypeFilter = ItemDataTypeFilter.Integer;
                settings.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.Variables;

                settings.Item = (string) edit.Value;

                ItemSelectionDialogSettings ret = CommonDialogs.SelectItem(this._config.Project.Communicator,
                    settings);

                if (ret != null)
                {
                    edit.Value = ret.Item;
                }
            }
        }

        /// <summary>
        /// Offers a localized text choice seeded with the current text, its parameter names and the
        /// box's font. A non-null result replaces both the text and the parameter names, which
        /// match the node's FileName and FileNameParameters pair.
        /// </summary>
        private void SelectText(object sender, System.EventArgs e)
        {
            Button b = sender as Button;
            if (b != null && b.Tag != null)
            {
                EditControl edit = (EditControl)b.Tag;

                CommonDialogs.LocalizedTextInfo ret = CommonDialogs.SelectLocalizedText(this._config.Project.Communicator,
                    new CommonDialogs.LocalizedTextInfo((string)edit.Value, edit.ParamNames), edit.Font);

                if (ret != null)
                {
                    edit.Value = ret.Text;
                    edit.ParamNames = ret.Paramnames;
                }
            }
        }

        /// <summary>
        /// Starts the folder dialog at the current path; a null result leaves the path unchanged.
        /// </summary>
        private void SelectPath(object sender, System.EventArgs e)
        {
            Button b = sender as Button;
            if (b != null && b.Tag != null)
            {
                EditControl edit = b.Tag as EditControl;

                string ret = CEditDialogs.ShowSelectFolderDialog((string) edit.Value);
                if (ret != null)
                {
                    edit.Value = ret;
                }
            }
        }
        private void cboFileChangeEvent_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // -1 means no item is selected, which leaves the trigger controls as they are. Only an
            // item whose DisplayValue is 4 enables them; any other item disables them.
            if (cboFileChangeEvent.SelectedIndex != -1)
            {
                ComboBoxItemInt32 item = cboFileChangeEvent.Items[cboFileChangeEvent.SelectedIndex] as ComboBoxItemInt32;
                if (item != null)
                {
                    if (item.DisplayValue == 4)
                        EnableTriggerControls(true);
                    else
                        EnableTriggerControls(false);
                }

            }
        }
        /// <summary>
        /// Saving before base.OnLeave commits the edits each time focus leaves the page.
        /// </summary>
        protected override void OnLeave(System.EventArgs e)
        {
            SaveData();
            base.OnLeave (e);
        }
        #endregion

        /// <summary>
        /// Ereignisse, durch die die Konfiguration aktuell gehalten wird.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            // txtFileName needs a second subscription because its parameter names change apart
            // from its value, for example through SelectText.
            this.txtFileName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtFileName.ParamNamesChanged += new EventHandler(ParamNamesChanged);
            this.txtFilePath.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtTriggerVar.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.numMaxFilesCount.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.numMaxFilesSize.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.numFlushMaxEntries.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.numFlushTime.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.numMaxFileEntries.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            // This is a second SelectedIndexChanged handler on the same combo box, next to the one
            // from CreateEvents. This one stores the value in the node, while the other only
            // toggles the trigger controls.
            this.cboFileChangeEvent.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
        }

        /// <summary>
        /// This must mirror CreateGridRefreshEvents handler for handler. A subscription missing
        /// here would be attached once more on each DataSource assignment.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.txtFileName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtFileName.ParamNamesChanged -= new EventHandler(ParamNamesChanged);
            this.txtFilePath.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtTriggerVar.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.numMaxFilesCount.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.numMaxFilesSize.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.numFlushMaxEntries.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.numFlushTime.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.numMaxFileEntries.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.cboFileChangeEvent.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
        }

        /// <summary>
        /// One handler serves all the edit controls by comparing the sender with each field. Text
        /// boxes store their value cast to string, numeric boxes go through
        /// CGlobal.GetNumericValue, and a sender matching none of them is ignored.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl edit = sender as EditControl;
            if (edit != null)
            {
                if (edit == txtFileName)
                {
                    this._config.FileName = (string)edit.Value;
                }
                else if (edit == txtFilePath)
                {
                    this._config.FilePath = (string)edit.Value;
                }
                else if (edit == txtTriggerVar)
                {
                    this._config.TriggerVariable = (string)edit.Value;
                }
                else if (edit == numMaxFilesSize)
                {
                    this._config.MaxFilesSize = CGlobal.GetNumericValue(edit.Value, 0);
                }
                else if (edit == numMaxFilesCount)
                {
                    this._config.MaxFilesCount = CGlobal.GetNumericValue(edit.Value, 0);
                }
                else if (edit == numFlushMaxEntries)
                {
                    this._config.FlushMaxEntries = CGlobal.GetNumericValue(edit.Value, 0);
                }
                else if (edit == numFlushTime)
                {
                    this._config.FlushTime = CGlobal.GetNumericValue(edit.Value, 0);
                }
                else if (edit == numMaxFileEntries)
                {
                    this._config.MaxFileEntries = CGlobal.GetNumericValue(edit.Value, 0);
                }
            }
        }

        /// <summary>
        /// Only txtFileName is subscribed, so its parameter names are the only ones stored, as
        /// FileNameParameters.
        /// </summary>
        private void ParamNamesChanged(object sender, System.EventArgs e)
        {
            EditControl edit = sender as EditControl;
            if (edit != null)
            {
                if (edit == txtFileName)
                {
                    this._config.FileNameParameters = edit.ParamNames;
                }
            }

        }
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo != null)
            {
                if (combo == cboFileChangeEvent)
                {
                    // GetComboBoxValue reads the selected item's integer value, which is cast back
                    // to the enum that the DataSource setter turned into an index.
                    this._config.FileChangeEvent = (LoggingFileChangeEvents)ComboBoxItemInt32.GetComboBoxValue(combo);
                }
            }
        }

        #region Component Designer generated code

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the components container is disposed here; the node reference and event
			// handlers are left to DisposeObjects.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Builds the layout. The numeric boxes accept integers with a MinMax limit check, a
        /// LimitMax equal to int.MaxValue and at most 9 characters. btnFilePath starts hidden until
        /// DataSource shows it, and FillFileNameTypes replaces the two cboFileName items at
        /// runtime.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFlushMaxEntriesUnit = new System.Windows.Forms.Label();
            this.lblFlushTimeUnit = new System.Windows.Forms.Label();
            this.numFlushTime = new MelveLor.Development.EditControl.EditControl();
            this.numFlushMaxEntries = new MelveLor.Development.EditControl.EditControl();
            this.lblFlushMaxEntries = new System.Windows.Forms.Label();
            this.lblFlushTime = new System.Windows.Forms.Label();
            this.numMaxFilesSize = new MelveLor.Development.EditControl.EditControl();
            this.numMaxFilesCount = new MelveLor.Development.EditControl.EditControl();
            this.lblMaxFilesSizeUnit = new System.Windows.Forms.Label();
            this.lblFileChangeEvent = new System.Windows.Forms.Label();
            this.lblMaxFilesCount = new System.Windows.Forms.Label();
            this.lblMaxFilesSize = new System.Windows.Forms.Label();
            this.lblFilePath = new System.Windows.Forms.Label();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lblTriggerVar = new System.Windows.Forms.Label();
            this.txtTriggerVar = new MelveLor.Development.EditControl.EditControl();
            this.btnFilePath = new System.Windows.Forms.Button();
            this.btnTriggerVar = new System.Windows.Forms.Button();
            this.btnFileName = new System.Windows.Forms.Button();
            this.cboFileChangeEvent = new System.Windows.Forms.ComboBox();
            this.txtFileName = new MelveLor.Development.EditControl.EditControl();
            this.txtFilePath = new MelveLor.Development.EditControl.EditControl();
            this.cboFileName = new System.Windows.Forms.ComboBox();
            this.numMaxFileEntries = new MelveLor.Development.EditControl.EditControl();
            this.lblMaxFileEntries = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numFlushTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFlushMaxEntries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTriggerVar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFileEntries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFlushMaxEntriesUnit
            // 
            this.lblFlushMaxEntriesUnit.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFlushMaxEntriesUnit.Location = new System.Drawing.Point(242, 128);
            this.lblFlushMaxEntriesUnit.Name = "lblFlushMaxEntriesUnit";
            this.lblFlushMaxEntriesUnit.Size = new System.Drawing.Size(67, 16);
            this.lblFlushMaxEntriesUnit.TabIndex = 20;
            this.lblFlushMaxEntriesUnit.Text = "_Entries";
            this.lblFlushMaxEntriesUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFlushTimeUnit
            // 
            this.lblFlushTimeUnit.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFlushTimeUnit.Location = new System.Drawing.Point(242, 103);
            this.lblFlushTimeUnit.Name = "lblFlushTimeUnit";
            this.lblFlushTimeUnit.Size = new System.Drawing.Size(67, 16);
            this.lblFlushTimeUnit.TabIndex = 14;
            this.lblFlushTimeUnit.Text = "_Minute(n)";
            this.lblFlushTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numFlushTime
            // 
            this.numFlushTime.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
            this.numFlushTime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
            this.numFlushTime.LimitMax = 2147483647D;
            this.numFlushTime.Location = new System.Drawing.Point(166, 101);
            this.numFlushTime.MaxLength = 9;
            this.numFlushTime.Name = "numFlushTime";
            this.numFlushTime.Size = new System.Drawing.Size(76, 20);
            this.numFlushTime.TabIndex = 13;
            this.numFlushTime.Text = "numFlushTime";
            // 
            // numFlushMaxEntries
            // 
            this.numFlushMaxEntries.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
            this.numFlushMaxEntries.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
            this.numFlushMaxEntries.LimitMax = 2147483647D;
            this.numFlushMaxEntries.Location = new System.Drawing.Point(166, 126);
            this.numFlushMaxEntries.MaxLength = 9;
            this.numFlushMaxEntries.Name = "numFlushMaxEntries";
            this.numFlushMaxEntries.Size = new System.Drawing.Size(76, 20);
            this.numFlushMaxEntries.TabIndex = 19;
            this.numFlushMaxEntries.Text = "numFlushMaxEntries";
            // 
            // lblFlushMaxEntries
            // 
            this.lblFlushMaxEntries.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFlushMaxEntries.Location = new System.Drawing.Point(3, 126);
            this.lblFlushMaxEntries.Name = "lblFlushMaxEntries";
            this.lblFlushMaxEntries.Size = new System.Drawing.Size(162, 16);
            this.lblFlushMaxEntries.TabIndex = 18;
            this.lblFlushMaxEntries.Text = "_FlushMaxEntries";
            this.lblFlushMaxEntries.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFlushTime
            // 
            this.lblFlushTime.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFlushTime.Location = new System.Drawing.Point(3, 103);
            this.lblFlushTime.Name = "lblFlushTime";
            this.lblFlushTime.Size = new System.Drawing.Size(162, 16);
            this.lblFlushTime.TabIndex = 12;
            this.lblFlushTime.Text = "_Flushtime";
            this.lblFlushTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numMaxFilesSize
            // 
            this.numMaxFilesSize.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
            this.numMaxFilesSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
            this.numMaxFilesSize.LimitMax = 2147483647D;
            this.numMaxFilesSize.Location = new System.Drawing.Point(447, 101);
            this.numMaxFilesSize.MaxLength = 9;
            this.numMaxFilesSize.Name = "numMaxFilesSize";
            this.numMaxFilesSize.Size = new System.Drawing.Size(76, 20);
            this.numMaxFilesSize.TabIndex = 16;
            this.numMaxFilesSize.Text = "numMaxFilesSize";
            // 
            // numMaxFilesCount
            // 
            this.numMaxFilesCount.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
            this.numMaxFilesCount.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
            this.numMaxFilesCount.LimitMax = 2147483647D;
            this.numMaxFilesCount.Location = new System.Drawing.Point(447, 126);
            this.numMaxFilesCount.MaxLength = 9;
            this.numMaxFilesCount.Name = "numMaxFilesCount";
            this.numMaxFilesCount.Size = new System.Drawing.Size(76, 20);
            this.numMaxFilesCount.TabIndex = 22;
            this.numMaxFilesCount.Text = "numMaxFilesCount";
            // 
            // lblMaxFilesSizeUnit
            // 
            this.lblMaxFilesSizeUnit.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMaxFilesSizeUnit.Location = new System.Drawing.Point(523, 103);
            this.lblMaxFilesSizeUnit.Name = "lblMaxFilesSizeUnit";
            this.lblMaxFilesSizeUnit.Size = new System.Drawing.Size(28, 16);
            this.lblMaxFilesSizeUnit.TabIndex = 17;
            this.lblMaxFilesSizeUnit.Text = "_k";
            this.lblMaxFilesSizeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFileChangeEvent
            // 
            this.lblFileChangeEvent.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFileChangeEvent.Location = new System.Drawing.Point(3, 52);
            this.lblFileChangeEvent.Name = "lblFileChangeEvent";
            this.lblFileChangeEvent.Size = new System.Drawing.Size(162, 16);
            this.lblFileChangeEvent.TabIndex = 7;
            this.lblFileChangeEvent.Text = "_Dateiwechselereignis";
            this.lblFileChangeEvent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaxFilesCount
            // 
            this.lblMaxFilesCount.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMaxFilesCount.Location = new System.Drawing.Point(308, 127);
            this.lblMaxFilesCount.Name = "lblMaxFilesCount";
            this.lblMaxFilesCount.Size = new System.Drawing.Size(138, 16);
            this.lblMaxFilesCount.TabIndex = 21;
            this.lblMaxFilesCount.Text = "_max. Anzahl Dateien";
            this.lblMaxFilesCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaxFilesSize
            // 
            this.lblMaxFilesSize.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMaxFilesSize.Location = new System.Drawing.Point(308, 103);
            this.lblMaxFilesSize.Name = "lblMaxFilesSize";
            this.lblMaxFilesSize.Size = new System.Drawing.Size(138, 16);
            this.lblMaxFilesSize.TabIndex = 15;
            this.lblMaxFilesSize.Text = "_max Dateigesamtgröße";
            this.lblMaxFilesSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFilePath
            // 
            this.lblFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFilePath.Location = new System.Drawing.Point(3, 2);
            this.lblFilePath.Name = "lblFilePath";
            this.lblFilePath.Size = new System.Drawing.Size(162, 16);
            this.lblFilePath.TabIndex = 0;
            this.lblFilePath.Text = "_Dateipfad";
            this.lblFilePath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFileName
            // 
            this.lblFileName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFileName.Location = new System.Drawing.Point(3, 27);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(162, 16);
            this.lblFileName.TabIndex = 3;
            this.lblFileName.Text = "_Dateiname";
            this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTriggerVar
            // 
            this.lblTriggerVar.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblTriggerVar.Location = new System.Drawing.Point(3, 77);
            this.lblTriggerVar.Name = "lblTriggerVar";
            this.lblTriggerVar.Size = new System.Drawing.Size(162, 16);
            this.lblTriggerVar.TabIndex = 9;
            this.lblTriggerVar.Text = "_Triggervariable";
            this.lblTriggerVar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTriggerVar
            // 
            this.txtTriggerVar.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTriggerVar.LimitMax = 255D;
            this.txtTriggerVar.Location = new System.Drawing.Point(166, 76);
            this.txtTriggerVar.Name = "txtTriggerVar";
            this.txtTriggerVar.Size = new System.Drawing.Size(357, 20);
            this.txtTriggerVar.TabIndex = 10;
            this.txtTriggerVar.Text = "txtTriggerVar";
            // 
            // btnFilePath
            // 
            this.btnFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnFilePath.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnFilePath.Location = new System.Drawing.Point(526, 1);
            this.btnFilePath.Name = "btnFilePath";
            this.btnFilePath.Size = new System.Drawing.Size(22, 21);
            this.btnFilePath.TabIndex = 2;
            this.btnFilePath.UseVisualStyleBackColor = true;
            this.btnFilePath.Visible = false;
            // 
            // btnTriggerVar
            // 
            this.btnTriggerVar.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnTriggerVar.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnTriggerVar.Location = new System.Drawing.Point(526, 76);
            this.btnTriggerVar.Name = "btnTriggerVar";
            this.btnTriggerVar.Size = new System.Drawing.Size(22, 21);
            this.btnTriggerVar.TabIndex = 11;
            this.btnTriggerVar.UseVisualStyleBackColor = true;
            // 
            // btnFileName
            // 
            this.btnFileName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnFileName.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnFileName.Location = new System.Drawing.Point(526, 27);
            this.btnFileName.Name = "btnFileName";
            this.btnFileName.Size = new System.Drawing.Size(22, 21);
            this.btnFileName.TabIndex = 6;
            this.btnFileName.UseVisualStyleBackColor = true;
            // 
            // cboFileChangeEvent
            // 
            this.cboFileChangeEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFileChangeEvent.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboFileChangeEvent.FormattingEnabled = true;
            this.cboFileChangeEvent.Location = new System.Drawing.Point(166, 51);
            this.cboFileChangeEvent.Name = "cboFileChangeEvent";
            this.cboFileChangeEvent.Size = new System.Drawing.Size(357, 21);
            this.cboFileChangeEvent.TabIndex = 8;
            // 
            // txtFileName
            // 
            this.txtFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFileName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtFileName.LimitMax = 255D;
            this.txtFileName.Location = new System.Drawing.Point(280, 26);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(243, 20);
            this.txtFileName.TabIndex = 5;
            this.txtFileName.Text = "txtFileName";
            // 
            // txtFilePath
            // 
            this.txtFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtFilePath.LimitMax = 255D;
            this.txtFilePath.Location = new System.Drawing.Point(166, 1);
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.Size = new System.Drawing.Size(357, 20);
            this.txtFilePath.TabIndex = 1;
            this.txtFilePath.Text = "txtFilePath";
            // 
            // cboFileName
            // 
            this.cboFileName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFileName.FormattingEnabled = true;
            this.cboFileName.Items.AddRange(new object[] {
            "(Automatic)",
            "(Manual)"});
            this.cboFileName.Location = new System.Drawing.Point(166, 26);
            this.cboFileName.Name = "cboFileName";
            this.cboFileName.Size = new System.Drawing.Size(108, 21);
            this.cboFileName.TabIndex = 4;
            // 
            // numMaxFileEntries
            // 
            this.numMaxFileEntries.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
            this.numMaxFileEntries.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
            this.numMaxFileEntries.LimitMax = 2147483647D;
            this.numMaxFileEntries.Location = new System.Drawing.Point(166, 151);
            this.numMaxFileEntries.MaxLength = 9;
            this.numMaxFileEntries.Name = "numMaxFileEntries";
            this.numMaxFileEntries.Size = new System.Drawing.Size(76, 20);
            this.numMaxFileEntries.TabIndex = 26;
            this.numMaxFileEntries.Text = "numMaxFileEntries";
            // 
            // lblMaxFileEntries
            // 
            this.lblMaxFileEntries.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMaxFileEntries.Location = new System.Drawing.Point(27, 152);
            this.lblMaxFileEntries.Name = "lblMaxFileEntries";
            this.lblMaxFileEntries.Size = new System.Drawing.Size(138, 16);
            this.lblMaxFileEntries.TabIndex = 25;
            this.lblMaxFileEntries.Text = "_max. Einträge in Datei";
            this.lblMaxFileEntries.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numMaxFileEntries);
            this.Controls.Add(this.lblMaxFileEntries);
            this.Controls.Add(this.cboFileName);
            this.Controls.Add(this.lblFlushMaxEntriesUnit);
            this.Controls.Add(this.lblFlushTimeUnit);
            this.Controls.Add(this.numFlushTime);
            this.Controls.Add(this.numFlushMaxEntries);
            this.Controls.Add(this.lblFlushMaxEntries);
            this.Controls.Add(this.lblFlushTime);
            this.Controls.Add(this.numMaxFilesSize);
            this.Controls.Add(this.numMaxFilesCount);
            this.Controls.Add(this.lblMaxFilesSizeUnit);
            this.Controls.Add(this.lblFileChangeEvent);
            this.Controls.Add(this.lblMaxFilesCount);
            this.Controls.Add(this.lblMaxFilesSize);
            this.Controls.Add(this.lblFilePath);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.lblTriggerVar);
            this.Controls.Add(this.txtTriggerVar);
            this.Controls.Add(this.btnFilePath);
            this.Controls.Add(this.btnTriggerVar);
            this.Controls.Add(this.btnFileName);
            this.Controls.Add(this.cboFileChangeEvent);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.txtFilePath);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(550, 174);
            ((System.ComponentModel.ISupportInitialize)(this.numFlushTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFlushMaxEntries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTriggerVar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFileEntries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
