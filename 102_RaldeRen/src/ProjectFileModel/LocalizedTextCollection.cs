/*
 * Per-language tree of localized texts, in which a leading '@' on a node key is ignored. Lookups,
 * adds and removals each hold the same lock. An add first resolves its key against the project
 * file, so it stores only keys that belong to known project items.
 */
namespace RaldeRen.ProjectFileModel
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Internals;
	using RaldeRen.Runtime;

	public class LocalizedTextCollection : HierarchicalNodeCollection<Language, Node, LocalizedText>, ILoadableCollection
	{
		/// <summary>
		/// Form without a parent; the parent is attached later through
		/// ILoadableCollection.SetParent.
		/// </summary>
		public LocalizedTextCollection()
			: base( null, "LocalizedTexts" )
		{
		}

		public LocalizedTextCollection( Language parent )
			: base( parent, "LocalizedTexts" )
		{
		}

		object textLock = new object();

		public bool TryGetLocalizedText( string key, out LocalizedText locText )
		{
			lock ( textLock )
			{
				if ( TryGetValue( key, out locText ) )
				{
					return true;
				}

				// Fallback to CCL expectation that key from other project is looked up by prefixing it with 'Application.'
				if ( !TryGetValue( "Application." + key, out locText ) )
				{
					return false;
				}

				return true;
			}
		}

		public bool AddOrUpdateLocalizedText( string key, string format )
		{
			// Returns false and changes nothing when the project has no item for the key.
			if ( false == RetrieveLocalizedTextKey( out var testedKey, key ) )
			{
				return false;
			}

			lock ( textLock )
			{
				if ( TryGetValue( testedKey, out var locText ) )
				{
					locText.Text = format;
				}
				else
				{
					Add( testedKey, new LocalizedText { Text = format } );
				}

				return true;
			}
		}

		/// <summary>
		/// Returns one result per key, in input order. ToArray runs inside the lock, so every
		/// removal happens while the lock is held.
		/// </summary>
		public bool[] RemoveLocalizedTexts( string[] keys )
		{
			lock ( textLock )
			{
				return keys.Select( key => this.Remove( key ) ).ToArray();
			}
		}

		protected override INode OnAddNewNode( INode currentNode, string key)
		{
			// Only one leading '@' is stripped, so "@Title" and "Title" reach the same node.
			if ( key.StartsWith( "@" ) )
			{
				key = key.Substring( 1 );
			}

			return base.OnAddNewNode(currentNode, key);
		}

		protected override INode OnGetNodeByName(INode currentNode, string key)
		{
			if ( key.StartsWith( "@" ) )
			{
				key = key.Substring( 1 );
			}

			return base.OnGetNodeByName(currentNode, key);
		}

		bool RetrieveLocalizedTextKey(out string testedKey, string key)
		{
			testedKey = Parent.Parent.GetLocalizableText( key );

			if ( false == ( this.GetProjectFile().TryGetHierarchicalItemByLocalizableKey( key, out var item ) ) )
			{
				testedKey = null;
				return false;
			}

			// A TextDefinition supplies its own LocalizableText; any other item keeps the key
			// built by the language system.
			testedKey = ( item as TextDefinition )?.LocalizableText ?? testedKey;

			return true;
		}
		
		#region ILoadableCollection implementation
		public Language Parent => OnGetParentNode<Language>();
		void ILoadableCollection.SetParent<TParent>( TParent parent ) => OnSetParentNode<TParent>( parent, null );
		#endregion
	}
}
