namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Groups
{
  partial class Common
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
            this.lblWrite = new System.Windows.Forms.Label();
            this.lblRead = new System.Windows.Forms.Label();
            this.cboAccessWrite = new System.Windows.Forms.ComboBox();
            this.cboAccessRead = new System.Windows.Forms.ComboBox();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.lblComment = new System.Windows.Forms.Label();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.lblUpdateRate = new System.Windows.Forms.Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            this.numUpdateRate = new MelveLor.Development.EditControl.EditControl();
            this.sepCommon = new MelveLor.Development.Seperator();
            this.sepAccess = new MelveLor.Development.Seperator();
            this.lblUpdateRateUnit = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpdateRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblWrite
            // 
            this.lblWrite.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblWrite.Location = new System.Drawing.Point(1, 152);
            this.lblWrite.Name = "lblWrite";
            this.lblWrite.Size = new System.Drawing.Size(80, 16);
            this.lblWrite.TabIndex = 11;
            this.lblWrite.Text = "_Schreibend";
            this.lblWrite.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblRead
            // 
            this.lblRead.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRead.Location = new System.Drawing.Point(1, 127);
            this.lblRead.Name = "lblRead";
            this.lblRead.Size = new System.Drawing.Size(80, 16);
            this.lblRead.TabIndex = 9;
            this.lblRead.Text = "_Lesend";
            this.lblRead.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboAccessWrite
            // 
            this.cboAccessWrite.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAccessWrite.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboAccessWrite.FormattingEnabled = true;
            this.cboAccessWrite.Location = new System.Drawing.Point(82, 151);
            this.cboAccessWrite.Name = "cboAccessWrite";
            this.cboAccessWrite.Size = new System.Drawing.Size(292, 21);
            this.cboAccessWrite.TabIndex = 12;
            // 
            // cboAccessRead
            // 
            this.cboAccessRead.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAccessRead.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboAccessRead.FormattingEnabled = true;
            this.cboAccessRead.Location = new System.Drawing.Point(82, 125);
            this.cboAccessRead.Name = "cboAccessRead";
            this.cboAccessRead.Size = new System.Drawing.Size(292, 21);
            this.cboAccessRead.TabIndex = 10;
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Checked = true;
            this.chkEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEnabled.Location = new System.Drawing.Point(82, 89);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(103, 17);
            this.chkEnabled.TabIndex = 7;
            this.chkEnabled.Text = "_Definition Aktiv";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 66);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(80, 16);
            this.lblComment.TabIndex = 5;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtComment
            // 
            this.txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(82, 65);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(292, 20);
            this.txtComment.TabIndex = 6;
            this.txtComment.Text = "txtComment";
            // 
            // lblUpdateRate
            // 
            this.lblUpdateRate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUpdateRate.Location = new System.Drawing.Point(1, 41);
            this.lblUpdateRate.Name = "lblUpdateRate";
            this.lblUpdateRate.Size = new System.Drawing.Size(80, 16);
            this.lblUpdateRate.TabIndex = 3;
            this.lblUpdateRate.Text = "_Abtastzeit";
            this.lblUpdateRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(82, 15);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(292, 20);
            this.txtName.TabIndex = 2;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 16);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(80, 16);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numUpdateRate
            // 
            this.numUpdateRate.DataType = MelveLor.Development.EditControl.DataTypes.INTEGER;
            this.numUpdateRate.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MIN;
            this.numUpdateRate.LimitMax = 2147483647D;
            this.numUpdateRate.Location = new System.Drawing.Point(82, 40);
            this.numUpdateRate.MaxLength = 9;
            this.numUpdateRate.Name = "numUpdateRate";
            this.numUpdateRate.Size = new System.Drawing.Size(292, 20);
            this.numUpdateRate.TabIndex = 4;
            this.numUpdateRate.Text = "numUpdateRate";
            // 
            // sepCommon
            // 
            this.sepCommon.Location = new System.Drawing.Point(0, 0);
            this.sepCommon.Name = "sepCommon";
            this.sepCommon.Size = new System.Drawing.Size(394, 13);
            this.sepCommon.TabIndex = 0;
            this.sepCommon.Text = "_Allgemein";
            // 
            // sepAccess
            // 
            this.sepAccess.Location = new System.Drawing.Point(0, 112);
            this.sepAccess.Name = "sepAccess";
            this.sepAccess.Size = new System.Drawing.Size(394, 13);
            this.sepAccess.TabIndex = 8;
            this.sepAccess.Text = "_Zugriffe";
            // 
            // lblUpdateRateUnit
            // 
            this.lblUpdateRateUnit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUpdateRateUnit.Location = new System.Drawing.Point(375, 42);
            this.lblUpdateRateUnit.Name = "lblUpdateRateUnit";
            this.lblUpdateRateUnit.Size = new System.Drawing.Size(31, 16);
            this.lblUpdateRateUnit.TabIndex = 13;
            this.lblUpdateRateUnit.Text = "_ms";
            this.lblUpdateRateUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblUpdateRateUnit);
            this.Controls.Add(this.sepCommon);
            this.Controls.Add(this.lblWrite);
            this.Controls.Add(this.lblRead);
            this.Controls.Add(this.cboAccessWrite);
            this.Controls.Add(this.sepAccess);
            this.Controls.Add(this.cboAccessRead);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.numUpdateRate);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblUpdateRate);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(408, 174);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpdateRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion

    private MelveLor.Development.EditControl.EditControl txtName;
    private MelveLor.Development.EditControl.EditControl txtComment;
    private MelveLor.Development.EditControl.EditControl numUpdateRate;
    private System.Windows.Forms.Label lblWrite;
    private System.Windows.Forms.Label lblRead;
    private System.Windows.Forms.ComboBox cboAccessWrite;
    private MelveLor.Development.Seperator sepAccess;
    private System.Windows.Forms.ComboBox cboAccessRead;
    private System.Windows.Forms.CheckBox chkEnabled;
    private System.Windows.Forms.Label lblComment;
    private System.Windows.Forms.Label lblUpdateRate;
    private System.Windows.Forms.Label lblName;
    private MelveLor.Development.Seperator sepCommon;
    private System.Windows.Forms.Label lblUpdateRateUnit;
  }
}
