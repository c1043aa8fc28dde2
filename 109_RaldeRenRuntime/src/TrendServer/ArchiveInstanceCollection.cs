/*
 * Holds ArchiveObject items in order and looks each one up by its Name.
 */
using System.Collections.ObjectModel;

namespace RaldeRen.Runtime.TrendServer
{
    internal class ArchiveInstanceCollection : KeyedCollection<string, ArchiveObject>
    {
        protected override string GetKeyForItem(ArchiveObject item)
        {
            return item.Name;
        }
    }
}
