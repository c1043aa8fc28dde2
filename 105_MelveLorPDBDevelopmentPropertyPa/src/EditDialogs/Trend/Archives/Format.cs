/*
 * Edits the format settings of one ArchiveNode on a Windows Forms property page: archive type,
 * save mode, file change event, copy path, file name, file trigger and the numeric size fields.
 * Assigning DataSource loads the node into the controls with write-back handlers detached and
 * m_bInitStart set. TryToEnableControls then enables, hides and relabels controls per archive type
 * and file change event, and RestrictionSetParameter narrows them further from the project's
 * restriction settings. After loading, the grid refresh handlers write each edit straight back
 * into the node, and leaving the page calls SaveData, which asks the node to apply its changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Helper;
using MelveLor.Development.Restriction;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Archives
{
    /// <summary>
    /// Formateinstellungen einer Archivierung.
    /// </summary>
    public class Format : PropertyDialogBase, IPropertyDialog
    {
        #region Fields

        /// <summary>
        /// Node being edited; it stays null until DataSource receives an ArchiveNode, and the
        /// write-back handlers that use it are only attached once it is non-null.
        /// </summary>
        private ArchiveNode _archiveNode;
        /// <summary>
        /// True while DataSource loads the node. The archive type, file change event and
        /// add-new-file handlers return early while it is set, so the selections made during
        /// loading do not rerun the enable logic before all values are in place.
        /// </summary>
        private bool m_bInitStart;

        private System.ComponentModel.IContainer components = null;
        private EditControl txtFileName;
        private EditControl txtFileTrigger;
        private EditControl numMaxFilesSize;
        private EditControl numRingBufferSize;
        private EditControl numCacheSize;
        private EditControl numMaxFilesCount;
        private Label lblSaveModus;
        private ComboBox cboSaveModus;
        private Label lblArchiveModes;
        private ComboBox cboArchiveTypes;
        private Label lblCacheSize;
        private Label lblMaxFilesCount;
        private Label lblRingBufferSize;
        private Label lblMaxFilesSizeUnit;
        private ComboBox cboFileChangeEvent;
        private CheckBox chkAddNewfile;
        private Label lblFileChangeEvent;
        private Button btnFileName;
        private Label lblFileName;
        private Button btnFileTrigger;
        private Label lblFileTrigger;
        private Label lblMaxFilesSize;
        private Label lblRingBufferSizeUnit;
        private Button btnCopyPath;
        private EditControl txtCopyPath;
        private Label lblCopyPath;
        private ComboBox cboFileName;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Order matters: the controls must exist before InitTagProperties links each browse button
        /// to its edit control and before CreateEvents subscribes the handlers. FillFileNameTypes
        /// then replaces the designer's two file name entries with localized texts; the combos
        /// filled from the node stay empty until DataSource is set.
        /// </summary>
        public Format()
        {
            this.InitializeComponent();
            this.InitTagProperties();
            this.CreateEvents();
            this.FillFileNameTypes();
        }

        #endregion Constructors

        #region Internals

        /// <summary>
        /// Disables the input controls named in the array; unknown names are ignored, and only the
        /// input control itself changes, not its browse button or label. A later
        /// TryToEnableControls run, as from DataSource or a combo change, sets Enabled back to true
        /// for several of these controls.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string disableControl in disableControls)
            {
                switch (disableControl)
                {
                    case "FileName":
                        this.txtFileName.Enabled = false;
                        break;

                    case "CacheSize":
                        this.numCacheSize.Enabled = false;
                        break;

                    case "MaxFilesCount":
                        this.numMaxFilesCount.Enabled = false;
                        break;

                    case "MaxFilesSize":
                        this.numMaxFilesSize.Enabled = false;
                        break;

                    case "CopyPath":
                        this.txtCopyPath.Enabled = false;
                        break;

                    case "FileChangeEvent":
                        this.cboFileChangeEvent.Enabled = false;
                        break;

                    case "AddNewfile":
                        this.chkAddNewfile.Enabled = false;
                        break;

                    case "FileTrigger":
                        this.txtFileTrigger.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Hides the named input controls, using the same names as SetControlsDisabled; labels and
        /// browse buttons stay visible. In the Cyclic case with a record-style file change event,
        /// TryToEnableControls makes chkAddNewfile visible again.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string invisibleControl in InvisibleControls)
            {
                switch (invisibleControl)
                {
                    case "FileName":
                        this.txtFileName.Visible = false;
                        break;

                    case "CacheSize":
                        this.numCacheSize.Visible = false;
                        break;

                    case "MaxFilesCount":
                        this.numMaxFilesCount.Visible = false;
                        break;

                    case "MaxFilesSize":
                        this.numMaxFilesSize.Visible = false;
                        break;

                    case "CopyPath":
                        this.txtCopyPath.Visible = false;
                        break;

                    case "FileChangeEvent":
                        this.cboFileChangeEvent.Visible = false;
                        break;

                    case "AddNewfile":
                        this.chkAddNewfile.Visible = false;
                        break;

                    case "FileTrigger":
                        this.txtFileTrigger.Visible = false;
                        break;
                }
            }
        }

        #endregion Internals

        #region Init and Dispose

        /// <summary>
        /// Objekte freigeben.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            // Handlers are only removed on an explicit dispose, not on the finalizer path where
            // disposing is false.
            if (disposing == true)
            {
                this.DeleteEvents();
            }
        }

        /// <summary>
        /// Eventhandler erstellen.
        /// </summary>
        private void CreateEvents()
        {
            // Control logic handlers, attached once for the page's lifetime. They are added before
            // CreateGridRefreshEvents adds ComboBoxChanged to the same combos, so multicast order
            // runs TryToEnableControls before the node receives the new archive type or file
            // change event.
            this.cboArchiveTypes.SelectedIndexChanged += new EventHandler(this.cboArchiveTypes_SelectedIndexChanged);
            this.cboFileChangeEvent.SelectedIndexChanged += new EventHandler(this.cboFileChangeEvent_SelectedIndexChanged);
            this.cboFileName.SelectedIndexChanged += new EventHandler(this.cboFileName_SelectedIndexChanged);
            this.chkAddNewfile.CheckedChanged += new EventHandler(this.chkAddNewfile_CheckedChanged);
            // The three browse buttons use separate handlers, but each finds its target edit
            // control through the Tag set in InitTagProperties.
            this.btnCopyPath.Click += new EventHandler(this.SelectPath);
            this.btnFileTrigger.Click += new EventHandler(this.SelectIntegerItem);
            this.btnFileName.Click += new EventHandler(this.SelectLocalizedText);
        }

        /// <summary>
        /// Eventhandler löschen.
        /// </summary>
        private void DeleteEvents()
        {
            // Removing with a freshly created delegate works because delegate equality compares
            // target and method, not instance.
            this.cboArchiveTypes.SelectedIndexChanged -= new EventHandler(this.cboArchiveTypes_SelectedIndexChanged);
            this.cboFileChangeEvent.SelectedIndexChanged -= new EventHandler(this.cboFileChangeEvent_SelectedIndexChanged);
            this.cboFileName.SelectedIndexChanged -= new EventHandler(this.cboFileName_SelectedIndexChanged);
            this.chkAddNewfile.CheckedChanged -= new EventHandler(this.chkAddNewfile_CheckedChanged);
            this.btnCopyPath.Click -= new EventHandler(this.SelectPath);
            this.btnFileTrigger.Click -= new EventHandler(this.SelectIntegerItem);
            this.btnFileName.Click -= new EventHandler(this.SelectLocalizedText);

            // Write-back handlers are removed too, so the page stops writing into the node once
            // this runs.
            this.DeleteGridRefreshEvents();
        }

        #endregion Init and Dispose

        #region Properties

        /// <summary>
        /// Beschriftung des Reiters liefern
        /// </summary>
        public string Caption
        {
            // The tab caption is the text looked up under the key grpFormat.
            get { return this.GetMyText("grpFormat"); }
        }

        /// <summary>
        /// Daten für PropertyPage setzen.
        /// </summary>
        public object DataSource
        {
            // A value that is not an ArchiveNode becomes null and leaves the controls as they
            // were, but the write-back handlers are still detached, so edits then reach no node.
            set
            {
                this._archiveNode = value as ArchiveNode;
                // Detaching before filling keeps the value assignments below from being written
                // back into the node; detaching first also keeps repeated assignments from
                // subscribing the same handlers twice.
                this.DeleteGridRefreshEvents();
                if (this._archiveNode != null)
                {
                    // The flag must be set before the SelectedIndex assignments below, because
                    // they raise SelectedIndexChanged synchronously.
                    this.m_bInitStart = true;
                    // Fills the three enum combos from the node's configuration, on first use
                    // only.
                    this.InitMe();
                    // The overload taking a value yields the index of the item carrying the node's
                    // enum value, which then becomes the selection.
                    this.cboArchiveTypes.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboArchiveTypes, (int)this._archiveNode.ArchiveType);
                    this.cboSaveModus.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboSaveModus, (int)this._archiveNode.FileMode);
                    this.cboFileChangeEvent.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboFileChangeEvent, (int)this._archiveNode.FileChangedEvent);

                    this.txtCopyPath.Value = CGlobal.GetStringValue(this._archiveNode.RedundancyFilePath);
                    this.txtFileName.Value = CGlobal.GetStringValue(this._archiveNode.FileName);
                    // Parameter names travel with the file name text so the localized text dialog
                    // can show and return them together.
                    this.txtFileName.ParamNames = this._archiveNode.FileParamNames;
                    this.txtFileTrigger.Value = "";
                    var newFile = CGlobal.GetStringValue(this._archiveNode.NewFile);
                    // A stored trigger starting with $ is shown as an empty trigger field; the
                    // node keeps its value here because write-back is detached.
                    if (newFile.StartsWith("$"))
                    {
                        newFile = "";
                    }
                    this.txtFileTrigger.Value = newFile;

                    this.numMaxFilesSize.Value = this._archiveNode.MaxSizeKb;
                    this.numCacheSize.Value = this._archiveNode.CacheSize;
                    this.numRingBufferSize.Value = this._archiveNode.MaxSamples;
                    this.numMaxFilesCount.Value = this._archiveNode.MaxFiles;

                    // Steuerelemente enabled
                    this.TryToEnableControls();

                    // Runs after the enable pass so restrictions only narrow what the type logic
                    // enabled.
                    this.RestrictionSetParameter();

                    // Write-back starts only now, after all programmatic value changes, including
                    // those TryToEnableControls makes to the ring buffer size.
                    this.CreateGridRefreshEvents();
                    this.m_bInitStart = false;
                }
            }
        }

        #endregion Properties

        #region Save data

        /// <summary>
        /// Daten speichern.
        /// </summary>
        public void SaveData()
        {
            // Without a node nothing is applied; with one, applying the collected changes is left
            // to the node.
            if (this._archiveNode != null)
            {
                this._archiveNode.ApplyChanges();
            }
        }

        #endregion Save data

        /// <summary>
        /// Tag-Property initialisieren
        /// </summary>
        private void InitTagProperties()
        {
            // Each browse button's Tag points to the edit control it fills, replacing the
            // designer's string Tag; the Select handlers cast Tag back to EditControl.
            this.btnCopyPath.Tag = this.txtCopyPath;
            this.btnFileName.Tag = this.txtFileName;
            this.btnFileTrigger.Tag = this.txtFileTrigger;
        }

        /// <summary>
        /// Initialisierung bei Start.
        /// </summary>
        private void InitMe()
        {
            this.FillArchiveTypes();
            this.FillSaveModes();
            this.FillFileChangeEvents();
        }

        /// <summary>
        /// Dateiname-Auswahl initialisieren.
        /// </summary>
        private void FillFileNameTypes()
        {
            // Clearing first replaces the designer's fixed entries. Index 0 is the entry for which
            // the file name is cleared and locked, index 1 the one that allows a name;
            // ControlFileName and SetControlFileName depend on this order.
            this.cboFileName.Items.Clear();

            this.cboFileName.Items.Add(this.GetText("cboFileName.Enum.0"));
            this.cboFileName.Items.Add(this.GetText("cboFileName.Enum.1"));
        }

        /// <summary>
        /// With the first entry selected, the file name and its parameter names are cleared and
        /// both the text box and its browse button are disabled; any other selection enables both.
        /// Once write-back is attached, the cleared value goes to the node like any other edit.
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
        /// Picks the mode from the stored name: null or empty selects the first entry, anything
        /// else the second. Setting SelectedIndex triggers ControlFileName through the combo
        /// handler only when the index changes; the explicit call covers the case where it stays
        /// the same.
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
        /// Steuerelmente enabled -> siehe Spezifikation
        /// </summary>
        private void TryToEnableControls()
        {
            // Without a selection in either combo nothing changes, not even the restriction step
            // at the end.
            if (this.cboArchiveTypes.SelectedIndex < 0)
            {
                return;
            }
            if (this.cboFileChangeEvent.SelectedIndex < 0)
            {
                return;
            }

            // The selected items' integer values are cast straight to the enums.
            var archType = (ArchiveTypes)ComboBoxItemInt32.GetComboBoxValue(this.cboArchiveTypes);
            var fileChangeEvent = (FileChangeEvents)ComboBoxItemInt32.GetComboBoxValue(this.cboFileChangeEvent);

            // Archive types other than these three leave the enabled states as they were and only
            // go through RestrictionSetParameter.
            switch (archType)
            {
                // Message archives only allow the ring buffer size. SetControlFileName runs before
                // the file name controls are disabled, so it can still pick the mode from the
                // stored name but cannot leave those controls enabled.
                case ArchiveTypes.Message:
                    this.lblRingBufferSize.Text = this.GetMyText("lblRingBufferSize");
                    this.lblRingBufferSizeUnit.Text = this.GetMyText("lblRingBufferSizeUnit");
                    this.chkAddNewfile.Visible = false;
                    this.cboSaveModus.Enabled = false;
                    this.cboFileChangeEvent.Enabled = false;
                    this.txtCopyPath.Enabled = false;
                    this.btnCopyPath.Enabled = false;
                    this.SetControlFileName(this._archiveNode.FileName);
                    this.txtFileName.Enabled = false;
                    this.btnFileName.Enabled = false;
                    this.cboFileName.Enabled = false;
                    this.txtFileTrigger.Enabled = false;
                    this.btnFileTrigger.Enabled = false;
                    this.numMaxFilesCount.Enabled = false;
                    this.numMaxFilesSize.Enabled = false;
                    this.numCacheSize.Enabled = false;
                    this.numRingBufferSize.Enabled = true;
                    break;

                // Buffer archives allow save mode, file name, cache size and ring buffer size. The
                // file name controls are enabled first, and SetControlFileName then disables them
                // again when the stored name is empty.
                case ArchiveTypes.Buffer:
                    this.lblRingBufferSize.Text = this.GetMyText("lblRingBufferSize");
                    this.lblRingBufferSizeUnit.Text = this.GetMyText("lblRingBufferSizeUnit");
                    this.chkAddNewfile.Visible = false;
                    this.cboSaveModus.Enabled = true;
                    this.cboFileChangeEvent.Enabled = false;
                    this.txtFileName.Enabled = true;
                    this.btnFileName.Enabled = true;
                    this.cboFileName.Enabled = true;
                    this.SetControlFileName(this._archiveNode.FileName);
                    this.txtCopyPath.Enabled = false;
                    this.btnCopyPath.Enabled = false;
                    this.txtFileTrigger.Enabled = false;
                    this.btnFileTrigger.Enabled = false;
                    this.numMaxFilesCount.Enabled = false;
                    this.numMaxFilesSize.Enabled = false;
                    this.numCacheSize.Enabled = true;
                    this.numRingBufferSize.Enabled = true;
                    break;

                // Cyclic archives enable every field, relabel the ring buffer field with its
                // archive texts, and then let the file change event decide the ring buffer and
                // trigger fields.
                case ArchiveTypes.Cyclic:
                    this.lblRingBufferSize.Text = this.GetMyText("lblRingBufferSizeArchive");
                    this.lblRingBufferSizeUnit.Text = this.GetMyText("lblRingBufferSizeUnitArchive");
                    this.cboSaveModus.Enabled = true;
                    this.cboFileChangeEvent.Enabled = true;
                    this.txtFileName.Enabled = true;
                    this.btnFileName.Enabled = true;
                    this.cboFileName.Enabled = true;
                    this.SetControlFileName(this._archiveNode.FileName);
                    this.txtCopyPath.Enabled = true;
                    this.btnCopyPath.Enabled = true;
                    this.txtFileTrigger.Enabled = true;
                    this.btnFileTrigger.Enabled = true;
                    this.numMaxFilesCount.Enabled = true;
                    this.numMaxFilesSize.Enabled = true;
                    this.numCacheSize.Enabled = true;
                    this.numRingBufferSize.Enabled = true;

                    switch (fileChangeEvent)
                    {
                        // For these events the checkbox mirrors whether a ring buffer size is set.
                        // A size of 500 checks it and keeps the field enabled; 0 unchecks it, and
                        // EnableAddNewFile disables the field and writes 0 again.
                        case FileChangeEvents.Record:
                        case FileChangeEvents.TimeSpan:
                        case FileChangeEvents.Monthly:
                        case FileChangeEvents.Daily:
                        case FileChangeEvents.Hourly:
                        case FileChangeEvents.RTCEvent:
                        case FileChangeEvents.MessageLog:
                            this.chkAddNewfile.Visible = true;
                            if (Convert.ToInt32(this.numRingBufferSize.Value) != 0)
                            {
                                this.chkAddNewfile.Checked = true;
                            }
                            else
                            {
                                this.chkAddNewfile.Checked = false;
                            }
                            // Called directly because the CheckedChanged handler returns early
                            // while loading and does not fire when Checked keeps its value.
                            this.EnableAddNewFile(this.chkAddNewfile.Checked);
                            this.txtFileTrigger.Enabled = false;
                            this.btnFileTrigger.Enabled = false;
                            break;
                        // Never forces the ring buffer size to 0 and locks it, and enables the
                        // file trigger item instead.
                        case FileChangeEvents.Never:
                            this.numRingBufferSize.Value = 0;
                            this.numRingBufferSize.Enabled = false;
                            this.txtFileTrigger.Enabled = true;
                            this.btnFileTrigger.Enabled = true;
                            this.chkAddNewfile.Visible = false;
                            break;
                        // StartStop needs a non-zero ring buffer: 0 becomes 1000, any other value
                        // such as 250 is kept as it is.
                        case FileChangeEvents.StartStop:
                            if (Convert.ToInt32(this.numRingBufferSize.Value) == 0)
                            {
                                this.numRingBufferSize.Value = 1000;
                            }
                            this.numRingBufferSize.Enabled = true;
                            this.txtFileTrigger.Enabled = false;
                            this.btnFileTrigger.Enabled = false;
                            this.chkAddNewfile.Visible = false;
                            break;
                        // StartRecipe zeroes and locks the ring buffer and disables the trigger.
                        case FileChangeEvents.StartRecipe:
                            this.numRingBufferSize.Value = 0;
                            this.numRingBufferSize.Enabled = false;
                            this.txtFileTrigger.Enabled = false;
                            this.btnFileTrigger.Enabled = false;
                            this.chkAddNewfile.Visible = false;
                            break;
                    }
                    break;
            }

            // Restrictions are applied after every enable pass, so the type logic cannot leave a
            // restricted control enabled.
            this.RestrictionSetParameter();
        }

        /// <summary>
        /// With the checkbox hidden the ring buffer field is always editable. With it shown, the
        /// field's Enabled follows the checkbox, and unchecking also sets the size to 0.
        /// </summary>
        private void EnableAddNewFile(bool enable)
        {
            if (this.chkAddNewfile.Visible == false)
            {
                this.numRingBufferSize.Enabled = true;
                return;
            }

            this.numRingBufferSize.Enabled = enable;
            if (enable == false)
            {
                this.numRingBufferSize.Value = 0;
            }
        }

        private void EnableCopyPath(bool enable)
        {
            this.btnCopyPath.Enabled = enable;
            this.txtCopyPath.Enabled = enable;
        }

        /// <summary>
        /// ComboBox ArchiveTypes füllen.
        /// </summary>
        private void FillArchiveTypes()
        {
            // Filled only once per page: later DataSource assignments reuse the items, including
            // the removals made by RestrictionComboBoxValues. The values come from the node's
            // configuration entry ArchiveType.
            if (this.cboArchiveTypes.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(this.cboArchiveTypes, this._archiveNode.Configuration["ArchiveType"].EnumerationValues.ToArray());
            }
        }

        private void FillSaveModes()
        {
            if (this.cboSaveModus.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(this.cboSaveModus, this._archiveNode.Configuration["FileMode"].EnumerationValues.ToArray());
            }
        }

        /// <summary>
        /// Same fill-once rule, with values from the configuration entry FileChangeEvents.
        /// </summary>
        private void FillFileChangeEvents()
        {
            if (this.cboFileChangeEvent.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(this.cboFileChangeEvent, this._archiveNode.Configuration["FileChangeEvents"].EnumerationValues.ToArray());
            }
        }

        /// <summary>
        /// Not guarded by m_bInitStart, so it also runs for the selections SetControlFileName makes
        /// during loading.
        /// </summary>
        private void cboFileName_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ControlFileName();
        }

        /// <summary>
        /// Ignored while DataSource loads, since DataSource runs TryToEnableControls itself once
        /// all selections are set.
        /// </summary>
        private void cboFileChangeEvent_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.m_bInitStart == true)
            {
                return;
            }
            this.TryToEnableControls();
        }

        private void cboArchiveTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.m_bInitStart == true)
            {
                return;
            }
            this.TryToEnableControls();
        }

        /// <summary>
        /// For a user change, checking enables the ring buffer field and unchecking zeroes and
        /// locks it.
        /// </summary>
        private void chkAddNewfile_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_bInitStart == true)
            {
                return;
            }
            this.EnableAddNewFile(this.chkAddNewfile.Checked);
        }

        /// <summary>
        /// Opens the localized text selection with the current text and parameter names of the
        /// control in Tag. A null result leaves the control unchanged; otherwise text and parameter
        /// names are both replaced, and the write-back handlers pass them on to the node.
        /// </summary>
        private void SelectLocalizedText(object sender, EventArgs e)
        {
            var btn = sender as System.Windows.Forms.Button;

            if (btn != null && btn.Tag != null)
            {
                // Direct cast: Tag must hold an EditControl, as InitTagProperties sets for the
                // wired buttons.
                var ctrlValue = (EditControl)btn.Tag;

                var localizedText = new CommonDialogs.LocalizedTextInfo((string)ctrlValue.Value, ctrlValue.ParamNames);
                localizedText = CommonDialogs.SelectLocalizedText(this._archiveNode.Project.Communicator, localizedText, ctrlValue.Font);
                if (localizedText != null)
                {
                    ctrlValue.Value = localizedText.Text;
                    ctrlValue.ParamNames = localizedText.Paramnames;
                }
            }
        }

        /// <summary>
        /// Item selection limited to primitive items of any integer type and any definition kind,
        /// preselecting the current trigger text; a null result keeps the old value.
        /// </summary>
        private void SelectIntegerItem(object sender, EventArgs e)
        {
            var btn = sender as System.Windows.Forms.Button;

            if (btn != null && btn.Tag != null)
            {
                var ctrlValue = (EditControl)btn.Tag;

                var itemSel = new ItemSelectionDialogSettings();
                itemSel.ItemComplexFilter = ItemComplexFilter.Primitive;
                itemSel.ItemDataTypeFilter = ItemDataTypeFilter.Integer_All;
                itemSel.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.All;
                itemSel.Item = ((string)ctrlValue.Value);

                itemSel = CommonDialogs.SelectItem(this._archiveNode.Project.Communicator, itemSel);
                if (itemSel != null)
                {
                    ctrlValue.Value = itemSel.Item;
                }
            }
        }

        /// <summary>
        /// Folder selection starting at the current path; a null result keeps the old value, and
        /// this handler uses as, so a Tag that is not an EditControl is skipped.
        /// </summary>
        private void SelectPath(object sender, EventArgs e)
        {
            var btn = sender as System.Windows.Forms.Button;

            if (btn != null && btn.Tag != null)
            {
                var ctrlValue = btn.Tag as EditControl;

                if (ctrlValue != null)
                {
                    string path = CEditDialogs.ShowSelectFolderDialog((string)ctrlValue.Value);
                    if (path != null)
                    {
                        ctrlValue.Value = path;
                    }
                }
            }
        }

        /// <summary>
        /// Leaving the page applies the node's collected changes before the base handling runs.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            this.SaveData();
            base.OnLeave(e);
        }

        #region Refresh-Events

        /// <summary>
        /// Write-back handlers: each control change is stored in the node right away, which is why
        /// DataSource attaches them only after loading.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.chkAddNewfile.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.cboArchiveTypes.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
            this.cboSaveModus.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
            this.cboFileChangeEvent.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
            this.txtCopyPath.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtFileName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtFileName.ParamNamesChanged += new EventHandler(this.ParamNamesChanged);
            this.txtFileTrigger.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numCacheSize.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaxFilesCount.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaxFilesSize.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numRingBufferSize.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        /// Mirrors CreateGridRefreshEvents; removing a handler that is not subscribed has no
        /// effect, so this can run before the first attach.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.chkAddNewfile.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.cboArchiveTypes.SelectedIndexChanged -= new EventHandler(this.ComboBoxChanged);
            this.cboSaveModus.SelectedIndexChanged -= new EventHandler(this.ComboBoxChanged);
            this.cboFileChangeEvent.SelectedIndexChanged -= new EventHandler(this.ComboBoxChanged);
            this.txtCopyPath.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtFileName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtFileName.ParamNamesChanged -= new EventHandler(this.ParamNamesChanged);
            this.txtFileTrigger.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numCacheSize.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaxFilesCount.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaxFilesSize.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numRingBufferSize.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        /// Routes each edit control to its node property by reference comparison. The trigger and
        /// ring buffer size are not stored on their own: both go through SetFileChangedEvent
        /// together with the selected file change event.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            var ctrl = sender as EditControl;

            if (ctrl != null)
            {
                if (ctrl == this.txtCopyPath)
                {
                    this._archiveNode.RedundancyFilePath = (string)ctrl.Value;
                }
                else if (ctrl == this.txtFileName)
                {
                    this._archiveNode.FileName = (string)ctrl.Value;
                }
                else if (ctrl == this.txtFileTrigger)
                {
                    // The trigger text is stored together with the current file change event and
                    // ring buffer size, so the node receives all three in one call.
                    this._archiveNode.SetFileChangedEvent((FileChangeEvents)ComboBoxItemInt32.GetComboBoxValue(this.cboFileChangeEvent), (string)this.txtFileTrigger.Value, Convert.ToUInt32(this.numRingBufferSize.Value));
                }
                else if (ctrl == this.numMaxFilesCount)
                {
                    this._archiveNode.MaxFiles = CGlobal.GetNumericValue(ctrl.Value, 0);
                }
                else if (ctrl == this.numCacheSize)
                {
                    this._archiveNode.CacheSize = CGlobal.GetNumericValue(ctrl.Value, 0);
                }
                else if (ctrl == this.numMaxFilesSize)
                {
                    this._archiveNode.MaxSizeKb = CGlobal.GetNumericValue(ctrl.Value, 0);
                }
                else if (ctrl == this.numRingBufferSize)
                {
                    // Uses the node's archive type, not the combo's. Buffer and Message store the
                    // size under StartStop with an empty trigger, while other types keep the
                    // selected event and trigger. Because the type handler runs before
                    // ComboBoxChanged, a size change made by TryToEnableControls during a type
                    // switch still sees the old type.
                    if (this._archiveNode.ArchiveType == ArchiveTypes.Buffer || this._archiveNode.ArchiveType == ArchiveTypes.Message)
                    {
                        this._archiveNode.SetFileChangedEvent(FileChangeEvents.StartStop, "", CGlobal.GetNumericValue(ctrl.Value, 0));
                    }
                    else
                    {
                        this._archiveNode.SetFileChangedEvent((FileChangeEvents)ComboBoxItemInt32.GetComboBoxValue(this.cboFileChangeEvent), (string)this.txtFileTrigger.Value, CGlobal.GetNumericValue(ctrl.Value, 0));
                    }
                }
            }
        }

        /// <summary>
        /// Only the file name carries parameter names, so only txtFileName is mapped.
        /// </summary>
        private void ParamNamesChanged(object sender, EventArgs e)
        {
            var ctrl = sender as EditControl;

            if (ctrl != null && ctrl == this.txtFileName)
            {
                this._archiveNode.FileParamNames = ctrl.ParamNames;
            }
        }

        private void CheckBoxChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A new file change event is sent with the current trigger text and ring buffer size,
        /// since SetFileChangedEvent takes all three.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            var ctrl = sender as ComboBox;

            if (ctrl != null)
            {
                if (ctrl == this.cboArchiveTypes)
                {
                    this._archiveNode.ArchiveType = (ArchiveTypes)ComboBoxItemInt32.GetComboBoxValue(ctrl);
                }
                else if (ctrl == this.cboFileChangeEvent)
                {
                    this._archiveNode.SetFileChangedEvent((FileChangeEvents)ComboBoxItemInt32.GetComboBoxValue(ctrl), (string)this.txtFileTrigger.Value, Convert.ToUInt32(this.numRingBufferSize.Value));
                }
                else if (ctrl == this.cboSaveModus)
                {
                    this._archiveNode.FileMode = (FileModes)ComboBoxItemInt32.GetComboBoxValue(ctrl);
                }
            }
        }

        #endregion Refresh-Events

        /// <summary>
        /// Applies the project's restriction settings for archive nodes; without a helper nothing
        /// changes. Enabled flags are only narrowed here: a control already disabled by
        /// TryToEnableControls stays disabled whatever the restriction says.
        /// </summary>
        private void RestrictionSetParameter()
        {
            var helper = RestrictionHelper.GetRestrictionHelper(this._archiveNode.Project.Communicator);
            if (helper != null)
            {
                // The file name controls are restricted only while the mode combo is enabled, and
                // all three take the same FileName flag.
                if (this.cboFileName.Enabled == true)
                {
                    this.txtFileName.Enabled = helper.IsGroupParamterEnabled(SystemTypes.Archiv, NodeTypes.ArchivIcsNode, "FileName");
                    this.cboFileName.Enabled = helper.IsGroupParamterEnabled(SystemTypes.Archiv, NodeTypes.ArchivIcsNode, "FileName");
                    this.btnFileName.Enabled = helper.IsGroupParamterEnabled(SystemTypes.Archiv, NodeTypes.ArchivIcsNode, "FileName");
                }

                // MaxSamples governs the ring buffer field: its enabled flag, plus limits
                // truncated to int when present. A maximum of 100000 becomes LimitMax 100000,
                // replacing the designer's 2147483647.
                var parMaxSamples = helper.GetGroupParameter(SystemTypes.Archiv, NodeTypes.ArchivIcsNode, "MaxSamples");
                if (parMaxSamples != null)
                {
                    if (this.numRingBufferSize.Enabled == true)
                    {
                        this.numRingBufferSize.Enabled = parMaxSamples.Enabled;
                    }
                    if (parMaxSamples.MaxValue.HasValue)
                    {
                        this.numRingBufferSize.LimitMax = (int)parMaxSamples.MaxValue.Value;
                    }
                    if (parMaxSamples.MinValue.HasValue)
                    {
                        this.numRingBufferSize.LimitMin = (int)parMaxSamples.MinValue.Value;
                    }
                }

                // Same pattern for the cache size field under the CacheSize parameter.
                var parCacheSize = helper.GetGroupParameter(SystemTypes.Archiv, NodeTypes.ArchivIcsNode, "CacheSize");
                if (parCacheSize != null)
                {
                    if (this.numCacheSize.Enabled == true)
                    {
                        this.numCacheSize.Enabled = parCacheSize.Enabled;
                    }
                    if (parCacheSize.MaxValue.HasValue)
                    {
                        this.numCacheSize.LimitMax = (int)parCacheSize.MaxValue.Value;
                    }
                    if (parCacheSize.MinValue.HasValue)
                    {
                        this.numCacheSize.LimitMin = (int)parCacheSize.MinValue.Value;
                    }
                }

                // ArchivMode restricts which archive types the combo offers and whether it can be
                // changed.
                var parArchivMode = helper.GetGroupParameter(SystemTypes.Archiv, NodeTypes.ArchivIcsNode, "ArchivMode");
                if (parArchivMode != null)
                {
                    this.RestrictionComboBoxValues(parArchivMode, this.cboArchiveTypes);
                }
            }
        }

        /// <summary>
        /// A disabled parameter with a fixed value writes the matching item's value into the node's
        /// ArchiveType, only for the archive type combo and without moving the selection. Hidden
        /// values are collected first and removed afterwards so Items does not change while it is
        /// enumerated. Finally the combo's Enabled follows the parameter, which can also enable it.
        /// </summary>
        private void RestrictionComboBoxValues(Parameter parameter, System.Windows.Forms.ComboBox comboBox)
        {
            if (parameter != null)
            {
                if (!parameter.Enabled && parameter.FixedValue != null)
                {
                    foreach (var item in comboBox.Items)
                    {
                        var m_ComboBoxItem = item as ComboBoxItemInt32;
                        // Matching is by display text, not by item value.
                        if (m_ComboBoxItem.DisplayText == parameter.FixedValue)
                        {
                            if (comboBox == this.cboArchiveTypes)
                            {
                                this._archiveNode.ArchiveType = (ArchiveTypes)m_ComboBoxItem.DisplayValue;
                            }
                            break;
                        }
                    }
                }

                var removeItems = new List<ComboBoxItemInt32>();
                foreach (var item in comboBox.Items)
                {
                    var comboBoxItem = item as ComboBoxItemInt32;
                    if (comboBoxItem != null)
                    {
                        if (parameter.IsHiddenEnumerationValue(comboBoxItem.DisplayText))
                        {
                            removeItems.Add(comboBoxItem);
                        }
                    }
                }

                foreach (var item in removeItems)
                {
                    comboBox.Items.Remove(item);
                }

                comboBox.Enabled = parameter.Enabled;
            }
        }

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout; the button Tags and the cboFileName items set here are overwritten in
        /// the constructor by InitTagProperties and FillFileNameTypes.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSaveModus = new System.Windows.Forms.Label();
            this.cboSaveModus = new System.Windows.Forms.ComboBox();
            this.lblArchiveModes = new System.Windows.Forms.Label();
            this.cboArchiveTypes = new System.Windows.Forms.ComboBox();
            this.lblCacheSize = new System.Windows.Forms.Label();
            this.lblMaxFilesCount = new System.Windows.Forms.Label();
            this.lblRingBufferSize = new System.Windows.Forms.Label();
            this.lblMaxFilesSizeUnit = new System.Windows.Forms.Label();
            this.cboFileChangeEvent = new System.Windows.Forms.ComboBox();
            this.chkAddNewfile = new System.Windows.Forms.CheckBox();
            this.lblFileChangeEvent = new System.Windows.Forms.Label();
            this.btnFileName = new System.Windows.Forms.Button();
            this.txtFileName = new EditControl();
            this.lblFileName = new System.Windows.Forms.Label();
            this.btnFileTrigger = new System.Windows.Forms.Button();
            this.txtFileTrigger = new EditControl();
            this.lblFileTrigger = new System.Windows.Forms.Label();
            this.lblMaxFilesSize = new System.Windows.Forms.Label();
            this.lblRingBufferSizeUnit = new System.Windows.Forms.Label();
            this.numMaxFilesCount = new EditControl();
            this.numCacheSize = new EditControl();
            this.numRingBufferSize = new EditControl();
            this.numMaxFilesSize = new EditControl();
            this.btnCopyPath = new System.Windows.Forms.Button();
            this.txtCopyPath = new EditControl();
            this.lblCopyPath = new System.Windows.Forms.Label();
            this.cboFileName = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileTrigger)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCacheSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRingBufferSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCopyPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSaveModus
            // 
            this.lblSaveModus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSaveModus.Location = new System.Drawing.Point(383, 4);
            this.lblSaveModus.Name = "lblSaveModus";
            this.lblSaveModus.Size = new System.Drawing.Size(92, 13);
            this.lblSaveModus.TabIndex = 2;
            this.lblSaveModus.Text = "_Daten speichern";
            this.lblSaveModus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblSaveModus.Visible = false;
            // 
            // cboSaveModus
            // 
            this.cboSaveModus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSaveModus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboSaveModus.FormattingEnabled = true;
            this.cboSaveModus.Location = new System.Drawing.Point(476, 0);
            this.cboSaveModus.Name = "cboSaveModus";
            this.cboSaveModus.Size = new System.Drawing.Size(110, 21);
            this.cboSaveModus.TabIndex = 3;
            this.cboSaveModus.TabStop = false;
            this.cboSaveModus.Visible = false;
            // 
            // lblArchiveModes
            // 
            this.lblArchiveModes.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblArchiveModes.Location = new System.Drawing.Point(1, 1);
            this.lblArchiveModes.Name = "lblArchiveModes";
            this.lblArchiveModes.Size = new System.Drawing.Size(136, 16);
            this.lblArchiveModes.TabIndex = 0;
            this.lblArchiveModes.Text = "_Typ";
            this.lblArchiveModes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboArchiveTypes
            // 
            this.cboArchiveTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboArchiveTypes.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboArchiveTypes.FormattingEnabled = true;
            this.cboArchiveTypes.Location = new System.Drawing.Point(138, 0);
            this.cboArchiveTypes.Name = "cboArchiveTypes";
            this.cboArchiveTypes.Size = new System.Drawing.Size(448, 21);
            this.cboArchiveTypes.TabIndex = 1;
            // 
            // lblCacheSize
            // 
            this.lblCacheSize.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCacheSize.Location = new System.Drawing.Point(360, 151);
            this.lblCacheSize.Name = "lblCacheSize";
            this.lblCacheSize.Size = new System.Drawing.Size(115, 16);
            this.lblCacheSize.TabIndex = 25;
            this.lblCacheSize.Text = "_Cachegröße";
            this.lblCacheSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaxFilesCount
            // 
            this.lblMaxFilesCount.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMaxFilesCount.Location = new System.Drawing.Point(365, 126);
            this.lblMaxFilesCount.Name = "lblMaxFilesCount";
            this.lblMaxFilesCount.Size = new System.Drawing.Size(110, 16);
            this.lblMaxFilesCount.TabIndex = 20;
            this.lblMaxFilesCount.Text = "_max Anzahl Dateien";
            this.lblMaxFilesCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblRingBufferSize
            // 
            this.lblRingBufferSize.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRingBufferSize.Location = new System.Drawing.Point(1, 149);
            this.lblRingBufferSize.Name = "lblRingBufferSize";
            this.lblRingBufferSize.Size = new System.Drawing.Size(136, 16);
            this.lblRingBufferSize.TabIndex = 22;
            this.lblRingBufferSize.Text = "_Ringpuffergröße";
            this.lblRingBufferSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaxFilesSizeUnit
            // 
            this.lblMaxFilesSizeUnit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMaxFilesSizeUnit.Location = new System.Drawing.Point(247, 128);
            this.lblMaxFilesSizeUnit.Name = "lblMaxFilesSizeUnit";
            this.lblMaxFilesSizeUnit.Size = new System.Drawing.Size(109, 16);
            this.lblMaxFilesSizeUnit.TabIndex = 19;
            this.lblMaxFilesSizeUnit.Text = "_k";
            this.lblMaxFilesSizeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboFileChangeEvent
            // 
            this.cboFileChangeEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFileChangeEvent.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboFileChangeEvent.FormattingEnabled = true;
            this.cboFileChangeEvent.Location = new System.Drawing.Point(138, 50);
            this.cboFileChangeEvent.Name = "cboFileChangeEvent";
            this.cboFileChangeEvent.Size = new System.Drawing.Size(246, 21);
            this.cboFileChangeEvent.TabIndex = 8;
            // 
            // chkAddNewfile
            // 
            this.chkAddNewfile.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkAddNewfile.Location = new System.Drawing.Point(390, 53);
            this.chkAddNewfile.Name = "chkAddNewfile";
            this.chkAddNewfile.Size = new System.Drawing.Size(182, 17);
            this.chkAddNewfile.TabIndex = 9;
            this.chkAddNewfile.Text = "+ Data Record Count reached";
            this.chkAddNewfile.UseVisualStyleBackColor = true;
            // 
            // lblFileChangeEvent
            // 
            this.lblFileChangeEvent.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFileChangeEvent.Location = new System.Drawing.Point(1, 52);
            this.lblFileChangeEvent.Name = "lblFileChangeEvent";
            this.lblFileChangeEvent.Size = new System.Drawing.Size(136, 16);
            this.lblFileChangeEvent.TabIndex = 7;
            this.lblFileChangeEvent.Text = "Dateiwechselereignis";
            this.lblFileChangeEvent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnFileName
            // 
            this.btnFileName.Image = Gifs.Find;
            this.btnFileName.Location = new System.Drawing.Point(589, 100);
            this.btnFileName.Name = "btnFileName";
            this.btnFileName.Size = new System.Drawing.Size(22, 21);
            this.btnFileName.TabIndex = 16;
            this.btnFileName.Tag = "NO";
            // 
            // txtFileName
            // 
            this.txtFileName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtFileName.LimitMax = 255D;
            this.txtFileName.Location = new System.Drawing.Point(253, 100);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(333, 20);
            this.txtFileName.TabIndex = 15;
            this.txtFileName.Text = "txtFileName";
            // 
            // lblFileName
            // 
            this.lblFileName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFileName.Location = new System.Drawing.Point(1, 102);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(136, 16);
            this.lblFileName.TabIndex = 13;
            this.lblFileName.Text = "_Dateiname";
            this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnFileTrigger
            // 
            this.btnFileTrigger.Image = Gifs.Find;
            this.btnFileTrigger.Location = new System.Drawing.Point(589, 74);
            this.btnFileTrigger.Name = "btnFileTrigger";
            this.btnFileTrigger.Size = new System.Drawing.Size(22, 21);
            this.btnFileTrigger.TabIndex = 12;
            this.btnFileTrigger.Tag = "NO";
            // 
            // txtFileTrigger
            // 
            this.txtFileTrigger.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtFileTrigger.LimitMax = 255D;
            this.txtFileTrigger.Location = new System.Drawing.Point(138, 75);
            this.txtFileTrigger.Name = "txtFileTrigger";
            this.txtFileTrigger.Size = new System.Drawing.Size(448, 20);
            this.txtFileTrigger.TabIndex = 11;
            this.txtFileTrigger.Text = "txtFileTrigger";
            // 
            // lblFileTrigger
            // 
            this.lblFileTrigger.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFileTrigger.Location = new System.Drawing.Point(1, 76);
            this.lblFileTrigger.Name = "lblFileTrigger";
            this.lblFileTrigger.Size = new System.Drawing.Size(136, 16);
            this.lblFileTrigger.TabIndex = 10;
            this.lblFileTrigger.Text = "_Dateitrigger";
            this.lblFileTrigger.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaxFilesSize
            // 
            this.lblMaxFilesSize.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMaxFilesSize.Location = new System.Drawing.Point(1, 128);
            this.lblMaxFilesSize.Name = "lblMaxFilesSize";
            this.lblMaxFilesSize.Size = new System.Drawing.Size(136, 13);
            this.lblMaxFilesSize.TabIndex = 17;
            this.lblMaxFilesSize.Text = "_max. Dateiengesamtgröße";
            this.lblMaxFilesSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblRingBufferSizeUnit
            // 
            this.lblRingBufferSizeUnit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRingBufferSizeUnit.Location = new System.Drawing.Point(249, 151);
            this.lblRingBufferSizeUnit.Name = "lblRingBufferSizeUnit";
            this.lblRingBufferSizeUnit.Size = new System.Drawing.Size(109, 16);
            this.lblRingBufferSizeUnit.TabIndex = 24;
            this.lblRingBufferSizeUnit.Text = "[_Anzahl Datensätze]";
            this.lblRingBufferSizeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numMaxFilesCount
            // 
            this.numMaxFilesCount.DataType = DataTypes.Integer;
            this.numMaxFilesCount.LimitCheck = LimitCheckMode.MinMax;
            this.numMaxFilesCount.LimitMax = 2147483647D;
            this.numMaxFilesCount.Location = new System.Drawing.Point(476, 125);
            this.numMaxFilesCount.Name = "numMaxFilesCount";
            this.numMaxFilesCount.Size = new System.Drawing.Size(110, 20);
            this.numMaxFilesCount.TabIndex = 21;
            this.numMaxFilesCount.Text = "numMaxFilesCount";
            // 
            // numCacheSize
            // 
            this.numCacheSize.DataType = DataTypes.Integer;
            this.numCacheSize.LimitCheck = LimitCheckMode.MinMax;
            this.numCacheSize.LimitMax = 2147483647D;
            this.numCacheSize.Location = new System.Drawing.Point(476, 149);
            this.numCacheSize.Name = "numCacheSize";
            this.numCacheSize.Size = new System.Drawing.Size(110, 20);
            this.numCacheSize.TabIndex = 26;
            this.numCacheSize.Text = "numCacheSize";
            // 
            // numRingBufferSize
            // 
            this.numRingBufferSize.DataType = DataTypes.Integer;
            this.numRingBufferSize.LimitCheck = LimitCheckMode.MinMax;
            this.numRingBufferSize.LimitMax = 2147483647D;
            this.numRingBufferSize.Location = new System.Drawing.Point(138, 149);
            this.numRingBufferSize.Name = "numRingBufferSize";
            this.numRingBufferSize.Size = new System.Drawing.Size(110, 20);
            this.numRingBufferSize.TabIndex = 23;
            this.numRingBufferSize.Text = "numRingBufferSize";
            // 
            // numMaxFilesSize
            // 
            this.numMaxFilesSize.DataType = DataTypes.Integer;
            this.numMaxFilesSize.LimitCheck = LimitCheckMode.MinMax;
            this.numMaxFilesSize.LimitMax = 2147483647D;
            this.numMaxFilesSize.Location = new System.Drawing.Point(138, 125);
            this.numMaxFilesSize.Name = "numMaxFilesSize";
            this.numMaxFilesSize.Size = new System.Drawing.Size(110, 20);
            this.numMaxFilesSize.TabIndex = 18;
            this.numMaxFilesSize.Text = "numMaxFilesSize";
            // 
            // btnCopyPath
            // 
            this.btnCopyPath.Image = Gifs.Find;
            this.btnCopyPath.Location = new System.Drawing.Point(589, 24);
            this.btnCopyPath.Name = "btnCopyPath";
            this.btnCopyPath.Size = new System.Drawing.Size(22, 22);
            this.btnCopyPath.TabIndex = 6;
            this.btnCopyPath.Tag = "NO";
            // 
            // txtCopyPath
            // 
            this.txtCopyPath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtCopyPath.LimitMax = 255D;
            this.txtCopyPath.Location = new System.Drawing.Point(138, 25);
            this.txtCopyPath.Name = "txtCopyPath";
            this.txtCopyPath.Size = new System.Drawing.Size(448, 20);
            this.txtCopyPath.TabIndex = 5;
            this.txtCopyPath.Text = "txtCopyPath";
            // 
            // lblCopyPath
            // 
            this.lblCopyPath.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCopyPath.Location = new System.Drawing.Point(1, 26);
            this.lblCopyPath.Name = "lblCopyPath";
            this.lblCopyPath.Size = new System.Drawing.Size(136, 16);
            this.lblCopyPath.TabIndex = 4;
            this.lblCopyPath.Text = "_Kopierpfad";
            this.lblCopyPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboFileName
            // 
            this.cboFileName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFileName.FormattingEnabled = true;
            this.cboFileName.ItemHeight = 13;
            this.cboFileName.Items.AddRange(new object[] {
            "(Automatic)",
            "(Manual)"});
            this.cboFileName.Location = new System.Drawing.Point(138, 100);
            this.cboFileName.Name = "cboFileName";
            this.cboFileName.Size = new System.Drawing.Size(110, 21);
            this.cboFileName.TabIndex = 14;
            // 
            // Format
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboFileName);
            this.Controls.Add(this.txtCopyPath);
            this.Controls.Add(this.lblRingBufferSizeUnit);
            this.Controls.Add(this.numMaxFilesCount);
            this.Controls.Add(this.numCacheSize);
            this.Controls.Add(this.numRingBufferSize);
            this.Controls.Add(this.numMaxFilesSize);
            this.Controls.Add(this.btnCopyPath);
            this.Controls.Add(this.lblArchiveModes);
            this.Controls.Add(this.cboArchiveTypes);
            this.Controls.Add(this.lblCacheSize);
            this.Controls.Add(this.lblRingBufferSize);
            this.Controls.Add(this.cboFileChangeEvent);
            this.Controls.Add(this.chkAddNewfile);
            this.Controls.Add(this.lblFileChangeEvent);
            this.Controls.Add(this.btnFileName);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.btnFileTrigger);
            this.Controls.Add(this.txtFileTrigger);
            this.Controls.Add(this.lblFileTrigger);
            this.Controls.Add(this.lblCopyPath);
            this.Controls.Add(this.lblMaxFilesSize);
            this.Controls.Add(this.lblSaveModus);
            this.Controls.Add(this.lblMaxFilesSizeUnit);
            this.Controls.Add(this.lblMaxFilesCount);
            this.Controls.Add(this.cboSaveModus);
            this.Name = "Format";
            this.Size = new System.Drawing.Size(612, 170);
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileTrigger)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCacheSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRingBufferSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFilesSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCopyPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Designer
    }
}
