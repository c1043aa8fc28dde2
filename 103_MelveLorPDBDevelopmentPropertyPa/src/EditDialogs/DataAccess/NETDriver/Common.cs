/*
 * A WinForms property page that edits one driver channel node. Setting DataSource loads the node's
 * values into the edit controls and then attaches change handlers, so each later edit is written
 * straight back to the node, field by field. Before each load the handlers are detached, so
 * filling the controls does not write back into the node; they are reattached only when the node
 * is non-null. Lookup buttons open device and browser search dialogs and put the chosen values
 * into the controls. Leaving the page applies the node's changes, and disposing detaches every
 * handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development.EditControl;
using MelveLor.Development;
using MelveLor.Development.Helper;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using GTH = MelveLor.PDB.Development.PropertyPages.GTH;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.NETDriver
{
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Stays null until DataSource receives a NetDRVChannelNode. The change handlers use it
        /// without a null check, which is why they are attached only after a non-null node has been
        /// loaded.
        /// </summary>
        private NetDRVChannelNode _drv = null;

        private System.ComponentModel.IContainer components;
        private EditControl txtSeparator;
        private Label lblSeparator;
        private Button btnDriverName;
        private CheckBox chkEnabled;
        private EditControl txtComment;
        private Label lblComment;
        private EditControl txtDescription;
        private Label lblDescription;
        private EditControl txtDriverName;
        private Label lblDriverName;
        private EditControl txtName;
        private Label lblName;
        private Button btnHelpCommon;
        private Button btnHelpSpezifisch;
        private Label lblBrowser;
        private EditControl txtBrowser;
        private Button btnSelectBrowser;
        private Button btnBrowseDriver;
        private Button btnBrowserProperties;
        private EditControl txtBrowserProperties;
        private Label lblBrowserProperties;
        private EditControl txtDriverVersion;
        private Label lblDriverVersion;
        private EditControl txtBrowserVersion;
        private Label lblBrowserVersion;
        private EditControl txtBrowserStructurePrefix;
        private Label lblBrowserStructurePrefix;
        private CheckBox chkIsDefaultChannel;
        
        public Common()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Must follow InitializeComponent, because the buttons being wired do not exist before
            // it runs.
            CreateEvents();
        }

        #region Events
        /// <summary>
        /// Button handlers are wired once for the life of the page. The value-change handlers are
        /// handled separately and are rewired on every DataSource assignment.
        /// </summary>
        private void CreateEvents()
        {
            this.btnDriverName.Click += new EventHandler(btnDriverName_Click);
            this.btnSelectBrowser.Click += new EventHandler(btnSelectBrowser_Click);
            this.btnHelpCommon.Click += new EventHandler(btnHelpCommon_Click);
            this.btnHelpSpezifisch.Click += new EventHandler(btnHelpSpezifisch_Click);
            this.btnBrowseDriver.Click += new EventHandler(btnBrowseDriver_Click);
            this.btnBrowserProperties.Click += new EventHandler(btnBrowserProperties_Click);
        }

        /// <summary>
        /// Each removal builds a new delegate. This still works because delegates on the same
        /// target and method compare equal. Removing a handler that is not attached has no effect,
        /// so calling this after DataSource cleared the handlers is harmless.
        /// </summary>
        private void DeleteEvents()
        {
            this.btnDriverName.Click -= new EventHandler(btnDriverName_Click);
            this.btnBrowseDriver.Click -= new EventHandler(btnBrowseDriver_Click);
            this.btnHelpCommon.Click -= new EventHandler(btnHelpCommon_Click);
            this.btnHelpSpezifisch.Click -= new EventHandler(btnHelpSpezifisch_Click);
            this.btnSelectBrowser.Click -= new EventHandler(btnSelectBrowser_Click);
            this.btnBrowserProperties.Click -= new EventHandler(btnBrowserProperties_Click);
            DeleteGridRefreshEvents();
        }
        #endregion

        /// <summary>
        /// Runs only on explicit disposal (disposing true), not from a finalizer path.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        /// <summary>
        /// Matches each name exactly and case-sensitively; unknown names are ignored. Only the
        /// input control is disabled, and its label is left as is. Nothing here re-enables a
        /// control. The array must not be null, because foreach over null throws.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string disableControl in disableControls)
            {
                switch (disableControl)
                {
                    case "Name":
                        this.txtName.Enabled = false;
                        break;

                    case "DriverName":
                        this.txtDriverName.Enabled = false;
                        break;

                    case "Separator":
                        this.txtSeparator.Enabled = false;
                        break;

                    case "Comment":
                        this.txtComment.Enabled = false;
                        break;

                    case "Enabled":
                        this.chkEnabled.Enabled = false;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Same name matching as SetControlsDisabled. Only the input control is hidden, so its
        /// label stays visible, and no control is made visible again.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string InvisibleControl in InvisibleControls)
            {
                switch (InvisibleControl)
                {
                    case "Name":
                        this.txtName.Visible = false;
                        break;

                    case "DriverName":
                        this.txtDriverName.Visible = false;
                        break;

                    case "Separator":
                        this.txtSeparator.Visible = false;
                        break;

                    case "Comment":
                        this.txtComment.Visible = false;
                        break;

                    case "Enabled":
                        this.chkEnabled.Visible = false;
                        break;

                    default:
                        break;
                }
            }
        }

        #region Implementierung MelveLor.Development.IPropertyDialog
        public string Caption
        {
            get
            { 
                // The caption comes from the base class's localized text for the key
                // "grpStandard".
                return GetMyText("grpStandard"); 
            }
        }

        /// <summary>
        /// If the value is not a NetDRVChannelNode, the node becomes null and the handlers are
        /// detached. The controls keep whatever they showed before. Detaching comes first so the
        /// assignments below do not flow back into the node; reattaching comes last.
        /// </summary>
        public object DataSource
        {
            set
            {
                _drv = value as NetDRVChannelNode;
                DeleteGridRefreshEvents();
                if (_drv != null)
                {
                    // Done before any field is shown, because the driver button later calls
                    // DriverHelper.Instance for this node's configuration.
                    DriverHelper.CreateInstance(_drv.DriverConfiguration);

                    InitMe();

                    txtBrowserStructurePrefix.Enabled = _drv.IsBrowserStructurePrefixAllowed;

                    txtName.Value = CGlobal.GetStringValue(_drv.Name);

                    txtDriverName.Value = CGlobal.GetStringValue(_drv.DriverName);
                    txtDescription.Value = CGlobal.GetStringValue(_drv.Description);
                    txtSeparator.Value = CGlobal.GetStringValue(_drv.Separator);
                    txtComment.Value = CGlobal.GetStringValue(_drv.Comment);
                    chkEnabled.Checked = _drv.DefinitionActive;
                    // Shown only for a virtual node whose project communicator has a virtual
                    // adaptor. Its Checked state is still loaded when it is hidden.
                    chkIsDefaultChannel.Visible = _drv.IsVirtual && BaseService.HasVirtualAdaptor(_drv.Project.Communicator);
                    chkIsDefaultChannel.Checked = _drv.IsDefaultChannel;

                    txtBrowser.Value = CGlobal.GetStringValue(_drv.Browser);
                    txtBrowserProperties.Value = CGlobal.GetStringValue(_drv.BrowserProperties);
                    txtBrowserStructurePrefix.Value = CGlobal.GetStringValue(_drv.BrowserStructurePrefix);

                    // Derived displays only: the background colour and the two version boxes are
                    // never written to the node.
                    UpdateDeviceColor(_drv.DriverName);
                    UpdateBrowserFileVersion(CGlobal.GetStringValue(_drv.Browser));

                    this.CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Does nothing when no node is loaded. Field edits have already been pushed into the node
        /// by the change handlers; this only asks the node to apply them.
        /// </summary>
        public void SaveData()
        {
            if (_drv != null)
            {
                _drv.ApplyChanges();
            }
        }
        #endregion

        protected override void OnLeave(EventArgs e)
        {
            // Applies the node's changes whenever focus leaves the page, before the base handling
            // runs.
            SaveData();
            base.OnLeave(e);
        }

        private void InitMe()
        {
        }

        private string GetMyText(string name)
        {
            return base.GetText(name);
        }

        #region Device
        /// <summary>
        /// Needs a loaded node because it reads the node's type. The helper receives
        /// SystemColors.Window as the colour to return in the normal case. Every call also
        /// refreshes the driver file version box for the same name.
        /// </summary>
        private void UpdateDeviceColor(string deviceName)
        {
            this.txtDriverName.BackColor = DevicesHelper2.GetDeviceNotExistsColor(_drv.Type, deviceName, SystemColors.Window);
            this.txtDriverVersion.Value = DevicesHelper2.GetDriverFileVersion(_drv.Type, deviceName);
        }
        #endregion

        #region btnTrigger_Click
        /// <summary>
        /// Opens the device search for the node's project and type. It acts only when the dialog is
        /// confirmed and returns properties.
        /// </summary>
        private void btnDriverName_Click(object sender, System.EventArgs e)
        {
            using (FSearchDevice fSearchDevice = new FSearchDevice())
            {
                if (fSearchDevice.ShowDialog(_drv.Project.ProjectInfo, _drv.Type))
                {
                    if (fSearchDevice.DeviceProperties != null)
                    {
                        // The change check is made before the box is overwritten. For example,
                        // with the box at "A", picking "A" again triggers no driver-change
                        // handling, while picking "B" triggers it.
                        bool isDriverChanged = false;

                        if (txtDriverName.Value.ToString() != fSearchDevice.DeviceProperties.Name)
                        {
                            isDriverChanged = true;
                        }
                        txtDriverName.Value = fSearchDevice.DeviceProperties.Name;
                        txtDescription.Value = fSearchDevice.DeviceProperties.Description;

                        // The browser file is copied from the device only when the browser box is
                        // empty, so a browser already chosen is kept.
                        if (Convert.ToString(txtBrowser.Value) == null || Convert.ToString(txtBrowser.Value).Length == 0)
                        {
                            txtBrowser.Value = fSearchDevice.DeviceProperties.BrowserFile;
                        }

                        if (isDriverChanged)
                        {
                            DriverHelper.Instance.DriverHasChanged();
                            // Reads the name back from the node rather than from the dialog
                            // result.
                            UpdateDeviceColor(_drv.DriverName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposed explicitly at the end rather than through a using block.
        /// </summary>
        private void btnSelectBrowser_Click(object sender, System.EventArgs e)
        {
            FSearchBrowser fSearchBrowser = new FSearchBrowser();
            if (fSearchBrowser.ShowDialog((string)null))
            {
                if (fSearchBrowser.BrowseProperties != null)
                {
                    txtBrowser.Value = fSearchBrowser.BrowseProperties.BrowserFile;
                    // The version box is refreshed here because the browser change handler writes
                    // only to the node and never updates the version display.
                    UpdateBrowserFileVersion(fSearchBrowser.BrowseProperties.BrowserFile);
                }
            }
            fSearchBrowser.Dispose();
            fSearchBrowser = null;
        }

        private void UpdateBrowserFileVersion(string browserFileRelativ)
        {
            // Passes the browser file string through unchanged; the helper resolves it.
            txtBrowserVersion.Value = DevicesHelper.GetBrowserFileVersion(browserFileRelativ);
        }

        private void btnBrowserProperties_Click(object sender, System.EventArgs e)
        {
            // Builds the full path by joining the drivers path and the browser box text with a
            // backslash; for example "D" and "b.ini" give "D\b.ini". A null result leaves the
            // current properties text unchanged.
            string browserProperties = BrowserHelper.GetBrowserProperties(PDB.Helper.RaldeRenInfoHelper.RaldeRenInfo.DriversPath + "\\" + txtBrowser.Value.ToString());
            if (browserProperties != null)
            {
                txtBrowserProperties.Value = browserProperties;
            }
        }
        #endregion

        private void btnBrowseDriver_Click(object sender, System.EventArgs e)
        {
        }

        private void btnHelpCommon_Click(object sender, System.EventArgs e)
        {
            // Opens the help file under the base HelpPath at a fixed topic. Both help buttons are
            // hidden by the designer settings, so this runs only if something makes them visible.
            Help.ShowHelp(this, this.HelpPath + "\\VWNTreiber.chm", HelpNavigator.TopicId, "200100");
        }

        private void btnHelpSpezifisch_Click(object sender, System.EventArgs e)
        {
            Help.ShowHelp(this, this.HelpPath + "\\VWNTreiber.chm", HelpNavigator.TopicId, "200101");
        }

        #region Eingabe-Events Function
        /// <summary>
        /// Call only after DeleteGridRefreshEvents, or handlers stack up. txtBrowser is subscribed
        /// twice here and unsubscribed twice below; the two counts must stay matched, or a handler
        /// is left attached.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.chkEnabled.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkIsDefaultChannel.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtBrowser.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtDescription.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtDriverName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtSeparator.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtBrowser.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtBrowserProperties.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtBrowserStructurePrefix.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            this.chkEnabled.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkIsDefaultChannel.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtBrowser.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtDescription.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtDriverName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtSeparator.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtBrowser.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtBrowserProperties.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtBrowserStructurePrefix.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Dispatches on the identity of the sending control and writes the new value into the
        /// matching node field. Name, comment and browser structure prefix are validated first; the
        /// other fields are stored as entered.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl control = sender as EditControl;

            if (control != null)
            {
                if (control == this.txtName)
                {
                    try
                    {
                        // The name must pass both the generic input check against the node's table
                        // and the communicator's channel-name rule. If either fails, the control
                        // gets its previous value back. This handler is passed to
                        // TrySetEditControlPreviousValue along with that value.
                        if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Channel.Name.ClipboardName,
                            _drv.Table,
                            control.Value,
                            true) && BaseService.IsAllowedChannelName(_drv.Project.Communicator, control.Value.ToString(), true))
                        {
                            _drv.Name = (string)control.Value;
                        }
                        else
                        {
                            Global.TrySetEditControlPreviousValue(control, new ValueChangedEventHandler(TextBoxChanged), e.PreviousValue);
                        }
                    }
                    catch (System.Data.ConstraintException)
                    {                        
                        // Assigning the name can raise a data constraint violation. The user sees
                        // the "definition exists" message for the rejected name, and the control
                        // is reset to its previous value.
                        MessageBox.Show(GTH.MessageDefinitionExists((string)control.Value), GTH.MessageDefinitionExistsCaption);
                        Global.TrySetEditControlPreviousValue(control, new ValueChangedEventHandler(TextBoxChanged), e.PreviousValue);
                    }
                }
                else if (control == this.txtComment)
                {
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Channel.Comment.ClipboardName, this._drv.Table, control.Value, true))
                    {
                        _drv.Comment = (string)control.Value;
                    }
                    else
                    {
                        // A rejected comment is undone by assigning the previous value straight to
                        // the control.
                        control.Value = (string)e.PreviousValue;
                    }
                }
                else if (control == this.txtDriverName)
                {
                    // Not validated. Each change refreshes the driver background colour and the
                    // file version from the node's new driver name.
                    _drv.DriverName = (string)control.Value;
                    UpdateDeviceColor(_drv.DriverName);
                }
                else if (control == this.txtSeparator)
                {
                    _drv.Separator = (string)control.Value;
                }
                else if (control == this.txtDescription)
                {
                    _drv.Description = (string)control.Value;
                }
                else if (control == this.txtBrowser)
                {
                    _drv.Browser = (string)control.Value;
                }
                else if (control == this.txtBrowserProperties)
                {
                    _drv.BrowserProperties = (string)control.Value;
                }
                else if (control == this.txtBrowserStructurePrefix)
                {
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Channel.BrowserStructurePrefix.ClipboardName, this._drv.Table, control.Value, true))
                    {
                        _drv.BrowserStructurePrefix = (string)control.Value;
                    }
                    else
                    {
                        control.Value = (string)e.PreviousValue;
                    }
                }

            }
        }

        /// <summary>
        /// Copies the checked state straight into the matching node flag, with no validation.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                if (checkBox == this.chkEnabled)
                {
                    // Controls whether the channel definition is active.
                    _drv.DefinitionActive = checkBox.Checked;
                }
                else if (checkBox == this.chkIsDefaultChannel)
                {
                    _drv.IsDefaultChannel = checkBox.Checked;
                }
            }
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Disposes the designer components first, then detaches the handlers, then lets the base
        /// class clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }
        #endregion

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Designer layout. The separator box takes at most one character and the structure prefix
        /// at most 50. The separator, description, browser, browser properties and both version
        /// boxes are read-only, so their values change only through code and the lookup dialogs.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtSeparator = new MelveLor.Development.EditControl.EditControl();
            this.lblSeparator = new System.Windows.Forms.Label();
            this.btnDriverName = new System.Windows.Forms.Button();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.txtDescription = new MelveLor.Development.EditControl.EditControl();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtDriverName = new MelveLor.Development.EditControl.EditControl();
            this.lblDriverName = new System.Windows.Forms.Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            this.btnHelpCommon = new System.Windows.Forms.Button();
            this.btnHelpSpezifisch = new System.Windows.Forms.Button();
            this.lblBrowser = new System.Windows.Forms.Label();
            this.txtBrowser = new MelveLor.Development.EditControl.EditControl();
            this.btnSelectBrowser = new System.Windows.Forms.Button();
            this.btnBrowseDriver = new System.Windows.Forms.Button();
            this.btnBrowserProperties = new System.Windows.Forms.Button();
            this.txtBrowserProperties = new MelveLor.Development.EditControl.EditControl();
            this.lblBrowserProperties = new System.Windows.Forms.Label();
            this.txtDriverVersion = new MelveLor.Development.EditControl.EditControl();
            this.lblDriverVersion = new System.Windows.Forms.Label();
            this.txtBrowserVersion = new MelveLor.Development.EditControl.EditControl();
            this.lblBrowserVersion = new System.Windows.Forms.Label();
            this.txtBrowserStructurePrefix = new MelveLor.Development.EditControl.EditControl();
            this.lblBrowserStructurePrefix = new System.Windows.Forms.Label();
            this.chkIsDefaultChannel = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDriverName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDriverVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowserVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowserStructurePrefix)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtSeparator
            // 
            this.txtSeparator.LimitMax = 1D;
            this.txtSeparator.Location = new System.Drawing.Point(129, 150);
            this.txtSeparator.MaxLength = 1;
            this.txtSeparator.Name = "txtSeparator";
            this.txtSeparator.ReadOnly = true;
            this.txtSeparator.Size = new System.Drawing.Size(21, 20);
            this.txtSeparator.TabIndex = 20;
            this.txtSeparator.Text = "txtSeparator";
            // 
            // lblSeparator
            // 
            this.lblSeparator.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSeparator.Location = new System.Drawing.Point(2, 150);
            this.lblSeparator.Name = "lblSeparator";
            this.lblSeparator.Size = new System.Drawing.Size(126, 16);
            this.lblSeparator.TabIndex = 19;
            this.lblSeparator.Text = "_Separatorzeichen";
            this.lblSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnDriverName
            // 
            this.btnDriverName.Image = Gifs.Find;
            this.btnDriverName.Location = new System.Drawing.Point(392, 25);
            this.btnDriverName.Name = "btnDriverName";
            this.btnDriverName.Size = new System.Drawing.Size(22, 21);
            this.btnDriverName.TabIndex = 4;
            this.btnDriverName.Tag = "NO";
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Location = new System.Drawing.Point(129, 201);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(130, 17);
            this.chkEnabled.TabIndex = 23;
            this.chkEnabled.Text = "_Kommunikation aktiv";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(129, 175);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(427, 20);
            this.txtComment.TabIndex = 22;
            this.txtComment.Text = "txtComment";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(2, 175);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(126, 16);
            this.lblComment.TabIndex = 21;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDescription
            // 
            this.txtDescription.LimitMax = 255D;
            this.txtDescription.Location = new System.Drawing.Point(130, 50);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.Size = new System.Drawing.Size(427, 20);
            this.txtDescription.TabIndex = 8;
            this.txtDescription.Text = "txtDescription";
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(3, 50);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(126, 16);
            this.lblDescription.TabIndex = 7;
            this.lblDescription.Text = "_Beschreibung";
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDriverName
            // 
            this.txtDriverName.LimitMax = 255D;
            this.txtDriverName.Location = new System.Drawing.Point(130, 25);
            this.txtDriverName.Name = "txtDriverName";
            this.txtDriverName.Size = new System.Drawing.Size(257, 20);
            this.txtDriverName.TabIndex = 3;
            this.txtDriverName.Text = "txtDriverName";
            // 
            // lblDriverName
            // 
            this.lblDriverName.Location = new System.Drawing.Point(3, 25);
            this.lblDriverName.Name = "lblDriverName";
            this.lblDriverName.Size = new System.Drawing.Size(126, 16);
            this.lblDriverName.TabIndex = 2;
            this.lblDriverName.Text = "_Treibername";
            this.lblDriverName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(130, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(427, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(3, 1);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(126, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnHelpCommon
            // 
            this.btnHelpCommon.Location = new System.Drawing.Point(441, 276);
            this.btnHelpCommon.Name = "btnHelpCommon";
            this.btnHelpCommon.Size = new System.Drawing.Size(114, 25);
            this.btnHelpCommon.TabIndex = 17;
            this.btnHelpCommon.Text = "_Allgemeine Hilfe";
            this.btnHelpCommon.UseVisualStyleBackColor = true;
            this.btnHelpCommon.Visible = false;
            // 
            // btnHelpSpezifisch
            // 
            this.btnHelpSpezifisch.Location = new System.Drawing.Point(321, 276);
            this.btnHelpSpezifisch.Name = "btnHelpSpezifisch";
            this.btnHelpSpezifisch.Size = new System.Drawing.Size(114, 25);
            this.btnHelpSpezifisch.TabIndex = 16;
            this.btnHelpSpezifisch.Text = "_Spezifische Hilfe";
            this.btnHelpSpezifisch.UseVisualStyleBackColor = true;
            this.btnHelpSpezifisch.Visible = false;
            // 
            // lblBrowser
            // 
            this.lblBrowser.Location = new System.Drawing.Point(2, 75);
            this.lblBrowser.Name = "lblBrowser";
            this.lblBrowser.Size = new System.Drawing.Size(126, 16);
            this.lblBrowser.TabIndex = 9;
            this.lblBrowser.Text = "_Browser";
            this.lblBrowser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBrowser
            // 
            this.txtBrowser.LimitMax = 255D;
            this.txtBrowser.Location = new System.Drawing.Point(129, 75);
            this.txtBrowser.Name = "txtBrowser";
            this.txtBrowser.ReadOnly = true;
            this.txtBrowser.Size = new System.Drawing.Size(258, 20);
            this.txtBrowser.TabIndex = 10;
            this.txtBrowser.Text = "txtBrowser";
            // 
            // btnSelectBrowser
            // 
            this.btnSelectBrowser.Image = Gifs.Find;
            this.btnSelectBrowser.Location = new System.Drawing.Point(392, 74);
            this.btnSelectBrowser.Name = "btnSelectBrowser";
            this.btnSelectBrowser.Size = new System.Drawing.Size(22, 21);
            this.btnSelectBrowser.TabIndex = 11;
            this.btnSelectBrowser.Tag = "NO";
            // 
            // btnBrowseDriver
            // 
            this.btnBrowseDriver.Location = new System.Drawing.Point(130, 276);
            this.btnBrowseDriver.Name = "btnBrowseDriver";
            this.btnBrowseDriver.Size = new System.Drawing.Size(114, 25);
            this.btnBrowseDriver.TabIndex = 19;
            this.btnBrowseDriver.Text = "_Browsen";
            this.btnBrowseDriver.UseVisualStyleBackColor = true;
            this.btnBrowseDriver.Visible = false;
            // 
            // btnBrowserProperties
            // 
            this.btnBrowserProperties.Image = Gifs.Find;
            this.btnBrowserProperties.Location = new System.Drawing.Point(535, 124);
            this.btnBrowserProperties.Name = "btnBrowserProperties";
            this.btnBrowserProperties.Size = new System.Drawing.Size(22, 21);
            this.btnBrowserProperties.TabIndex = 18;
            this.btnBrowserProperties.Tag = "NO";
            // 
            // txtBrowserProperties
            // 
            this.txtBrowserProperties.BackColor = System.Drawing.SystemColors.Control;
            this.txtBrowserProperties.LimitMax = 255D;
            this.txtBrowserProperties.Location = new System.Drawing.Point(129, 125);
            this.txtBrowserProperties.Name = "txtBrowserProperties";
            this.txtBrowserProperties.ReadOnly = true;
            this.txtBrowserProperties.Size = new System.Drawing.Size(401, 20);
            this.txtBrowserProperties.TabIndex = 17;
            this.txtBrowserProperties.Text = "txtBrowserProperties";
            // 
            // lblBrowserProperties
            // 
            this.lblBrowserProperties.Location = new System.Drawing.Point(2, 125);
            this.lblBrowserProperties.Name = "lblBrowserProperties";
            this.lblBrowserProperties.Size = new System.Drawing.Size(126, 16);
            this.lblBrowserProperties.TabIndex = 16;
            this.lblBrowserProperties.Text = "_Browseeigenschaften";
            this.lblBrowserProperties.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDriverVersion
            // 
            this.txtDriverVersion.LimitMax = 255D;
            this.txtDriverVersion.Location = new System.Drawing.Point(483, 25);
            this.txtDriverVersion.Name = "txtDriverVersion";
            this.txtDriverVersion.ReadOnly = true;
            this.txtDriverVersion.Size = new System.Drawing.Size(74, 20);
            this.txtDriverVersion.TabIndex = 6;
            this.txtDriverVersion.TabStop = false;
            this.txtDriverVersion.Text = "txtDriverVersion";
            // 
            // lblDriverVersion
            // 
            this.lblDriverVersion.Location = new System.Drawing.Point(418, 26);
            this.lblDriverVersion.Name = "lblDriverVersion";
            this.lblDriverVersion.Size = new System.Drawing.Size(66, 16);
            this.lblDriverVersion.TabIndex = 5;
            this.lblDriverVersion.Text = "Dateiversion";
            this.lblDriverVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBrowserVersion
            // 
            this.txtBrowserVersion.LimitMax = 255D;
            this.txtBrowserVersion.Location = new System.Drawing.Point(483, 75);
            this.txtBrowserVersion.Name = "txtBrowserVersion";
            this.txtBrowserVersion.ReadOnly = true;
            this.txtBrowserVersion.Size = new System.Drawing.Size(74, 20);
            this.txtBrowserVersion.TabIndex = 13;
            this.txtBrowserVersion.TabStop = false;
            this.txtBrowserVersion.Text = "txtBrowserVersion";
            // 
            // lblBrowserVersion
            // 
            this.lblBrowserVersion.Location = new System.Drawing.Point(418, 75);
            this.lblBrowserVersion.Name = "lblBrowserVersion";
            this.lblBrowserVersion.Size = new System.Drawing.Size(66, 16);
            this.lblBrowserVersion.TabIndex = 12;
            this.lblBrowserVersion.Text = "Dateiversion";
            this.lblBrowserVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBrowserStructurePrefix
            // 
            this.txtBrowserStructurePrefix.LimitMax = 50;
            this.txtBrowserStructurePrefix.Location = new System.Drawing.Point(129, 100);
            this.txtBrowserStructurePrefix.Name = "txtBrowserStructurePrefix";
            this.txtBrowserStructurePrefix.Size = new System.Drawing.Size(427, 20);
            this.txtBrowserStructurePrefix.TabIndex = 15;
            this.txtBrowserStructurePrefix.Text = "txtBrowserStructurePrefix";
            // 
            // lblBrowserStructurePrefix
            // 
            this.lblBrowserStructurePrefix.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBrowserStructurePrefix.Location = new System.Drawing.Point(2, 100);
            this.lblBrowserStructurePrefix.Name = "lblBrowserStructurePrefix";
            this.lblBrowserStructurePrefix.Size = new System.Drawing.Size(126, 16);
            this.lblBrowserStructurePrefix.TabIndex = 14;
            this.lblBrowserStructurePrefix.Text = "_Browser Strukturprefix";
            this.lblBrowserStructurePrefix.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkIsDefaultChannel
            // 
            this.chkIsDefaultChannel.AutoSize = true;
            this.chkIsDefaultChannel.Location = new System.Drawing.Point(392, 200);
            this.chkIsDefaultChannel.Name = "chkIsDefaultChannel";
            this.chkIsDefaultChannel.Size = new System.Drawing.Size(154, 17);
            this.chkIsDefaultChannel.TabIndex = 24;
            this.chkIsDefaultChannel.Text = "_Standardkanal im Adapter";
            this.chkIsDefaultChannel.UseVisualStyleBackColor = true;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkIsDefaultChannel);
            this.Controls.Add(this.txtBrowserStructurePrefix);
            this.Controls.Add(this.lblBrowserStructurePrefix);
            this.Controls.Add(this.txtBrowserVersion);
            this.Controls.Add(this.lblBrowserVersion);
            this.Controls.Add(this.txtDriverVersion);
            this.Controls.Add(this.lblDriverVersion);
            this.Controls.Add(this.btnBrowserProperties);
            this.Controls.Add(this.txtBrowserProperties);
            this.Controls.Add(this.lblBrowserProperties);
            this.Controls.Add(this.btnBrowseDriver);
            this.Controls.Add(this.btnSelectBrowser);
            this.Controls.Add(this.btnHelpSpezifisch);
            this.Controls.Add(this.btnHelpCommon);
            this.Controls.Add(this.txtSeparator);
            this.Controls.Add(this.lblSeparator);
            this.Controls.Add(this.btnDriverName);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtBrowser);
            this.Controls.Add(this.lblBrowser);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtDriverName);
            this.Controls.Add(this.lblDriverName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(558, 217);
            ((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDriverName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDriverVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowserVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowserStructurePrefix)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
    #endregion
}
