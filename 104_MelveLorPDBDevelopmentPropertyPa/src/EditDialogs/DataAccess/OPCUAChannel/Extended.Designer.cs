namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
	partial class Extended
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			this.DisposeObjects(disposing);
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkRepeatInitConnect = new System.Windows.Forms.CheckBox();
			this.chkWriteSingleFieldElements = new System.Windows.Forms.CheckBox();
			this.chkIgnorBadQualityValues = new System.Windows.Forms.CheckBox();
			this.cboAccessStruct = new System.Windows.Forms.ComboBox();
			this.lblAccessStruct = new System.Windows.Forms.Label();
			this.sepStructrure = new MelveLor.Development.Seperator();
			this.sepExtended = new MelveLor.Development.Seperator();
			this.cboOPCUANodesRegistrationMode = new System.Windows.Forms.ComboBox();
			this.lblOPCUANodesRegistrationMode = new System.Windows.Forms.Label();
			this.sepOPCUANodesRegistrationMode = new MelveLor.Development.Seperator();
			this.chkValueChangeByTimeStamp = new System.Windows.Forms.CheckBox();
			this.chkSingleAccessFieldElementsWithIndexRange = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// chkRepeatInitConnect
			// 
			this.chkRepeatInitConnect.AutoSize = true;
			this.chkRepeatInitConnect.Enabled = false;
			this.chkRepeatInitConnect.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkRepeatInitConnect.Location = new System.Drawing.Point(150, 54);
			this.chkRepeatInitConnect.Name = "chkRepeatInitConnect";
			this.chkRepeatInitConnect.Size = new System.Drawing.Size(287, 17);
			this.chkRepeatInitConnect.TabIndex = 1;
			this.chkRepeatInitConnect.TabStop = false;
			this.chkRepeatInitConnect.Text = "_Verbindungsversuche nach Iinitialisierung wiederholen";
			this.chkRepeatInitConnect.UseVisualStyleBackColor = true;
			this.chkRepeatInitConnect.Visible = false;
			// 
			// chkWriteSingleFieldElements
			// 
			this.chkWriteSingleFieldElements.AutoSize = true;
			this.chkWriteSingleFieldElements.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkWriteSingleFieldElements.Location = new System.Drawing.Point(150, 15);
			this.chkWriteSingleFieldElements.Name = "chkWriteSingleFieldElements";
			this.chkWriteSingleFieldElements.Size = new System.Drawing.Size(265, 17);
			this.chkWriteSingleFieldElements.TabIndex = 1;
			this.chkWriteSingleFieldElements.Text = "_Einzelzugriff beim Schreiben auf Strukturelemente";
			this.chkWriteSingleFieldElements.UseVisualStyleBackColor = true;
			// 
			// chkIgnorBadQualityValues
			// 
			this.chkIgnorBadQualityValues.AutoSize = true;
			this.chkIgnorBadQualityValues.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkIgnorBadQualityValues.Location = new System.Drawing.Point(150, 55);
			this.chkIgnorBadQualityValues.Name = "chkIgnorBadQualityValues";
			this.chkIgnorBadQualityValues.Size = new System.Drawing.Size(139, 17);
			this.chkIgnorBadQualityValues.TabIndex = 3;
			this.chkIgnorBadQualityValues.Text = "_IgnorBadQualityValues";
			this.chkIgnorBadQualityValues.UseVisualStyleBackColor = true;
			// 
			// cboAccessStruct
			// 
			this.cboAccessStruct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAccessStruct.Enabled = false;
			this.cboAccessStruct.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboAccessStruct.FormattingEnabled = true;
			this.cboAccessStruct.Location = new System.Drawing.Point(150, 181);
			this.cboAccessStruct.Name = "cboAccessStruct";
			this.cboAccessStruct.Size = new System.Drawing.Size(287, 21);
			this.cboAccessStruct.TabIndex = 10;
			this.cboAccessStruct.TabStop = false;
			this.cboAccessStruct.Visible = false;
			// 
			// lblAccessStruct
			// 
			this.lblAccessStruct.Enabled = false;
			this.lblAccessStruct.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAccessStruct.Location = new System.Drawing.Point(54, 182);
			this.lblAccessStruct.Name = "lblAccessStruct";
			this.lblAccessStruct.Size = new System.Drawing.Size(90, 17);
			this.lblAccessStruct.TabIndex = 9;
			this.lblAccessStruct.Text = "_Strukturzugriff";
			this.lblAccessStruct.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblAccessStruct.Visible = false;
			// 
			// sepStructrure
			// 
			this.sepStructrure.Enabled = false;
			this.sepStructrure.Location = new System.Drawing.Point(1, 162);
			this.sepStructrure.Name = "sepStructrure";
			this.sepStructrure.Size = new System.Drawing.Size(538, 13);
			this.sepStructrure.TabIndex = 8;
			this.sepStructrure.Text = "_Strukturen";
			this.sepStructrure.Visible = false;
			// 
			// sepExtended
			// 
			this.sepExtended.Location = new System.Drawing.Point(1, 0);
			this.sepExtended.Name = "sepExtended";
			this.sepExtended.Size = new System.Drawing.Size(538, 13);
			this.sepExtended.TabIndex = 0;
			this.sepExtended.Text = "_Erweitert";
			// 
			// cboOPCUANodesRegistrationMode
			// 
			this.cboOPCUANodesRegistrationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboOPCUANodesRegistrationMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboOPCUANodesRegistrationMode.FormattingEnabled = true;
			this.cboOPCUANodesRegistrationMode.Location = new System.Drawing.Point(150, 124);
			this.cboOPCUANodesRegistrationMode.Name = "cboOPCUANodesRegistrationMode";
			this.cboOPCUANodesRegistrationMode.Size = new System.Drawing.Size(287, 21);
			this.cboOPCUANodesRegistrationMode.TabIndex = 7;
			// 
			// lblOPCUANodesRegistrationMode
			// 
			this.lblOPCUANodesRegistrationMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblOPCUANodesRegistrationMode.Location = new System.Drawing.Point(54, 116);
			this.lblOPCUANodesRegistrationMode.Name = "lblOPCUANodesRegistrationMode";
			this.lblOPCUANodesRegistrationMode.Size = new System.Drawing.Size(90, 17);
			this.lblOPCUANodesRegistrationMode.TabIndex = 6;
			this.lblOPCUANodesRegistrationMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblOPCUANodesRegistrationMode.Visible = false;
			// 
			// sepOPCUANodesRegistrationMode
			// 
			this.sepOPCUANodesRegistrationMode.Location = new System.Drawing.Point(1, 105);
			this.sepOPCUANodesRegistrationMode.Name = "sepOPCUANodesRegistrationMode";
			this.sepOPCUANodesRegistrationMode.Size = new System.Drawing.Size(538, 13);
			this.sepOPCUANodesRegistrationMode.TabIndex = 5;
			this.sepOPCUANodesRegistrationMode.Text = "_ Verwendung von registrierte Knoten";
			// 
			// chkValueChangeByTimeStamp
			// 
			this.chkValueChangeByTimeStamp.AutoSize = true;
			this.chkValueChangeByTimeStamp.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkValueChangeByTimeStamp.Location = new System.Drawing.Point(150, 74);
			this.chkValueChangeByTimeStamp.Name = "chkValueChangeByTimeStamp";
			this.chkValueChangeByTimeStamp.Size = new System.Drawing.Size(268, 17);
			this.chkValueChangeByTimeStamp.TabIndex = 4;
			this.chkValueChangeByTimeStamp.Text = "_Wertaktualisierung bei Änderung des Zeitstempels";
			this.chkValueChangeByTimeStamp.UseVisualStyleBackColor = true;
			// 
			// chkSingleAccessFieldElementsWithIndexRange
			// 
			this.chkSingleAccessFieldElementsWithIndexRange.AutoSize = true;
			this.chkSingleAccessFieldElementsWithIndexRange.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkSingleAccessFieldElementsWithIndexRange.Location = new System.Drawing.Point(150, 35);
			this.chkSingleAccessFieldElementsWithIndexRange.Name = "chkSingleAccessFieldElementsWithIndexRange";
			this.chkSingleAccessFieldElementsWithIndexRange.Size = new System.Drawing.Size(293, 17);
			this.chkSingleAccessFieldElementsWithIndexRange.TabIndex = 2;
			this.chkSingleAccessFieldElementsWithIndexRange.Text = "_Einzelzugriff auf Feldelemente mit \'IndexRange\' Angabe";
			this.chkSingleAccessFieldElementsWithIndexRange.UseVisualStyleBackColor = true;
			// 
			// Extended
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkSingleAccessFieldElementsWithIndexRange);
			this.Controls.Add(this.chkValueChangeByTimeStamp);
			this.Controls.Add(this.cboOPCUANodesRegistrationMode);
			this.Controls.Add(this.lblOPCUANodesRegistrationMode);
			this.Controls.Add(this.sepOPCUANodesRegistrationMode);
			this.Controls.Add(this.sepExtended);
			this.Controls.Add(this.cboAccessStruct);
			this.Controls.Add(this.lblAccessStruct);
			this.Controls.Add(this.sepStructrure);
			this.Controls.Add(this.chkIgnorBadQualityValues);
			this.Controls.Add(this.chkRepeatInitConnect);
			this.Controls.Add(this.chkWriteSingleFieldElements);
			this.MaximumSize = new System.Drawing.Size(610, 210);
			this.Name = "Extended";
			this.Size = new System.Drawing.Size(541, 210);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.CheckBox chkRepeatInitConnect;
		private System.Windows.Forms.CheckBox chkWriteSingleFieldElements;
		private System.Windows.Forms.CheckBox chkIgnorBadQualityValues;
		private System.Windows.Forms.ComboBox cboAccessStruct;
		private System.Windows.Forms.Label lblAccessStruct;
		private MelveLor.Development.Seperator sepStructrure;
		private MelveLor.Development.Seperator sepExtended;
        private System.Windows.Forms.ComboBox cboOPCUANodesRegistrationMode;
        private System.Windows.Forms.Label lblOPCUANodesRegistrationMode;
        private MelveLor.Development.Seperator sepOPCUANodesRegistrationMode;
        private System.Windows.Forms.CheckBox chkValueChangeByTimeStamp;
        private System.Windows.Forms.CheckBox chkSingleAccessFieldElementsWithIndexRange;
	}
}
