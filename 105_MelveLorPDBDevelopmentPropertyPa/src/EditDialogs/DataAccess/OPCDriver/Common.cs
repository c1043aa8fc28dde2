/*
 * Edits one driver channel node on a property page. Assigning a DataSource detaches the field
 * handlers, fills the edit controls from the node, colours the driver name and then reattaches the
 * handlers. From then on, each edit is written straight back to the node, and leaving the page or
 * calling SaveData commits the node. Button handlers open device and browser search dialogs, read
 * browser properties from a file under the drivers path and show help topics. Disposal detaches
 * every handler this class attached.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.EditControl.Dialogs;
using MelveLor.Development.Helper;
using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.Development.Selection.Dialogs.Mnemonics;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Development.PropertyPages.Support;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver
{
    /// <summary>
    /// Field controls write into the node held in _drv, so _drv must be set through DataSource
    /// before any field handler can run.
    /// </summary>
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node being edited. It is null until DataSource receives a DRVChannelNode, and it becomes
        /// null again if DataSource receives any other object.
        /// </summary>
        private DRVChannelNode _drv = null;

        #region Designer-Erzeugter Code

        /// <summary>
        /// Disposes the designer container first, then detaches this class's handlers through
        /// DisposeObjects, and only then lets the base class dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            // Detaching runs only when disposing is true, so a finalizer pass does not touch
            // managed controls.
            DisposeObjects(disposing);

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private EditControl txtSeparator;
        private System.Windows.Forms.Label lblSeparator;
        private System.Windows.Forms.Button btnDriverName;
        private System.Windows.Forms.CheckBox chkEnabled;
        private EditControl txtComment;
        private System.Windows.Forms.Label lblComment;
        private EditControl txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private EditControl txtDriverName;
        private System.Windows.Forms.Label lblDriverName;
        private EditControl txtName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Button btnHelpCommon;
        private System.Windows.Forms.Button btnHelpSpezifisch;
        private System.Windows.Forms.Label lblBrowser;
        private EditControl txtBrowser;
        private System.Windows.Forms.Button btnSelectBrowser;
        private System.Windows.Forms.Button btnBrowseDriver;
        private System.Windows.Forms.Button btnBrowserProperties;
        private EditControl txtBrowserProperties;
        private System.Windows.Forms.Label lblBrowserProperties;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtSeparator = new EditControl();
            this.lblSeparator = new System.Windows.Forms.Label();
            this.btnDriverName = new System.Windows.Forms.Button();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.txtComment = new EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.txtDescription = new EditControl();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtDriverName = new EditControl();
            this.lblDriverName = new System.Windows.Forms.Label();
            this.txtName = new EditControl();
            this.lblName = new System.Windows.Forms.Label();
            this.btnHelpCommon = new System.Windows.Forms.Button();
            this.btnHelpSpezifisch = new System.Windows.Forms.Button();
            this.lblBrowser = new System.Windows.Forms.Label();
            this.txtBrowser = new EditControl();
            this.btnSelectBrowser = new System.Windows.Forms.Button();
            this.btnBrowseDriver = new System.Windows.Forms.Button();
            this.btnBrowserProperties = new System.Windows.Forms.Button();
            this.txtBrowserProperties = new EditControl();
            this.lblBrowserProperties = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDriverName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtSeparator
            // 
            this.txtSeparator.LimitMax = 1D;
            this.txtSeparator.Location = new System.Drawing.Point(129, 125);
            this.txtSeparator.MaxLength = 1;
            this.txtSeparator.Name = "txtSeparator";
            this.txtSeparator.ReadOnly = true;
            this.txtSeparator.Size = new System.Drawing.Size(21, 20);
            this.txtSeparator.TabIndex = 12;
            this.txtSeparator.Text = "txtSeparator";
            // 
            // lblSeparator
            // 
            this.lblSeparator.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSeparator.Location = new System.Drawing.Point(2, 125);
            this.lblSeparator.Name = "lblSeparator";
            this.lblSeparator.Size = new System.Drawing.Size(126, 16);
            this.lblSeparator.TabIndex = 11;
            this.lblSeparator.Text = "_Separatorzeichen";
            this.lblSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnDriverName
            // 
            this.btnDriverName.Image = Gifs.Find;
            this.btnDriverName.Location = new System.Drawing.Point(535, 24);
            this.btnDriverName.Name = "btnDriverName";
            this.btnDriverName.Size = new System.Drawing.Size(22, 21);
            this.btnDriverName.TabIndex = 4;
            this.btnDriverName.Tag = "NO";
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Location = new System.Drawing.Point(129, 176);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(130, 17);
            this.chkEnabled.TabIndex = 15;
            this.chkEnabled.Text = "_Kommunikation aktiv";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(129, 150);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(427, 20);
            this.txtComment.TabIndex = 14;
            this.txtComment.Text = "txtComment";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(2, 150);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(126, 16);
            this.lblComment.TabIndex = 13;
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
            this.txtDescription.TabIndex = 6;
            this.txtDescription.Text = "txtDescription";
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(3, 50);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(126, 16);
            this.lblDescription.TabIndex = 5;
            this.lblDescription.Text = "_Beschreibung";
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDriverName
            // 
            this.txtDriverName.LimitMax = 255D;
            this.txtDriverName.Location = new System.Drawing.Point(130, 25);
            this.txtDriverName.Name = "txtDriverName";
            this.txtDriverName.Size = new System.Drawing.Size(402, 20);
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
            this.btnHelpCommon.Location = new System.Drawing.Point(442, 197);
            this.btnHelpCommon.Name = "btnHelpCommon";
            this.btnHelpCommon.Size = new System.Drawing.Size(114, 25);
            this.btnHelpCommon.TabIndex = 17;
            this.btnHelpCommon.Text = "_Allgemeine Hilfe";
            this.btnHelpCommon.UseVisualStyleBackColor = true;
            this.btnHelpCommon.Visible = false;
            // 
            // btnHelpSpezifisch
            // 
            this.btnHelpSpezifisch.Location = new System.Drawing.Point(322, 197);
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
            this.txtBrowser.Size = new System.Drawing.Size(402, 20);
            this.txtBrowser.TabIndex = 10;
            this.txtBrowser.Text = "txtBrowser";
            // 
            // btnSelectBrowser
            // 
            this.btnSelectBrowser.Image = Gifs.Find;
            this.btnSelectBrowser.Location = new System.Drawing.Point(535, 74);
            this.btnSelectBrowser.Name = "btnSelectBrowser";
            this.btnSelectBrowser.Size = new System.Drawing.Size(22, 21);
            this.btnSelectBrowser.TabIndex = 18;
            this.btnSelectBrowser.Tag = "NO";
            // 
            // btnBrowseDriver
            // 
            this.btnBrowseDriver.Location = new System.Drawing.Point(129, 197);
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
            this.btnBrowserProperties.Location = new System.Drawing.Point(535, 99);
            this.btnBrowserProperties.Name = "btnBrowserProperties";
            this.btnBrowserProperties.Size = new System.Drawing.Size(22, 21);
            this.btnBrowserProperties.TabIndex = 25;
            this.btnBrowserProperties.Tag = "NO";
            // 
            // txtBrowserProperties
            // 
            this.txtBrowserProperties.BackColor = System.Drawing.SystemColors.Control;
            this.txtBrowserProperties.LimitMax = 255D;
            this.txtBrowserProperties.Location = new System.Drawing.Point(129, 100);
            this.txtBrowserProperties.Name = "txtBrowserProperties";
            this.txtBrowserProperties.ReadOnly = true;
            this.txtBrowserProperties.Size = new System.Drawing.Size(401, 20);
            this.txtBrowserProperties.TabIndex = 24;
            this.txtBrowserProperties.Text = "txtBrowserProperties";
            // 
            // lblBrowserProperties
            // 
            this.lblBrowserProperties.Location = new System.Drawing.Point(2, 100);
            this.lblBrowserProperties.Name = "lblBrowserProperties";
            this.lblBrowserProperties.Size = new System.Drawing.Size(126, 16);
            this.lblBrowserProperties.TabIndex = 23;
            this.lblBrowserProperties.Text = "_Browseeigenschaften";
            this.lblBrowserProperties.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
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
            this.Size = new System.Drawing.Size(558, 193);
            ((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDriverName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Klassenkonstruktoren und -destruktor

        /// <summary>
        /// InitializeComponent must run before CreateEvents because it creates the buttons that
        /// CreateEvents subscribes to. The field change handlers are attached later, once
        /// DataSource supplies a node.
        /// </summary>
        public Common() : base()
        {
            // Notwendig für den Windows Form-Designer.
            //
            InitializeComponent();
            //
            CreateEvents();
            //
        }

        /// <summary>
        /// Attaches only the button click handlers. These stay attached for the lifetime of the
        /// page, independent of which node is loaded.
        /// </summary>
        private void CreateEvents()
        {
            this.btnDriverName.Click += new System.EventHandler(btnDriverName_Click);
            this.btnSelectBrowser.Click += new System.EventHandler(btnSelectBrowser_Click);
            this.btnHelpCommon.Click += new System.EventHandler(btnHelpCommon_Click);
            this.btnHelpSpezifisch.Click += new System.EventHandler(btnHelpSpezifisch_Click);
            this.btnBrowseDriver.Click += new System.EventHandler(btnBrowseDriver_Click);
            this.btnBrowserProperties.Click += new System.EventHandler(this.btnBrowserProperties_Click);
        }
        /// <summary>
        /// Removes the button handlers and then the field handlers. Removing a delegate that was
        /// never added leaves the event unchanged, so this also works when no DataSource was ever
        /// set.
        /// </summary>
        private void DeleteEvents()
        {
            this.btnDriverName.Click -= new System.EventHandler(btnDriverName_Click);
            this.btnBrowseDriver.Click -= new System.EventHandler(btnBrowseDriver_Click);
            this.btnHelpCommon.Click -= new System.EventHandler(btnHelpCommon_Click);
            this.btnHelpSpezifisch.Click -= new System.EventHandler(btnHelpSpezifisch_Click);
            this.btnSelectBrowser.Click -= new System.EventHandler(btnSelectBrowser_Click);
            this.btnBrowserProperties.Click -= new System.EventHandler(this.btnBrowserProperties_Click);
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

        #region Methoden fuer die Dialogsteuerung / Interface-Member
        /// <summary>
        /// Disables controls by key. Only the keys Name, DriverName, Separator, Comment and Enabled
        /// are handled, and any other key is ignored. For example, the array {"Name", "Browser"}
        /// disables only txtName. Labels, the browser fields and the buttons are never affected.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string item in disableControls)
            {
                switch (item)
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
                }
            }
        }

        /// <summary>
        /// Uses the same five keys as SetControlsDisabled but hides the controls instead. The
        /// matching labels and buttons stay visible, so hiding DriverName still leaves
        /// lblDriverName and btnDriverName on the page.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string item in InvisibleControls)
            {
                switch (item)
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
                }
            }
        }
        #endregion
        #region IPropertyDialog Members
        /// <summary>
        /// Page title, looked up under the fixed key "grpStandard" through the base class text
        /// lookup.
        /// </summary>
        public string Caption
        {
            get
            {
                return GetMyText("grpStandard");
            }
        }

        /// <summary>
        /// Write-only. Assigning anything other than a DRVChannelNode clears _drv and leaves the
        /// handlers detached, while the controls keep showing the previous node's values.
        /// </summary>
        public object DataSource
        {
            set
            {
                this._drv = value as DRVChannelNode;
                // Handlers are detached first for two reasons. Loading the new node must not write
                // values back into it, and a repeated assignment must not subscribe the same
                // handlers twice.
                this.DeleteGridRefreshEvents();
                if (_drv != null)
                {

                    // Creates the driver helper from the node's configuration before the page is
                    // filled. btnDriverName_Click later reaches this helper through
                    // DriverHelper.Instance.
                    DriverHelper.CreateInstance(this._drv.DriverConfiguration);
                    InitMe();

                    txtName.Value = CGlobal.GetStringValue(_drv.Name);
                    txtDriverName.Value = CGlobal.GetStringValue(_drv.DriverName);
                    txtDescription.Value = CGlobal.GetStringValue(_drv.Description);
                    txtSeparator.Value = CGlobal.GetStringValue(_drv.Separator);
                    txtComment.Value = CGlobal.GetStringValue(_drv.Comment);
                    chkEnabled.Checked = _drv.DefinitionActive;
                    txtBrowser.Value = CGlobal.GetStringValue(_drv.Browser);
                    txtBrowserProperties.Value = CGlobal.GetStringValue(_drv.BrowserProperties);
                    // Colours the driver name box from the name just loaded, so a missing device
                    // is marked as soon as the page opens.
                    UpdateDeviceColor(_drv.DriverName);

                    // Handlers are reattached only after every control holds the node's value.
                    // From here on, each edit reaches the node.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Commits the pending edits on the node. It does nothing when no node is loaded.
        /// </summary>
        public void SaveData()
        {
            if (_drv != null)
            {
                _drv.ApplyChanges();
            }
        }
        #endregion

        #region Local private methods and events
        /// <summary>
        /// Each time focus leaves the page, the node's changes are committed before the base
        /// handling runs.
        /// </summary>
        protected override void OnLeave(System.EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        private void InitMe()
        {
        }

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        /// <summary>
        /// Sets the driver name background from DevicesHelper2, passing the node type, the device
        /// name and SystemColors.Window as the colour to fall back on.
        /// </summary>
        private void UpdateDeviceColor(string deviceName)
        {
            txtDriverName.BackColor = DevicesHelper2.GetDeviceNotExistsColor(_drv.Type, deviceName, SystemColors.Window);
        }

        /// <summary>
        /// Opens the device search for the node's project and type. The fields are updated only
        /// when the dialog returns true and a device was picked.
        /// </summary>
        private void btnDriverName_Click(object sender, EventArgs e)
        {
            using (FSearchDevice fSearchDevice = new FSearchDevice())
            {
                if (fSearchDevice.ShowDialog(_drv.Project.ProjectInfo, _drv.Type))
                {
                    if (fSearchDevice.DeviceProperties != null)
                    {
                        // The old name is compared before it is overwritten. Picking "DRV1" while
                        // "DRV1" is already shown leaves driverhaschanged false, so
                        // DriverHasChanged is not called.
                        bool driverhaschanged = false;
                        if (txtDriverName.Value.ToString() != fSearchDevice.DeviceProperties.Name)
                        {
                            driverhaschanged = true;
                        }

                        // Description is taken from the picked device as well, although the user
                        // cannot type into that box because it is read-only.
                        txtDriverName.Value = fSearchDevice.DeviceProperties.Name;
                        txtDescription.Value = fSearchDevice.DeviceProperties.Description;
                        // An existing browser entry is kept. Only an empty value, or a null value
                        // that Convert.ToString turns into an empty string, is replaced by the
                        // device's browser file.
                        if (Convert.ToString(txtBrowser.Value) == null || Convert.ToString(txtBrowser.Value).Length == 0)
                        {
                            txtBrowser.Value = fSearchDevice.DeviceProperties.BrowserFile;
                        }
                        if (driverhaschanged)
                        {
                            DriverHelper.Instance.DriverHasChanged();
                            // This reads _drv.DriverName rather than the text box, so the colour
                            // follows whatever the TextBoxChanged handler wrote into the node.
                            UpdateDeviceColor(_drv.DriverName);
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Opens the browser search with a null argument. Only BrowserFile is taken from the
        /// result, and the dialog is disposed explicitly afterwards.
        /// </summary>
        private void btnSelectBrowser_Click(object sender, EventArgs e)
        {
            FSearchBrowser fSearchBrowser = new FSearchBrowser();

            if (fSearchBrowser.ShowDialog((string)null))
            {
                if (fSearchBrowser.BrowseProperties != null)
                {
                    txtBrowser.Value = fSearchBrowser.BrowseProperties.BrowserFile;
                }
            }
            fSearchBrowser.Dispose();
            fSearchBrowser = null;
        }

        private void btnBrowserProperties_Click(object sender, EventArgs e)
        {
            // The properties file path is the drivers path, a backslash and the browser file name,
            // for example DriversPath\x.brw when the browser value is x.brw. A null result leaves
            // the current text unchanged.
            string browserProperties = BrowserHelper.GetBrowserProperties(RaldeRenInfoHelper.RaldeRenInfo.DriversPath + "\\" + txtBrowser.Value.ToString());
            if (browserProperties != null)
            {
                txtBrowserProperties.Value = browserProperties;
            }
        }

        private void btnBrowseDriver_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the driver help file in HelpPath at a fixed topic id. This button is hidden by the
        /// designer, so it can only be reached if code makes it visible.
        /// </summary>
        private void btnHelpCommon_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, this.HelpPath + "\\VWNTreiber.chm", HelpNavigator.TopicId, "200100");
        }

        /// <summary>
        /// Same help file as the general help button, at a different topic id. It is also hidden by
        /// the designer.
        /// </summary>
        private void btnHelpSpezifisch_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, this.HelpPath + "\\VWNTreiber.chm", HelpNavigator.TopicId, "200101");
        }

        /// <summary>
        /// Every field control is routed either to TextBoxChanged or to CheckBoxChanged. Call this
        /// only after _drv has been set, because both handlers dereference it.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            //Checkboxes
            this.chkEnabled.CheckedChanged += new System.EventHandler(CheckBoxChanged);
            //EditControls
            this.txtName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtComment.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtBrowser.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtDescription.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtDriverName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtSeparator.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtBrowser.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtBrowserProperties.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        /// Mirror of CreateGridRefreshEvents. It is called both before each load and during
        /// disposal.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            //Checkboxes
            this.chkEnabled.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
            //EditControls
            this.txtName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtComment.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtBrowser.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtDescription.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtDriverName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtSeparator.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtBrowser.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtBrowserProperties.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        /// Finds the node property to update by comparing the sender with each field control. A
        /// sender that is not an EditControl is ignored.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl tbChanged = sender as EditControl;
            if (tbChanged != null)
            {

                if (tbChanged == this.txtName)
                {
                    try
                    {
                        // A new name is checked against the node's table. If IsInputAllowed
                        // rejects it, the box is reset to the previous value and the node is left
                        // unchanged.
                        if (Global.IsInputAllowed(
                                             "Name"
                                             , _drv.Table
                                             , tbChanged.Value
                                             , true
                                             )
                            )
                        {
                            _drv.Name = (string)tbChanged.Value;
                        }
                        else
                        {
                            tbChanged.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (System.Data.ConstraintException)
                    {
                        // A ConstraintException raised while setting the name reports that the
                        // definition already exists and restores the previous value in the box.
                        MessageBox.Show(GTH.MessageDefinitionExists((string)tbChanged.Value), GTH.MessageDefinitionExistsCaption);
                        tbChanged.Value = (string)e.PreviousValue;
                    }
                }
                else if (tbChanged == this.txtComment)
                {
                    _drv.Comment = (string)tbChanged.Value;
                }
                else if (tbChanged == this.txtDriverName)
                {
                    // The device colour is refreshed on every driver name edit, so typing an
                    // unknown name marks it immediately.
                    _drv.DriverName = (string)tbChanged.Value;
                    UpdateDeviceColor(_drv.DriverName);
                }
                else if (tbChanged == this.txtSeparator)
                {
                    _drv.Separator = (string)tbChanged.Value;
                }
                else if (tbChanged == this.txtDescription)
                {
                    _drv.Description = (string)tbChanged.Value;
                }
                else if (tbChanged == this.txtBrowser)
                {
                    _drv.Browser = (string)tbChanged.Value;
                }
                else if (tbChanged == this.txtBrowserProperties)
                {
                    _drv.BrowserProperties = (string)tbChanged.Value;
                }
            }
        }

        /// <summary>
        /// Copies the check state into DefinitionActive. chkEnabled is the only checkbox wired to
        /// this handler.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox cbChanged = sender as CheckBox;
            if (cbChanged != null)
            {
                if (cbChanged == this.chkEnabled)
                {
                    _drv.DefinitionActive = cbChanged.Checked;
                }
            }
        }
        #endregion
    }
}
