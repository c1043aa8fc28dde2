using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items {
	partial class Extended {

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Controls

		private System.Windows.Forms.Label lblMaximum;
        private EditControl txtMaximum;
        private EditControl txtMinimal;
		private System.Windows.Forms.Label lblMinimum;
		private EditControl txtAccessPath;
		private System.Windows.Forms.Label lblAccessPath;
		private System.Windows.Forms.CheckBox chkPowerTags;
		private System.Windows.Forms.Label lblDefaultValue;
		private EditControl txtDefaultValue;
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
			this.lblMaximum = new System.Windows.Forms.Label();
			this.txtMaximum = new EditControl();
			this.txtMinimal = new EditControl();
			this.lblMinimum = new System.Windows.Forms.Label();
			this.txtAccessPath = new EditControl();
			this.lblAccessPath = new System.Windows.Forms.Label();
			this.chkPowerTags = new System.Windows.Forms.CheckBox();
			this.lblDefaultValue = new System.Windows.Forms.Label();
			this.txtDefaultValue = new EditControl();
			((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMinimal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAccessPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// lblMaximum
			// 
			this.lblMaximum.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMaximum.Location = new System.Drawing.Point(1, 25);
			this.lblMaximum.Name = "lblMaximum";
			this.lblMaximum.Size = new System.Drawing.Size(90, 16);
			this.lblMaximum.TabIndex = 2;
			this.lblMaximum.Text = "_Maximalwert";
			this.lblMaximum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtMaximum
			// 
			this.txtMaximum.DataType = MelveLor.Development.EditControl.DataTypes.Double;
			this.txtMaximum.Format = MelveLor.Development.EditControl.Format.Numeric;
			this.txtMaximum.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckMaxAndMin;
			this.txtMaximum.LimitMax = double.MaxValue;
			this.txtMaximum.LimitMin = double.MinValue;
			this.txtMaximum.Location = new System.Drawing.Point(91, 25);
			this.txtMaximum.Name = "txtMaximum";
			this.txtMaximum.Size = new System.Drawing.Size(377, 20);
			this.txtMaximum.TabIndex = 3;
			this.txtMaximum.Text = "txtMaximum";
			// 
			// txtMinimal
			// 
			this.txtMinimal.DataType = MelveLor.Development.EditControl.DataTypes.Double;
			this.txtMinimal.Format = MelveLor.Development.EditControl.Format.Numeric;
			this.txtMinimal.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckMaxAndMin;
			this.txtMinimal.LimitMax = double.MaxValue;
			this.txtMinimal.LimitMin = double.MinValue;
			this.txtMinimal.Location = new System.Drawing.Point(91, 50);
			this.txtMinimal.Name = "txtMinimal";
			this.txtMinimal.Size = new System.Drawing.Size(377, 20);
			this.txtMinimal.TabIndex = 5;
			this.txtMinimal.Text = "txtMinimal";
			// 
			// lblMinimum
			// 
			this.lblMinimum.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMinimum.Location = new System.Drawing.Point(1, 51);
			this.lblMinimum.Name = "lblMinimum";
			this.lblMinimum.Size = new System.Drawing.Size(90, 16);
			this.lblMinimum.TabIndex = 4;
			this.lblMinimum.Text = "_Minimalwert";
			this.lblMinimum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtAccessPath
			// 
			this.txtAccessPath.LimitMax = 255D;
			this.txtAccessPath.Location = new System.Drawing.Point(91, 0);
			this.txtAccessPath.Name = "txtAccessPath";
			this.txtAccessPath.Size = new System.Drawing.Size(377, 20);
			this.txtAccessPath.TabIndex = 1;
			this.txtAccessPath.Text = "txtAccessPath";
			// 
			// lblAccessPath
			// 
			this.lblAccessPath.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAccessPath.Location = new System.Drawing.Point(1, 2);
			this.lblAccessPath.Name = "lblAccessPath";
			this.lblAccessPath.Size = new System.Drawing.Size(90, 16);
			this.lblAccessPath.TabIndex = 0;
			this.lblAccessPath.Text = "_Zugriffspfad";
			this.lblAccessPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkPowerTags
			// 
			this.chkPowerTags.AutoSize = true;
			this.chkPowerTags.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkPowerTags.Location = new System.Drawing.Point(91, 101);
			this.chkPowerTags.Name = "chkPowerTags";
			this.chkPowerTags.Size = new System.Drawing.Size(319, 17);
			this.chkPowerTags.TabIndex = 6;
			this.chkPowerTags.Text = "_Elementauflösung zugunsten Powertagzählung unterdrücken";
			this.chkPowerTags.UseVisualStyleBackColor = true;
			// 
			// lblDefaultValue
			// 
            this.lblDefaultValue.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDefaultValue.Location = new System.Drawing.Point(1, 77);
			this.lblDefaultValue.Name = "lblDefaultValue";
			this.lblDefaultValue.Size = new System.Drawing.Size(90, 16);
			this.lblDefaultValue.TabIndex = 7;
			this.lblDefaultValue.Text = "_Ersatztwert";
			this.lblDefaultValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDefaultValue
			// 
			this.txtDefaultValue.LimitMax = 255D;
			this.txtDefaultValue.Location = new System.Drawing.Point(91, 75);
			this.txtDefaultValue.Name = "txtDefaultValue";
			this.txtDefaultValue.Size = new System.Drawing.Size(377, 20);
			this.txtDefaultValue.TabIndex = 8;
			this.txtDefaultValue.Text = "txtDefaultValue";
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtDefaultValue);
			this.Controls.Add(this.lblDefaultValue);
			this.Controls.Add(this.chkPowerTags);
            this.Controls.Add(this.lblMaximum);
            this.Controls.Add(this.txtMaximum);
            this.Controls.Add(this.txtMinimal);
            this.Controls.Add(this.lblMinimum);
            this.Controls.Add(this.txtAccessPath);
            this.Controls.Add(this.lblAccessPath);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(469, 122);
			((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMinimal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAccessPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
