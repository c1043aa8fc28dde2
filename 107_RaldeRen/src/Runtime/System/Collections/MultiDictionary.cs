/*
 * Maps each key to a list of values. Keys are created on demand when values are added, and removed
 * once their list becomes empty.
 */
using System.Collections.Generic;

namespace RaldeRen.Runtime.System.Collections
{
	public class MultiDictionary<T, K> : Dictionary<T, List<K>>
	{
		/// <summary>
		/// Also replaces a null list that was stored through the indexer, so the Add calls below
		/// never hit null.
		/// </summary>
		private void EnsureKey(T key)
		{
			if (!ContainsKey(key))
			{
				this[key] = new List<K>(1);
				return;
			}
			if (this[key] == null)
			{
				this[key] = new List<K>(1);
			}
		}
		
		public void AddValue(T key, K newItem)
		{
			EnsureKey(key);
			this[key].Add(newItem);
		}

		public void AddValues(T key, IEnumerable<K> newItems)
		{
			EnsureKey(key);
			this[key].AddRange(newItems);
		}

		/// <summary>
		/// Returns true whenever the key exists, even if the value was not in its list; false means
		/// only that the key was absent.
		/// </summary>
		public bool RemoveValue(T key, K value)
		{
			if (!ContainsKey(key))
				return false;
			this[key].Remove(value);
			if (this[key].Count == 0)
				Remove(key);
			return true;
		}

		public bool RemoveAllValue(T key, global::System.Predicate<K> match)
		{
			if (!ContainsKey(key))
				return false;
			this[key].RemoveAll(match);
			if (this[key].Count == 0)
				Remove(key);
			return true;
		}
	}
}
