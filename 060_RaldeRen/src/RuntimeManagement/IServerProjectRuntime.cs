/*
 * Read-only view of one executing project: its runtime id, key, version, status, connected client
 * count, absolute directory and file type. It also exposes the shutdown, autostart and runtime
 * handling settings, and none of these values can be set through this interface.
 */
using RaldeRen.Communication;

namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Provides access to an executing RaldeRen Project
/// </summary>
public interface IServerProjectRuntime
{
    string VersionString { get; }

    Guid RuntimeId { get; }

    string ProjectKey { get; }

    RemServerRuntimeStatus Status { get; }

    int ConnectedClients { get; }

    string AbsolutProjectDirectory { get; }

    ProjectFileModel.ProjectFileType ProjectFileType { get; }

    ProjectShutdownMode ShutdownMode { get; }

    bool AutostartEnabled { get; }

    RemServerManagerRuntimeHandling RuntimeHandling { get; }
}
