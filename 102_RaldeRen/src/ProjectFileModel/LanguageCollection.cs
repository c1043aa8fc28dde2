/*
 * Collections of fonts and of languages under a LanguageSystem; the languages are keyed by Lcid.
 */
namespace RaldeRen.ProjectFileModel
{
	using System.Linq;
	using Internals;

	public class FontTypeCollection : HierarchicalCollection<LanguageSystem, FontType>
	{
		public FontTypeCollection( LanguageSystem languageSystem )
			: base( languageSystem, "FontTypes" )
		{
		}
	}

	public class LanguageCollection : HierarchicalKeyedCollection<LanguageSystem, int, Language>
	{
		public LanguageCollection( LanguageSystem languageSystem )
			: base( languageSystem, "Languages" )
		{
		}

		protected override int GetKeyForItem( Language item )
		{
			return item.Lcid;
		}

		public Language this[ string languageName ]
		{
			get
			{
				// Linear search by Name: returns null when nothing matches, and SingleOrDefault
				// throws when two languages share the name.
				return this.SingleOrDefault( item => item.Name == languageName );
			}
		}
	}
}
