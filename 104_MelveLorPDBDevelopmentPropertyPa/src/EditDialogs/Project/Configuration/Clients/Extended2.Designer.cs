namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
    partial class Extended2
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cboWindowPosition;
        private System.Windows.Forms.CheckBox chkWindowTopMost;
        private System.Windows.Forms.Label lblWindowPosition;
        private System.Windows.Forms.Label lblLogFileSize;
        private System.Windows.Forms.CheckBox chkWindowDeactivate;
        private System.Windows.Forms.CheckBox chkDeleteLogFileByStart;
        private System.Windows.Forms.Label lblLogFileName;
        private MelveLor.Development.EditControl.EditControl txtLogFileName;
        private MelveLor.Development.Seperator sepEventWindow;
        private MelveLor.Development.Seperator sepLogFile;
        private MelveLor.Development.EditControl.EditControl numLogFileSize;
        private System.Windows.Forms.Label lblLogFileSizeUnit;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cboWindowPosition = new System.Windows.Forms.ComboBox();
            this.chkWindowTopMost = new System.Windows.Forms.CheckBox();
            this.lblWindowPosition = new System.Windows.Forms.Label();
            this.lblLogFileSize = new System.Windows.Forms.Label();
            this.chkWindowDeactivate = new System.Windows.Forms.CheckBox();
            this.chkDeleteLogFileByStart = new System.Windows.Forms.CheckBox();
            this.lblLogFileName = new System.Windows.Forms.Label();
            this.txtLogFileName = new MelveLor.Development.EditControl.EditControl();
            this.sepEventWindow = new MelveLor.Development.Seperator();
            this.sepLogFile = new MelveLor.Development.Seperator();
            this.numLogFileSize = new MelveLor.Development.EditControl.EditControl();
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
            this.cboWindowPosition.Location = new System.Drawing.Point(185, 17);
            this.cboWindowPosition.Name = "cboWindowPosition";
            this.cboWindowPosition.Size = new System.Drawing.Size(230, 21);
            this.cboWindowPosition.TabIndex = 2;
            // 
            // chkWindowTopMost
            // 
            this.chkWindowTopMost.Location = new System.Drawing.Point(185, 43);
            this.chkWindowTopMost.Name = "chkWindowTopMost";
            this.chkWindowTopMost.Size = new System.Drawing.Size(230, 18);
            this.chkWindowTopMost.TabIndex = 3;
            this.chkWindowTopMost.Text = "Immer im Vordergrund";
            this.chkWindowTopMost.UseVisualStyleBackColor = true;
            // 
            // lblWindowPosition
            // 
            this.lblWindowPosition.Location = new System.Drawing.Point(66, 16);
            this.lblWindowPosition.Name = "lblWindowPosition";
            this.lblWindowPosition.Size = new System.Drawing.Size(118, 20);
            this.lblWindowPosition.TabIndex = 4;
            this.lblWindowPosition.Text = "_Fensterposition";
            this.lblWindowPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLogFileSize
            // 
            this.lblLogFileSize.Location = new System.Drawing.Point(66, 131);
            this.lblLogFileSize.Name = "lblLogFileSize";
            this.lblLogFileSize.Size = new System.Drawing.Size(118, 20);
            this.lblLogFileSize.TabIndex = 6;
            this.lblLogFileSize.Text = "_Größe";
            this.lblLogFileSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkWindowDeactivate
            // 
            this.chkWindowDeactivate.Location = new System.Drawing.Point(185, 63);
            this.chkWindowDeactivate.Name = "chkWindowDeactivate";
            this.chkWindowDeactivate.Size = new System.Drawing.Size(230, 18);
            this.chkWindowDeactivate.TabIndex = 7;
            this.chkWindowDeactivate.Text = "_Deaktivieren";
            this.chkWindowDeactivate.UseVisualStyleBackColor = true;
            // 
            // chkDeleteLogFileByStart
            // 
            this.chkDeleteLogFileByStart.Location = new System.Drawing.Point(185, 158);
            this.chkDeleteLogFileByStart.Name = "chkDeleteLogFileByStart";
            this.chkDeleteLogFileByStart.Size = new System.Drawing.Size(230, 18);
            this.chkDeleteLogFileByStart.TabIndex = 8;
            this.chkDeleteLogFileByStart.Text = "_Beim Start löschen";
            this.chkDeleteLogFileByStart.UseVisualStyleBackColor = true;
            // 
            // lblLogFileName
            // 
            this.lblLogFileName.Location = new System.Drawing.Point(66, 104);
            this.lblLogFileName.Name = "lblLogFileName";
            this.lblLogFileName.Size = new System.Drawing.Size(118, 20);
            this.lblLogFileName.TabIndex = 9;
            this.lblLogFileName.Text = "_Name";
            this.lblLogFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLogFileName
            // 
            this.txtLogFileName.LimitMax = 255D;
            this.txtLogFileName.Location = new System.Drawing.Point(185, 106);
            this.txtLogFileName.Name = "txtLogFileName";
            this.txtLogFileName.Size = new System.Drawing.Size(230, 20);
            this.txtLogFileName.TabIndex = 10;
            this.txtLogFileName.Text = "txtLogFileName";
            // 
            // sepEventWindow
            // 
            this.sepEventWindow.Location = new System.Drawing.Point(3, 3);
            this.sepEventWindow.Name = "sepEventWindow";
            this.sepEventWindow.Size = new System.Drawing.Size(536, 13);
            this.sepEventWindow.TabIndex = 11;
            this.sepEventWindow.TabStop = false;
            this.sepEventWindow.Text = "_Ereignisanzeige";
            // 
            // sepLogFile
            // 
            this.sepLogFile.Location = new System.Drawing.Point(3, 92);
            this.sepLogFile.Name = "sepLogFile";
            this.sepLogFile.Size = new System.Drawing.Size(536, 13);
            this.sepLogFile.TabIndex = 12;
            this.sepLogFile.TabStop = false;
            this.sepLogFile.Text = "_Logdatei";
            // 
            // numLogFileSize
            // 
            this.numLogFileSize.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
            this.numLogFileSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Limit;
            this.numLogFileSize.LimitMax = 2147483647D;
            this.numLogFileSize.Location = new System.Drawing.Point(185, 132);
            this.numLogFileSize.Name = "numLogFileSize";
            this.numLogFileSize.Size = new System.Drawing.Size(93, 20);
            this.numLogFileSize.TabIndex = 21;
            this.numLogFileSize.Text = "numBlinkCycle";
            // 
            // lblLogFileSizeUnit
            // 
            this.lblLogFileSizeUnit.AutoSize = true;
            this.lblLogFileSizeUnit.Location = new System.Drawing.Point(280, 135);
            this.lblLogFileSizeUnit.Name = "lblLogFileSizeUnit";
            this.lblLogFileSizeUnit.Size = new System.Drawing.Size(20, 13);
            this.lblLogFileSizeUnit.TabIndex = 22;
            this.lblLogFileSizeUnit.Text = "kB";
            this.lblLogFileSizeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Extended2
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
            this.Name = "Extended2";
            this.Size = new System.Drawing.Size(588, 189);
            ((System.ComponentModel.ISupportInitialize)(this.txtLogFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLogFileSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
