/*
 * Lets the user edit a RuntimeConfigurationNode: three disable flags, the OPC UA server access
 * flag and a runtime data directory. Assigning DataSource unhooks the change handlers, copies the
 * node's values into the controls and then hooks the handlers again, so loading values raises no
 * write-back. While hooked, each checkbox toggle or path edit is written straight into the node by
 * CheckBoxChanged or txtRuntimePath_ValueChanged. SaveData, run whenever the control loses focus,
 * then calls the node's ApplyChanges. The owner can hide or disable the three disable checkboxes
 * by string key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess
{
    /// <summary>
    /// Summary description for RuntimeConfiguration.
    /// </summary>
    public class RuntimeConfiguration : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node being edited. It is null until DataSource receives a RuntimeConfigurationNode, and
        /// also when it receives anything else; then SaveData does nothing and the handlers stay
        /// unhooked.
        /// </summary>
        private RuntimeConfigurationNode _config;

        private System.ComponentModel.IContainer components;
        private CheckBox chkDisableStartStopExit;
        private CheckBox chkDisableItemDialog;
        private CheckBox chkDisableConfiguration;
        private Seperator sepVWEManager;
        private Seperator sepRuntimeData;
        private Label lblRuntimePath;
        private EditControl txtRuntimePath;
        private Button btnRuntimePath;
        private CheckBox chkAllowAccessRaldeRenOPCUAServer;

        public RuntimeConfiguration()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // No handlers are attached here. The change handlers are hooked only when DataSource
            // binds a node, so toggling controls before binding writes nothing.
            CreateEvents();
        }

        /// <summary>
        /// Called from Dispose. It unhooks the change handlers only when disposing is true, that is
        /// on explicit disposal.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
                this.DeleteEvents();
        }

        private void CreateEvents()
        {

        }

        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Keys that match none of the three cases are ignored. The directory field, the browse
        /// button and the OPC UA checkbox have no key here and stay visible. Example:
        /// {"DisableItemDialog", "X"} hides only chkDisableItemDialog.
        /// </summary>
        internal void SetControlsInvisible(string[] invisibleControls)
        {
            foreach (string control in invisibleControls)
            {
                switch (control)
                {
                    case "DisableConfiguration":
                        this.chkDisableConfiguration.Visible = false;
                        break;
                    case "DisableItemDialog":
                        this.chkDisableItemDialog.Visible = false;
                        break;
                    case "DisableStartStopExit":
                        this.chkDisableStartStopExit.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same keys as SetControlsInvisible but only clears Enabled, so the checkbox
        /// still shows its bound value.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "DisableConfiguration":
                        this.chkDisableConfiguration.Enabled = false;
                        break;
                    case "DisableItemDialog":
                        this.chkDisableItemDialog.Enabled = false;
                        break;
                    case "DisableStartStopExit":
                        this.chkDisableStartStopExit.Enabled = false;
                        break;

                }
            }
        }

        #region IPropertyDialog Member

        /// <summary>
        /// Caption text comes from the base class text lookup under the key "grpStandard".
        /// </summary>
        public string Caption
        {
            get
            {
                return GetMyText("grpStandard");
            }
        }

        public object DataSource
        {
            set
            {
                _config = value as RuntimeConfigurationNode;
                // Handlers come off before the controls are filled, so setting Checked and Value
                // below does not run CheckBoxChanged or the path handler and push the same values
                // back into the node.
                this.DeleteGridRefreshEvents();
                if (_config != null)
                {
                    this.InitMe();

                    this.chkDisableConfiguration.Checked = _config.DisableConfigurationDialog;
                    this.chkDisableItemDialog.Checked = _config.DisableVariablesDialog;
                    this.chkDisableStartStopExit.Checked = _config.DisableStartStopExitMenu;
                    this.chkAllowAccessRaldeRenOPCUAServer.Checked = _config.AllowAccessRaldeRenOPCUAServer;

                    this.txtRuntimePath.Value = _config.RuntimeDataDirectory;
                    // Handlers are rehooked only after every control holds the node's values.
                    // Passing null or a wrong type leaves them unhooked.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// The handlers have already written each edit into the node. This only calls ApplyChanges,
        /// and does nothing while no node is bound.
        /// </summary>
        public void SaveData()
        {
            if (_config != null)
            {
                _config.ApplyChanges();
            }
        }

        #endregion

        private void InitMe()
        {

        }

        private string GetMyText(string name)
        {
            return base.GetText(name);
        }

        private void btnRuntimePath_Click(object sender, EventArgs e)
        {
            // The folder picker starts at the current path. A null result leaves the field as it
            // is; any other result replaces the field's Value.
            string fileName = CEditDialogs.ShowSelectFolderDialog((string)this.txtRuntimePath.Value);
            if (fileName != null)
                this.txtRuntimePath.Value = fileName;
        }

        /// <summary>
        /// Every focus loss commits the node's changes before the base Leave handling runs.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        #region EditGrid-Refresh-Events

        /// <summary>
        /// DataSource always calls DeleteGridRefreshEvents first, so binding several nodes in a row
        /// does not stack duplicate subscriptions.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.chkDisableConfiguration.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkDisableItemDialog.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkDisableStartStopExit.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkAllowAccessRaldeRenOPCUAServer.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.txtRuntimePath.ValueChanged += new ValueChangedEventHandler(txtRuntimePath_ValueChanged);
        }

        private void txtRuntimePath_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl control = sender as EditControl;
            if (control == this.txtRuntimePath)
                _config.RuntimeDataDirectory = (string)control.Value;
        }

        /// <summary>
        /// Removing a freshly built delegate works because delegates compare equal by target and
        /// method. Removing one that was never added leaves the event unchanged, which is why the
        /// first DataSource call can run this.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
                this.chkDisableConfiguration.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkDisableItemDialog.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkDisableStartStopExit.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkAllowAccessRaldeRenOPCUAServer.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.txtRuntimePath.ValueChanged -= new ValueChangedEventHandler(txtRuntimePath_ValueChanged);
        }

        /// <summary>
        /// The sender is mapped to its node property by reference comparison. A sender that is not
        /// one of the four checkboxes changes nothing.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                if (chk == this.chkDisableConfiguration)
                    _config.DisableConfigurationDialog = chk.Checked;
                else if (chk == this.chkDisableItemDialog)
                    _config.DisableVariablesDialog = chk.Checked;
                else if (chk == this.chkDisableStartStopExit)
                    _config.DisableStartStopExitMenu = chk.Checked;
                else if (chk == this.chkAllowAccessRaldeRenOPCUAServer)
                    _config.AllowAccessRaldeRenOPCUAServer = chk.Checked;
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed first, then the handlers are unhooked, then the
            // base control is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkDisableStartStopExit = new System.Windows.Forms.CheckBox();
            this.chkDisableItemDialog = new System.Windows.Forms.CheckBox();
            this.chkDisableConfiguration = new System.Windows.Forms.CheckBox();
            this.sepRuntimeData = new MelveLor.Development.Seperator();
            this.sepVWEManager = new MelveLor.Development.Seperator();
            this.lblRuntimePath = new System.Windows.Forms.Label();
            this.txtRuntimePath = new MelveLor.Development.EditControl.EditControl();
            this.btnRuntimePath = new System.Windows.Forms.Button();
            this.chkAllowAccessRaldeRenOPCUAServer = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtRuntimePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkDisableStartStopExit
            // 
            this.chkDisableStartStopExit.Location = new System.Drawing.Point(163, 123);
            this.chkDisableStartStopExit.Name = "chkDisableStartStopExit";
            this.chkDisableStartStopExit.Size = new System.Drawing.Size(197, 17);
            this.chkDisableStartStopExit.TabIndex = 10;
            this.chkDisableStartStopExit.Text = "_Start/Stop/Beenden deaktiviert";
            this.chkDisableStartStopExit.UseVisualStyleBackColor = true;
            // 
            // chkDisableItemDialog
            // 
            this.chkDisableItemDialog.Location = new System.Drawing.Point(163, 105);
            this.chkDisableItemDialog.Name = "chkDisableItemDialog";
            this.chkDisableItemDialog.Size = new System.Drawing.Size(197, 17);
            this.chkDisableItemDialog.TabIndex = 9;
            this.chkDisableItemDialog.Text = "_Variablendialog deaktiviert";
            this.chkDisableItemDialog.UseVisualStyleBackColor = true;
            // 
            // chkDisableConfiguration
            // 
            this.chkDisableConfiguration.Location = new System.Drawing.Point(163, 87);
            this.chkDisableConfiguration.Name = "chkDisableConfiguration";
            this.chkDisableConfiguration.Size = new System.Drawing.Size(197, 17);
            this.chkDisableConfiguration.TabIndex = 8;
            this.chkDisableConfiguration.Text = "_Konfiguration deaktiviert";
            this.chkDisableConfiguration.UseVisualStyleBackColor = true;
            // 
            // sepRuntimeData
            // 
            this.sepRuntimeData.Location = new System.Drawing.Point(3, 3);
            this.sepRuntimeData.Name = "sepRuntimeData";
            this.sepRuntimeData.Size = new System.Drawing.Size(614, 13);
            this.sepRuntimeData.TabIndex = 11;
            this.sepRuntimeData.Text = "_Laufzeitdaten";
            // 
            // sepVWEManager
            // 
            this.sepVWEManager.Location = new System.Drawing.Point(0, 68);
            this.sepVWEManager.Name = "sepVWEManager";
            this.sepVWEManager.Size = new System.Drawing.Size(617, 13);
            this.sepVWEManager.TabIndex = 7;
            this.sepVWEManager.Text = "_VWEManager";
            // 
            // lblRuntimePath
            // 
            this.lblRuntimePath.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRuntimePath.Location = new System.Drawing.Point(3, 24);
            this.lblRuntimePath.Name = "lblRuntimePath";
            this.lblRuntimePath.Size = new System.Drawing.Size(159, 16);
            this.lblRuntimePath.TabIndex = 12;
            this.lblRuntimePath.Text = "_Verzeichnis";
            this.lblRuntimePath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtRuntimePath
            // 
            this.txtRuntimePath.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtRuntimePath.LimitMax = 255;
            this.txtRuntimePath.Location = new System.Drawing.Point(163, 22);
            this.txtRuntimePath.MaxLength = 255;
            this.txtRuntimePath.Name = "txtRuntimePath";
            this.txtRuntimePath.Size = new System.Drawing.Size(423, 20);
            this.txtRuntimePath.TabIndex = 13;
            this.txtRuntimePath.Text = "txtRuntimePath";
            // 
            // btnRuntimePath
            // 
            this.btnRuntimePath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnRuntimePath.Image = Gifs.Find;
            this.btnRuntimePath.Location = new System.Drawing.Point(592, 21);
            this.btnRuntimePath.Name = "btnRuntimePath";
            this.btnRuntimePath.Size = new System.Drawing.Size(22, 21);
            this.btnRuntimePath.TabIndex = 14;
            this.btnRuntimePath.UseVisualStyleBackColor = true;
            this.btnRuntimePath.Click += new System.EventHandler(this.btnRuntimePath_Click);
            // 
            // chkAllowAccessRaldeRenOPCUAServer
            // 
            this.chkAllowAccessRaldeRenOPCUAServer.AutoSize = true;
            this.chkAllowAccessRaldeRenOPCUAServer.Location = new System.Drawing.Point(163, 142);
            this.chkAllowAccessRaldeRenOPCUAServer.Name = "chkAllowAccessRaldeRenOPCUAServer";
            this.chkAllowAccessRaldeRenOPCUAServer.Size = new System.Drawing.Size(226, 17);
            this.chkAllowAccessRaldeRenOPCUAServer.TabIndex = 23;
            this.chkAllowAccessRaldeRenOPCUAServer.Text = "_Allow access via RaldeRen OPC UA Server";
            this.chkAllowAccessRaldeRenOPCUAServer.UseVisualStyleBackColor = true;
            // 
            // RuntimeConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkAllowAccessRaldeRenOPCUAServer);
            this.Controls.Add(this.btnRuntimePath);
            this.Controls.Add(this.txtRuntimePath);
            this.Controls.Add(this.sepRuntimeData);
            this.Controls.Add(this.chkDisableStartStopExit);
            this.Controls.Add(this.sepVWEManager);
            this.Controls.Add(this.chkDisableItemDialog);
            this.Controls.Add(this.chkDisableConfiguration);
            this.Controls.Add(this.lblRuntimePath);
            this.Name = "RuntimeConfiguration";
            this.Size = new System.Drawing.Size(620, 204);
            ((System.ComponentModel.ISupportInitialize)(this.txtRuntimePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
