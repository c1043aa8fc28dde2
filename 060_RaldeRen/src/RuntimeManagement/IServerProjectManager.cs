/*
 * Remote contract for loading and unloading projects on the server, listing them, and shutting the
 * server down. It also raises events for project changes and for shutdown requests. LoadProject
 * returns an IAsyncOperation that yields a RemLoadProjectInformation, and UnloadProject names the
 * project by a key instead of by version and name.
 */
using RaldeRen.Communication;
using RaldeRen.Communication.Authorization;

namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Provides access to the remote ProjectManager
/// </summary>
[Authorize(Role = AuthorizationRoles.View)]
public interface IServerProjectManager
{
    /// <summary>
    /// Besides the Execute role, this lists specific client URIs, some of them also marked Local.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.Execute)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:Wpf")]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:RuntimeSystem", Local = true)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:Web", Local = true)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:opcua", Local = true)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:WinForms")]
    IAsyncOperation<RemLoadProjectInformation> LoadProject(RemClientInformation client, string version, string projectName);

    [Authorize(Role = AuthorizationRoles.Execute)]
    void UnloadProject(RemClientInformation client, string projectKey);

    [Authorize(Role = AuthorizationRoles.View)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:RuntimeSystem", Local = true)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:WebServices", Local = true)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:WebGateway", Local = true)]
    RemServerRuntimeProject[] GetServerProjects();

    [Authorize(Role = AuthorizationRoles.Execute)]
    bool Shutdown();

    [Authorize(Role = AuthorizationRoles.View)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:WebServices", Local = true)]
    event EventHandler<RemServerRuntimeProjectChangedEventArgs> ServerProjectChanged;

    /// <summary>
    /// The only member without an Authorize attribute of its own.
    /// </summary>
    event EventHandler<EventArgs> ShutdownRequested;
}
