// ReSharper disable once InconsistentNaming
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging
{
    using System.Drawing;
    using System.Windows.Forms;

    using MelveLor.Development;
    using MelveLor.Development.EditControl;
    using MelveLor.Development.Selection.Dialogs;
    using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

    public partial class Param : PropertyDialogBase, IPropertyDialog
    {
        private ParamDataRowObject _Param;

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.btnSource = new System.Windows.Forms.Button();
            this.btnText = new System.Windows.Forms.Button();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.lblText = new System.Windows.Forms.Label();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.cboType = new System.Windows.Forms.ComboBox();
            this.lblType = new System.Windows.Forms.Label();
            this.txtSource = new MelveLor.Development.EditControl.EditControl();
            this.lblSource = new System.Windows.Forms.Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            this.numIndex = new MelveLor.Development.EditControl.EditControl();
            this.lblIndex = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIndex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSource
            // 
            this.btnSource.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnSource.Location = new System.Drawing.Point(430, 105);
            this.btnSource.Name = "btnSource";
            this.btnSource.Size = new System.Drawing.Size(22, 21);
            this.btnSource.TabIndex = 7;
            this.btnSource.Tag = "NO";
            // 
            // btnText
            // 
            this.btnText.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnText.Location = new System.Drawing.Point(430, 26);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 21);
            this.btnText.TabIndex = 4;
            this.btnText.Tag = "NO";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new System.Drawing.Point(85, 26);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(342, 20);
            this.txtText.TabIndex = 3;
            this.txtText.Text = "txtText";
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 27);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(83, 16);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(85, 131);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(342, 20);
            this.txtComment.TabIndex = 11;
            this.txtComment.Text = "txtComment";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 131);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(83, 16);
            this.lblComment.TabIndex = 10;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboType
            // 
            this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboType.FormattingEnabled = true;
            this.cboType.Location = new System.Drawing.Point(85, 78);
            this.cboType.Name = "cboType";
            this.cboType.Size = new System.Drawing.Size(342, 21);
            this.cboType.TabIndex = 9;
            // 
            // lblType
            // 
            this.lblType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblType.Location = new System.Drawing.Point(1, 80);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(83, 16);
            this.lblType.TabIndex = 8;
            this.lblType.Text = "_Type";
            this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSource
            // 
            this.txtSource.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSource.LimitMax = 255D;
            this.txtSource.Location = new System.Drawing.Point(85, 105);
            this.txtSource.Name = "txtSource";
            this.txtSource.Size = new System.Drawing.Size(342, 20);
            this.txtSource.TabIndex = 6;
            this.txtSource.Text = "txtSource";
            // 
            // lblSource
            // 
            this.lblSource.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSource.Location = new System.Drawing.Point(1, 106);
            this.lblSource.Name = "lblSource";
            this.lblSource.Size = new System.Drawing.Size(83, 16);
            this.lblSource.TabIndex = 5;
            this.lblSource.Text = "_Quelle";
            this.lblSource.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(85, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(342, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 1);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(83, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numIndex
            // 
            this.numIndex.DataType = MelveLor.Development.EditControl.DataTypes.UDINT;
            this.numIndex.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.CheckMin;
            this.numIndex.LimitMax = 4294967294D;
            this.numIndex.Location = new System.Drawing.Point(85, 52);
            this.numIndex.Name = "numIndex";
            this.numIndex.Size = new System.Drawing.Size(97, 20);
            this.numIndex.TabIndex = 13;
            this.numIndex.Text = "numIndex";
            // 
            // lblIndex
            // 
            this.lblIndex.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblIndex.Location = new System.Drawing.Point(1, 53);
            this.lblIndex.Name = "lblIndex";
            this.lblIndex.Size = new System.Drawing.Size(83, 16);
            this.lblIndex.TabIndex = 12;
            this.lblIndex.Text = "_Index";
            this.lblIndex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Param
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numIndex);
            this.Controls.Add(this.lblIndex);
            this.Controls.Add(this.btnSource);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtSource);
            this.Controls.Add(this.cboType);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.lblSource);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.lblName);
            this.Name = "Param";
            this.Size = new System.Drawing.Size(452, 153);
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIndex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ComboBox cboType;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblSource;
        private MelveLor.Development.EditControl.EditControl txtName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Button btnText;
        private MelveLor.Development.EditControl.EditControl txtText;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.Button btnSource;
        private MelveLor.Development.EditControl.EditControl numIndex;
        private System.Windows.Forms.Label lblIndex;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private System.Windows.Forms.Label lblComment;
        private EditControl txtSource;
    }
}
