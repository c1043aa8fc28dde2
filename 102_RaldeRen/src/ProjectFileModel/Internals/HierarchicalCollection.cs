/*
 * Keys a hierarchical collection by string, taking each key from the item's GetName; the base
 * class attaches each item to the parent.
 */
using System.Collections.Generic;

namespace RaldeRen.ProjectFileModel.Internals
{
	public class HierarchicalCollection<TParent, TChild> : HierarchicalKeyedCollection<TParent, string, TChild> where TChild : IHierarchicalItem<TParent>
	{

		protected override string GetKeyForItem(TChild item)
		{
			return item.GetName();
		}

		public HierarchicalCollection(TParent parent, string collectionPropertyName, IEqualityComparer<string> comparer = null)
			: base(parent, collectionPropertyName, comparer)
		{
		}
	}
}
