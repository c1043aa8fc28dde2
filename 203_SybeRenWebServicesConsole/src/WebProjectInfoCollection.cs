/*
 * Builds the list of web projects to route to by joining two proxies reached over the local
 * channel. The first holds the registered project configurations, kept only when hosted as web
 * site or web app. The second holds the server runtime projects, matched to registrations on
 * project name and runtime version. InitializeAsync is called first, as Program does, to hand both
 * proxies the channel client. Each match becomes a WebProjectInfo that maps the project name to a
 * path and to a localhost destination on the project's HTTP port. ServerProjectChanged forwards
 * the server project manager's event, which tells subscribers the joined list may have changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.ReverseProxy;
using RaldeRen.ReverseProxy.Configuration;
using RaldeRen.RuntimeManagement;

namespace SybeRen.Web.Services.Console;

/// <summary>
/// The web projects of the Server Manager: its registered projects hosted as web site or web app that have a server
/// project, each under the path "/" + project name, forwarded to the project's web server on its HTTP port.
/// </summary>
internal class WebProjectInfoCollection : IWebProjectInfoCollection
{
    private readonly ProjectRegistrationProxy projectRegistration = new();
    private readonly ServerProjectManagerProxy serverProjectManager = new();

    public async Task InitializeAsync(ChannelClient channelClient)
    {
        await projectRegistration.InitializeAsync(channelClient, CancellationToken.None).ConfigureAwait(false);
        await serverProjectManager.InitializeAsync(channelClient, CancellationToken.None).ConfigureAwait(false);
    }

    public event EventHandler<RemServerRuntimeProjectChangedEventArgs> ServerProjectChanged
    {
        add => serverProjectManager.ServerProjectChanged += value;
        remove => serverProjectManager.ServerProjectChanged -= value;
    }

    public Task<IReadOnlyCollection<IWebProjectInfo>> GetInfosAsync()
    {
        var serverProjects = serverProjectManager.GetServerProjects();
        // Join is an inner join, so a registration with no server project of the same name and
        // version is left out, as is a server project with no web registration. A registration
        // matching two server projects gives two infos. Example: a WebApp registration ("Shop",
        // "2.1") and a server project ("Shop", "2.1") give one info; if the server project's
        // version were "2.0", they would give none.
        IReadOnlyCollection<IWebProjectInfo> infos = projectRegistration.GetProjectConfigurations()
            .Where(registration => registration.HostHandling is ProjectHostHandling.WebSite or ProjectHostHandling.WebApp)
            .Join(serverProjects, registration => (registration.ProjectName, registration.RuntimeVersion), project => (project.ProjectName, project.RuntimeVersion),
                (registration, project) => new WebProjectInfo(registration, project))
            .ToArray();
        // Both lists are read without awaiting, so the result is handed back in an already
        // completed task.
        return Task.FromResult(infos);
    }

    public async Task<IWebProjectInfo> GetInfoAsync(string name)
    {
        // Names are compared ordinally and case-sensitively. The result is null when no web
        // project has the name, and the first match when several do, such as one name under two
        // runtime versions.
        return (await GetInfosAsync().ConfigureAwait(false)).FirstOrDefault(info => info.Name == name);
    }

    private class WebProjectInfo : IWebProjectInfo
    {
        public WebProjectInfo(RemRegisteredProjectConfiguration registration, RemServerRuntimeProject project)
        {
            Key = project.ProjectKey;
            Name = registration.ProjectName;
            Path = "/" + registration.ProjectName;
            LinkPath = Path + "/";
            Destination = $"http://localhost:{project.HttpPort}";
            Directory = project.AbsolutProjectDirectory;
            Version = registration.RuntimeVersion;
            ProjectType = registration.ProjectType;
            UserInterfaceType = registration.UserInterfaceType;
            // IsRunning is read once, when the info is built, and does not follow later status
            // changes; GetInfosAsync has to be called again to see them.
            IsRunning = project.Status == RemServerRuntimeStatus.Running;
        }

        public string Directory { get; }
        public bool IsRunning { get; }
        public string Key { get; }
        public string Name { get; }
        public string Path { get; }
        public string Destination { get; }
        public string Version { get; }
        public string ProjectType { get; }
        public string UserInterfaceType { get; }
        public string LinkPath { get; }
        /// <summary>
        /// Every web project reports null here; no value is taken from the registration or the
        /// server project.
        /// </summary>
        public bool? IsCacheEnabled => null;
    }
}
