/*
 * Loads and saves the recent-projects lists and the recent left/right project pairs through the
 * settings service obtained from ServiceProvider. Each list lives under its own section below
 * "OpenProjects", with one subsection per entry (P0, P1 and so on). A subsection holds the file
 * name or names, the last-opened time and, only when set, a pinned flag. Saving clears the whole
 * section before writing, and loading drops entries whose files no longer exist. Recent projects
 * come back sorted; groups come back in the order the settings service returns them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RaldeRen.ProjectCompare.Services;

namespace RaldeRen.ProjectCompare.Model
{
    public class OpenProjectsModel : IOpenProjectsModel, IModel
    {
        #region Properties

        private readonly ISettingsService settingsService;
        private const string CONFIG_PATH = "OpenProjects";

        #endregion

        #region Init

        public OpenProjectsModel()
        {
            // Only GetRecentProjects checks this for null, returning an empty collection; the
            // other methods use it directly.
            settingsService = RaldeRen.ProjectCompare.Services.ServiceProvider.GetService<RaldeRen.ProjectCompare.Services.ISettingsService>();
        }

        #endregion

        #region Methods

        public RecentProjectsCollection GetRecentProjects(Side side)
        {
            if (settingsService == null)
            {
                return new RecentProjectsCollection();
            }

            // Each side gets its own section; with separator "/" this is
            // "OpenProjects/RecentProjects" followed by the side's string form.
            var sConfigPath = CONFIG_PATH + settingsService.PathSeparator + string.Format("RecentProjects{0}", side);
            var rp = new List<RecentProject>();
            foreach (var sSectionPath in settingsService.GetPaths(sConfigPath, ""))
            {
                var sFileName = settingsService.GetValue<string>(sSectionPath, "FileName", "");
                // Entries whose file is missing are skipped here but stay in the settings until
                // the next SetRecentProjects rewrites the section.
                if (File.Exists(sFileName))
                {
                    var item = new RecentProject();
                    item.FileName = sFileName;
                    // A missing timestamp reads as default(DateTime), which places such entries
                    // after dated ones among equally pinned entries.
                    item.LastOpened = settingsService.GetValue<DateTime>(sSectionPath, "LastOpened", default(DateTime));
                    item.IsPinned = settingsService.GetValue<bool>(sSectionPath, "IsPinned", false);
                    rp.Add(item);
                }
            }
            // Pinned entries come first, then the most recently opened, because ThenByDescending
            // sorts in descending order.
            return new RecentProjectsCollection(rp.OrderByDescending(p => p.IsPinned).ThenByDescending(p => p.LastOpened));
        }

        public void SetRecentProjects(Side side, RecentProjectsCollection recentProjects)
        {       
            var sConfigPath = CONFIG_PATH + settingsService.PathSeparator + string.Format("RecentProjects{0}", side);
            // Removing the section first makes the saved list match the collection exactly, so
            // dropped entries and old higher indexes do not linger.
            settingsService.Remove(sConfigPath);
            for (int iRecentProject = 0; iRecentProject < recentProjects.Count; iRecentProject++)
            {
                // Entries are keyed by their position; for example, index 2 becomes subsection
                // "P2" under the side's section.
                var sSectionPath = string.Format("{0}{1}P{2}", sConfigPath, settingsService.PathSeparator, iRecentProject);
                var recentProject = recentProjects[iRecentProject];
                settingsService.SetValue<string>(sSectionPath, "FileName", recentProject.FileName);
                settingsService.SetValue<DateTime>(sSectionPath, "LastOpened", recentProject.LastOpened);
                // The pinned flag is only written when true; readers default it to false, so a
                // missing key means unpinned.
                if (recentProject.IsPinned)
                {
                    settingsService.SetValue<bool>(sSectionPath, "IsPinned", true);
                }
            }
        }

        public RecentProjectGroupsCollection GetRecentProjectGroups()
        {
            var rpg = new RecentProjectGroupsCollection();
            var sConfigPath = CONFIG_PATH + settingsService.PathSeparator + "RecentProjectGroups";
            foreach (var sSectionPath in settingsService.GetPaths(sConfigPath, ""))
            {
                var sFileNameLeft = settingsService.GetValue<string>(sSectionPath, "FileNameLeft", "");
                var sFileNameRight = settingsService.GetValue<string>(sSectionPath, "FileNameRight", "");
                // A group is kept only when both the left and the right file still exist.
                if (File.Exists(sFileNameLeft) && File.Exists(sFileNameRight))
                {
                    var item = new RecentProjectGroup();
                    item.FileNameLeft = sFileNameLeft; 
                    item.FileNameRight = sFileNameRight;
                    item.LastOpened = settingsService.GetValue<DateTime>(sSectionPath, "LastOpened", default(DateTime));
                    item.IsPinned = settingsService.GetValue<bool>(sSectionPath, "IsPinned", false);
                    rpg.Add(item);
                }
            }
            return rpg;
        }

        public void SetRecentProjectGroups(RecentProjectGroupsCollection recentProjectGroups)
        {
            var sConfigPath = CONFIG_PATH + settingsService.PathSeparator + "RecentProjectGroups";
            settingsService.Remove(sConfigPath);
            for (int iRecentProjectGroup = 0; iRecentProjectGroup < recentProjectGroups.Count; iRecentProjectGroup++)
            {
                var sSectionPath = string.Format("{0}{1}P{2}", sConfigPath, settingsService.PathSeparator, iRecentProjectGroup);
                var recentProjectGroup = recentProjectGroups[iRecentProjectGroup];
                settingsService.SetValue<string>(sSectionPath, "FileNameLeft", recentProjectGroup.FileNameLeft);
                settingsService.SetValue<string>(sSectionPath, "FileNameRight", recentProjectGroup.FileNameRight);
                settingsService.SetValue<DateTime>(sSectionPath, "LastOpened", recentProjectGroup.LastOpened);
                if (recentProjectGroup.IsPinned)
                {
                    settingsService.SetValue<bool>(sSectionPath, "IsPinned", true);
                }
            }
        }

        #endregion
    }
}
