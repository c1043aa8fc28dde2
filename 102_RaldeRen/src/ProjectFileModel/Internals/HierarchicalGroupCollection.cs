/*
 * Holds named group definitions keyed by their GetName. Each item is attached to the collection's
 * owner on insert or replace and detached on removal. The owner can be a group element or a
 * system, and its type selects which delegate supplies the property name. A rename must be
 * reported through HierarchicalItemNameChanged with the old name so the key follows the item.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Stores named elements in this collection. The Name is derived from the element itself
	/// </summary>
	public class HierarchicalGroupCollection<TParentSystem, TElement> :
		LazyInitializedKeyedCollection<string, TElement>, IHierarchicalCollection
		where TParentSystem : SystemBase
		where TElement : class, IGroupDefinition<TParentSystem, TElement>, IHierarchicalItem
	{
		public object Parent { get; internal set; }

		public string PropertyName { get; internal set; }

		public HierarchicalGroupCollection(object parent,
			Func<TParentSystem, string> systemCollectionPropertyName,
			Func<TElement, string> elementCollectionPropertyName,
			IEqualityComparer<string> comparer = null)
			: base(uniqueKey: true, comparer: comparer)
		{
			Parent = parent;

			// The element test runs first, so an owner matching both types takes the element
			// delegate; an owner matching neither leaves PropertyName null.
			if (parent is TElement element)
			{
				PropertyName = elementCollectionPropertyName(element);
			}
			else if (parent is TParentSystem system)
			{
				PropertyName = systemCollectionPropertyName(system);
			}
		}

		protected override void InsertItem(int index, TElement item)
		{
			// Attaching before the base insert means the item already knows its owner and property
			// name once it is stored; SetItem does the same for a replacement.
			item.SetParent(Parent, PropertyName);
			base.InsertItem(index, item);
		}

		protected override void OnItemsRemoved(IEnumerable<TElement> items)
		{
			foreach (var item in items)
			{
				// Removed items get a null parent and property name, so they no longer point back
				// into this collection.
				item.SetParent(null, null);
			}
			base.OnItemsRemoved(items);
		}

		protected override void SetItem(int index, TElement item)
		{
			item.SetParent(Parent, PropertyName);
			base.SetItem(index, item);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
		}

		protected override string GetKeyForItem(TElement item)
		{
			return item.GetName();
		}

		// ----- INamedElementContainer implementation-------------


		public IHierarchicalItem GetNamedElement(string name)
		{
			// Checking Contains first makes an unknown name return null instead of throwing.
			if (Contains(name))
			{
				return ValueDictionary[name];
			}
			return null;
		}

		public bool RemoveNamedElement(string name)
		{
			if (!Contains(name))
			{
				return false;
			}
			var value = ValueDictionary[name];
			return Remove(value);
		}

		public void HierarchicalItemNameChanged(IHierarchicalItem item, string previousName)
		{
			// The item already carries its new name, so previousName is the only way to find the
			// old key; without this call lookups would keep using the stale key.
			ChangeKey(previousName, item.GetName());
		}
	}
}
