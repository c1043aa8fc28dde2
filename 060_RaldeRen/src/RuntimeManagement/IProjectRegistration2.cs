using RaldeRen.Communication.Authorization;

namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Provides access to the server manager's project registration.
/// </summary>
[Authorize(Role = AuthorizationRoles.View)]
public interface IProjectRegistration2
{
    /// <summary>
    /// Adds or changes the registration of a project.
    /// </summary>
    /// <param name="projectName">the project name</param>
    /// <param name="runtimeVersion">the runtime version to run the project</param>
    /// <param name="registration">the project registration informations</param>
    [Authorize(Role = AuthorizationRoles.Config)]
    Task<RegisterProjectSuccess> AddOrChangeProjectRegistrationAsync(string projectName, string runtimeVersion, RemProjectRegistrationProperty[] registration);

    /// <summary>
    /// Adds or changes the registration of a project.
    /// </summary>
    /// <param name="fullPath">the full project path incl. project name and extension (optionally version) e.g. c:\project\test.vpz:8.0</param>
    [Authorize(Role = AuthorizationRoles.Config)]
    Task<RegisterProjectSuccess> RegisterProjectFileAsync(string fullPath);

    /// <summary>
    /// Gets the registration properties for the given project.
    /// </summary>
    /// <param name="projectName">the project name</param>
    /// <param name="runtimeVersion">the runtime version to run the project</param>
    [Authorize(Role = AuthorizationRoles.View)]
    Task<RemProjectRegistrationProperty[]> GetRegisteredProjectPropertiesAsync(string projectName, string runtimeVersion);

    /// <summary>
    /// Gets the registration info for all registered projects.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.View)]
    Task<RemRegisteredProject[]> GetRegisteredProjectsAsync();

    /// <summary>
    /// Unregisters a project.
    /// </summary>
    /// <param name="name">The project name.</param>
    /// <param name="version">The project runtime version.</param>
    [Authorize(Role = AuthorizationRoles.Config)]
    Task<UnregisterProjectSuccess> UnregisterProjectAsync(string name, string version);

    /// <summary>
    /// Occurs when a project registration is changed.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.View)]
    event EventHandler<RemRegisteredProjectChangedEventArgs> RegisteredProjectChanged;
}
