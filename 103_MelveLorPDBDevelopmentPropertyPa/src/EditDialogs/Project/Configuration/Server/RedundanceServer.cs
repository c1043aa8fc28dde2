/*
 * A WinForms user control that edits the redundancy settings of a server project configuration
 * node. These settings are the redundancy flag, the slave computer name and port, whether to
 * connect to the slave first at startup, and two millisecond delays. Assigning DataSource copies
 * the node's values into the controls and only then attaches the edit handlers, so each later edit
 * is written straight into the node. SaveData, also run when focus leaves the control, asks the
 * node to apply its changes. The redundancy checkbox enables the panel holding the other fields
 * and stashes or restores the computer name through the text control's Tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SybeRen.PDB.Global.Helper;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Server
{
    public class RedundanceServer : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node being edited, set by DataSource; the per-field edit handlers that write into it are
        /// attached only after a non-null node has been assigned.
        /// </summary>
        private ServerProjectConfigurationNode _serverProject = null;
        private IContainer components;
        private CheckBox chkRedundanceServer;
        private Seperator seperator1;
        private Panel panel1;
        private CheckBox chkConnectSlaveAtStartUp;
        private EditControl numServerPortSlave;
        private Label lblServerPortSlave;
        private EditControl txtComputerNameSlave;
        private Label lblComputerNameSlave;
        private Button btnComputerNameSlave;
        private EditControl numVariableInitializationDelay;
        private EditControl numSlaveConnectDelay;
        private Label lblUnitms01;
        private Label lblUnitms02;
        private Label lblVariableInitializationDelay;
        private Label lblSlaveConnectDelay;

        /// <summary>
        /// The redundancy checkbox handler is wired here for the control's lifetime, while the
        /// per-field edit handlers wait until DataSource supplies a node.
        /// </summary>
        public RedundanceServer()
        {
            InitializeComponent();
            CreateEvents();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        private void CreateEvents()
        {
            chkRedundanceServer.CheckedChanged += new EventHandler(chkRedundanceServer_CheckedChanged);
        }

        /// <summary>
        /// Removes both the checkbox handler and every per-field edit handler.
        /// </summary>
        private void DeleteEvents()
        {
            chkRedundanceServer.CheckedChanged -= new EventHandler(chkRedundanceServer_CheckedChanged);
            DeleteGridRefreshEvents();
        }

        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (var name in disableControls)
            {
                
            }
        }

        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (var name in disableControls)
            {
                
            }
        }

        #region IPropertyDialog-Members

        public string Caption
        {
            get { return GetText("grpStandard"); }
        }

        public object DataSource
        {
            set
            {
                // The 'as' cast yields null for any other type; then the controls keep their
                // previous values and no edit handlers stay attached.
                _serverProject = value as ServerProjectConfigurationNode;
                // Detaching first keeps the loads below from writing back into the new node. It
                // also prevents double subscription when DataSource is set repeatedly, since
                // removing a handler that is not attached does nothing.
                DeleteGridRefreshEvents();
                if (_serverProject != null)
                {
                    // Changing Checked raises chkRedundanceServer_CheckedChanged, which writes the
                    // same flag back and moves the computer name through Tag; the name assignments
                    // below run afterwards and overwrite that.
                    chkRedundanceServer.Checked = _serverProject.IsRedundanceEnabled;
                    panel1.Enabled = chkRedundanceServer.Checked;

                    panel1.Enabled = chkRedundanceServer.Checked;
                    // Stashes this node's computer name so that a name from a previously assigned
                    // node cannot be restored when the checkbox is ticked again.
                    txtComputerNameSlave.Tag = _serverProject.ComputerNameSlave;
                    txtComputerNameSlave.Value = _serverProject.ComputerNameSlave;
                    numServerPortSlave.Value = _serverProject.ServerPortSlave;
                    chkConnectSlaveAtStartUp.Checked = _serverProject.ConnectSlaveAtStartUp;
                    numSlaveConnectDelay.Value = _serverProject.SlaveConnectDelay;
                    numVariableInitializationDelay.Value = _serverProject.VariableInitializationDelay;
                    // Attached only after every field is loaded, so from here on each edit goes
                    // straight into _serverProject.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Edits are already written field by field, so this only asks the node to apply them; it
        /// does nothing when no node is assigned.
        /// </summary>
        public void SaveData()
        {
            if (_serverProject != null)
            {
                _serverProject.ApplyChanges();
            }
        }

        #endregion

        #region Private-Methoden

        /// <summary>
        /// Every call adds another subscription, so it must stay paired with
        /// DeleteGridRefreshEvents. The four edit fields share TextBoxChanged, while the startup
        /// checkbox has its own handler.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            txtComputerNameSlave.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            numServerPortSlave.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            chkConnectSlaveAtStartUp.CheckedChanged += new EventHandler(chkConnectSlaveAtStartUp_CheckedChanged);
            numSlaveConnectDelay.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            numVariableInitializationDelay.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            txtComputerNameSlave.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numServerPortSlave.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            chkConnectSlaveAtStartUp.CheckedChanged -= new EventHandler(chkConnectSlaveAtStartUp_CheckedChanged);
            numSlaveConnectDelay.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numVariableInitializationDelay.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        }

        private void chkConnectSlaveAtStartUp_CheckedChanged(object sender, EventArgs e)
        {
            var cbox = sender as CheckBox;
            if (cbox != null)
            {
                if (cbox == chkConnectSlaveAtStartUp)
                {
                    _serverProject.ConnectSlaveAtStartUp = cbox.Checked;
                }
            }
        }

        /// <summary>
        /// Picks the node property by comparing the sender with each field. Numeric fields go
        /// through CGlobal.GetNumericValue with a per-field second argument: 500, 5000, and 7100
        /// cast to UInt16 for the port.
        /// </summary>
        void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            var tb = sender as EditControl;

            if (tb != null)
            {
                if (tb == numSlaveConnectDelay)
                {
                    _serverProject.SlaveConnectDelay = CGlobal.GetNumericValue(tb.Value, 500);
                }
                else if (tb == numVariableInitializationDelay)
                {
                    _serverProject.VariableInitializationDelay = CGlobal.GetNumericValue(tb.Value, 5000);
                }
                else if (tb == txtComputerNameSlave)
                {
                    // The value is stored unconverted; a null value passes the cast, but any
                    // non-string value would throw InvalidCastException.
                    _serverProject.ComputerNameSlave = (string)tb.Value;
                }
                else if (tb == numServerPortSlave)
                {
                    _serverProject.ServerPortSlave = CGlobal.GetNumericValue(tb.Value, (UInt16)7100);
                }
            }
        }

        /// <summary>
        /// Saving on leave applies pending edits when the user moves to another page; the base call
        /// then raises the Leave event.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        #endregion

        #region Control-Events
        
        /// <summary>
        /// Example: with the name "SRV2", unchecking sets Tag to "SRV2" and blanks the field, and
        /// checking again restores "SRV2". While the edit handlers are attached, both assignments
        /// also raise ValueChanged, so the node's name is cleared and restored too.
        /// </summary>
        private void chkRedundanceServer_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkRedundanceServer.Checked)
            {
                txtComputerNameSlave.Tag = txtComputerNameSlave.Value;
                txtComputerNameSlave.Value = "";
            }
            else
            {
                // Tag starts as the empty string set in InitializeComponent until DataSource or an
                // uncheck fills it.
                txtComputerNameSlave.Value = txtComputerNameSlave.Tag;
            }
            _serverProject.IsRedundanceEnabled = chkRedundanceServer.Checked;
            panel1.Enabled = chkRedundanceServer.Checked;
        }

        private void btnComputerNameSlave_Click(object sender, EventArgs e)
        {
            // Opens the picker preloaded with the current text. A null, empty or whitespace result
            // leaves the field unchanged; otherwise setting Value raises ValueChanged and so
            // updates the node.
            string computerName = FSelectComputerName.ShowDialog(txtComputerNameSlave.Value.ToString());
            if (!string.IsNullOrWhiteSpace(computerName))
            {
                txtComputerNameSlave.Value = computerName;
            }
        }

        #endregion

        #region Component-Designer-Code
        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer-created components only on explicit disposal, then lets the base
            // class dispose the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RedundanceServer));
            this.chkRedundanceServer = new System.Windows.Forms.CheckBox();
            this.seperator1 = new MelveLor.Development.Seperator();
            this.panel1 = new System.Windows.Forms.Panel();
            this.numVariableInitializationDelay = new MelveLor.Development.EditControl.EditControl();
            this.numSlaveConnectDelay = new MelveLor.Development.EditControl.EditControl();
            this.btnComputerNameSlave = new System.Windows.Forms.Button();
            this.chkConnectSlaveAtStartUp = new System.Windows.Forms.CheckBox();
            this.numServerPortSlave = new MelveLor.Development.EditControl.EditControl();
            this.txtComputerNameSlave = new MelveLor.Development.EditControl.EditControl();
            this.lblVariableInitializationDelay = new System.Windows.Forms.Label();
            this.lblSlaveConnectDelay = new System.Windows.Forms.Label();
            this.lblServerPortSlave = new System.Windows.Forms.Label();
            this.lblComputerNameSlave = new System.Windows.Forms.Label();
            this.lblUnitms02 = new System.Windows.Forms.Label();
            this.lblUnitms01 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numVariableInitializationDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSlaveConnectDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numServerPortSlave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComputerNameSlave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkRedundanceServer
            // 
            this.chkRedundanceServer.AutoSize = true;
            this.chkRedundanceServer.Location = new System.Drawing.Point(7, -1);
            this.chkRedundanceServer.Name = "chkRedundanceServer";
            this.chkRedundanceServer.Size = new System.Drawing.Size(186, 17);
            this.chkRedundanceServer.TabIndex = 0;
            this.chkRedundanceServer.Text = "Redundanze Server (extra Lizenz)";
            this.chkRedundanceServer.UseVisualStyleBackColor = true;
            // 
            // seperator1
            // 
            this.seperator1.Location = new System.Drawing.Point(18, 2);
            this.seperator1.Name = "seperator1";
            this.seperator1.Size = new System.Drawing.Size(589, 13);
            this.seperator1.TabIndex = 1;
            this.seperator1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.numVariableInitializationDelay);
            this.panel1.Controls.Add(this.numSlaveConnectDelay);
            this.panel1.Controls.Add(this.btnComputerNameSlave);
            this.panel1.Controls.Add(this.chkConnectSlaveAtStartUp);
            this.panel1.Controls.Add(this.numServerPortSlave);
            this.panel1.Controls.Add(this.txtComputerNameSlave);
            this.panel1.Controls.Add(this.lblVariableInitializationDelay);
            this.panel1.Controls.Add(this.lblSlaveConnectDelay);
            this.panel1.Controls.Add(this.lblServerPortSlave);
            this.panel1.Controls.Add(this.lblComputerNameSlave);
            this.panel1.Controls.Add(this.lblUnitms02);
            this.panel1.Controls.Add(this.lblUnitms01);
            this.panel1.Location = new System.Drawing.Point(3, 18);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(613, 187);
            this.panel1.TabIndex = 2;
            // 
            // numVariableInitializationDelay
            // 
            this.numVariableInitializationDelay.DataType = MelveLor.Development.EditControl.DataTypes.UInt32;
            this.numVariableInitializationDelay.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.WithPositiveNumbe;
            this.numVariableInitializationDelay.LimitMax = 2147483647D;
            this.numVariableInitializationDelay.Location = new System.Drawing.Point(367, 82);
            this.numVariableInitializationDelay.Name = "numVariableInitializationDelay";
            this.numVariableInitializationDelay.Size = new System.Drawing.Size(104, 20);
            this.numVariableInitializationDelay.TabIndex = 9;
            this.numVariableInitializationDelay.Text = "numVariableInitializationDelay";
            // 
            // numSlaveConnectDelay
            // 
            this.numSlaveConnectDelay.DataType = MelveLor.Development.EditControl.DataTypes.UInt32;
            this.numSlaveConnectDelay.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.WithPositiveNumbe;
            this.numSlaveConnectDelay.LimitMax = 2147483647D;
            this.numSlaveConnectDelay.Location = new System.Drawing.Point(367, 56);
            this.numSlaveConnectDelay.Name = "numSlaveConnectDelay";
            this.numSlaveConnectDelay.Size = new System.Drawing.Size(104, 20);
            this.numSlaveConnectDelay.TabIndex = 6;
            this.numSlaveConnectDelay.Text = "numSlaveConnectDelay";
            // 
            // btnComputerNameSlave
            // 
            this.btnComputerNameSlave.Image = ((System.Drawing.Image)(resources.GetObject("btnComputerNameSlave.Image")));
            this.btnComputerNameSlave.Location = new System.Drawing.Point(576, 4);
            this.btnComputerNameSlave.Name = "btnComputerNameSlave";
            this.btnComputerNameSlave.Size = new System.Drawing.Size(22, 21);
            this.btnComputerNameSlave.TabIndex = 2;
            this.btnComputerNameSlave.Tag = "NO";
            this.btnComputerNameSlave.Click += new System.EventHandler(this.btnComputerNameSlave_Click);
            // 
            // chkConnectSlaveAtStartUp
            // 
            this.chkConnectSlaveAtStartUp.AutoSize = true;
            this.chkConnectSlaveAtStartUp.Location = new System.Drawing.Point(367, 108);
            this.chkConnectSlaveAtStartUp.Name = "chkConnectSlaveAtStartUp";
            this.chkConnectSlaveAtStartUp.Size = new System.Drawing.Size(230, 17);
            this.chkConnectSlaveAtStartUp.TabIndex = 11;
            this.chkConnectSlaveAtStartUp.Text = "_Beim Start zuerst mit dem Slave verbinden";
            this.chkConnectSlaveAtStartUp.UseVisualStyleBackColor = true;
            // 
            // numServerPortSlave
            // 
            this.numServerPortSlave.DataType = MelveLor.Development.EditControl.DataTypes.Word;
            this.numServerPortSlave.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.WithPositiveNumbe;
            this.numServerPortSlave.LimitMax = 65535D;
            this.numServerPortSlave.Location = new System.Drawing.Point(367, 30);
            this.numServerPortSlave.Name = "numServerPortSlave";
            this.numServerPortSlave.Size = new System.Drawing.Size(104, 20);
            this.numServerPortSlave.TabIndex = 4;
            this.numServerPortSlave.Text = "numServerPortSlave";
            // 
            // txtComputerNameSlave
            // 
            this.txtComputerNameSlave.LimitMax = 255D;
            this.txtComputerNameSlave.Location = new System.Drawing.Point(367, 4);
            this.txtComputerNameSlave.MaxLength = 255;
            this.txtComputerNameSlave.Name = "txtComputerNameSlave";
            this.txtComputerNameSlave.Size = new System.Drawing.Size(207, 20);
            this.txtComputerNameSlave.TabIndex = 1;
            this.txtComputerNameSlave.Tag = "";
            this.txtComputerNameSlave.Text = "txtComputerNameSlave";
            // 
            // lblVariableInitializationDelay
            // 
            this.lblVariableInitializationDelay.Location = new System.Drawing.Point(3, 83);
            this.lblVariableInitializationDelay.Name = "lblVariableInitializationDelay";
            this.lblVariableInitializationDelay.Size = new System.Drawing.Size(362, 17);
            this.lblVariableInitializationDelay.TabIndex = 8;
            this.lblVariableInitializationDelay.Text = "_Verzögerungszeit für die Initialsierung der Redundancevariablen";
            this.lblVariableInitializationDelay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSlaveConnectDelay
            // 
            this.lblSlaveConnectDelay.Location = new System.Drawing.Point(3, 58);
            this.lblSlaveConnectDelay.Name = "lblSlaveConnectDelay";
            this.lblSlaveConnectDelay.Size = new System.Drawing.Size(362, 17);
            this.lblSlaveConnectDelay.TabIndex = 5;
            this.lblSlaveConnectDelay.Text = "_Verzögerungszeit für den Verbindungsversuch mit dem SlaveRechner";
            this.lblSlaveConnectDelay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblServerPortSlave
            // 
            this.lblServerPortSlave.Location = new System.Drawing.Point(3, 31);
            this.lblServerPortSlave.Name = "lblServerPortSlave";
            this.lblServerPortSlave.Size = new System.Drawing.Size(362, 17);
            this.lblServerPortSlave.TabIndex = 3;
            this.lblServerPortSlave.Text = "_ServerPort";
            this.lblServerPortSlave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblComputerNameSlave
            // 
            this.lblComputerNameSlave.Location = new System.Drawing.Point(3, 4);
            this.lblComputerNameSlave.Name = "lblComputerNameSlave";
            this.lblComputerNameSlave.Size = new System.Drawing.Size(362, 17);
            this.lblComputerNameSlave.TabIndex = 0;
            this.lblComputerNameSlave.Text = "_Computername/IP-Adresse";
            this.lblComputerNameSlave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblUnitms02
            // 
            this.lblUnitms02.AutoSize = true;
            this.lblUnitms02.Location = new System.Drawing.Point(473, 85);
            this.lblUnitms02.Name = "lblUnitms02";
            this.lblUnitms02.Size = new System.Drawing.Size(26, 13);
            this.lblUnitms02.TabIndex = 10;
            this.lblUnitms02.Text = "[ms]";
            this.lblUnitms02.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUnitms01
            // 
            this.lblUnitms01.AutoSize = true;
            this.lblUnitms01.Location = new System.Drawing.Point(473, 60);
            this.lblUnitms01.Name = "lblUnitms01";
            this.lblUnitms01.Size = new System.Drawing.Size(26, 13);
            this.lblUnitms01.TabIndex = 7;
            this.lblUnitms01.Text = "[ms]";
            this.lblUnitms01.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RedundanceServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.chkRedundanceServer);
            this.Controls.Add(this.seperator1);
            this.Name = "RedundanceServer";
            this.Size = new System.Drawing.Size(619, 208);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numVariableInitializationDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSlaveConnectDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numServerPortSlave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComputerNameSlave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion        
    }
}
