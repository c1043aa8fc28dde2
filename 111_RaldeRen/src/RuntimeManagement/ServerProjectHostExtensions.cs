/*
 * Converts hosts and registration settings into the Rem* transfer objects, and maps a registered
 * project type to a ProjectHostHandling. Of the two ToRemServerRuntimeProject overloads, the
 * registration one gives a not-running snapshot and the host one copies live state.
 * GetProjectHostHandling calls TryGetProjectHostHandling, which calls ToHostHandling. Three
 * conversions set HttpCertificateThumbprint to an empty string, while the
 * IExtProjectRegistrationInfo overload copies it.
 */
using System;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.RuntimeManagement
{
  /// <summary>
  /// Extension methods related to <see cref="ServerProjectHost"/>.
  /// </summary>
  internal static class ServerProjectHostExtensions
  {
    /// <summary>
    /// Converts the current instance of <paramref name="host"/> to an instance of <see cref="RemLoadProjectInformation"/>.
    /// </summary>
    /// <param name="host">
    /// The host to be converted.
    /// </param>
    /// <param name="status">
    /// An optional status that overrides the status of the host for returning.
    /// </param>
    /// <returns>
    /// An <see cref="RemLoadProjectInformation"/> used by remoting clients if add an existing runtime.
    /// </returns>
    public static RemLoadProjectInformation ToRemLoadProjectInformation(this IProjectHost host, RemServerRuntimeStatus? status = null)
    {
      // The passed status, if given, replaces the host's own status in the result.
      RemLoadProjectInformation loadProjectInformation = new RemLoadProjectInformation
                                                         {
                                                           ProjectName = host.ProjectName, ProjectVersion = host.RuntimeVersion, RuntimeId = host.RuntimeId, StartedFrom = host.InitialClientInfo, StartTime = host.StartTime,
                                                           Status = status ?? host.Status
                                                         };

      // The switch tests the argument, not the resulting Status, so a null argument leaves Success
      // unset even if the host itself is in an error state.
      switch (status)
      {
        // Checked before the general error-loading case, so it wins if both would match.
        case RemServerRuntimeStatus.ErrorRunCountExceeded:
          loadProjectInformation.Success = RemStartServerSuccess.ProjectStartDisabled;
          break;
        // A type pattern never matches null, so a missing status falls through both cases.
        case RemServerRuntimeStatus errorStatus when errorStatus.ErrorLoading():
          loadProjectInformation.Success = RemStartServerSuccess.ErrorNoProject;
          break;
      }

      return loadProjectInformation;
    }

    public static RemProjectSearchPath ToRemProjectSearchPath(this ProjectsSearchDirectory searchDirectory)
    {
      return new RemProjectSearchPath
             {
               Name = searchDirectory.Name, Path = searchDirectory.Path
             };
    }

    public static RemRegisteredProjectConfiguration ToRemRegisteredProjectConfiguration(
      this RegisteredProjectSettings config)
    {
      // ProjectType, DesignerType and UIType are read through the IDesigerInformation view of the
      // same object.
      IDesigerInformation designerInformation = config;

      return new RemRegisteredProjectConfiguration
             {
               LoadAs = config.LoadAs,
               ProjectDirectory =
                 config.ProjectDirectory,
               ProjectName = config.ProjectName,
               RuntimeVersion =
                 config.RuntimeVersion,
               ProjectType = designerInformation.ProjectType,
               DesignerType =
                 designerInformation.DesignerType,
               UserInterfaceType =
                 designerInformation.UIType,
               ShutdownMode = config.ShutdownMode,
               AutostartEnabled = config.AutostartEnabled,
               LocationName = config.LocationName,
               HttpPort = config.HttpPort,
               HttpCertificateThumbprint = string.Empty,
               RunSingleAsClientServer = config.RunSingleAsClientServer,
               ExecutablePath = config.ExecutablePath,
               HostHandling = config.HostHandling,
               IsSingleServerProject = config.IsSingleServerProject
             };
    }

    /// <summary>
    /// Throws NotSupportedException when the registration has no ProjectType; use
    /// TryGetProjectHostHandling to avoid the exception.
    /// </summary>
    public static ProjectHostHandling GetProjectHostHandling(this RegisteredProjectSettings registration)
    {
      if (registration.TryGetProjectHostHandling(out var hostHandling))
      {
        return hostHandling;
      }

      throw new NotSupportedException("ProjectType is not set");
    }

    public static bool TryGetProjectHostHandling(this RegisteredProjectSettings registration, out ProjectHostHandling hostHandling)
    {
      if (registration.ProjectType.HasValue)
      {
        IDesigerInformation information = registration;
        hostHandling = registration.ProjectType.Value.ToHostHandling(information.UIType, information.DesignerType, registration.RuntimeVersion);
        return true;
      }

      // With no ProjectType set, the result is the enum default and false.
      hostHandling = default;
      return false;
    }

    public static ProjectHostHandling ToHostHandling(this TorrerelRegistryKeys.ProjectType projectType, string uiType, string designerType, string runtimeVersion)
    {
      // The parse result is ignored: an unparsable version stays null, and null >= 7.4 is false
      // under Version's operators.
      Version.TryParse(runtimeVersion, out var version);
      switch (projectType)
      {
        case TorrerelRegistryKeys.ProjectType.Client:
          return ProjectHostHandling.ClientApp;
        case TorrerelRegistryKeys.ProjectType.Single:
          // Example: HTML5, C# and "7.4" give WebApp; HTML5 with "7.3", another designer or an
          // unparsable version gives WebSite; anything else gives SingleApp. The string tests are
          // case-sensitive.
          if (uiType == "HTML5" && designerType == "C#" && version >= Version.Parse("7.4"))
            return ProjectHostHandling.WebApp;

          if (uiType == "HTML5")
            return ProjectHostHandling.WebSite;

          return ProjectHostHandling.SingleApp;
        case TorrerelRegistryKeys.ProjectType.Server:
          return ProjectHostHandling.ProjectServer;
        case TorrerelRegistryKeys.ProjectType.Controller:
        case TorrerelRegistryKeys.ProjectType.Device:
        case TorrerelRegistryKeys.ProjectType.WinCE:
        case TorrerelRegistryKeys.ProjectType.Unknown:
        case TorrerelRegistryKeys.ProjectType.UnknownTypeLibrary:
        case TorrerelRegistryKeys.ProjectType.PendingLicense:
        case TorrerelRegistryKeys.ProjectType.Invalid:
          // These types have no host handling, so None is returned instead of an exception.
          return ProjectHostHandling.None;
        default:
          // Any enum value not listed above throws.
          throw new ArgumentOutOfRangeException(nameof(projectType), projectType, null);
      }
    }

    public static RemServerRuntimeProject ToRemServerRuntimeProject(this RegisteredProjectSettings item, ServerManagerSettings settings)
    {
      // Describes a registered project that is not running: empty runtime id, Unknown status, no
      // clients and DateTime.MinValue as start time. If ProjectType has no value, its ToString
      // gives an empty string.
      return new RemServerRuntimeProject
             {
               LoadAs = item.LoadAs,
               ProjectDirectory = item.ProjectDirectory,
               AbsolutProjectDirectory = item.GetAbsoluteDirectory(settings),
               ProjectKey = RegisteredProjectSettings.CreateKey(item.ProjectName,
                                                                item.RuntimeVersion),
               ProjectName = item.ProjectName,
               ProjectType = item.ProjectType.ToString(),
               RuntimeVersion = item.RuntimeVersion,
               VersionString = item.RuntimeVersion,
               ProjectFileType = item.FileType,
               ShutdownMode = item.ShutdownMode,
               AutostartEnabled = item.AutostartEnabled,
               LocationName = item.LocationName,
               RuntimeHandling = item.RuntimeHandling,
               ExecutablePath = item.ExecutablePath,
               RunSingleAsClientServer = item.RunSingleAsClientServer,
               HttpPort = item.HttpPort,
               HttpCertificateThumbprint = string.Empty,
               HostHandling = item.HostHandling,
               UserInterfaceType = item.UserInterfaceType,
               RuntimeId = Guid.Empty,
               Status = RemServerRuntimeStatus.Unknown,
               ConnectedClients = 0,
               StartTime = DateTime.MinValue,
               StartedFrom = string.Empty
             };
    }

    public static RemRegisteredProjectConfiguration ToRemRegisteredProjectConfiguration(this IExtProjectRegistrationInfo registration, string projectType)
    {
      // An input that already is a RemRegisteredProjectConfiguration is returned as the same
      // instance, unchanged, and projectType is then ignored.
      RemRegisteredProjectConfiguration projectConfiguration = registration as RemRegisteredProjectConfiguration;
      if (!(registration is RemRegisteredProjectConfiguration))
      {
        projectConfiguration = new RemRegisteredProjectConfiguration();
        // A non-null projectType argument overrides the registration's own type.
        projectConfiguration.ProjectType = projectType ?? registration.ProjectType;
        projectConfiguration.ProjectDirectory = registration.ProjectDirectory;
        projectConfiguration.LoadAs = registration.LoadAs;
        projectConfiguration.ProjectName = registration.ProjectName;
        projectConfiguration.RuntimeVersion = registration.RuntimeVersion;
        projectConfiguration.AutostartEnabled = registration.AutostartEnabled;
        projectConfiguration.LocationName = registration.LocationName;
        projectConfiguration.ShutdownMode = registration.ShutdownMode;
        projectConfiguration.HttpPort = registration.HttpPort;
        projectConfiguration.HttpCertificateThumbprint = registration.HttpCertificateThumbprint;
        projectConfiguration.RunSingleAsClientServer = registration.RunSingleAsClientServer;
        projectConfiguration.HostHandling = registration.HostHandling;
        projectConfiguration.ExecutablePath = registration.ExecutablePath;
        projectConfiguration.UserInterfaceType = registration.UserInterfaceType;
      }

      return projectConfiguration;
    }
    

    /// <summary>
    /// Converts the current instance of <paramref name="item"/> to an instance of <see cref="RemServerRuntimeProject"/>.
    /// </summary>
    /// <param name="item">
    /// The host to be converted.
    /// </param>
    /// <returns>
    /// An <see cref="RemServerRuntimeProject"/> instance suitable for external communication.
    /// </returns>
    public static RemServerRuntimeProject ToRemServerRuntimeProject(this IProjectHost item)
    {
      // Copies live state from the host; the fields that depend on Configuration are filled in
      // below.
      RemServerRuntimeProject status =
        new RemServerRuntimeProject
        {
          LoadAs = item.LoadAs, ProjectDirectory = item.ProjectDir, AbsolutProjectDirectory = item.AbsolutProjectDirectory, ProjectKey = item.ProjectKey, ProjectName = item.ProjectName, ProjectType = item.ProjectType,
          RuntimeId = item.RuntimeId, RuntimeVersion = item.RuntimeVersion, Status = item.Status, ConnectedClients = item.ConnectedClients, VersionString = item.VersionString,
          ProjectFileType = item.ProjectFileType, ShutdownMode = item.ShutdownMode, AutostartEnabled = item.AutostartEnabled
        };

      // Configuration may be null; each such field then falls back to an empty string, false or 0.
      status.LocationName = item.Configuration?.LocationName ?? string.Empty;
      status.RuntimeHandling = item.RuntimeHandling;
      status.StartTime = item.StartTime;
      status.StartedFrom = item.InitialClientInfo;
      status.ExecutablePath = item.Configuration?.ExecutablePath ?? string.Empty;
      status.RunSingleAsClientServer = item.Configuration?.RunSingleAsClientServer ?? false;
      status.HostHandling = item.Handling;
      status.HttpPort = item.Configuration?.HttpPort ?? 0;
      status.HttpCertificateThumbprint = string.Empty;
      status.UserInterfaceType = item.Configuration?.UserInterfaceType ?? string.Empty;
      // True only for a ServerProjectHost whose single-server flag is set; every other host
      // reports false.
      status.IsSingleServerProject = item is ServerProjectHost serverHost && serverHost.IsSingleServerProject;

      return status;
    }
  }
}
