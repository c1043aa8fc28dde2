namespace RaldeRen.ServerManager.Controlling;

using System.IO;

/// <summary>
/// Available properties are a subset of <see cref="DriveInfo"/>.
/// </summary>
public class TargetDriveInfo
{
    /// <summary>
    /// Total size of storage space on the drive.
    /// </summary>
    public long TotalSize { get; set; }

    /// <summary>
    /// Name of the file system.
    /// </summary>
    public string DriveFormat { get; set; }

    /// <summary>
    /// Type of the drive.
    /// </summary>
    public DriveType DriveType { get; set; }

    /// <summary>
    /// Amount of available free space on the drive.
    /// </summary>
    public long AvailableFreeSpace { get; set; }

    /// <summary>
    /// Total amount of free space on the drive.
    /// </summary>
    public long TotalFreeSpace { get; set; }

    /// <summary>
    /// Name of the drive.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Whether the drive is ready.
    /// </summary>
    public bool IsReady { get; set; }
}
