namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
	partial class Common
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
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.txtItemAccess = new MelveLor.Development.EditControl.EditControl();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.cboAccessRights = new System.Windows.Forms.ComboBox();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.lblItemId = new System.Windows.Forms.Label();
            this.lblAccessRights = new System.Windows.Forms.Label();
            this.lblComment = new System.Windows.Forms.Label();
            this.cboDatatype = new System.Windows.Forms.ComboBox();
            this.lblDatatype = new System.Windows.Forms.Label();
            this.btnText = new System.Windows.Forms.Button();
            this.lblText = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.cboUnitClassLanguage = new System.Windows.Forms.ComboBox();
            this.cboUnitClassProzeß = new System.Windows.Forms.ComboBox();
            this.lblUnitClassProzeß = new System.Windows.Forms.Label();
            this.lblUnitClassLanguage = new System.Windows.Forms.Label();
            this.numFieldSize = new MelveLor.Development.EditControl.EditControl();
            this.lblFieldSize = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemAccess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(138, 165);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(382, 20);
            this.txtComment.TabIndex = 18;
            this.txtComment.Text = "txtComment";
            // 
            // txtItemAccess
            // 
            this.txtItemAccess.LimitMax = 255D;
            this.txtItemAccess.Location = new System.Drawing.Point(138, 23);
            this.txtItemAccess.Name = "txtItemAccess";
            this.txtItemAccess.Size = new System.Drawing.Size(382, 20);
            this.txtItemAccess.TabIndex = 3;
            this.txtItemAccess.Text = "txtItemAccess";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new System.Drawing.Point(138, 46);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(357, 20);
            this.txtText.TabIndex = 5;
            this.txtText.Text = "txtText";
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(138, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(382, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // cboAccessRights
            // 
            this.cboAccessRights.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAccessRights.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboAccessRights.FormattingEnabled = true;
            this.cboAccessRights.Location = new System.Drawing.Point(138, 93);
            this.cboAccessRights.Name = "cboAccessRights";
            this.cboAccessRights.Size = new System.Drawing.Size(131, 21);
            this.cboAccessRights.TabIndex = 10;
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEnabled.Location = new System.Drawing.Point(140, 188);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(102, 17);
            this.chkEnabled.TabIndex = 19;
            this.chkEnabled.Text = "_Definition aktiv";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // lblItemId
            // 
            this.lblItemId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblItemId.Location = new System.Drawing.Point(1, 24);
            this.lblItemId.Name = "lblItemId";
            this.lblItemId.Size = new System.Drawing.Size(136, 16);
            this.lblItemId.TabIndex = 2;
            this.lblItemId.Text = "_ItemID/Adresse";
            this.lblItemId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAccessRights
            // 
            this.lblAccessRights.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAccessRights.Location = new System.Drawing.Point(1, 95);
            this.lblAccessRights.Name = "lblAccessRights";
            this.lblAccessRights.Size = new System.Drawing.Size(136, 16);
            this.lblAccessRights.TabIndex = 9;
            this.lblAccessRights.Text = "_Zugriffsrechte";
            this.lblAccessRights.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 165);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(136, 16);
            this.lblComment.TabIndex = 17;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboDatatype
            // 
            this.cboDatatype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDatatype.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboDatatype.FormattingEnabled = true;
            this.cboDatatype.Location = new System.Drawing.Point(138, 69);
            this.cboDatatype.Name = "cboDatatype";
            this.cboDatatype.Size = new System.Drawing.Size(382, 21);
            this.cboDatatype.TabIndex = 8;
            // 
            // lblDatatype
            // 
            this.lblDatatype.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDatatype.Location = new System.Drawing.Point(1, 69);
            this.lblDatatype.Name = "lblDatatype";
            this.lblDatatype.Size = new System.Drawing.Size(136, 16);
            this.lblDatatype.TabIndex = 7;
            this.lblDatatype.Text = "_Datatype";
            this.lblDatatype.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnText
            // 
            this.btnText.Image = Gifs.Find;
            this.btnText.Location = new System.Drawing.Point(498, 46);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 20);
            this.btnText.TabIndex = 6;
            this.btnText.Tag = "NO";
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 47);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(136, 16);
            this.lblText.TabIndex = 4;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(136, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboUnitClassLanguage
            // 
            this.cboUnitClassLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUnitClassLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboUnitClassLanguage.FormattingEnabled = true;
            this.cboUnitClassLanguage.Location = new System.Drawing.Point(138, 141);
            this.cboUnitClassLanguage.Name = "cboUnitClassLanguage";
            this.cboUnitClassLanguage.Size = new System.Drawing.Size(382, 21);
            this.cboUnitClassLanguage.TabIndex = 16;
            // 
            // cboUnitClassProzeß
            // 
            this.cboUnitClassProzeß.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUnitClassProzeß.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboUnitClassProzeß.FormattingEnabled = true;
            this.cboUnitClassProzeß.Location = new System.Drawing.Point(138, 117);
            this.cboUnitClassProzeß.Name = "cboUnitClassProzeß";
            this.cboUnitClassProzeß.Size = new System.Drawing.Size(382, 21);
            this.cboUnitClassProzeß.TabIndex = 14;
            // 
            // lblUnitClassProzeß
            // 
            this.lblUnitClassProzeß.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnitClassProzeß.Location = new System.Drawing.Point(1, 118);
            this.lblUnitClassProzeß.Name = "lblUnitClassProzeß";
            this.lblUnitClassProzeß.Size = new System.Drawing.Size(136, 16);
            this.lblUnitClassProzeß.TabIndex = 13;
            this.lblUnitClassProzeß.Text = "_Einheitenklasse (Prozeß)";
            this.lblUnitClassProzeß.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblUnitClassLanguage
            // 
            this.lblUnitClassLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnitClassLanguage.Location = new System.Drawing.Point(1, 141);
            this.lblUnitClassLanguage.Name = "lblUnitClassLanguage";
            this.lblUnitClassLanguage.Size = new System.Drawing.Size(136, 16);
            this.lblUnitClassLanguage.TabIndex = 15;
            this.lblUnitClassLanguage.Text = "_Einheitenklasse (Anzeige)";
            this.lblUnitClassLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numFieldSize
            // 
            this.numFieldSize.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
            this.numFieldSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Min;
            this.numFieldSize.LimitMax = 2147483647D;
            this.numFieldSize.Location = new System.Drawing.Point(388, 94);
            this.numFieldSize.Name = "numFieldSize";
            this.numFieldSize.Size = new System.Drawing.Size(131, 20);
            this.numFieldSize.TabIndex = 12;
            this.numFieldSize.Text = "numFieldSize";
            // 
            // lblFieldSize
            // 
            this.lblFieldSize.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFieldSize.Location = new System.Drawing.Point(275, 96);
            this.lblFieldSize.Name = "lblFieldSize";
            this.lblFieldSize.Size = new System.Drawing.Size(113, 16);
            this.lblFieldSize.TabIndex = 11;
            this.lblFieldSize.Text = "_Feldgröße";
            this.lblFieldSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numFieldSize);
            this.Controls.Add(this.lblFieldSize);
            this.Controls.Add(this.cboUnitClassLanguage);
            this.Controls.Add(this.cboUnitClassProzeß);
            this.Controls.Add(this.lblUnitClassProzeß);
            this.Controls.Add(this.lblUnitClassLanguage);
            this.Controls.Add(this.cboAccessRights);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.lblItemId);
            this.Controls.Add(this.txtItemAccess);
            this.Controls.Add(this.lblAccessRights);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.cboDatatype);
            this.Controls.Add(this.lblDatatype);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(522, 205);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemAccess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private MelveLor.Development.EditControl.EditControl txtName;
		private MelveLor.Development.EditControl.EditControl txtText;
		private MelveLor.Development.EditControl.EditControl txtItemAccess;
		private MelveLor.Development.EditControl.EditControl txtComment;
		private System.Windows.Forms.ComboBox cboUnitClassLanguage;
		private System.Windows.Forms.ComboBox cboUnitClassProzeß;
		private System.Windows.Forms.ComboBox cboAccessRights;
		private System.Windows.Forms.ComboBox cboDatatype;
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.Button btnText;
		private System.Windows.Forms.Label lblDatatype;
		private System.Windows.Forms.Label lblItemId;
		private System.Windows.Forms.Label lblAccessRights;
		private System.Windows.Forms.Label lblComment;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblUnitClassProzeß;
		private System.Windows.Forms.Label lblUnitClassLanguage;
		private MelveLor.Development.EditControl.EditControl numFieldSize;
		private System.Windows.Forms.Label lblFieldSize;
		
	}
}
