/*
 * Holds one project type's settings and formats them as a single output line.
 */
using RaldeRen.ProjectFileModel;

namespace RaldeRen.RuntimeManagement
{
    public class ProjectTypeConfiguration
    {
        public string ProjectType { get; set; }
        public string UserInterfaceType { get; set; }
        public ProjectFileType ProjectFileType { get; set; }
        public string Comment { get; set; }
        public string TargetPathName { get; set; }

        /// <summary>
        /// Gives "ProjectType (UserInterfaceType) - ProjectFileType: TargetPathName"; Comment is
        /// left out.
        /// </summary>
        public string ToOutput() => $"{this.ProjectType} ({this.UserInterfaceType}) - {this.ProjectFileType}: {this.TargetPathName}";
    }
}
