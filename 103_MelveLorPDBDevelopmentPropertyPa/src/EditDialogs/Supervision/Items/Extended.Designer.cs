namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Supervision.Items
{
    using MelveLor.Development.EditControl;

    partial class Extended
    {
        /// <summary> 
        ///  Required designer variable.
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
        ///  Required method for Designer support - do not modify 
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblHysterese = new System.Windows.Forms.Label();
            this.lblLimitLLL = new System.Windows.Forms.Label();
            this.btnHysterese = new System.Windows.Forms.Button();
            this.txtHysterese = new MelveLor.Development.EditControl.EditControl();
            this.btnLimitLLL = new System.Windows.Forms.Button();
            this.txtLimitLLL = new MelveLor.Development.EditControl.EditControl();
            this.btnLimitLL = new System.Windows.Forms.Button();
            this.txtLimitLL = new MelveLor.Development.EditControl.EditControl();
            this.btnLimitL = new System.Windows.Forms.Button();
            this.txtLimitL = new MelveLor.Development.EditControl.EditControl();
            this.btnLimitHHH = new System.Windows.Forms.Button();
            this.txtLimitHHH = new MelveLor.Development.EditControl.EditControl();
            this.lblLimitHH = new System.Windows.Forms.Label();
            this.btnLimitHH = new System.Windows.Forms.Button();
            this.txtLimitHH = new MelveLor.Development.EditControl.EditControl();
            this.lblLimitLL = new System.Windows.Forms.Label();
            this.lblLimitH = new System.Windows.Forms.Label();
            this.btnLimitH = new System.Windows.Forms.Button();
            this.lblLimitL = new System.Windows.Forms.Label();
            this.txtLimitH = new MelveLor.Development.EditControl.EditControl();
            this.lblLimitHHH = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtHysterese)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLimitLLL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLimitLL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLimitL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLimitHHH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLimitHH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLimitH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHysterese
            // 
            this.lblHysterese.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHysterese.Location = new System.Drawing.Point(1, 163);
            this.lblHysterese.Name = "lblHysterese";
            this.lblHysterese.Size = new System.Drawing.Size(75, 16);
            this.lblHysterese.TabIndex = 18;
            this.lblHysterese.Text = "_Hysterese";
            this.lblHysterese.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLimitLLL
            // 
            this.lblLimitLLL.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLimitLLL.Location = new System.Drawing.Point(1, 126);
            this.lblLimitLLL.Name = "lblLimitLLL";
            this.lblLimitLLL.Size = new System.Drawing.Size(75, 16);
            this.lblLimitLLL.TabIndex = 15;
            this.lblLimitLLL.Text = "_Grenze LLL";
            this.lblLimitLLL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnHysterese
            // 
            this.btnHysterese.Image = Gifs.Find;
            this.btnHysterese.Location = new System.Drawing.Point(460, 161);
            this.btnHysterese.Name = "btnHysterese";
            this.btnHysterese.Size = new System.Drawing.Size(22, 21);
            this.btnHysterese.TabIndex = 20;
            this.btnHysterese.Tag = "NO";
            // 
            // txtHysterese
            // 
            this.txtHysterese.LimitMax = 255D;
            this.txtHysterese.Location = new System.Drawing.Point(77, 161);
            this.txtHysterese.Name = "txtHysterese";
            this.txtHysterese.Size = new System.Drawing.Size(380, 20);
            this.txtHysterese.TabIndex = 19;
            // 
            // btnLimitLLL
            // 
            this.btnLimitLLL.Image = Gifs.Find;
            this.btnLimitLLL.Location = new System.Drawing.Point(460, 125);
            this.btnLimitLLL.Name = "btnLimitLLL";
            this.btnLimitLLL.Size = new System.Drawing.Size(22, 21);
            this.btnLimitLLL.TabIndex = 17;
            this.btnLimitLLL.Tag = "NO";
            // 
            // txtLimitLLL
            // 
            this.txtLimitLLL.LimitMax = 255D;
            this.txtLimitLLL.Location = new System.Drawing.Point(77, 125);
            this.txtLimitLLL.Name = "txtLimitLLL";
            this.txtLimitLLL.Size = new System.Drawing.Size(380, 20);
            this.txtLimitLLL.TabIndex = 16;
            // 
            // btnLimitLL
            // 
            this.btnLimitLL.Image = Gifs.Find;
            this.btnLimitLL.Location = new System.Drawing.Point(460, 100);
            this.btnLimitLL.Name = "btnLimitLL";
            this.btnLimitLL.Size = new System.Drawing.Size(22, 21);
            this.btnLimitLL.TabIndex = 14;
            this.btnLimitLL.Tag = "NO";
            // 
            // txtLimitLL
            // 
            this.txtLimitLL.LimitMax = 255D;
            this.txtLimitLL.Location = new System.Drawing.Point(77, 100);
            this.txtLimitLL.Name = "txtLimitLL";
            this.txtLimitLL.Size = new System.Drawing.Size(380, 20);
            this.txtLimitLL.TabIndex = 13;
            // 
            // btnLimitL
            // 
            this.btnLimitL.Image = Gifs.Find;
            this.btnLimitL.Location = new System.Drawing.Point(460, 75);
            this.btnLimitL.Name = "btnLimitL";
            this.btnLimitL.Size = new System.Drawing.Size(22, 21);
            this.btnLimitL.TabIndex = 11;
            this.btnLimitL.Tag = "NO";
            // 
            // txtLimitL
            // 
            this.txtLimitL.LimitMax = 255D;
            this.txtLimitL.Location = new System.Drawing.Point(77, 75);
            this.txtLimitL.Name = "txtLimitL";
            this.txtLimitL.Size = new System.Drawing.Size(380, 20);
            this.txtLimitL.TabIndex = 10;
            // 
            // btnLimitHHH
            // 
            this.btnLimitHHH.Image = Gifs.Find;
            this.btnLimitHHH.Location = new System.Drawing.Point(460, 0);
            this.btnLimitHHH.Name = "btnLimitHHH";
            this.btnLimitHHH.Size = new System.Drawing.Size(22, 21);
            this.btnLimitHHH.TabIndex = 2;
            this.btnLimitHHH.Tag = "NO";
            // 
            // txtLimitHHH
            // 
            this.txtLimitHHH.LimitMax = 255D;
            this.txtLimitHHH.Location = new System.Drawing.Point(77, 0);
            this.txtLimitHHH.Name = "txtLimitHHH";
            this.txtLimitHHH.Size = new System.Drawing.Size(380, 20);
            this.txtLimitHHH.TabIndex = 1;
            // 
            // lblLimitHH
            // 
            this.lblLimitHH.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLimitHH.Location = new System.Drawing.Point(1, 26);
            this.lblLimitHH.Name = "lblLimitHH";
            this.lblLimitHH.Size = new System.Drawing.Size(75, 16);
            this.lblLimitHH.TabIndex = 3;
            this.lblLimitHH.Text = "_Grenze HH";
            this.lblLimitHH.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnLimitHH
            // 
            this.btnLimitHH.Image = Gifs.Find;
            this.btnLimitHH.Location = new System.Drawing.Point(460, 25);
            this.btnLimitHH.Name = "btnLimitHH";
            this.btnLimitHH.Size = new System.Drawing.Size(22, 21);
            this.btnLimitHH.TabIndex = 5;
            this.btnLimitHH.Tag = "NO";
            // 
            // txtLimitHH
            // 
            this.txtLimitHH.LimitMax = 255D;
            this.txtLimitHH.Location = new System.Drawing.Point(77, 25);
            this.txtLimitHH.Name = "txtLimitHH";
            this.txtLimitHH.Size = new System.Drawing.Size(380, 20);
            this.txtLimitHH.TabIndex = 4;
            // 
            // lblLimitLL
            // 
            this.lblLimitLL.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLimitLL.Location = new System.Drawing.Point(1, 102);
            this.lblLimitLL.Name = "lblLimitLL";
            this.lblLimitLL.Size = new System.Drawing.Size(75, 16);
            this.lblLimitLL.TabIndex = 12;
            this.lblLimitLL.Text = "_GrenzeLL";
            this.lblLimitLL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLimitH
            // 
            this.lblLimitH.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLimitH.Location = new System.Drawing.Point(1, 52);
            this.lblLimitH.Name = "lblLimitH";
            this.lblLimitH.Size = new System.Drawing.Size(75, 16);
            this.lblLimitH.TabIndex = 6;
            this.lblLimitH.Text = "_Grenze H";
            this.lblLimitH.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnLimitH
            // 
            this.btnLimitH.Image = Gifs.Find;
            this.btnLimitH.Location = new System.Drawing.Point(460, 50);
            this.btnLimitH.Name = "btnLimitH";
            this.btnLimitH.Size = new System.Drawing.Size(22, 21);
            this.btnLimitH.TabIndex = 8;
            this.btnLimitH.Tag = "NO";
            // 
            // lblLimitL
            // 
            this.lblLimitL.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLimitL.Location = new System.Drawing.Point(1, 76);
            this.lblLimitL.Name = "lblLimitL";
            this.lblLimitL.Size = new System.Drawing.Size(75, 16);
            this.lblLimitL.TabIndex = 9;
            this.lblLimitL.Text = "_Grenze L";
            this.lblLimitL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLimitH
            // 
            this.txtLimitH.LimitMax = 255D;
            this.txtLimitH.Location = new System.Drawing.Point(77, 50);
            this.txtLimitH.Name = "txtLimitH";
            this.txtLimitH.Size = new System.Drawing.Size(380, 20);
            this.txtLimitH.TabIndex = 7;
            // 
            // lblLimitHHH
            // 
            this.lblLimitHHH.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLimitHHH.Location = new System.Drawing.Point(1, 2);
            this.lblLimitHHH.Name = "lblLimitHHH";
            this.lblLimitHHH.Size = new System.Drawing.Size(75, 16);
            this.lblLimitHHH.TabIndex = 0;
            this.lblLimitHHH.Text = "_Grenze HHH";
            this.lblLimitHHH.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblHysterese);
            this.Controls.Add(this.lblLimitLLL);
            this.Controls.Add(this.btnHysterese);
            this.Controls.Add(this.txtHysterese);
            this.Controls.Add(this.btnLimitLLL);
            this.Controls.Add(this.txtLimitLLL);
            this.Controls.Add(this.btnLimitLL);
            this.Controls.Add(this.txtLimitLL);
            this.Controls.Add(this.btnLimitL);
            this.Controls.Add(this.txtLimitL);
            this.Controls.Add(this.btnLimitHHH);
            this.Controls.Add(this.txtLimitHHH);
            this.Controls.Add(this.lblLimitHH);
            this.Controls.Add(this.btnLimitHH);
            this.Controls.Add(this.txtLimitHH);
            this.Controls.Add(this.lblLimitLL);
            this.Controls.Add(this.lblLimitH);
            this.Controls.Add(this.btnLimitH);
            this.Controls.Add(this.lblLimitL);
            this.Controls.Add(this.txtLimitH);
            this.Controls.Add(this.lblLimitHHH);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(483, 183);
            ((System.ComponentModel.ISupportInitialize)(this.txtHysterese)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLimitLLL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLimitLL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLimitL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLimitHHH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLimitHH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLimitH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblHysterese;
        private System.Windows.Forms.Label lblLimitLLL;
        private System.Windows.Forms.Button btnHysterese;
        private EditControl txtHysterese;
        private System.Windows.Forms.Button btnLimitLLL;
        private EditControl txtLimitLLL;
        private System.Windows.Forms.Button btnLimitLL;
        private EditControl txtLimitLL;
        private System.Windows.Forms.Button btnLimitL;
        private EditControl txtLimitL;
        private System.Windows.Forms.Button btnLimitHHH;
        private EditControl txtLimitHHH;
        private System.Windows.Forms.Label lblLimitHH;
        private System.Windows.Forms.Button btnLimitHH;
        private EditControl txtLimitHH;
        private System.Windows.Forms.Label lblLimitLL;
        private System.Windows.Forms.Label lblLimitH;
        private System.Windows.Forms.Button btnLimitH;
        private System.Windows.Forms.Label lblLimitL;
        private EditControl txtLimitH;
        private System.Windows.Forms.Label lblLimitHHH;
    }
}
