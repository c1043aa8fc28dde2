/*
 * Container that loads a language's text collection on demand and answers localized-text lookups
 * from it.
 */
namespace RaldeRen.ProjectFileModel
{
	using System;
	using System.Threading.Tasks;
	using System.Threading;
	using RaldeRen.ProjectFileModel.Internals;

	using RaldeRen.Runtime;

	public class LoadableLocalizedTextCollectionContainer : LoadableCollectionContainer<Language, LocalizedTextCollection>, ILocalizableCollection<LocalizedText>
	{
		public LoadableLocalizedTextCollectionContainer( Language parent ) :
			base( parent )
		{
		}

		protected override string OnGetFileName()
		{
			// A project named Demo with Lcid 1033 gives Demo.1033.lng.
			return $"{Parent.GetProjectFile().Name}.{Parent.Lcid}.lng";
		}

		public async virtual Task<( LocalizedText value, bool found )> TryGetValueAsync( string key, CancellationToken cancellation )
		{
			var collection = await GetDataAsync().ConfigureAwait( continueOnCapturedContext: false );
			if ( collection.TryGetLocalizedText( key, out var result ) )
			{
				// A key that exists but holds null or empty text returns the entry with found set
				// to false.
				return (result, !String.IsNullOrEmpty( result.Text ));
			}

			return (null, false);
		}
	}
}
