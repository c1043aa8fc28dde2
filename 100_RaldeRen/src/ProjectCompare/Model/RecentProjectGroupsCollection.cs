using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// The recent project pairs, in the order they are shown and stored.
    /// </summary>
    public class RecentProjectGroupsCollection : ObservableCollection<RecentProjectGroup>
    {
        public RecentProjectGroupsCollection()
        {
        }

        public RecentProjectGroupsCollection(IEnumerable<RecentProjectGroup> recentProjectGroups) : base(recentProjectGroups)
        {
        }
    }
}
