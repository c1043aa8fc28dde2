/*
 * Holds TrendObject items keyed by Name and stamps each item's Id from its list position when it
 * is inserted or replaced.
 */
using System.Collections.ObjectModel;
using RaldeRen.Runtime.Internals.Extensions;

namespace RaldeRen.Runtime.TrendServer
{
    /// <summary>
    /// Represents a strongly typed collection of TrendObject entities.
    /// </summary>
    internal class TrendObjectCollection : KeyedCollection<string, TrendObject>
    {
        /// <inheritdoc/>
        protected override string GetKeyForItem(TrendObject item)
        {
            return item.Name;
        }

        /// <inheritdoc/>
        protected override void InsertItem(int index, TrendObject item)
        {
            // Id comes from the insertion index only; items shifted by later inserts or removals
            // keep their earlier Id.
            item.Id = index.IndexToId();
            base.InsertItem(index, item);
        }

        /// <inheritdoc/>
        protected override void SetItem(int index, TrendObject item)
        {
            item.Id = index.IndexToId();
            base.SetItem(index, item);
        }
    }
}
