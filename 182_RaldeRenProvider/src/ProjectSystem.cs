using System;
using System.Collections.Generic;
using System.Data;
using MelveLor.PDB;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The project system: the project itself, the root of a comparison, over the Project pages.
    /// The "GlobalConfiguration" page gives the global configuration (ProjectName, Comment,
    /// Customer, Developer, ProjectVersion), the "ServerComponentsConfiguration" page the server
    /// components, the "LicenseInformation" page the customer licence (CN, CK); the runtime, client
    /// (application) and server project configurations are given where the project has their node
    /// (by its name). The XML format holds no server project list and no plug-in pages: those
    /// getters give null, which the callers take as none. Writes are refused while the project is
    /// read-only and not supported otherwise.
    /// </summary>
    internal class ProjectSystem : IProjectSystem
    {
        private readonly Project project;

        public ProjectSystem(Project project)
        {
            this.project = project;
            project.Communicator.InitializeSystem(SystemTypes.Project);
        }

        public IProject Project => this.project;

        private ICommunicator Communicator => this.project.Communicator;

        public bool DeletePlugInDependency(string name) => this.Refuse("DeletePlugInDependency");

        public bool DeletePlugInPlaceHolder(string name) => this.Refuse("DeletePlugInPlaceHolder");

        public bool DeleteServerProject(string name) => this.Refuse("DeleteServerProject");

        public ApplicationConfiguration GetApplicationConfiguration() => this.Named("ClientConfiguration", name => new ApplicationConfiguration { Name = name });

        public GlobalConfiguration GetGlobalConfiguration()
        {
            DataRow row = this.Row("GlobalConfiguration");
            return row == null ? null : new GlobalConfiguration
            {
                Name = row["ProjectName"] as string,
                Comment = row["Comment"] as string,
                Customer = row["Customer"] as string,
                Developer = row["Developer"] as string,
                Version = row["ProjectVersion"] as string,
            };
        }

        public CustomerLicense GetCustomerLicense()
        {
            DataRow row = this.Row("LicenseInformation");
            return row == null ? null : new CustomerLicense { Licensee = row["CN"] as string, LicenseKey = row["CK"] as string };
        }

        public IEnumerable<PlugInDependency> GetPlugInDependencies() => null;

        public PlugInDependency GetPlugInDependency(string name) => null;

        public PlugInPlaceHolder GetPlugInPlaceHolder(string name) => null;

        public IEnumerable<PlugInPlaceHolder> GetPlugInPlaceHolders() => null;

        public PlugInSystemConfiguration GetPlugInSystemConfiguration() => null;

        public RuntimeConfiguration GetRuntimeConfiguration() => this.Named("RuntimeConfiguration", name => new RuntimeConfiguration { Name = name });

        public ServerComponents GetServerComponents()
        {
            DataRow row = this.Row("ServerComponentsConfiguration");
            return row == null ? null : new ServerComponents
            {
                AlarmSystemActive = (bool)row["Alarm"],
                LoggingSystemActive = (bool)row["Logbook"],
                RecipeSystemActive = (bool)row["Recipe"],
                TrendSystemActive = (bool)row["Trend"],
                UserSystemActive = (bool)row["UserManager"],
            };
        }

        public ServerConfiguration GetServerConfiguration() => this.Named("ServerProjectConfiguration", name => new ServerConfiguration { Name = name });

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
        /// The row of a parameter page (its first), null when the project has no such page.
        /// </summary>
        private DataRow Row(string key) => this.project.Row(SystemTypes.Project, key);

        /// <summary>
        /// A configuration named by the text of its node in the project tree, null when the project
        /// has no such node.
        /// </summary>
        private T Named<T>(string key, Func<string, T> create) where T : class
        {
            Node node = this.Communicator.GetSystemRoot(SystemTypes.Project)?.FlatNodes[key];
            return node == null ? null : create(node.Text);
        }

        private bool Refuse(string name) => this.project.Refuse(name);
    }
}
