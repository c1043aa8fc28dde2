/*
 * Holds one project type's settings as plain settable properties. The target root path name and
 * drive info are grouped in a separate region, and nothing is validated.
 */
namespace RaldeRen.ServerManager.Controlling
{
    public sealed class ProjectTypeConfiguration
    {
        public string TargetRootPath { get; set; }

        public string ProjectType { get; set; }

        public string UserInterfaceType { get; set; }

        public string Comment { get; set; }

        public string ProjectFileType { get; set; }

        #region TargetPath

        public string TargetRootPathName { get; set; }

        public TargetDriveInfo TargetDriveInfo { get; set; }

        #endregion
    }
}
