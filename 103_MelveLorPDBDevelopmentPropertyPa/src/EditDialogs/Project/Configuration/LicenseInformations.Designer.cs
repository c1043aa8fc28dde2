namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
    partial class LicenseInformations
    {
        
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblRuntimeValue = new System.Windows.Forms.Label();
            this.lblProjectName = new System.Windows.Forms.Label();
            this.lblRuntime = new System.Windows.Forms.Label();
            this.lblLicenseValue = new System.Windows.Forms.Label();
            this.lblInternalVarsValue = new System.Windows.Forms.Label();
            this.lblPowertagsValue = new System.Windows.Forms.Label();
            this.lblChannelValue = new System.Windows.Forms.Label();
            this.lblLicense = new System.Windows.Forms.Label();
            this.lblInternalVars = new System.Windows.Forms.Label();
            this.lblPowertags = new System.Windows.Forms.Label();
            this.lblChannels = new System.Windows.Forms.Label();
            this.lblCaption = new System.Windows.Forms.Label();
            this.lblProjectNameValue = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblRuntimeValue
            // 
            this.lblRuntimeValue.Location = new System.Drawing.Point(276, 22);
            this.lblRuntimeValue.Name = "lblRuntimeValue";
            this.lblRuntimeValue.Size = new System.Drawing.Size(317, 13);
            this.lblRuntimeValue.TabIndex = 3;
            this.lblRuntimeValue.Text = "Standard";
            this.lblRuntimeValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProjectName
            // 
            this.lblProjectName.Location = new System.Drawing.Point(3, 3);
            this.lblProjectName.Name = "lblProjectName";
            this.lblProjectName.Size = new System.Drawing.Size(271, 13);
            this.lblProjectName.TabIndex = 0;
            this.lblProjectName.Text = "_Name";
            this.lblProjectName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblRuntime
            // 
            this.lblRuntime.Location = new System.Drawing.Point(3, 22);
            this.lblRuntime.Name = "lblRuntime";
            this.lblRuntime.Size = new System.Drawing.Size(271, 13);
            this.lblRuntime.TabIndex = 2;
            this.lblRuntime.Text = "_Laufzeit:";
            this.lblRuntime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLicenseValue
            // 
            this.lblLicenseValue.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLicenseValue.Location = new System.Drawing.Point(276, 107);
            this.lblLicenseValue.Name = "lblLicenseValue";
            this.lblLicenseValue.Size = new System.Drawing.Size(317, 13);
            this.lblLicenseValue.TabIndex = 11;
            this.lblLicenseValue.Text = "250 Powertags";
            this.lblLicenseValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInternalVarsValue
            // 
            this.lblInternalVarsValue.Location = new System.Drawing.Point(276, 80);
            this.lblInternalVarsValue.Name = "lblInternalVarsValue";
            this.lblInternalVarsValue.Size = new System.Drawing.Size(317, 13);
            this.lblInternalVarsValue.TabIndex = 9;
            this.lblInternalVarsValue.Text = "0";
            this.lblInternalVarsValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPowertagsValue
            // 
            this.lblPowertagsValue.Location = new System.Drawing.Point(276, 60);
            this.lblPowertagsValue.Name = "lblPowertagsValue";
            this.lblPowertagsValue.Size = new System.Drawing.Size(317, 13);
            this.lblPowertagsValue.TabIndex = 7;
            this.lblPowertagsValue.Text = "0";
            this.lblPowertagsValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblChannelValue
            // 
            this.lblChannelValue.Location = new System.Drawing.Point(276, 41);
            this.lblChannelValue.Name = "lblChannelValue";
            this.lblChannelValue.Size = new System.Drawing.Size(317, 13);
            this.lblChannelValue.TabIndex = 5;
            this.lblChannelValue.Text = "0";
            this.lblChannelValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLicense
            // 
            this.lblLicense.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLicense.Location = new System.Drawing.Point(3, 106);
            this.lblLicense.Name = "lblLicense";
            this.lblLicense.Size = new System.Drawing.Size(271, 16);
            this.lblLicense.TabIndex = 10;
            this.lblLicense.Text = "_Nächstmögliche Lizenzierungsvariante:";
            this.lblLicense.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblInternalVars
            // 
            this.lblInternalVars.Location = new System.Drawing.Point(3, 80);
            this.lblInternalVars.Name = "lblInternalVars";
            this.lblInternalVars.Size = new System.Drawing.Size(271, 13);
            this.lblInternalVars.TabIndex = 8;
            this.lblInternalVars.Text = "_interne Variablen:";
            this.lblInternalVars.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblPowertags
            // 
            this.lblPowertags.Location = new System.Drawing.Point(3, 60);
            this.lblPowertags.Name = "lblPowertags";
            this.lblPowertags.Size = new System.Drawing.Size(271, 13);
            this.lblPowertags.TabIndex = 6;
            this.lblPowertags.Text = "_Powertags:";
            this.lblPowertags.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblChannels
            // 
            this.lblChannels.Location = new System.Drawing.Point(3, 41);
            this.lblChannels.Name = "lblChannels";
            this.lblChannels.Size = new System.Drawing.Size(271, 13);
            this.lblChannels.TabIndex = 4;
            this.lblChannels.Text = "_Aktive Kommunikationskanäle:";
            this.lblChannels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCaption
            // 
            this.lblCaption.BackColor = System.Drawing.Color.Transparent;
            this.lblCaption.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(-1, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(323, 19);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "_Informationen zur  Laufzeitlizenzierung";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProjectNameValue
            // 
            this.lblProjectNameValue.BackColor = System.Drawing.Color.Transparent;
            this.lblProjectNameValue.Location = new System.Drawing.Point(276, 3);
            this.lblProjectNameValue.Name = "lblProjectNameValue";
            this.lblProjectNameValue.Size = new System.Drawing.Size(317, 13);
            this.lblProjectNameValue.TabIndex = 1;
            this.lblProjectNameValue.Text = "_";
            // 
            // lblError
            // 
            this.lblError.Location = new System.Drawing.Point(0, 25);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(595, 125);
            this.lblError.TabIndex = 13;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblProjectNameValue);
            this.panel1.Controls.Add(this.lblChannels);
            this.panel1.Controls.Add(this.lblPowertags);
            this.panel1.Controls.Add(this.lblInternalVars);
            this.panel1.Controls.Add(this.lblRuntimeValue);
            this.panel1.Controls.Add(this.lblLicense);
            this.panel1.Controls.Add(this.lblProjectName);
            this.panel1.Controls.Add(this.lblChannelValue);
            this.panel1.Controls.Add(this.lblRuntime);
            this.panel1.Controls.Add(this.lblPowertagsValue);
            this.panel1.Controls.Add(this.lblLicenseValue);
            this.panel1.Controls.Add(this.lblInternalVarsValue);
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(595, 125);
            this.panel1.TabIndex = 14;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(279, 153);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(86, 23);
            this.btnRefresh.TabIndex = 1;
            this.btnRefresh.Text = "_Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            // 
            // LicenseInformations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.lblError);
            this.Name = "LicenseInformations";
            this.Size = new System.Drawing.Size(597, 178);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion


        private System.Windows.Forms.Label lblRuntimeValue;
        private System.Windows.Forms.Label lblProjectName;
        private System.Windows.Forms.Label lblRuntime;
        private System.Windows.Forms.Label lblLicenseValue;
        private System.Windows.Forms.Label lblInternalVarsValue;
        private System.Windows.Forms.Label lblPowertagsValue;
        private System.Windows.Forms.Label lblChannelValue;
        private System.Windows.Forms.Label lblLicense;
        private System.Windows.Forms.Label lblInternalVars;
        private System.Windows.Forms.Label lblPowertags;
        private System.Windows.Forms.Label lblChannels;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.Label lblProjectNameValue;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnRefresh;
    }
}
