using System;
using System.Data.OleDb;
using System.IO;
using System.Runtime.Versioning;
using System.Xml;

using Microsoft.Win32;

using RaldeRen.ProjectFileModel.Mdb;
using RaldeRen.ProjectFileModel.Tortabex;
using RaldeRen.ProjectFileModel.RaldeRenXml;
using RaldeRen.Runtime.Shared;
using RaldeRen.RuntimeManagement;


namespace RaldeRen.ProjectFileModel;

/// <summary>
/// Provides methods for the aquisition of project informations form projects.
/// </summary>
public static class ProjectFileExtensions
{
    /// <summary>
    /// Gets the type of the project file.
    /// </summary>
    /// <param name="projectFile">The project file.</param>
    /// <returns></returns>
    public static ProjectFileType GetProjectFileType(this FileInfo projectFile)
    {
        // A null file and a missing file both end in FileNotFoundException, so callers need only
        // one catch for "no file".
        if (projectFile == null || !projectFile.Exists)
        {
            throw new FileNotFoundException($"File '{projectFile?.FullName}' does not exist");
        }
        
        // FileShare.ReadWrite lets the file be sniffed while the designer or runtime still holds
        // it open for writing.
        using (var srcdb = new FileStream(projectFile.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        using (var reader = XmlReader.Create(srcdb))
        {
            // Any XmlReader failure, including a binary file that is not XML at all, is taken to
            // mean an Access database.
            try
            {
                // Only the element name is compared, so the first of the two known root names
                // found anywhere in the document decides the type.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "MelveLorProjectFile")
                        {
                            return ProjectFileType.RaldeRenXml;
                        }

                        if (reader.Name == "ProjectFile")
                        {
                            return ProjectFileType.Tortabex;
                        }
                    }
                }

                // Well-formed XML with neither known element is Unknown, not Mdb.
                return ProjectFileType.Unknown;
            }
            catch
            {
                return ProjectFileType.Mdb;
            }
        }
    }

    /// <summary>
    /// Gets the value of the 'RunSingleAsClientServer' registry key in the project specific part of the registry.
    /// If, according to contained standard server settings the value is not defined, defaults to false
    /// NOTE: This method is only supported on Windows platforms.
    /// </summary>
    /// <param name="projectRegistration"></param>
    /// <returns>true = if ClientServerType Project</returns>
    public static bool GetRunSingleAsClientServer(this IProjectRegistrationInfo projectRegistration)
    {
        // On non-Windows platforms there is no registry, so the answer is always false without
        // touching any key.
        if (Environment.OSVersion.IsCrossPlatform())
        {
            return false;
        }

        var rk = new TorrerelRegistryKeys(projectRegistration.RuntimeVersion);
        using (var projectListKey = rk.GetProjectKey(projectRegistration.ProjectName))
        {
            return projectListKey != null && projectListKey.GetRunSingleAsClientServer();
        }
    }

    /// <summary>
    /// Tries to get the value of the 'RunSingleAsClientServer' registry key. Converts legacy values as necessary.
    /// NOTE: This method is only supported on Windows platforms.
    /// </summary>
    /// <param name="projectListKey"></param>
    /// <param name="result"></param>
    /// <returns>Whether the value could be obtained through legacy transformation mechanisms.</returns>
    public static bool TryGetRunSingleAsClientServer(this RegistryKey projectListKey, out bool result)
    {
        if (Environment.OSVersion.IsCrossPlatform())
        {
            result = false;
            return false;
        }

        // An explicit RunSingleAsClientServer value wins over any legacy setting.
        if (projectListKey.TryGetBoolValue("RunSingleAsClientServer", out result))
        {
            return true;
        }

        result = false;
        // The legacy form is an ApplicationType of "Client"; anything else, or no value, gives
        // false and is not reported as obtained.
        if (!projectListKey.TryGetStringValue("ApplicationType", out var appType) || appType != "Client")
        {
            return false;
        }

        // A legacy Client entry on a Standard project is migrated: ApplicationType is removed and
        // RunSingleAsClientServer is written as true.
        if (projectListKey.TryGetEnumValue("ProjectType", out TorrerelRegistryKeys.ProjectType projectType) && projectType == TorrerelRegistryKeys.ProjectType.Standard)
        {
            // A failed write, for example without write access to the key, is ignored; the
            // migrated value is still returned as true for this call.
            try
            {
                projectListKey.DeleteValue("ApplicationType"); // Legacy obsolete
                projectListKey.SetBoolValue("RunSingleAsClientServer", true);
            }
            catch
            {
                // Do nothing if not allowed to update
            }

            result = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Gets the value of the 'RunSingleAsClientServer' registry key in the project specific part of the registry.
    /// If, according to contained standard server settings the value is not defined, defaults to false
    /// NOTE: This method is only supported on Windows platforms.
    /// </summary>
    /// <param name="projectListKey"></param>
    /// <returns></returns>
    public static bool GetRunSingleAsClientServer(this RegistryKey projectListKey)
    {
        if (Environment.OSVersion.IsCrossPlatform())
        {
            return false;
        }

        // The stored boolean is checked first, so a true value needs no legacy lookup.
        if (projectListKey.GetBoolValue("RunSingleAsClientServer", false))
        {
            return true;
        }
        // GetStringValue returns an empty string for a missing value, so a missing ApplicationType
        // falls through to false here.
        if (projectListKey.GetStringValue("ApplicationType") != "Client")
        {
            return false;
        }

        // Unlike TryGetRunSingleAsClientServer, this legacy path reads a Single project type as
        // client/server and never writes to the registry.
        return projectListKey.GetEnumValue<TorrerelRegistryKeys.ProjectType>("ProjectType", TorrerelRegistryKeys.ProjectType.Unknown)==TorrerelRegistryKeys.ProjectType.Single;            
    }

    /// <summary>
    /// Gets the project file info by looking at the registry entry.
    /// NOTE: This method is only supported on Windows platforms.
    /// </summary>
    /// <param name="torrerelRegistryKeys">The torrerel registry keys.</param>
    /// <param name="projectName">Name of the project.</param>
    /// <returns></returns>
    public static ProjectFileInfo GetProjectFileInfo(this TorrerelRegistryKeys torrerelRegistryKeys, string projectName)
    {
        if (Environment.OSVersion.IsCrossPlatform())
        {
            return null;
        }

        // Returns null when the project has no registry key.
        using (RegistryKey? projectListKey = torrerelRegistryKeys.GetProjectKey(projectName))
        {
            if (projectListKey == null)
            {
                return null;
            }
            string? directory = projectListKey.GetStringValue("Path");
            FileInfo? fi = ProjectFileInfo.GetFileInfo(directory, projectName);
            // A file that does not exist leaves the type Unknown instead of throwing from
            // GetProjectFileType.
            if (fi.Exists == false)
            {
                fi = null;
            }

            ProjectFileInfo projectFileInfo = new ProjectFileInfo
            {
                ProjectName = projectName,
                Directory = directory!,
                Type = fi != null ? fi.GetProjectFileType() : ProjectFileType.Unknown,
                RaldeRenVersion = torrerelRegistryKeys.ProductVersion
            };
            // The registry is used as a cache; if any of the three cached properties is missing,
            // the file is read and the result written back.
            if (!projectListKey.TryUpdateProjectProperties(projectFileInfo))
            {
                ProjectFileInfo? fileInfo = fi?.GetProjectFileInfo();
                if (fileInfo != null)
                {
                    projectFileInfo = fileInfo;
                    projectFileInfo.SaveProjectFileInfo();
                }
            }

            return projectFileInfo;
        }
    }

    /// <summary>
    /// Saves the project file info to project registry key.
    /// NOTE: This method is only supported on Windows platforms.
    /// </summary>
    /// <param name="projectFileInfo">The project file info.</param>
    [SupportedOSPlatform("windows")]
    public static void SaveProjectFileInfo(this ProjectFileInfo projectFileInfo)
    {
        TorrerelRegistryKeys torrerelRegistryKeys = new TorrerelRegistryKeys(projectFileInfo.RaldeRenVersion, true);
        using (RegistryKey? projectListKey = torrerelRegistryKeys.GetProjectKey(projectFileInfo.ProjectName))
        {
            projectListKey.SetStringValue("DesignerType", projectFileInfo.DesignerType);
            projectListKey.SetStringValue("ProjectType", projectFileInfo.ProjectType);
            projectListKey.SetStringValue("UIType", projectFileInfo.UIType);
        }
    }

    /// <summary>
    /// Returns false as soon as one of DesignerType, ProjectType or UIType is missing; values read
    /// before that stay set on the result.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static bool TryUpdateProjectProperties(this RegistryKey projectListKey, ProjectFileInfo result)
    {
        if (projectListKey.TryGetStringValue("DesignerType", out var designerType))
        {
            result.DesignerType = designerType;
        }
        else
        {
            return false;
        }

        if (projectListKey.TryGetStringValue("ProjectType", out var projectType))
        {
            result.ProjectType = projectType;
        }
        else
        {
            return false;
        }

        if (projectListKey.TryGetStringValue("UIType", out var uiType))
        {
            result.UIType = uiType;
        }
        else
        {
            return false;
        }

        // Only reached when all three cached strings exist.
        result.RunSingleAsClientServer = projectListKey.GetRunSingleAsClientServer();
        return true;
    }

    /// <summary>
    /// Gets the project file info by looking at the registry entry.
    /// NOTE: This method is only supported on Windows platforms.
    /// </summary>
    /// <param name="projectListKey">The project list key.</param>
    /// <param name="projectName">Name of the project.</param>
    /// <returns></returns>
    [SupportedOSPlatform("windows")]
    [Obsolete("This Method is deprecate use torrerelRegistryKeys instead", true)]
    public static ProjectFileInfo GetProjectFileInfo(this RegistryKey projectListKey, string projectName)
    {
        return new ProjectFileInfo
        {
            ProjectName = projectName,
            Directory = projectListKey.GetStringValue("Path")!,
            DesignerType = projectListKey.GetStringValue("DesignerType")!,
            ProjectType = projectListKey.GetStringValue("ProjectType")!,
            UIType = projectListKey.GetStringValue("Path")!
        };
    }

    /// <summary>
    /// Gets the string value of the registry key of the console application.
    /// NOTE: This method is only supported on Windows platforms.
    /// </summary>
    /// <param name="projectListKey">The project key.</param>
    /// <param name="keyName">Name of the key.</param>
    /// <returns></returns>
    [SupportedOSPlatform("windows")]
    public static string? GetStringValue(this RegistryKey projectListKey, string keyName)
    {
        // Returns an empty string, not null, both off Windows and when the value is missing, so
        // callers can compare without a null check.
        if (Environment.OSVersion.IsCrossPlatform())
        {
            return string.Empty;
        }
        object? value = projectListKey.GetValue(keyName);
        if (value != null)
        {
            return value.ToString();
        }

        return string.Empty;
    }

    /// <summary>
    /// Gets the project file info.
    /// </summary>
    /// <param name="projectFile">The project file info.</param>
    /// <returns></returns>
    public static ProjectFileInfo GetProjectFileInfo(this FileInfo projectFile)
    {
        // Any error while reading the detected format gives null; Unknown files also give null.
        ProjectFileType type = projectFile.GetProjectFileType();

        try
        {
            switch (type)
            {
                case ProjectFileType.Tortabex:
                    return projectFile.GetTortabexProjectFileInfo();
                case ProjectFileType.RaldeRenXml:
                    return projectFile.GetXmlProjectFileInfo();
                case ProjectFileType.Mdb:
                    return projectFile.GetMdbProjectFileInfo();
            }
        }
        catch (Exception)
        {
            //do nothing
        }

        return null;
    }
}
