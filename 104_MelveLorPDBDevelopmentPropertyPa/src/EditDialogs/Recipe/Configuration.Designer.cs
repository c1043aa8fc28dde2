namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe
{
    partial class Configuration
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
            this.cboSortMode = new System.Windows.Forms.ComboBox();
            this.rdbXml = new System.Windows.Forms.RadioButton();
            this.rdbSQL = new System.Windows.Forms.RadioButton();
            this.lblFileFormat = new MelveLor.Development.Seperator();
            this.lblSortMode = new MelveLor.Development.Seperator();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // cboSortMode
            // 
            this.cboSortMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSortMode.FormattingEnabled = true;
            this.cboSortMode.Location = new System.Drawing.Point(87, 70);
            this.cboSortMode.Name = "cboSortMode";
            this.cboSortMode.Size = new System.Drawing.Size(165, 21);
            this.cboSortMode.TabIndex = 4;
            // 
            // rdbXml
            // 
            this.rdbXml.AutoSize = true;
            this.rdbXml.Checked = true;
            this.rdbXml.Location = new System.Drawing.Point(87, 22);
            this.rdbXml.Name = "rdbXml";
            this.rdbXml.Size = new System.Drawing.Size(53, 17);
            this.rdbXml.TabIndex = 1;
            this.rdbXml.TabStop = true;
            this.rdbXml.Text = "_XML";
            this.rdbXml.UseVisualStyleBackColor = true;
            // 
            // rdbSQL
            // 
            this.rdbSQL.AutoSize = true;
            this.rdbSQL.Location = new System.Drawing.Point(167, 22);
            this.rdbSQL.Name = "rdbSQL";
            this.rdbSQL.Size = new System.Drawing.Size(52, 17);
            this.rdbSQL.TabIndex = 2;
            this.rdbSQL.Text = "_SQL";
            this.rdbSQL.UseVisualStyleBackColor = true;
            // 
            // lblFileFormat
            // 
            this.lblFileFormat.Location = new System.Drawing.Point(3, 3);
            this.lblFileFormat.Name = "lblFileFormat";
            this.lblFileFormat.Size = new System.Drawing.Size(294, 13);
            this.lblFileFormat.TabIndex = 0;
            this.lblFileFormat.Text = "_Dateiformat";
            // 
            // lblSortMode
            // 
            this.lblSortMode.Location = new System.Drawing.Point(3, 54);
            this.lblSortMode.Name = "lblSortMode";
            this.lblSortMode.Size = new System.Drawing.Size(293, 13);
            this.lblSortMode.TabIndex = 3;
            this.lblSortMode.Text = "_Sortiermodus";
            // 
            // Configuration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboSortMode);
            this.Controls.Add(this.rdbXml);
            this.Controls.Add(this.rdbSQL);
            this.Controls.Add(this.lblFileFormat);
            this.Controls.Add(this.lblSortMode);
            this.Name = "Configuration";
            this.Size = new System.Drawing.Size(302, 102);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private MelveLor.Development.Seperator lblFileFormat;
        private System.Windows.Forms.RadioButton rdbXml;
        private System.Windows.Forms.RadioButton rdbSQL;
        private MelveLor.Development.Seperator lblSortMode;
        private System.Windows.Forms.ComboBox cboSortMode;
    }
}
