#pragma warning disable IDE1006 // Naming Styles
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
    partial class Extended
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MelveLor.Development.EditControl.EditControl txtAccessPath;
        private System.Windows.Forms.CheckBox chkWriteSingle;
        private System.Windows.Forms.Label lblAccessPath;
        private System.Windows.Forms.CheckBox chkAutoBlockOptimization;
        private System.Windows.Forms.ComboBox cboOPCUAAccessRights;
        private System.Windows.Forms.Label lblOPCUAAccessRights;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            DisposeObjects(disposing);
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
            this.chkWriteSingle = new System.Windows.Forms.CheckBox();
            this.txtAccessPath = new MelveLor.Development.EditControl.EditControl();
            this.lblAccessPath = new System.Windows.Forms.Label();
            this.chkAutoBlockOptimization = new System.Windows.Forms.CheckBox();
            this.cboOPCUAAccessRights = new System.Windows.Forms.ComboBox();
            this.lblOPCUAAccessRights = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtAccessPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkWriteSingle
            // 
            this.chkWriteSingle.AutoSize = true;
            this.chkWriteSingle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkWriteSingle.Location = new System.Drawing.Point(127, 29);
            this.chkWriteSingle.Name = "chkWriteSingle";
            this.chkWriteSingle.Size = new System.Drawing.Size(130, 17);
            this.chkWriteSingle.TabIndex = 2;
            this.chkWriteSingle.Text = "_Einzeln beschreibbar";
            this.chkWriteSingle.UseVisualStyleBackColor = true;
            // 
            // txtAccessPath
            // 
            this.txtAccessPath.LimitMax = 255;
            this.txtAccessPath.Location = new System.Drawing.Point(127, 3);
            this.txtAccessPath.Name = "txtAccessPath";
            this.txtAccessPath.Size = new System.Drawing.Size(480, 20);
            this.txtAccessPath.TabIndex = 1;
            this.txtAccessPath.Text = "txtAccessPath";
            // 
            // lblAccessPath
            // 
            this.lblAccessPath.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAccessPath.Location = new System.Drawing.Point(5, 4);
            this.lblAccessPath.Name = "lblAccessPath";
            this.lblAccessPath.Size = new System.Drawing.Size(121, 16);
            this.lblAccessPath.TabIndex = 0;
            this.lblAccessPath.Text = "_Zugriffspfad";
            this.lblAccessPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkAutoBlockOptimization
            // 
            this.chkAutoBlockOptimization.AutoSize = true;
            this.chkAutoBlockOptimization.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkAutoBlockOptimization.Location = new System.Drawing.Point(127, 50);
            this.chkAutoBlockOptimization.Name = "chkAutoBlockOptimization";
            this.chkAutoBlockOptimization.Size = new System.Drawing.Size(316, 17);
            this.chkAutoBlockOptimization.TabIndex = 3;
            this.chkAutoBlockOptimization.Text = "_Automatische Blockoptimierung bei Sammelschreibaufträgen";
            this.chkAutoBlockOptimization.UseVisualStyleBackColor = true;
            // 
            // cboOPCUAAccessRights
            // 
            this.cboOPCUAAccessRights.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOPCUAAccessRights.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboOPCUAAccessRights.FormattingEnabled = true;
            this.cboOPCUAAccessRights.Location = new System.Drawing.Point(127, 74);
            this.cboOPCUAAccessRights.Name = "cboOPCUAAccessRights";
            this.cboOPCUAAccessRights.Size = new System.Drawing.Size(131, 21);
            this.cboOPCUAAccessRights.TabIndex = 5;
            // 
            // lblOPCUAAccessRights
            // 
            this.lblOPCUAAccessRights.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblOPCUAAccessRights.Location = new System.Drawing.Point(5, 75);
            this.lblOPCUAAccessRights.Name = "lblOPCUAAccessRights";
            this.lblOPCUAAccessRights.Size = new System.Drawing.Size(121, 16);
            this.lblOPCUAAccessRights.TabIndex = 4;
            this.lblOPCUAAccessRights.Text = "_OPC UA Access rights";
            this.lblOPCUAAccessRights.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboOPCUAAccessRights);
            this.Controls.Add(this.chkAutoBlockOptimization);
            this.Controls.Add(this.chkWriteSingle);
            this.Controls.Add(this.txtAccessPath);
            this.Controls.Add(this.lblOPCUAAccessRights);
            this.Controls.Add(this.lblAccessPath);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(610, 205);
            ((System.ComponentModel.ISupportInitialize)(this.txtAccessPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
#pragma warning restore IDE1006 // Naming Styles
