namespace GarbeMex
{
    partial class Device
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Device));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cbxType = new System.Windows.Forms.ComboBox();
            this.lblType = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.btnFile = new System.Windows.Forms.Button();
            this.lblFile = new System.Windows.Forms.Label();
            this.lblFileCaption = new System.Windows.Forms.Label();
            this.lblNamespaceIndex = new System.Windows.Forms.Label();
            this.txtAlias = new System.Windows.Forms.TextBox();
            this.lblAlias = new System.Windows.Forms.Label();
            this.txtNamespaceIndex = new System.Windows.Forms.TextBox();
            this.lblDeviceType = new System.Windows.Forms.Label();
            this.cbxDeviceType = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(140, 169);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 20;
            this.btnOk.Text = "_OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(302, 169);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 23;
            this.btnHelp.Text = "_Hilfe";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(221, 169);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 21;
            this.btnCancel.Text = "_Abbrechen";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // cbxType
            // 
            this.cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxType.FormattingEnabled = true;
            this.cbxType.Items.AddRange(new object[] {
            "_CoDeSysV3-Exportdatei (*.xml) "});
            this.cbxType.Location = new System.Drawing.Point(15, 25);
            this.cbxType.Name = "cbxType";
            this.cbxType.Size = new System.Drawing.Size(362, 21);
            this.cbxType.TabIndex = 19;
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(12, 9);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(104, 13);
            this.lblType.TabIndex = 22;
            this.lblType.Text = "_Kommunikationstyp";
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog";
            // 
            // btnFile
            // 
            this.btnFile.Location = new System.Drawing.Point(343, 140);
            this.btnFile.Name = "btnFile";
            this.btnFile.Size = new System.Drawing.Size(34, 23);
            this.btnFile.TabIndex = 29;
            this.btnFile.Text = "button1";
            this.btnFile.UseVisualStyleBackColor = true;
            this.btnFile.Click += new System.EventHandler(this.btnFile_Click);
            // 
            // lblFile
            // 
            this.lblFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFile.Location = new System.Drawing.Point(15, 140);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(323, 23);
            this.lblFile.TabIndex = 28;
            this.lblFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFileCaption
            // 
            this.lblFileCaption.AutoSize = true;
            this.lblFileCaption.Location = new System.Drawing.Point(12, 127);
            this.lblFileCaption.Name = "lblFileCaption";
            this.lblFileCaption.Size = new System.Drawing.Size(35, 13);
            this.lblFileCaption.TabIndex = 27;
            this.lblFileCaption.Text = "label1";
            // 
            // lblNamespaceIndex
            // 
            this.lblNamespaceIndex.AutoSize = true;
            this.lblNamespaceIndex.Location = new System.Drawing.Point(12, 49);
            this.lblNamespaceIndex.Name = "lblNamespaceIndex";
            this.lblNamespaceIndex.Size = new System.Drawing.Size(66, 13);
            this.lblNamespaceIndex.TabIndex = 26;
            this.lblNamespaceIndex.Text = "_Gerätepfad";
            // 
            // txtAlias
            // 
            this.txtAlias.Location = new System.Drawing.Point(15, 104);
            this.txtAlias.Name = "txtAlias";
            this.txtAlias.Size = new System.Drawing.Size(362, 20);
            this.txtAlias.TabIndex = 24;
            this.txtAlias.TextChanged += new System.EventHandler(this.txtAlias_TextChanged);
            // 
            // lblAlias
            // 
            this.lblAlias.AutoSize = true;
            this.lblAlias.Location = new System.Drawing.Point(12, 88);
            this.lblAlias.Name = "lblAlias";
            this.lblAlias.Size = new System.Drawing.Size(66, 13);
            this.lblAlias.TabIndex = 25;
            this.lblAlias.Text = "_Gerätealias";
            // 
            // txtNamespaceIndex
            // 
            this.txtNamespaceIndex.Location = new System.Drawing.Point(15, 65);
            this.txtNamespaceIndex.Name = "txtNamespaceIndex";
            this.txtNamespaceIndex.Size = new System.Drawing.Size(178, 20);
            this.txtNamespaceIndex.TabIndex = 30;
            this.txtNamespaceIndex.Text = "4";
            // 
            // lblDeviceType
            // 
            this.lblDeviceType.AutoSize = true;
            this.lblDeviceType.Location = new System.Drawing.Point(196, 49);
            this.lblDeviceType.Name = "lblDeviceType";
            this.lblDeviceType.Size = new System.Drawing.Size(66, 13);
            this.lblDeviceType.TabIndex = 31;
            this.lblDeviceType.Text = "_Gerätepfad";
            // 
            // cbxDeviceType
            // 
            this.cbxDeviceType.FormattingEnabled = true;
            this.cbxDeviceType.Items.AddRange(new object[] {
            "c400",
            "c500"});
            this.cbxDeviceType.Location = new System.Drawing.Point(199, 64);
            this.cbxDeviceType.Name = "cbxDeviceType";
            this.cbxDeviceType.Size = new System.Drawing.Size(178, 21);
            this.cbxDeviceType.TabIndex = 33;
            this.cbxDeviceType.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbxDeviceType_KeyPress);
            // 
            // Device
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(385, 201);
            this.Controls.Add(this.cbxDeviceType);
            this.Controls.Add(this.lblDeviceType);
            this.Controls.Add(this.txtNamespaceIndex);
            this.Controls.Add(this.btnFile);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.lblFileCaption);
            this.Controls.Add(this.lblNamespaceIndex);
            this.Controls.Add(this.txtAlias);
            this.Controls.Add(this.lblAlias);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cbxType);
            this.Controls.Add(this.lblType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Device";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Device";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ComboBox cbxType;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Button btnFile;
        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.Label lblFileCaption;
        private System.Windows.Forms.Label lblNamespaceIndex;
        private System.Windows.Forms.TextBox txtAlias;
        private System.Windows.Forms.Label lblAlias;
        private System.Windows.Forms.TextBox txtNamespaceIndex;
        private System.Windows.Forms.Label lblDeviceType;
        private System.Windows.Forms.ComboBox cbxDeviceType;
    }
}
