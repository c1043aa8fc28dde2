/*
 * Per-language tree of localized values reached through the async ILocalizableCollection
 * interface; a leading '@' on a node key is ignored when adding or finding nodes.
 */
namespace RaldeRen.ProjectFileModel
{
	using System;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using RaldeRen.ProjectFileModel.Internals;

	public class LocalizedValueCollection : HierarchicalNodeCollection<Language, Node, ILocalizedValue>, ILocalizableCollection<ILocalizedValue>
	{
		public LocalizedValueCollection( Language language )
			: base( language, "LocalizedValues" )
		{
		}

		protected override INode OnAddNewNode( INode currentNode, string key )
		{
			// Same '@' stripping as the text collection, so "@Name" and "Name" share a node.
			if ( key.StartsWith( "@" ) )
			{
				key = key.Substring( 1 );
			}

			return base.OnAddNewNode(currentNode, key);
		}

		protected override INode OnGetNodeByName( INode currentNode, string key )
		{
			if ( key.StartsWith( "@" ) )
			{
				key = key.Substring( 1 );
			}

			return base.OnGetNodeByName(currentNode, key);
		}

		/// <summary>
		/// Answers synchronously. For the key "Title", "Title" is tried first and then
		/// "Application.Title"; the first hit returns found true, and a double miss returns null
		/// with false.
		/// </summary>
		public Task<(ILocalizedValue value, bool found)> TryGetValueAsync( string key, CancellationToken cancellation )
		{
			if ( TryGetValue( key, out var result ) )
			{
				return Task.FromResult( (result, true ) );
			}

			// Fallback to CCL expectation that key from other project is looked up by prefixing it with 'Application.'
			if ( !TryGetValue( "Application." + key, out result ) )
			{
				return Task.FromResult( ((ILocalizedValue)null, false) );
			}

			return Task.FromResult( (result, true ) );
		}
	}
}
