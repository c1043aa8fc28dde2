using System.Drawing;
using System.Windows.Forms;

namespace RaldeRen.TextImExport
{
	internal partial class FInquireLanguage : Form
	{
		private System.ComponentModel.IContainer components;
		private Button cmdOK;
		private HelpProvider helpProvider1;
		private Button cmdCancel;
		private Label lblImportFileName;
		private TextBox txtImportFile;
		private ListView lvwLanguages;
		private ColumnHeader colLcid;
		private ColumnHeader colShortName;
		private ColumnHeader colDisplayName;
		private Label lblLanguages;
		private Label lblInquireLanguage;
		private PictureBox pbxExclamation;
		private ColumnHeader colNull;

		private void InitializeComponent()
		{
			this.cmdOK = new Button();
			this.helpProvider1 = new HelpProvider();
			this.cmdCancel = new Button();
			this.lblImportFileName = new Label();
			this.txtImportFile = new TextBox();
			this.lvwLanguages = new ListView();
			this.colNull = new ColumnHeader();
			this.colLcid = new ColumnHeader();
			this.colShortName = new ColumnHeader();
			this.colDisplayName = new ColumnHeader();
			this.lblLanguages = new Label();
			this.lblInquireLanguage = new Label();
			this.pbxExclamation = new PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pbxExclamation)).BeginInit();
			this.SuspendLayout();
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cmdOK.DialogResult = DialogResult.OK;
			this.cmdOK.Enabled = false;
			this.cmdOK.Location = new Point(247, 365);
			this.cmdOK.Margin = new Padding(3, 9, 3, 3);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new Size(88, 25);
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = "OK";
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cmdCancel.DialogResult = DialogResult.Cancel;
			this.cmdCancel.Location = new Point(341, 365);
			this.cmdCancel.Margin = new Padding(3, 9, 3, 3);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new Size(88, 25);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "Abbrechen";
			// 
			// lblImportFileName
			// 
			this.lblImportFileName.AutoSize = true;
			this.lblImportFileName.Location = new Point(12, 77);
			this.lblImportFileName.Margin = new Padding(3, 3, 3, 0);
			this.lblImportFileName.Name = "lblImportFileName";
			this.lblImportFileName.Size = new Size(197, 15);
			this.lblImportFileName.TabIndex = 4;
			this.lblImportFileName.Text = "&Datei mit zu importierender Sprache";
			// 
			// txtImportFile
			// 
			this.txtImportFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtImportFile.Location = new Point(12, 95);
			this.txtImportFile.Name = "txtImportFile";
			this.txtImportFile.ReadOnly = true;
			this.txtImportFile.Size = new Size(417, 23);
			this.txtImportFile.TabIndex = 5;
			// 
			// lvwLanguages
			// 
			this.lvwLanguages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lvwLanguages.Columns.AddRange(new ColumnHeader[] {
				this.colNull,
				this.colLcid,
				this.colShortName,
				this.colDisplayName});
			this.lvwLanguages.FullRowSelect = true;
			this.lvwLanguages.HideSelection = false;
			this.lvwLanguages.Location = new Point(12, 142);
			this.lvwLanguages.MultiSelect = false;
			this.lvwLanguages.Name = "lvwLanguages";
			this.lvwLanguages.Size = new Size(417, 211);
			this.lvwLanguages.TabIndex = 6;
			this.lvwLanguages.UseCompatibleStateImageBehavior = false;
			this.lvwLanguages.View = View.Details;
			this.lvwLanguages.ColumnClick += new ColumnClickEventHandler(this.lvwLanguages_ColumnClick);
			this.lvwLanguages.SelectedIndexChanged += new System.EventHandler(this.lvwLanguages_SelectedIndexChanged);
			this.lvwLanguages.DoubleClick += new System.EventHandler(this.lvwLanguages_DoubleClick);
			// 
			// colNull
			// 
			this.colNull.Name = "colNull";
			this.colNull.Width = 0;
			// 
			// colLcid
			// 
			this.colLcid.Name = "colLcid";
			this.colLcid.Text = "LCID";
			this.colLcid.TextAlign = HorizontalAlignment.Right;
			// 
			// colShortName
			// 
			this.colShortName.Name = "colShortName";
			this.colShortName.Text = "Kurzname";
			this.colShortName.Width = 83;
			// 
			// colDisplayName
			// 
			this.colDisplayName.Name = "colDisplayName";
			this.colDisplayName.Text = "Anzeigename";
			this.colDisplayName.Width = 252;
			// 
			// lblLanguages
			// 
			this.lblLanguages.AutoSize = true;
			this.lblLanguages.Location = new Point(12, 124);
			this.lblLanguages.Margin = new Padding(3, 3, 3, 0);
			this.lblLanguages.Name = "lblLanguages";
			this.lblLanguages.Size = new Size(56, 15);
			this.lblLanguages.TabIndex = 7;
			this.lblLanguages.Text = "Sprachen";
			// 
			// lblInquireLanguage
			// 
			this.lblInquireLanguage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblInquireLanguage.Location = new Point(53, 12);
			this.lblInquireLanguage.Margin = new Padding(3, 3, 3, 6);
			this.lblInquireLanguage.Name = "lblInquireLanguage";
			this.lblInquireLanguage.Size = new Size(376, 56);
			this.lblInquireLanguage.TabIndex = 8;
			this.lblInquireLanguage.Text = "Die Zielsprache konnte nicht eindeutig ermittelt werden.\r\nWählen Sie bitte aus der Liste der Sprachen die korrekte aus, damit die Texte importiert werden können.";
			this.lblInquireLanguage.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// pbxExclamation
			// 
			this.pbxExclamation.Location = new Point(12, 24);
			this.pbxExclamation.Margin = new Padding(3, 3, 6, 3);
			this.pbxExclamation.Name = "pbxExclamation";
			this.pbxExclamation.Size = new Size(32, 32);
			this.pbxExclamation.TabIndex = 30;
			this.pbxExclamation.TabStop = false;
			// 
			// FInquireLanguage
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new Size(441, 402);
			this.Controls.Add(this.pbxExclamation);
			this.Controls.Add(this.lblInquireLanguage);
			this.Controls.Add(this.lblLanguages);
			this.Controls.Add(this.lvwLanguages);
			this.Controls.Add(this.lblImportFileName);
			this.Controls.Add(this.txtImportFile);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.helpProvider1.SetHelpKeyword(this, "Werkzeuge/Uebersetzungsmanager/Sprachauswahldialog.html");
			this.helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FInquireLanguage";
			this.Padding = new Padding(9);
			this.helpProvider1.SetShowHelp(this, true);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Zielsprache ermitteln";
			((System.ComponentModel.ISupportInitialize)(this.pbxExclamation)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
