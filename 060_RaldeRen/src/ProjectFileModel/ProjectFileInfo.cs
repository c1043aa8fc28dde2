using System;
using System.IO;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProjectFileModel;

/// <summary>
/// What a project file tells about its project: read from the file by
/// <see cref="ProjectFileExtensions.GetProjectFileInfo(FileInfo)"/> or from the registry cache.
/// A project's file is "&lt;ProjectName&gt;.vw7" in its project directory.
/// </summary>
public class ProjectFileInfo
{
    public const string FileExtension = ".vw7";

    public string ProjectName { get; set; }

    public string Directory { get; set; }

    public ProjectFileType Type { get; set; }

    public string ProjectType { get; set; }

    public string RaldeRenVersion { get; set; }

    public string DesignerType { get; set; }

    public string UIType { get; set; }

    public Version DBVersion { get; set; }

    public RemServerManagerRuntimeHandling RuntimeHandling { get; set; }

    public bool RunSingleAsClientServer { get; set; }

    /// <summary>
    /// File name of a project; "*" gives the search pattern of all project files.
    /// </summary>
    public static string GetFileName(string projectName) => projectName + FileExtension;

    public static FileInfo GetFileInfo(string directory, string projectName) => new FileInfo(Path.Combine(directory ?? string.Empty, GetFileName(projectName)));

    public static ProjectFileType GetProjectFileType(string projectFilePath) => new FileInfo(projectFilePath).GetProjectFileType();

    public override string ToString() => $"{ProjectName} ({Type}, {RaldeRenVersion}) in '{Directory}'";
}
