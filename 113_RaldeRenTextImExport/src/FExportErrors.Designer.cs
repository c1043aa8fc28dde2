namespace RaldeRen.TextImExport
{
	internal sealed partial class FExportErrors
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button cmdExport;
		private System.Windows.Forms.Button cmdSearchExportFile;
		private System.Windows.Forms.TextBox txtExportFile;
		private System.Windows.Forms.Label lblExportFileName;
		private System.Windows.Forms.ListView lvwErrors;
		private System.Windows.Forms.ColumnHeader colErrFileName;
		private System.Windows.Forms.ColumnHeader colErrLanguage;
		private System.Windows.Forms.ColumnHeader colTextCount;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmdClose = new System.Windows.Forms.Button();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.cmdExport = new System.Windows.Forms.Button();
			this.cmdSearchExportFile = new System.Windows.Forms.Button();
			this.txtExportFile = new System.Windows.Forms.TextBox();
			this.lblExportFileName = new System.Windows.Forms.Label();
			this.lvwErrors = new System.Windows.Forms.ListView();
			this.colErrFileName = new System.Windows.Forms.ColumnHeader();
			this.colTextCount = new System.Windows.Forms.ColumnHeader();
			this.colErrLanguage = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// cmdClose
			// 
			this.cmdClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdClose.Location = new System.Drawing.Point(578, 399);
			this.cmdClose.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(88, 25);
			this.cmdClose.TabIndex = 4;
			this.cmdClose.Text = "Schließen";
			this.cmdClose.UseVisualStyleBackColor = true;
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.OverwritePrompt = false;
			// 
			// cmdExport
			// 
			this.cmdExport.Location = new System.Drawing.Point(12, 399);
			this.cmdExport.Name = "cmdExport";
			this.cmdExport.Size = new System.Drawing.Size(116, 25);
			this.cmdExport.TabIndex = 2;
			this.cmdExport.Text = "Exportieren";
			this.cmdExport.UseVisualStyleBackColor = true;
			this.cmdExport.Click += new System.EventHandler(this.cmdExport_Click);
			// 
			// cmdSearchExportFile
			// 
			this.cmdSearchExportFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cmdSearchExportFile.Enabled = false;
			this.cmdSearchExportFile.Location = new System.Drawing.Point(528, 359);
			this.cmdSearchExportFile.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.cmdSearchExportFile.Name = "cmdSearchExportFile";
			this.cmdSearchExportFile.Size = new System.Drawing.Size(24, 23);
			this.cmdSearchExportFile.TabIndex = 10;
			this.cmdSearchExportFile.Text = "…";
			// 
			// txtExportFile
			// 
			this.txtExportFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtExportFile.Enabled = false;
			this.txtExportFile.Location = new System.Drawing.Point(12, 359);
			this.txtExportFile.Name = "txtExportFile";
			this.txtExportFile.Size = new System.Drawing.Size(513, 23);
			this.txtExportFile.TabIndex = 9;
			this.txtExportFile.TabStop = false;
			// 
			// lblExportFileName
			// 
			this.lblExportFileName.AutoSize = true;
			this.lblExportFileName.Enabled = false;
			this.lblExportFileName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblExportFileName.Location = new System.Drawing.Point(12, 343);
			this.lblExportFileName.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.lblExportFileName.Name = "lblExportFileName";
			this.lblExportFileName.Size = new System.Drawing.Size(68, 15);
			this.lblExportFileName.TabIndex = 8;
			this.lblExportFileName.Text = "Dateiname";
			// 
			// lvwErrors
			// 
			this.lvwErrors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colErrFileName,
			this.colTextCount,
			this.colErrLanguage});
			this.lvwErrors.FullRowSelect = true;
			this.lvwErrors.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvwErrors.Location = new System.Drawing.Point(8, 8);
			this.lvwErrors.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.lvwErrors.Name = "lvwErrors";
			this.lvwErrors.Size = new System.Drawing.Size(648, 299);
			this.lvwErrors.TabIndex = 11;
			this.lvwErrors.UseCompatibleStateImageBehavior = false;
			this.lvwErrors.View = System.Windows.Forms.View.Details;
			// 
			// colErrFileName
			// 
			this.colErrFileName.Name = "colErrFileName";
			this.colErrFileName.Text = "Dateiname";
			this.colErrFileName.Width = 107;
			// 
			// colTextCount
			// 
			this.colTextCount.Text = "Anzahl Texte";
			this.colTextCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colTextCount.Width = 109;
			// 
			// colErrLanguage
			// 
			this.colErrLanguage.Name = "colErrLanguage";
			this.colErrLanguage.Text = "Sprache";
			this.colErrLanguage.Width = 124;
			// 
			// FExportErrors
			// 
			this.AcceptButton = this.cmdClose;
			this.CancelButton = this.cmdClose;
			this.ClientSize = new System.Drawing.Size(684, 442);
			this.Controls.Add(this.lvwErrors);
			this.Controls.Add(this.cmdSearchExportFile);
			this.Controls.Add(this.txtExportFile);
			this.Controls.Add(this.lblExportFileName);
			this.Controls.Add(this.cmdExport);
			this.Controls.Add(this.cmdClose);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.helpProvider1.SetHelpKeyword(this, "Werkzeuge/Uebersetzungsmanager/Fehleranzeige.html");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(660, 480);
			this.Name = "FExportErrors";
			this.helpProvider1.SetShowHelp(this, true);
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Importfehler erneut exportieren";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
