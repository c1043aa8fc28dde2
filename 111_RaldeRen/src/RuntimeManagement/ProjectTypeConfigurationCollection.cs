/*
 * Builds the default list of project type configurations and renders a collection of them as
 * indented text. Each configuration pairs a project type, an optional user interface type and a
 * project file format with a target folder name. Which defaults are produced depends on whether
 * the operating system counts as cross-platform: several entries appear only off such systems, and
 * one server entry appears only on them. Default runs the iterator again on every read and wraps
 * the result in a new collection, so changing one copy leaves later defaults as they were.
 */
using System.Collections.ObjectModel;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.RuntimeManagement
{
    public class ProjectTypeConfigurationCollection : Collection<ProjectTypeConfiguration>
    {
        internal static ProjectTypeConfigurationCollection Default => new ProjectTypeConfigurationCollection(GetDefaults());

        /// <summary>
        /// This is an iterator, and entries reach the collection in the order of the yield
        /// statements. A cross-platform system gets three entries: WPF V6, the HTML5 client and the
        /// HTML5 server. Any other system gets eight entries and never the HTML5 server.
        /// </summary>
        private static IEnumerable<ProjectTypeConfiguration> GetDefaults()
        {
            // Read once, when enumeration starts. Because DefaultTargetPathName is a public static
            // field, an assignment made before Default is read changes the folder of every entry
            // except the HTML5 client.
            var path = DefaultTargetPathName;

            if (!Environment.OSVersion.IsCrossPlatform())
            {
                yield return new ProjectTypeConfiguration()
                {
                    ProjectType = TorrerelRegistryKeys.ProjectType.WPF.ToString(),
                    ProjectFileType = ProjectFileType.V7,
                    TargetPathName = path,
                };
            }

            yield return new ProjectTypeConfiguration()
            {
                ProjectType = TorrerelRegistryKeys.ProjectType.WPF.ToString(),
                ProjectFileType = ProjectFileType.V6,
                TargetPathName = path,
            };

            if (!Environment.OSVersion.IsCrossPlatform())
            {
                yield return new ProjectTypeConfiguration()
                {
                    ProjectType = TorrerelRegistryKeys.ProjectType.Server.ToString(),
                    UserInterfaceType = "WPF",
                    ProjectFileType = ProjectFileType.V7,
                    TargetPathName = path,
                };

                yield return new ProjectTypeConfiguration()
                {
                    ProjectType = TorrerelRegistryKeys.ProjectType.Server.ToString(),
                    UserInterfaceType = "WinForms",
                    ProjectFileType = ProjectFileType.V7,
                    TargetPathName = path,
                };

                yield return new ProjectTypeConfiguration()
                {
                    ProjectType = TorrerelRegistryKeys.ProjectType.Client.ToString(),
                    UserInterfaceType = "WPF",
                    ProjectFileType = ProjectFileType.V6,
                    TargetPathName = path,
                };
            }


            // This entry is yielded on every platform, and it is the only one that uses the web UI
            // folder name.
            yield return new ProjectTypeConfiguration()
            {
                ProjectType = TorrerelRegistryKeys.ProjectType.Client.ToString(),
                UserInterfaceType = "HTML5",
                ProjectFileType = ProjectFileType.V6,
                TargetPathName = DefaultWebUIPathName,
            };

            if (!Environment.OSVersion.IsCrossPlatform())
            {
                yield return new ProjectTypeConfiguration()
                {
                    ProjectType = TorrerelRegistryKeys.ProjectType.Client.ToString(),
                    UserInterfaceType = "WinForms",
                    ProjectFileType = ProjectFileType.V6,
                    TargetPathName = path,
                };

                yield return new ProjectTypeConfiguration()
                {
                    ProjectType = TorrerelRegistryKeys.ProjectType.Server.ToString(),
                    UserInterfaceType = "WPF",
                    ProjectFileType = ProjectFileType.V6,
                    TargetPathName = path,
                };
            }

            // This is the reverse of the earlier checks: the HTML5 server entry is produced only
            // on cross-platform systems.
            if (Environment.OSVersion.IsCrossPlatform())
            {
                yield return new ProjectTypeConfiguration()
                {
                    ProjectType = TorrerelRegistryKeys.ProjectType.Server.ToString(),
                    UserInterfaceType = "HTML5",
                    ProjectFileType = ProjectFileType.V6,
                    TargetPathName = path,
                };
            }
        }

        /// <summary>
        /// Each item's own output is preceded by a CRLF and two spaces, so the text starts with a
        /// line break and is empty for an empty collection. Two items A and B give "\r\n  A\r\n
        /// B".
        /// </summary>
        public string ToOutput()
        {
            string ret = string.Empty;

            foreach (var projectTypeConfiguration in Items)
            {
                ret += "\r\n  " + projectTypeConfiguration.ToOutput();
            }

            return ret;
        }

        public ProjectTypeConfigurationCollection()
        {
        }

        /// <summary>
        /// Adds the items in enumeration order. A null argument throws when foreach starts.
        /// </summary>
        public ProjectTypeConfigurationCollection(IEnumerable<ProjectTypeConfiguration> projectsTypeConfigurations)
        {
            foreach (var item in projectsTypeConfigurations)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Public mutable static fields. GetDefaults and the search-directory defaults read them
        /// each time they run, so an assignment affects every default built afterwards.
        /// </summary>
        public static string DefaultTargetPathName = "Public Projects";
        public static string DefaultWebUIPathName = "WebUI Projects";
    }
}
