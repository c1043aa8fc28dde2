namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.Value
{
    partial class Extended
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
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cboAcknowledgeItemMode = new System.Windows.Forms.ComboBox();
            this.lblAcknowledgeItemMode = new System.Windows.Forms.Label();
            this.cboStateItemMode = new System.Windows.Forms.ComboBox();
            this.lblStateItemMode = new System.Windows.Forms.Label();
            this.cboP1Mode = new System.Windows.Forms.ComboBox();
            this.lblP1Mode = new System.Windows.Forms.Label();
            this.cboP2Mode = new System.Windows.Forms.ComboBox();
            this.lblP2Mode = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // cboAcknowledgeItemMode
            // 
            this.cboAcknowledgeItemMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAcknowledgeItemMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboAcknowledgeItemMode.FormattingEnabled = true;
            this.cboAcknowledgeItemMode.Location = new System.Drawing.Point(152, 75);
            this.cboAcknowledgeItemMode.Name = "cboAcknowledgeItemMode";
            this.cboAcknowledgeItemMode.Size = new System.Drawing.Size(376, 21);
            this.cboAcknowledgeItemMode.TabIndex = 50;
            // 
            // lblAcknowledgeItemMode
            // 
            this.lblAcknowledgeItemMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAcknowledgeItemMode.Location = new System.Drawing.Point(2, 76);
            this.lblAcknowledgeItemMode.Name = "lblAcknowledgeItemMode";
            this.lblAcknowledgeItemMode.Size = new System.Drawing.Size(150, 16);
            this.lblAcknowledgeItemMode.TabIndex = 49;
            this.lblAcknowledgeItemMode.Text = "_Quittierungsvariablenmodus";
            this.lblAcknowledgeItemMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboStateItemMode
            // 
            this.cboStateItemMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStateItemMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboStateItemMode.FormattingEnabled = true;
            this.cboStateItemMode.Location = new System.Drawing.Point(152, 50);
            this.cboStateItemMode.Name = "cboStateItemMode";
            this.cboStateItemMode.Size = new System.Drawing.Size(376, 21);
            this.cboStateItemMode.TabIndex = 48;
            // 
            // lblStateItemMode
            // 
            this.lblStateItemMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblStateItemMode.Location = new System.Drawing.Point(2, 51);
            this.lblStateItemMode.Name = "lblStateItemMode";
            this.lblStateItemMode.Size = new System.Drawing.Size(150, 16);
            this.lblStateItemMode.TabIndex = 47;
            this.lblStateItemMode.Text = "_Statusvariablenmodus";
            this.lblStateItemMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboP1Mode
            // 
            this.cboP1Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboP1Mode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboP1Mode.FormattingEnabled = true;
            this.cboP1Mode.Location = new System.Drawing.Point(152, 0);
            this.cboP1Mode.Name = "cboP1Mode";
            this.cboP1Mode.Size = new System.Drawing.Size(376, 21);
            this.cboP1Mode.TabIndex = 46;
            // 
            // lblP1Mode
            // 
            this.lblP1Mode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblP1Mode.Location = new System.Drawing.Point(2, 1);
            this.lblP1Mode.Name = "lblP1Mode";
            this.lblP1Mode.Size = new System.Drawing.Size(150, 16);
            this.lblP1Mode.TabIndex = 45;
            this.lblP1Mode.Text = "_Parameter1Mode";
            this.lblP1Mode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboP2Mode
            // 
            this.cboP2Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboP2Mode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboP2Mode.FormattingEnabled = true;
            this.cboP2Mode.Location = new System.Drawing.Point(152, 25);
            this.cboP2Mode.Name = "cboP2Mode";
            this.cboP2Mode.Size = new System.Drawing.Size(376, 21);
            this.cboP2Mode.TabIndex = 44;
            // 
            // lblP2Mode
            // 
            this.lblP2Mode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblP2Mode.Location = new System.Drawing.Point(2, 26);
            this.lblP2Mode.Name = "lblP2Mode";
            this.lblP2Mode.Size = new System.Drawing.Size(150, 16);
            this.lblP2Mode.TabIndex = 43;
            this.lblP2Mode.Text = "_Parameter2 Mode";
            this.lblP2Mode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboAcknowledgeItemMode);
            this.Controls.Add(this.lblAcknowledgeItemMode);
            this.Controls.Add(this.cboStateItemMode);
            this.Controls.Add(this.lblStateItemMode);
            this.Controls.Add(this.cboP1Mode);
            this.Controls.Add(this.lblP1Mode);
            this.Controls.Add(this.cboP2Mode);
            this.Controls.Add(this.lblP2Mode);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(530, 97);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cboAcknowledgeItemMode;
        private System.Windows.Forms.Label lblAcknowledgeItemMode;
        private System.Windows.Forms.ComboBox cboStateItemMode;
        private System.Windows.Forms.Label lblStateItemMode;
        private System.Windows.Forms.ComboBox cboP1Mode;
        private System.Windows.Forms.Label lblP1Mode;
        private System.Windows.Forms.ComboBox cboP2Mode;
        private System.Windows.Forms.Label lblP2Mode;

    }
}
