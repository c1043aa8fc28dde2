namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
    partial class LicenseSpecific
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtLicenseCustomer = new MelveLor.Development.EditControl.EditControl();
            this.lblLicenseCustomer = new System.Windows.Forms.Label();
            this.lblLicenseKey = new System.Windows.Forms.Label();
            this.txtLicenseKey = new MelveLor.Development.EditControl.EditControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtLicenseCustomer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLicenseKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            //
            // txtLicenseCustomer
            //
            this.txtLicenseCustomer.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtLicenseCustomer.LimitMax = 255;
            this.txtLicenseCustomer.Location = new System.Drawing.Point(101, 0);
            this.txtLicenseCustomer.Name = "txtLicenseCustomer";
            this.txtLicenseCustomer.Size = new System.Drawing.Size(368, 20);
            this.txtLicenseCustomer.TabIndex = 1;
            this.txtLicenseCustomer.Text = "txtLicenseCustomer";
            //
            // lblLicenseCustomer
            //
            this.lblLicenseCustomer.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLicenseCustomer.Location = new System.Drawing.Point(1, 1);
            this.lblLicenseCustomer.Name = "lblLicenseCustomer";
            this.lblLicenseCustomer.Size = new System.Drawing.Size(99, 16);
            this.lblLicenseCustomer.TabIndex = 0;
            this.lblLicenseCustomer.Text = "_Lizenznehmer";
            this.lblLicenseCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblLicenseKey
            //
            this.lblLicenseKey.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLicenseKey.Location = new System.Drawing.Point(1, 29);
            this.lblLicenseKey.Name = "lblLicenseKey";
            this.lblLicenseKey.Size = new System.Drawing.Size(99, 16);
            this.lblLicenseKey.TabIndex = 7;
            this.lblLicenseKey.Text = "_Lizenzschlüssel";
            this.lblLicenseKey.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtLicenseKey
            //
            this.txtLicenseKey.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtLicenseKey.LimitMax = 255;
            this.txtLicenseKey.Location = new System.Drawing.Point(101, 28);
            this.txtLicenseKey.Name = "txtLicenseKey";
            this.txtLicenseKey.Size = new System.Drawing.Size(368, 20);
            this.txtLicenseKey.TabIndex = 8;
            this.txtLicenseKey.Text = "txtLicenseKey";
            //
            // LicenseSpecific
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtLicenseCustomer);
            this.Controls.Add(this.lblLicenseCustomer);
            this.Controls.Add(this.txtLicenseKey);
            this.Controls.Add(this.lblLicenseKey);
            this.Name = "LicenseSpecific";
            this.Size = new System.Drawing.Size(472, 51);
            ((System.ComponentModel.ISupportInitialize)(this.txtLicenseCustomer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLicenseKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private MelveLor.Development.EditControl.EditControl txtLicenseCustomer;
        private System.Windows.Forms.Label lblLicenseCustomer;
        private System.Windows.Forms.Label lblLicenseKey;
        private MelveLor.Development.EditControl.EditControl txtLicenseKey;
    }
}
