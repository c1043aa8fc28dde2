namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
    partial class Security
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            DisposeObjects(disposing);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.sepSecurity = new MelveLor.Development.Seperator();
            this.chkSecurityIdentifire = new System.Windows.Forms.CheckBox();
            this.chkSecurityUnsafe = new System.Windows.Forms.CheckBox();
            this.sepEncryption = new MelveLor.Development.Seperator();
            this.chkEncryptionNone = new System.Windows.Forms.CheckBox();
            this.chkEncryptionBasic128Rsa15 = new System.Windows.Forms.CheckBox();
            this.chkEncryptionBasic256 = new System.Windows.Forms.CheckBox();
            this.chkSecurityIdentifireAndCrypt = new System.Windows.Forms.CheckBox();
            this.chkEncryptionBasic256Sha256 = new System.Windows.Forms.CheckBox();
            this.cboSecureAndCyrptOptions = new System.Windows.Forms.ComboBox();
            this.lblServerCertificateFileName = new System.Windows.Forms.Label();
            this.lblSecureAndCyrptOptions = new System.Windows.Forms.Label();
            this.txtServerCertificateFileName = new MelveLor.Development.EditControl.EditControl();
            this.chkInsertComputerNameInApplicationURI = new System.Windows.Forms.CheckBox();
            this.chkSecurityTrustAll = new System.Windows.Forms.CheckBox();
            this.chkEncryptionAes256Sha256RsaPss = new System.Windows.Forms.CheckBox();
            this.chkEncryptionAes128Sha256RsaOaep = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtServerCertificateFileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // sepSecurity
            // 
            this.sepSecurity.Location = new System.Drawing.Point(82, 94);
            this.sepSecurity.Name = "sepSecurity";
            this.sepSecurity.Size = new System.Drawing.Size(507, 13);
            this.sepSecurity.TabIndex = 6;
            this.sepSecurity.Text = "_Erlaubte Verbindungen";
            // 
            // chkSecurityIdentifire
            // 
            this.chkSecurityIdentifire.AutoSize = true;
            this.chkSecurityIdentifire.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSecurityIdentifire.Location = new System.Drawing.Point(236, 127);
            this.chkSecurityIdentifire.Name = "chkSecurityIdentifire";
            this.chkSecurityIdentifire.Size = new System.Drawing.Size(91, 17);
            this.chkSecurityIdentifire.TabIndex = 8;
            this.chkSecurityIdentifire.Text = "_Identifizieren";
            this.chkSecurityIdentifire.UseVisualStyleBackColor = true;
            // 
            // chkSecurityUnsafe
            // 
            this.chkSecurityUnsafe.AutoSize = true;
            this.chkSecurityUnsafe.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSecurityUnsafe.Location = new System.Drawing.Point(236, 108);
            this.chkSecurityUnsafe.Name = "chkSecurityUnsafe";
            this.chkSecurityUnsafe.Size = new System.Drawing.Size(74, 17);
            this.chkSecurityUnsafe.TabIndex = 7;
            this.chkSecurityUnsafe.Text = "_Unsicher";
            this.chkSecurityUnsafe.UseVisualStyleBackColor = true;
            // 
            // sepEncryption
            // 
            this.sepEncryption.Location = new System.Drawing.Point(82, 147);
            this.sepEncryption.Name = "sepEncryption";
            this.sepEncryption.Size = new System.Drawing.Size(507, 13);
            this.sepEncryption.TabIndex = 10;
            this.sepEncryption.Text = "_Erlaubteverschlüsselungen";
            // 
            // chkEncryptionNone
            // 
            this.chkEncryptionNone.AutoSize = true;
            this.chkEncryptionNone.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEncryptionNone.Location = new System.Drawing.Point(236, 162);
            this.chkEncryptionNone.Name = "chkEncryptionNone";
            this.chkEncryptionNone.Size = new System.Drawing.Size(58, 17);
            this.chkEncryptionNone.TabIndex = 11;
            this.chkEncryptionNone.Text = "_None";
            this.chkEncryptionNone.UseVisualStyleBackColor = true;
            // 
            // chkEncryptionBasic128Rsa15
            // 
            this.chkEncryptionBasic128Rsa15.AutoSize = true;
            this.chkEncryptionBasic128Rsa15.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEncryptionBasic128Rsa15.Location = new System.Drawing.Point(236, 182);
            this.chkEncryptionBasic128Rsa15.Name = "chkEncryptionBasic128Rsa15";
            this.chkEncryptionBasic128Rsa15.Size = new System.Drawing.Size(107, 17);
            this.chkEncryptionBasic128Rsa15.TabIndex = 13;
            this.chkEncryptionBasic128Rsa15.Text = "_Basic128Rsa15";
            this.chkEncryptionBasic128Rsa15.UseVisualStyleBackColor = true;
            // 
            // chkEncryptionBasic256
            // 
            this.chkEncryptionBasic256.AutoSize = true;
            this.chkEncryptionBasic256.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEncryptionBasic256.Location = new System.Drawing.Point(236, 201);
            this.chkEncryptionBasic256.Name = "chkEncryptionBasic256";
            this.chkEncryptionBasic256.Size = new System.Drawing.Size(79, 17);
            this.chkEncryptionBasic256.TabIndex = 16;
            this.chkEncryptionBasic256.Text = "_Basic256 ";
            this.chkEncryptionBasic256.UseVisualStyleBackColor = true;
            // 
            // chkSecurityIdentifireAndCrypt
            // 
            this.chkSecurityIdentifireAndCrypt.AutoSize = true;
            this.chkSecurityIdentifireAndCrypt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSecurityIdentifireAndCrypt.Location = new System.Drawing.Point(412, 108);
            this.chkSecurityIdentifireAndCrypt.Name = "chkSecurityIdentifireAndCrypt";
            this.chkSecurityIdentifireAndCrypt.Size = new System.Drawing.Size(179, 17);
            this.chkSecurityIdentifireAndCrypt.TabIndex = 9;
            this.chkSecurityIdentifireAndCrypt.Text = "_Identifizieren und verschlüsseln";
            this.chkSecurityIdentifireAndCrypt.UseVisualStyleBackColor = true;
            // 
            // chkEncryptionBasic256Sha256
            // 
            this.chkEncryptionBasic256Sha256.AutoSize = true;
            this.chkEncryptionBasic256Sha256.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEncryptionBasic256Sha256.Location = new System.Drawing.Point(412, 162);
            this.chkEncryptionBasic256Sha256.Name = "chkEncryptionBasic256Sha256";
            this.chkEncryptionBasic256Sha256.Size = new System.Drawing.Size(113, 17);
            this.chkEncryptionBasic256Sha256.TabIndex = 18;
            this.chkEncryptionBasic256Sha256.Text = "_Basic256Sha256";
            this.chkEncryptionBasic256Sha256.UseVisualStyleBackColor = true;
            // 
            // cboSecureAndCyrptOptions
            // 
            this.cboSecureAndCyrptOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSecureAndCyrptOptions.FormattingEnabled = true;
            this.cboSecureAndCyrptOptions.Location = new System.Drawing.Point(233, 28);
            this.cboSecureAndCyrptOptions.Name = "cboSecureAndCyrptOptions";
            this.cboSecureAndCyrptOptions.Size = new System.Drawing.Size(356, 21);
            this.cboSecureAndCyrptOptions.TabIndex = 3;
            // 
            // lblServerCertificateFileName
            // 
            this.lblServerCertificateFileName.Location = new System.Drawing.Point(3, 3);
            this.lblServerCertificateFileName.Name = "lblServerCertificateFileName";
            this.lblServerCertificateFileName.Size = new System.Drawing.Size(224, 16);
            this.lblServerCertificateFileName.TabIndex = 0;
            this.lblServerCertificateFileName.Text = "_Dateiname Server Zertifikat";
            this.lblServerCertificateFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSecureAndCyrptOptions
            // 
            this.lblSecureAndCyrptOptions.Location = new System.Drawing.Point(3, 29);
            this.lblSecureAndCyrptOptions.Name = "lblSecureAndCyrptOptions";
            this.lblSecureAndCyrptOptions.Size = new System.Drawing.Size(224, 16);
            this.lblSecureAndCyrptOptions.TabIndex = 2;
            this.lblSecureAndCyrptOptions.Text = "_Sicherheits- und Verschlüsselungsoptionen";
            this.lblSecureAndCyrptOptions.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtServerCertificateFileName
            // 
            this.txtServerCertificateFileName.LimitMax = 255D;
            this.txtServerCertificateFileName.Location = new System.Drawing.Point(233, 3);
            this.txtServerCertificateFileName.Name = "txtServerCertificateFileName";
            this.txtServerCertificateFileName.Size = new System.Drawing.Size(356, 20);
            this.txtServerCertificateFileName.TabIndex = 1;
            this.txtServerCertificateFileName.Text = "txtServerCertificateFileName";
            // 
            // chkInsertComputerNameInApplicationURI
            // 
            this.chkInsertComputerNameInApplicationURI.AutoSize = true;
            this.chkInsertComputerNameInApplicationURI.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkInsertComputerNameInApplicationURI.Location = new System.Drawing.Point(236, 74);
            this.chkInsertComputerNameInApplicationURI.Name = "chkInsertComputerNameInApplicationURI";
            this.chkInsertComputerNameInApplicationURI.Size = new System.Drawing.Size(234, 17);
            this.chkInsertComputerNameInApplicationURI.TabIndex = 5;
            this.chkInsertComputerNameInApplicationURI.Text = "_Rechnernamen in ApplicationURI einfügen";
            this.chkInsertComputerNameInApplicationURI.UseVisualStyleBackColor = true;
            // 
            // chkSecurityTrustAll
            // 
            this.chkSecurityTrustAll.AutoSize = true;
            this.chkSecurityTrustAll.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSecurityTrustAll.Location = new System.Drawing.Point(236, 55);
            this.chkSecurityTrustAll.Name = "chkSecurityTrustAll";
            this.chkSecurityTrustAll.Size = new System.Drawing.Size(165, 17);
            this.chkSecurityTrustAll.TabIndex = 4;
            this.chkSecurityTrustAll.Text = "_Allen Zertifikaten vertrauen  ";
            this.chkSecurityTrustAll.UseVisualStyleBackColor = true;
            // 
            // chkEncryptionAes256Sha256RsaPss
            // 
            this.chkEncryptionAes256Sha256RsaPss.AutoSize = true;
            this.chkEncryptionAes256Sha256RsaPss.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEncryptionAes256Sha256RsaPss.Location = new System.Drawing.Point(412, 201);
            this.chkEncryptionAes256Sha256RsaPss.Name = "chkEncryptionAes256Sha256RsaPss";
            this.chkEncryptionAes256Sha256RsaPss.Size = new System.Drawing.Size(153, 17);
            this.chkEncryptionAes256Sha256RsaPss.TabIndex = 20;
            this.chkEncryptionAes256Sha256RsaPss.Text = "_Aes256_Sha256_RsaPss";
            this.chkEncryptionAes256Sha256RsaPss.UseVisualStyleBackColor = true;
            // 
            // chkEncryptionAes128Sha256RsaOaep
            // 
            this.chkEncryptionAes128Sha256RsaOaep.AutoSize = true;
            this.chkEncryptionAes128Sha256RsaOaep.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEncryptionAes128Sha256RsaOaep.Location = new System.Drawing.Point(412, 182);
            this.chkEncryptionAes128Sha256RsaOaep.Name = "chkEncryptionAes128Sha256RsaOaep";
            this.chkEncryptionAes128Sha256RsaOaep.Size = new System.Drawing.Size(162, 17);
            this.chkEncryptionAes128Sha256RsaOaep.TabIndex = 19;
            this.chkEncryptionAes128Sha256RsaOaep.Text = "_Aes128_Sha256_RsaOaep";
            this.chkEncryptionAes128Sha256RsaOaep.UseVisualStyleBackColor = true;
            // 
            // Security
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkEncryptionAes256Sha256RsaPss);
            this.Controls.Add(this.chkEncryptionAes128Sha256RsaOaep);
            this.Controls.Add(this.chkSecurityTrustAll);
            this.Controls.Add(this.chkInsertComputerNameInApplicationURI);
            this.Controls.Add(this.txtServerCertificateFileName);
            this.Controls.Add(this.lblSecureAndCyrptOptions);
            this.Controls.Add(this.lblServerCertificateFileName);
            this.Controls.Add(this.cboSecureAndCyrptOptions);
            this.Controls.Add(this.chkSecurityIdentifire);
            this.Controls.Add(this.chkEncryptionBasic256Sha256);
            this.Controls.Add(this.chkEncryptionBasic256);
            this.Controls.Add(this.chkEncryptionBasic128Rsa15);
            this.Controls.Add(this.chkEncryptionNone);
            this.Controls.Add(this.chkSecurityUnsafe);
            this.Controls.Add(this.chkSecurityIdentifireAndCrypt);
            this.Controls.Add(this.sepSecurity);
            this.Controls.Add(this.sepEncryption);
            this.Name = "Security";
            this.Size = new System.Drawing.Size(594, 223);
            ((System.ComponentModel.ISupportInitialize)(this.txtServerCertificateFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private MelveLor.Development.Seperator sepSecurity;
        private System.Windows.Forms.CheckBox chkSecurityIdentifire;
        private System.Windows.Forms.CheckBox chkSecurityUnsafe;
        private MelveLor.Development.Seperator sepEncryption;
        private System.Windows.Forms.CheckBox chkEncryptionNone;
        private System.Windows.Forms.CheckBox chkEncryptionBasic128Rsa15;
        private System.Windows.Forms.CheckBox chkEncryptionBasic256;
        private System.Windows.Forms.CheckBox chkSecurityIdentifireAndCrypt;
        private System.Windows.Forms.CheckBox chkEncryptionBasic256Sha256;
        private System.Windows.Forms.ComboBox cboSecureAndCyrptOptions;
        private System.Windows.Forms.Label lblServerCertificateFileName;
        private System.Windows.Forms.Label lblSecureAndCyrptOptions;
        private MelveLor.Development.EditControl.EditControl txtServerCertificateFileName;
        private System.Windows.Forms.CheckBox chkInsertComputerNameInApplicationURI;
        private System.Windows.Forms.CheckBox chkSecurityTrustAll;
        private System.Windows.Forms.CheckBox chkEncryptionAes256Sha256RsaPss;
        private System.Windows.Forms.CheckBox chkEncryptionAes128Sha256RsaOaep;
    }
}
