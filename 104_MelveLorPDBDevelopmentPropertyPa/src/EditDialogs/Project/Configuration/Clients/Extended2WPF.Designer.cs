using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
    public partial class Extended2WPF : global::MelveLor.Development.PropertyDialogBase, global::MelveLor.Development.IPropertyDialog
    {
        private System.ComponentModel.IContainer components;
        private MelveLor.Development.Seperator sepEventWindow;
        private MelveLor.Development.Seperator sepLogFile;
        private Label lblLogFileSizeUnit;

        #region Vom Designer generierter Code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cboWindowPosition = new System.Windows.Forms.ComboBox();
            this.chkWindowTopMost = new System.Windows.Forms.CheckBox();
            this.lblWindowPosition = new System.Windows.Forms.Label();
            this.lblLogFileSize = new System.Windows.Forms.Label();
            this.chkWindowDeactivate = new System.Windows.Forms.CheckBox();
            this.chkDeleteLogFileByStart = new System.Windows.Forms.CheckBox();
            this.lblLogFileName = new System.Windows.Forms.Label();
            this.txtLogFileName = new global::MelveLor.Development.EditControl.EditControl();
            this.sepEventWindow = new global::MelveLor.Development.Seperator();
            this.sepLogFile = new global::MelveLor.Development.Seperator();
            this.numLogFileSize = new global::MelveLor.Development.EditControl.EditControl();
            this.lblLogFileSizeUnit = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtLogFileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLogFileSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // cboWindowPosition
            // 
            this.cboWindowPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWindowPosition.FormattingEnabled = true;
            this.cboWindowPosition.Location = new System.Drawing.Point(185, 108);
            this.cboWindowPosition.Name = "cboWindowPosition";
            this.cboWindowPosition.Size = new System.Drawing.Size(230, 21);
            this.cboWindowPosition.TabIndex = 2;
            this.cboWindowPosition.Visible = false;
            // 
            // chkWindowTopMost
            // 
            this.chkWindowTopMost.Location = new System.Drawing.Point(185, 134);
            this.chkWindowTopMost.Name = "chkWindowTopMost";
            this.chkWindowTopMost.Size = new System.Drawing.Size(230, 18);
            this.chkWindowTopMost.TabIndex = 3;
            this.chkWindowTopMost.Text = "Immer im Vordergrund";
            this.chkWindowTopMost.UseVisualStyleBackColor = true;
            this.chkWindowTopMost.Visible = false;
            // 
            // lblWindowPosition
            // 
            this.lblWindowPosition.Location = new System.Drawing.Point(66, 107);
            this.lblWindowPosition.Name = "lblWindowPosition";
            this.lblWindowPosition.Size = new System.Drawing.Size(118, 20);
            this.lblWindowPosition.TabIndex = 4;
            this.lblWindowPosition.Text = "_Fensterposition";
            this.lblWindowPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblWindowPosition.Visible = false;
            // 
            // lblLogFileSize
            // 
            this.lblLogFileSize.Location = new System.Drawing.Point(66, 43);
            this.lblLogFileSize.Name = "lblLogFileSize";
            this.lblLogFileSize.Size = new System.Drawing.Size(118, 20);
            this.lblLogFileSize.TabIndex = 6;
            this.lblLogFileSize.Text = "_Größe";
            this.lblLogFileSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkWindowDeactivate
            // 
            this.chkWindowDeactivate.Location = new System.Drawing.Point(185, 154);
            this.chkWindowDeactivate.Name = "chkWindowDeactivate";
            this.chkWindowDeactivate.Size = new System.Drawing.Size(230, 18);
            this.chkWindowDeactivate.TabIndex = 7;
            this.chkWindowDeactivate.Text = "_Deaktivieren";
            this.chkWindowDeactivate.UseVisualStyleBackColor = true;
            this.chkWindowDeactivate.Visible = false;
            // 
            // chkDeleteLogFileByStart
            // 
            this.chkDeleteLogFileByStart.Location = new System.Drawing.Point(185, 70);
            this.chkDeleteLogFileByStart.Name = "chkDeleteLogFileByStart";
            this.chkDeleteLogFileByStart.Size = new System.Drawing.Size(230, 18);
            this.chkDeleteLogFileByStart.TabIndex = 8;
            this.chkDeleteLogFileByStart.Text = "_Beim Start löschen";
            this.chkDeleteLogFileByStart.UseVisualStyleBackColor = true;
            // 
            // lblLogFileName
            // 
            this.lblLogFileName.Location = new System.Drawing.Point(66, 16);
            this.lblLogFileName.Name = "lblLogFileName";
            this.lblLogFileName.Size = new System.Drawing.Size(118, 20);
            this.lblLogFileName.TabIndex = 9;
            this.lblLogFileName.Text = "_Name";
            this.lblLogFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLogFileName
            // 
            this.txtLogFileName.LimitMax = 255D;
            this.txtLogFileName.Location = new System.Drawing.Point(185, 18);
            this.txtLogFileName.Name = "txtLogFileName";
            this.txtLogFileName.Size = new System.Drawing.Size(230, 20);
            this.txtLogFileName.TabIndex = 10;
            this.txtLogFileName.Text = "txtLogFileName";
            // 
            // sepEventWindow
            // 
            this.sepEventWindow.Location = new System.Drawing.Point(3, 94);
            this.sepEventWindow.Name = "sepEventWindow";
            this.sepEventWindow.Size = new System.Drawing.Size(536, 13);
            this.sepEventWindow.TabIndex = 11;
            this.sepEventWindow.TabStop = false;
            this.sepEventWindow.Text = "_Ereignisanzeige";
            this.sepEventWindow.Visible = false;
            // 
            // sepLogFile
            // 
            this.sepLogFile.Location = new System.Drawing.Point(3, 4);
            this.sepLogFile.Name = "sepLogFile";
            this.sepLogFile.Size = new System.Drawing.Size(536, 13);
            this.sepLogFile.TabIndex = 12;
            this.sepLogFile.TabStop = false;
            this.sepLogFile.Text = "_Logdatei";
            // 
            // numLogFileSize
            // 
            this.numLogFileSize.DataType = global::MelveLor.Development.EditControl.DataTypes.UInt32;
            this.numLogFileSize.LimitCheck = global::MelveLor.Development.EditControl.LimitCheckMode.OnLeave;
            this.numLogFileSize.LimitMax = 2147483647D;
            this.numLogFileSize.Location = new System.Drawing.Point(185, 44);
            this.numLogFileSize.Name = "numLogFileSize";
            this.numLogFileSize.Size = new System.Drawing.Size(93, 20);
            this.numLogFileSize.TabIndex = 21;
            this.numLogFileSize.Text = "numLogFileSize";
            // 
            // lblLogFileSizeUnit
            // 
            this.lblLogFileSizeUnit.AutoSize = true;
            this.lblLogFileSizeUnit.Location = new System.Drawing.Point(280, 47);
            this.lblLogFileSizeUnit.Name = "lblLogFileSizeUnit";
            this.lblLogFileSizeUnit.Size = new System.Drawing.Size(20, 13);
            this.lblLogFileSizeUnit.TabIndex = 22;
            this.lblLogFileSizeUnit.Text = "kB";
            this.lblLogFileSizeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Extended2WPF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numLogFileSize);
            this.Controls.Add(this.sepLogFile);
            this.Controls.Add(this.sepEventWindow);
            this.Controls.Add(this.txtLogFileName);
            this.Controls.Add(this.chkDeleteLogFileByStart);
            this.Controls.Add(this.chkWindowDeactivate);
            this.Controls.Add(this.chkWindowTopMost);
            this.Controls.Add(this.cboWindowPosition);
            this.Controls.Add(this.lblLogFileName);
            this.Controls.Add(this.lblLogFileSize);
            this.Controls.Add(this.lblWindowPosition);
            this.Controls.Add(this.lblLogFileSizeUnit);
            this.Name = "Extended2WPF";
            this.Size = new System.Drawing.Size(588, 189);
            ((System.ComponentModel.ISupportInitialize)(this.txtLogFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLogFileSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    
        #endregion

        #region -------------------------------------------  Controls  ------------------------------------------
        private ComboBox cboWindowPosition;
        private CheckBox chkWindowTopMost;
        private Label lblWindowPosition;
        private Label lblLogFileSize;
        private CheckBox chkWindowDeactivate;
        private CheckBox chkDeleteLogFileByStart;
        private Label lblLogFileName;
        private MelveLor.Development.EditControl.EditControl txtLogFileName;
        private MelveLor.Development.EditControl.EditControl numLogFileSize;
        #endregion
    }
}
