/*
 * A KeyedCollection that takes a delegate for extracting the key from an item, so no subclass is
 * needed per item type. The guard rejects a null delegate when the collection is built.
 */
using System;
using System.Collections.ObjectModel;

using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime.System.Collections
{
	public class KeyedCollectionEx<TKey, TItem> : KeyedCollection<TKey, TItem>
	{
		private readonly Func<TItem, TKey> getKeyForItemDelegate;

		public KeyedCollectionEx(Func<TItem, TKey> getKeyForItemDelegate)
		{
			Guard.ThrowIfArgumentNull(nameof(getKeyForItemDelegate), getKeyForItemDelegate);

			this.getKeyForItemDelegate = getKeyForItemDelegate;
		}

		protected override TKey GetKeyForItem(TItem item)
		{
			return getKeyForItemDelegate(item);
		}
	}
}
