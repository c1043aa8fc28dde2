/*
 * Holds the folders searched for projects and supplies a default set chosen by platform. Each
 * default directory gets path properties created from the given settings. Its path is a template
 * containing %-delimited names of DirectoryUtil.SpecialFolder members. GetDefault wraps the
 * iterator in a new collection, so every call enumerates the defaults again and returns an
 * independent list.
 */
using System.Collections.ObjectModel;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.RuntimeManagement
{
    public class ProjectsSearchDirectoryCollection : Collection<ProjectsSearchDirectory>
    {
        public ProjectsSearchDirectoryCollection()
        {
        }

        public ProjectsSearchDirectoryCollection(IEnumerable<ProjectsSearchDirectory> projectsSearchDirectories)
        {
            foreach (var item in projectsSearchDirectories)
            {
                Add(item);
            }
        }

        internal static ProjectsSearchDirectoryCollection GetDefault(ServerManagerSettings settings)
            => new ProjectsSearchDirectoryCollection(GetDefaults(settings));

        /// <summary>
        /// A cross-platform system gets two entries under /mnt, one for projects and one for web
        /// projects. Any other system gets three entries under the program-files folder. The two
        /// non-sample names reuse the folder names from ProjectTypeConfigurationCollection, so a
        /// project type's target folder name matches a search directory name.
        /// </summary>
        private static IEnumerable<ProjectsSearchDirectory> GetDefaults(ServerManagerSettings settings)
        {
            if (Environment.OSVersion.IsCrossPlatform())
            {
                // Every entry calls CreatePathProperties for itself instead of sharing one result.
                yield return new ProjectsSearchDirectory(settings.CreatePathProperties())
                {
                    Name = ProjectTypeConfigurationCollection.DefaultTargetPathName,
                    Path = $"/mnt/RaldeRen%{DirectoryUtil.SpecialFolder.RuntimeVersion}%\\projects"
                };

                yield return new ProjectsSearchDirectory(settings.CreatePathProperties())
                {
                    Name = ProjectTypeConfigurationCollection.DefaultWebUIPathName,
                    Path = $"/mnt/RaldeRen%{DirectoryUtil.SpecialFolder.RuntimeVersion}%\\webprojects"
                };
            }
            else
            {
                yield return new ProjectsSearchDirectory(settings.CreatePathProperties())
                {
                    Name = "RaldeRen 7 Samples",
                    Path = $"%{DirectoryUtil.SpecialFolder.ProgramFiles}%\\RaldeRen 7\\%{DirectoryUtil.SpecialFolder.RuntimeVersion}%\\Samples"
                };

                yield return new ProjectsSearchDirectory(settings.CreatePathProperties())
                {
                    Name = ProjectTypeConfigurationCollection.DefaultTargetPathName,
                    Path = $"%{DirectoryUtil.SpecialFolder.ProgramFiles}%\\RaldeRen 7\\%{DirectoryUtil.SpecialFolder.RuntimeVersion}%\\Projects"
                };

                // This entry has the same Projects path as the previous one and differs only in
                // its name.
                yield return new ProjectsSearchDirectory(settings.CreatePathProperties())
                {
                    Name = ProjectTypeConfigurationCollection.DefaultWebUIPathName,
                    Path = $"%{DirectoryUtil.SpecialFolder.ProgramFiles}%\\RaldeRen 7\\%{DirectoryUtil.SpecialFolder.RuntimeVersion}%\\Projects"
                };
            }
        }
    }
}
