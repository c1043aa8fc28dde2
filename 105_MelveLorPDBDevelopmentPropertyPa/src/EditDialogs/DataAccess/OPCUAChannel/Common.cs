/*
 * Edits the common settings of an OPC UA channel node and keeps a shared XML driver configuration
 * for it. Assigning DataSource builds a new DriverHelper singleton over the node's
 * OpcConfiguration document, then fills the controls with the node's values while the change
 * handlers are detached. Once the handlers are attached again, each edit is written straight onto
 * the node. SaveData commits the node through ApplyChanges when focus leaves the page and after a
 * server change. Choosing a different server can clear the configuration's driver sections through
 * DriverHelper.DriverHasChanged, which then notifies DriverChanged subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Helper;
using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
    /// <summary>
    /// User control that binds one OPCUAChannelNode to its edit controls; it has no effect until
    /// DataSource receives such a node.
    /// </summary>
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node being edited; it stays null until DataSource gets an OPCUAChannelNode, and the
        /// change and button handlers read it without checking for null.
        /// </summary>
        private OPCUAChannelNode _opc = null;
        private IContainer components = null;

        private System.Windows.Forms.Label lblName;
        private EditControl txtName;
        private EditControl txtOPCServerName;
        private System.Windows.Forms.Label lblOPCServerName;
        private EditControl txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private EditControl txtComment;
        private System.Windows.Forms.Label lblComment;
        private CheckBox chkEnabled;
        private Button btnOPCServerName;
        private EditControl txtSeparator;
        private Label lblSeparator;
        private Button btnBrowserProperties;
        private EditControl txtBrowserProperties;
        private Label lblBrowserProperties;
        private Button btnSelectBrowser;
        private EditControl txtBrowser;
        private Label lblBrowser;
        private EditControl txtComputerName;
        private Label lblComputerName;

        /// <summary>
        /// InitializeComponent must run first because CreateEvents hooks the buttons it creates.
        /// The value-change handlers are attached only later, by the DataSource setter.
        /// </summary>
        public Common()
        {
            InitializeComponent();
            InitTagProperties();
            CreateEvents();
        }

        private void CreateEvents()
        {
            btnOPCServerName.Click += new EventHandler(btnOPCServerName_Click);
            btnSelectBrowser.Click += new EventHandler(btnSelectBrowser_Click);
            btnBrowserProperties.Click += new EventHandler(btnBrowserProperties_Click);
        }
        /// <summary>
        /// Also detaches the value-change handlers. Removing a delegate that was never attached
        /// does nothing in .NET, so this is harmless if DataSource was never set.
        /// </summary>
        private void DeleteEvents()
        {
            btnOPCServerName.Click -= new EventHandler(btnOPCServerName_Click);
            btnSelectBrowser.Click -= new EventHandler(btnSelectBrowser_Click);
            btnBrowserProperties.Click -= new EventHandler(btnBrowserProperties_Click);

            DeleteGridRefreshEvents();

        }
        /// <summary>
        /// Called from Dispose; handlers are unhooked only on explicit disposal, not when
        /// finalizing.
        /// </summary>
        private void DisposeObjects(Boolean disposing)
        {
            if (disposing)
            {
                this.DeleteEvents();
            }
        }
        /// <summary>
        /// Names are matched exactly, and unknown names fall to default and are ignored. For
        /// example, {"Name", "Foo"} disables only txtName. Only these five names have any effect.
        /// </summary>
        internal void SetControlsDisabled(String[] disableControls)
        {
            foreach (String control in disableControls)
            {
                switch (control)
                {
                    case "Name":
                        this.txtName.Enabled = false;
                        break;
                    case "OPCServerName":
                        this.txtOPCServerName.Enabled = false;
                        break;
                    case "Separator":
                        txtSeparator.Enabled = false;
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
        /// Uses the same five names as SetControlsDisabled; it hides only the input control of each
        /// matched name.
        /// </summary>
        internal void SetControlsInvisible(String[] InvisibleControls)
        {
            foreach (String control in InvisibleControls)
            {
                switch (control)
                {
                    case "Name":
                        this.txtName.Visible = false;
                        break;
                    case "OPCServerName":
                        this.txtOPCServerName.Visible = false;
                        break;
                    case "Separator":
                        txtSeparator.Visible = false;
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

        #region internal property

        /// <summary>
        /// Page title text, looked up through the base class's GetText under the key "grpStandard".
        /// </summary>
        public String Caption
        {
            get
            {
                return GetMyText("grpStandard");
            }
        }

        #endregion

        #region IPropertyDialog

        /// <summary>
        /// Write-only binding point. A value that is not an OPCUAChannelNode sets _opc to null and
        /// leaves the controls as they were, which turns later SaveData calls into no-ops.
        /// </summary>
        public Object DataSource
        {
            set
            {
                _opc = value as OPCUAChannelNode;

                if (_opc != null)
                {
                    // neuen Treiber einlesen
                    DriverHelper.CreateInstance(_opc.OpcConfiguration);

                    // Detaching first means filling the controls cannot write back into the node.
                    // It also stops a second DataSource assignment from attaching each handler
                    // twice, which would run every write-back twice.
                    DeleteGridRefreshEvents();
                    InitMe();
                    txtName.Value = CGlobal.GetStringValue(_opc.Name);
                    txtOPCServerName.Value = CGlobal.GetStringValue(_opc.OPCServerName);
                    txtComputerName.Value = CGlobal.GetStringValue(_opc.ComputerName);
                    txtDescription.Value = CGlobal.GetStringValue(_opc.Description);
                    txtSeparator.Value = CGlobal.GetStringValue(_opc.Separator);
                    txtComment.Value = CGlobal.GetStringValue(_opc.Comment);
                    chkEnabled.Checked = _opc.DefinitionActive;
                    txtBrowser.Value = CGlobal.GetStringValue(_opc.Browser);
                    txtBrowserProperties.Value = CGlobal.GetStringValue(_opc.BrowserProperties);

                    // Attached only after every control holds the node's value, so from here on
                    // each user edit goes straight to the matching node property.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Commits the changes already written into the node; the per-field handlers only set
        /// properties, and ApplyChanges makes them final. It does nothing when no node is bound.
        /// </summary>
        public void SaveData()
        {
            if (_opc != null)
            {
                _opc.ApplyChanges();
            }
        }

        #endregion

        #region event procedures

        /// <summary>
        /// Lets the user pick a server from the device search dialog, then copies its name,
        /// description and browser file into the controls. Because the controls' handlers write
        /// these values into the node, the node reflects the new server before SaveData runs.
        /// </summary>
        private void btnOPCServerName_Click(Object sender, System.EventArgs e)
        {
            // Classified before the dialog opens, because setting txtOPCServerName below
            // overwrites the node's OPCServerName with the new name.
            Boolean isMelveLorDataAccessServer = DevicesHelper2.IsMelveLorOPCServer(this._opc.OPCServerName);

            FSearchDevice Form = new FSearchDevice();
            // Nothing changes unless the dialog returns true and supplies DeviceProperties.
            if (Form.ShowDialog(this._opc.Project.ProjectInfo, this._opc.Type, true))
            {
                //In die OPC Node schreiben und den Treiber neu einlesen 
                if (Form.DeviceProperties != null)
                {
                    Boolean changedValue = false;
                    // If the same server is chosen again, the fields are still refreshed, but
                    // changedValue stays false. The driver configuration is then left untouched
                    // and SaveData is not called.
                    if (this.txtOPCServerName.Value.ToString() != Form.DeviceProperties.Name)
                    {
                        changedValue = true;
                    }

                    this.txtOPCServerName.Value = Form.DeviceProperties.Name; //ProgId
                    // The browser properties field is filled with the device name, the same value
                    // as the server name field.
                    this.txtBrowserProperties.Value = Form.DeviceProperties.Name;  //Browser Name
                    this.txtDescription.Value = Form.DeviceProperties.Description;
                    this.txtBrowser.Value = Form.DeviceProperties.BrowserFile;

                    //es kann nur einen Treiber geben, diesen neu einlesen
                    if (changedValue)
                    {
                        // The driver section is cleared in two cases. The first is when the new
                        // server's result from IsMelveLorOPCServer matches the old one. The
                        // second is when that result differs but the new server brings a non-empty
                        // DevelopmentFile. A differing result without a development file keeps the
                        // existing configuration.
                        if (DevicesHelper2.IsMelveLorOPCServer(Form.DeviceProperties.Name) != isMelveLorDataAccessServer)
                        {
                            if (Form.DeviceProperties.DevelopmentFile != null && Form.DeviceProperties.DevelopmentFile.Length != 0)
                            {
                                DriverHelper.Instance.DriverHasChanged();
                            }
                        }
                        else
                        {
                            DriverHelper.Instance.DriverHasChanged();
                        }
                        // Runs only when the server name changed, after any clearing of driver
                        // sections, so the node and configuration are committed together.
                        SaveData();
                    }
                }
            }
        }
        /// <summary>
        /// Only the browser file changes here; the txtBrowser handler writes it to the node, and
        /// the using block disposes the dialog whether or not it was accepted.
        /// </summary>
        private void btnSelectBrowser_Click(Object sender, EventArgs e)
        {
            using (FSearchBrowser Form = new FSearchBrowser())
            {
                if (Form.ShowDialog(null))
                {
                    // es wurde ein neuer Browser ausgewählt, dann diesen anzeigen und schreiben
                    if (Form.BrowseProperties != null)
                    {
                        txtBrowser.Value = Form.BrowseProperties.BrowserFile;
                    }
                }
            }
        }
        /// <summary>
        /// Builds the path from DriversPath, a backslash and the current browser file, so
        /// DriversPath D and browser file f give "D\f". A null result from the editor leaves the
        /// field and the node as they were.
        /// </summary>
        private void btnBrowserProperties_Click(Object sender, EventArgs e)
        {
            //ruft einen speziellen Editor auf

            string browserProperties = BrowserHelper.GetBrowserProperties(MelveLor.PDB.Helper.RaldeRenInfoHelper.RaldeRenInfo.DriversPath + "\\" + (this.txtBrowser.Value).ToString());
            if (browserProperties != null)
            {
                txtBrowserProperties.Value = browserProperties;
            }

        }

        #endregion

        #region private procedures

        private void InitTagProperties()
        {
        }
        private void InitMe()
        {
        }
        private String GetMyText(String name)
        {
            return GetText(name);
        }
        #endregion

        /// <summary>
        /// Saving before base.OnLeave means handlers of the Leave event already see the applied
        /// node.
        /// </summary>
        protected override void OnLeave(System.EventArgs e)
        {
            SaveData();

            base.OnLeave(e);
        }

        /// <summary>
        /// Routes the eight edit controls to TextBoxChanged and the checkbox to CheckBoxChanged;
        /// those handlers tell the controls apart by comparing the sender with each field.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.chkEnabled.CheckedChanged += new System.EventHandler(CheckBoxChanged);
            this.txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtComputerName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtSeparator.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtDescription.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtOPCServerName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtBrowser.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtBrowserProperties.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Must remove exactly the set attached in CreateGridRefreshEvents, or a later DataSource
        /// assignment would leave a handler attached twice.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.chkEnabled.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
            this.txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtOPCServerName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtComputerName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtDescription.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtSeparator.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtBrowser.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtBrowserProperties.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Copies the changed control's value onto the matching node property, comparing references
        /// to pick the property. A sender that is not an EditControl is ignored, and only the name
        /// field is validated.
        /// </summary>
        private void TextBoxChanged(Object sender, ValueChangedEventArgs e)
        {

            EditControl control = sender as EditControl;

            if (control != null)
            {
                if (control == this.txtName)
                {
                    // Assigning Name can throw System.Data.ConstraintException when the new name
                    // breaks a constraint of the node's table, such as a unique name. The catch
                    // then reports the existing definition and puts back the previous text.
                    try
                    {
                        // If Global.IsInputAllowed rejects the value, the control shows its
                        // previous value again and the node keeps its old name.
                        if (Global.IsInputAllowed("Name", this._opc.Table, control.Value, true))
                        {
                            this._opc.Name = (string)control.Value;
                        }
                        else
                        {
                            control.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (System.Data.ConstraintException)
                    {
                        System.Windows.Forms.MessageBox.Show(GTH.MessageDefinitionExists((string)control.Value), GTH.MessageDefinitionExistsCaption);
                        control.Value = (string)e.PreviousValue;
                    }				
                }
                else if (control == this.txtComment)
                {
                    this._opc.Comment = (string)control.Value;
                }
                else if (control == this.txtComputerName)
                {
                    this._opc.ComputerName = (string)control.Value;
                }
                else if (control == this.txtDescription)
                {
                    this._opc.Description = (string)control.Value;
                }
                else if (control == this.txtOPCServerName)
                {

                    this._opc.OPCServerName = (string)control.Value;

                }
                else if (control == this.txtSeparator)
                {
                    this._opc.Separator = (string)control.Value;
                }
                else if (control == this.txtBrowser)
                {
                    this._opc.Browser = (string)control.Value;
                }
                else if (control == this.txtBrowserProperties)
                {
                    this._opc.BrowserProperties = (string)control.Value;
                }
            }
        }
        /// <summary>
        /// Copies the checked state into DefinitionActive; the sender check guards against other
        /// checkboxes being routed here.
        /// </summary>
        private void CheckBoxChanged(Object sender, System.EventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;

            if (checkbox != null)
            {
                if (checkbox == this.chkEnabled)
                {
                    this._opc.DefinitionActive = checkbox.Checked;
                }
            }
        }

        /// <summary>
        /// Releases designer components, then unhooks this control's handlers, and only then lets
        /// the base class dispose the child controls.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Dispose specific objects
            this.DisposeObjects(disposing);

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.txtOPCServerName = new MelveLor.Development.EditControl.EditControl();
            this.lblOPCServerName = new System.Windows.Forms.Label();
            this.txtDescription = new MelveLor.Development.EditControl.EditControl();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.btnOPCServerName = new System.Windows.Forms.Button();
            this.txtSeparator = new MelveLor.Development.EditControl.EditControl();
            this.lblSeparator = new System.Windows.Forms.Label();
            this.btnBrowserProperties = new System.Windows.Forms.Button();
            this.txtBrowserProperties = new MelveLor.Development.EditControl.EditControl();
            this.lblBrowserProperties = new System.Windows.Forms.Label();
            this.btnSelectBrowser = new System.Windows.Forms.Button();
            this.txtBrowser = new MelveLor.Development.EditControl.EditControl();
            this.lblBrowser = new System.Windows.Forms.Label();
            this.txtComputerName = new MelveLor.Development.EditControl.EditControl();
            this.lblComputerName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOPCServerName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(3, 1);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(121, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(125, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(428, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // txtOPCServerName
            // 
            this.txtOPCServerName.LimitMax = 255D;
            this.txtOPCServerName.Location = new System.Drawing.Point(125, 25);
            this.txtOPCServerName.Name = "txtOPCServerName";
            this.txtOPCServerName.Size = new System.Drawing.Size(401, 20);
            this.txtOPCServerName.TabIndex = 3;
            this.txtOPCServerName.Text = "txtOPCServerName";
            // 
            // lblOPCServerName
            // 
            this.lblOPCServerName.Location = new System.Drawing.Point(3, 26);
            this.lblOPCServerName.Name = "lblOPCServerName";
            this.lblOPCServerName.Size = new System.Drawing.Size(121, 16);
            this.lblOPCServerName.TabIndex = 2;
            this.lblOPCServerName.Text = "_OPCServerName";
            this.lblOPCServerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDescription
            // 
            this.txtDescription.LimitMax = 255D;
            this.txtDescription.Location = new System.Drawing.Point(125, 50);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.Size = new System.Drawing.Size(428, 20);
            this.txtDescription.TabIndex = 6;
            this.txtDescription.Text = "txtDescription";
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(3, 51);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(121, 16);
            this.lblDescription.TabIndex = 5;
            this.lblDescription.Text = "_Beschreibung";
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(125, 175);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(428, 20);
            this.txtComment.TabIndex = 18;
            this.txtComment.Text = "txtComment";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(3, 177);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(121, 14);
            this.lblComment.TabIndex = 17;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Location = new System.Drawing.Point(125, 201);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(130, 17);
            this.chkEnabled.TabIndex = 19;
            this.chkEnabled.Text = "_Kommunikation aktiv";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // btnOPCServerName
            // 
            this.btnOPCServerName.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnOPCServerName.Location = new System.Drawing.Point(532, 25);
            this.btnOPCServerName.Name = "btnOPCServerName";
            this.btnOPCServerName.Size = new System.Drawing.Size(22, 21);
            this.btnOPCServerName.TabIndex = 4;
            this.btnOPCServerName.Tag = "NO";
            // 
            // txtSeparator
            // 
            this.txtSeparator.BackColor = System.Drawing.SystemColors.Control;
            this.txtSeparator.LimitMax = 1D;
            this.txtSeparator.Location = new System.Drawing.Point(125, 150);
            this.txtSeparator.MaxLength = 1;
            this.txtSeparator.Name = "txtSeparator";
            this.txtSeparator.ReadOnly = true;
            this.txtSeparator.Size = new System.Drawing.Size(21, 20);
            this.txtSeparator.TabIndex = 16;
            this.txtSeparator.Text = "txtSeparator";
            // 
            // lblSeparator
            // 
            this.lblSeparator.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSeparator.Location = new System.Drawing.Point(2, 151);
            this.lblSeparator.Name = "lblSeparator";
            this.lblSeparator.Size = new System.Drawing.Size(121, 14);
            this.lblSeparator.TabIndex = 15;
            this.lblSeparator.Text = "_Separatorzeichen";
            this.lblSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnBrowserProperties
            // 
            this.btnBrowserProperties.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnBrowserProperties.Location = new System.Drawing.Point(532, 125);
            this.btnBrowserProperties.Name = "btnBrowserProperties";
            this.btnBrowserProperties.Size = new System.Drawing.Size(22, 21);
            this.btnBrowserProperties.TabIndex = 14;
            this.btnBrowserProperties.Tag = "NO";
            // 
            // txtBrowserProperties
            // 
            this.txtBrowserProperties.BackColor = System.Drawing.SystemColors.Control;
            this.txtBrowserProperties.LimitMax = 255D;
            this.txtBrowserProperties.Location = new System.Drawing.Point(125, 125);
            this.txtBrowserProperties.Name = "txtBrowserProperties";
            this.txtBrowserProperties.ReadOnly = true;
            this.txtBrowserProperties.Size = new System.Drawing.Size(401, 20);
            this.txtBrowserProperties.TabIndex = 13;
            this.txtBrowserProperties.Text = "txtBrowserProperties";
            // 
            // lblBrowserProperties
            // 
            this.lblBrowserProperties.Location = new System.Drawing.Point(-2, 125);
            this.lblBrowserProperties.Name = "lblBrowserProperties";
            this.lblBrowserProperties.Size = new System.Drawing.Size(126, 16);
            this.lblBrowserProperties.TabIndex = 12;
            this.lblBrowserProperties.Text = "_Browseeigenschaften";
            this.lblBrowserProperties.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnSelectBrowser
            // 
            this.btnSelectBrowser.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnSelectBrowser.Location = new System.Drawing.Point(532, 100);
            this.btnSelectBrowser.Name = "btnSelectBrowser";
            this.btnSelectBrowser.Size = new System.Drawing.Size(22, 21);
            this.btnSelectBrowser.TabIndex = 11;
            this.btnSelectBrowser.Tag = "NO";
            // 
            // txtBrowser
            // 
            this.txtBrowser.BackColor = System.Drawing.SystemColors.Control;
            this.txtBrowser.LimitMax = 255D;
            this.txtBrowser.Location = new System.Drawing.Point(125, 100);
            this.txtBrowser.Name = "txtBrowser";
            this.txtBrowser.ReadOnly = true;
            this.txtBrowser.Size = new System.Drawing.Size(401, 20);
            this.txtBrowser.TabIndex = 10;
            this.txtBrowser.Text = "txtBrowser";
            // 
            // lblBrowser
            // 
            this.lblBrowser.Location = new System.Drawing.Point(-2, 100);
            this.lblBrowser.Name = "lblBrowser";
            this.lblBrowser.Size = new System.Drawing.Size(126, 16);
            this.lblBrowser.TabIndex = 9;
            this.lblBrowser.Text = "_Browser";
            this.lblBrowser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtComputerName
            // 
            this.txtComputerName.LimitMax = 255D;
            this.txtComputerName.Location = new System.Drawing.Point(125, 75);
            this.txtComputerName.Name = "txtComputerName";
            this.txtComputerName.Size = new System.Drawing.Size(428, 20);
            this.txtComputerName.TabIndex = 8;
            this.txtComputerName.Text = "txtComputerName";
            // 
            // lblComputerName
            // 
            this.lblComputerName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComputerName.Location = new System.Drawing.Point(3, 77);
            this.lblComputerName.Name = "lblComputerName";
            this.lblComputerName.Size = new System.Drawing.Size(121, 14);
            this.lblComputerName.TabIndex = 7;
            this.lblComputerName.Text = "_Rechnername";
            this.lblComputerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtComputerName);
            this.Controls.Add(this.lblComputerName);
            this.Controls.Add(this.btnBrowserProperties);
            this.Controls.Add(this.txtBrowserProperties);
            this.Controls.Add(this.lblBrowserProperties);
            this.Controls.Add(this.btnSelectBrowser);
            this.Controls.Add(this.txtBrowser);
            this.Controls.Add(this.lblBrowser);
            this.Controls.Add(this.txtSeparator);
            this.Controls.Add(this.lblSeparator);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtOPCServerName);
            this.Controls.Add(this.lblOPCServerName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.btnOPCServerName);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(554, 220);
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOPCServerName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
    /// <summary>
    /// Process-wide singleton over one XML configuration document. It reads and writes sections as
    /// elements and parameters as attributes below a root "Configuration" element. Instance stays
    /// null until CreateInstance is called.
    /// </summary>
    internal class DriverHelper : IDisposable
    {
        // Diese Klasse handelt die Treiberkommunikation
        // Helper für den Treiber

        private const string gcsConfigurationSection = "Configuration";


        /// <summary>
        /// String forms stored for a checkbox state: GetCheckBoxValue maps Checked to CheckBoxActiv
        /// and any other state to CheckBoxInActiv.
        /// </summary>
        public const string CheckBoxActiv = "-1";
        public const string CheckBoxInActiv = "0";

        /// <summary>
        /// Document passed to CreateInstance; nodes are created through it so they belong to it and
        /// can be appended.
        /// </summary>
        private System.Xml.XmlDocument _configurationDocument = null;
        /// <summary>
        /// Root "Configuration" element; every section path and lookup without a parent starts
        /// here.
        /// </summary>
        private System.Xml.XmlNode _configurationNode = null;

        /// <summary>
        /// Current singleton; CreateInstance replaces it and Dispose clears it.
        /// </summary>
        private static DriverHelper _instance = null;

        /// <summary>
        /// The document must not be null. SelectSingleNode on the document finds "Configuration"
        /// only as the root element, and the element is appended when it is missing. XmlDocument
        /// allows only one root, so a document with a different root element makes AppendChild
        /// throw.
        /// </summary>
        private DriverHelper(System.Xml.XmlDocument configurationDocument)
        {
            _configurationDocument = configurationDocument;
            _configurationNode = _configurationDocument.SelectSingleNode(DriverHelper.gcsConfigurationSection);
            if (_configurationNode == null)
            {
                _configurationNode = configurationDocument.AppendChild(_configurationDocument.CreateElement(DriverHelper.gcsConfigurationSection));
            }
        }

        #region public methods

        /// <summary>
        /// Drops the static reference, so Instance returns null afterwards. The XML content itself
        /// is left unchanged.
        /// </summary>
        public void Dispose()
        {
            _configurationDocument = null;
            _instance = null;
        }

        public static DriverHelper Instance
        {
            get
            { 
                return _instance ;
            }
        }

        /// <summary>
        /// A new instance starts with no DriverChanged or SetDefaultValues subscribers, so handlers
        /// attached to the previous instance are no longer raised.
        /// </summary>
        public static void CreateInstance(System.Xml.XmlDocument configurationDocument)
        {
            if (_instance != null)
            {
                _instance.Dispose();
            }

            _instance = new DriverHelper(configurationDocument);
        }

        /// <summary>
        /// With iRange 0, returns the first child named name and appends one if none exists. With
        /// iRange n above 0, returns the nth child counted from 1, whatever its name. For example,
        /// with children A and B, iRange 2 returns B, while iRange 3 or any negative value appends
        /// a new element named name. A null parent means the Configuration root.
        /// </summary>
        public System.Xml.XmlNode AddSection(System.Xml.XmlNode parentSection, string name, int iRange)
        {
            if (parentSection == null)
            {
                parentSection = _configurationNode;
            }

            System.Xml.XmlNode appendSection = parentSection.SelectSingleNode(name);
            if (iRange != 0)
            {
                // Es soll nur index i zurückgegeben werden
                appendSection = null;
                if (parentSection.ChildNodes.Count > 0)
                {
                    //durchsuche alle Knoten
                    int index = 1;
                    foreach (System.Xml.XmlNode node in parentSection.ChildNodes)
                    {
                        if (index == iRange)
                        {
                            appendSection = node;
                            break;
                        }
                        index++;
                    }
                }
            }
            if (appendSection == null && parentSection != null)
            {
                appendSection = _configurationDocument.CreateNode(System.Xml.XmlNodeType.Element, name, "");
                if (appendSection != null)
                {
                    appendSection = parentSection.AppendChild(appendSection);
                }
            }
            return appendSection;
        }
        /// <summary>
        /// Walks a slash-separated path from the Configuration root, reusing existing children and
        /// creating missing ones. For example, "Driver/Channel" creates both levels if absent and
        /// returns Channel. A null or empty path returns null.
        /// </summary>
        public System.Xml.XmlNode AddSection(string section)
        {
            System.Xml.XmlNode returnSection = null;

            System.Xml.XmlNode currentSection = _configurationNode;
            if (currentSection != null)
            {
                if (section != null)
                {
                    if (section.Length > 0)
                    {
                        string[] sections = section.Split("/".ToCharArray());
                        foreach (String sectionName in sections)
                        {
                            returnSection = currentSection.SelectSingleNode(sectionName);
                            if (returnSection == null)
                            {
                                returnSection = _configurationDocument.CreateNode(System.Xml.XmlNodeType.Element, sectionName, "");
                                currentSection = currentSection.AppendChild(returnSection);
                            }
                            else
                            {
                                currentSection = returnSection;
                            }
                        }
                        returnSection = currentSection;
                    }
                }
            }

            return returnSection;
        }
        /// <summary>
        /// Parameters are attributes on the section element, so the section must be an element. An
        /// existing attribute keeps its value unless replace is true; a new one always receives the
        /// value. The attribute node is returned.
        /// </summary>
        public System.Xml.XmlNode AddParameter(System.Xml.XmlNode section, string name, string value, bool replace)
        {
            System.Xml.XmlNode parameterSection = section.Attributes.GetNamedItem(name);
            if (parameterSection == null)
            {
                //im Section nicht vorhanden, dann neu anlegen
                parameterSection = _configurationDocument.CreateNode(System.Xml.XmlNodeType.Attribute, name, "");
                if (parameterSection != null)
                {
                    parameterSection = section.Attributes.SetNamedItem(parameterSection);
                    parameterSection.Value = value;
                }
            }
            else
            {
                //Es soll der Wert ersetzt werden?
                if (replace)
                {
                    parameterSection.Value = value;
                }
            }

            return parameterSection;
        }
        /// <summary>
        /// Creates the section path if needed before setting the parameter; null is returned only
        /// when AddSection yields null, that is, for a null or empty path.
        /// </summary>
        public System.Xml.XmlNode AddParameter(string section, string name, string value, bool replace)
        {
            System.Xml.XmlNode added = null;
            //Auf jeden Fall Section neu lesen
            System.Xml.XmlNode returnSection = AddSection(section);
            if (returnSection != null)
            {
                added = AddParameter(returnSection, name, value, replace);
            }
            
            return added;
        }
        /// <summary>
        /// Returns the attribute's value, or the default when the attribute is absent. With create
        /// set, the default is also stored, so the next read finds it; replace is false, so an
        /// existing value is never overwritten.
        /// </summary>
        public String ReadParameter(System.Xml.XmlNode section, string name, string defaultvalue, bool create)
        {
            string returnvalue = defaultvalue;
            System.Xml.XmlNode parameterSection = section.Attributes.GetNamedItem(name);
            if (parameterSection != null)
            {
                returnvalue = parameterSection.Value;
            }
            else
            {
                //im Section nicht vorhanden, dann neu anlegen
                if (create)
                {
                    AddParameter(section, name, defaultvalue, false);
                }
            }
            return returnvalue;
        }
        /// <summary>
        /// The section string is used as an XPath relative to Configuration, so "a/b" finds nested
        /// sections. When it is missing and create is set, AddSection builds the path and stores
        /// the default. The default is returned in every branch where the section is absent.
        /// </summary>
        public String ReadParameter(string section, string name, string defaultvalue, bool create)
        {
            string returnvalue = defaultvalue;

            System.Xml.XmlNode currentSection = _configurationNode;
            if (currentSection != null)
            {
                System.Xml.XmlNode returnSection = currentSection.SelectSingleNode(section);
                if (returnSection != null)
                {
                    returnvalue = ReadParameter(returnSection, name, defaultvalue, create);
                }
                else
                {
                    //hier nicht vorhanden, dann neu anlegen
                    if (create)
                    {
                        returnSection = AddSection(section);
                        AddParameter(returnSection, name, defaultvalue, false);
                    }
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// Raised only through TryToSetDefaultValues; without subscribers that call does nothing.
        /// </summary>
        public event System.EventHandler SetDefaultValues;

        public void TryToSetDefaultValues()
        {
            // This event is fired, if the driver should make a value change
            if (SetDefaultValues != null)
            {
                SetDefaultValues(this, System.EventArgs.Empty);
            }
        }

        public event System.EventHandler DriverChanged;

        /// <summary>
        /// Without DriverChanged subscribers, nothing is cleared. Otherwise every child of
        /// Configuration is removed, leaving attributes on the root itself untouched, before
        /// subscribers are told so they can rebuild their sections.
        /// </summary>
        public void DriverHasChanged()
        {
            //wenn keiner regisiert ist, macht auch kein Treiberneustart sinn
            if (DriverChanged != null)
            {
                //neuer Treiber, dann lösche alle bisher registrierten Knoten
                if (_configurationNode != null)
                {
                    if (_configurationNode.ChildNodes.Count > 0)
                    {
                        // The children are copied first because ChildNodes is a live list.
                        // Removing nodes while enumerating it directly would shift the remaining
                        // nodes and skip some of them.
                        System.Collections.Generic.List<System.Xml.XmlNode> xmlNodeList = new System.Collections.Generic.List<System.Xml.XmlNode>();
                        foreach (System.Xml.XmlNode childNode  in _configurationNode.ChildNodes)
                        {
                            xmlNodeList.Add(childNode);
                        }
                        foreach (System.Xml.XmlNode childNode in xmlNodeList)
                        {
                            _configurationNode.RemoveChild(childNode);
                        }
                    }
                }

                DriverChanged(this, System.EventArgs.Empty);
            }
        }
        #endregion

        #region read the values of checkboxs

        /// <summary>
        /// Only CheckState.Checked gives "-1"; Unchecked and Indeterminate both give "0".
        /// </summary>
        public string GetCheckBoxValue(System.Windows.Forms.CheckBox checkbox)
        {
            if (checkbox.CheckState == CheckState.Checked)
            {
                return DriverHelper.CheckBoxActiv;
            }
            else
            {
                return DriverHelper.CheckBoxInActiv;
            }
        }
        /// <summary>
        /// Only the exact string "0" is false. Any other value, such as "-1", "1" or null, is read
        /// as checked.
        /// </summary>
        public Boolean GetCheckBoxValue(string value)
        {
            if (value == DriverHelper.CheckBoxInActiv)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        #endregion


    }

}
