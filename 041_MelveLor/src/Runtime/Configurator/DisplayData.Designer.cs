namespace MelveLor.Runtime.Configurator
{
    partial class DisplayData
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
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayData));
            this.sp = new System.Windows.Forms.SplitContainer();
            this.tvw = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.LabelNoSelected = new System.Windows.Forms.Label();
            this.EditText = new MelveLor.Development.EditControl.EditControl();
            this.EditNumeric = new MelveLor.Development.EditControl.EditControl();
            this.EditLabel = new System.Windows.Forms.Label();
            this.EditCombo = new System.Windows.Forms.ComboBox();
            this.sp.Panel1.SuspendLayout();
            this.sp.Panel2.SuspendLayout();
            this.sp.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EditText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EditNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // sp
            // 
            this.sp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sp.Location = new System.Drawing.Point(0, 0);
            this.sp.Name = "sp";
            // 
            // sp.Panel1
            // 
            this.sp.Panel1.Controls.Add(this.tvw);
            // 
            // sp.Panel2
            // 
            this.sp.Panel2.Controls.Add(this.panel1);
            this.sp.Size = new System.Drawing.Size(626, 268);
            this.sp.SplitterDistance = 302;
            this.sp.TabIndex = 0;
            // 
            // tvw
            // 
            this.tvw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvw.HideSelection = false;
            this.tvw.ImageIndex = 0;
            this.tvw.ImageList = this.imageList1;
            this.tvw.Location = new System.Drawing.Point(0, 0);
            this.tvw.Name = "tvw";
            this.tvw.SelectedImageIndex = 0;
            this.tvw.Size = new System.Drawing.Size(302, 268);
            this.tvw.TabIndex = 0;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.imageList1.Images.SetKeyName(0, "FolderClosed.bmp");
            this.imageList1.Images.SetKeyName(1, "FolderOpened.bmp");
            this.imageList1.Images.SetKeyName(2, "VT_GLOBAL.bmp");
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.LabelNoSelected);
            this.panel1.Controls.Add(this.EditText);
            this.panel1.Controls.Add(this.EditNumeric);
            this.panel1.Controls.Add(this.EditLabel);
            this.panel1.Controls.Add(this.EditCombo);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(320, 268);
            this.panel1.TabIndex = 5;
            // 
            // LabelNoSelected
            // 
            this.LabelNoSelected.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LabelNoSelected.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.LabelNoSelected.Location = new System.Drawing.Point(0, 0);
            this.LabelNoSelected.Name = "LabelNoSelected";
            this.LabelNoSelected.Size = new System.Drawing.Size(316, 264);
            this.LabelNoSelected.TabIndex = 9;
            this.LabelNoSelected.Text = "Input is not possible";
            this.LabelNoSelected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // EditText
            // 
            this.EditText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.EditText.Location = new System.Drawing.Point(3, 124);
            this.EditText.Name = "EditText";
            this.EditText.Size = new System.Drawing.Size(310, 20);
            this.EditText.TabIndex = 8;
            this.EditText.Text = "EditText";
            // 
            // EditNumeric
            // 
            this.EditNumeric.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.EditNumeric.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
            this.EditNumeric.Location = new System.Drawing.Point(3, 124);
            this.EditNumeric.Name = "EditNumeric";
            this.EditNumeric.Size = new System.Drawing.Size(310, 20);
            this.EditNumeric.TabIndex = 7;
            this.EditNumeric.Text = "EditNumeric";
            // 
            // EditLabel
            // 
            this.EditLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.EditLabel.AutoSize = true;
            this.EditLabel.Location = new System.Drawing.Point(3, 107);
            this.EditLabel.Name = "EditLabel";
            this.EditLabel.Size = new System.Drawing.Size(34, 13);
            this.EditLabel.TabIndex = 6;
            this.EditLabel.Text = "Value";
            // 
            // EditCombo
            // 
            this.EditCombo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.EditCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EditCombo.FormattingEnabled = true;
            this.EditCombo.Location = new System.Drawing.Point(3, 123);
            this.EditCombo.Name = "EditCombo";
            this.EditCombo.Size = new System.Drawing.Size(310, 21);
            this.EditCombo.TabIndex = 5;
            // 
            // DisplayData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sp);
            this.Name = "DisplayData";
            this.Size = new System.Drawing.Size(626, 268);
            this.sp.Panel1.ResumeLayout(false);
            this.sp.Panel2.ResumeLayout(false);
            this.sp.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EditText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EditNumeric)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        protected System.Windows.Forms.SplitContainer sp;
        protected System.Windows.Forms.TreeView tvw;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label LabelNoSelected;
        private MelveLor.Development.EditControl.EditControl EditText;
        private MelveLor.Development.EditControl.EditControl EditNumeric;
        private System.Windows.Forms.Label EditLabel;
        private System.Windows.Forms.ComboBox EditCombo;
    }
}
