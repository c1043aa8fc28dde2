using System;
using RaldeRen.Driver;

/// <summary>
/// Handle of a runtime variable (item, structure member, array index) as the kernel hands it to a
/// .NET driver; base of the single-item commands.
/// </summary>
internal class CItemHandle : IItemHandle
{
	#region CONSTRUCTORS

	internal CItemHandle(IItemHandle handle)
	{
		Item = handle.Item;
		Member = handle.Member;
		ArrayIndexes = handle.ArrayIndexes;
	}

	internal CItemHandle(int hItem, int hMember)
	{
		Item = hItem;
		Member = hMember;
	}

	internal CItemHandle(int hItem) : this(hItem, 0)
	{
	}

	#endregion

	#region IItemHandle Members

	public int Item { get; set; }

	public int Member { get; set; }

	public int[] ArrayIndexes { get; set; }

	#endregion
}
