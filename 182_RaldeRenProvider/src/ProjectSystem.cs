using System;
using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The project system: the project itself, the root of a comparison. Its configuration pages
    /// are not read yet: the getters give null, which the callers take as none; writes are refused
    /// while the project is read-only and not supported otherwise.
    /// </summary>
    internal class ProjectSystem : IProjectSystem
    {
        public ProjectSystem(IProject project)
        {
            this.Project = project;
        }

        public IProject Project { get; }

        public bool DeletePlugInDependency(string name) => this.Refuse("DeletePlugInDependency");

        public bool DeletePlugInPlaceHolder(string name) => this.Refuse("DeletePlugInPlaceHolder");

        public bool DeleteServerProject(string name) => this.Refuse("DeleteServerProject");

        public ApplicationConfiguration GetApplicationConfiguration() => null;

        public GlobalConfiguration GetGlobalConfiguration() => null;

        public CustomerLicense GetCustomerLicense() => null;

        public IEnumerable<PlugInDependency> GetPlugInDependencies() => null;

        public PlugInDependency GetPlugInDependency(string name) => null;

        public PlugInPlaceHolder GetPlugInPlaceHolder(string name) => null;

        public IEnumerable<PlugInPlaceHolder> GetPlugInPlaceHolders() => null;

        public PlugInSystemConfiguration GetPlugInSystemConfiguration() => null;

        public RuntimeConfiguration GetRuntimeConfiguration() => null;

        public ServerComponents GetServerComponents() => null;

        public ServerConfiguration GetServerConfiguration() => null;

        public ServerProject GetServerProject(string name) => null;

        public IEnumerable<ServerProject> GetServerProjects() => null;

        public bool InsertPlugInDependency(PlugInDependency item) => this.Refuse("InsertPlugInDependency");

        public bool InsertPlugInPlaceHolder(PlugInPlaceHolder item) => this.Refuse("InsertPlugInPlaceHolder");

        public bool InsertServerProject(ServerProject item) => this.Refuse("InsertServerProject");

        public bool UpdateApplicationConfiguration(ApplicationConfiguration item) => this.Refuse("UpdateApplicationConfiguration");

        public bool UpdateGlobalConfiguration(GlobalConfiguration item) => this.Refuse("UpdateGlobalConfiguration");

        public bool UpdatePlugInDependency(string name, PlugInDependency item) => this.Refuse("UpdatePlugInDependency");

        public bool UpdatePlugInPlaceHolder(string name, PlugInPlaceHolder item) => this.Refuse("UpdatePlugInPlaceHolder");

        public bool UpdatePlugInSystemConfiguration(PlugInSystemConfiguration item) => this.Refuse("UpdatePlugInSystemConfiguration");

        public bool UpdateRuntimeConfiguration(RuntimeConfiguration item) => this.Refuse("UpdateRuntimeConfiguration");

        public bool UpdateServerComponents(ServerComponents item) => this.Refuse("UpdateServerComponents");

        public bool UpdateServerConfiguration(ServerConfiguration item) => this.Refuse("UpdateServerConfiguration");

        public bool UpdateServerProject(string name, ServerProject item) => this.Refuse("UpdateServerProject");

        /// <summary>
        /// A write whose data page is not written yet: refused (false) while the licence keeps the
        /// project read-only, as the provider would drop the page; otherwise not supported.
        /// </summary>
        private bool Refuse(string name)
        {
            if (this.Project.IsReadOnly)
            {
                return false;
            }

            throw new NotSupportedException(name + ": not written yet");
        }
    }
}
