using System.Collections.Generic;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	/// <summary>
	/// The languages of a project, an export or an import file, in their order.
	/// </summary>
	class LanguageCollection : List<Language>
	{
		public LanguageCollection()
		{
		}

		public LanguageCollection(IEnumerable<Language> languages) : base(languages)
		{
		}

		/// <summary>
		/// The language of this name (e.g. "de-DE"), or <see cref="Language.Empty" />.
		/// </summary>
		public Language this[string name]
		{
			get { return Exists(language => language.Name == name) ? Find(language => language.Name == name) : Language.Empty; }
		}
	}

	/// <summary>
	/// An object that keyed collections find by its key.
	/// </summary>
	interface IKeyedObject<T>
	{
		T Key { get; }
	}
}
