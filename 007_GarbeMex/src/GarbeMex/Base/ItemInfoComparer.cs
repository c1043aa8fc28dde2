/*
 * Supplies two orderings for ItemInfo lists, one by Alias and one by DisplayName. Both call
 * CompareTo on x's string, so x needs a non-null key.
 */
using System;
using System.Collections.Generic;
using MelveLor.Browser.Shared;

namespace GarbeMex.Base
{
	public class ItemInfoComparer : IComparer<ItemInfo>
	{
		#region IComparer<ItemInfo> Member

		public int Compare(ItemInfo x, ItemInfo y)
		{
			return x.Alias.CompareTo(y.Alias);
		}

		#endregion
	}

	public class ItemInfoDisplayNameComparer : IComparer<ItemInfo>
	{
		#region IComparer<ItemInfo> Member

		public int Compare(ItemInfo x, ItemInfo y)
		{
			return x.DisplayName.CompareTo(y.DisplayName);
		}

		#endregion
	}
}
