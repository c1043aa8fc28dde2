using MelveLor.PDB.Development;
using MelveLor.PDB.Development.PropertyPages;
using MelveLor.Development.Selection.Dialogs;

using System;
using System.Windows.Forms;
using System.Drawing;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
    partial class Limits
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Limits));
            this.lblMaximum = new System.Windows.Forms.Label();
            this.txtMaximum = new MelveLor.Development.EditControl.EditControl();
            this.txtMinimal = new MelveLor.Development.EditControl.EditControl();
            this.lblMinimum = new System.Windows.Forms.Label();
            this.txtMaxValItem = new MelveLor.Development.EditControl.EditControl();
            this.btnMaxValItem = new System.Windows.Forms.Button();
            this.sepMaxValItem = new MelveLor.Development.Seperator();
            this.sepMinValItem = new MelveLor.Development.Seperator();
            this.txtMinValItem = new MelveLor.Development.EditControl.EditControl();
            this.btnMinValItem = new System.Windows.Forms.Button();
            this.lblMaxValItem = new System.Windows.Forms.Label();
            this.lblMinValItem = new System.Windows.Forms.Label();
            this.chkLimitMinDynamic = new System.Windows.Forms.CheckBox();
            this.chkLimitMaxDynamic = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinimal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxValItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinValItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMaximum
            // 
            this.lblMaximum.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMaximum.Location = new System.Drawing.Point(89, 130);
            this.lblMaximum.Name = "lblMaximum";
            this.lblMaximum.Size = new System.Drawing.Size(97, 13);
            this.lblMaximum.TabIndex = 8;
            this.lblMaximum.Text = "Defualtwert";
            this.lblMaximum.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtMaximum
            // 
            this.txtMaximum.DataType = MelveLor.Development.EditControl.DataTypes.Double;
            this.txtMaximum.Format = MelveLor.Development.EditControl.Format.General;
            this.txtMaximum.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Off;
            this.txtMaximum.LimitMax = double.MaxValue;
            this.txtMaximum.LimitMin = double.MinValue;
            this.txtMaximum.Location = new System.Drawing.Point(188, 21);
            this.txtMaximum.Name = "txtMaximum";
            this.txtMaximum.Size = new System.Drawing.Size(111, 20);
            this.txtMaximum.TabIndex = 2;
            this.txtMaximum.Text = "txtMaximum";
            // 
            // txtMinimal
            // 
            this.txtMinimal.DataType = MelveLor.Development.EditControl.DataTypes.Double;
            this.txtMinimal.Format = MelveLor.Development.EditControl.Format.General;
            this.txtMinimal.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Off;
            this.txtMinimal.LimitMax = double.MaxValue;
            this.txtMinimal.LimitMin = double.MinValue;
            this.txtMinimal.Location = new System.Drawing.Point(188, 127);
            this.txtMinimal.Name = "txtMinimal";
            this.txtMinimal.Size = new System.Drawing.Size(111, 20);
            this.txtMinimal.TabIndex = 9;
            this.txtMinimal.Text = "txtMinimal";
            // 
            // lblMinimum
            // 
            this.lblMinimum.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMinimum.Location = new System.Drawing.Point(89, 24);
            this.lblMinimum.Name = "lblMinimum";
            this.lblMinimum.Size = new System.Drawing.Size(97, 13);
            this.lblMinimum.TabIndex = 1;
            this.lblMinimum.Text = "Defaultwert";
            this.lblMinimum.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtMaxValItem
            // 
            this.txtMaxValItem.LimitMax = 255D;
            this.txtMaxValItem.Location = new System.Drawing.Point(188, 76);
            this.txtMaxValItem.Name = "txtMaxValItem";
            this.txtMaxValItem.Size = new System.Drawing.Size(388, 20);
            this.txtMaxValItem.TabIndex = 5;
            this.txtMaxValItem.Text = "txtMaxValItem";
            // 
            // btnMaxValItem
            // 
            this.btnMaxValItem.Image = ((System.Drawing.Image)(resources.GetObject("btnMaxValItem.Image")));
            this.btnMaxValItem.Location = new System.Drawing.Point(579, 75);
            this.btnMaxValItem.Name = "btnMaxValItem";
            this.btnMaxValItem.Size = new System.Drawing.Size(22, 21);
            this.btnMaxValItem.TabIndex = 6;
            this.btnMaxValItem.Tag = "NO";
            this.btnMaxValItem.Click += new System.EventHandler(btnMaxValItem_Click);
            // 
            // sepMaxValItem
            // 
            this.sepMaxValItem.Location = new System.Drawing.Point(-1, 8);
            this.sepMaxValItem.Name = "sepMaxValItem";
            this.sepMaxValItem.Size = new System.Drawing.Size(608, 13);
            this.sepMaxValItem.TabIndex = 0;
            this.sepMaxValItem.Text = "Maximalwerteinstellungen";
            // 
            // sepMinValItem
            // 
            this.sepMinValItem.Location = new System.Drawing.Point(-1, 114);
            this.sepMinValItem.Name = "sepMinValItem";
            this.sepMinValItem.Size = new System.Drawing.Size(605, 13);
            this.sepMinValItem.TabIndex = 7;
            this.sepMinValItem.Text = "Minimalwerteinstellungen";
            // 
            // txtMinValItem
            // 
            this.txtMinValItem.LimitMax = 255D;
            this.txtMinValItem.Location = new System.Drawing.Point(188, 180);
            this.txtMinValItem.Name = "txtMinValItem";
            this.txtMinValItem.Size = new System.Drawing.Size(388, 20);
            this.txtMinValItem.TabIndex = 12;
            this.txtMinValItem.Text = "txtMinValItem";
            // 
            // btnMinValItem
            // 
            this.btnMinValItem.Image = ((System.Drawing.Image)(resources.GetObject("btnMinValItem.Image")));
            this.btnMinValItem.Location = new System.Drawing.Point(579, 179);
            this.btnMinValItem.Name = "btnMinValItem";
            this.btnMinValItem.Size = new System.Drawing.Size(22, 21);
            this.btnMinValItem.TabIndex = 13;
            this.btnMinValItem.Tag = "NO";
            this.btnMinValItem.Click += new System.EventHandler(btnMinValItem_Click);
            // 
            // lblMaxValItem
            // 
            this.lblMaxValItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMaxValItem.Location = new System.Drawing.Point(89, 79);
            this.lblMaxValItem.Name = "lblMaxValItem";
            this.lblMaxValItem.Size = new System.Drawing.Size(97, 13);
            this.lblMaxValItem.TabIndex = 4;
            this.lblMaxValItem.Text = "Variable";
            this.lblMaxValItem.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblMinValItem
            // 
            this.lblMinValItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMinValItem.Location = new System.Drawing.Point(89, 183);
            this.lblMinValItem.Name = "lblMinValItem";
            this.lblMinValItem.Size = new System.Drawing.Size(97, 13);
            this.lblMinValItem.TabIndex = 11;
            this.lblMinValItem.Text = "Variable";
            this.lblMinValItem.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkLimitMinDynamic
            // 
            this.chkLimitMinDynamic.Location = new System.Drawing.Point(188, 163);
            this.chkLimitMinDynamic.Name = "chkLimitMinDynamic";
            this.chkLimitMinDynamic.Size = new System.Drawing.Size(104, 17);
            this.chkLimitMinDynamic.TabIndex = 10;
            this.chkLimitMinDynamic.Text = "Dynamisch";
            this.chkLimitMinDynamic.UseVisualStyleBackColor = true;
            this.chkLimitMinDynamic.CheckedChanged += new System.EventHandler(this.chkLimitMinDynamic_CheckedChanged);
            // 
            // chkLimitMaxDynamic
            // 
            this.chkLimitMaxDynamic.Location = new System.Drawing.Point(188, 58);
            this.chkLimitMaxDynamic.Name = "chkLimitMaxDynamic";
            this.chkLimitMaxDynamic.Size = new System.Drawing.Size(104, 17);
            this.chkLimitMaxDynamic.TabIndex = 3;
            this.chkLimitMaxDynamic.Text = "Dynamisch";
            this.chkLimitMaxDynamic.UseVisualStyleBackColor = true;
            this.chkLimitMaxDynamic.CheckedChanged += new System.EventHandler(this.chkLimitMaxDynamic_CheckedChanged);
            // 
            // Limits
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblMinValItem);
            this.Controls.Add(this.lblMaxValItem);
            this.Controls.Add(this.txtMinValItem);
            this.Controls.Add(this.btnMinValItem);
            this.Controls.Add(this.sepMinValItem);
            this.Controls.Add(this.sepMaxValItem);
            this.Controls.Add(this.txtMaxValItem);
            this.Controls.Add(this.btnMaxValItem);
            this.Controls.Add(this.lblMaximum);
            this.Controls.Add(this.txtMaximum);
            this.Controls.Add(this.txtMinimal);
            this.Controls.Add(this.lblMinimum);
            this.Controls.Add(this.chkLimitMinDynamic);
            this.Controls.Add(this.chkLimitMaxDynamic);
            this.Name = "Limits";
            this.Size = new System.Drawing.Size(610, 205);
            ((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinimal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxValItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinValItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        private MelveLor.Development.EditControl.EditControl txtMinimal;
        private MelveLor.Development.EditControl.EditControl txtMaximum;
        private System.Windows.Forms.Label lblMaximum;
        private System.Windows.Forms.Label lblMinimum;
        private MelveLor.Development.EditControl.EditControl txtMaxValItem;
        private Button btnMaxValItem;
        private MelveLor.Development.Seperator sepMaxValItem;
        private MelveLor.Development.Seperator sepMinValItem;
        private MelveLor.Development.EditControl.EditControl txtMinValItem;
        private Button btnMinValItem;
        private Label lblMaxValItem;
        private Label lblMinValItem;
        private CheckBox chkLimitMinDynamic;
        private CheckBox chkLimitMaxDynamic;
    }
}
