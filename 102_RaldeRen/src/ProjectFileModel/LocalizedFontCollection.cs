/*
 * Per-language collection of localized fonts that answers key lookups through the async
 * ILocalizableCollection interface.
 */
namespace RaldeRen.ProjectFileModel
{
	using System.Threading;
	using System.Threading.Tasks;
	using RaldeRen.ProjectFileModel.Internals;

	public class LocalizedFontCollection : HierarchicalCollection<Language, LocalizedFont>, ILocalizableCollection<LocalizedFont>
	{
		public LocalizedFontCollection( Language language ) : base( language, "LocalizedFonts" )
		{
		}

		/// <summary>
		/// The lookup is synchronous; its result is wrapped in an already completed task, which
		/// holds null and false on a miss.
		/// </summary>
		public Task<(LocalizedFont value, bool found)> TryGetValueAsync( string key, CancellationToken cancellation )
		{
			if ( TryGetValue( key, out var result ) )
			{
				return Task.FromResult( (result, true) );
			}

			return Task.FromResult( ((LocalizedFont)null, false) );
		}
	}
}
