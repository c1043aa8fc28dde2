namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
	partial class ServerProjectRedundance
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerProjectRedundance));
			this.txtServerProjectName = new MelveLor.Development.EditControl.EditControl();
			this.txtComputerName = new MelveLor.Development.EditControl.EditControl();
			this.lblServerProjectName = new System.Windows.Forms.Label();
			this.lblComputerName = new System.Windows.Forms.Label();
			this.btnSelectServerProject = new System.Windows.Forms.Button();
			this.lblClientPort = new System.Windows.Forms.Label();
			this.numClientPort = new MelveLor.Development.EditControl.EditControl();
			this.numServerPort = new MelveLor.Development.EditControl.EditControl();
			this.lblServerPort = new System.Windows.Forms.Label();
			this.sepServer = new MelveLor.Development.Seperator();
			this.chkRedundanceServer = new System.Windows.Forms.CheckBox();
			this.seperator1 = new MelveLor.Development.Seperator();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnComputerNameSlave = new System.Windows.Forms.Button();
			this.chkConnectSlaveAtStartUp = new System.Windows.Forms.CheckBox();
			this.numClientPortSlave = new MelveLor.Development.EditControl.EditControl();
			this.numServerPortSlave = new MelveLor.Development.EditControl.EditControl();
			this.lblClientPortSlave = new System.Windows.Forms.Label();
			this.lblServerPortSlave = new System.Windows.Forms.Label();
			this.txtComputerNameSlave = new MelveLor.Development.EditControl.EditControl();
			this.lblComputerNameSlave = new System.Windows.Forms.Label();
			this.btnSelectComputerName = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.txtServerProjectName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numClientPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numServerPort)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numClientPortSlave)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numServerPortSlave)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComputerNameSlave)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtServerProjectName
			// 
			this.txtServerProjectName.LimitMax = 255D;
			this.txtServerProjectName.Location = new System.Drawing.Point(147, 22);
			this.txtServerProjectName.MaxLength = 255;
			this.txtServerProjectName.Name = "txtServerProjectName";
			this.txtServerProjectName.Size = new System.Drawing.Size(203, 20);
			this.txtServerProjectName.TabIndex = 2;
			this.txtServerProjectName.Text = "txtServerProjectName";
			// 
			// txtComputerName
			// 
			this.txtComputerName.LimitMax = 255D;
			this.txtComputerName.Location = new System.Drawing.Point(147, 52);
			this.txtComputerName.MaxLength = 255;
			this.txtComputerName.Name = "txtComputerName";
			this.txtComputerName.Size = new System.Drawing.Size(203, 20);
			this.txtComputerName.TabIndex = 5;
			this.txtComputerName.Text = "txtComputerName";
			// 
			// lblServerProjectName
			// 
			this.lblServerProjectName.Location = new System.Drawing.Point(5, 22);
			this.lblServerProjectName.Name = "lblServerProjectName";
			this.lblServerProjectName.Size = new System.Drawing.Size(140, 17);
			this.lblServerProjectName.TabIndex = 1;
			this.lblServerProjectName.Text = "_Server Projectname";
			this.lblServerProjectName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblComputerName
			// 
			this.lblComputerName.Location = new System.Drawing.Point(4, 52);
			this.lblComputerName.Name = "lblComputerName";
			this.lblComputerName.Size = new System.Drawing.Size(140, 17);
			this.lblComputerName.TabIndex = 4;
			this.lblComputerName.Text = "_Computername/IP-Adresse";
			this.lblComputerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnSelectServerProject
			// 
			this.btnSelectServerProject.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectServerProject.Image")));
			this.btnSelectServerProject.Location = new System.Drawing.Point(354, 22);
			this.btnSelectServerProject.Name = "btnSelectServerProject";
			this.btnSelectServerProject.Size = new System.Drawing.Size(22, 21);
			this.btnSelectServerProject.TabIndex = 3;
			this.btnSelectServerProject.Tag = "NO";
			this.btnSelectServerProject.Click += new System.EventHandler(this.btnSelectServerProject_Click);
			// 
			// lblClientPort
			// 
			this.lblClientPort.Location = new System.Drawing.Point(378, 52);
			this.lblClientPort.Name = "lblClientPort";
			this.lblClientPort.Size = new System.Drawing.Size(92, 17);
			this.lblClientPort.TabIndex = 8;
			this.lblClientPort.Text = "_ClientPort";
			this.lblClientPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numClientPort
			// 
			this.numClientPort.DataType = MelveLor.Development.EditControl.DataTypes.V7DTUSHORT;
			this.numClientPort.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Max;
			this.numClientPort.LimitMax = 65535D;
			this.numClientPort.Location = new System.Drawing.Point(471, 52);
			this.numClientPort.Name = "numClientPort";
			this.numClientPort.Size = new System.Drawing.Size(100, 20);
			this.numClientPort.TabIndex = 9;
			this.numClientPort.Text = "numClientPort";
			// 
			// numServerPort
			// 
			this.numServerPort.DataType = MelveLor.Development.EditControl.DataTypes.V7DTUSHORT;
			this.numServerPort.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Max;
			this.numServerPort.LimitMax = 65535D;
			this.numServerPort.Location = new System.Drawing.Point(471, 22);
			this.numServerPort.Name = "numServerPort";
			this.numServerPort.Size = new System.Drawing.Size(100, 20);
			this.numServerPort.TabIndex = 7;
			this.numServerPort.Text = "numServerPort";
			// 
			// lblServerPort
			// 
			this.lblServerPort.Location = new System.Drawing.Point(378, 23);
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
			// chkRedundanceServer
			// 
			this.chkRedundanceServer.AutoSize = true;
			this.chkRedundanceServer.Location = new System.Drawing.Point(4, 92);
			this.chkRedundanceServer.Name = "chkRedundanceServer";
			this.chkRedundanceServer.Size = new System.Drawing.Size(186, 17);
			this.chkRedundanceServer.TabIndex = 10;
			this.chkRedundanceServer.Text = "Redundanze Server (extra Lizenz)";
			this.chkRedundanceServer.UseVisualStyleBackColor = true;
			// 
			// seperator1
			// 
			this.seperator1.Location = new System.Drawing.Point(15, 95);
			this.seperator1.Name = "seperator1";
			this.seperator1.Size = new System.Drawing.Size(589, 13);
			this.seperator1.TabIndex = 17;
			this.seperator1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnComputerNameSlave);
			this.panel1.Controls.Add(this.chkConnectSlaveAtStartUp);
			this.panel1.Controls.Add(this.numClientPortSlave);
			this.panel1.Controls.Add(this.numServerPortSlave);
			this.panel1.Controls.Add(this.lblClientPortSlave);
			this.panel1.Controls.Add(this.lblServerPortSlave);
			this.panel1.Controls.Add(this.txtComputerNameSlave);
			this.panel1.Controls.Add(this.lblComputerNameSlave);
			this.panel1.Location = new System.Drawing.Point(0, 114);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(619, 93);
			this.panel1.TabIndex = 11;
			// 
			// btnComputerNameSlave
			// 
			this.btnComputerNameSlave.Image = ((System.Drawing.Image)(resources.GetObject("btnComputerNameSlave.Image")));
			this.btnComputerNameSlave.Location = new System.Drawing.Point(354, 2);
			this.btnComputerNameSlave.Name = "btnComputerNameSlave";
			this.btnComputerNameSlave.Size = new System.Drawing.Size(22, 21);
			this.btnComputerNameSlave.TabIndex = 20;
			this.btnComputerNameSlave.Tag = "NO";
			this.btnComputerNameSlave.Click += new System.EventHandler(this.btnComputerNameSlave_Click);
			// 
			// chkConnectSlaveAtStartUp
			// 
			this.chkConnectSlaveAtStartUp.AutoSize = true;
			this.chkConnectSlaveAtStartUp.Location = new System.Drawing.Point(147, 35);
			this.chkConnectSlaveAtStartUp.Name = "chkConnectSlaveAtStartUp";
			this.chkConnectSlaveAtStartUp.Size = new System.Drawing.Size(230, 17);
			this.chkConnectSlaveAtStartUp.TabIndex = 14;
			this.chkConnectSlaveAtStartUp.Text = "_Beim Start zuerst mit dem Slave verbinden";
			this.chkConnectSlaveAtStartUp.UseVisualStyleBackColor = true;
			// 
			// numClientPortSlave
			// 
			this.numClientPortSlave.DataType = MelveLor.Development.EditControl.DataTypes.V7DTUSHORT;
			this.numClientPortSlave.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Max;
			this.numClientPortSlave.LimitMax = 65535D;
			this.numClientPortSlave.Location = new System.Drawing.Point(471, 31);
			this.numClientPortSlave.Name = "numClientPortSlave";
			this.numClientPortSlave.Size = new System.Drawing.Size(100, 20);
			this.numClientPortSlave.TabIndex = 18;
			this.numClientPortSlave.Text = "numClientPortSlave";
			// 
			// numServerPortSlave
			// 
			this.numServerPortSlave.DataType = MelveLor.Development.EditControl.DataTypes.V7DTUSHORT;
			this.numServerPortSlave.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Max;
			this.numServerPortSlave.LimitMax = 65535D;
			this.numServerPortSlave.Location = new System.Drawing.Point(471, 1);
			this.numServerPortSlave.Name = "numServerPortSlave";
			this.numServerPortSlave.Size = new System.Drawing.Size(100, 20);
			this.numServerPortSlave.TabIndex = 16;
			this.numServerPortSlave.Text = "numServerPortSlave";
			// 
			// lblClientPortSlave
			// 
			this.lblClientPortSlave.Location = new System.Drawing.Point(381, 31);
			this.lblClientPortSlave.Name = "lblClientPortSlave";
			this.lblClientPortSlave.Size = new System.Drawing.Size(89, 17);
			this.lblClientPortSlave.TabIndex = 17;
			this.lblClientPortSlave.Text = "_ClientPort";
			this.lblClientPortSlave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblServerPortSlave
			// 
			this.lblServerPortSlave.Location = new System.Drawing.Point(381, 2);
			this.lblServerPortSlave.Name = "lblServerPortSlave";
			this.lblServerPortSlave.Size = new System.Drawing.Size(89, 17);
			this.lblServerPortSlave.TabIndex = 15;
			this.lblServerPortSlave.Text = "_ServerPort";
			this.lblServerPortSlave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtComputerNameSlave
			// 
			this.txtComputerNameSlave.LimitMax = 255D;
			this.txtComputerNameSlave.Location = new System.Drawing.Point(147, 2);
			this.txtComputerNameSlave.MaxLength = 255;
			this.txtComputerNameSlave.Name = "txtComputerNameSlave";
			this.txtComputerNameSlave.Size = new System.Drawing.Size(203, 20);
			this.txtComputerNameSlave.TabIndex = 13;
			this.txtComputerNameSlave.Tag = "";
			this.txtComputerNameSlave.Text = "txtComputerNameSlave";
			// 
			// lblComputerNameSlave
			// 
			this.lblComputerNameSlave.Location = new System.Drawing.Point(4, 2);
			this.lblComputerNameSlave.Name = "lblComputerNameSlave";
			this.lblComputerNameSlave.Size = new System.Drawing.Size(140, 17);
			this.lblComputerNameSlave.TabIndex = 12;
			this.lblComputerNameSlave.Text = "_Computername/IP-Adresse";
			this.lblComputerNameSlave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnSelectComputerName
			// 
			this.btnSelectComputerName.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectComputerName.Image")));
			this.btnSelectComputerName.Location = new System.Drawing.Point(354, 52);
			this.btnSelectComputerName.Name = "btnSelectComputerName";
			this.btnSelectComputerName.Size = new System.Drawing.Size(22, 21);
			this.btnSelectComputerName.TabIndex = 19;
			this.btnSelectComputerName.Tag = "NO";
			this.btnSelectComputerName.Click += new System.EventHandler(this.btnSelectComputerName_Click);
			// 
			// ServerProjectRedundance
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnSelectComputerName);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.chkRedundanceServer);
			this.Controls.Add(this.sepServer);
			this.Controls.Add(this.numClientPort);
			this.Controls.Add(this.numServerPort);
			this.Controls.Add(this.txtServerProjectName);
			this.Controls.Add(this.txtComputerName);
			this.Controls.Add(this.btnSelectServerProject);
			this.Controls.Add(this.lblComputerName);
			this.Controls.Add(this.lblServerProjectName);
			this.Controls.Add(this.seperator1);
			this.Controls.Add(this.lblServerPort);
			this.Controls.Add(this.lblClientPort);
			this.Name = "ServerProjectRedundance";
			this.Size = new System.Drawing.Size(619, 208);
			((System.ComponentModel.ISupportInitialize)(this.txtServerProjectName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numClientPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numServerPort)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numClientPortSlave)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numServerPortSlave)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComputerNameSlave)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}


		#endregion

	}
}
