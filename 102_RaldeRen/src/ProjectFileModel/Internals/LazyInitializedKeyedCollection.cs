/*
 * Implements a list whose items are also indexed by a key taken from each item through
 * GetKeyForItem. Order lives in a List, and lookup lives in a Dictionary. Both stores start unset:
 * they are filled from the value factory on first access, or created empty by the ValueDictionary
 * and ValueList getters. Read-only members test the raw fields, so they can answer -1, default or
 * false without allocating. Every insertion runs through InsertItem. Removals run through
 * RemoveItem or RemoveByKeys, and both report to OnItemsRemoved. When uniqueKey is false, items
 * with a null key live only in the list, and a repeated key remaps the dictionary to the newest
 * item.
 */
using System.Diagnostics;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.ProjectFileModel.Internals
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	[DebuggerDisplay("Count = {Count}")]
	[DebuggerTypeProxy(typeof(LazyInitializedKeyedCollectionDebugView<,>))]
	public abstract class LazyInitializedKeyedCollection<TKey, TValue> : LazyInitializedCollection, IList<TValue>, IList
	{
		/// <summary>
		/// A null comparer makes the dictionaries and SetItem fall back to the default equality for
		/// TKey.
		/// </summary>
		private readonly IEqualityComparer<TKey> equalityComparer;
		private Dictionary<TKey, TValue> valueDictionary;
		private List<TValue> valueList;
		/// <summary>
		/// When true, InsertItem rejects both null keys and keys that are already present.
		/// </summary>
		private readonly bool uniqueKey;

		protected abstract TKey GetKeyForItem(TValue item);

		public LazyInitializedKeyedCollection(bool uniqueKey, IEqualityComparer<TKey> comparer = null)
		{
			this.uniqueKey = uniqueKey;
			this.equalityComparer = comparer;
		}

		/// <summary>
		/// This runs inside EnsureValuesCreated. Both stores are sized to the source count, and
		/// then each item goes through Add, so the key rules apply. A null source leaves the stores
		/// unset, and the collection then reads as empty. An element that is not a TValue throws
		/// InvalidCastException in the foreach cast.
		/// </summary>
		protected override void OnAddFromValueFactory(ICollection enumerableItems)
		{
			if (enumerableItems == null)
			{
				return;
			}
			int count = enumerableItems.Count;
			this.valueDictionary = new Dictionary<TKey, TValue>(count, equalityComparer);
			this.valueList = new List<TValue>(count);
				
			foreach (TValue valueEntry in enumerableItems)
			{
				this.Add(valueEntry);
			}
		}

		/// <summary>
		/// This getter and ValueList always leave a store allocated. Members that only read avoid
		/// them until the fields are known to be non-null.
		/// </summary>
		protected Dictionary<TKey, TValue> ValueDictionary
		{
			get
			{
				this.EnsureValuesCreated();
				if (this.valueDictionary == null)
				{
					this.valueDictionary = new Dictionary<TKey, TValue>(this.equalityComparer);
				}
				return this.valueDictionary;
			}
		}

		protected List<TValue> ValueList
		{
			get
			{
				this.EnsureValuesCreated();
				if (this.valueList == null)
				{
					this.valueList = new List<TValue>();
				}
				return this.valueList;
			}
		}

		public int IndexOf(TValue item)
		{
			this.EnsureValuesCreated();
			if (this.valueList != null)
			{
				return this.ValueList.IndexOf(item);
			}
			return -1;
		}

		/// <summary>
		/// The dictionary resolves the key to an item, and a linear search of the list then finds
		/// that item's position. With non-unique keys, this is the position of the item most
		/// recently mapped to the key.
		/// </summary>
		public int IndexOf(TKey key)
		{
			this.EnsureValuesCreated();
			if (this.valueDictionary != null && this.valueList != null && this.ValueDictionary.ContainsKey(key))
			{
				return this.ValueList.IndexOf(this.ValueDictionary[key]);
			}
			return -1;
		}

		/// <summary>
		/// The range check allows index equal to Count, which means append. With three items, 3 is
		/// accepted and 4 throws.
		/// </summary>
		public void Insert(int index, TValue item)
		{
			if ((((index < 0) || (index > this.ValueList.Count))))
			{
				throw new ArgumentOutOfRangeException("index");
			}

			this.InsertItem(index, item);
		}

		public void RemoveAt(int index)
		{
			this.EnsureValuesCreated();
			if (this.valueList != null)
			{
				if ((((index < 0) || (index >= this.ValueList.Count))))
				{
					throw new ArgumentOutOfRangeException("index");
				}
				this.RemoveItem(index);
			}
		}

		/// <summary>
		/// When no list exists yet, the getter returns default(TValue) instead of throwing.
		/// </summary>
		public TValue this[int index]
		{
			get
			{
				this.EnsureValuesCreated();
				if (this.valueList != null)
				{
					if ((((index < 0) || (index >= this.ValueList.Count))))
					{
						throw new ArgumentOutOfRangeException("index");
					}
					return this.ValueList[index];
				}
				return default(TValue);
			}
			set
			{
				// No range check happens here. The List indexer inside SetItem throws
				// ArgumentOutOfRangeException for a bad index.
				this.SetItem(index, value);
			}
		}

		public TValue this[TKey key]
		{
			get
			{
				this.EnsureValuesCreated();
				if (this.valueDictionary != null)
				{
					// A missing key throws KeyNotFoundException from the Dictionary indexer,
					// unlike GetValueOrDefault and TryGetValue.
					return this.valueDictionary[key];
				}
				return default(TValue);
			}
		}

		public TValue GetValueOrDefault(TKey key)
		{
			Guard.ThrowIfArgumentNull("key", key);
			TValue value;
			EnsureValuesCreated();
			if (this.valueDictionary != null && this.valueDictionary.TryGetValue(key, out value))
			{
				return value;
			}
			return default(TValue);
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			Guard.ThrowIfArgumentNull("key", key);
			EnsureValuesCreated();
			if (this.valueDictionary != null && this.valueDictionary.TryGetValue(key, out value))
			{
				return true;
			}

			value = default(TValue);
			return false;
		}

		public void Add(TValue item)
		{
			// Appending through InsertItem at position Count means an override of InsertItem sees
			// every Add, AddRange and factory load.
			var index = this.ValueList.Count;
			this.InsertItem(index, item);
		}

		public void AddRange(IEnumerable<TValue> values)
		{
			foreach (TValue valueEntry in values)
			{
				this.Add(valueEntry);
			}
		}
		
		public void Clear()
		{
			this.ClearItems();
		}

		public bool Contains(TValue item)
		{
			this.EnsureValuesCreated();
			return (this.valueList != null && this.ValueList.Contains(item));
		}

		public bool Contains(TKey key)
		{
			Guard.ThrowIfArgumentNull("key", key);
			EnsureValuesCreated();
			return (this.valueDictionary != null && this.ValueDictionary.ContainsKey(key));
		}

		/// <summary>
		/// Only the dictionary entry is re-keyed; the item and its list position are unchanged.
		/// Both checks run before any change, so a missing oldKey (KeyNotFoundException) or a taken
		/// newKey (ArgumentException) leaves the map as it was.
		/// </summary>
		public void ChangeKey(TKey oldKey, TKey newKey)
		{
			this.EnsureValuesCreated();
			if (this.valueDictionary != null)
			{
				if (!this.ValueDictionary.ContainsKey(oldKey))
				{
					throw new KeyNotFoundException(string.Format("oldKey: {0}", oldKey));
				}
	
				if (this.ValueDictionary.ContainsKey(newKey))
				{
					throw new ArgumentException(string.Format("newKey: {0}", newKey));
				}
	
				var value = this.ValueDictionary[oldKey];
				this.ValueDictionary.Remove(oldKey);
				this.ValueDictionary.Add(newKey, value);
			}
		}

		public void CopyTo(TValue[] array, int arrayIndex)
		{
			this.EnsureValuesCreated();
			this.ValueList.CopyTo(array, arrayIndex);
		}

		public virtual int Count
		{
			get
			{
				this.EnsureValuesCreated();
				if (this.valueList != null)
				{
					return this.ValueList.Count;
				}
				return 0;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public bool Remove(TValue item)
		{
			this.EnsureValuesCreated();
			if (this.valueList != null)
			{
				var index = this.ValueList.IndexOf(item);
				if (index < 0)
				{
					return false;
				}
				this.RemoveItem(index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Keys that are missing are skipped. Each item found is collected and its key is unmapped.
		/// RemoveAll then drops every list element equal to a collected item, including repeats of
		/// the same item. OnItemsRemoved fires once with the whole set, and the result is true only
		/// if something was removed.
		/// </summary>
		public bool RemoveByKeys(IEnumerable<TKey> keys)
		{
			this.EnsureValuesCreated();
			if (this.valueDictionary != null && this.valueList != null)
			{
				var itemsToRemove = new HashSet<TValue>();
				foreach (var key in keys)
				{
					if (this.Contains(key))
					{
						var value = this[key];
						itemsToRemove.Add(value);
						this.ValueDictionary.Remove(key);
					}
				}
				if (itemsToRemove.Count > 0)
				{
					this.ValueList.RemoveAll((itm) => itemsToRemove.Contains(itm));
					this.OnItemsRemoved(itemsToRemove);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The list's own enumerator is returned, so changing the collection while enumerating
		/// throws as it does for List&lt;T&gt;.
		/// </summary>
		public IEnumerator<TValue> GetEnumerator()
		{
			this.EnsureValuesCreated();
			if (this.valueList != null)
			{
				return this.ValueList.GetEnumerator();
			}
			return new List<TValue>().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			this.EnsureValuesCreated();
			if (this.valueList != null)
			{
				return this.ValueList.GetEnumerator();
			}
			return new List<TValue>().GetEnumerator();
		}

		#region class IList<TValue> interface

		void ICollection.CopyTo(Array array, int index)
		{
			// An array that is not a TValue[] receives nothing.
			TValue[] valueArray = array as TValue[];
			if (valueArray != null)
			{
				this.ValueList.CopyTo(valueArray, index);
			}
		}

		int ICollection.Count
		{
			get
			{
				return this.Count;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		object ICollection.SyncRoot
		{
			get
			{
				return null;
			}
		}

		int IList.Add(object value)
		{
			this.Add((TValue)value);
			// Count - 1 is the new index because Add always appends.
			return (this.Count - 1);
		}

		void IList.Clear()
		{
			this.Clear();
		}

		bool IList.Contains(object value)
		{
			return this.Contains((TValue)value);
		}

		int IList.IndexOf(object value)
		{
			return this.IndexOf((TValue)value);
		}

		void IList.Insert(int index, object value)
		{
			this.Insert(index, (TValue)value);
		}

		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		void IList.Remove(object value)
		{
			this.Remove((TValue)value);
		}

		void IList.RemoveAt(int index)
		{
			this.RemoveAt(index);
		}

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (TValue)value;
			}
		}
		#endregion

		public bool UniqueKey
		{
			get
			{
				return this.uniqueKey;
			}
		}

		[DebuggerStepThrough]
		protected virtual void InsertItem(int index, TValue item)
		{
			this.EnsureValuesCreated();
			var key = this.GetKeyForItem(item);
			if (this.uniqueKey)
			{
				if (key == null)
				{
					throw new InvalidOperationException("Key is invalid (null)");
				}
				if (this.ValueDictionary.ContainsKey(key))
				{
					throw new InvalidOperationException(string.Format("Key '{0}' already exists", key));
				}
				this.ValueDictionary[key] = item;
			}
			else if (key != null)
			{
				this.ValueDictionary[key] = item;
			}

			this.ValueList.Insert(index, item);
		}

		protected virtual void OnItemsRemoved(IEnumerable<TValue> items)
		{
		}

		/// <summary>
		/// The dictionary entry is removed only if it still maps to this exact item. Removing A
		/// from the [A, B] example keeps k→B. If either store is unset, nothing happens.
		/// </summary>
		protected virtual void RemoveItem(int index)
		{
			this.EnsureValuesCreated();
			if (this.valueList != null && this.valueDictionary != null)
			{
				var value = this[index];
				var key = this.GetKeyForItem(this.ValueList[index]);
				TValue mapped;
				if (key != null && this.ValueDictionary.TryGetValue(key, out mapped) && EqualityComparer<TValue>.Default.Equals(mapped, value))
				{
					this.ValueDictionary.Remove(key);
				}
				this.ValueList.RemoveAt(index);
					
				this.OnItemsRemoved(new TValue[]{value});
			}
		}

		/// <summary>
		/// With an equal key, the mapping is overwritten. With a new key, Add runs before the old
		/// key is removed, so a new key that is already mapped throws ArgumentException before
		/// anything changes. Null keys never touch the dictionary.
		/// </summary>
		protected virtual void SetItem(int index, TValue item)
		{
			var newKey = this.GetKeyForItem(item);
			var oldKey = GetKeyForItem(this.ValueList[index]);
			if ((equalityComparer ?? EqualityComparer<TKey>.Default).Equals(newKey, oldKey))
			{
				if (newKey != null)
				{
					this.ValueDictionary[newKey] = item;
				}
			}
			else
			{
				if (newKey != null)
				{
					this.ValueDictionary.Add(newKey, item);
				}
				if (oldKey != null)
				{
					this.ValueDictionary.Remove(oldKey);
				}
			}
			this.ValueList[index] = item;
		}

		/// <summary>
		/// Dropping the factory first stops cleared items from being loaded later. The existing
		/// store instances are emptied rather than replaced.
		/// </summary>
		protected virtual void ClearItems()
		{
			this.ClearFactory();
			if (valueDictionary != null)
			{
				this.valueDictionary.Clear();
			}
			if (this.valueList != null)
			{
				this.valueList.Clear();
			}
		}

		public void SortValues(IComparer<TValue> comparer)
		{
			this.ValueList.Sort(comparer);
		}

		/// <summary>
		/// Sorting reorders only the list. The dictionary maps keys to items rather than to
		/// positions, so it stays valid.
		/// </summary>
		public void SortValuesByKey(IComparer<TKey> comparer)
		{
			this.ValueList.Sort((ia, ib) => comparer.Compare(GetKeyForItem(ia), GetKeyForItem(ib)));
		}

		public void SortValues(Comparison<TValue> comparison)
		{
			this.ValueList.Sort(comparison);
		}

		public void SortValues(int index, int count, IComparer<TValue> comparer)
		{
			this.ValueList.Sort(index, count, comparer);
		}
	}

	/// <summary>
	/// Snapshots the items into an array for the debugger display. Reading Count here triggers
	/// loading if it is still pending.
	/// </summary>
	public sealed class LazyInitializedKeyedCollectionDebugView<TKey, TValue>
	{
		private LazyInitializedKeyedCollection<TKey, TValue> kc;

		public LazyInitializedKeyedCollectionDebugView(LazyInitializedKeyedCollection<TKey, TValue> keyedCollection)
		{
			if (keyedCollection == null)
			{
				throw new ArgumentNullException("keyedCollection");
			}

			this.kc = keyedCollection;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public TValue[] Items
		{
			get
			{
				TValue[] items = new TValue[kc.Count];
				kc.CopyTo(items, 0);

				return items;
			}
		}
	}
}
