/*
 * Reads tab-separated text, one record per line, from a string. Analyse maps header names in the
 * first line to field positions and uses the second line to fill in the languages of
 * SourceLanguage and TargetLanguage columns. Read then turns each later line into a
 * LocalizableText. Subclasses change only where the lines come from, by overriding Open to set
 * TextReader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	internal class TextDataReader : ImportFileReader
	{
		protected TextReader TextReader;

		string textData;

		/// <summary>
		/// Field positions; -1 means the header had no such column.
		/// </summary>
		private int _indexFullName = -1;
		private int _indexName = -1;
		private int _indexSourceLanguage = -1;
		/// <summary>
		/// Maps field position to target language; Language.Empty marks a TargetLanguage column
		/// that is resolved from the second line.
		/// </summary>
		private readonly Dictionary<int, Language> _indexTargetLanguages = new Dictionary<int, Language>();

		public TextDataReader(ImportFile importFile, string textData = null) : base(importFile)
		{
			this.textData = textData;
		}

		public override void Open()
		{
			TextReader = new StringReader(textData);
		}

		public override void Analyse()
		{
			// Analyse der Spaltenüberschriften(erste Zeile)
			string textLine = TextReader.ReadLine();
			if (textLine == null)
			{
				throw new MissingDataException(TextRes.GetText("MsgFirstLine"));
			}

			var columnNames = new List<string>(textLine.Split(new char[] { '\t' }));

			for (int i = 0; i < columnNames.Count; i++)
			{
				var columnName = columnNames[i];

				switch (columnName)
				{
					case "FullName":
						_indexFullName = i;
						break;
					case "Name":
						_indexName = i;
						break;
					case "SourceLanguage":
						_indexSourceLanguage = i;
						this.ImportFile.ColumnNameType = ColumnNameType.SourceTarget;
						break;
					case "TargetLanguage":
						_indexTargetLanguages.Add(i, Language.Empty);
						break;
					default:
						// Any header containing L plus digits counts, e.g. "L1033". The first one
						// becomes the source unless a SourceLanguage column came earlier, and a
						// repeated target language is ignored.
						var match = Regex.Match(columnName, @"L(\d+)");

						if (match.Success)
						{
							var lcid = int.Parse(match.Groups[1].Value);

							if (_indexSourceLanguage == -1)
							{
								_indexSourceLanguage = i;
								this.ImportFile.SourceLanguage = new Language(lcid);
							}
							else
							{
								var language = new Language(lcid);
								if (!_indexTargetLanguages.ContainsValue(language))
								{
									_indexTargetLanguages.Add(i, language);
								}
							}
						}
						break;
				}
			}

			// Analyse der Datenzeilen(zweite Zeile)
			textLine = TextReader.ReadLine();
			if (textLine == null)
			{
				throw new MissingDataException(TextRes.GetText("MsgSecondLine"));
			}

			// The second line is consumed here and is never returned by Read.
			var values = new List<string>(textLine.Split(new char[] { '\t' }));

			// Ermittlung der SourceLanguage anhand des Inhaltes in der 2. Zeile
			if ((_indexSourceLanguage >= 0) && (this.ImportFile.SourceLanguage == Language.Empty))
			{
				// The second line is indexed directly, so it needs a field at each language column
				// position or this throws.
				var sourceLanguage = values[_indexSourceLanguage];

				this.ImportFile.SourceLanguage = Language.TryGetLanguage(sourceLanguage);
			}

			// Ermittlung der TargetLanguages anhand des Inhaltes in der 2. Zeile
			foreach (var indexTargetLanguage in _indexTargetLanguages.ToList())
			{
				var index = indexTargetLanguage.Key;

				if (indexTargetLanguage.Value == Language.Empty)
				{
					var targetLanguage = values[index];

					_indexTargetLanguages[index] = Language.TryGetLanguage(targetLanguage);
				}
			}

			foreach (var language in _indexTargetLanguages.Values)
			{
				this.ImportFile.TargetLanguages.Add(language);
			}

			if (_indexFullName == -1)
			{
				throw new MissingColumnException("FullName");
			}

			if (_indexName == -1)
			{
				throw new MissingColumnException("Name");
			}

			if (_indexSourceLanguage == -1)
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

			string textLine;

			if ((textLine = this.TextReader.ReadLine()) != null)
			{
				var values = textLine.Split(new char[] { '\t' });
				var fields = values.Length;

				// Zeile muss mindestens so viele Zellen haben, wie die Kopfzeile
				if ((_indexFullName < fields) && (_indexName < fields))
				{
					string name = values[_indexName].Trim();

					if (!string.IsNullOrEmpty(name))
					{
						// FullName is taken as it is, without the trimming applied to Name.
						text = new LocalizableText(name, values[_indexFullName]);

						// Quelltext
						var sourceLanguageText = (_indexSourceLanguage < fields) ? values[_indexSourceLanguage] : string.Empty;

						text.LocalizedTexts[this.ImportFile.SourceLanguage.Lcid] = sourceLanguageText;

						// Übersetzungen
						foreach (var indexTargetLanguage in _indexTargetLanguages)
						{
							var index = indexTargetLanguage.Key;
							var targetLanguage = indexTargetLanguage.Value;

							if (index < fields)
							{
								// A target whose field lies past the end gets no entry at all,
								// e.g. with header FullName, Name, L1031, L1033 and line
								// "A.B\tB\tHallo", only the 1031 source text is set.
								text.LocalizedTexts[targetLanguage.Lcid] = values[index];
							}
						}
					}
				}

				// Short or nameless lines still return true with text null; false means the end of
				// the input.
				return true;
			}
			else
			{
				return false;
			}
		}

		public override void Dispose()
		{
			// Null-safe, so this also works when Open never ran.
			this.TextReader?.Dispose();
		}
	}
}
