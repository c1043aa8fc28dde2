namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock
{
  using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class Extended : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.BitBlockAlarmTypeNode _alarmNode = null;


		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox cboAcknowledgeItemMode;
		private System.Windows.Forms.Label lblAcknowledgeItemMode;
		private System.Windows.Forms.ComboBox cboStateItemMode;
		private System.Windows.Forms.Label lblStateItemMode;
		private System.Windows.Forms.ComboBox cboP1Mode;
		private System.Windows.Forms.Label lblP1Mode;
		private System.Windows.Forms.ComboBox cboP2Mode;
		private System.Windows.Forms.Label lblP2Mode;

		#region Constructor
			/// <summary>
			/// constructor helps initializing an instance of a class
			/// </summary>
			public Extended()
			{

				//
				// Erforderlich für die Windows Form-Designerunterstützung
				//
				InitializeComponent();

				CreateEvents();
				InitTagProperties();

			}

		#endregion

		#region Destructor

			private void DisposeObjects(bool disposing)
			{
				if( disposing)
				{
					this.DeleteEvents();
				}
			}

		#endregion

		#region Events
			private void CreateEvents()
			{
			}
		
			private void DeleteEvents()
			{
				this.DeleteGridRefreshEvents();
			}
		#endregion Events

		#region Help-Routines

			internal void SetControlsDisabled (string[] disableControls)
			{
				foreach ( string item in disableControls)
				{
					switch(item)
					{
						case "Name":
							break;
						case "Comment":
							break;
					}
				}
			}
			internal void SetControlsInvisible (string[] disableControls)
			{
				foreach ( string item in disableControls)
				{
					switch(item)
					{
						case "Name":
							break;
						case "Comment":
							break;
					}
				}
			}

		private void InitTagProperties()
		{
		}
		private void InitMe()
		{
			this.FillParameter2Mode();
			this.FillParameter1Mode();
			this.FillVarAcknowledgeMode();
			this.FillVarStateMode();

		}
		private string GetMyText(string name)
		{
			return base.GetText(name);
		}

		private void FillVarAcknowledgeMode()
		{
			if (this.cboAcknowledgeItemMode.Items.Count == 0)
			{
				MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(
					this.cboAcknowledgeItemMode, 
					this._alarmNode.Configuration["ItmAckMode"].EnumerationValues.ToArray()
					);
			}
		}
		private void FillVarStateMode()
		{
			if (this.cboStateItemMode.Items.Count == 0)
			{
				MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(
					this.cboStateItemMode,
					this._alarmNode.Configuration["ItmStMode"].EnumerationValues.ToArray()
					);
			}
		}
		private void FillParameter2Mode()
		{
			if (this.cboP2Mode.Items.Count == 0)
			{
				MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(this.cboP2Mode,
					this._alarmNode.Configuration["P2Mode"].EnumerationValues.ToArray()
					);
			}
		}
		private void FillParameter1Mode()
		{
			if (this.cboP1Mode.Items.Count == 0)
			{
				MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(
					this.cboP1Mode,
					this._alarmNode.Configuration["P1Mode"].EnumerationValues.ToArray()
					);
			}
		}
		#endregion Help-Routines

		#region IPropertyDialog Members
		public string Caption
		{
			get
			{
				return this.GetMyText("grpExtended");
			}
		}

		public object DataSource
		{
			set
			{
				this._alarmNode = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.BitBlockAlarmTypeNode;
				this.DeleteGridRefreshEvents();

				if (this._alarmNode != null)
				{
					this.InitMe(); 

					int i = 0;
					i = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(this.cboP2Mode, this._alarmNode.Parameter2Mode);
					if (i > -1)
					{
						this.cboP2Mode.SelectedIndex = i;
					}
					i = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(this.cboAcknowledgeItemMode, this._alarmNode.ItemAckMode);
					if (i > -1)
					{
						this.cboAcknowledgeItemMode.SelectedIndex = i;
					}
					i = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(this.cboStateItemMode, this._alarmNode.ItemStMode);
					if (i > -1)
					{
						this.cboStateItemMode.SelectedIndex = i;
					}
					i = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(this.cboP1Mode, this._alarmNode.Parameter1Mode);
					if (i > -1)
					{
						this.cboP1Mode.SelectedIndex = i;
					}

					this.CreateGridRefreshEvents();
					
				}
			}
		}
		public void SaveData()
		{
			if (this._alarmNode != null)
			{
				this._alarmNode.ApplyChanges();
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			this.SaveData();
			base.OnLeave(e);
		}

		#endregion

		#region Grid Events

		private void CreateGridRefreshEvents()
		{

			this.cboP2Mode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
			this.cboP1Mode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
			this.cboAcknowledgeItemMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
			this.cboStateItemMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);

		}
		private void DeleteGridRefreshEvents()
		{
			this.cboP2Mode.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
			this.cboP1Mode.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
			this.cboAcknowledgeItemMode.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
			this.cboStateItemMode.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);

		}

		private void ComboBoxChanged(object sender, System.EventArgs e)
		{

			ComboBox refSender = sender as ComboBox;
			if (refSender != null)
			{
				if (refSender == this.cboP2Mode)
				{
					this._alarmNode.Parameter2Mode = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(refSender);
				}
				else if (refSender == this.cboP1Mode)
				{
					this._alarmNode.Parameter1Mode = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(refSender);
				}
				else if (refSender == this.cboAcknowledgeItemMode)
				{
					this._alarmNode.ItemAckMode = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(refSender);
				}
				else if (refSender == this.cboStateItemMode)
				{
					this._alarmNode.ItemStMode = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(refSender);
				}
			}
		}

		#endregion Grid Events

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.cboAcknowledgeItemMode = new System.Windows.Forms.ComboBox();
			this.lblAcknowledgeItemMode = new System.Windows.Forms.Label();
			this.cboStateItemMode = new System.Windows.Forms.ComboBox();
			this.lblStateItemMode = new System.Windows.Forms.Label();
			this.cboP1Mode = new System.Windows.Forms.ComboBox();
			this.lblP1Mode = new System.Windows.Forms.Label();
			this.cboP2Mode = new System.Windows.Forms.ComboBox();
			this.lblP2Mode = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// cboAcknowledgeItemMode
			// 
			this.cboAcknowledgeItemMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAcknowledgeItemMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboAcknowledgeItemMode.FormattingEnabled = true;
			this.cboAcknowledgeItemMode.Location = new System.Drawing.Point(152, 75);
			this.cboAcknowledgeItemMode.Name = "cboAcknowledgeItemMode";
			this.cboAcknowledgeItemMode.Size = new System.Drawing.Size(376, 21);
			this.cboAcknowledgeItemMode.TabIndex = 46;
			// 
			// lblAcknowledgeItemMode
			// 
			this.lblAcknowledgeItemMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAcknowledgeItemMode.Location = new System.Drawing.Point(2, 76);
			this.lblAcknowledgeItemMode.Name = "lblAcknowledgeItemMode";
			this.lblAcknowledgeItemMode.Size = new System.Drawing.Size(150, 16);
			this.lblAcknowledgeItemMode.TabIndex = 45;
			this.lblAcknowledgeItemMode.Text = "_Quittierungsvariablenmodus";
			this.lblAcknowledgeItemMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboStateItemMode
			// 
			this.cboStateItemMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboStateItemMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboStateItemMode.FormattingEnabled = true;
			this.cboStateItemMode.Location = new System.Drawing.Point(152, 50);
			this.cboStateItemMode.Name = "cboStateItemMode";
			this.cboStateItemMode.Size = new System.Drawing.Size(376, 21);
			this.cboStateItemMode.TabIndex = 44;
			// 
			// lblStateItemMode
			// 
			this.lblStateItemMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblStateItemMode.Location = new System.Drawing.Point(2, 51);
			this.lblStateItemMode.Name = "lblStateItemMode";
			this.lblStateItemMode.Size = new System.Drawing.Size(150, 16);
			this.lblStateItemMode.TabIndex = 43;
			this.lblStateItemMode.Text = "_Statusvariablenmodus";
			this.lblStateItemMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboP1Mode
			// 
			this.cboP1Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboP1Mode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboP1Mode.FormattingEnabled = true;
			this.cboP1Mode.Location = new System.Drawing.Point(152, 0);
			this.cboP1Mode.Name = "cboP1Mode";
			this.cboP1Mode.Size = new System.Drawing.Size(376, 21);
			this.cboP1Mode.TabIndex = 42;
			// 
			// lblP1Mode
			// 
			this.lblP1Mode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblP1Mode.Location = new System.Drawing.Point(2, 1);
			this.lblP1Mode.Name = "lblP1Mode";
			this.lblP1Mode.Size = new System.Drawing.Size(150, 16);
			this.lblP1Mode.TabIndex = 41;
			this.lblP1Mode.Text = "_Parameter1Mode";
			this.lblP1Mode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboP2Mode
			// 
			this.cboP2Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboP2Mode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboP2Mode.FormattingEnabled = true;
			this.cboP2Mode.Location = new System.Drawing.Point(152, 25);
			this.cboP2Mode.Name = "cboP2Mode";
			this.cboP2Mode.Size = new System.Drawing.Size(376, 21);
			this.cboP2Mode.TabIndex = 40;
			// 
			// lblP2Mode
			// 
			this.lblP2Mode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblP2Mode.Location = new System.Drawing.Point(2, 26);
			this.lblP2Mode.Name = "lblP2Mode";
			this.lblP2Mode.Size = new System.Drawing.Size(150, 16);
			this.lblP2Mode.TabIndex = 39;
			this.lblP2Mode.Text = "_Parameter2 Mode";
			this.lblP2Mode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Extended
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cboAcknowledgeItemMode);
			this.Controls.Add(this.lblAcknowledgeItemMode);
			this.Controls.Add(this.cboStateItemMode);
			this.Controls.Add(this.lblStateItemMode);
			this.Controls.Add(this.cboP1Mode);
			this.Controls.Add(this.lblP1Mode);
			this.Controls.Add(this.cboP2Mode);
			this.Controls.Add(this.lblP2Mode);
			this.Name = "Extended";
			this.Size = new System.Drawing.Size(530, 97);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
