using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Groups {
	partial class Common {

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Controls

		private CheckBox chkEnabled;
		private Label lblComment;
		private EditControl txtComment;
		private Label lblUpdateRate;
		private EditControl txtName;
		private Label lblName;
		private EditControl numUpdateRate;
		private ComboBox cboActivationMode;
		private Label lblActivationMode;
		private Label lblUpdateRateUnit;
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.lblComment = new System.Windows.Forms.Label();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblUpdateRate = new System.Windows.Forms.Label();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			this.numUpdateRate = new MelveLor.Development.EditControl.EditControl();
			this.cboActivationMode = new System.Windows.Forms.ComboBox();
			this.lblActivationMode = new System.Windows.Forms.Label();
			this.lblUpdateRateUnit = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUpdateRate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.Checked = true;
			this.chkEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkEnabled.Location = new System.Drawing.Point(115, 103);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(103, 17);
			this.chkEnabled.TabIndex = 8;
			this.chkEnabled.Text = "_Definition Aktiv";
			this.chkEnabled.UseVisualStyleBackColor = true;
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(1, 78);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(113, 16);
			this.lblComment.TabIndex = 6;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtComment
			// 
			this.txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point(115, 77);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(331, 20);
			this.txtComment.TabIndex = 7;
			this.txtComment.Text = "txtComment";
			// 
			// lblUpdateRate
			// 
			this.lblUpdateRate.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblUpdateRate.Location = new System.Drawing.Point(1, 27);
			this.lblUpdateRate.Name = "lblUpdateRate";
			this.lblUpdateRate.Size = new System.Drawing.Size(113, 16);
			this.lblUpdateRate.TabIndex = 2;
			this.lblUpdateRate.Text = "_Abtastzeit";
			this.lblUpdateRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtName
			// 
			this.txtName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtName.LimitMax = 255D;
			this.txtName.Location = new System.Drawing.Point(115, 1);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(331, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "txtName";
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point(1, 2);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(113, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numUpdateRate
			// 
			this.numUpdateRate.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numUpdateRate.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckMaxAndMin;
			this.numUpdateRate.LimitMax = 2147483647D;
			this.numUpdateRate.Location = new System.Drawing.Point(115, 26);
			this.numUpdateRate.MaxLength = 9;
			this.numUpdateRate.Name = "numUpdateRate";
			this.numUpdateRate.Size = new System.Drawing.Size(103, 20);
			this.numUpdateRate.TabIndex = 3;
			this.numUpdateRate.Text = "numUpdateRate";
			// 
			// cboActivationMode
			// 
			this.cboActivationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboActivationMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboActivationMode.FormattingEnabled = true;
			this.cboActivationMode.Location = new System.Drawing.Point(115, 51);
			this.cboActivationMode.Name = "cboActivationMode";
			this.cboActivationMode.Size = new System.Drawing.Size(331, 21);
			this.cboActivationMode.TabIndex = 5;
			// 
			// lblActivationMode
			// 
			this.lblActivationMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblActivationMode.Location = new System.Drawing.Point(1, 51);
			this.lblActivationMode.Name = "lblActivationMode";
			this.lblActivationMode.Size = new System.Drawing.Size(113, 16);
			this.lblActivationMode.TabIndex = 4;
			this.lblActivationMode.Text = "_Aktivierungsmodus";
			this.lblActivationMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblUpdateRateUnit
			// 
			this.lblUpdateRateUnit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblUpdateRateUnit.Location = new System.Drawing.Point(220, 28);
			this.lblUpdateRateUnit.Name = "lblUpdateRateUnit";
			this.lblUpdateRateUnit.Size = new System.Drawing.Size(31, 16);
			this.lblUpdateRateUnit.TabIndex = 14;
			this.lblUpdateRateUnit.Text = "_ms";
			this.lblUpdateRateUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblUpdateRateUnit);
			this.Controls.Add(this.cboActivationMode);
			this.Controls.Add(this.lblActivationMode);
			this.Controls.Add(this.chkEnabled);
			this.Controls.Add(this.numUpdateRate);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.lblUpdateRate);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(450, 120);
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUpdateRate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
