/*
 * Declares access to a project's settings. The global, application, runtime, server and plug-in
 * system configurations, the server components and the customer licence are single unkeyed objects
 * with a getter, and all of them except the licence also have an updater. Server projects, plug-in
 * dependencies and plug-in placeholders are named collections with get, list, insert, update and
 * delete. No method here takes a parentName, and there are no batch forms.
 */
using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The project system: global, application, runtime and server configuration, server projects and components, plug-ins.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface IProjectSystem : ISystem
    {
        bool DeletePlugInDependency(string name);

        bool DeletePlugInPlaceHolder(string name);

        bool DeleteServerProject(string name);

        /// <summary>
        /// The configuration getters take no key; a caller changes a configuration by passing the
        /// edited object to the matching Update method.
        /// </summary>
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

        /// <summary>
        /// The named collections are added to with the item alone, so the name that later finds a
        /// server project, plug-in dependency or plug-in placeholder must be carried inside the
        /// item.
        /// </summary>
        bool InsertPlugInDependency(PlugInDependency item);

        bool InsertPlugInPlaceHolder(PlugInPlaceHolder item);

        bool InsertServerProject(ServerProject item);

        bool UpdateApplicationConfiguration(ApplicationConfiguration item);

        bool UpdateGlobalConfiguration(GlobalConfiguration item);

        bool UpdatePlugInDependency(string name, PlugInDependency item);

        bool UpdatePlugInPlaceHolder(string name, PlugInPlaceHolder item);

        bool UpdatePlugInSystemConfiguration(PlugInSystemConfiguration item);

        bool UpdateRuntimeConfiguration(RuntimeConfiguration item);

        bool UpdateServerComponents(ServerComponents item);

        bool UpdateServerConfiguration(ServerConfiguration item);

        bool UpdateServerProject(string name, ServerProject item);

        /// <summary>
        /// The customer licence can only be read through this interface: it has no insert, update
        /// or delete.
        /// </summary>
        CustomerLicense GetCustomerLicense();
    }
}
