/*
 * Settable description of one drive's size, free space, format, type, name and readiness, and
 * unlike its sibling types it carries no Order attributes.
 */
namespace RaldeRen.ProjectDeployment
{
    public class RemDriveInfo
    {
        public long TotalSize { get; set;}

        public string DriveFormat { get; set;}

        public RemDriveType DriveType { get; set;}

        public long AvailableFreeSpace { get; set;}

        public long TotalFreeSpace { get; set;}

        public string Name { get; set;}

        public bool IsReady { get; set;}
    }
}
