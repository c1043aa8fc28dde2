using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication.Authorization;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.RuntimeManagement;

/// <remarks>Be cautious when changing the namespace or adding other types - a data class would be renamed and then the serializing may not work - remember conversation before</remarks>
[Authorize(Role = AuthorizationRoles.View)]
public interface IProjectHostManager
{
    [Authorize(Role = AuthorizationRoles.Execute)]
    Task<RemStartProjectResult> StartProjectAsync(
        RemClientInformation client, string projectName, RemVersion version, string projectType,
        CancellationToken cancellation);

    [Authorize(Role = AuthorizationRoles.Execute)]
    Task<RemProjectHostSuccess> StopProjectAsync(
        RemClientInformation client, string projectName, RemVersion version, string projectType, bool force,
        CancellationToken cancellation);

    [Authorize(Role = AuthorizationRoles.View)]
    Task<RemHostedProject[]> GetHostedProjectsAsync();

    [Authorize(Role = AuthorizationRoles.View)]
    Task<RemHostedProject> GetHostedProjectAsync(
        string projectName, RemVersion version, string projectType);

    [Authorize(Role = AuthorizationRoles.View)]
    event EventHandler<RemHostedProjectChangedEventArgs> HostedProjectChanged;

    /// <summary>
    /// Both Config and Execute are declared on the mode change.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.Config)]
    [Authorize(Role = AuthorizationRoles.Execute)]
    Task<RemChangeStartModeResult> ChangeStartModeAsync(
        string projectName, RemVersion version, string projectType,
        RemProjectHostProcessMode startState, CancellationToken cancellation);
}

/// <summary>
/// Declares all designers which belong to RaldeRen v9. The <see cref="ProjectFileType"/> identifies the file format, and <see cref="ProjectType"/> the corresponding universe which is used by the file format.
/// </summary>
public interface IDesigerInformation
{
    /// <summary>
    /// ProjectFileType gives the file format; ProjectType the universe it uses.
    /// </summary>
    string DesignerType { get; }
    string ProjectType { get; }
    string UIType { get; }
    ProjectFileType FileType { get; }
}
