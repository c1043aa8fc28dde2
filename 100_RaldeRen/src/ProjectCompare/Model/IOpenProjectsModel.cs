/*
 * Model contract that reads and stores the recent projects for each compare side, and the recent
 * project groups, which take no side.
 */
namespace RaldeRen.ProjectCompare.Model
{
    public interface IOpenProjectsModel : IModel
    {
		RecentProjectsCollection GetRecentProjects(Side side);
		void SetRecentProjects(Side side, RecentProjectsCollection recentProjects);

		RecentProjectGroupsCollection GetRecentProjectGroups();
		void SetRecentProjectGroups(RecentProjectGroupsCollection recentProjectGroups);
	}
}
