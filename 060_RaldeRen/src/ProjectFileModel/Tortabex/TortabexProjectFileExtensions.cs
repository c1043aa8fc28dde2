using System;
using System.IO;
using System.Xml;

using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProjectFileModel.Tortabex;

/// <summary>
///     Provides methods for the acquisition of project informations from tortabex projects.
/// </summary>
public static class TortabexProjectFileExtensions
{
    /// <summary>
    /// Gets the tortabex project file info.
    /// </summary>
    /// <param name="projectFile">The project file.</param>
    /// <returns></returns>
    public static ProjectFileInfo GetTortabexProjectFileInfo(this FileInfo projectFile)
    {
        if (!projectFile.Exists)
        {
            throw new FileNotFoundException($"File '{projectFile.FullName}' does not exist");
        }

        using var srcdb = new FileStream(projectFile.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        using var reader = XmlReader.Create(srcdb);
        try
        {
            // ReadToFollowing skips to the first ProjectSystem element; only its subtree is
            // scanned.
            if (reader.ReadToFollowing("ProjectSystem"))
            {
                XmlReader subTree = reader.ReadSubtree();

                ProjectFileInfo result = new ProjectFileInfo {Type = ProjectFileType.Tortabex};

                while (subTree.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (subTree.Name == "GlobalConfig")
                        {
                            result.Directory = projectFile.DirectoryName;
                            result.ProjectName = projectFile.GetSimpleName();
                            result.ProjectType = subTree.GetTortabexProjectType();
                            result.RaldeRenVersion = subTree.GetTortabexProjectVersion();
                            result.DesignerType = subTree.GetTortabexDesignerType();
                            result.UIType = subTree.GetTortabexUIType();
                            result.DBVersion = subTree.GetDBVersion();
                            // GlobalConfig sets the handling first; a later ServerConfig with the
                            // attribute overrides it, and one without keeps the earlier value.
                            result.RuntimeHandling = subTree.GetRuntimeHandling(result.RuntimeHandling);
                        }

                        if (subTree.Name == "ClientConfig")
                        {
                            result.RunSingleAsClientServer = subTree.GetRunSingleAsClientServer();
                        }

                        if (subTree.Name == "ServerConfig")
                        {
                            result.RuntimeHandling = subTree.GetRuntimeHandling(result.RuntimeHandling);
                        }
                    }
                }

                return result;
            }
        }
        catch
        {
            // Do nothing
        }

        // A file without ProjectSystem, or one that fails to parse, ends here.
        throw new InvalidDataException($"File '{projectFile.FullName}' does not contain RaldeRen configurations.");
    }

    /// <summary>
    ///     Gets the version of ralderen on which the project is created upon.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    internal static string GetTortabexProjectVersion(this XmlReader reader)
    {
        string? raldeRenVersion = reader.GetAttribute("RaldeRenVersion");
        if (string.IsNullOrEmpty(raldeRenVersion))
        {
            // Without RaldeRenVersion the version is Major.Minor of DBVersion; a missing or bad
            // DBVersion gives "0.0".
            Version dbVersion = reader.GetDBVersion();
            return $"{dbVersion.Major}.{dbVersion.Minor}";
        }

        return raldeRenVersion!;
    }

    /// <summary>
    ///     Gets the db version.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    internal static Version GetDBVersion(this XmlReader reader)
    {
        string? dbVersion = reader.GetAttribute("DBVersion");
        if (!string.IsNullOrEmpty(dbVersion) && Version.TryParse(dbVersion, out var result))
        {
            return result;
        }

        // new Version() is 0.0, used as the "no version" marker.
        return new Version();
    }

    internal static bool GetRunSingleAsClientServer(this XmlReader reader)
    {
        string? runvalue = reader.GetAttribute("RunSingleAsClientServer");
        if (string.IsNullOrEmpty(runvalue))
        {
            return false;
        }

        // Numeric text wins: any non-zero number is true, e.g. "2" gives true; otherwise
        // "true"/"false" in any case is accepted.
        if (int.TryParse(runvalue, out var number))
        {
            return number != 0;
        }

        if (bool.TryParse(runvalue, out var run))
        {
            return run;
        }

        return false;
    }

    /// <summary>
    ///     Gets the type of the project (standalone, single or standard).
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    internal static string GetTortabexProjectType(this XmlReader reader)
    {
        return reader.GetAttribute("ProjectType");
    }

    /// <summary>
    ///     Gets the type of the ralderen -environment (personal or professional).
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    internal static string GetTortabexDesignerType(this XmlReader reader)
    {
        return reader.GetAttribute("DesignerType");
    }

    /// <summary>
    /// Gets the type of the ui.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    internal static string GetTortabexUIType(this XmlReader reader)
    {
        return reader.GetAttribute("UIType");
    }

    /// <summary>
    /// Gets the server manager runtime handling.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="runtimeHandlingDefault"></param>
    /// <returns></returns>
    internal static RemServerManagerRuntimeHandling GetRuntimeHandling(
        this XmlReader reader, 
        RemServerManagerRuntimeHandling 
            runtimeHandlingDefault = RemServerManagerRuntimeHandling.Default)
    {
        string? value = reader.GetAttribute("ServerManagerRuntimeHandling");

        if (string.IsNullOrEmpty(value))
        {
            return runtimeHandlingDefault;
        }

        // Enum.TryParse accepts both names and numeric text, so "3" parses even if no member has
        // that value.
        if (Enum.TryParse<RemServerManagerRuntimeHandling>(value, out var result))
        {
            return result;
        }

        return runtimeHandlingDefault;
    }
}
