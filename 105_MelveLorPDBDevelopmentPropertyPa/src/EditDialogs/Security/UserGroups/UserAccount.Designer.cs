using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.UserGroups
{
   public partial class UserAccount
   {
      #region definition
      private System.ComponentModel.IContainer components;
      private MelveLor.Development.EditControl.EditControl numAutoLogOff;
      private System.Windows.Forms.Label lblAutoLogOffUnit;
      private System.Windows.Forms.Label lblPermitDelete;
      private System.Windows.Forms.CheckBox chkPermitDelete;
      private System.Windows.Forms.Label lblAutoLogOff;
      private System.Windows.Forms.Label lblProposeLastUserTimeUnit;
      private System.Windows.Forms.Label lblUserExclusionTimeUnit;
      private MelveLor.Development.EditControl.EditControl numProposeLastUserTime;
      private System.Windows.Forms.Label lblProposeLastUserTime;
      private MelveLor.Development.EditControl.EditControl numUserExclusionTime;
      private System.Windows.Forms.Label lblUserExclusionTime;
      private MelveLor.Development.EditControl.EditControl numInvalidateAfterFailedLogOns;
      private System.Windows.Forms.Label lblInvalidateAfterFailedLogOns;
      private System.Windows.Forms.Label lblExcludeInactiveUserTimeUnit;
      private MelveLor.Development.EditControl.EditControl numExcludeInactiveUserTime;
      private System.Windows.Forms.Label lblExcludeInactiveUserTime;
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
         this.numAutoLogOff = new MelveLor.Development.EditControl.EditControl();
         this.lblAutoLogOffUnit = new System.Windows.Forms.Label();
         this.lblPermitDelete = new System.Windows.Forms.Label();
         this.chkPermitDelete = new System.Windows.Forms.CheckBox();
         this.lblAutoLogOff = new System.Windows.Forms.Label();
         this.lblProposeLastUserTimeUnit = new System.Windows.Forms.Label();
         this.lblUserExclusionTimeUnit = new System.Windows.Forms.Label();
         this.numProposeLastUserTime = new MelveLor.Development.EditControl.EditControl();
         this.lblProposeLastUserTime = new System.Windows.Forms.Label();
         this.numUserExclusionTime = new MelveLor.Development.EditControl.EditControl();
         this.lblUserExclusionTime = new System.Windows.Forms.Label();
         this.numInvalidateAfterFailedLogOns = new MelveLor.Development.EditControl.EditControl();
         this.lblInvalidateAfterFailedLogOns = new System.Windows.Forms.Label();
         this.lblExcludeInactiveUserTimeUnit = new System.Windows.Forms.Label();
         this.numExcludeInactiveUserTime = new MelveLor.Development.EditControl.EditControl();
         this.lblExcludeInactiveUserTime = new System.Windows.Forms.Label();
         ((System.ComponentModel.ISupportInitialize)(this.numAutoLogOff)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.numProposeLastUserTime)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.numUserExclusionTime)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.numInvalidateAfterFailedLogOns)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.numExcludeInactiveUserTime)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
         this.SuspendLayout();
         // 
         // numAutoLogOff
         // 
         this.numAutoLogOff.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
         this.numAutoLogOff.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckDigit;
         this.numAutoLogOff.LimitMax = 2147483647D;
         this.numAutoLogOff.Location = new System.Drawing.Point(241, 1);
         this.numAutoLogOff.Name = "numAutoLogOff";
         this.numAutoLogOff.Size = new System.Drawing.Size(84, 20);
         this.numAutoLogOff.TabIndex = 1;
         this.numAutoLogOff.Text = "numAutoLogOff";
         // 
         // lblAutoLogOffUnit
         // 
         this.lblAutoLogOffUnit.ForeColor = System.Drawing.SystemColors.ControlText;
         this.lblAutoLogOffUnit.Location = new System.Drawing.Point(326, 4);
         this.lblAutoLogOffUnit.Name = "lblAutoLogOffUnit";
         this.lblAutoLogOffUnit.Size = new System.Drawing.Size(107, 16);
         this.lblAutoLogOffUnit.TabIndex = 2;
         this.lblAutoLogOffUnit.Text = "_minuten";
         // 
         // lblPermitDelete
         // 
         this.lblPermitDelete.ForeColor = System.Drawing.SystemColors.ControlText;
         this.lblPermitDelete.Location = new System.Drawing.Point(3, 24);
         this.lblPermitDelete.Name = "lblPermitDelete";
         this.lblPermitDelete.Size = new System.Drawing.Size(237, 16);
         this.lblPermitDelete.TabIndex = 3;
         this.lblPermitDelete.Text = "_Benutzer dieser Klasse dürfen gelöscht werden";
         this.lblPermitDelete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // chkPermitDelete
         // 
         this.chkPermitDelete.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
         this.chkPermitDelete.ForeColor = System.Drawing.SystemColors.ControlText;
         this.chkPermitDelete.Location = new System.Drawing.Point(240, 26);
         this.chkPermitDelete.Name = "chkPermitDelete";
         this.chkPermitDelete.Size = new System.Drawing.Size(15, 17);
         this.chkPermitDelete.TabIndex = 4;
         this.chkPermitDelete.Text = "_Benutzer dieser Klasse dürfen gelöscht werden";
         this.chkPermitDelete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         this.chkPermitDelete.UseVisualStyleBackColor = true;
         // 
         // lblAutoLogOff
         // 
         this.lblAutoLogOff.ForeColor = System.Drawing.SystemColors.ControlText;
         this.lblAutoLogOff.Location = new System.Drawing.Point(3, 2);
         this.lblAutoLogOff.Name = "lblAutoLogOff";
         this.lblAutoLogOff.Size = new System.Drawing.Size(237, 16);
         this.lblAutoLogOff.TabIndex = 0;
         this.lblAutoLogOff.Text = "_Zeit bis zum automatische Abmelden";
         this.lblAutoLogOff.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // lblProposeLastUserTimeUnit
         // 
         this.lblProposeLastUserTimeUnit.ForeColor = System.Drawing.SystemColors.ControlText;
         this.lblProposeLastUserTimeUnit.Location = new System.Drawing.Point(326, 127);
         this.lblProposeLastUserTimeUnit.Name = "lblProposeLastUserTimeUnit";
         this.lblProposeLastUserTimeUnit.Size = new System.Drawing.Size(107, 16);
         this.lblProposeLastUserTimeUnit.TabIndex = 15;
         this.lblProposeLastUserTimeUnit.Text = "_stunden";
         // 
         // lblUserExclusionTimeUnit
         // 
         this.lblUserExclusionTimeUnit.ForeColor = System.Drawing.SystemColors.ControlText;
         this.lblUserExclusionTimeUnit.Location = new System.Drawing.Point(326, 75);
         this.lblUserExclusionTimeUnit.Name = "lblUserExclusionTimeUnit";
         this.lblUserExclusionTimeUnit.Size = new System.Drawing.Size(107, 16);
         this.lblUserExclusionTimeUnit.TabIndex = 9;
         this.lblUserExclusionTimeUnit.Text = "_minuten";
         // 
         // numProposeLastUserTime
         // 
         this.numProposeLastUserTime.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
         this.numProposeLastUserTime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckDigit;
         this.numProposeLastUserTime.LimitMax = 2147483647D;
         this.numProposeLastUserTime.Location = new System.Drawing.Point(241, 124);
         this.numProposeLastUserTime.Name = "numProposeLastUserTime";
         this.numProposeLastUserTime.Size = new System.Drawing.Size(84, 20);
         this.numProposeLastUserTime.TabIndex = 14;
         this.numProposeLastUserTime.Text = "numProposeLastUserTime";
         // 
         // lblProposeLastUserTime
         // 
         this.lblProposeLastUserTime.ForeColor = System.Drawing.SystemColors.ControlText;
         this.lblProposeLastUserTime.Location = new System.Drawing.Point(3, 125);
         this.lblProposeLastUserTime.Name = "lblProposeLastUserTime";
         this.lblProposeLastUserTime.Size = new System.Drawing.Size(237, 16);
         this.lblProposeLastUserTime.TabIndex = 13;
         this.lblProposeLastUserTime.Text = "_Letzten Benutzer merken für";
         this.lblProposeLastUserTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // numUserExclusionTime
         // 
         this.numUserExclusionTime.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
         this.numUserExclusionTime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckDigit;
         this.numUserExclusionTime.LimitMax = 2147483647D;
         this.numUserExclusionTime.Location = new System.Drawing.Point(241, 72);
         this.numUserExclusionTime.Name = "numUserExclusionTime";
         this.numUserExclusionTime.Size = new System.Drawing.Size(84, 20);
         this.numUserExclusionTime.TabIndex = 8;
         this.numUserExclusionTime.Text = "numUserExclusionTime";
         // 
         // lblUserExclusionTime
         // 
         this.lblUserExclusionTime.ForeColor = System.Drawing.SystemColors.ControlText;
         this.lblUserExclusionTime.Location = new System.Drawing.Point(3, 73);
         this.lblUserExclusionTime.Name = "lblUserExclusionTime";
         this.lblUserExclusionTime.Size = new System.Drawing.Size(237, 16);
         this.lblUserExclusionTime.TabIndex = 7;
         this.lblUserExclusionTime.Text = "_Bei einer Fehlanmeldung Konto sperren für ";
         this.lblUserExclusionTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // numInvalidateAfterFailedLogOns
         // 
         this.numInvalidateAfterFailedLogOns.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
         this.numInvalidateAfterFailedLogOns.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckDigit;
         this.numInvalidateAfterFailedLogOns.LimitMax = 2147483647D;
         this.numInvalidateAfterFailedLogOns.Location = new System.Drawing.Point(241, 46);
         this.numInvalidateAfterFailedLogOns.Name = "numInvalidateAfterFailedLogOns";
         this.numInvalidateAfterFailedLogOns.Size = new System.Drawing.Size(84, 20);
         this.numInvalidateAfterFailedLogOns.TabIndex = 6;
         this.numInvalidateAfterFailedLogOns.Text = "numInvalidateAfterFailedLogOns";
         // 
         // lblInvalidateAfterFailedLogOns
         // 
         this.lblInvalidateAfterFailedLogOns.ForeColor = System.Drawing.SystemColors.ControlText;
         this.lblInvalidateAfterFailedLogOns.Location = new System.Drawing.Point(3, 48);
         this.lblInvalidateAfterFailedLogOns.Name = "lblInvalidateAfterFailedLogOns";
         this.lblInvalidateAfterFailedLogOns.Size = new System.Drawing.Size(237, 16);
         this.lblInvalidateAfterFailedLogOns.TabIndex = 5;
         this.lblInvalidateAfterFailedLogOns.Text = "_max. erlaubte Anmeldefehlversuche";
         this.lblInvalidateAfterFailedLogOns.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // lblExcludeInactiveUserTimeUnit
         // 
         this.lblExcludeInactiveUserTimeUnit.ForeColor = System.Drawing.SystemColors.ControlText;
         this.lblExcludeInactiveUserTimeUnit.Location = new System.Drawing.Point(326, 101);
         this.lblExcludeInactiveUserTimeUnit.Name = "lblExcludeInactiveUserTimeUnit";
         this.lblExcludeInactiveUserTimeUnit.Size = new System.Drawing.Size(107, 16);
         this.lblExcludeInactiveUserTimeUnit.TabIndex = 12;
         this.lblExcludeInactiveUserTimeUnit.Text = "_tagen";
         // 
         // numExcludeInactiveUserTime
         // 
         this.numExcludeInactiveUserTime.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
         this.numExcludeInactiveUserTime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckDigit;
         this.numExcludeInactiveUserTime.LimitMax = 2147483647D;
         this.numExcludeInactiveUserTime.Location = new System.Drawing.Point(241, 98);
         this.numExcludeInactiveUserTime.Name = "numExcludeInactiveUserTime";
         this.numExcludeInactiveUserTime.Size = new System.Drawing.Size(84, 20);
         this.numExcludeInactiveUserTime.TabIndex = 11;
         this.numExcludeInactiveUserTime.Text = "numExcludeInactiveUserTime";
         // 
         // lblExcludeInactiveUserTime
         // 
         this.lblExcludeInactiveUserTime.ForeColor = System.Drawing.SystemColors.ControlText;
         this.lblExcludeInactiveUserTime.Location = new System.Drawing.Point(3, 99);
         this.lblExcludeInactiveUserTime.Name = "lblExcludeInactiveUserTime";
         this.lblExcludeInactiveUserTime.Size = new System.Drawing.Size(237, 16);
         this.lblExcludeInactiveUserTime.TabIndex = 10;
         this.lblExcludeInactiveUserTime.Text = "_Unbenutztes Konto sperren nach";
         this.lblExcludeInactiveUserTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // UserAccount
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.lblExcludeInactiveUserTimeUnit);
         this.Controls.Add(this.numExcludeInactiveUserTime);
         this.Controls.Add(this.lblExcludeInactiveUserTime);
         this.Controls.Add(this.numInvalidateAfterFailedLogOns);
         this.Controls.Add(this.lblInvalidateAfterFailedLogOns);
         this.Controls.Add(this.lblProposeLastUserTimeUnit);
         this.Controls.Add(this.lblUserExclusionTimeUnit);
         this.Controls.Add(this.numProposeLastUserTime);
         this.Controls.Add(this.lblProposeLastUserTime);
         this.Controls.Add(this.numUserExclusionTime);
         this.Controls.Add(this.lblUserExclusionTime);
         this.Controls.Add(this.numAutoLogOff);
         this.Controls.Add(this.lblAutoLogOffUnit);
         this.Controls.Add(this.lblPermitDelete);
         this.Controls.Add(this.chkPermitDelete);
         this.Controls.Add(this.lblAutoLogOff);
         this.Name = "UserAccount";
         this.Size = new System.Drawing.Size(435, 146);
         ((System.ComponentModel.ISupportInitialize)(this.numAutoLogOff)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.numProposeLastUserTime)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.numUserExclusionTime)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.numInvalidateAfterFailedLogOns)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.numExcludeInactiveUserTime)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion Component Designer generated code

      #endregion Designer generated code
   }
}
