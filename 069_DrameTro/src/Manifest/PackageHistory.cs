/*
 * Holds a package's creation and update times plus an append-only list of timestamped history
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DrameTro.Manifest
{
  /// <summary>
  /// Can store history information about a package, used to log operations
  /// </summary>
  public class PackageHistory
  {
    public DateTime CreatedAt {get; set;}
    public DateTime UpdatedAt { get; set; }

    public void AddHistoryItem(DateTime dateTime, string text)
    {
      historyItems.Add(new HistoryItem(dateTime, text));
    }

    public ReadOnlyCollection<HistoryItem> HistoryItems
    {
      get
      {
        // The wrapper is a view over the live list, so entries added later still show through it.
        return new ReadOnlyCollection<HistoryItem>(historyItems);
      }
    }

    private readonly List<HistoryItem> historyItems = new List<HistoryItem>();
  }
}
