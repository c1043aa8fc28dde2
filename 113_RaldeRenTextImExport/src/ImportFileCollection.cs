/*
 * Builds the set of import files for one import from a chosen file: that file is loaded first,
 * then sibling files in the same directory whose names share the part before the target-language
 * suffix and the extension are loaded too. Siblings are kept only when they have the first file's
 * source language and name a target language. TargetLanguages is then filled from the files, and
 * the language indexer lets the importer pick the file for each target language.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	internal class ImportFileCollection : FileInfoCollectionBase<ImportFile>
	{
		public LanguageCollection TargetLanguages { get; } = new LanguageCollection();

		private ImportFileCollection()
		{
		}

		public static ImportFileCollection Load(string fileName)
		{
			if (!File.Exists(fileName))
			{
				throw new FileNotFoundException(TextRes.GetText("exFileNotFound", fileName));
			}
			var importFileCollection = new ImportFileCollection();
			var fi = ImportFile.Load(fileName);
			importFileCollection.Add(fi);

			LanguagePlaceholderType lt;
			// If the file name ends with none of the first target language's identifiers, no
			// pattern is found and the collection holds only this file.
			var fileNamePattern = importFileCollection.GetFileNamePattern(fileName, fi.FirstTargetLanguage, out lt);
			if (fileNamePattern != null)
			{
				var matchFileNames = FindFiles(fileName, fileNamePattern);
				foreach (var matchFileName in matchFileNames)
				{
					// A sibling that fails to load is skipped silently, so one bad file does not
					// stop the others from being imported.
					try
					{
						var fi2 = ImportFile.Load(matchFileName);
						if (fi.SourceLanguage == fi2.SourceLanguage && fi2.FirstTargetLanguage != Language.Empty)
						{
							importFileCollection.Add(fi2);
						}
					}
					catch (Exception)
					{
					}
				}
			}
			// A single file can carry several target languages, so all of them are taken; with
			// several files, each file contributes only its first target language.
			if (importFileCollection.Count == 1)
			{
				foreach (var language in importFileCollection[0].TargetLanguages)
				{
					importFileCollection.TargetLanguages.Add(language);
				}
			}
			else
			{
				foreach (var importFile in importFileCollection)
				{
					importFileCollection.TargetLanguages.Add(importFile.FirstTargetLanguage);
				}
			}
			return importFileCollection;
		}

		public static ImportFileCollection LoadFromText(string clipboardData)
		{
			var importFileCollection = new ImportFileCollection();
			var fi = ImportFile.LoadFromText(clipboardData);
			importFileCollection.Add(fi);

			foreach (var language in fi.TargetLanguages)
			{
				importFileCollection.TargetLanguages.Add(language);
			}
			return importFileCollection;
		}

		public Language SourceLanguage => Count == 0 ? Language.Empty : this[0].SourceLanguage;

		/// <summary>
		/// With one file, that file is returned for any language; otherwise the file for that
		/// language is returned, or null if there is none.
		/// </summary>
		public ImportFile this[Language language] => Count == 1 ? this[0] : Contains(language) ? base[language] : null;

		private string GetFileNamePattern(string fileName, Language targetLanguage, out LanguagePlaceholderType languagePlaceholderType)
		{
			var nameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
			string fileNamePattern;
			// Example: for "Project_1033.xlf" with target LCID 1033, when the name does not end
			// with the language name, the pattern is "Project_*.xlf". The name is tried first,
			// then the LCID, then the three-letter Windows name.
			if (nameWithoutExtension.EndsWith(targetLanguage.Name))
			{
				languagePlaceholderType = LanguagePlaceholderType.Name;
				fileNamePattern = nameWithoutExtension.Substring(0, nameWithoutExtension.Length - targetLanguage.Name.Length);
			}
			else if (nameWithoutExtension.EndsWith(targetLanguage.Lcid.ToString()))
			{
				languagePlaceholderType = LanguagePlaceholderType.Lcid;
				fileNamePattern = nameWithoutExtension.Substring(0, nameWithoutExtension.Length - targetLanguage.Lcid.ToString().Length);
			}
			else if (targetLanguage.CultureInfo != null && nameWithoutExtension.EndsWith(targetLanguage.CultureInfo.ThreeLetterWindowsLanguageName))
			{
				languagePlaceholderType = LanguagePlaceholderType.ThreeLetterWindowsLanguageName;
				fileNamePattern = nameWithoutExtension.Substring(0, nameWithoutExtension.Length - targetLanguage.CultureInfo.ThreeLetterWindowsLanguageName.Length);
			}
			else
			{
				languagePlaceholderType = LanguagePlaceholderType.Lcid;
				return null;
			}
			fileNamePattern = fileNamePattern + "*" + Path.GetExtension(fileName);
			return fileNamePattern;
		}

		private static List<string> FindFiles(string fileName, string matchFileName)
		{
			var matchFileNames = new List<string>();
			// The pattern is searched in the chosen file's directory, and that file itself is
			// excluded by comparing path strings.
			foreach (var foundFile in Directory.GetFiles(Path.GetDirectoryName(fileName), matchFileName))
			{
				if (fileName != foundFile)
				{
					matchFileNames.Add(foundFile);
				}
			}
			return matchFileNames;
		}
	}
}
