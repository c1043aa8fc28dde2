/*
 * Shows the import errors of several files in a modal dialog. Each error row in the list view
 * stands for one file, one error state and one language, and shows how many texts fall into that
 * combination. Rows are sorted into list-view groups named by the state text. The window size is
 * read from the program configuration on construction and saved back on close. The export button
 * builds export settings from the first file's import format.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	internal sealed partial class FExportErrors : Form
	{
		#region Felder
		private IEnumerable<FileInfo> fileInfos;
		#endregion

		#region Öffentliche Methoden
		/// <summary>
		/// Creates the dialog, fills it and shows it modally. It is disposed only after the user
		/// closes it.
		/// </summary>
		public static void ShowImportErrorDialog(IEnumerable<FileInfo> fileInfos)
		{
			FExportErrors dialog = new FExportErrors();
			dialog.ShowData(fileInfos);
			dialog.ShowDialog();
			dialog.Dispose();
		}
		#endregion

		#region Konstruktoren
		private FExportErrors()
		{
			InitializeComponent();
			TextRes.LoadTexts(this);
			saveFileDialog1.Filter = TextRes.GetText("filExportErrors");
			helpProvider1.HelpNamespace = Program.HelpFile;
			// Width and height fall back to the form's minimum size when no stored value exists.
			int width = Program.Configuration.GetValue("FExportErrors.Size", "Width", MinimumSize.Width);
			int height = Program.Configuration.GetValue("FExportErrors.Size", "Height", MinimumSize.Height);
			Size = new Size(width, height);
		}
		#endregion

		#region Protected Methoden
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				components?.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnClosed(EventArgs e)
		{
			Program.Configuration.SetValue("FExportErrors.Size", "Width", Size.Width);
			Program.Configuration.SetValue("FExportErrors.Size", "Height", Size.Height);
			base.OnClosed(e);
		}
		#endregion

		#region Event-Handler
		private void cmdExport_Click(object sender, EventArgs e)
		{
			ExportParameters ep = new ExportParameters();
			// Format, column naming and source language are copied from the first entry read as an
			// ImportFile, so the export uses the layout the file was imported with.
			var importFile = fileInfos.First() as ImportFile;
			ep.FileType = importFile.FileType;
			ep.ColumnNameType = importFile.ColumnNameType;
			ep.SourceLanguage = importFile.SourceLanguage;
			ep.TextSelection = ExportSelection.AllTexts;
			ep.FileName = "";
			LocalizableTextCollection texts = new LocalizableTextCollection();
			string fileName = "";
			ProjectFile projectFile = new ProjectFile(fileName);
			projectFile.Texts = texts;
			Exporter.Export(ep, projectFile, fileName);
		}
		#endregion

		#region Private Methoden
		private void ShowData(IEnumerable<FileInfo> fileInfos)
		{
			this.fileInfos = fileInfos;
			foreach (var fileInfo in fileInfos)
			{
				// Errors are grouped by state text first and then by language. Example: 5 errors
				// in two states and two languages give at most four rows, each showing its own
				// count.
				foreach (var errGroup in fileInfo.Errors.GroupBy(te => te.StateText))
				{
					foreach (var lGroup in errGroup.GroupBy(te => te.Language))
					{
#pragma warning disable CA1305 // Specify IFormatProvider
						ListViewItem lvi = new ListViewItem(new[] { Path.GetFileName(fileInfo.FileName),
							lGroup.Count().ToString(), lGroup.Key.Name }, GetGroup(errGroup.Key));
#pragma warning restore CA1305 // Specify IFormatProvider
						lvwErrors.Items.Add(lvi);
					}
				}
			}
			// Sizing to the header alone can cut off cell text, and sizing to the content alone
			// can cut off the header. Measuring both and keeping the wider width shows both in
			// full.
			foreach (ColumnHeader column in lvwErrors.Columns)
			{
				column.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
				var headerWidth = column.Width;
				column.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
				var contentWidth = column.Width;
				column.Width = Math.Max(headerWidth, contentWidth);
			}
		}

		private ListViewGroup GetGroup(string stateText)
		{
			// The group is looked up by its key, which is the state text. All rows with the same
			// state, from any file, share one group, and a new group is created only the first
			// time a state appears.
			var lvg = lvwErrors.Groups[stateText];
			if (lvg == null)
			{
				lvg = new ListViewGroup(stateText, stateText);
				lvwErrors.Groups.Add(lvg);
			}
			return lvg;
		}
		#endregion
	}
}
