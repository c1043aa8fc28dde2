/*
 * Drive kinds with the same names and values as System.IO.DriveType.
 */
namespace RaldeRen.ProjectDeployment;

public enum RemDriveType
{
    Unknown,
    NoRootDirectory,
    Removable,
    Fixed,
    Network,
    CDRom,
    Ram,
}
