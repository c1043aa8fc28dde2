/*
 * Describes output files, each with its target languages, per-language text counts and errors.
 * TotalTextCount is the largest count over the languages of a file, and over the files of a
 * collection, so counts of 12 and 10 give 12. The collection keys each file by its first target
 * language, so adding a second file with the same first language is rejected.
 */
using System.Collections.ObjectModel;
using System.Linq;

using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	class FileInfo : IKeyedObject<Language>
	{
		public Language Key { get { return FirstTargetLanguage; } }

		public string FileName { get; set; }

		public LanguageCollection TargetLanguages { get; set; } = new LanguageCollection();

		public Language FirstTargetLanguage
		{
			get
			{
				return (TargetLanguages.Count > 0) ? TargetLanguages[0] : Language.Empty;
			}
		}

		public TextCountCollection TextCounts { get; } = new TextCountCollection();

		public int TextGroupsCount { get; set; }

		public int TotalTextCount
		{
			get
			{
				return (TextCounts.Count == 0) ? 0 : TextCounts.Max(entry => entry.Value);
			}
		}

		public TextErrorCollection Errors { get; } = new TextErrorCollection();
	}

	class FileInfoCollectionBase<T> : KeyedCollection<Language, T> where T : FileInfo
	{
		protected override Language GetKeyForItem(T item)
		{
			return item.Key;
		}

		public int TotalTextCount
		{
			get
			{
				return (Count == 0) ? 0 : this.Max(a => a.TotalTextCount);
			}
		}
	}

	class FileInfoCollection : FileInfoCollectionBase<FileInfo>
	{
	}
}
