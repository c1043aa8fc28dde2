using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// The recent projects of one side, in the order they are shown and stored.
    /// </summary>
    public class RecentProjectsCollection : ObservableCollection<RecentProject>
    {
        public RecentProjectsCollection()
        {
        }

        public RecentProjectsCollection(IEnumerable<RecentProject> recentProjects) : base(recentProjects)
        {
        }
    }
}
