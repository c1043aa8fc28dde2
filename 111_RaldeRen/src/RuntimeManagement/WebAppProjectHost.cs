/*
 * Hosts a web application project that runs as its own web server process, handled both as a
 * single app and as a website. Attaching or detaching a client always succeeds. The process is
 * described by the registration's HTTP port, project directory and executable path.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProcessManagement;
using RaldeRen.WebHosting;

namespace RaldeRen.RuntimeManagement
{
    internal class WebAppProjectHost : ClientProjectHostBase<WebServerProcessManager>
    {
        public override ProjectHostHandling Handling => ProjectHostHandling.SingleApp
                                                        | ProjectHostHandling.WebSite;

        /// <summary>
        /// A registration with HttpPort 0 gets freePort written into the registration object
        /// itself, so later reads of it see the assigned port.
        /// </summary>
        public WebAppProjectHost(ServerProjectManager projectManager, RegisteredProjectSettings projectRegistration, int freePort)
            : base(projectManager, projectRegistration)
        {
            if (projectRegistration.HttpPort == 0)
            {
                projectRegistration.HttpPort = freePort;
            }
        }

        public override bool DetachInstance(Guid clientId)
        {
            // Web app should be always shutdown,
            // independent which UI executes the STOP command
            return true;
        }

        public override bool AttachInstance(Guid runtimeId)
        {
            // Web app is independent of the context app
            return true;
        }

        protected override void OnUpdateAssemblyDirectory(WebServerProcessManager processManager1)
        {
            base.OnUpdateAssemblyDirectory(processManager1);
        }

        /// <summary>
        /// Builds the manager synchronously; the new Guid is given to the process as text, and the
        /// same value is returned beside the manager. The executable path is split into the file
        /// name without extension and its directory; projectKey, the start flags and settings are
        /// not used.
        /// </summary>
        protected override Task<Tuple<WebServerProcessManager, Guid?>> CreateNewProcessManagerAsync(
            string projectKey,
            bool projectStartOnUserSession,
            bool executingAutostart,
            ServerManagerSettings settings)
        {
            var guid = Guid.NewGuid();
            var appManager = new WebServerProcessManager(
                new WebServerProcessParameters
                {
                    // The management port is the HTTP port
                    Port = Configuration.HttpPort,
                    CertificateThumbprint = string.Empty,
                    Directory = Configuration.ProjectDirectory,
                    DisableCache = false,
                    Guid = guid.ToString()
                },
                Path.GetFileNameWithoutExtension(Configuration.ExecutablePath),
                Path.GetDirectoryName(Configuration.ExecutablePath)!);

            return Task.FromResult(new Tuple<WebServerProcessManager, Guid?>(appManager, guid));
        }
    }
}
