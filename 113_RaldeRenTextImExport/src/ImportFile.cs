/*
 * Loads translatable texts from an import file or from clipboard text into Texts. The file
 * extension selects a reader, which is opened, analysed for columns and languages, and then read
 * row by row; the reader is disposed even when a step throws. A missing target language is taken
 * from the file name or asked of the user, and texts with a repeated FullName are merged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	internal class ImportFile : FileInfo
	{
		public LocalizableTextCollection Texts { get; } = new LocalizableTextCollection();

		private ImportFile() { }

		public static ImportFile Load(string fileName)
		{
			var result = new ImportFile();

			result.FileName = fileName;

			if (!File.Exists(fileName))
			{
				throw new FileNotFoundException(TextRes.GetText("exFileNotFound", fileName), fileName);
			}

			result.FileType = ImportFile.GetFileType(fileName);
			result.ReadTextData();

			return result;
		}
		public static ImportFile LoadFromText(string clipboardData)
		{
			// For clipboard data, FileName holds a display label, not a path.
			var result = new ImportFile { FileName = TextRes.GetText("lblClipboard"), FileType = FileTypeImExport.Clipboard };
			result.ReadTextData(clipboardData);
			return result;
		}
		public FileTypeImExport FileType { get; private set; }

		public ColumnNameType ColumnNameType { get; set; }

		public Language SourceLanguage { get; set; }

		private static FileTypeImExport GetFileType(string fileName)
		{
			// The extension is compared in lower case, so ".XLSX" also selects ExcelX.
			switch (Path.GetExtension(fileName).ToLower())
			{
				case ".xlsx":
					return FileTypeImExport.ExcelX;
				case ".xls":
					return FileTypeImExport.Excel;
				case ".txt":
					return FileTypeImExport.Text;
				case ".xlf":
					return FileTypeImExport.Xliff;
				default:
					throw new UnknownFileTypeException(fileName);
			}
		}
		private void ReadTextData(string textData = null)
		{
			ImportFileReader reader;

			switch (FileType)
			{
				case FileTypeImExport.ExcelX:
					reader = new ExcelXReader(this);
					break;
				case FileTypeImExport.Excel:
					reader = new ExcelReader(this);
					break;
				case FileTypeImExport.Text:
					reader = new TextFileReader(this);
					break;
				case FileTypeImExport.Clipboard:
					reader = new TextDataReader(this, textData);
					break;
				case FileTypeImExport.Xliff:
					reader = new XliffReader(this);
					break;
				default:
					return;
			}

			try
			{
				reader.Open();

				reader.Analyse();

				if (this.FirstTargetLanguage == Language.Empty)
				{
					var fileNameLanguage = Language.FromFileName(this.FileName);
					if (fileNameLanguage != Language.Empty)
					{
						TargetLanguages.Add(fileNameLanguage);
					}
				}

				if (this.FirstTargetLanguage == Language.Empty)
				{
					TargetLanguages.Add(FInquireLanguage.ShowDialog(this.FileName));
				}

				// Without both languages the import stops quietly with Texts empty, e.g. after the
				// language dialog was cancelled.
				if (this.SourceLanguage == Language.Empty || this.FirstTargetLanguage == Language.Empty)
				{
					return;
				}

				var textGroups = new Dictionary<string, int>();

				while (true)
				{
					LocalizableText text;
					if (!reader.Read(out text))
					{
						break;
					}

					if (text != null)
					{
						// textGroups acts as a set of distinct Path values, whose count becomes
						// TextGroupsCount.
						if (!textGroups.ContainsKey(text.Path))
						{
							textGroups.Add(text.Path, 0);
						}

						// Texte mergen (für Sprachen mit mehreren Spaltennamen(lcids)
						if (this.Texts.Contains(text.FullName))
						{
							var existingText = this.Texts[text.FullName];
							var sourceLanguageText = existingText.LocalizedTexts.GetText(this.SourceLanguage.Lcid);

							// A repeated FullName only updates the first target language, and only
							// when its source text equals the stored one; otherwise the later row
							// is dropped.
							if (sourceLanguageText == text.LocalizedTexts.GetText(this.SourceLanguage.Lcid))
							{
								existingText.LocalizedTexts[this.FirstTargetLanguage.Lcid] =
									text.LocalizedTexts.GetText(this.FirstTargetLanguage.Lcid);
							}
						}
						else
						{
							this.Texts.Add(text);
						}
					}
				}

				this.TextGroupsCount = textGroups.Count;
			}
			finally
			{
				reader.Dispose();
			}
		}
	}
}
