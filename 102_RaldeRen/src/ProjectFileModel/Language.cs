/*
 * Describes one language of a LanguageSystem and builds its stores for localized values, fonts and
 * texts the first time each is needed. Its Culture comes from ParentLcid when that is set and from
 * Lcid otherwise, and Culture also supplies a fallback Name. When the language is attached to a
 * language system, its loadable text container is registered with that system's parent project
 * file, so the texts file can be loaded.
 */
namespace RaldeRen.ProjectFileModel
{
	using System.Globalization;

	using Internals;
	using RaldeRen.Runtime;

	public class Language : ItemDefinitionBase<LanguageSystem>
	{
		public Language()
		{
			Lcid = 0;
			this.name = string.Empty;
		}

		private string name;
		public string Name
		{
			get
			{
				// An empty name is replaced by the culture's English name and cached. Culture
				// never returns null here, so with Lcid 0 the invariant culture's name is used.
				if ( string.IsNullOrEmpty( this.name ) && null != Culture )
				{
					this.name = Culture.EnglishName;
				}

				return this.name;
			}
			set
			{
				var oldName = this.name;
				this.name = value;
				this.NameHasChanged( oldName );
			}
		}

		public string FileName { get; set; }
		public string Locale { get; set; }
		public string ParentLocale { get; set; }
		public string DefaultLocale { get; set; }
		public string EnglishName { get; set; }
		public string NativeName { get; set; }

		public int? ParentLcid { get; set; }
		public int? DefaultLcid { get; set; }
		public int Lcid { get; set; }

		LocalizedValueCollection localizedValues;
		public LocalizedValueCollection LocalizedValues
		{
			get
			{
				return localizedValues ?? ( localizedValues = new LocalizedValueCollection( this ) );
			}
		}

		LoadableLocalizedTextCollectionContainer loadableLocalizedTexts;
		public LoadableLocalizedTextCollectionContainer LoadableLocalizedTexts
		{
			get
			{
				return loadableLocalizedTexts ?? ( loadableLocalizedTexts = new LoadableLocalizedTextCollectionContainer( this ) );
			}
		}

		public LocalizedTextCollection LocalizedTexts => LoadableLocalizedTexts.Collection;

		LocalizedFontCollection localizedFonts;
		public LocalizedFontCollection LocalizedFonts => localizedFonts ?? (localizedFonts = new LocalizedFontCollection(this));

		internal void ProjectFileChanged( ProjectFile projectFile )
		{
			projectFile?.RegisterLoadableCollection( LoadableLocalizedTexts );
		}

		public bool HasLocalizedInformations
		{
			get
			{
				return LoadableLocalizedTexts.FileExists || LoadableLocalizedTexts.HasEntries;
			}
		}

		public override string GetName()
		{
			return Name;
		}

		public string LocalizableName => "@LanguageSystem.Languages." + this.Name;

		public CultureInfo Culture
		{
			get
			{
				// ParentLcid takes precedence over Lcid. A result of 0, or a lookup that throws,
				// yields InvariantCulture.
				int lcid = this.ParentLcid.HasValue ? this.ParentLcid.Value : this.Lcid;
				try
				{
					if ( 0 != lcid )
					{
						return RaldeRenCultureInfo.GetCultureInfo( lcid );
					}
				}
				catch
				{
				}
				return CultureInfo.InvariantCulture;
			}
		}

		protected override void OnSetParent( LanguageSystem parent, string propertyName )
		{
			// This check runs before base.OnSetParent, so Parent is still the previous parent.
			// Registration happens only if there was no previous parent, or if that parent had no
			// parent of its own.
			if ( null == this.Parent?.Parent )
			{
				ProjectFileChanged( parent?.Parent );
			}

			base.OnSetParent( parent, propertyName );
		}

		public T CreateTextCollection<T>() where T : LoadableLocalizedTextCollectionContainer, new()
		{
			var result = new T();

			result.CopyFrom( loadableLocalizedTexts );

			loadableLocalizedTexts = result;

			return result;
		}
	}
}
