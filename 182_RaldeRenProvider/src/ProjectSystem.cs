using System;
using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The project system: the project itself, the root of a comparison. Its configuration pages
    /// are not read yet: the getters give null, which the callers take as none; writes are refused.
    /// </summary>
    internal class ProjectSystem : IProjectSystem
    {
        public ProjectSystem(IProject project)
        {
            this.Project = project;
        }

        public IProject Project { get; }

        public void DeletePlugInDependency(string name) => throw new NotSupportedException("DeletePlugInDependency: not written yet");

        public void DeletePlugInPlaceHolder(string name) => throw new NotSupportedException("DeletePlugInPlaceHolder: not written yet");

        public void DeleteServerProject(string name) => throw new NotSupportedException("DeleteServerProject: not written yet");

        public ApplicationConfiguration GetApplicationConfiguration() => null;

        public GlobalConfiguration GetGlobalConfiguration() => null;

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

        public void InsertPlugInDependency(PlugInDependency item) => throw new NotSupportedException("InsertPlugInDependency: not written yet");

        public void InsertPlugInPlaceHolder(PlugInPlaceHolder item) => throw new NotSupportedException("InsertPlugInPlaceHolder: not written yet");

        public void InsertServerProject(ServerProject item) => throw new NotSupportedException("InsertServerProject: not written yet");

        public void UpdateApplicationConfiguration(ApplicationConfiguration item) => throw new NotSupportedException("UpdateApplicationConfiguration: not written yet");

        public void UpdateGlobalConfiguration(GlobalConfiguration item) => throw new NotSupportedException("UpdateGlobalConfiguration: not written yet");

        public void UpdatePlugInDependency(string name, PlugInDependency item) => throw new NotSupportedException("UpdatePlugInDependency: not written yet");

        public void UpdatePlugInPlaceHolder(string name, PlugInPlaceHolder item) => throw new NotSupportedException("UpdatePlugInPlaceHolder: not written yet");

        public void UpdatePlugInSystemConfiguration(PlugInSystemConfiguration item) => throw new NotSupportedException("UpdatePlugInSystemConfiguration: not written yet");

        public void UpdateRuntimeConfiguration(RuntimeConfiguration item) => throw new NotSupportedException("UpdateRuntimeConfiguration: not written yet");

        public void UpdateServerComponents(ServerComponents item) => throw new NotSupportedException("UpdateServerComponents: not written yet");

        public void UpdateServerConfiguration(ServerConfiguration item) => throw new NotSupportedException("UpdateServerConfiguration: not written yet");

        public void UpdateServerProject(string name, ServerProject item) => throw new NotSupportedException("UpdateServerProject: not written yet");
    }
}
