/*
 * Imports localizable texts from the TidxTexts worksheet of an Excel workbook through OLE DB.
 * Callers run Open, then Analyse, then Read until it returns false, then Dispose, and all of them
 * share one forward-only data reader. Analyse consumes the heading row and the language row,
 * records where each column role sits and fills the languages of ImportFile. Read then maps each
 * later row onto a LocalizableText using those column positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Text.RegularExpressions;

using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	class ExcelReader : ImportFileReader
	{
		public ExcelReader(ImportFile importFile)
			: base(importFile)
		{
		}

		OleDbConnection _cnn;
		OleDbCommand _cmd;
		OleDbDataReader _rdr;

		/// <summary>
		/// Column positions found by Analyse; -1 means the heading was not seen, which Analyse
		/// reports as a missing column.
		/// </summary>
		int _indexFullName = -1;
		int _indexName = -1;
		int _indexSourceLanguage = -1;
		/// <summary>
		/// Maps each target column index to its language; Language.Empty marks a TargetLanguage
		/// heading whose language is resolved from the second row.
		/// </summary>
		readonly Dictionary<int, Language> _indexTargetLanguages = new Dictionary<int, Language>();

		public override void Open()
		{
			// HDR=NO makes the provider return the heading row as ordinary data, so Analyse can
			// read the column names through the data reader.
			_cnn = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=""Excel 5.0;HDR=NO;"";Data Source=""" + ImportFile.FileName + @"""");
			_cnn.Open();

			// Any failure to query the sheet is reported as a missing TidxTexts table.
			try
			{
				_cmd = new OleDbCommand("SELECT * FROM `TidxTexts$`", _cnn);
				_rdr = _cmd.ExecuteReader();
			}
			catch (Exception)
			{
				throw new MissingTableException("TidxTexts");
			}
		}

		public override void Analyse()
		{
			// get column information
			if (!_rdr.Read())
			{
				throw new MissingDataException(TextRes.GetText("MsgFirstLine"));
			}

			for (int index = 0; index < _rdr.FieldCount; index++)
			{
				var fieldName = _rdr.IsDBNull(index) ? string.Empty : _rdr.GetString(index);
				switch (fieldName)
				{
					case "FullName":
						_indexFullName = index;
						break;

					case "Name":
						_indexName = index;
						break;

					case "SourceLanguage":
						_indexSourceLanguage = index;
						ImportFile.ColumnNameType = ColumnNameType.SourceTarget;
						break;

					case "TargetLanguage":
						_indexTargetLanguages.Add(index, Language.Empty);
						break;

					default:
						// The pattern is unanchored, so any heading containing L followed by
						// digits counts; L1031 gives LCID 1031. The first such column becomes the
						// source unless a source column was already found, later ones become
						// targets, and only the first column per target language is kept.
						var match = Regex.Match(fieldName, @"L(\d+)");
						if (match.Success)
						{
							var lcid = int.Parse(match.Groups[1].Value);
							if (_indexSourceLanguage == -1)
							{
								_indexSourceLanguage = index;
								ImportFile.SourceLanguage = new Language(lcid);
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

			// get language values
			if (!_rdr.Read())
			{
				throw new MissingDataException(TextRes.GetText("MsgSecondLine"));
			}

			// A SourceLanguage heading leaves the language unset, so the language name is taken
			// from the second row of that column.
			if ((_indexSourceLanguage >= 0) && (ImportFile.SourceLanguage == Language.Empty))
			{
				var sourceLanguage = _rdr.IsDBNull(_indexSourceLanguage) ? string.Empty : _rdr.GetString(_indexSourceLanguage);
				ImportFile.SourceLanguage = Language.TryGetLanguage(sourceLanguage);
			}

			// Iterates over a copy so that the dictionary can be written inside the loop.
			foreach (var item in _indexTargetLanguages.ToList())
			{
				var index = item.Key;
				if (item.Value == Language.Empty)
				{
					var targetLanguage = _rdr.IsDBNull(index) ? string.Empty : _rdr.GetString(index);
					_indexTargetLanguages[index] = Language.TryGetLanguage(targetLanguage);
				}
			}

			foreach (var language in _indexTargetLanguages.Values)
			{
				ImportFile.TargetLanguages.Add(language);
			}

			// check column information
			if (_indexFullName == -1)
				throw new MissingColumnException("FullName");

			if (_indexName == -1)
				throw new MissingColumnException("Name");

			if (_indexSourceLanguage == -1)
				throw new MissingColumnException("SourceLanguage/Ldddd");

			if (_indexTargetLanguages.Count == 0)
				throw new MissingColumnException("TargetLanguage/Ldddd");
		}

		/// <summary>
		/// Returns true for every remaining row but leaves text null when the Name cell is empty or
		/// whitespace, so callers must check text before using it.
		/// </summary>
		public override bool Read(out LocalizableText text)
		{
			text = null;
			if (_rdr.Read())
			{
				var name = (_rdr.IsDBNull(_indexName) ? string.Empty : _rdr.GetString(_indexName)).Trim();
				if (!string.IsNullOrEmpty(name))
				{
					// create new LocalizableText
					text = new LocalizableText(
								name,
								(_rdr.IsDBNull(_indexFullName) ? string.Empty : _rdr.GetString(_indexFullName)).Trim());

					// collect localized texts
					var sourceText = _rdr.IsDBNull(_indexSourceLanguage) ? string.Empty : _rdr.GetString(_indexSourceLanguage);
					text.LocalizedTexts[ImportFile.SourceLanguage.Lcid] = sourceText;

					// Target texts are stored after the source text, so a target column with the
					// source LCID overwrites the source entry.
					foreach (var item in _indexTargetLanguages)
					{
						var index = item.Key;
						var targetLanguage = item.Value;
						text.LocalizedTexts[targetLanguage.Lcid] = _rdr.IsDBNull(index) ? string.Empty : _rdr.GetString(index);
					}
				}
				return true;
			}
			return false; // no more data
		}

		public override void Dispose()
		{
			if (_rdr != null)
			{
				_rdr.Dispose();
			}
			if (_cmd != null)
			{
				_cmd.Dispose();
			}
			_cnn.Dispose();
		}
	}
}
