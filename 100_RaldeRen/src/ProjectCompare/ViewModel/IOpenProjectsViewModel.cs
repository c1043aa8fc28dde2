/*
 * Contract for the view-model that picks a left and a right project to compare. Each project is
 * picked by its file name and directory, or from that side's recent projects list. One command
 * opens a project and another starts the comparison. Recent project groups are split into pinned,
 * today, this week, this month and older, and each list has a matching Has flag that the view can
 * bind to.
 */
using RaldeRen.ProjectCompare.Components;
using RaldeRen.ProjectCompare.Model;

namespace RaldeRen.ProjectCompare.ViewModel
{
	internal interface IOpenProjectsViewModel : IViewModel
    {
        string ProjectFileNameLeft { get; set; }
        string ProjectDirectoryLeft { get; set; }

        string ProjectFileNameRight { get; set; }
        string ProjectDirectoryRight { get; set; }

        SimpleCommand OpenProjectCommand { get; }
        SimpleCommand CompareCommand { get; }

        RecentProjectsCollection RecentProjectsLeft { get; set; }
        RecentProjectsCollection RecentProjectsRight { get; set; }

        RecentProject SelectedRecentProjectLeft { get; set; }
        RecentProject SelectedRecentProjectRight { get; set; }

        RecentProjectGroupsCollection PinnedProjectGroups { get; }
        bool HasPinnedProjectGroups { get; }

        RecentProjectGroupsCollection TodayProjectGroups { get; }
        bool HasTodayProjectGroups { get; }

        RecentProjectGroupsCollection ThisWeekProjectGroups { get; }
        bool HasThisWeekProjectGroups { get; }

        RecentProjectGroupsCollection ThisMonthProjectGroups { get; }
        bool HasThisMonthProjectGroups { get; }

        RecentProjectGroupsCollection OlderProjectGroups { get; }
        bool HasOlderProjectGroups { get; }
    }
}
