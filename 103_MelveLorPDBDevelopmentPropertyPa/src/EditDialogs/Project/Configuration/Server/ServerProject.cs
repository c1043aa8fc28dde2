/*
 * A WinForms property page for a ServerProjectConfigurationNode. Assigning DataSource copies the
 * node's name, computer name, project name and port into edit controls, then wires ValueChanged
 * handlers so each later edit is written straight back into the node. The handlers are detached
 * before the controls are filled and reattached only when a node is present. Leaving the page
 * calls SaveData, which asks the node to apply its changes. The project-name row is shown only for
 * a node named "UserServer", and two buttons open pickers that fill the computer-name and
 * project-name fields.
 */
using System;
using System.Windows.Forms;

using SybeRen.PDB.Global.Helper;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Server
{
    public class ServerProject:PropertyDialogBase, IPropertyDialog // PropertyDialogBase
    {
        /// <summary>
        /// The node being edited. It is null until a ServerProjectConfigurationNode is assigned,
        /// and it is reset to null when any other object is assigned.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectConfigurationNode _serverProject;

        private System.ComponentModel.IContainer components = null;

        private EditControl txtServerProjectName;
        private EditControl txtComputerName;
        private System.Windows.Forms.Label lblServerProjectName;
        private System.Windows.Forms.Label lblComputerName;
        private System.Windows.Forms.Button btnSelectServerProject;
        private EditControl numServerPort;
        private System.Windows.Forms.Label lblServerPort;
        private Seperator sepServer;
        private System.Windows.Forms.Button btnSelectComputerName;
        private Seperator sepCommon;
        private EditControl txtName;
        private System.Windows.Forms.Label lblName;

        public ServerProject()
        {
            InitializeComponent();
        }

        private void DisposeObjects(bool disposing)
        {
        }

        #region disable controls when online
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (var disableControl in disableControls)
            {
                switch (disableControl)
                {
                }
            }
        }

        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (var disableControl in disableControls)
            {
                switch (disableControl)
                {
                }
            }
        }
        #endregion


        public string Caption
        {
            get
            {
                return GetText("grpStandard");
            }
        }

        public object DataSource
        {
            set
            {
                // Any other type gives null: the controls keep their old values and the change
                // handlers stay detached.
                _serverProject = value as ServerProjectConfigurationNode;

                // Detaching first stops the assignments below from firing TextBoxChanged and
                // writing values back into the node. It also stops repeated assignments from
                // stacking handlers.
                DeleteGridRefreshEvents();

                if (_serverProject != null)
                {
                    txtName.Value = _serverProject.Name;
                    txtComputerName.Value = _serverProject.ComputerName;
                    txtServerProjectName.Value = _serverProject.ProjectName;
                    numServerPort.Value = _serverProject.ServerPort;

                    // Visibility is decided once per load from Name. Later edits to txtName do not
                    // re-run this.
                    ControlUserServerServerProjectName(_serverProject.Name);

                    // Handlers are attached only for a non-null node, which lets TextBoxChanged
                    // use _serverProject without a null check.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// TextBoxChanged has already pushed the edits into the node. This commits them through
        /// ApplyChanges and does nothing when no node is loaded.
        /// </summary>
        public void SaveData()
        {
            if (_serverProject != null)
            {
                _serverProject.ApplyChanges();
            }
        }

        private void CreateGridRefreshEvents()
        {
            this.txtName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtComputerName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtServerProjectName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numServerPort.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            this.txtName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtComputerName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtServerProjectName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numServerPort.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        /// Works out which control raised the change by comparing references and copies its Value
        /// into the matching node property. A sender that is not one of the four controls is
        /// ignored.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl Edit = sender as EditControl;

            if (Edit != null)
            {
                if (Edit == txtName)
                {
                    _serverProject.Name = (string)Edit.Value;
                }
                else if (Edit == txtComputerName)
                {
                    _serverProject.ComputerName = (string)Edit.Value;
                }
                else if (Edit == txtServerProjectName)
                {
                    _serverProject.ProjectName = (string)Edit.Value;
                }
                else if (Edit == this.numServerPort)
                {
                    // Converts the control's value through CGlobal.GetNumericValue, passing 4001
                    // as a ushort. The control caps input at 65535 through LimitMax.
                    _serverProject.ServerPort = CGlobal.GetNumericValue(Edit.Value, (ushort)4001);
                }
            }
        }

        /// <summary>
        /// The save runs every time focus leaves the page, not only when a dialog is closed.
        /// </summary>
        protected override void OnLeave(System.EventArgs e)
        {
            // Daten sichern
            SaveData();

            base.OnLeave(e);
        }

        private void ControlUserServerServerProjectName(string serverName)
        {
            // Exact, case-sensitive match, so "userserver" or a null name hides the label, text
            // box and picker button.
            bool controlsOn = serverName != null && serverName.Equals("UserServer");
            lblServerProjectName.Visible = controlsOn;
            txtServerProjectName.Visible = controlsOn;
            btnSelectServerProject.Visible = controlsOn;
        }

        private void btnSelectServerProject_Click(object sender, EventArgs e)
        {
            // The picker receives "7.3" and the current project name. A null or empty result
            // leaves the field unchanged.
            string serverProjectName = MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Dialogs.FServerProjects.ShowDialog("7.3", (string)txtServerProjectName.Value);

            if (!string.IsNullOrEmpty(serverProjectName))
            {
                txtServerProjectName.Value = serverProjectName;
            }
        }

        private void btnSelectComputerName_Click(object sender, EventArgs e)
        {
            // A whitespace-only result is also ignored here, while the project picker rejects only
            // null or empty results.
            string ServerProjectName = FSelectComputerName.ShowDialog(txtComputerName.Value.ToString());
            
            if (!string.IsNullOrWhiteSpace(ServerProjectName))
            {
                txtComputerName.Value = ServerProjectName;
            }
        }

        /// <summary>
        /// Frees the designer's component container before the base class disposes the control
        /// itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Vom Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerProject));
            this.txtServerProjectName = new MelveLor.Development.EditControl.EditControl();
            this.txtComputerName = new MelveLor.Development.EditControl.EditControl();
            this.lblServerProjectName = new System.Windows.Forms.Label();
            this.lblComputerName = new System.Windows.Forms.Label();
            this.btnSelectServerProject = new System.Windows.Forms.Button();
            this.numServerPort = new MelveLor.Development.EditControl.EditControl();
            this.lblServerPort = new System.Windows.Forms.Label();
            this.sepServer = new MelveLor.Development.Seperator();
            this.btnSelectComputerName = new System.Windows.Forms.Button();
            this.sepCommon = new MelveLor.Development.Seperator();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtServerProjectName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numServerPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtServerProjectName
            // 
            this.txtServerProjectName.LimitMax = 255D;
            this.txtServerProjectName.Location = new System.Drawing.Point(157, 49);
            this.txtServerProjectName.MaxLength = 255;
            this.txtServerProjectName.Name = "txtServerProjectName";
            this.txtServerProjectName.Size = new System.Drawing.Size(203, 20);
            this.txtServerProjectName.TabIndex = 2;
            this.txtServerProjectName.Text = "txtServerProjectName";
            this.txtServerProjectName.Visible = false;
            // 
            // txtComputerName
            // 
            this.txtComputerName.LimitMax = 255D;
            this.txtComputerName.Location = new System.Drawing.Point(158, 22);
            this.txtComputerName.MaxLength = 255;
            this.txtComputerName.Name = "txtComputerName";
            this.txtComputerName.Size = new System.Drawing.Size(203, 20);
            this.txtComputerName.TabIndex = 5;
            this.txtComputerName.Text = "txtComputerName";
            // 
            // lblServerProjectName
            // 
            this.lblServerProjectName.Location = new System.Drawing.Point(3, 49);
            this.lblServerProjectName.Name = "lblServerProjectName";
            this.lblServerProjectName.Size = new System.Drawing.Size(152, 17);
            this.lblServerProjectName.TabIndex = 1;
            this.lblServerProjectName.Text = "_Server Projectname";
            this.lblServerProjectName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblServerProjectName.Visible = false;
            // 
            // lblComputerName
            // 
            this.lblComputerName.Location = new System.Drawing.Point(6, 23);
            this.lblComputerName.Name = "lblComputerName";
            this.lblComputerName.Size = new System.Drawing.Size(153, 17);
            this.lblComputerName.TabIndex = 4;
            this.lblComputerName.Text = "Computer name/IP-Address";
            this.lblComputerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnSelectServerProject
            // 
            this.btnSelectServerProject.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectServerProject.Image")));
            this.btnSelectServerProject.Location = new System.Drawing.Point(367, 48);
            this.btnSelectServerProject.Name = "btnSelectServerProject";
            this.btnSelectServerProject.Size = new System.Drawing.Size(22, 21);
            this.btnSelectServerProject.TabIndex = 3;
            this.btnSelectServerProject.Tag = "NO";
            this.btnSelectServerProject.Visible = false;
            this.btnSelectServerProject.Click += new System.EventHandler(this.btnSelectServerProject_Click);
            // 
            // numServerPort
            // 
            this.numServerPort.DataType = MelveLor.Development.EditControl.DataTypes.WORD;
            this.numServerPort.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Max;
            this.numServerPort.LimitMax = 65535D;
            this.numServerPort.Location = new System.Drawing.Point(483, 22);
            this.numServerPort.Name = "numServerPort";
            this.numServerPort.Size = new System.Drawing.Size(100, 20);
            this.numServerPort.TabIndex = 7;
            this.numServerPort.Text = "numServerPort";
            // 
            // lblServerPort
            // 
            this.lblServerPort.Location = new System.Drawing.Point(390, 22);
            this.lblServerPort.Name = "lblServerPort";
            this.lblServerPort.Size = new System.Drawing.Size(92, 17);
            this.lblServerPort.TabIndex = 6;
            this.lblServerPort.Text = "_ServerPort";
            this.lblServerPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sepServer
            // 
            this.sepServer.Location = new System.Drawing.Point(3, 3);
            this.sepServer.Name = "sepServer";
            this.sepServer.Size = new System.Drawing.Size(601, 13);
            this.sepServer.TabIndex = 0;
            this.sepServer.TabStop = false;
            this.sepServer.Text = "_Servereinstellungen";
            // 
            // btnSelectComputerName
            // 
            this.btnSelectComputerName.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectComputerName.Image")));
            this.btnSelectComputerName.Location = new System.Drawing.Point(367, 21);
            this.btnSelectComputerName.Name = "btnSelectComputerName";
            this.btnSelectComputerName.Size = new System.Drawing.Size(22, 21);
            this.btnSelectComputerName.TabIndex = 19;
            this.btnSelectComputerName.Tag = "NO";
            this.btnSelectComputerName.Click += new System.EventHandler(this.btnSelectComputerName_Click);
            // 
            // sepCommon
            // 
            this.sepCommon.Location = new System.Drawing.Point(3, 79);
            this.sepCommon.Name = "sepCommon";
            this.sepCommon.Size = new System.Drawing.Size(601, 13);
            this.sepCommon.TabIndex = 20;
            this.sepCommon.TabStop = false;
            this.sepCommon.Text = "_Allgemein";
            this.sepCommon.Visible = false;
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(158, 95);
            this.txtName.MaxLength = 255;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(203, 20);
            this.txtName.TabIndex = 22;
            this.txtName.Text = "txtName";
            this.txtName.Visible = false;
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(4, 95);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(152, 17);
            this.lblName.TabIndex = 21;
            this.lblName.Text = "Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblName.Visible = false;
            // 
            // ServerProject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.sepCommon);
            this.Controls.Add(this.btnSelectComputerName);
            this.Controls.Add(this.sepServer);
            this.Controls.Add(this.numServerPort);
            this.Controls.Add(this.txtServerProjectName);
            this.Controls.Add(this.txtComputerName);
            this.Controls.Add(this.btnSelectServerProject);
            this.Controls.Add(this.lblServerPort);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblComputerName);
            this.Controls.Add(this.lblServerProjectName);
            this.Name = "ServerProject";
            this.Size = new System.Drawing.Size(619, 204);
            ((System.ComponentModel.ISupportInitialize)(this.txtServerProjectName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numServerPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
