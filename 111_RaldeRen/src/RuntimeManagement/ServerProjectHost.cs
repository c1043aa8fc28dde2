/*
 * Hosts a server-type project: it builds and configures the runtime process manager and tracks
 * which client ids are attached. CreateNewProcessManagerAsync gets an MDB or a standard manager
 * from the factory. It may also set up power-fail under a fresh or debug id, then fills in the
 * manager's Parameters. OnUpdateAssemblyDirectory then points the manager at a runtime assembly
 * folder chosen by file type and runtime version. AttachInstance and DetachInstance share the
 * attachedClients set and the serverDebugging flag: attaching the debug id turns debugging on and
 * starts a process, and the base detach runs only once the set is empty.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.Extensions;
using RaldeRen.ProcessManagement;
using RaldeRen.ProjectDeployment;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.RuntimeManagement
{
  internal class ServerProjectHost : ProjectHostBase<IRuntimeServerProcessManager>
  {
    /// <summary>
    /// Set when the debug id attaches and cleared when it detaches; CreateNewProcessManagerAsync
    /// reads it to pick the process id. Being volatile, each read sees the latest write from any
    /// thread.
    /// </summary>
    private volatile bool serverDebugging;
    /// <summary>
    /// Only versions strictly above 7.3 use the newer server folder: "7.4" does, while "7.3" itself
    /// does not.
    /// </summary>
    private static readonly Version version73 = new Version(7, 3);

    protected override async Task<Tuple<IRuntimeServerProcessManager, Guid?>> CreateNewProcessManagerAsync(string projectKey, bool projectStartOnUserSession, bool executingAutostart, ServerManagerSettings settings)
    {
      // A debugging process always gets the fixed DebugGuid, which lets AttachInstance spot an
      // already running debug process through RuntimeId; any other process gets a new id.
      Guid guid = serverDebugging ? RuntimeProcessParameters.DebugGuid : Guid.NewGuid();
      bool powerFail = ServerProjectManager.PowerfailEnabled;
      IRuntimeServerProcessManager processManager;

      if (Configuration.FileType == ProjectFileType.MdbRuntimeFile)
      {
        // MDB projects are refused on cross-platform systems before any manager is created.
        if (OperatingSystemExtensions.IsCrossPlatform(Environment.OSVersion))
          throw new NotSupportedException("Failed to load project (" + projectKey +
                                          "). MDB projects are not supported.");

        // For a single-server project, the current MDB manager's session choice overrides the
        // passed flag, so a new manager keeps it.
        if (IsSingleServerProject && ProcessManager is IMdbRuntimeServerProcessManager managerInstance)
          projectStartOnUserSession = managerInstance.RunProjectOnCurrentUserSession;

        IMdbRuntimeServerProcessManager mdbProcessManager = ServerProjectManager.Settings.ProcessManagerFactory
          .Create<IMdbRuntimeServerProcessManager>();
        // Runs in the user session only when the manager runs as a service and that was requested;
        // otherwise it is false.
        mdbProcessManager.RunProjectOnCurrentUserSession =
          ServerProjectManager.Settings.RunningAsService && projectStartOnUserSession;

        processManager = mdbProcessManager;
      }
      else
      {
        processManager =
          ServerProjectManager.Settings.ProcessManagerFactory.Create<IRuntimeServerProcessManager>();
        // The MDB branch never sets up power-fail, so there powerFail keeps the manager-wide
        // setting.
        if (powerFail)
        {
          try
          {
            await processManager.InitializePowerFailAsync(guid).ConfigureAwait(false);
          }
          catch (Exception exception)
          {
            ServerProjectManager.TraceSource.TraceException(RuntimeManagementTraceGroups.ProjectServerConfiguration,
                                                            $"Disable power-fail because of an exception: {exception}");
            // A failed power-fail setup is traced and not rethrown, so the process is still
            // created with PowerfailEnabled false.
            powerFail = false;
          }
        }
      }

      // Set after both branches so MDB and standard managers get the same parameters; the id is
      // passed as its string form.
      processManager.Parameters = new RuntimeProcessParameters
      {
        ProjectKey = projectKey,
        Autostart = executingAutostart,
        ShutdownMode = ShutdownMode,
        Guid = guid.ToString(),
        PowerfailEnabled = powerFail
      };

      return new Tuple<IRuntimeServerProcessManager, Guid?>(processManager, guid);
    }

    protected override void OnUpdateAssemblyDirectory(IRuntimeServerProcessManager processManager)
    {
      string directory = null;
      // Search order by example: MDB looks in the MDB folder first; "7.4" looks in the newer
      // server folder first; "7.3" or a version that does not parse goes straight to the 7.3
      // folder.
      if (Configuration.FileType == ProjectFileType.MdbRuntimeFile)
      {
        directory = DirectoryUtil.SearchForRuntimeAssembly(GetSpecialFolderValues(), DirectoryUtil.FolderNames[RaldeRenApplications.ProjectServerMdb], "SybeRen.Server.Mdb")?.DirectoryName;
      }
      else if(Version.TryParse(RuntimeVersion, out var version) && version > version73)
      {
        directory = DirectoryUtil.SearchForRuntimeAssembly(GetSpecialFolderValues(), DirectoryUtil.FolderNames[RaldeRenApplications.ProjectServer], "SybeRen.Server")?.DirectoryName;
      }

      // Each primary search that finds nothing falls back to the 7.3 server folder; if that also
      // fails, null is passed on to SetAssemblyDirectory.
      if (directory == null)
      {
        directory = DirectoryUtil.SearchForRuntimeAssembly(GetSpecialFolderValues(), DirectoryUtil.FolderNames[RaldeRenApplications.ProjectServer73], "SybeRen.Server")?.DirectoryName;
      }

      processManager.SetAssemblyDirectory(directory);
    }

    /// <summary>
    /// A set, so attaching the same id twice counts it only once.
    /// </summary>
    private readonly HashSet<Guid> attachedClients = new HashSet<Guid>();

    public bool IsSingleServerProject { get; }

    public ServerProjectHost(ServerProjectManager projectManager, RegisteredProjectSettings serverProjectConfig, bool isSingleServerProject = false)
    : base(projectManager, serverProjectConfig)
    {
      IsSingleServerProject = isSingleServerProject;
      // Writes 0 to HttpPort on the passed settings object itself, not on a copy.
      serverProjectConfig.HttpPort = 0;
    }

    public override string ProjectType => IsSingleServerProject
                                            ? RegisteredProjectSettings.ServerProjectTypeName
                                            : base.ProjectType;

    public override ProjectHostHandling Handling { get; } = ProjectHostHandling.ProjectServer;

    public override bool DetachInstance(Guid guid)
    {
      // The debug flag is cleared even when the debug id was never in the attached set.
      if (guid == RuntimeProcessParameters.DebugGuid)
      {
        serverDebugging = false;
      }

      if (!attachedClients.Contains(guid))
      {
        return false;
      }

      attachedClients.Remove(guid);

      // The base detach runs only when the last id leaves. With two ids attached, the first detach
      // returns false and the second returns the base result.
      return (attachedClients.Count == 0) && base.DetachInstance(guid);
    }

    /// <summary>
    /// Only the debug id starts or reuses a process; every id is added to the attached set.
    /// </summary>
    public override bool AttachInstance(Guid guid)
    {
      attachedClients.Add(guid);
      if (guid == RuntimeProcessParameters.DebugGuid)
      {
        // A debug process that is already running is reused instead of being started again.
        if (RuntimeId == RuntimeProcessParameters.DebugGuid && ProcessManager != null)
        {
          return true;
        }

        // Status and client count are reset before the start, and the flag is set so the new
        // process gets DebugGuid.
        Status = RemServerRuntimeStatus.Starting;
        ConnectedClients = 0;
        serverDebugging = true;
        // Blocks the caller until the manager is set up; the key combines the debug project name
        // with this host's runtime version.
        InitializeProcessManagerAsync(RegisteredProjectSettings.CreateKey(RuntimeProcessParameters.DebugProjectKeyName, RuntimeVersion))
          .Wait();
        // True only if a manager exists and attaching to its debug process succeeds.
        return ProcessManager?
          .AttachToDebugProcess() == true;
      }

      return true;
    }

    protected override RemServerManagerRuntimeHandling GetRuntimeHandling()
    {
      RemServerManagerRuntimeHandling handling = base.GetRuntimeHandling();
      if (IsSingleServerProject)
      {
        // Single-server projects add the SingleClient flag to whatever the base reports.
        handling |= RemServerManagerRuntimeHandling.SingleClient;
      }

      return handling;
    }

    public override async Task<RemConfigEntry[]> GetRuntimeEntriesAsync(string[] keys)
    {
      // Any non-null keys array, even an empty one, yields no entries; only null asks for the
      // device information.
      if (keys != null)
        return new RemConfigEntry[0];

      RemDeviceInformationEntry[] remDeviceInformationEntries = await ServerProjectManager.GetOemDeviceInformationEntriesAsync()
                                                                                          .ConfigureAwait(false);

      if (remDeviceInformationEntries == null || remDeviceInformationEntries.Length == 0)
        return new RemConfigEntry[0];

      // One version object is shared by every returned entry.
      ProjectServerVersion projectVersion = new ProjectServerVersion
      {
        Version = RuntimeVersion,
        ServerType = ProjectFileType
      };
      ServerProjectManager.TraceSource.TraceVerbose(RuntimeManagementTraceGroups.ProjectServerConfiguration,
                                                    $"Get OemDeviceInfo of {projectVersion.ServerType} - {projectVersion.Version}");
      return remDeviceInformationEntries.Select(di =>
                                                {
                                                  // Array values are joined with ", ", so {1, 2}
                                                  // becomes "1, 2"; a null non-array value stays null.
                                                  string strValue =
                                                    di.Value is Array
                                                      ? EnumerationExtension.ArrayToString(
                                                        ((Array)di.Value).Cast<object>(),
                                                        ", ",
                                                        obj => obj?.ToString())
                                                      : di.Value?.ToString();

                                                  ServerProjectManager.TraceSource.TraceVerbose(RuntimeManagementTraceGroups.ProjectServerConfiguration,
                                                                                                " Oem device info '" + di.KeyName + "' = " + strValue);
                                                  RemStringConfigEntry ce = new RemStringConfigEntry
                                                  {
                                                    Key = di.KeyName,
                                                    Value = strValue,
                                                    Version = projectVersion
                                                  };
                                                  return ce;
                                                }).ToArray<RemConfigEntry>();
    }
  }
}
