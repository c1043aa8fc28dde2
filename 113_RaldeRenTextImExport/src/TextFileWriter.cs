/*
 * Writes the export as a tab-separated table, either to a UTF-8 file or, when createTextFile is
 * false, to the clipboard. The whole table, with two header rows and one row per exported text, is
 * built as a string in RaldeRenToText and written in one step by WriteData. CreateFile must run
 * before WriteData in file mode, because it opens the stream that WriteData and Dispose use.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	internal class TextFileWriter : ExportFileWriter
	{
		#region Private Felder
		private StreamWriter sw;
		private readonly bool createTextFile;
		#endregion

		#region Konstruktoren
		public TextFileWriter(ExportParameters exportParameters, ProjectFile projectFile, bool createTextFile = true)
			: base(exportParameters, projectFile)
		{
			this.createTextFile = createTextFile;
		}
		#endregion

		#region Öffentliche Methoden
		public override void CreateFile(string fileName)
		{
			if (createTextFile)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(fileName));
				// The stream replaces any existing file instead of appending. The directory is
				// created first so that a new output folder does not make opening the file fail.
				sw = new StreamWriter(fileName, false, System.Text.Encoding.UTF8);
			}
		}

		public override void WriteHeader(Language targetLanguage)
		{
		}

		/// <summary>
		/// The returned FileInfo carries the number of texts written per language. The clipboard
		/// path passes Language.Empty as the target language.
		/// </summary>
		public override FileInfo WriteData(Language targetLanguage)
		{
			FileInfo fileInfo = new FileInfo();
			if (createTextFile)
			{
				sw.Write(RaldeRenToText(fileInfo, targetLanguage));
			}
			else
			{
				System.Windows.Forms.Clipboard.SetText(RaldeRenToText(fileInfo, Language.Empty));
			}
			return fileInfo;
		}

		/// <summary>
		/// In clipboard mode no stream was opened, so there is nothing to close.
		/// </summary>
		public override void Dispose()
		{
			if (createTextFile)
			{
				sw.Close();
			}
		}
		#endregion

		#region Private Methoden
		private string RaldeRenToText(FileInfo fileInfo, Language targetLanguage)
		{
			List<Language> languages = GetLanguages(ExportParameters, targetLanguage);
			var tabSepFile = new System.Text.StringBuilder();
			// Header aufbauen
			tabSepFile.Append("FullName\tName\tDescription");
			tabSepFile.Append("\t");
			tabSepFile.Append(ColumnHeader(ExportParameters.SourceLanguage, ExportParameters.ColumnNameType, LanguageTask.Source));
			if (ExportParameters.MultiFiles)
			{
				tabSepFile.Append("\t");
				tabSepFile.Append(ColumnHeader(targetLanguage, ExportParameters.ColumnNameType, LanguageTask.Target));
			}
			else
			{
				foreach (Language language in ExportParameters.TargetLanguages)
				{
					tabSepFile.Append("\t");
					tabSepFile.Append(ColumnHeader(language, ExportParameters.ColumnNameType, LanguageTask.Target));
				}
			}


			foreach (Language language in ExportParameters.AdditionalLanguages)
			{
				tabSepFile.Append("\t");
				tabSepFile.Append(ColumnHeader(language, ExportParameters.ColumnNameType, LanguageTask.Additional));
			}
			tabSepFile.AppendLine();
			// zweite Headerzeile
			tabSepFile.Append("\t\t");
			// The second header row starts with "\t\t" to leave FullName, Name and Description
			// empty, and then prints each language under its column.
			foreach (Language langugage in languages)
			{
				tabSepFile.Append("\t");
				tabSepFile.Append(langugage);
			}
			tabSepFile.AppendLine();
			// Data columns use the same list as the header rows, so every value lands under its
			// language. Every language of a passing text is written and counted, even when its
			// string is empty.
			foreach (LocalizableText projectText in ProjectTexts.Where(text => ExportConditionsApply(ExportParameters, fileInfo, targetLanguage, text, TmxTexts.GetItem(text.Key))))
			{
				tabSepFile.Append(projectText.Path);
				tabSepFile.Append("\t");
				tabSepFile.Append(projectText.Name);
				tabSepFile.Append("\t");
				tabSepFile.Append(projectText.Description);
				foreach (Language lang in languages)
				{
					tabSepFile.Append("\t");
					tabSepFile.Append(projectText.LocalizedTexts.GetText(lang.Lcid));
					// Example: two exported texts with the languages [de, en] leave both de and en
					// at a count of 2.
					fileInfo.TextCounts[lang]++;
				}
				tabSepFile.AppendLine();
			}
			return tabSepFile.ToString();
		}
		#endregion
	}
}
