namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Supervision
{
	partial class ItemWatchGroup
	{
		private System.ComponentModel.IContainer components = null;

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

		private void InitializeComponent()
		{
			this.numDeactivationItemBitNr = new MelveLor.Development.EditControl.EditControl();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.cboType = new System.Windows.Forms.ComboBox();
			this.lblType = new System.Windows.Forms.Label();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.lblDeactivationItem = new System.Windows.Forms.Label();
			this.btnDeactivationItem = new System.Windows.Forms.Button();
			this.lblDeactivationItemBitNr = new System.Windows.Forms.Label();
			this.txtDeactivationItem = new MelveLor.Development.EditControl.EditControl();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numDeactivationItemBitNr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDeactivationItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// numDeactivationItemBitNr
			// 
			this.numDeactivationItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numDeactivationItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Range;
			this.numDeactivationItemBitNr.LimitMax = 31D;
			this.numDeactivationItemBitNr.Location = new System.Drawing.Point(472, 73);
			this.numDeactivationItemBitNr.Name = "numDeactivationItemBitNr";
			this.numDeactivationItemBitNr.Size = new System.Drawing.Size(31, 20);
			this.numDeactivationItemBitNr.TabIndex = 8;
			this.numDeactivationItemBitNr.Text = "numDeactivationItemBitNr";
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point(124, 99);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(379, 20);
			this.txtComment.TabIndex = 10;
			this.txtComment.Text = "txtComment";
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(1, 100);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(122, 16);
			this.lblComment.TabIndex = 9;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboType
			// 
			this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboType.FormattingEnabled = true;
			this.cboType.Location = new System.Drawing.Point(124, 26);
			this.cboType.Name = "cboType";
			this.cboType.Size = new System.Drawing.Size(379, 21);
			this.cboType.TabIndex = 3;
			// 
			// lblType
			// 
			this.lblType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblType.Location = new System.Drawing.Point(1, 27);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(122, 16);
			this.lblType.TabIndex = 2;
			this.lblType.Text = "_Type";
			this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkEnabled.Location = new System.Drawing.Point(125, 125);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(102, 17);
			this.chkEnabled.TabIndex = 11;
			this.chkEnabled.Text = "_Definition aktiv";
			this.chkEnabled.UseVisualStyleBackColor = true;
			// 
			// lblDeactivationItem
			// 
			this.lblDeactivationItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDeactivationItem.Location = new System.Drawing.Point(1, 53);
			this.lblDeactivationItem.Name = "lblDeactivationItem";
			this.lblDeactivationItem.Size = new System.Drawing.Size(122, 16);
			this.lblDeactivationItem.TabIndex = 4;
			this.lblDeactivationItem.Text = "_Deaktivierungsvariable";
			this.lblDeactivationItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnDeactivationItem
			// 
			this.btnDeactivationItem.Image = Gifs.Find;
			this.btnDeactivationItem.Location = new System.Drawing.Point(505, 52);
			this.btnDeactivationItem.Name = "btnDeactivationItem";
			this.btnDeactivationItem.Size = new System.Drawing.Size(22, 21);
			this.btnDeactivationItem.TabIndex = 6;
			this.btnDeactivationItem.Tag = "NO";
			// 
			// lblDeactivationItemBitNr
			// 
			this.lblDeactivationItemBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDeactivationItemBitNr.Location = new System.Drawing.Point(356, 74);
			this.lblDeactivationItemBitNr.Name = "lblDeactivationItemBitNr";
			this.lblDeactivationItemBitNr.Size = new System.Drawing.Size(115, 16);
			this.lblDeactivationItemBitNr.TabIndex = 7;
			this.lblDeactivationItemBitNr.Text = "_Bit Nummer";
			this.lblDeactivationItemBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDeactivationItem
			// 
			this.txtDeactivationItem.LimitMax = 255D;
			this.txtDeactivationItem.Location = new System.Drawing.Point(124, 53);
			this.txtDeactivationItem.Name = "txtDeactivationItem";
			this.txtDeactivationItem.Size = new System.Drawing.Size(379, 20);
			this.txtDeactivationItem.TabIndex = 5;
			this.txtDeactivationItem.Text = "txtDeactivationItem";
			// 
			// txtName
			// 
			this.txtName.LimitMax = 255D;
			this.txtName.Location = new System.Drawing.Point(124, 0);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(379, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "txtName";
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point(1, 1);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(122, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ItemWatchGroup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.numDeactivationItemBitNr);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.txtDeactivationItem);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.cboType);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.lblDeactivationItemBitNr);
			this.Controls.Add(this.chkEnabled);
			this.Controls.Add(this.btnDeactivationItem);
			this.Controls.Add(this.lblDeactivationItem);
			this.Name = "ItemWatchGroup";
			this.Size = new System.Drawing.Size(528, 141);
			((System.ComponentModel.ISupportInitialize)(this.numDeactivationItemBitNr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDeactivationItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private MelveLor.Development.EditControl.EditControl txtComment;
		private System.Windows.Forms.Label lblComment;
		private System.Windows.Forms.ComboBox cboType;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.Label lblDeactivationItem;
		private System.Windows.Forms.Button btnDeactivationItem;
		private System.Windows.Forms.Label lblDeactivationItemBitNr;
		private MelveLor.Development.EditControl.EditControl txtDeactivationItem;
		private MelveLor.Development.EditControl.EditControl txtName;
		private System.Windows.Forms.Label lblName;
		private MelveLor.Development.EditControl.EditControl numDeactivationItemBitNr;
	}
}
