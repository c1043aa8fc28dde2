/*
 * A modal WinForms dialog that summarises a text import or export. One tab lists how many texts
 * each file gave per language. A second tab lists the text errors, grouped by their state text.
 * Each static entry point builds a fresh private form, sets the window title and both tab
 * captions, fills the lists through ShowData, shows the form modally and then disposes it. The
 * window size is read from the configuration when the form is built and written back when it
 * closes. Selected error rows can be copied or saved as tab-separated text.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Drawing;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	/// <summary>
	/// Zeigt die ggf. Fehler, die beim Importieren der Texte aufgetreten sind
	/// </summary>
	internal sealed class FErrors : Form
	{
		/// <summary>
		/// Zeigt die ggf. Fehler, die beim Exportieren der Texte aufgetreten sind
		/// </summary>
		/// <param name="messageSuccess">Meldung</param>
		/// <param name="messageErrors">Meldung</param>
		/// <param name="fileInfos">Informationen zu den exportierten Dateien</param>
		public static void ShowExportErrorDialog(string messageSuccess, string messageErrors, IEnumerable<FileInfo> fileInfos)
		{
			// A new form is built for each call. ShowData must run before ShowDialog because it
			// picks the starting tab and may remove the error tab. A modal form is not disposed
			// when it closes, so it is disposed explicitly here.
			FErrors fErrors = new FErrors();
			fErrors.Text = TextRes.GetText("FSummary.Export");
			fErrors.tpgSuccess.Text = messageSuccess;
			fErrors.tpgErrors.Text = messageErrors;

			fErrors.ShowData(fileInfos);
			fErrors.ShowDialog();
			fErrors.Dispose();
		}

		/// <summary>
		/// Zeigt die ggf. Fehler, die beim Importieren der Texte aufgetreten sind
		/// </summary>
		/// <param name="messageSuccess">Meldung</param>
		/// <param name="messageErrors">Meldung</param>
		/// <param name="fileInfos">Informationen zu den importierten Dateien</param>
		public static void ShowImportErrorDialog(string messageSuccess, string messageErrors, IEnumerable<FileInfo> fileInfos)
		{
			// Same sequence as the export variant; only the title resource key differs.
			FErrors fErrors = new FErrors();
			fErrors.Text = TextRes.GetText("FSummary.Import");
			fErrors.tpgSuccess.Text = messageSuccess;
			fErrors.tpgErrors.Text = messageErrors;

			fErrors.ShowData(fileInfos);
			fErrors.ShowDialog();
			fErrors.Dispose();
		}

		#region Private members

		/// <summary>
		/// Holds the sequence given to ShowData; cmdExport_Click passes it on.
		/// </summary>
		private IEnumerable<FileInfo> _fileInfos = null;
		/// <summary>
		/// Guard that stops tabControl1_Resize from re-entering while it assigns ItemSize, since
		/// that assignment can raise Resize again.
		/// </summary>
		bool _updatingItemSize = false;

		/// <summary>
		/// Erstellt das Fenster
		/// </summary>
		private FErrors()
		{
			InitializeComponent();

			TextRes.LoadTexts(this);

			saveFileDialog1.Filter = TextRes.GetText("filExportErrors");
			toolTip1.SetToolTip(cmdSave, TextRes.GetText("tipErrSave"));
			toolTip1.SetToolTip(cmdCopyToClipboard, TextRes.GetText("tipErrCopyToClipboard"));
			toolTip1.SetToolTip(lvwErrors, TextRes.GetText("tipErrTexts"));

			helpProvider1.HelpNamespace = Program.HelpFile;

			// Restores the size saved in OnClosed under "FErrors.Size". With nothing stored, it
			// falls back to the designer MinimumSize of 660 x 480.
			int width = Program.Configuration.GetValue("FErrors.Size", "Width", MinimumSize.Width);
			int height = Program.Configuration.GetValue("FErrors.Size", "Height", MinimumSize.Height);
			this.Size = new Size(width, height);

			// The order matters: index 0 is the information icon and index 1 is the exclamation
			// icon, matching the ImageIndex values of tpgSuccess (0) and tpgErrors (1). Swapping
			// these lines swaps the tab icons.
			imageList1.Images.Add(new Icon(SystemIcons.Information, new Size(32, 32)).ToBitmap());
			imageList1.Images.Add(new Icon(SystemIcons.Exclamation, new Size(32, 32)).ToBitmap());
		}

		/// <summary>
		/// Gibt alle Ressourcen frei, die vom Formular benutzt werden.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        protected override void OnClosed(EventArgs e)
        {
			// Uses the same section and keys the constructor reads, so the next dialog opens at
			// this size.
			Program.Configuration.SetValue("FErrors.Size", "Width", this.Size.Width);
			Program.Configuration.SetValue("FErrors.Size", "Height", this.Size.Height);
			base.OnClosed(e);
        }

		/// <summary>
		/// Ctrl+C and Ctrl+Insert copy through the clipboard button, and Ctrl+A selects every error
		/// row. Each row selected this way raises ItemSelectionChanged, which refreshes the button
		/// state.
		/// </summary>
		private void lvwTexts_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Kopieren in die Zwischenablage
			if ((int)e.KeyData == ((int)Keys.C | (int)Keys.Control) || (int)e.KeyData == ((int)Keys.Control | (int)Keys.Insert))
			{
				this.cmdCopyToClipboard.PerformClick();
			}
			// Alle markieren
			if ((int)e.KeyData == ((int)Keys.A | (int)Keys.Control) || (int)e.KeyData == ((int)Keys.Control | (int)Keys.A))
			{
				foreach (ListViewItem item in this.lvwErrors.Items)
				{
					item.Selected = true;
				}
			}
		}

		private void lvwTexts_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			this.SetControlsState();
		}

		/// <summary>
		/// Handler of cmdExportAgain; it hands the file infos kept by ShowData to FExportErrors.
		/// </summary>
		private void cmdExport_Click(object sender, EventArgs e)
		{
			FExportErrors.ShowImportErrorDialog(_fileInfos);
		}

		/// <summary>
		/// The text is built before the dialog opens. The start folder comes from
		/// "Paths/ErrorDirectory", or is empty if unset. On success the chosen folder is stored
		/// back for next time. Any exception is journalized and shown as an error notification.
		/// </summary>
		private void cmdSave_Click(object sender, EventArgs e)
		{
			Program.Notification.Journalize(JournalizeType.Information, "Save Error Texts");
			string buffer = this.GetSelectedData();

			this.saveFileDialog1.InitialDirectory = Program.Configuration.GetValue<string>("Paths", "ErrorDirectory", string.Empty);
			if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				try
				{
					string fileName = this.saveFileDialog1.FileName;
					// Creates the target folder if it is missing; a folder that already exists is
					// left unchanged.
					Directory.CreateDirectory(Path.GetDirectoryName(fileName));
					// append is false, so an existing file is replaced. The designer sets
					// OverwritePrompt to false, so the user is not asked first.
					using (StreamWriter sw = new StreamWriter(fileName, false, Encoding.UTF8))
					{
						sw.Write(buffer);
						sw.Close();
					}
					Program.Notification.Notify(NotifyType.Information, TextRes.GetText("MsgTextsSaved"));
					Program.Configuration.SetValue<string>("Paths", "ErrorDirectory", Path.GetDirectoryName(this.saveFileDialog1.FileName));
				}
				catch (Exception ex)
				{
					Program.Notification.Journalize("Save Error Texts", ex);
					Program.Notification.Notify(NotifyType.Error, TextRes.GetText("MsgError", ex.Message), true);
				}
			}
		}

		private void cmdCopyToClipboard_Click(object sender, EventArgs e)
		{
			// GetSelectedData always contains at least the header line, so the text passed here is
			// never empty.
			Clipboard.SetText(this.GetSelectedData());
		}

		/// <summary>
		/// Verändert den Tabreiter so, daß alle Tabreiter in einer Zeile angezeigt werden.
		/// </summary>
		private void tabControl1_Resize(object sender, EventArgs e)
		{
			// Gesamtbreite hängt von der Form-Breite ab
			// Abzüglich des aus dem Designer-MinSize ableitbaren Border-Size (4)
			Size itemSize = new Size((this.tabControl1.Width - 4) / 2, this.tabControl1.ItemSize.Height);

			// The width is split so both tabs fit in one row. Example: a tab control 666 wide
			// gives (666 - 4) / 2 = 331, which is the designer ItemSize width.
			if (!this._updatingItemSize)
			{
				this._updatingItemSize = true;
				this.tabControl1.ItemSize = itemSize;
				this._updatingItemSize = false;
			}
		}

		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.SetControlsState();
		}

		/// <summary>
		/// Adds one success row for each TextCounts entry of each file: file name, count (Value),
		/// then Key. Adds one error row for each error, placed in its state group. Then it widens
		/// the columns and chooses the tab.
		/// </summary>
		private void ShowData(IEnumerable<FileInfo> fileInfos)
		{
			this._fileInfos = fileInfos;

			foreach (var fileInfo in fileInfos)
			{
				foreach (var item in fileInfo.TextCounts)
				{
					lvwSuccess.Items.Add(new ListViewItem(new string[] {
						Path.GetFileName(fileInfo.FileName),
						item.Value.ToString(),
						item.Key.ToString()
					}));
				}

				foreach (var error in fileInfo.Errors)
				{
					// The six sub-items here, in this order, are what GetSelectedData reads by
					// index 0 to 5.
					var lvi = new ListViewItem(new string[] {
						Path.GetFileName(fileInfo.FileName),
						LocalizableText.GetPath(error.FullName),
						LocalizableText.GetName(error.FullName),
						error.Language.ToString(),
						error.Text,
						error.Parameter
					}, this.GetGroup(error));
					lvi.Tag = error;
					lvwErrors.Items.Add(lvi);
				}
			}

			foreach (ColumnHeader col in lvwSuccess.Columns)
			{
				// Each column ends at the wider of header and content. Example: header 80 and
				// content 50 give 80.
				col.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
				int headerWith = col.Width;
				col.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
				int contentWidth = col.Width;
				col.Width = Math.Max(headerWith, contentWidth);
			}

			foreach (ColumnHeader col in lvwErrors.Columns)
			{
				col.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
				int headerWith = col.Width;
				col.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
				int contentWidth = col.Width;
				col.Width = Math.Max(headerWith, contentWidth);
			}

			// Wenn Fehler aufgetreten sind, wird der zweite Tabreiter mit den Fehlermeldungen ausgewählt,
			// ansonsten wird dieser entfernt.
			bool hasError = lvwErrors.Items.Count > 0;
			// Without errors only the success tab is left, so SetControlsState never sees index 1
			// and the selection buttons stay disabled.
			this.tabControl1.SelectedIndex = hasError ? 1 : 0;
			if (!hasError)
			{
				this.tabControl1.TabPages.Remove(this.tpgErrors);
			}
		}

		/// <summary>
		/// Returns the group for a text error. Creates the group if it does not exist yet
		/// and adds the group to the <see cref="lvwErrors"/> list.
		/// </summary>
		/// <param name="textError">The text error where the group has to be determined</param>
		/// <returns>The group for the text error</returns>
		private ListViewGroup GetGroup(TextError textError)
		{
			// The group collection is looked up by key and gives null when the key is absent. One
			// group is created per distinct state text, in the order first met, with that text as
			// both key and header.
			var result = this.lvwErrors.Groups[textError.StateText];
			if (result == null)
			{
				result = new ListViewGroup(textError.StateText, textError.StateText);
				this.lvwErrors.Groups.Add(result);
			}
			return result;
		}

		/// <summary>
		/// Ermittelt die Daten der ausgewählten Zeilen im ListView
		/// </summary>
		/// <returns>Zeilen aus Spalten zusammengesetzt</returns>
		private string GetSelectedData()
		{
			// Output is the six column headers, then each selected row's six sub-items,
			// tab-joined, with each line ended by AppendLine. With no selection, only the header
			// line is returned.
			const char COLSEPARATOR = '\t';
			StringBuilder sb = new StringBuilder();

			// Column-Header
			sb.AppendLine(
				lvwErrors.Columns[0].Text + COLSEPARATOR +
				lvwErrors.Columns[1].Text + COLSEPARATOR +
				lvwErrors.Columns[2].Text + COLSEPARATOR +
				lvwErrors.Columns[3].Text + COLSEPARATOR +
				lvwErrors.Columns[4].Text + COLSEPARATOR +
				lvwErrors.Columns[5].Text);

			foreach (ListViewItem item in lvwErrors.Items)
			{
				if (item.Selected)
				{
					sb.AppendLine(
						item.SubItems[0].Text + COLSEPARATOR +
						item.SubItems[1].Text + COLSEPARATOR +
						item.SubItems[2].Text + COLSEPARATOR +
						item.SubItems[3].Text + COLSEPARATOR +
						item.SubItems[4].Text + COLSEPARATOR +
						item.SubItems[5].Text);
				}
			}

			return sb.ToString();
		}

		private void SetControlsState()
		{
			// Enabled only while the error tab (index 1) is active and at least one row is
			// selected. Runs on tab changes and selection changes.
			grpSelectedTexts.Enabled = this.tabControl1.SelectedIndex == 1 && this.lvwErrors.SelectedIndices.Count > 0;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.Button cmdSave;
		/// <summary>
		/// Its six columns match the sub-item order written by ShowData and read by
		/// GetSelectedData.
		/// </summary>
		private System.Windows.Forms.ListView lvwErrors;
		private System.Windows.Forms.Button cmdCopyToClipboard;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.GroupBox grpSelectedTexts;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.ToolTip toolTip1;
		private TabControl tabControl1;
		private TabPage tpgSuccess;
		private TabPage tpgErrors;
		/// <summary>
		/// Three columns: file name, count and the TextCounts key.
		/// </summary>
		private ListView lvwSuccess;
		private ColumnHeader colSccFileName;
		private ColumnHeader colSccTextCount;
		private ColumnHeader colSccLanguage;
		private ColumnHeader colErrFileName;
		private ColumnHeader colErrTextGroup;
		private ColumnHeader colErrTextName;
		private ColumnHeader colErrLanguage;
		private ColumnHeader colErrText;
		private ImageList imageList1;
		private ColumnHeader colErrParameter;
		/// <summary>
		/// Wired to cmdExport_Click; its group box grpExportAgain starts hidden.
		/// </summary>
		private Button cmdExportAgain;
		private GroupBox grpExportAgain;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmdClose = new System.Windows.Forms.Button();
			this.cmdSave = new System.Windows.Forms.Button();
			this.lvwErrors = new System.Windows.Forms.ListView();
			this.colErrFileName = new System.Windows.Forms.ColumnHeader();
			this.colErrTextGroup = new System.Windows.Forms.ColumnHeader();
			this.colErrTextName = new System.Windows.Forms.ColumnHeader();
			this.colErrLanguage = new System.Windows.Forms.ColumnHeader();
			this.colErrText = new System.Windows.Forms.ColumnHeader();
			this.colErrParameter = new System.Windows.Forms.ColumnHeader();
			this.cmdCopyToClipboard = new System.Windows.Forms.Button();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.grpSelectedTexts = new System.Windows.Forms.GroupBox();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpgSuccess = new System.Windows.Forms.TabPage();
			this.lvwSuccess = new System.Windows.Forms.ListView();
			this.colSccFileName = new System.Windows.Forms.ColumnHeader();
			this.colSccTextCount = new System.Windows.Forms.ColumnHeader();
			this.colSccLanguage = new System.Windows.Forms.ColumnHeader();
			this.tpgErrors = new System.Windows.Forms.TabPage();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.cmdExportAgain = new System.Windows.Forms.Button();
			this.grpExportAgain = new System.Windows.Forms.GroupBox();
			this.grpSelectedTexts.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tpgSuccess.SuspendLayout();
			this.tpgErrors.SuspendLayout();
			this.grpExportAgain.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdClose
			// 
			this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdClose.Location = new System.Drawing.Point(578, 399);
			this.cmdClose.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(88, 25);
			this.cmdClose.TabIndex = 4;
			this.cmdClose.Text = "Schließen";
			this.cmdClose.UseVisualStyleBackColor = true;
			// 
			// cmdSave
			// 
			this.cmdSave.Location = new System.Drawing.Point(6, 19);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Size = new System.Drawing.Size(100, 25);
			this.cmdSave.TabIndex = 0;
			this.cmdSave.Text = "Speichern…";
			this.cmdSave.UseVisualStyleBackColor = true;
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			// 
			// lvwErrors
			// 
			this.lvwErrors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colErrFileName,
            this.colErrTextGroup,
            this.colErrTextName,
            this.colErrLanguage,
            this.colErrText,
            this.colErrParameter});
			this.lvwErrors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvwErrors.FullRowSelect = true;
			this.lvwErrors.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvwErrors.HideSelection = false;
			this.lvwErrors.Location = new System.Drawing.Point(5, 5);
			this.lvwErrors.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.lvwErrors.Name = "lvwErrors";
			this.lvwErrors.Size = new System.Drawing.Size(648, 299);
			this.lvwErrors.TabIndex = 2;
			this.lvwErrors.UseCompatibleStateImageBehavior = false;
			this.lvwErrors.View = System.Windows.Forms.View.Details;
			this.lvwErrors.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvwTexts_ItemSelectionChanged);
			this.lvwErrors.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.lvwTexts_PreviewKeyDown);
			// 
			// colErrFileName
			// 
			this.colErrFileName.Name = "colErrFileName";
			this.colErrFileName.Text = "Dateiname";
			this.colErrFileName.Width = 107;
			// 
			// colErrTextGroup
			// 
			this.colErrTextGroup.Name = "colErrTextGroup";
			this.colErrTextGroup.Text = "Textgruppe";
			this.colErrTextGroup.Width = 161;
			// 
			// colErrTextName
			// 
			this.colErrTextName.Name = "colErrTextName";
			this.colErrTextName.Text = "Textname";
			this.colErrTextName.Width = 105;
			// 
			// colErrLanguage
			// 
			this.colErrLanguage.Name = "colErrLanguage";
			this.colErrLanguage.Text = "Sprache";
			this.colErrLanguage.Width = 124;
			// 
			// colErrText
			// 
			this.colErrText.Name = "colErrText";
			this.colErrText.Text = "Text";
			this.colErrText.Width = 414;
			// 
			// colErrParameter
			// 
			this.colErrParameter.Name = "colErrParameter";
			this.colErrParameter.Text = "Parameter";
			// 
			// cmdCopyToClipboard
			// 
			this.cmdCopyToClipboard.Location = new System.Drawing.Point(112, 19);
			this.cmdCopyToClipboard.Name = "cmdCopyToClipboard";
			this.cmdCopyToClipboard.Size = new System.Drawing.Size(116, 25);
			this.cmdCopyToClipboard.TabIndex = 1;
			this.cmdCopyToClipboard.Text = "In Zwischenablage";
			this.cmdCopyToClipboard.UseVisualStyleBackColor = true;
			this.cmdCopyToClipboard.Click += new System.EventHandler(this.cmdCopyToClipboard_Click);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.OverwritePrompt = false;
			// 
			// grpSelectedTexts
			// 
			this.grpSelectedTexts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.grpSelectedTexts.Controls.Add(this.cmdSave);
			this.grpSelectedTexts.Controls.Add(this.cmdCopyToClipboard);
			this.grpSelectedTexts.Enabled = false;
			this.grpSelectedTexts.Location = new System.Drawing.Point(9, 380);
			this.grpSelectedTexts.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
			this.grpSelectedTexts.Name = "grpSelectedTexts";
			this.grpSelectedTexts.Size = new System.Drawing.Size(235, 53);
			this.grpSelectedTexts.TabIndex = 3;
			this.grpSelectedTexts.TabStop = false;
			this.grpSelectedTexts.Text = "Ausgewählte Texte:";
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tpgSuccess);
			this.tabControl1.Controls.Add(this.tpgErrors);
			this.tabControl1.ImageList = this.imageList1;
			this.tabControl1.ItemSize = new System.Drawing.Size(331, 48);
			this.tabControl1.Location = new System.Drawing.Point(9, 9);
			this.tabControl1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(666, 365);
			this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			this.tabControl1.TabIndex = 13;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			this.tabControl1.Resize += new System.EventHandler(this.tabControl1_Resize);
			// 
			// tpgSuccess
			// 
			this.tpgSuccess.Controls.Add(this.lvwSuccess);
			this.tpgSuccess.ImageIndex = 0;
			this.tpgSuccess.Location = new System.Drawing.Point(4, 52);
			this.tpgSuccess.Name = "tpgSuccess";
			this.tpgSuccess.Padding = new System.Windows.Forms.Padding(5);
			this.tpgSuccess.Size = new System.Drawing.Size(658, 309);
			this.tpgSuccess.TabIndex = 0;
			this.tpgSuccess.Text = "{0} Texte für {1} Textdefinitionen\nerfolgreich importiert!";
			this.tpgSuccess.UseVisualStyleBackColor = true;
			// 
			// lvwSuccess
			// 
			this.lvwSuccess.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSccFileName,
            this.colSccTextCount,
            this.colSccLanguage});
			this.lvwSuccess.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvwSuccess.FullRowSelect = true;
			this.lvwSuccess.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvwSuccess.HideSelection = false;
			this.lvwSuccess.Location = new System.Drawing.Point(5, 5);
			this.lvwSuccess.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.lvwSuccess.Name = "lvwSuccess";
			this.lvwSuccess.Size = new System.Drawing.Size(648, 299);
			this.lvwSuccess.TabIndex = 3;
			this.lvwSuccess.UseCompatibleStateImageBehavior = false;
			this.lvwSuccess.View = System.Windows.Forms.View.Details;
			// 
			// colSccFileName
			// 
			this.colSccFileName.Name = "colSccFileName";
			this.colSccFileName.Text = "Dateiname";
			this.colSccFileName.Width = 107;
			// 
			// colSccTextCount
			// 
			this.colSccTextCount.Name = "colSccTextCount";
			this.colSccTextCount.Text = "Anzahl Texte";
			this.colSccTextCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colSccTextCount.Width = 105;
			// 
			// colSccLanguage
			// 
			this.colSccLanguage.Name = "colSccLanguage";
			this.colSccLanguage.Text = "Sprache";
			this.colSccLanguage.Width = 124;
			// 
			// tpgErrors
			// 
			this.tpgErrors.Controls.Add(this.lvwErrors);
			this.tpgErrors.ImageIndex = 1;
			this.tpgErrors.Location = new System.Drawing.Point(4, 52);
			this.tpgErrors.Name = "tpgErrors";
			this.tpgErrors.Padding = new System.Windows.Forms.Padding(5);
			this.tpgErrors.Size = new System.Drawing.Size(658, 309);
			this.tpgErrors.TabIndex = 1;
			this.tpgErrors.Text = "Diese Texte konnten nicht importiert werden!";
			this.tpgErrors.UseVisualStyleBackColor = true;
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// cmdExportAgain
			// 
			this.cmdExportAgain.Location = new System.Drawing.Point(6, 19);
			this.cmdExportAgain.Name = "cmdExportAgain";
			this.cmdExportAgain.Size = new System.Drawing.Size(116, 25);
			this.cmdExportAgain.TabIndex = 2;
			this.cmdExportAgain.Text = "Exportieren…";
			this.cmdExportAgain.UseVisualStyleBackColor = true;
			this.cmdExportAgain.Click += new System.EventHandler(this.cmdExport_Click);
			// 
			// grpExportAgain
			// 
			this.grpExportAgain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.grpExportAgain.Controls.Add(this.cmdExportAgain);
			this.grpExportAgain.Location = new System.Drawing.Point(250, 380);
			this.grpExportAgain.Name = "grpExportAgain";
			this.grpExportAgain.Size = new System.Drawing.Size(142, 53);
			this.grpExportAgain.TabIndex = 15;
			this.grpExportAgain.TabStop = false;
			this.grpExportAgain.Text = "Importfehler erneut:";
			this.grpExportAgain.Visible = false;
			// 
			// FErrors
			// 
			this.AcceptButton = this.cmdClose;
			this.CancelButton = this.cmdClose;
			this.ClientSize = new System.Drawing.Size(684, 442);
			this.Controls.Add(this.grpExportAgain);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.grpSelectedTexts);
			this.Controls.Add(this.cmdClose);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.helpProvider1.SetHelpKeyword(this, "Werkzeuge/Uebersetzungsmanager/Fehleranzeige.html");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(660, 480);
			this.Name = "FErrors";
			this.helpProvider1.SetShowHelp(this, true);
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FErrors";
			this.grpSelectedTexts.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tpgSuccess.ResumeLayout(false);
			this.tpgErrors.ResumeLayout(false);
			this.grpExportAgain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
