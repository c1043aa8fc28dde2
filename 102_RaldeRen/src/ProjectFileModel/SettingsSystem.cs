/*
 * Settings store organised as a tree of nodes whose leaves are SettingsEntry items. OpenBaseKey
 * and OpenSubKey walk the tree by node name and return null when a level is missing. GetValue and
 * SetValue then read and write the entry values on the node that was reached. The null results
 * pass safely into the next call, because each extension method accepts a null node.
 */
namespace RaldeRen.ProjectFileModel
{
	using System;
	using Internals;
	using System.Linq;
	using RaldeRen.Runtime;

	public class SettingsSystem : SystemBase
	{
		SettingsEntryCollection settings;

		public SettingsEntryCollection Settings
		{
			get
			{
				return settings ?? ( settings = new SettingsEntryCollection( this ) );
			}
		}

		public INode OpenBaseKey( string keyName )
		{
			// Reads the field rather than Settings, so nothing is created and null is returned if
			// the collection was never built.
			if ( null != this.settings )
			{
				if ( ((INode)this.settings).Nodes.Contains( keyName ) )
				{
					var key = ((INode)this.settings).Nodes[ keyName ];

					return key;
				}
			}

			return null;
		}

		public override bool TryGetHierarchicalItemByLocalizableName( string localizableKey, out IHierarchicalItem hierarchicalItem )
		{
			// The settings expose no localizable items, so every lookup fails.
			hierarchicalItem = null;
			return false;
		}
	}

	public static class SettingsSystemExtensions
	{
		public static INode OpenSubKey( this INode settingsNode, string keyName )
		{
			if ( null != settingsNode )
			{
				if ( settingsNode.Nodes.Contains( keyName ) )
				{
					var key = settingsNode.Nodes[ keyName ];

					return key;
				}
			}

			return null;
		}

		public static T GetValue<T>( this INode settingsNode, string name )
		{
			var value = default( T );

			if ( null != settingsNode )
			{
				// A missing name, a leaf that is not a SettingsEntry, or a type mismatch all give
				// default(T). For example, 5 stored as an int and read as a long gives 0.
				if ( settingsNode.Leafs.Contains( name ) )
				{
					if ( settingsNode.Leafs[ name ] is SettingsEntry settingsValue )
					{
						// A null stored Value yields default(T).
						if ( settingsValue.Value?.GetType() == typeof( T ) )
						{
							value = (T)settingsValue.Value;
						}
					}
				}
			}

			return value;
		}

		public static void SetValue( this INode settingsNode, string name, object value )
		{
			if ( null == settingsNode )
			{
				return;
			}
			if ( settingsNode.Leafs.Contains( name ) )
			{
				if ( settingsNode.Leafs[ name ] is SettingsEntry settingsValue )
				{
					settingsValue.Value = value;
				}
			}
			else
			{
				// The generic GetValue methods always searches in Leafs, because it returns the SettingsEntry.Value ==> So we have to add new settings the same way
				settingsNode.Leafs.Add( new SettingsEntry { Name = name, Value = value } );
			}
		}
	}
}
