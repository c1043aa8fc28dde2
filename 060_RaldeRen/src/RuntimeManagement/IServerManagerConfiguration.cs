using RaldeRen.Communication.Authorization;

namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Provides methods to get and set the RaldeRen server configuration.
/// </summary>
[Authorize(Role = AuthorizationRoles.View)]
[Authorize(Local = true)]
public interface IServerManagerConfiguration
{
    /// <summary>
    /// Gets the server manager information.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.View)]
    RemServerManagerInfo GetInfo();

    /// <summary>
    /// Gets the server manager configuration.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.View)]
    RemServerManagerConfiguration GetServerManagerConfiguration();

    /// <summary>
    /// Sets the server manager configuration.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.Config)]
    void SetServerManagerConfiguration(RemServerManagerConfiguration configuration);

    /// <summary>
    /// Gets the communication endpoint configuration for TCP.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.View)]
    RemTcpEndpointConfiguration GetTcpEndpointConfiguration();

    /// <summary>
    /// Sets the communication endpoint configuration for TCP.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.Config)]
    [Obsolete("no longer supported for future use", error: true)]
    void SetTcpEndpointConfiguration(RemTcpEndpointConfiguration configuration);

    /// <summary>
    /// Gets the project search path configuration.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.View)]
    RemProjectsSearchDirectoryConfiguration GetProjectsSearchDirectoryConfiguration();

    /// <summary>
    /// Sets the project search path configuration.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.Config)]
    void SetProjectsSearchDirectoryConfiguration(RemProjectsSearchDirectoryConfiguration configuration);

    /// <summary>
    /// Gets the absolut paths for a relativ path. First it is tried if the path is already an absolut path. Then it is searched in the specialFolderValues.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.View)]
    [Authorize(Local = true)]
    string[] GetAbsolutePaths(string path, IEnumerable<RemSpecialFolderValue> specialFolderValues);

    /// <summary>
    /// Updates the resolved values of the configuration.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.Config)]
    void UpdateConfiguration();
}
