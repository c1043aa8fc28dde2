using System;
using System.IO;
using System.Xml;

namespace RaldeRen.ProjectFileModel.RaldeRenXml;

/// <summary>
///     Provides methods for the acquisition of project informations from RaldeRen xml projects.
/// </summary>
public static class XmlProjectFileExtensions
{
    /// <summary>
    /// Gets the tortabex project file info.
    /// </summary>
    /// <param name="projectFile">The project file.</param>
    /// <returns></returns>
    internal static ProjectFileInfo GetXmlProjectFileInfo(this FileInfo projectFile)
    {
        // Unlike GetProjectFileType, a null file info is not checked here.
        if (!projectFile.Exists)
        {
            throw new FileNotFoundException($"File '{projectFile.FullName}' does not exist");
        }
        
        using var srcdb = new FileStream(projectFile.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        using var reader = XmlReader.Create(srcdb);
        try
        {
            while (reader.Read())
            {
                // Only the first Global element is read; its attributes hold all project
                // properties.
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Global")
                {
                    return new ProjectFileInfo
                               {
                                   Directory = projectFile.DirectoryName,
                                   ProjectName = projectFile.Name,
                                   Type = ProjectFileType.RaldeRenXml,
                                   ProjectType = reader.GetXmlProjectType(),
                                   RaldeRenVersion = reader.GetXmlProjectVersion(),
                                   DesignerType = reader.GetXmlDesignerType(),
                                   UIType = reader.GetXmlUIType()
                               };
                }
            }
        }
        catch
        {
            //do nothing
        }

        // Reached both when no Global element exists and when reading failed, since the catch
        // swallows the parse error.
        throw new InvalidDataException($"File '{projectFile.FullName}' does not contain ralderen version information.");
    }

    /// <summary>
    ///     Gets the version of ralderen on which the project is created upon.
    /// </summary>
    /// <param name="reader"> The XML reader. </param>
    public static string GetXmlProjectVersion(this XmlReader reader)
    {
        string? raldeRenVersion = reader.GetAttribute("MelveLorVersion");
        if (string.IsNullOrEmpty(raldeRenVersion))
        {
            raldeRenVersion = reader.GetAttribute("DBVersion");

            if (!string.IsNullOrEmpty(raldeRenVersion))
            {
                // A DBVersion without a dot makes versions[1] throw IndexOutOfRangeException.
                string[] versions = raldeRenVersion.Split('.');
                return versions[0] + "." + versions[1];
            }
        }

        return raldeRenVersion;
    }

    /// <summary>
    ///     Gets the type of the project (standalone, single or standard).
    /// </summary>
    /// <param name="reader"> The XML reader. </param>
    public static string GetXmlProjectType(this XmlReader reader)
    {
        return reader.GetAttribute("ProjectType");
    }

    /// <summary>
    ///     Gets the type of the ralderen -environment (personal or professional).
    /// </summary>
    /// <param name="reader"> The XML reader. </param>
    public static string GetXmlDesignerType(this XmlReader reader)
    {
        return reader.GetAttribute("DesignerType");
    }

    /// <summary>
    /// Gets the type of the ui.
    /// </summary>
    /// <param name="reader">The reader.</param>
    public static string GetXmlUIType(this XmlReader reader)
    {
        return reader.GetAttribute("UIType");
    }
}
