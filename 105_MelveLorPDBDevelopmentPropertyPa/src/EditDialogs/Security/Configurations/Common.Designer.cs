using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.Configurations
{
   partial class Common
   {
      #region definition
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Label lblAuthorizationMode;
      private System.Windows.Forms.ComboBox cboAuthorizationMode;
      private EditControl numUserMinimumLength;
      private EditControl numUserMaximumLength;
      private System.Windows.Forms.Label lblUserMaximumLength;
      private System.Windows.Forms.Label lblUserMinimumLength;
      #endregion definition

      #region Designer generated code

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose( Boolean disposing )
      {
         if( disposing && components != null )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      #region Component Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.lblAuthorizationMode = new System.Windows.Forms.Label();
         this.cboAuthorizationMode = new System.Windows.Forms.ComboBox();
         this.numUserMinimumLength = new MelveLor.Development.EditControl.EditControl();
         this.numUserMaximumLength = new MelveLor.Development.EditControl.EditControl();
         this.lblUserMaximumLength = new System.Windows.Forms.Label();
         this.lblUserMinimumLength = new System.Windows.Forms.Label();
         ((System.ComponentModel.ISupportInitialize)(this.numUserMinimumLength)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.numUserMaximumLength)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
         this.SuspendLayout();
         // 
         // lblAuthorizationMode
         // 
         this.lblAuthorizationMode.ForeColor = System.Drawing.SystemColors.WindowText;
         this.lblAuthorizationMode.Location = new System.Drawing.Point(1, 2);
         this.lblAuthorizationMode.Name = "lblAuthorizationMode";
         this.lblAuthorizationMode.Size = new System.Drawing.Size(163, 16);
         this.lblAuthorizationMode.TabIndex = 0;
         this.lblAuthorizationMode.Text = "_System";
         this.lblAuthorizationMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // cboAuthorizationMode
         // 
         this.cboAuthorizationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cboAuthorizationMode.FormattingEnabled = true;
         this.cboAuthorizationMode.Location = new System.Drawing.Point(165, 1);
         this.cboAuthorizationMode.Name = "cboAuthorizationMode";
         this.cboAuthorizationMode.Size = new System.Drawing.Size(254, 21);
         this.cboAuthorizationMode.TabIndex = 1;
         // 
         // numUserMinimumLength
         // 
         this.numUserMinimumLength.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
         this.numUserMinimumLength.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckDigit;
         this.numUserMinimumLength.LimitMax = 2147483647D;
         this.numUserMinimumLength.Location = new System.Drawing.Point(165, 28);
         this.numUserMinimumLength.Name = "numUserMinimumLength";
         this.numUserMinimumLength.Size = new System.Drawing.Size(84, 20);
         this.numUserMinimumLength.TabIndex = 3;
         this.numUserMinimumLength.Text = "numUserMinimumLength";
         // 
         // numUserMaximumLength
         // 
         this.numUserMaximumLength.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
         this.numUserMaximumLength.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckDigit;
         this.numUserMaximumLength.LimitMax = 2147483647D;
         this.numUserMaximumLength.Location = new System.Drawing.Point(165, 54);
         this.numUserMaximumLength.Name = "numUserMaximumLength";
         this.numUserMaximumLength.Size = new System.Drawing.Size(84, 20);
         this.numUserMaximumLength.TabIndex = 5;
         this.numUserMaximumLength.Text = "numUserMaximumLength";
         // 
         // lblUserMaximumLength
         // 
         this.lblUserMaximumLength.ForeColor = System.Drawing.SystemColors.WindowText;
         this.lblUserMaximumLength.Location = new System.Drawing.Point(1, 54);
         this.lblUserMaximumLength.Name = "lblUserMaximumLength";
         this.lblUserMaximumLength.Size = new System.Drawing.Size(163, 16);
         this.lblUserMaximumLength.TabIndex = 4;
         this.lblUserMaximumLength.Text = "_Maximale Benuzernamenlänge";
         this.lblUserMaximumLength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // lblUserMinimumLength
         // 
         this.lblUserMinimumLength.ForeColor = System.Drawing.SystemColors.WindowText;
         this.lblUserMinimumLength.Location = new System.Drawing.Point(1, 29);
         this.lblUserMinimumLength.Name = "lblUserMinimumLength";
         this.lblUserMinimumLength.Size = new System.Drawing.Size(163, 16);
         this.lblUserMinimumLength.TabIndex = 2;
         this.lblUserMinimumLength.Text = "_Minimale Benuzernamenlänge";
         this.lblUserMinimumLength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // Common
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.numUserMinimumLength);
         this.Controls.Add(this.numUserMaximumLength);
         this.Controls.Add(this.lblUserMaximumLength);
         this.Controls.Add(this.lblUserMinimumLength);
         this.Controls.Add(this.lblAuthorizationMode);
         this.Controls.Add(this.cboAuthorizationMode);
         this.Name = "Common";
         this.Size = new System.Drawing.Size(420, 80);
         ((System.ComponentModel.ISupportInitialize)(this.numUserMinimumLength)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.numUserMaximumLength)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion Component Designer generated code

      #endregion Designer generated code
   }
}
