namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging.Configurations
{
    partial class Extended
    {
        #region Wird vom Komponenten-Designer benötigt

        private global::System.ComponentModel.IContainer components;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSecurity = new global::System.Windows.Forms.Label();
            this.cboSecurity = new global::System.Windows.Forms.ComboBox();
            this.lblSQLPassword = new global::System.Windows.Forms.Label();
            this.cboFileFormat = new global::System.Windows.Forms.ComboBox();
            this.lblFileFormat = new global::System.Windows.Forms.Label();
            this.txtSQLPassword = new global::MelveLor.Development.EditControl.EditControl();
            this.txtSQLServerName = new global::MelveLor.Development.EditControl.EditControl();
            this.txtSQLUserName = new global::MelveLor.Development.EditControl.EditControl();
            this.lblSQLServerName = new global::System.Windows.Forms.Label();
            this.lblSQLUserName = new global::System.Windows.Forms.Label();
            this.chkCptNameInDbName = new global::System.Windows.Forms.CheckBox();
            this.numConnectionTimeout = new global::MelveLor.Development.EditControl.EditControl();
            this.lblConnectionTimeoutUnit = new global::System.Windows.Forms.Label();
            this.lblConnectionTimeout = new global::System.Windows.Forms.Label();
            ((global::System.ComponentModel.ISupportInitialize)(this.txtSQLPassword)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.txtSQLServerName)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.txtSQLUserName)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.numConnectionTimeout)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSecurity
            // 
            this.lblSecurity.ForeColor = global::System.Drawing.SystemColors.WindowText;
            this.lblSecurity.Location = new global::System.Drawing.Point(0, 53);
            this.lblSecurity.Name = "lblSecurity";
            this.lblSecurity.Size = new global::System.Drawing.Size(139, 16);
            this.lblSecurity.TabIndex = 4;
            this.lblSecurity.Text = "_Sicherheit";
            this.lblSecurity.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboSecurity
            // 
            this.cboSecurity.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSecurity.ForeColor = global::System.Drawing.SystemColors.WindowText;
            this.cboSecurity.FormattingEnabled = true;
            this.cboSecurity.Location = new global::System.Drawing.Point(140, 52);
            this.cboSecurity.Name = "cboSecurity";
            this.cboSecurity.Size = new global::System.Drawing.Size(322, 21);
            this.cboSecurity.TabIndex = 5;
            // 
            // lblSQLPassword
            // 
            this.lblSQLPassword.ForeColor = global::System.Drawing.SystemColors.WindowText;
            this.lblSQLPassword.Location = new global::System.Drawing.Point(0, 102);
            this.lblSQLPassword.Name = "lblSQLPassword";
            this.lblSQLPassword.Size = new global::System.Drawing.Size(139, 16);
            this.lblSQLPassword.TabIndex = 8;
            this.lblSQLPassword.Text = "_Passwort";
            this.lblSQLPassword.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboFileFormat
            // 
            this.cboFileFormat.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFileFormat.ForeColor = global::System.Drawing.SystemColors.WindowText;
            this.cboFileFormat.FormattingEnabled = true;
            this.cboFileFormat.Location = new global::System.Drawing.Point(140, 3);
            this.cboFileFormat.Name = "cboFileFormat";
            this.cboFileFormat.Size = new global::System.Drawing.Size(322, 21);
            this.cboFileFormat.TabIndex = 1;
            // 
            // lblFileFormat
            // 
            this.lblFileFormat.ForeColor = global::System.Drawing.SystemColors.WindowText;
            this.lblFileFormat.Location = new global::System.Drawing.Point(0, 4);
            this.lblFileFormat.Name = "lblFileFormat";
            this.lblFileFormat.Size = new global::System.Drawing.Size(139, 16);
            this.lblFileFormat.TabIndex = 0;
            this.lblFileFormat.Text = "_Dateiformat";
            this.lblFileFormat.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSQLPassword
            // 
            this.txtSQLPassword.ForeColor = global::System.Drawing.SystemColors.WindowText;
            this.txtSQLPassword.LimitMax = 255D;
            this.txtSQLPassword.Location = new global::System.Drawing.Point(140, 101);
            this.txtSQLPassword.Name = "txtSQLPassword";
            this.txtSQLPassword.PasswordChar = '*';
            this.txtSQLPassword.Size = new global::System.Drawing.Size(322, 20);
            this.txtSQLPassword.TabIndex = 9;
            this.txtSQLPassword.Text = "txtSQLPassword";
            // 
            // txtSQLServerName
            // 
            this.txtSQLServerName.ForeColor = global::System.Drawing.SystemColors.WindowText;
            this.txtSQLServerName.LimitMax = 255D;
            this.txtSQLServerName.Location = new global::System.Drawing.Point(140, 28);
            this.txtSQLServerName.Name = "txtSQLServerName";
            this.txtSQLServerName.Size = new global::System.Drawing.Size(322, 20);
            this.txtSQLServerName.TabIndex = 3;
            this.txtSQLServerName.Text = "txtSQLServerName";
            // 
            // txtSQLUserName
            // 
            this.txtSQLUserName.ForeColor = global::System.Drawing.SystemColors.WindowText;
            this.txtSQLUserName.LimitMax = 255D;
            this.txtSQLUserName.Location = new global::System.Drawing.Point(140, 77);
            this.txtSQLUserName.Name = "txtSQLUserName";
            this.txtSQLUserName.Size = new global::System.Drawing.Size(322, 20);
            this.txtSQLUserName.TabIndex = 7;
            this.txtSQLUserName.Text = "txtSQLUserName";
            // 
            // lblSQLServerName
            // 
            this.lblSQLServerName.ForeColor = global::System.Drawing.SystemColors.WindowText;
            this.lblSQLServerName.Location = new global::System.Drawing.Point(0, 29);
            this.lblSQLServerName.Name = "lblSQLServerName";
            this.lblSQLServerName.Size = new global::System.Drawing.Size(139, 16);
            this.lblSQLServerName.TabIndex = 2;
            this.lblSQLServerName.Text = "_SQL Servername";
            this.lblSQLServerName.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSQLUserName
            // 
            this.lblSQLUserName.ForeColor = global::System.Drawing.SystemColors.WindowText;
            this.lblSQLUserName.Location = new global::System.Drawing.Point(0, 77);
            this.lblSQLUserName.Name = "lblSQLUserName";
            this.lblSQLUserName.Size = new global::System.Drawing.Size(139, 16);
            this.lblSQLUserName.TabIndex = 6;
            this.lblSQLUserName.Text = "_Benutzername";
            this.lblSQLUserName.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkCptNameInDbName
            // 
            this.chkCptNameInDbName.AutoSize = true;
            this.chkCptNameInDbName.ForeColor = global::System.Drawing.SystemColors.WindowText;
            this.chkCptNameInDbName.Location = new global::System.Drawing.Point(140, 153);
            this.chkCptNameInDbName.Name = "chkCptNameInDbName";
            this.chkCptNameInDbName.Size = new global::System.Drawing.Size(281, 17);
            this.chkCptNameInDbName.TabIndex = 13;
            this.chkCptNameInDbName.Text = "_VWE Rechnernamen in Datenbanknamen einbinden";
            this.chkCptNameInDbName.UseVisualStyleBackColor = true;
            // 
            // numConnectionTimeout
            // 
            this.numConnectionTimeout.DataType = global::MelveLor.Development.EditControl.DataTypes.Int32Type;
            this.numConnectionTimeout.LimitCheck = global::MelveLor.Development.EditControl.LimitCheckMode.Maximum;
            this.numConnectionTimeout.LimitMax = 2147483D;
            this.numConnectionTimeout.Location = new global::System.Drawing.Point(140, 127);
            this.numConnectionTimeout.Name = "numConnectionTimeout";
            this.numConnectionTimeout.Size = new global::System.Drawing.Size(90, 20);
            this.numConnectionTimeout.TabIndex = 11;
            this.numConnectionTimeout.Text = "numConnectionTimeout";
            // 
            // lblConnectionTimeoutUnit
            // 
            this.lblConnectionTimeoutUnit.ForeColor = global::System.Drawing.SystemColors.WindowText;
            this.lblConnectionTimeoutUnit.Location = new global::System.Drawing.Point(232, 129);
            this.lblConnectionTimeoutUnit.Name = "lblConnectionTimeoutUnit";
            this.lblConnectionTimeoutUnit.Size = new global::System.Drawing.Size(30, 14);
            this.lblConnectionTimeoutUnit.TabIndex = 12;
            this.lblConnectionTimeoutUnit.Text = "s";
            this.lblConnectionTimeoutUnit.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblConnectionTimeout
            // 
            this.lblConnectionTimeout.ForeColor = global::System.Drawing.SystemColors.WindowText;
            this.lblConnectionTimeout.Location = new global::System.Drawing.Point(0, 128);
            this.lblConnectionTimeout.Name = "lblConnectionTimeout";
            this.lblConnectionTimeout.Size = new global::System.Drawing.Size(139, 16);
            this.lblConnectionTimeout.TabIndex = 10;
            this.lblConnectionTimeout.Text = "Verbindungs-TimeOut";
            this.lblConnectionTimeout.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numConnectionTimeout);
            this.Controls.Add(this.chkCptNameInDbName);
            this.Controls.Add(this.cboSecurity);
            this.Controls.Add(this.cboFileFormat);
            this.Controls.Add(this.txtSQLPassword);
            this.Controls.Add(this.txtSQLServerName);
            this.Controls.Add(this.txtSQLUserName);
            this.Controls.Add(this.lblConnectionTimeout);
            this.Controls.Add(this.lblSecurity);
            this.Controls.Add(this.lblSQLPassword);
            this.Controls.Add(this.lblFileFormat);
            this.Controls.Add(this.lblSQLServerName);
            this.Controls.Add(this.lblSQLUserName);
            this.Controls.Add(this.lblConnectionTimeoutUnit);
            this.Name = "Extended";
            this.Size = new global::System.Drawing.Size(465, 174);
            ((global::System.ComponentModel.ISupportInitialize)(this.txtSQLPassword)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.txtSQLServerName)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.txtSQLUserName)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.numConnectionTimeout)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private global::System.Windows.Forms.Label lblSecurity;
        private global::System.Windows.Forms.ComboBox cboSecurity;
        private global::System.Windows.Forms.Label lblSQLPassword;
        private global::System.Windows.Forms.ComboBox cboFileFormat;
        private global::System.Windows.Forms.Label lblFileFormat;
        private global::MelveLor.Development.EditControl.EditControl txtSQLPassword;
        private global::MelveLor.Development.EditControl.EditControl txtSQLServerName;
        private global::MelveLor.Development.EditControl.EditControl txtSQLUserName;
        private global::System.Windows.Forms.Label lblSQLServerName;
        private global::System.Windows.Forms.Label lblSQLUserName;
        private global::System.Windows.Forms.CheckBox chkCptNameInDbName;
        private global::MelveLor.Development.EditControl.EditControl numConnectionTimeout;
        private global::System.Windows.Forms.Label lblConnectionTimeoutUnit;
        private global::System.Windows.Forms.Label lblConnectionTimeout;
    }
}
