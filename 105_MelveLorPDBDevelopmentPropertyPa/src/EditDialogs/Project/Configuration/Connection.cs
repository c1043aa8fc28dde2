/*
 * Shows and edits the client and server port numbers of a server project configuration node on a
 * property page. Assigning DataSource loads the node's ports into two numeric edit controls and
 * then wires their ValueChanged events, so each later edit is written straight into the node.
 * Leaving the page calls SaveData, which asks the node to apply its pending changes. Both steps do
 * nothing when the data source is not a ServerProjectConfigurationNode.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
	{

	public class Connection : PropertyDialogBase, IPropertyDialog
		{
		private ServerProjectConfigurationNode _serverPrjCfg;
		private System.Windows.Forms.Label lblClientPort;
		private EditControl numClientPort;
		private EditControl numServerPort;
		private System.Windows.Forms.Label lblServerPort;
		private Seperator sepPorts;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Connection()
			{
			//
			// Erforderlich für die Windows Form-Designerunterstützung.
			//
			InitializeComponent();
			}

		public string Caption
			{ get { return GetText("grpConnection"); } }

		public object DataSource
			{
			set
				{
				_serverPrjCfg = value as ServerProjectConfigurationNode;
				// Handlers are detached first so that loading the controls below cannot feed back
				// into the node, and so that repeated assignments leave at most one subscription
				// per control.
				DeleteGridRefreshEvents();
				// For any other object the field becomes null, the handlers stay detached and the
				// controls keep their old values.
				if(_serverPrjCfg != null)
					{
					numClientPort.Visible = true;
					lblClientPort.Visible = numClientPort.Visible;
					numClientPort.Value = _serverPrjCfg.ClientPort;
					numServerPort.Value = _serverPrjCfg.ServerPort;
					CreateGridRefreshEvents();
					}
				}
			}

		public void SaveData()
			{
			if(_serverPrjCfg != null)
				_serverPrjCfg.ApplyChanges();
			}

		protected override void OnLeave(EventArgs e)
			{
			// Saving before base.OnLeave commits the edits before the Leave event reaches other
			// listeners.
			SaveData();
			base.OnLeave(e);
			}

		private void CreateGridRefreshEvents()
			{
			numClientPort.ValueChanged += TextBoxChanged;
			numServerPort.ValueChanged += TextBoxChanged;
			}

		private void DeleteGridRefreshEvents()
			{
			numClientPort.ValueChanged -= TextBoxChanged;
			numServerPort.ValueChanged -= TextBoxChanged;
			}

		private void TextBoxChanged(Object sender, ValueChangedEventArgs e)
			{
			EditControl editCtrl = sender as EditControl;
			if(editCtrl != null)
				{
				// The sender decides which of the node's port properties receives the converted
				// value.
				if(editCtrl == numClientPort)
					_serverPrjCfg.ClientPort = CGlobal.GetNumericValue(editCtrl.Value, (ushort)4002);
				else if(editCtrl == numServerPort)
					_serverPrjCfg.ServerPort = CGlobal.GetNumericValue(editCtrl.Value, (ushort)4001);
				}
			}


		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
			{
			if(disposing)
				{
				if(components != null)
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
			this.lblClientPort = new System.Windows.Forms.Label();
			this.numClientPort = new MelveLor.Development.EditControl.EditControl();
			this.numServerPort = new MelveLor.Development.EditControl.EditControl();
			this.lblServerPort = new System.Windows.Forms.Label();
			this.sepPorts = new MelveLor.Development.Seperator();
			((System.ComponentModel.ISupportInitialize)(this.numClientPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numServerPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// lblClientPort
			// 
			this.lblClientPort.Location = new System.Drawing.Point(3, 19);
			this.lblClientPort.Name = "lblClientPort";
			this.lblClientPort.Size = new System.Drawing.Size(67, 17);
			this.lblClientPort.TabIndex = 7;
			this.lblClientPort.Text = "_ClientPort";
			this.lblClientPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numClientPort
			// 
			this.numClientPort.DataType = MelveLor.Development.EditControl.DataTypes.Unsigned16Bit;
			this.numClientPort.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.numClientPort.LimitMax = 65535D;
			this.numClientPort.Location = new System.Drawing.Point(75, 19);
			this.numClientPort.Name = "numClientPort";
			this.numClientPort.Size = new System.Drawing.Size(70, 20);
			this.numClientPort.TabIndex = 8;
			this.numClientPort.Text = "numClientPort";
			// 
			// numServerPort
			// 
			this.numServerPort.DataType = MelveLor.Development.EditControl.DataTypes.Unsigned16Bit;
			this.numServerPort.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.numServerPort.LimitMax = 65535D;
			this.numServerPort.Location = new System.Drawing.Point(75, 45);
			this.numServerPort.Name = "numServerPort";
			this.numServerPort.Size = new System.Drawing.Size(70, 20);
			this.numServerPort.TabIndex = 10;
			this.numServerPort.Text = "numServerPort";
			// 
			// lblServerPort
			// 
			this.lblServerPort.Location = new System.Drawing.Point(0, 45);
			this.lblServerPort.Name = "lblServerPort";
			this.lblServerPort.Size = new System.Drawing.Size(70, 17);
			this.lblServerPort.TabIndex = 9;
			this.lblServerPort.Text = "_ServerPort";
			this.lblServerPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// sepPorts
			// 
			this.sepPorts.Location = new System.Drawing.Point(1, 1);
			this.sepPorts.Name = "sepPorts";
			this.sepPorts.Size = new System.Drawing.Size(304, 13);
			this.sepPorts.TabIndex = 11;
			this.sepPorts.TabStop = false;
			this.sepPorts.Text = "_Porteinstellungen";
			// 
			// Connection
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.sepPorts);
			this.Controls.Add(this.lblClientPort);
			this.Controls.Add(this.numClientPort);
			this.Controls.Add(this.numServerPort);
			this.Controls.Add(this.lblServerPort);
			this.Name = "Connection";
			((System.ComponentModel.ISupportInitialize)(this.numClientPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numServerPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		}
	}
