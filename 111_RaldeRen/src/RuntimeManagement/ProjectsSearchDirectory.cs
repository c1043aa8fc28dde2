/*
 * Describes a configured search path and tests whether a given path lies under any of the
 * directories it expands to. Expansion uses the path properties and runs once, on first use.
 */
using System;
using System.Collections;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.RuntimeManagement
{
    public class ProjectsSearchDirectory
    {
        private IDictionary pathProperties;
        private string[] absoluteDirectories;

        [Obsolete("This constructor is implemented only for the deserializer.", error: true)]
        public ProjectsSearchDirectory() { }

        public ProjectsSearchDirectory(IDictionary pathProperties)
        {
            this.pathProperties = pathProperties;
        }

        public string Path { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Expanded on first read and cached; SetPathProperties after that point does not change
        /// the cached array.
        /// </summary>
        internal string[] AbsoluteDirectories
        {
            get
            {
                this.EnsureDirectoriesExist();
                return this.absoluteDirectories;
            }
        }

        private void EnsureDirectoriesExist()
        {
            if (this.absoluteDirectories != null)
            {
                return;
            }

            this.absoluteDirectories = DirectoryUtil.FormatPathWithSupportedVersions(this.pathProperties, this.Path);
        }

        /// <summary>
        /// A culture-sensitive, case-sensitive prefix test against each expanded directory; true on
        /// the first match, false if none match or none exist.
        /// </summary>
        public bool PathFits(string pathToCheck)
        {
            foreach (var absDir in this.AbsoluteDirectories)
            {
                if (pathToCheck.StartsWith(absDir))
                {
                    return true;
                }
            }

            return false;
        }

        internal void SetPathProperties(IDictionary properties)
        {
            pathProperties = properties;
        }
    }
}
