namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Alarms
{
	partial class Extended
	{
		private System.ComponentModel.IContainer components;
		private MelveLor.Development.EditControl.EditControl txtStateItem;
		private MelveLor.Development.EditControl.EditControl txtAcknowledgeItem;
		private MelveLor.Development.EditControl.EditControl txtParameter1;
		private MelveLor.Development.EditControl.EditControl txtStateItemBitNr;
		private MelveLor.Development.EditControl.EditControl txtParameter2;
		private MelveLor.Development.EditControl.EditControl txtAcknowledgeItemBitNr;
		private System.Windows.Forms.Label lblAcknowledgeItem;
		private System.Windows.Forms.Label lblParameter2;
		private System.Windows.Forms.Button btnAcknowledgeItem;
		private System.Windows.Forms.Button btnStateItem;
		private System.Windows.Forms.Button btnParameter1;
		private System.Windows.Forms.Label lblStateBitNr;
		private System.Windows.Forms.Label lblAcknowledgeBitNr;
		private System.Windows.Forms.Label lblParameter1;
		private System.Windows.Forms.Label lblStateItem;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Extended));
			this.txtParameter1 = new MelveLor.Development.EditControl.EditControl();
			this.txtStateItem = new MelveLor.Development.EditControl.EditControl();
			this.txtAcknowledgeItem = new MelveLor.Development.EditControl.EditControl();
			this.txtParameter2 = new MelveLor.Development.EditControl.EditControl();
			this.txtAcknowledgeItemBitNr = new MelveLor.Development.EditControl.EditControl();
			this.txtStateItemBitNr = new MelveLor.Development.EditControl.EditControl();
			this.lblAcknowledgeItem = new System.Windows.Forms.Label();
			this.lblParameter2 = new System.Windows.Forms.Label();
			this.btnAcknowledgeItem = new System.Windows.Forms.Button();
			this.btnStateItem = new System.Windows.Forms.Button();
			this.btnParameter1 = new System.Windows.Forms.Button();
			this.lblStateBitNr = new System.Windows.Forms.Label();
			this.lblAcknowledgeBitNr = new System.Windows.Forms.Label();
			this.lblParameter1 = new System.Windows.Forms.Label();
			this.lblStateItem = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtParameter1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtStateItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtParameter2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItemBitNr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtStateItemBitNr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtParameter1
			// 
			this.txtParameter1.LimitMax = 255D;
			this.txtParameter1.Location = new System.Drawing.Point(145, 0);
			this.txtParameter1.Name = "txtParameter1";
			this.txtParameter1.Size = new System.Drawing.Size(357, 20);
			this.txtParameter1.TabIndex = 1;
			this.txtParameter1.Text = "txtParameter1";
			// 
			// txtStateItem
			// 
			this.txtStateItem.LimitMax = 255D;
			this.txtStateItem.Location = new System.Drawing.Point(145, 52);
			this.txtStateItem.Name = "txtStateItem";
			this.txtStateItem.Size = new System.Drawing.Size(356, 20);
			this.txtStateItem.TabIndex = 6;
			this.txtStateItem.Text = "txtStateItem";
			// 
			// txtAcknowledgeItem
			// 
			this.txtAcknowledgeItem.LimitMax = 255D;
			this.txtAcknowledgeItem.Location = new System.Drawing.Point(145, 98);
			this.txtAcknowledgeItem.Name = "txtAcknowledgeItem";
			this.txtAcknowledgeItem.Size = new System.Drawing.Size(356, 20);
			this.txtAcknowledgeItem.TabIndex = 11;
			this.txtAcknowledgeItem.Text = "txtAcknowledgeItem";
			// 
			// txtParameter2
			// 
			this.txtParameter2.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.txtParameter2.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.txtParameter2.LimitMax = 2147483647D;
			this.txtParameter2.Location = new System.Drawing.Point(145, 26);
			this.txtParameter2.Name = "txtParameter2";
			this.txtParameter2.Size = new System.Drawing.Size(91, 20);
			this.txtParameter2.TabIndex = 4;
			this.txtParameter2.Text = "txtParameter2";
			// 
			// txtAcknowledgeItemBitNr
			// 
			this.txtAcknowledgeItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.txtAcknowledgeItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.txtAcknowledgeItemBitNr.LimitMax = 31D;
			this.txtAcknowledgeItemBitNr.Location = new System.Drawing.Point(477, 118);
			this.txtAcknowledgeItemBitNr.Name = "txtAcknowledgeItemBitNr";
			this.txtAcknowledgeItemBitNr.Size = new System.Drawing.Size(25, 20);
			this.txtAcknowledgeItemBitNr.TabIndex = 14;
			this.txtAcknowledgeItemBitNr.Text = "txtAcknowledgeItemBitNr";
			// 
			// txtStateItemBitNr
			// 
			this.txtStateItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.txtStateItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.txtStateItemBitNr.LimitMax = 31D;
			this.txtStateItemBitNr.Location = new System.Drawing.Point(477, 72);
			this.txtStateItemBitNr.Name = "txtStateItemBitNr";
			this.txtStateItemBitNr.Size = new System.Drawing.Size(25, 20);
			this.txtStateItemBitNr.TabIndex = 9;
			this.txtStateItemBitNr.Text = "txtStateItemBitNr";
			// 
			// lblAcknowledgeItem
			// 
			this.lblAcknowledgeItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAcknowledgeItem.Location = new System.Drawing.Point(1, 99);
			this.lblAcknowledgeItem.Name = "lblAcknowledgeItem";
			this.lblAcknowledgeItem.Size = new System.Drawing.Size(142, 16);
			this.lblAcknowledgeItem.TabIndex = 10;
			this.lblAcknowledgeItem.Text = "_Acknowledgement variable";
			this.lblAcknowledgeItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblParameter2
			// 
			this.lblParameter2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblParameter2.Location = new System.Drawing.Point(1, 27);
			this.lblParameter2.Name = "lblParameter2";
			this.lblParameter2.Size = new System.Drawing.Size(142, 16);
			this.lblParameter2.TabIndex = 3;
			this.lblParameter2.Text = "_Parameter2";
			this.lblParameter2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnAcknowledgeItem
			// 
			this.btnAcknowledgeItem.Image = ((System.Drawing.Image)(resources.GetObject("btnAcknowledgeItem.Image")));
			this.btnAcknowledgeItem.Location = new System.Drawing.Point(505, 98);
			this.btnAcknowledgeItem.Name = "btnAcknowledgeItem";
			this.btnAcknowledgeItem.Size = new System.Drawing.Size(22, 21);
			this.btnAcknowledgeItem.TabIndex = 12;
			this.btnAcknowledgeItem.Tag = "NO";
			// 
			// btnStateItem
			// 
			this.btnStateItem.Image = ((System.Drawing.Image)(resources.GetObject("btnStateItem.Image")));
			this.btnStateItem.Location = new System.Drawing.Point(505, 52);
			this.btnStateItem.Name = "btnStateItem";
			this.btnStateItem.Size = new System.Drawing.Size(22, 21);
			this.btnStateItem.TabIndex = 7;
			this.btnStateItem.Tag = "NO";
			// 
			// btnParameter1
			// 
			this.btnParameter1.Image = ((System.Drawing.Image)(resources.GetObject("btnParameter1.Image")));
			this.btnParameter1.Location = new System.Drawing.Point(505, 0);
			this.btnParameter1.Name = "btnParameter1";
			this.btnParameter1.Size = new System.Drawing.Size(22, 21);
			this.btnParameter1.TabIndex = 2;
			this.btnParameter1.Tag = "NO";
			// 
			// lblStateBitNr
			// 
			this.lblStateBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblStateBitNr.Location = new System.Drawing.Point(396, 75);
			this.lblStateBitNr.Name = "lblStateBitNr";
			this.lblStateBitNr.Size = new System.Drawing.Size(80, 13);
			this.lblStateBitNr.TabIndex = 8;
			this.lblStateBitNr.Text = "_BitNr";
			this.lblStateBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblAcknowledgeBitNr
			// 
			this.lblAcknowledgeBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAcknowledgeBitNr.Location = new System.Drawing.Point(396, 122);
			this.lblAcknowledgeBitNr.Name = "lblAcknowledgeBitNr";
			this.lblAcknowledgeBitNr.Size = new System.Drawing.Size(80, 13);
			this.lblAcknowledgeBitNr.TabIndex = 13;
			this.lblAcknowledgeBitNr.Text = "_BitNr";
			this.lblAcknowledgeBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblParameter1
			// 
			this.lblParameter1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblParameter1.Location = new System.Drawing.Point(1, 2);
			this.lblParameter1.Name = "lblParameter1";
			this.lblParameter1.Size = new System.Drawing.Size(142, 16);
			this.lblParameter1.TabIndex = 0;
			this.lblParameter1.Text = "_Parameter1";
			this.lblParameter1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblStateItem
			// 
			this.lblStateItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblStateItem.Location = new System.Drawing.Point(1, 53);
			this.lblStateItem.Name = "lblStateItem";
			this.lblStateItem.Size = new System.Drawing.Size(142, 16);
			this.lblStateItem.TabIndex = 5;
			this.lblStateItem.Text = "_Statusvariable";
			this.lblStateItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Extended
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtParameter2);
			this.Controls.Add(this.txtParameter1);
			this.Controls.Add(this.txtAcknowledgeItemBitNr);
			this.Controls.Add(this.lblAcknowledgeItem);
			this.Controls.Add(this.lblParameter2);
			this.Controls.Add(this.btnAcknowledgeItem);
			this.Controls.Add(this.txtStateItemBitNr);
			this.Controls.Add(this.btnStateItem);
			this.Controls.Add(this.btnParameter1);
			this.Controls.Add(this.txtStateItem);
			this.Controls.Add(this.lblStateBitNr);
			this.Controls.Add(this.txtAcknowledgeItem);
			this.Controls.Add(this.lblAcknowledgeBitNr);
			this.Controls.Add(this.lblParameter1);
			this.Controls.Add(this.lblStateItem);
			this.Name = "Extended";
			this.Size = new System.Drawing.Size(528, 139);
			((System.ComponentModel.ISupportInitialize)(this.txtParameter1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtStateItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtParameter2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItemBitNr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtStateItemBitNr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
