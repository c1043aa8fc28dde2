/*
 * Hosts a plain website project as a web server process, with WebSite handling only. Unlike
 * WebAppProjectHost, it creates the process manager from the server manager settings instead of an
 * executable path, and it offers no runtime configuration entries.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.ProcessManagement;
using RaldeRen.WebHosting;

namespace RaldeRen.RuntimeManagement
{
    internal class WebProjectHost : ProjectHostBase<WebServerProcessManager>
    {
        /// <summary>
        /// The new Guid is given to the process as a string and returned beside the manager;
        /// projectKey and the two start flags are not used.
        /// </summary>
        protected override Task<Tuple<WebServerProcessManager, Guid?>> CreateNewProcessManagerAsync(
            string projectKey,
            bool projectStartOnUserSession,
            bool executingAutostart,
            ServerManagerSettings settings)
        {
            var guid = Guid.NewGuid();
            var webServerManager = new WebServerProcessManager(new WebServerProcessParameters()
                                                               {
                                                                   // The management port is the HTTP port
                                                                   Port = Configuration.HttpPort,
                                                                   CertificateThumbprint = string.Empty,
                                                                   Directory = Configuration.ProjectDirectory,
                                                                   DisableCache = false,
                                                                   Guid = guid.ToString()
                                                               }, settings);
            return Task.FromResult(new Tuple<WebServerProcessManager, Guid?>(webServerManager, guid));
        }

        public override ProjectHostHandling Handling { get; } = ProjectHostHandling.WebSite;

        public WebProjectHost(ServerProjectManager projectManager, RegisteredProjectSettings serverProjectConfig)
            : base(projectManager, serverProjectConfig)
        {
        }

        public override bool DetachInstance(Guid clientId)
        {
            return true;
        }

        public override bool AttachInstance(Guid runtimeId)
        {
            return true;
        }

        /// <summary>
        /// Returns an empty array for any keys, so a website exposes no runtime entries.
        /// </summary>
        public override Task<RemConfigEntry[]> GetRuntimeEntriesAsync(string[] keys)
        {
            return Task.FromResult(Array.Empty<RemConfigEntry>());
        }

        /// <summary>
        /// InProgress, Started and Running all report Running, and any other status reports
        /// Starting; ConfigureAwait(false) lets the continuation run on any thread.
        /// </summary>
        protected override async Task<RemServerRuntimeStatus> OnStartProcessManagerAsync()
        {
            var status = await ProcessManager.StartAsync().ConfigureAwait(false);
            return status == ProcessStatus.InProgress
                || status == ProcessStatus.Started
                || status == ProcessStatus.Running
                ? RemServerRuntimeStatus.Running
                : RemServerRuntimeStatus.Starting;
        }

        /// <summary>
        /// Does nothing and, unlike WebAppProjectHost, does not call the base method.
        /// </summary>
        protected override void OnUpdateAssemblyDirectory(WebServerProcessManager processManager1)
        {
            //not required ATM
        }
    }
}
