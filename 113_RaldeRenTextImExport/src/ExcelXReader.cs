/*
 * Reads texts from the sheet named TidxTexts of an .xlsx package by opening it as a zip archive
 * and parsing its XML parts with LINQ to XML. Open loads the shared string table, resolves the
 * sheet's part path through the workbook relationships and keeps an enumerator over its rows.
 * Analyse consumes the first two rows to map header names to column letters and to set the source
 * and target languages on the ImportFile. Each later Read call advances the same enumerator by one
 * row, so the calls must come in the order Open, Analyse, Read, and Dispose closes the archive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	internal class ExcelXReader : ImportFileReader
	{
		/// <summary>
		/// SpreadsheetML main namespace; workbook, worksheet, row and cell elements are all looked
		/// up inside it.
		/// </summary>
		private XNamespace _ns = (XNamespace)"http://schemas.openxmlformats.org/spreadsheetml/2006/main";
		/// <summary>
		/// Matches the leading non-digit part of a cell reference, so "AB12" yields "AB"; dropping
		/// the row number lets header and data cells of one column share a key.
		/// </summary>
		private Regex _regexGetColumnName = new Regex(@"\D*", RegexOptions.Compiled);

		private ZipArchive _zip;
		/// <summary>
		/// Shared strings in file order; a cell with t="s" holds an index into this list.
		/// </summary>
		private List<string> _strings;
		/// <summary>
		/// Row cursor shared by Analyse and Read; its position carries the progress from one call
		/// to the next.
		/// </summary>
		private IEnumerator<XElement> _rows;

		private string _indexFullName = null;
		private string _indexName = null;
		private string _indexSourceLanguage = null;
		/// <summary>
		/// Maps column letters to a target language; Language.Empty marks a TargetLanguage column
		/// whose language is still to be read from the second row.
		/// </summary>
		private readonly Dictionary<string, Language> _indexTargetLanguages = new Dictionary<string, Language>();

		public ExcelXReader(ImportFile importFile) : base(importFile) { }

		/// <summary>
		/// Öffnet die Inpotdatei
		/// </summary>
		public override void Open()
		{
			// The archive stays open until Dispose, because ReadStrings and the sheet lookups
			// below read entries from it.
			_zip = ZipFile.OpenRead(this.ImportFile.FileName);

			// Runs before the try block, so failures reading sharedStrings.xml propagate as they
			// are and are not turned into MissingTableException.
			this.ReadStrings();

			try
			{
				string sheetPath = null;

				XDocument workbookDocument;

				using (Stream stream = _zip.GetEntry("xl/workbook.xml").Open())
				{
					workbookDocument = LoadDocument(stream);

					var tidxTextsWorkboookElement = workbookDocument
						.Element(_ns + "workbook")
						.Element(_ns + "sheets")
						.Elements(_ns + "sheet")
						.Where(e => e.Attribute("name").Value == "TidxTexts")
						.FirstOrDefault();

					// Without a sheet named TidxTexts, sheetPath stays null and rows are read from the
					// workbook document, which has no worksheet element, so the import ends with
					// MissingTableException.
					if (tidxTextsWorkboookElement != null)
					{
						XNamespace relNs = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
						// The sheet element only names a relationship id; the part path is looked
						// up in workbook.xml.rels.
						string relId = tidxTextsWorkboookElement.Attribute(relNs + "id").Value;
						using (Stream relsStream = _zip.GetEntry("xl/_rels/workbook.xml.rels").Open())
						{
							XNamespace pkgNs = "http://schemas.openxmlformats.org/package/2006/relationships";
							string target = LoadDocument(relsStream).Root.Elements(pkgNs + "Relationship")
								.First(e => e.Attribute("Id").Value == relId).Attribute("Target").Value;
							// A target starting with "/" is relative to the package root,
							// otherwise to the xl folder, e.g. "worksheets/sheet2.xml" becomes
							// "xl/worksheets/sheet2.xml".
							sheetPath = target.StartsWith("/") ? target.TrimStart('/') : "xl/" + target;
						}
					}
				}

				if (sheetPath != null)
				{
					using (Stream stream = _zip.GetEntry(sheetPath).Open())
					{
						workbookDocument = LoadDocument(stream);
					}
				}

				_rows = workbookDocument
					.Element(_ns + "worksheet")
					.Element(_ns + "sheetData")
					.Elements(_ns + "row")
					.GetEnumerator();

				if (workbookDocument == null)
					throw new Exception();
			}
			catch
			{
				// Any failure in the lookup, such as a missing part, relationship or element, is
				// reported as the missing TidxTexts table.
				throw new MissingTableException("TidxTexts");
			}
		}

		public override void Analyse()
		{
			// Analyse der Spaltenüberschriften(erste Zeile)
			if (!_rows.MoveNext())
			{
				throw new MissingDataException(TextRes.GetText("MsgFirstLine"));
			}

			var row = _rows.Current;

			// Header cells are keyed by column letters rather than by position, so cells left out
			// of a row do not shift the mapping.
			foreach (var cell in row.Elements(_ns + "c"))
			{
				var columnName = this.GetString(cell);
				var index = this.GetIndex(cell);

				switch (columnName)
				{
					case "FullName":
						_indexFullName = index;
						break;
					case "Name":
						_indexName = index;
						break;
					case "SourceLanguage":
						_indexSourceLanguage = index;
						this.ImportFile.ColumnNameType = ColumnNameType.SourceTarget;
						break;
					case "TargetLanguage":
						_indexTargetLanguages.Add(index, Language.Empty);
						break;
					default:
						// The pattern is not anchored, so any header containing L followed by
						// digits counts, e.g. "L1031" gives LCID 1031. The first such column
						// becomes the source unless a source column was already found; later ones
						// become targets, and a repeated language is skipped.
						var match = Regex.Match(columnName, @"L(\d+)");

						if (match.Success)
						{
							var lcid = int.Parse(match.Groups[1].Value);

							if (_indexSourceLanguage == null)
							{
								_indexSourceLanguage = index;
								this.ImportFile.SourceLanguage = new Language(lcid);
							}
							else
							{
								var language = new Language(lcid);
								if (!_indexTargetLanguages.ContainsValue(language))
								{
									_indexTargetLanguages.Add(index, language);
								}
							}
						}
						break;
				}
			}

			// Analyse der Datenzeilen(zweite Zeile)
			if (!_rows.MoveNext())
			{
				throw new MissingDataException(TextRes.GetText("MsgSecondLine"));
			}

			// The second row is consumed here and is never returned by Read.
			row = _rows.Current;

			// Ermittlung der SourceLanguage anhand des Inhaltes in der 2. Zeile
			if ((_indexSourceLanguage != null) && (this.ImportFile.SourceLanguage == Language.Empty))
			{
				var sourceLanguage = this.GetString(row, _indexSourceLanguage);

				this.ImportFile.SourceLanguage = Language.TryGetLanguage(sourceLanguage);
			}

			// Ermittlung der TargetLanguages anhand des Inhaltes in der 2. Zeile
			foreach (var indexTargetLanguage in _indexTargetLanguages.ToList())
			{
				var index = indexTargetLanguage.Key;

				if (indexTargetLanguage.Value == Language.Empty)
				{
					var targetLanguage = this.GetString(row, index);

					_indexTargetLanguages[index] = Language.TryGetLanguage(targetLanguage);
				}
			}

			// Targets are added to the ImportFile before the checks below, so they are already
			// present when a missing column throws.
			foreach (var language in _indexTargetLanguages.Values)
			{
				this.ImportFile.TargetLanguages.Add(language);
			}

			if (_indexFullName == null)
			{
				throw new MissingColumnException("FullName");
			}

			if (_indexName == null)
			{
				throw new MissingColumnException("Name");
			}

			if (_indexSourceLanguage == null)
			{
				throw new MissingColumnException("SourceLanguage/Ldddd");
			}

			if (_indexTargetLanguages.Count == 0)
			{
				throw new MissingColumnException("TargetLanguage/Ldddd");
			}
		}

		public override bool Read(out LocalizableText text)
		{
			text = null;

			if (_rows.MoveNext())
			{
				var row = _rows.Current;

				// A row whose name is empty after trimming still returns true with text left null,
				// so the caller skips it and reads on.
				string name = this.GetString(row, _indexName).Trim();

				if (!string.IsNullOrEmpty(name))
				{
					text = new LocalizableText(name, this.GetString(row, _indexFullName).Trim());

					// Quelltext
					var sourceLanguageText = this.GetString(row, _indexSourceLanguage);

					text.LocalizedTexts[this.ImportFile.SourceLanguage.Lcid] = sourceLanguageText;

					// Übersetzungen
					foreach (var indexTargetLanguage in _indexTargetLanguages)
					{
						var index = indexTargetLanguage.Key;
						var targetLanguage = indexTargetLanguage.Value;

						// Every target gets an entry; a cell absent from the row gives an empty
						// string.
						text.LocalizedTexts[targetLanguage.Lcid] = this.GetString(row, index);
					}
				}
				return true;
			}
			return false;
		}

		public override void Dispose()
		{
			_zip?.Dispose();
		}

		private static XDocument LoadDocument(Stream stream)
		{
			// A DTD makes parsing fail with an XmlException, and no external resources are
			// resolved.
			var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

			using (var reader = XmlReader.Create(stream, settings))
			{
				return XDocument.Load(reader);
			}
		}

		private void ReadStrings()
		{
			using (Stream stream = _zip.GetEntry(@"xl/sharedStrings.xml").Open())
			{
				XNamespace ns = (XNamespace)"http://schemas.openxmlformats.org/spreadsheetml/2006/main";

				XDocument stringsDocument = LoadDocument(stream);

				// _strings becomes null when the root element is not sst.
				_strings = stringsDocument
					.Element(ns + "sst")
					?.Elements(ns + "si")
					.Select(e => GetSharedString(e))
					.ToList();
			}
		}

		/// <summary>
		/// A shared string item holds either one t element or rich-text runs r, each with its own
		/// t; runs are joined in order, e.g. "Hel" and "lo" give "Hello". Items with neither give
		/// an empty string.
		/// </summary>
		private string GetSharedString(XElement xElement)
		{
			XNamespace ns = (XNamespace)"http://schemas.openxmlformats.org/spreadsheetml/2006/main";
			var tElement = xElement.Element(ns + "t");
			if (tElement != null)
			{
				return tElement.Value;
			}

			var rItems = xElement.Elements(ns + "r").ToList();
			if (rItems.Count > 0)
			{
				return rItems.Aggregate("", (s, e) => s + e.Element(ns + "t")?.Value);
			}

			return string.Empty;
		}

		private string GetString(XElement cell)
		{
			// Used for header cells: a shared-string index that does not parse yields an empty
			// string instead of throwing.
			if (cell.Attribute("t")?.Value == "s")
			{
				if (int.TryParse(cell.Element(_ns + "v")?.Value, out int index))
				{
					return _strings[index];
				}

				return string.Empty;
			}
			else
			{
				// Other cell types return the raw text of the value element, so numbers come back
				// as written in the XML.
				return (cell.Element(_ns + "v")?.Value) ?? string.Empty;
			}
		}

		private string GetIndex(XElement cell)
		{
			var r = cell.Attribute("r");

			if (r == null)
			{
				return null;
			}

			return _regexGetColumnName.Match(r.Value).Value;
		}

		/// <summary>
		/// Finds the cell by comparing the column letters of each cell in the row; a missing cell
		/// means an empty value.
		/// </summary>
		private string GetString(XElement row, string index)
		{
			var cell = row.Elements(_ns + "c")
				.FirstOrDefault(e => this.GetIndex(e) == index);

			if (cell == null)
			{
				return string.Empty;
			}

			if (cell.Attribute("t")?.Value == "s")
			{
				// Unlike the header overload, a missing or unparsable value element here throws.
				int valueIndex = int.Parse(cell.Element(_ns + "v").Value);
				return _strings[valueIndex];
			}
			else
			{
				return (cell.Element(_ns + "v")?.Value) ?? string.Empty;
			}
		}
	}
}
