namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security
{
    partial class Right
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.CheckedListBox lstUsergroups;
        private System.Windows.Forms.Label lblUsergroups;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private MelveLor.Development.EditControl.EditControl txtText;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.Label lblText;
        private MelveLor.Development.EditControl.EditControl txtName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Button btnText;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Right));
            this.btnText = new System.Windows.Forms.Button();
            this.lstUsergroups = new System.Windows.Forms.CheckedListBox();
            this.lblUsergroups = new System.Windows.Forms.Label();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.btnText.Image = ((System.Drawing.Image)(resources.GetObject("btnText.Image")));
            this.btnText.Location = new System.Drawing.Point(449, 24);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 22);
            this.btnText.TabIndex = 4;
            this.btnText.Tag = "NO";
            this.lstUsergroups.CheckOnClick = true;
            this.lstUsergroups.FormattingEnabled = true;
            this.lstUsergroups.IntegralHeight = false;
            this.lstUsergroups.Items.AddRange(new object[] {
            ""});
            this.lstUsergroups.Location = new System.Drawing.Point(101, 50);
            this.lstUsergroups.Name = "lstUsergroups";
            this.lstUsergroups.Size = new System.Drawing.Size(368, 104);
            this.lstUsergroups.TabIndex = 6;
            this.lblUsergroups.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUsergroups.Location = new System.Drawing.Point(1, 48);
            this.lblUsergroups.Name = "lblUsergroups";
            this.lblUsergroups.Size = new System.Drawing.Size(99, 16);
            this.lblUsergroups.TabIndex = 5;
            this.lblUsergroups.Text = "_Benutzergruppen";
            this.lblUsergroups.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtComment
            // 
            this.txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(101, 159);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(368, 20);
            this.txtComment.TabIndex = 8;
            this.txtComment.Text = "txtComment";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new System.Drawing.Point(101, 25);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(346, 20);
            this.txtText.TabIndex = 3;
            this.txtText.Text = "txtText";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 162);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(99, 16);
            this.lblComment.TabIndex = 7;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 25);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(99, 16);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(101, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(368, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 1);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(99, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Right
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.lstUsergroups);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblUsergroups);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblComment);
            this.Name = "Right";
            this.Size = new System.Drawing.Size(472, 181);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
