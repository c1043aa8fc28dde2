/*
 * Builds a minimal .xlsx workbook from rows kept in memory. CreateFile records the target name and
 * clears the buffer. WriteHeader adds the column-name row and the language row, and each WriteData
 * adds one row per text that passes the export conditions. Dispose writes the zip package with a
 * single sheet, storing every cell as a shared string. Nothing reaches disk before Dispose, and
 * Dispose without a CreateFile writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	/// <summary>
	/// Writes the texts into an Excel workbook (.xlsx) with one sheet "TidxTexts", the sheet that
	/// <see cref="ExcelXReader" /> reads back. The rows are those of the text file: column names,
	/// the languages, then one row a text (path, name, description, one column a language).
	/// </summary>
	internal class ExcelXWriter : ExportFileWriter
	{
		/// <summary>
		/// The SpreadsheetML main namespace, used for the workbook, sheet and shared-string
		/// elements.
		/// </summary>
		static readonly XNamespace Ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
		/// <summary>
		/// The relationships namespace, needed for the r:id attribute that links the sheet entry to
		/// its part.
		/// </summary>
		static readonly XNamespace RelNs = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

		/// <summary>
		/// Acts as the pending flag: it is set by CreateFile and cleared once Dispose has written
		/// the file.
		/// </summary>
		string _fileName;
		readonly List<List<string>> _rows = new List<List<string>>();

		public ExcelXWriter(ExportParameters exportParameters, ProjectFile projectFile)
			: base(exportParameters, projectFile)
		{
		}

		public override void CreateFile(string fileName)
		{
			// GetFullPath makes a bare file name resolve to the current directory, so
			// GetDirectoryName gets a real folder to create.
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
			_fileName = fileName;
			// Rows from an earlier file, if any, must not carry into this one.
			_rows.Clear();
		}

		public override void WriteHeader(Language targetLanguage)
		{
			var names = new List<string> { "FullName", "Name", "Description", ColumnHeader(ExportParameters.SourceLanguage, ExportParameters.ColumnNameType, LanguageTask.Source) };
			// With MultiFiles each file gets one target column for its own target language;
			// otherwise there is one column per target language.
			if (ExportParameters.MultiFiles)
				names.Add(ColumnHeader(targetLanguage, ExportParameters.ColumnNameType, LanguageTask.Target));
			else
				names.AddRange(ExportParameters.TargetLanguages.Select(language => ColumnHeader(language, ExportParameters.ColumnNameType, LanguageTask.Target)));
			names.AddRange(ExportParameters.AdditionalLanguages.Select(language => ColumnHeader(language, ExportParameters.ColumnNameType, LanguageTask.Additional)));
			_rows.Add(names);

			// Three blanks go under FullName, Name and Description, so the language values start
			// at the first language column.
			var languages = new List<string> { string.Empty, string.Empty, string.Empty };
			languages.AddRange(GetLanguages(ExportParameters, targetLanguage).Select(language => language.ToString()));
			_rows.Add(languages);
		}

		public override FileInfo WriteData(Language targetLanguage)
		{
			var fileInfo = new FileInfo { FileName = _fileName };
			List<Language> languages = GetLanguages(ExportParameters, targetLanguage);
			// The matching TMX entry of each text is passed to the filter along with the text.
			foreach (LocalizableText projectText in ProjectTexts.Where(text => ExportConditionsApply(ExportParameters, fileInfo, targetLanguage, text, TmxTexts.GetItem(text.Key))))
			{
				var row = new List<string> { projectText.Path, projectText.Name, projectText.Description };
				foreach (Language language in languages)
				{
					row.Add(projectText.LocalizedTexts.GetText(language.Lcid));
					// Each exported text adds one to the count of every language column it fills,
					// whether or not its text is empty.
					fileInfo.TextCounts[language]++;
				}
				_rows.Add(row);
			}
			return fileInfo;
		}

		public override void Dispose()
		{
			// A writer that was never given a file, or has already written it, does nothing here.
			if (_fileName == null) return;
			var strings = new List<string>();
			// Maps each distinct value to its shared-string position: rows ["A","B"] and ["A"]
			// give strings ["A","B"], with cells A1=0, B1=1 and A2=0.
			var index = new Dictionary<string, int>();
			var sheetData = new XElement(Ns + "sheetData");
			for (int r = 0; r < _rows.Count; r++)
			{
				var row = new XElement(Ns + "row", new XAttribute("r", r + 1));
				for (int c = 0; c < _rows[r].Count; c++)
				{
					// Null becomes empty because a Dictionary key can't be null.
					string value = _rows[r][c] ?? string.Empty;
					if (!index.TryGetValue(value, out int i))
					{
						i = strings.Count;
						strings.Add(value);
						index.Add(value, i);
					}
					// The cell reference is the column letters plus the 1-based row, e.g. C2, and
					// t="s" marks v as a shared-string index.
					row.Add(new XElement(Ns + "c", new XAttribute("r", ColumnName(c) + (r + 1)), new XAttribute("t", "s"), new XElement(Ns + "v", i)));
				}
				sheetData.Add(row);
			}

			// ZipArchiveMode.Create opens the file as new, so an existing file has to be removed
			// first.
			if (File.Exists(_fileName)) File.Delete(_fileName);
			using (ZipArchive zip = ZipFile.Open(_fileName, ZipArchiveMode.Create))
			{
				Write(zip, "[Content_Types].xml", new XDocument(new XElement((XNamespace)"http://schemas.openxmlformats.org/package/2006/content-types" + "Types",
					new XElement((XNamespace)"http://schemas.openxmlformats.org/package/2006/content-types" + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
					new XElement((XNamespace)"http://schemas.openxmlformats.org/package/2006/content-types" + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
					new XElement((XNamespace)"http://schemas.openxmlformats.org/package/2006/content-types" + "Override", new XAttribute("PartName", "/xl/workbook.xml"), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml")),
					new XElement((XNamespace)"http://schemas.openxmlformats.org/package/2006/content-types" + "Override", new XAttribute("PartName", "/xl/worksheets/sheet1.xml"), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml")),
					new XElement((XNamespace)"http://schemas.openxmlformats.org/package/2006/content-types" + "Override", new XAttribute("PartName", "/xl/sharedStrings.xml"), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml")))));
				// The package root points to the workbook; the workbook's relations give the
				// worksheet rId1 and the shared strings rId2.
				Write(zip, "_rels/.rels", Relationships(("rId1", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument", "xl/workbook.xml")));
				Write(zip, "xl/_rels/workbook.xml.rels", Relationships(
					("rId1", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet", "worksheets/sheet1.xml"),
					("rId2", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/sharedStrings", "sharedStrings.xml")));
				// The sheet entry uses rId1, the worksheet relation written above.
				Write(zip, "xl/workbook.xml", new XDocument(new XElement(Ns + "workbook", new XAttribute(XNamespace.Xmlns + "r", RelNs),
					new XElement(Ns + "sheets", new XElement(Ns + "sheet", new XAttribute("name", "TidxTexts"), new XAttribute("sheetId", 1), new XAttribute(RelNs + "id", "rId1"))))));
				Write(zip, "xl/worksheets/sheet1.xml", new XDocument(new XElement(Ns + "worksheet", sheetData)));
				// Every listed string is distinct, so count and uniqueCount are equal;
				// xml:space="preserve" keeps leading and trailing spaces in the texts.
				Write(zip, "xl/sharedStrings.xml", new XDocument(new XElement(Ns + "sst", new XAttribute("count", strings.Count), new XAttribute("uniqueCount", strings.Count),
					strings.Select(s => new XElement(Ns + "si", new XElement(Ns + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), s))))));
			}
			// Clearing the name makes a second Dispose do nothing.
			_fileName = null;
		}

		static XDocument Relationships(params (string id, string type, string target)[] relationships)
		{
			XNamespace ns = "http://schemas.openxmlformats.org/package/2006/relationships";
			return new XDocument(new XElement(ns + "Relationships",
				relationships.Select(r => new XElement(ns + "Relationship", new XAttribute("Id", r.id), new XAttribute("Type", r.type), new XAttribute("Target", r.target)))));
		}

		static void Write(ZipArchive zip, string name, XDocument document)
		{
			// Each part is written as UTF-8 without a byte-order mark.
			using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
				document.Save(writer);
		}

		/// <summary>
		/// Converts a 0-based index to letters in bijective base 26: 0→A, 25→Z, 26→AA; for 27 the
		/// loop starts at 28, takes 'B' from (27 % 26) and then 'A' from (0 % 26), giving "AB".
		/// </summary>
		static string ColumnName(int column)
		{
			string name = string.Empty;
			for (column++; column > 0; column = (column - 1) / 26)
				name = (char)('A' + (column - 1) % 26) + name;
			return name;
		}
	}
}
