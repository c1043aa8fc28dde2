/*
 * Base for keyed collections whose items point back at a typed parent and at the name of the
 * property that holds them. Insert and replace attach the item; removal detaches it by resetting
 * the parent to its default. The string-based lookup, removal and rename methods convert names
 * into TKey, which is why TKey must be IConvertible.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	///  used in normal Collections, where the Key is a field of the values
	/// </summary>
	public abstract class HierarchicalKeyedCollection<TParent, TKey, TValue> :
		LazyInitializedKeyedCollection<TKey, TValue>, IHierarchicalCollection
		where TKey : IConvertible
		where TValue : IHierarchicalItem<TParent>
	{
		public TParent Parent { get; internal set; }

		public string PropertyName { get; internal set; }

		public HierarchicalKeyedCollection(TParent parent, string collectionPropertyName, IEqualityComparer<TKey> comparer = null)
			: base(uniqueKey: true, comparer: comparer)
		{
			Parent = parent;
			PropertyName = collectionPropertyName;
		}

		[System.Diagnostics.DebuggerStepThrough]
		protected override void InsertItem(int index, TValue item)
		{
			item.SetParent(Parent, PropertyName);
			base.InsertItem(index, item);
		}

		protected override void OnItemsRemoved(IEnumerable<TValue> items)
		{
			foreach (var item in items)
			{
				// default(TParent) is null for reference types, but it is a zero-filled value for
				// a struct parent.
				item.SetParent(default(TParent), null);
			}
			base.OnItemsRemoved(items);
		}

		protected override void SetItem(int index, TValue item)
		{
			item.SetParent(Parent, PropertyName);
			base.SetItem(index, item);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
		}

		// ----- INamedElementContainer implementation-------------


		public IHierarchicalItem GetNamedElement(string name)
		{
			// Convert.ChangeType turns the string into the key type, for example "12" into 12 for
			// int keys; a name that cannot be converted throws instead of returning null.
			var key = (TKey) Convert.ChangeType(name, typeof(TKey));
			if (Contains(key))
			{
				return ValueDictionary[key];
			}
			return null;
		}

		public bool RemoveNamedElement(string name)
		{
			var key = (TKey)Convert.ChangeType(name, typeof(TKey));
			if (!Contains(key))
			{
				return false;
			}
			var value = ValueDictionary[key];
			return Remove(value);
		}

		public void HierarchicalItemNameChanged(IHierarchicalItem item, string previousName)
		{
			// The old and new names are both converted, so the key is moved under the same rules
			// used for lookup.
			var key = (TKey)Convert.ChangeType(previousName, typeof(TKey));
			var newKey = (TKey)Convert.ChangeType(item.GetName(), typeof(TKey));
			ChangeKey(key, newKey);
		}
	}
}
