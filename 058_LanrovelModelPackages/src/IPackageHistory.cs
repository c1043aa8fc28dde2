/*
 * Creation and update times of a package, plus a read-only list of dated text entries added
 * through AddHistoryItem.
 */
using System;
using Lanrovel.Engineering;

namespace Lanrovel.Model.Packages
{
	public interface IPackageHistory
	{
		DateTime CreatedAt { get; set; }
		DateTime UpdatedAt { get; set; }

		void AddHistoryItem(DateTime dateTime, string text);
		ReadOnlyCollection<IHistoryItem> HistoryItems { get; }
	}
}
