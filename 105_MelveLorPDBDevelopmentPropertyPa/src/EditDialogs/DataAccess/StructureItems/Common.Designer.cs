using System;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.StructureItems
{
  public partial class Common
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private EditControl txtComment;
    private Label lblOrderNumber;
    private EditControl txtOrderNumber;
    private Label lblComment;
    private ComboBox cboDatatype;
    private Label lblDatatype;
    private Button btnText;
    private EditControl txtText;
    private EditControl txtName;
    private Label lblName;
    private ComboBox cboUnitClassLanguage;
    private ComboBox cboUnitClassProzeß;
    private Label lblUnitClassProzeß;
    private Label lblUnitClassLanguage;
    private Label lblText;
    private EditControl numFieldSize;
    private Label lblFieldSize;
    
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.txtComment = new EditControl();
      this.lblOrderNumber = new System.Windows.Forms.Label();
      this.txtOrderNumber = new EditControl();
      this.lblComment = new System.Windows.Forms.Label();
      this.cboDatatype = new System.Windows.Forms.ComboBox();
      this.lblDatatype = new System.Windows.Forms.Label();
      this.btnText = new System.Windows.Forms.Button();
      this.txtText = new EditControl();
      this.txtName = new EditControl();
      this.lblName = new System.Windows.Forms.Label();
      this.cboUnitClassLanguage = new System.Windows.Forms.ComboBox();
      this.cboUnitClassProzeß = new System.Windows.Forms.ComboBox();
      this.lblUnitClassProzeß = new System.Windows.Forms.Label();
      this.lblUnitClassLanguage = new System.Windows.Forms.Label();
      this.lblText = new System.Windows.Forms.Label();
      this.numFieldSize = new EditControl();
      this.lblFieldSize = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtOrderNumber)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numFieldSize)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // txtComment
      // 
      this.txtComment.LimitMax = 255D;
      this.txtComment.Location = new System.Drawing.Point(138, 147);
      this.txtComment.Name = "txtComment";
      this.txtComment.Size = new System.Drawing.Size(382, 20);
      this.txtComment.TabIndex = 16;
      this.txtComment.Text = "txtComment";
      // 
      // lblOrderNumber
      // 
      this.lblOrderNumber.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblOrderNumber.Location = new System.Drawing.Point(1, 49);
      this.lblOrderNumber.Name = "lblOrderNumber";
      this.lblOrderNumber.Size = new System.Drawing.Size(136, 16);
      this.lblOrderNumber.TabIndex = 5;
      this.lblOrderNumber.Text = "_OrdnungsNr.";
      this.lblOrderNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtOrderNumber
      // 
      this.txtOrderNumber.LimitMax = 255D;
      this.txtOrderNumber.Location = new System.Drawing.Point(138, 48);
      this.txtOrderNumber.Name = "txtOrderNumber";
      this.txtOrderNumber.Size = new System.Drawing.Size(382, 20);
      this.txtOrderNumber.TabIndex = 6;
      this.txtOrderNumber.Text = "txtOrderNumber";
      // 
      // lblComment
      // 
      this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblComment.Location = new System.Drawing.Point(1, 148);
      this.lblComment.Name = "lblComment";
      this.lblComment.Size = new System.Drawing.Size(136, 16);
      this.lblComment.TabIndex = 15;
      this.lblComment.Text = "_Kommentar";
      this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cboDatatype
      // 
      this.cboDatatype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboDatatype.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cboDatatype.FormattingEnabled = true;
      this.cboDatatype.Location = new System.Drawing.Point(138, 72);
      this.cboDatatype.Name = "cboDatatype";
      this.cboDatatype.Size = new System.Drawing.Size(232, 21);
      this.cboDatatype.TabIndex = 8;
      // 
      // lblDatatype
      // 
      this.lblDatatype.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblDatatype.Location = new System.Drawing.Point(1, 73);
      this.lblDatatype.Name = "lblDatatype";
      this.lblDatatype.Size = new System.Drawing.Size(136, 16);
      this.lblDatatype.TabIndex = 7;
      this.lblDatatype.Text = "_Datatype";
      this.lblDatatype.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // btnText
      // 
      this.btnText.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
      this.btnText.Location = new System.Drawing.Point(498, 24);
      this.btnText.Name = "btnText";
      this.btnText.Size = new System.Drawing.Size(22, 21);
      this.btnText.TabIndex = 4;
      this.btnText.Tag = "NO";
      // 
      // txtText
      // 
      this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
      this.txtText.LimitMax = 255D;
      this.txtText.Location = new System.Drawing.Point(138, 24);
      this.txtText.Name = "txtText";
      this.txtText.Size = new System.Drawing.Size(356, 20);
      this.txtText.TabIndex = 3;
      this.txtText.Text = "txtText";
      // 
      // txtName
      // 
      this.txtName.LimitMax = 255D;
      this.txtName.Location = new System.Drawing.Point(138, 0);
      this.txtName.Name = "txtName";
      this.txtName.Size = new System.Drawing.Size(382, 20);
      this.txtName.TabIndex = 1;
      this.txtName.Text = "txtName";
      // 
      // lblName
      // 
      this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblName.Location = new System.Drawing.Point(1, 1);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(136, 16);
      this.lblName.TabIndex = 0;
      this.lblName.Text = "_Name";
      this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cboUnitClassLanguage
      // 
      this.cboUnitClassLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboUnitClassLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cboUnitClassLanguage.FormattingEnabled = true;
      this.cboUnitClassLanguage.Location = new System.Drawing.Point(138, 122);
      this.cboUnitClassLanguage.Name = "cboUnitClassLanguage";
      this.cboUnitClassLanguage.Size = new System.Drawing.Size(382, 21);
      this.cboUnitClassLanguage.TabIndex = 14;
      // 
      // cboUnitClassProzeß
      // 
      this.cboUnitClassProzeß.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboUnitClassProzeß.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cboUnitClassProzeß.FormattingEnabled = true;
      this.cboUnitClassProzeß.Location = new System.Drawing.Point(138, 97);
      this.cboUnitClassProzeß.Name = "cboUnitClassProzeß";
      this.cboUnitClassProzeß.Size = new System.Drawing.Size(382, 21);
      this.cboUnitClassProzeß.TabIndex = 12;
      // 
      // lblUnitClassProzeß
      // 
      this.lblUnitClassProzeß.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblUnitClassProzeß.Location = new System.Drawing.Point(1, 99);
      this.lblUnitClassProzeß.Name = "lblUnitClassProzeß";
      this.lblUnitClassProzeß.Size = new System.Drawing.Size(136, 16);
      this.lblUnitClassProzeß.TabIndex = 11;
      this.lblUnitClassProzeß.Text = "_Einheitenklasse (Prozeß)";
      this.lblUnitClassProzeß.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblUnitClassLanguage
      // 
      this.lblUnitClassLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblUnitClassLanguage.Location = new System.Drawing.Point(1, 124);
      this.lblUnitClassLanguage.Name = "lblUnitClassLanguage";
      this.lblUnitClassLanguage.Size = new System.Drawing.Size(136, 16);
      this.lblUnitClassLanguage.TabIndex = 13;
      this.lblUnitClassLanguage.Text = "_Einheitenklasse (Anzeige)";
      this.lblUnitClassLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblText
      // 
      this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblText.Location = new System.Drawing.Point(1, 26);
      this.lblText.Name = "lblText";
      this.lblText.Size = new System.Drawing.Size(136, 16);
      this.lblText.TabIndex = 2;
      this.lblText.Text = "_Text";
      this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // numFieldSize
      // 
      this.numFieldSize.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
      this.numFieldSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MaximumOnly;
      this.numFieldSize.LimitMax = 2147483647D;
      this.numFieldSize.Location = new System.Drawing.Point(434, 72);
      this.numFieldSize.MaxLength = 9;
      this.numFieldSize.Name = "numFieldSize";
      this.numFieldSize.Size = new System.Drawing.Size(86, 20);
      this.numFieldSize.TabIndex = 10;
      this.numFieldSize.Text = "numFieldSize";
      // 
      // lblFieldSize
      // 
      this.lblFieldSize.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblFieldSize.Location = new System.Drawing.Point(367, 73);
      this.lblFieldSize.Name = "lblFieldSize";
      this.lblFieldSize.Size = new System.Drawing.Size(66, 16);
      this.lblFieldSize.TabIndex = 9;
      this.lblFieldSize.Text = "_Feldgröße";
      this.lblFieldSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // Common
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.numFieldSize);
      this.Controls.Add(this.lblText);
      this.Controls.Add(this.cboUnitClassLanguage);
      this.Controls.Add(this.cboUnitClassProzeß);
      this.Controls.Add(this.lblUnitClassProzeß);
      this.Controls.Add(this.lblUnitClassLanguage);
      this.Controls.Add(this.txtComment);
      this.Controls.Add(this.lblOrderNumber);
      this.Controls.Add(this.txtOrderNumber);
      this.Controls.Add(this.lblComment);
      this.Controls.Add(this.cboDatatype);
      this.Controls.Add(this.lblDatatype);
      this.Controls.Add(this.btnText);
      this.Controls.Add(this.txtText);
      this.Controls.Add(this.txtName);
      this.Controls.Add(this.lblName);
      this.Controls.Add(this.lblFieldSize);
      this.Name = "Common";
      this.Size = new System.Drawing.Size(522, 169);
      ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtOrderNumber)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numFieldSize)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

  }
}
