/*
 * An error list that ignores any insert equal to an existing entry, so Add never stores a
 * duplicate.
 */
using System.Collections.ObjectModel;

namespace RaldeRen.TextImExport
{
	class TextErrorCollection : Collection<TextError>
	{
		protected override void InsertItem(int index, TextError item)
		{
			if (Contains(item))
				return;

			base.InsertItem(index, item);
		}
	}
}
