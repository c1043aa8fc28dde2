/*
 * Defines the data carriers exchanged by runtime management: versions, hosted and registered
 * projects, configuration entries, system and file information, endpoint and server manager
 * settings, and the event argument types that report changes to them. Most properties carry an
 * Order attribute with a fixed number, and derived types number their added members independently
 * of their base. Apart from the RemVersion conversions, the preset statuses and ToString of
 * RemServerProjectStatus, and a few initializers, the types hold no logic.
 */
using System;
using System.Collections.Generic;

using RaldeRen.NetCommands;
using RaldeRen.Runtime.Shared;

// ReSharper disable InconsistentNaming

namespace RaldeRen.RuntimeManagement;

#region HostedProject
/// <summary>
/// Mirrors the four parts of System.Version; a part that Version leaves unspecified arrives here as
/// -1.
/// </summary>
public class RemVersion
{
  [Order(17)]
  public int Major { get; set; }
  
  [Order(20)]
  public int Minor { get; set; }

  [Order(23)]
  public int Build { get; set; }

  [Order(26)]
  public int Revision { get; set; }

  public static implicit operator Version(RemVersion remVersion)
  {
    // Negative parts mean unspecified, as in System.Version. A Build below zero yields a two-part
    // version and drops Revision as well, and a Revision below zero yields three parts: for
    // example 1.2.-1.-1 becomes 1.2, and 1.2.3.-1 becomes 1.2.3. A negative Major or Minor makes
    // the Version constructor throw ArgumentOutOfRangeException, and a null RemVersion throws
    // NullReferenceException.
    if (remVersion.Build < 0)
    {
      return new Version(remVersion.Major, remVersion.Minor);
    }
    else if (remVersion.Revision < 0)
    {
      return new Version(remVersion.Major, remVersion.Minor, remVersion.Build);
    }
    return new Version(remVersion.Major, remVersion.Minor, remVersion.Build, remVersion.Revision);
  }

  public static implicit operator RemVersion(Version version)
  {
    // Copies the parts as they are, so a Version parsed from 1.2 gives Build and Revision of -1,
    // which the reverse conversion turns back into 1.2. A null Version throws
    // NullReferenceException.
    return new RemVersion
    {
      Major = version.Major,
      Minor = version.Minor,
      Build = version.Build,
      Revision = version.Revision
    };
  }
}

/// <summary>
/// Describes one hosted project together with its run status, client count, runtime id and how it
/// was started.
/// </summary>
public class RemHostedProject
{
  [Order(59)]
  public string? ProjectName { get; set; }

  [Order(62)]
  public RemVersion? Version { get; set; }

  [Order(65)]
  public string? ProjectType { get; set; }

  [Order(68)]
  public RemServerRuntimeStatus Status { get; set; }

  [Order(71)]
  public int ConnectedClients { get; set; }

  [Order(74)]
  public Guid RuntimeId { get; set; }

  [Order(77)]
  public ProjectShutdownMode ShutdownMode { get; set; }

  [Order(80)]
  public RemServerManagerRuntimeHandling RuntimeHandling { get; set; }

  [Order(83)]
  public string? StartedBy { get; set; }

  [Order(86)]
  public DateTime StartTime { get; set; }

  [Order(89)]
  public ProjectHostHandling HostHandling { get; set; }

  [Order(92)]
  public string? ExecutablePath { get; set; }

  [Order(95)]
  public bool IsSingleServerProject { get; set; }

  [Order(98)]
  public RemProjectHostProcessMode StartMode { get; set; }
}

/// <summary>
/// Pairs a hosted project with the collection change that affected it.
/// </summary>
public class RemHostedProjectChangedEventArgs : EventArgs
{
  [Order(104)]
  public RemHostedProject? Project { get; set; }

  [Order(107)]
  public RemCollectionChangeAction Action { get; set; }
}
#endregion

#region HostedProject Methods Return
public class RemStartProjectResult
{
  [Order(120)]
  public RemProjectHostSuccess Result { get; set; }

  /// <summary>
  ///  Only valid if Result == RemStartProjectResult.Success
  /// </summary>
  [Order(123)]
  public RemProjectHostProcessMode StartMode { get; set; }

  /// <summary>
  /// Only valid if Result == RemStartProjectResult.Success
  /// </summary>
  [Order(126)]
  public Guid RuntimeId { get; set; }
}

/// <summary>
/// Reports the host type in place of the runtime id that RemStartProjectResult returns.
/// </summary>
public class RemChangeStartModeResult
{
  [Order(132)]
  public RemProjectHostSuccess Result { get; set; }

  /// <summary>
  ///  Only valid if Result == RemStartProjectResult.Success
  /// </summary>
  [Order(134)]
  public RemProjectHostProcessMode StartMode { get; set; }

  [Order(136)]
  public ProjectHostHandling HostType { get; set; }
}

#endregion

#region RegisteredProjectConfiguration
public class ProjectRegistrationChangedEventArgs : EventArgs
{
  [Order(79)]
  public RemRegisteredProjectConfiguration? Registration { get; set; }
  
  [Order(81)]
  public ProjectRegistrationChangeCause Cause { get; set; }
}

/// <summary>
/// Implements IExtProjectRegistrationInfo, so CreateProjectKey can build its key from ProjectName,
/// RuntimeVersion and HostHandling.
/// </summary>
public class RemProjectRegistration : IExtProjectRegistrationInfo
{
  [Order(87)]
  public string? ProjectName { get; set; }

  [Order(90)]
  public string? ProjectType { get; set; }

  [Order(93)]
  public string? RuntimeVersion { get; set; }

  [Order(99)]
  public string? ProjectDirectory { get; set; }

  [Order(102)]
  public string? LocationName { get; set; }

  /// <summary>
  /// Starts as RuntimeHost, whereas RemRegisteredProjectConfiguration.LoadAs has no initializer and
  /// starts at the enum's default value.
  /// </summary>
  [Order(105)]
  public RemLoadServerRuntime LoadAs { get; set; } = RemLoadServerRuntime.RuntimeHost;

  [Order(108)]
  public bool AutostartEnabled { get; set; }

  [Order(111)]
  public ProjectShutdownMode ShutdownMode { get; set; }

  [Order(114)]
  public bool RunSingleAsClientServer { get; set; }

  [Order(117)]
  public int HttpPort { get; set; }

  /// <summary>
  /// application is http only local and uses the web gateway
  /// </summary>
  [Order(120)][Obsolete($"Unused", true)]
  public int HttpsPort { get; set; }

  [Order(123)]
  public string? HttpCertificateThumbprint { get; set; }

  [Order(126)]
  public ProjectHostHandling HostHandling { get; set; }

  [Order(129)]
  public string? ExecutablePath { get; set; }

  [Order(132)]
  public string? UserInterfaceType { get; set; }

  [Order(135)]
  public bool IsSingleServerProject { get; set; }
}

/// <summary>
/// Holds the same registration data as RemProjectRegistration, plus DesignerType and an HttpsPort
/// without the obsolete mark, numbered from 142 upward; it also implements
/// IExtProjectRegistrationInfo.
/// </summary>
public class RemRegisteredProjectConfiguration : IExtProjectRegistrationInfo
{
    [Order(142)]
    public string? ProjectName { get; set; }

    [Order(145)]
    public string? RuntimeVersion { get; set; }

    [Order(148)]
    public string? ProjectDirectory { get; set; }

    [Order(151)]
    public string? LocationName { get; set; }

    [Order(154)]
    public RemLoadServerRuntime LoadAs { get; set; }

    [Order(157)]
    public string? ProjectType { get; set; }

    [Order(160)]
    public string? DesignerType { get; set; }

    [Order(163)]
    public string? UserInterfaceType { get; set; }

    [Order(166)]
    public bool IsSingleServerProject { get; set; }

    [Order(169)]
    public bool AutostartEnabled { get; set; }

    [Order(172)]
    public ProjectShutdownMode ShutdownMode { get; set; }

    [Order(175)]
    public bool RunSingleAsClientServer { get; set; }

    [Order(178)]
    public int HttpPort { get; set; }

    [Order(181)]
    public int HttpsPort { get; set; }

    [Order(184)]
    public string? HttpCertificateThumbprint { get; set; }

    [Order(187)]
    public ProjectHostHandling HostHandling { get; set; }

    [Order(190)]
    public string? ExecutablePath { get; set; }
}

/// <summary>
/// A name/value pair in which every property value is carried as a string.
/// </summary>
public class RemProjectRegistrationProperty
{
  [Order(196)]
  public string? Name { get; set; }

  [Order(198)]
  public string? Value { get; set; }
}

/// <summary>
/// Identifies the project by name and runtime version, with ChangedProperties holding the affected
/// name/value pairs.
/// </summary>
public class RemRegisteredProjectChangedEventArgs : EventArgs
{
  [Order(204)]
  public string? ProjectName { get; set; }

  [Order(207)]
  public string? RuntimeVersion { get; set; }

  [Order(213)]
  public RemProjectRegistrationProperty[]? ChangedProperties { get; set; }

  [Order(216)]
  public RemCollectionChangeAction Action { get; set; }
}

/// <summary>
/// A generic form of a registration: identified by name and runtime version, with all other
/// settings held as string name/value pairs.
/// </summary>
public class RemRegisteredProject
{
  [Order(222)]
  public string? ProjectName { get; set; }

  [Order(224)]
  public string? RuntimeVersion { get; set; }

  [Order(227)]
  public RemProjectRegistrationProperty[]? Properties { get; set; }
}
#endregion

/// <summary>
/// Base of the typed configuration entries; each derived type adds a Value numbered 0, below the
/// base's 101 and 102.
/// </summary>
public class RemConfigEntry
{
  [Order(101)]
  public ProjectServerVersion Version { get; set; }

  [Order(102)]
  public string? Key { get; set; }
}

public class RemStringConfigEntry : RemConfigEntry
{
  [Order(0)]
  public string? Value { get; set; }
}

public class RemDwordConfigEntry : RemConfigEntry
{
  /// <summary>
  /// Nullable, so an entry can exist without a value.
  /// </summary>
  [Order(0)]
  public uint? Value { get; set; }
}

/// <summary>
/// Entries are typed as the base class, so one array can mix string and DWORD entries.
/// </summary>
public class RemEntriesChangedEventArgs : EventArgs
{
  [Order(35)]
  public ProjectServerVersion Version { get; set; }

  [Order(38)]
  public string? ProjectName { get; set; }

  /// <summary>
  /// List<RemConfigEntry> without Version and ProjectConfiguration to directly
  /// write it to xml
  /// </summary>
  [Order(41)]
  public RemConfigEntry[]? Entries { get; set; }
}

/// <summary>
/// This and the next few types carry no Order attributes, unlike most types here.
/// </summary>
public class RemOperatingSystemInfo
{
  public PlatformID Platform { get; set; }

  public string? ServicePack { get; set; }

  public string? VersionString { get; set; }
}

public class RemoteDeviceAccessInfo
{
  public string? ExecutablePath { get; set; }

  public string? Version { get; set; }
}

public class RemTargetSystemInfo
{
  public ProcessorArchitecture ProcessorArchitecture { get; set; }

  public ProcessorType ProcessorType { get; set; }

  public RemOperatingSystemInfo? OperatingSystem { get; set; }

  public string? MachineName { get; set; }

  /// <summary>
  /// Creates an empty operating system object, so OperatingSystem is not null unless a caller sets
  /// it to null.
  /// </summary>
  public RemTargetSystemInfo()
  {
    this.OperatingSystem = new RemOperatingSystemInfo();
  }
}

public class RemTargetFileInfo
{
  public string? FullName { get; set; }

  public System.IO.FileAttributes Attributes { get; set; }

  public bool Exists { get; set; }

  public DateTime CreationTime { get; set; }

  public DateTime LastAccessTime { get; set; }

  public DateTime LastWriteTime { get; set; }

  public long Length { get; set; }
}

public class RemProjectsSearchDirectoryConfiguration
{
  public RemProjectSearchPath[]? ProjectsSearchDirectories { get; set; }
}

public class RemTcpEndpointConfiguration
{
  [Order(17)]
  public int Port { get; set; }

  /// <summary>
  /// Marked obsolete as an error, so any code that reads or writes Timeout fails to compile; the
  /// member and its number remain in the type.
  /// </summary>
  [Order(19)][Obsolete($"unused", true)]
  public int Timeout { get; set; }
}

/// <summary>
/// Adds TCP and SSL switches and an SSL port, numbered 26 to 30 after the base's 17 and 19.
/// </summary>
public class RemTcpEndpointConfiguration2 : RemTcpEndpointConfiguration
{
  [Order(26)]
  public bool TcpEnabled { get; set; }

  [Order(28)]
  public bool SslEnabled { get; set; }

  [Order(30)]
  public int SslPort { get; set; }
}

/* <CrossServerManagerConfigurationNames> */
public class RemServerManagerConfiguration
{
  [Order(40)]
  public bool ProjectAutostartEnabled { get; set; }

  [Order(45)]
  public int ProjectAutostartDelayTime { get; set; }

  [Order(54)]
  public bool RunInActiveUserSession { get; set; }

  [Order(60)]
  public bool SystemTrayEnabled { get; set; }

  [Order(63)]
  public bool IsWebGatewayEnabled { get; set; }

  [Order(66)]
  public bool IsOpcUaServerEnabled { get; set; }

  [Order(69)]
  public bool IsDeviceDiscoveryEnabled { get; set; }
}

public class RemServerManagerInfo
{
  [Order(75)]
  public string? SybeRenMainDirectory { get; set; }

  [Order(77)]
  public string? CurrentDirectory { get; set; }

  [Order(79)]
  public string? InstallationDirectory { get; set; }

  [Order(81)]
  public string? CommonDataDirectory { get; set; }

  [Order(83)]
  public bool RunningAsService { get; set; }
}

/* <CrossProjectsSearchDirectoryConfigurationNames> */
public class RemProjectSearchPath
{
  [Order(100)]
  public string? Name { get; set; }

  [Order(101)]
  public string? Path { get; set; }
}

/// <summary>
/// Adds a project limit to a search path, numbered 102 right after the base's 100 and 101.
/// </summary>
public class RemProjectSearchPath2 : RemProjectSearchPath
{
  [Order(102)]
  public int MaxProjects { get; set; }
}

public class RemSpecialFolderValue
{
  [Order(103)]
  public DirectoryUtil.SpecialFolder SpecialFolder { get; set; }

  [Order(106)]
  public string? Value { get; set; }
}

public class RemConfigurationChangedEventArgs : EventArgs
{
  [Order(112)]
  public string? RemTypeName { get; set; }
  
  [Order(114)]
  public string? TypeName { get; set; }
}

public class RemServerProjectInfo
{
  [Order(106)]
  public RemClientInformation? Client { get; set; }

  [Order(108)]
  public string? ProjectName { get; set; }

  [Order(110)]
  public string? ProjectVersion { get; set; }

  [Order(112)]
  public string? Directory { get; set; }
}

public class RemProjectStartInfo
{
  [Order(100)]
  public int License { get; set; }

  [Order(101)]
  public RemStartServerSuccess Success { get; set; }

  [Order(102)]
  public string? ProjectName { get; set; }

  [Order(103)]
  public string? StartedFrom { get; set; }

  [Order(104)]
  public DateTime StartTime { get; set; }

  [Order(105)]
  public RemServerRuntimeStatus Status { get; set; }
}

/// <summary>
/// Adds the project version and runtime id, numbered 0 and 1, below the base's 100 to 105.
/// </summary>
public class RemLoadProjectInformation : RemProjectStartInfo
{
  [Order(0)]
  public string? ProjectVersion { get; set; }

  [Order(1)]
  public Guid RuntimeId { get; set; }
}

/// <summary>
/// Provided additional information for <see cref="RemProjectStartInfo"/> when a server project has been terminated. 
/// </summary>
public class RemServerProjectStatus
{
  /// <summary>
  /// Each access builds a new instance, so a caller can change the returned object without
  /// affecting later reads; all three presets report zero clients.
  /// </summary>
  public static RemServerProjectStatus Unloaded => new()
  {
    Status = RemServerRuntimeStatus.Unloaded,
    Clients = 0
  };

  public static RemServerProjectStatus ErrorLoading => new()
  {
    Status = RemServerRuntimeStatus.ErrorOnLoading,
    Clients = 0
  };

  public static RemServerProjectStatus InvalidProjectRegistration => new()
  {
    Status = RemServerRuntimeStatus.InvalidProjectRegistration,
    Clients = 0
  };

  /// <summary>
  /// Number of connected clients
  /// </summary>
  [Order(177)]
    public int Clients { get; set; }

  /// <summary>
  /// Status of the runtime platform
  /// </summary>
  [Order(179)]
  public RemServerRuntimeStatus Status { get; set; }

  /// <summary>
  /// GetType gives the full runtime type name, so the Unloaded preset prints as
  /// RaldeRen.RuntimeManagement.RemServerProjectStatus:Unloaded/Clients:0, and a subclass prints
  /// its own name.
  /// </summary>
  public override string ToString()
  {
    return $"{GetType()}:{Status}/Clients:{Clients}";
  }
}

/// <summary>
/// Project has no Order attribute, unlike the properties of most other event argument types here.
/// </summary>
public class RemServerRuntimeProjectChangedEventArgs : EventArgs
{
  public RemServerRuntimeProject? Project { get; set; }
}
