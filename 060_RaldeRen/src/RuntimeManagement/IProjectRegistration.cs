using RaldeRen.Communication.Authorization;

namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Provides access to the server manager's project registration
/// </summary>
[Authorize(Role = AuthorizationRoles.View)]
public interface IProjectRegistration
{
    /// <summary>
    /// Gets the info for all project configuration.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.View)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:WebServices", Local = true)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:WebGateway", Local = true)]
    RemRegisteredProjectConfiguration[] GetProjectConfigurations();

    /// <summary>
    /// Gets the info for a project configuration. If version is not provided (null) the first configuration matching the name is provided.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.View)]
    RemRegisteredProjectConfiguration GetProjectConfiguration(string name, string version);

    /// <summary>
    /// Registers a new project.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.Config)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:Wpf", Local = true)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:WinForms", Local = true)]
    RegisterProjectSuccess RegisterProject(RemProjectRegistration registration);

    /// <summary>
    /// Unregisters a project.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.Config)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:Wpf", Local = true)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:WinForms", Local = true)]
    UnregisterProjectSuccess UnregisterProject(string name, string version);

    /// <summary>
    /// Occurs when the project configurations being changed.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.View)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:WebServices", Local = true)]
    event EventHandler<ProjectRegistrationChangedEventArgs> ProjectConfigurationChanged;
}
