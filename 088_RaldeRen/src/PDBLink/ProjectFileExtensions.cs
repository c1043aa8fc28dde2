/*
 * Extension helpers that turn client settings into a project registration record and find the
 * directory where a project file keeps its data.
 */
using RaldeRen.ProjectFileModel;
using RaldeRen.RuntimeManagement;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.PDBLink
{
  internal static class ProjectFileExtensions
  {
    internal static RemProjectRegistration ToProjectRegistration(this ClientSettings settings)
    {
      // ProjectType is always the WPF (SybeRen client) name, whatever the settings hold.
      return new RemProjectRegistration()
      {
        ProjectDirectory = settings.ProjectDirectory,
        ProjectName = settings.ProjectName,
        RuntimeVersion = settings.ProjectVersion,
        ProjectType = TorrerelRegistryKeys.ProjectType.WPF.ToString()
      };
    }

    /// <summary>
    /// Returns the server configuration's data directory when the project has a ProjectSystem with
    /// a ServerConfig, otherwise the project file's own directory.
    /// </summary>
    internal static string GetDataDirectory(this ProjectFile projectFile)
    {
      var projectSystem = projectFile.GetSystem<ProjectSystem>();
      return projectSystem != null && projectSystem.ServerConfig != null
        ? projectSystem.ServerConfig.DataDirectory
        : projectFile.Directory;
    }
  }
}
