/*
 * Defines the shared base for export writers. Concrete writers receive the export settings and the
 * project's texts, plus the translation-memory texts when the project has any, and fill in file
 * creation, header, data and disposal. Writers read a text's strings in the same language order
 * that GetLanguages returns. They filter each text through ExportConditionsApply before writing it
 * and label language columns through ColumnHeader.
 */
using System.Collections.Generic;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	internal abstract class ExportFileWriter
	{
		#region Felder
		protected readonly ExportParameters ExportParameters;
		protected readonly LocalizableTextCollection ProjectTexts;
		protected readonly LocalizableTextCollection TmxTexts;
		#endregion

		#region Öffentliche Methoden
		public abstract void CreateFile(string fileName);

		public abstract void WriteHeader(Language targetLanguage);

		public abstract FileInfo WriteData(Language targetLanguage);

		public abstract void Dispose();
		#endregion

		#region Geschützte Methoden
		protected ExportFileWriter(ExportParameters exportParameters, ProjectFile projectFile)
		{
			ExportParameters = exportParameters;
			ProjectTexts = projectFile.Texts;
			// A project without translation-memory texts gets an empty collection, so subclasses
			// can look up a text by key without a null check.
			TmxTexts = projectFile.Tmx != null ? projectFile.Tmx.Texts : new LocalizableTextCollection();
		}

		/// <summary>
		/// With Llcid, a language whose Lcid is 7 gives "L7". With SourceTarget, only the task
		/// decides the name. Any other combination returns an empty string.
		/// </summary>
		protected static string ColumnHeader(Language language, ColumnNameType columnNameType, LanguageTask languageTask)
		{
			switch (columnNameType)
			{
				case ColumnNameType.Llcid:
#pragma warning disable CA1305 // Specify IFormatProvider
					return $"L{language.Lcid}";
#pragma warning restore CA1305 // Specify IFormatProvider
				case ColumnNameType.SourceTarget:
					switch (languageTask)
					{
						case LanguageTask.Source:
							return "SourceLanguage";
						case LanguageTask.Target:
							return "TargetLanguage";
						case LanguageTask.Additional:
							return "AdditionalLanguage";
					}
					break;
			}
			return string.Empty;
		}

		/// <summary>
		/// A text passes only if its Path is among the selected group names, and, when
		/// SourceNotEmpty is set, only if it has a source text. It is then dropped only under the
		/// EmptyTexts selection and only when it is already translated.
		/// </summary>
		protected bool ExportConditionsApply(ExportParameters exportParameters, FileInfo fileInfo, Language targetLanguage, LocalizableText projectText, LocalizableText tmxText)
		{
			// Prüfen ob der Text in der Auswahl ist:
			if (!exportParameters.SelectedTextGroupNames.Contains(projectText.Path))
			{
				return false;
			}
			// Leere Quelltexte dürfen nie exportiert werden
			if (exportParameters.SourceNotEmpty)
			{
				string sourceText = projectText.LocalizedTexts.GetText(exportParameters.SourceLanguage.Lcid);
				if (string.IsNullOrEmpty(sourceText))
				{
					return false;
				}
			}
			// Leere Texte exportieren
			if (exportParameters.MultiFiles)
			{
				// One file per target language: with EmptyTexts, a text whose target language is
				// already filled is skipped.
				string targetText = projectText.LocalizedTexts.GetText(targetLanguage.Lcid);
				if (exportParameters.TextSelection == ExportSelection.EmptyTexts && !string.IsNullOrEmpty(targetText))
				{
					return false;
				}
			}
			else
			{
				// nur dann nicht exportieren, wenn in keiner Sprache ein Text steht
				int countTexts = 0;
				// Example: with 3 target languages all filled, countTexts is 3 and the text is
				// skipped under EmptyTexts. If one language is empty, countTexts is 2 and the text
				// is exported.
				foreach (Language language in exportParameters.TargetLanguages)
				{
					if (!string.IsNullOrEmpty(projectText.LocalizedTexts.GetText(language.Lcid)))
					{
						countTexts++;
					}
				}
				if (exportParameters.TextSelection == ExportSelection.EmptyTexts && (countTexts == exportParameters.TargetLanguages.Count))
				{
					return false;
				}

			}
			return true;
		}

		/// <summary>
		/// The order is source, then targets, then additional languages. Example: source de,
		/// MultiFiles with target en, additional fr gives [de, en, fr]. Without MultiFiles and with
		/// targets en and it, the result is [de, en, it, fr].
		/// </summary>
		protected static List<Language> GetLanguages(ExportParameters exportParameters, Language targetLanguage)
		{
			var result = new List<Language>
			{
				exportParameters.SourceLanguage
			};
			if (exportParameters.MultiFiles)
			{
				result.Add(targetLanguage);
			}
			else
			{
				result.AddRange(exportParameters.TargetLanguages);
			}
			result.AddRange(exportParameters.AdditionalLanguages);
			return result;
		}
		#endregion
	}
}
