namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
	partial class Diagnostics
	{
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.cboChannelMessageFilter = new System.Windows.Forms.ComboBox();
			this.lblChannelMessageFilter = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// cboChannelMessageFilter
			// 
			this.cboChannelMessageFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboChannelMessageFilter.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboChannelMessageFilter.FormattingEnabled = true;
			this.cboChannelMessageFilter.Location = new System.Drawing.Point(6, 21);
			this.cboChannelMessageFilter.Name = "cboChannelMessageFilter";
			this.cboChannelMessageFilter.Size = new System.Drawing.Size(405, 21);
			this.cboChannelMessageFilter.TabIndex = 1;
			// 
			// lblChannelMessageFilter
			// 
			this.lblChannelMessageFilter.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblChannelMessageFilter.Location = new System.Drawing.Point(3, 1);
			this.lblChannelMessageFilter.Name = "lblChannelMessageFilter";
			this.lblChannelMessageFilter.Size = new System.Drawing.Size(602, 17);
			this.lblChannelMessageFilter.TabIndex = 0;
			this.lblChannelMessageFilter.Text = "_Filter für Meldungen für die Diagnose (Meldungsschwall)";
			this.lblChannelMessageFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Diagnostics
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblChannelMessageFilter);
			this.Controls.Add(this.cboChannelMessageFilter);
			this.Name = "Options";
			this.Size = new System.Drawing.Size(608, 208);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.ComboBox cboChannelMessageFilter;
		private System.Windows.Forms.Label lblChannelMessageFilter;
	}
}
