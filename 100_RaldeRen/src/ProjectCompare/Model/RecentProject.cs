using System;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// A project file opened on one side, as OpenProjectsModel keeps it in the settings.
    /// </summary>
    public class RecentProject
    {
        public string FileName { get; set; }

        public DateTime LastOpened { get; set; }

        public bool IsPinned { get; set; }
    }
}
