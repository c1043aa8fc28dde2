namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock
{
  using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class Common : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{

		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.BitBlockAlarmTypeNode _alarmNode = null;

		private System.ComponentModel.IContainer components;
		private MelveLor.Development.EditControl.EditControl txtComment;
		private System.Windows.Forms.Label lblComment;
		private System.Windows.Forms.ComboBox cboPrioMode;
		private System.Windows.Forms.Label lblPrioMode;
		private MelveLor.Development.EditControl.EditControl txtName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.ComboBox cboTxtMode;
		private System.Windows.Forms.Label lblTxtMode;

		#region Constructor
			/// <summary>
			/// constructor helps initializing an instance of a class
			/// </summary>
			public Common()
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
							this.txtName.Enabled = false;
						break;
						case "Comment":
							this.txtComment.Enabled = false;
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
							this.txtName.Visible = false;
							break;
						case "Comment":
							this.txtComment.Visible = false;
							break;
					}
				}
			}
		private void InitTagProperties()
		{
		}
		private void InitMe()
		{
			this.FillTextMode();
			this.FillPrioritätsMode();

		}	
		private string GetMyText(string name)
		{
			return base.GetText(name);
		}
		private void FillPrioritätsMode()
		{
			if (this.cboPrioMode.Items.Count == 0)
			{
				MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(
					this.cboPrioMode, 
					this._alarmNode.Configuration["PrioMode"].EnumerationValues.ToArray()
					);
			}
		}
		private void FillTextMode()
		{
			if (this.cboTxtMode.Items.Count == 0)
			{
				MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(
					this.cboTxtMode,
					this._alarmNode.Configuration["TxtMode"].EnumerationValues.ToArray()
					);
			}
		}
		#endregion Help-Routines

		#region IPropertyDialog Members
		public string Caption
		{
			get
			{
				return this.GetMyText("grpStandard");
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

					this.txtName.Value = MelveLor.Development.CGlobal.GetStringValue(this._alarmNode.Name);
					this.txtComment.Value = MelveLor.Development.CGlobal.GetStringValue(this._alarmNode.Comment);
					int i = 0;
					i = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(this.cboPrioMode, this._alarmNode.PrioritätsMode);
					if (i > -1)
					{
						this.cboPrioMode.SelectedIndex = i;
					}
					i = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(this.cboTxtMode, this._alarmNode.TextMode);
					if (i > -1)
					{
						this.cboTxtMode.SelectedIndex = i;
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

			this.cboPrioMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
			this.cboTxtMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);

			this.txtName.ValueChanged +=new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtComment.ValueChanged +=new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
		}
		private void DeleteGridRefreshEvents()
		{
			this.cboPrioMode.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
			this.cboTxtMode.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);


			this.txtName.ValueChanged -=new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtComment.ValueChanged -=new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
		}

		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{

			MelveLor.Development.EditControl.EditControl refSender = sender as MelveLor.Development.EditControl.EditControl;

			if (refSender != null)
			{

				if ( refSender == this.txtName)
				{
					try
					{
						if (MelveLor.PDB.Development.PropertyPages.Global.IsInputAllowed("Name",this._alarmNode.Table, refSender.Value, true))
						{
							this._alarmNode.Name = (string)refSender.Value;			
						}
						else
						{
							refSender.Value = (string)e.PreviousValue;		
						}
					}
					catch (System.Data.ConstraintException)
					{
						MessageBox.Show(GTH.MessageDefinitionExists((string)refSender.Value), GTH.MessageDefinitionExistsCaption);
						refSender.Value = (string)e.PreviousValue;		
					}
				}
				else if ( refSender == this.txtComment)
				{		
					this._alarmNode.Comment = (string)refSender.Value;					
				}
			}
		}

		private void ComboBoxChanged(object sender, System.EventArgs e)
		{

			ComboBox refSender = sender as ComboBox;
			if (refSender != null)
			{
				if (refSender == this.cboPrioMode)
				{
					this._alarmNode.PrioritätsMode = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(refSender);
				}
				else if (refSender == this.cboTxtMode)
				{
					this._alarmNode.TextMode = MelveLor.Development.ComboBoxItemInt32.GetComboBoxValue(refSender);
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
			DisposeObjects(disposing);

			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.cboPrioMode = new System.Windows.Forms.ComboBox();
			this.lblPrioMode = new System.Windows.Forms.Label();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			this.cboTxtMode = new System.Windows.Forms.ComboBox();
			this.lblTxtMode = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point(112, 75);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(416, 20);
			this.txtComment.TabIndex = 20;
			this.txtComment.Text = "txtComment";
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(2, 76);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(105, 16);
			this.lblComment.TabIndex = 19;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboPrioMode
			// 
			this.cboPrioMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPrioMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboPrioMode.FormattingEnabled = true;
			this.cboPrioMode.Location = new System.Drawing.Point(112, 50);
			this.cboPrioMode.Name = "cboPrioMode";
			this.cboPrioMode.Size = new System.Drawing.Size(416, 21);
			this.cboPrioMode.TabIndex = 18;
			// 
			// lblPrioMode
			// 
			this.lblPrioMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPrioMode.Location = new System.Drawing.Point(2, 51);
			this.lblPrioMode.Name = "lblPrioMode";
			this.lblPrioMode.Size = new System.Drawing.Size(105, 16);
			this.lblPrioMode.TabIndex = 17;
			this.lblPrioMode.Text = "_PrioritätsMode";
			this.lblPrioMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtName
			// 
			this.txtName.LimitMax = 255D;
			this.txtName.Location = new System.Drawing.Point(112, 1);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(416, 20);
			this.txtName.TabIndex = 26;
			this.txtName.Text = "txtName";
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point(2, 3);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(105, 16);
			this.lblName.TabIndex = 25;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboTxtMode
			// 
			this.cboTxtMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTxtMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboTxtMode.FormattingEnabled = true;
			this.cboTxtMode.Location = new System.Drawing.Point(112, 25);
			this.cboTxtMode.Name = "cboTxtMode";
			this.cboTxtMode.Size = new System.Drawing.Size(416, 21);
			this.cboTxtMode.TabIndex = 36;
			// 
			// lblTxtMode
			// 
			this.lblTxtMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTxtMode.Location = new System.Drawing.Point(2, 26);
			this.lblTxtMode.Name = "lblTxtMode";
			this.lblTxtMode.Size = new System.Drawing.Size(105, 16);
			this.lblTxtMode.TabIndex = 35;
			this.lblTxtMode.Text = "_TextMode";
			this.lblTxtMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cboTxtMode);
			this.Controls.Add(this.lblTxtMode);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.cboPrioMode);
			this.Controls.Add(this.lblPrioMode);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(528, 98);
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion

	}
}
