using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The project system: global, application, runtime and server configuration, server projects and components, plug-ins.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface IProjectSystem : ISystem
    {
        void DeletePlugInDependency(string name);

        void DeletePlugInPlaceHolder(string name);

        void DeleteServerProject(string name);

        ApplicationConfiguration GetApplicationConfiguration();

        GlobalConfiguration GetGlobalConfiguration();

        IEnumerable<PlugInDependency> GetPlugInDependencies();

        PlugInDependency GetPlugInDependency(string name);

        PlugInPlaceHolder GetPlugInPlaceHolder(string name);

        IEnumerable<PlugInPlaceHolder> GetPlugInPlaceHolders();

        PlugInSystemConfiguration GetPlugInSystemConfiguration();

        RuntimeConfiguration GetRuntimeConfiguration();

        ServerComponents GetServerComponents();

        ServerConfiguration GetServerConfiguration();

        ServerProject GetServerProject(string name);

        IEnumerable<ServerProject> GetServerProjects();

        void InsertPlugInDependency(PlugInDependency item);

        void InsertPlugInPlaceHolder(PlugInPlaceHolder item);

        void InsertServerProject(ServerProject item);

        void UpdateApplicationConfiguration(ApplicationConfiguration item);

        void UpdateGlobalConfiguration(GlobalConfiguration item);

        void UpdatePlugInDependency(string name, PlugInDependency item);

        void UpdatePlugInPlaceHolder(string name, PlugInPlaceHolder item);

        void UpdatePlugInSystemConfiguration(PlugInSystemConfiguration item);

        void UpdateRuntimeConfiguration(RuntimeConfiguration item);

        void UpdateServerComponents(ServerComponents item);

        void UpdateServerConfiguration(ServerConfiguration item);

        void UpdateServerProject(string name, ServerProject item);
    }
}
