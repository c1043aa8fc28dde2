/*
 * Holds items only through weak references, so being in the collection does not keep an item
 * alive. Add and Remove prune collected entries first. Count and enumeration do not prune, so they
 * can include entries whose targets are gone, and enumeration then yields null for those.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Collections
{
	public class WeakCollection<T> : ICollection<T> where T : class
	{
		protected readonly List<WeakReference> innerList = new List<WeakReference>();

		public void RemoveDeadEntries()
		{
			innerList.RemoveAll(refe => refe.IsAlive == false);
		}

		public void Add(T item)
		{
			if (item == null)
			{
				throw new System.ArgumentNullException(nameof(item));
			}

			RemoveDeadEntries();
			// Duplicates are ignored, so each live object appears at most once.
			if (Contains(item))
			{
				return;
			}

			innerList.Add(new WeakReference(item));
		}

		public void Clear()
		{
			innerList.Clear();
		}

		public bool Contains(T item)
		{
			// Compares by reference identity, not by Equals.
			return innerList.Any(observ => observ.Target == item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			innerList.Select(refe => refe.Target).ToArray().CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Counts dead entries too unless RemoveDeadEntries ran first.
		/// </summary>
		public int Count => innerList.Count;

		public bool IsReadOnly => false;

		public bool Remove(T item)
		{
			RemoveDeadEntries();
			return (item != null) && (innerList.RemoveAll(refe => refe.Target == item) > 0);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return innerList.Select(refe => (T)refe.Target).GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return innerList.Select(refe => (T)refe.Target).GetEnumerator();
		}
	}
}
