/*
 * Base for item list keys. Equality and hashing combine a part supplied by the derived class with
 * the item's Line and group update rate, which CopyItemData takes from an Item.
 */
namespace RaldeRen.Driver.Protocol
{
	public abstract class ItemListKeyBase
	{
		public int Line { get; set; }

		public int UpDateRate { get; set; }

		protected abstract bool OnEquals(ItemListKeyBase itemListKeyBase);

		protected abstract int OnGetHashCode();

		protected abstract void OnCopyItemData(IItemInfo itemInfo);

		/// <summary>
		/// The derived comparison runs first; after that, the update rate and the line must both
		/// match as well.
		/// </summary>
		public override bool Equals(object obj)
		{
			ItemListKeyBase itemListKeyBase = obj as ItemListKeyBase;
			if (itemListKeyBase == null || !OnEquals(itemListKeyBase))
			{
				return false;
			}
			if (itemListKeyBase.UpDateRate != UpDateRate)
			{
				return false;
			}
			if (itemListKeyBase.Line != Line)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// XOR of the three parts. This stays consistent with Equals as long as OnGetHashCode
		/// agrees with OnEquals.
		/// </summary>
		public override int GetHashCode()
		{
			return OnGetHashCode() ^ Line.GetHashCode() ^ UpDateRate.GetHashCode();
		}

		internal void CopyItemData(Item item)
		{
			Line = item.ItemInfo.Line;
			UpDateRate = item.GroupUpdateRate;
			OnCopyItemData(item.ItemInfo);
		}
	}
}
