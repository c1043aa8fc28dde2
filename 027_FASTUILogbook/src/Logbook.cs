/*
 * Collects logbook items in insertion order, with a file version fixed at construction and a
 * checksum that callers set.
 */
using System.Collections.Generic;

namespace FAST.UI.Logbook
{
    public class Logbook : Contracts.ILogbook
    {
        private readonly List<Contracts.ILogbookItem> items = new List<Contracts.ILogbookItem>();

        public Logbook(uint logbookFileVersion)
        {
            LogbookFileVersion = logbookFileVersion;
        }

        public uint Checksum { get; set; }
        /// <summary>
        /// Returns the live list, so items added later also appear when enumerating.
        /// </summary>
        public IEnumerable<Contracts.ILogbookItem> Items => items;
        public uint LogbookFileVersion { get; }

        public void AddItem(Contracts.ILogbookItem item)
        {
            items.Add(item);
        }
    }
}
