/*
 * Maps each key to weak references, so stored values can still be collected once nothing else
 * refers to them. Dead references are pruned lazily. AddValue prunes only when the list is full,
 * RemoveValue clears them with its match, and GetValues drops them while reading. Contains never
 * prunes. Equality is by reference, since TValue is a class and compared with ==.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime.System.Collections
{
	internal class WeakMultiValueDictionary<TKey, TValue> : Dictionary<TKey, List<WeakReference<TValue>>>
		where TValue : class
	{
		private void EnsureKey(TKey key)
		{
			if (!ContainsKey(key))
			{
				this[key] = new List<WeakReference<TValue>>();
				return;
			}
			if (this[key] == null)
			{
				this[key] = new List<WeakReference<TValue>>();
			}
		}

		private void CleanupDeadReferences(TKey key)
		{
			var weakRefList = this[key];
			for (var i = weakRefList.Count - 1; i >= 0; --i)
			{
				if (!weakRefList[i].TryGetTarget(out var _))
				{
					// Target is dead, remove weak reference:
					weakRefList.RemoveAt(i);
				}
			}
		}

		public void AddValue(TKey key, TValue newItem)
		{
			EnsureKey(key);

			// Example: with capacity 4 and count 4, two of them dead, the cleanup leaves 2
			// entries, and the add makes 3 without growing the list.
			var weakRefList = this[key];

			// Make sure the list only gets enlarged when there are living references:
			if (weakRefList.Capacity == weakRefList.Count)
			{
				CleanupDeadReferences(key);
			}

			this[key].Add(new WeakReference<TValue>(newItem));
		}

		/// <summary>
		/// Removes every reference to the value along with any dead ones, and drops the key when
		/// nothing is left. Returns true whenever the key exists.
		/// </summary>
		public bool RemoveValue(TKey key, TValue value)
		{
			if (!ContainsKey(key))
			{
				return false;
			}
			// Need to iterate backwards because the item will be removed:
			for (var i = this[key].Count - 1; i >= 0; --i)
			{
				if (!this[key][i].TryGetTarget(out var presentValue)
					|| value == presentValue)
				{
					this[key].RemoveAt(i);
				}
			}

			// Remove empty lists:
			if (this[key].Count == 0)
				Remove(key);
			return true;
		}

		public bool Contains(TKey key, TValue value)
		{
			return ContainsKey(key) && this[key].Any(wr =>
			{
				return wr.TryGetTarget(out var presentValue) && value == presentValue;
			});
		}

		/// <summary>
		/// Scans backwards, so the living values come out newest first. A key whose references are
		/// all dead keeps an empty list rather than being removed.
		/// </summary>
		public IReadOnlyCollection<TValue> GetValues(TKey key)
		{
			if (!ContainsKey(key))
			{
				return new TValue[0];
			}
			var weakRefs = this[key];
			var result = new List<TValue>();
			for (var i = weakRefs.Count - 1; i >= 0; --i)
			{
				if (weakRefs[i].TryGetTarget(out var present))
				{
					result.Add(present);
				}
				else
				{
					// Reference is dead, remove it!
					weakRefs.RemoveAt(i);
				}
			}
			return result;
		}

		public IReadOnlyCollection<TValue> GetAllValues()
		{
			// GetValues edits only the lists, not the key set, so enumerating Keys stays valid;
			// ToArray materializes the result before returning.
			return Keys.SelectMany(GetValues).ToArray();
		}
	}
}
