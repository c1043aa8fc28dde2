/*
 * Settings for one project type: the project, user interface and project file type names, a
 * comment, a target search path and drive details.
 */
using RaldeRen.NetCommands;
using RaldeRen.ProjectDeployment;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProjectDeployment
{
    public class RemProjectTypeConfiguration
    {
        [Order(0)]
        public string ProjectType { get; set; }
        [Order(2)]
        public string UserInterfaceType { get; set; }

        [Order(6)]
        public string ProjectFileType { get; set; }

        [Order(3)]
        public string Comment { get; set; }

        [Order(7)]
        public RemProjectSearchPath TargetPath { get; set; }

        [Order(9)]
        public RemDriveInfo DriveInfo { get; set; }
    }
}
