using System;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// A pair of project files compared together, as OpenProjectsModel keeps it in the settings.
    /// </summary>
    public class RecentProjectGroup
    {
        public string FileNameLeft { get; set; }

        public string FileNameRight { get; set; }

        public DateTime LastOpened { get; set; }

        public bool IsPinned { get; set; }
    }
}
