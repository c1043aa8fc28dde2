namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
    partial class NetWork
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
            this.lblBindToNIC = new System.Windows.Forms.Label();
            this.txtBindToNIC = new MelveLor.Development.EditControl.EditControl();
            this.lblIPAdress = new System.Windows.Forms.Label();
            this.sepServer = new MelveLor.Development.Seperator();
            this.sepServerRedundance = new MelveLor.Development.Seperator();
            this.txtBindToNICSlave = new MelveLor.Development.EditControl.EditControl();
            this.lblIPAdressSlave = new System.Windows.Forms.Label();
            this.lblBindToNIC_Important = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtBindToNIC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBindToNICSlave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            //
            // lblBindToNIC
            //
            this.lblBindToNIC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblBindToNIC.Location = new System.Drawing.Point(7, 18);
            this.lblBindToNIC.Name = "lblBindToNIC";
            this.lblBindToNIC.Size = new System.Drawing.Size(574, 39);
            this.lblBindToNIC.TabIndex = 1;
            this.lblBindToNIC.Text = "Nur bei zwei oder mehr Netzwerkkarten geben Sie hier die IP-Adresse der Netzwerkkarte ein, die mit dem Server verbunden werden soll.";
            //
            // txtBindToNIC
            //
            this.txtBindToNIC.LimitMax = 255;
            this.txtBindToNIC.Location = new System.Drawing.Point(271, 84);
            this.txtBindToNIC.Name = "txtBindToNIC";
            this.txtBindToNIC.Size = new System.Drawing.Size(183, 20);
            this.txtBindToNIC.TabIndex = 3;
            this.txtBindToNIC.Text = "txtBindToNIC";
            //
            // lblIPAdress
            //
            this.lblIPAdress.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblIPAdress.Location = new System.Drawing.Point(50, 84);
            this.lblIPAdress.Name = "lblIPAdress";
            this.lblIPAdress.Size = new System.Drawing.Size(219, 18);
            this.lblIPAdress.TabIndex = 2;
            this.lblIPAdress.Text = "IP-Adresse der lokalen Netzwerkkarte";
            this.lblIPAdress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // sepServer
            //
            this.sepServer.Location = new System.Drawing.Point(10, 66);
            this.sepServer.Name = "sepServer";
            this.sepServer.Size = new System.Drawing.Size(571, 13);
            this.sepServer.TabIndex = 1;
            this.sepServer.TabStop = false;
            this.sepServer.Text = "Verbindung zum Server";
            //
            // sepServerRedundance
            //
            this.sepServerRedundance.Location = new System.Drawing.Point(10, 134);
            this.sepServerRedundance.Name = "sepServerRedundance";
            this.sepServerRedundance.Size = new System.Drawing.Size(571, 13);
            this.sepServerRedundance.TabIndex = 4;
            this.sepServerRedundance.TabStop = false;
            this.sepServerRedundance.Text = "Verbindung zum Redundanzeserver (extra Lizenz)";
            //
            // txtBindToNICSlave
            //
            this.txtBindToNICSlave.LimitMax = 255;
            this.txtBindToNICSlave.Location = new System.Drawing.Point(271, 152);
            this.txtBindToNICSlave.Name = "txtBindToNICSlave";
            this.txtBindToNICSlave.Size = new System.Drawing.Size(183, 20);
            this.txtBindToNICSlave.TabIndex = 6;
            this.txtBindToNICSlave.Text = "txtBindToNICSlave";
            //
            // lblIPAdressSlave
            //
            this.lblIPAdressSlave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblIPAdressSlave.Location = new System.Drawing.Point(53, 152);
            this.lblIPAdressSlave.Name = "lblIPAdressSlave";
            this.lblIPAdressSlave.Size = new System.Drawing.Size(216, 18);
            this.lblIPAdressSlave.TabIndex = 5;
            this.lblIPAdressSlave.Text = "IP-Adresse der lokalen Netzwerkkarte";
            this.lblIPAdressSlave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblBindToNIC_Important
            //
            this.lblBindToNIC_Important.ForeColor = System.Drawing.Color.Red;
            this.lblBindToNIC_Important.Location = new System.Drawing.Point(7, 0);
            this.lblBindToNIC_Important.Name = "lblBindToNIC_Important";
            this.lblBindToNIC_Important.Size = new System.Drawing.Size(570, 15);
            this.lblBindToNIC_Important.TabIndex = 18;
            this.lblBindToNIC_Important.Text = "Wichtiger Hinweis:";
            //
            // NetWork
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblBindToNIC_Important);
            this.Controls.Add(this.sepServerRedundance);
            this.Controls.Add(this.txtBindToNICSlave);
            this.Controls.Add(this.sepServer);
            this.Controls.Add(this.txtBindToNIC);
            this.Controls.Add(this.lblBindToNIC);
            this.Controls.Add(this.lblIPAdress);
            this.Controls.Add(this.lblIPAdressSlave);
            this.Name = "NetWork";
            this.Size = new System.Drawing.Size(589, 201);
            ((System.ComponentModel.ISupportInitialize)(this.txtBindToNIC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBindToNICSlave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label lblBindToNIC;
        private MelveLor.Development.EditControl.EditControl txtBindToNIC;
        private System.Windows.Forms.Label lblIPAdress;
        private MelveLor.Development.Seperator sepServer;
        private MelveLor.Development.Seperator sepServerRedundance;
        private MelveLor.Development.EditControl.EditControl txtBindToNICSlave;
        private System.Windows.Forms.Label lblIPAdressSlave;
        private System.Windows.Forms.Label lblBindToNIC_Important;

    }
}
