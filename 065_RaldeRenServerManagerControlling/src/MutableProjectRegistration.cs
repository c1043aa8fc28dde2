/*
 * Mutable view of one project registration that is handed to a change action, whose edits are then
 * applied to that project. Identity fields have internal setters, so callers can only adjust the
 * settings that have public setters.
 */
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ServerManager.Controlling
{
    public class MutableProjectRegistration
    {
        private readonly string projectDirectory;

        internal MutableProjectRegistration(string projectDirectory = null) => this.projectDirectory = projectDirectory;

        public string ProjectName { get; internal set; }

        public string ProjectType { get; internal set; }

        public string RuntimeVersion { get; internal set; }

        public string ProjectDirectory
        {
            get => this.projectDirectory;

            // Assigning this is a compile error because of the Obsolete attribute, and it throws
            // if reached anyway; the directory is fixed at construction.
            [Obsolete("Use ServerManagerControl.RegisterProjectAsync to change the project directory.", error: true)] set => throw new NotSupportedException();
        }

        public RemLoadServerRuntime LoadAs { get; set; }

        public bool AutostartEnabled { get; set; }

        public RaldeRen.RuntimeManagement.ProjectShutdownMode ShutdownMode { get; set; }

        public bool RunSingleAsClientServer { get; set; }

        public int HttpPort { get; set; }
        public string HttpCertificateThumbprint { get; set; }

        public ProjectHostHandling HostHandling { get; internal set; }

        public string ExecutablePath { get; set; }
        public string UserInterfaceType { get; internal set; }
    }
}
