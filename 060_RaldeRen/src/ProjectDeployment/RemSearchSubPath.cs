/*
 * A special-folder path that also carries a projects search directory name.
 */
using RaldeRen.NetCommands;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProjectDeployment
{
    public class RemSearchSubPath : RemPath
    {
        [Order(0)]
        public string ProjectsSearchDirectoryName { get; set; }

        /// <summary>
        /// Returns a copy with a new Path. The special-folder array is copied shallowly, and it
        /// must not be null.
        /// </summary>
        public RemSearchSubPath Clone(string path)
        {
            return new RemSearchSubPath
            {
                Path = path,
                ProjectsSearchDirectoryName = ProjectsSearchDirectoryName,
                SpecialFolderValues = (RemSpecialFolderValue[]) this.SpecialFolderValues.Clone()
            };
        }
    }
}
