/*
 * Defines loading and saving for project files: each public method forwards to a protected
 * abstract hook that a subclass implements. Every operation has a synchronous and an asynchronous
 * form, for both development and runtime files. Runtime loading takes a custom-attribute callback
 * whose signature differs between paths: the async path receives property and unknown attributes
 * plus the target object, the sync path an XElement, a Type and an object. Static helpers create a
 * new ProjectFileFactoryXaml per call. The runtime helpers turn off LoadCollectionsLazy before
 * loading.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using RaldeRen.Xaml;

namespace RaldeRen.ProjectFileModel
{
    public abstract class ProjectFileFactory
    {
        /// <summary>
        /// Not read by this class; its effect depends on the subclass.
        /// </summary>
        public bool DeserializeAsync { get; set; }

        public Task<ProjectFile> LoadProjectFileAsync(string pathToVw7File, CancellationToken cancellation = default(CancellationToken))
        {
            return this.OnLoadProjectFileAsync(pathToVw7File, cancellation);
        }
        protected abstract Task<ProjectFile> OnLoadProjectFileAsync(string pathToVw7File, CancellationToken cancellation);

        public ProjectFile LoadProjectFile(string pathToVw7File)
        {
            // Passes CancellationToken.None, so this overload offers no way to cancel.
            return this.LoadProjectFile(pathToVw7File, CancellationToken.None);
        }

        public ProjectFile LoadProjectFile(string pathToVw7File, CancellationToken cancellation)
        {
            return this.OnLoadProjectFile(pathToVw7File, cancellation);
        }

        protected abstract ProjectFile OnLoadProjectFile(string pathToVw7File, CancellationToken cancellation = default(CancellationToken));

        public Task<ProjectFile> LoadRuntimeFileAsync(string pathToVw7File, Action<IEnumerable<XmlPropertyAttribute>, IEnumerable<XmlAttributeUnknown>, object> deserializeCustomAttributeAction, CancellationToken cancellation = default(CancellationToken))
        {
            return this.OnLoadRuntimeFileAsync(pathToVw7File, deserializeCustomAttributeAction, cancellation);
        }

        protected abstract Task<ProjectFile> OnLoadRuntimeFileAsync(string pathToVw7File, Action<IEnumerable<XmlPropertyAttribute>, IEnumerable<XmlAttributeUnknown>, object> deserializeCustomAttributeAction, CancellationToken cancellation);

        public ProjectFile LoadRuntimeFile(string pathToVw7File, Action<XElement, Type, object> deserializeCustomAttributeAction)
        {
            return this.OnLoadRuntimeFile(pathToVw7File, deserializeCustomAttributeAction);
        }

        protected abstract ProjectFile OnLoadRuntimeFile(string pathToVw7File, Action<XElement, Type, object> deserializeCustomAttributeAction);


        /// <summary>
        /// ProjectFile.Save calls this with the file's own FilePath and the file itself.
        /// </summary>
        public void SaveProjectFile(string pathToVw7File, ProjectFile projectFile)
        {
            this.OnSaveProjectFile(pathToVw7File, projectFile);
        }

        public Task SaveProjectFileAsync(string pathToVw7File, ProjectFile projectFile, CancellationToken cancellation = default(CancellationToken))
        {
            return this.OnSaveProjectFileAsync(pathToVw7File, projectFile, cancellation);
        }

        protected abstract Task OnSaveProjectFileAsync(string pathToVw7File, ProjectFile projectFile, CancellationToken cancellation);
        protected abstract void OnSaveProjectFile(string pathToVw7File, ProjectFile projectFile);

        public static ProjectFile CreateProjectFile(string pathToVw7File)
        {
            // A new factory per call, so no settings carry over between loads, and
            // LoadCollectionsLazy keeps its default.
            return new ProjectFileFactoryXaml()?.LoadProjectFile(pathToVw7File);
        }

        public static Task<ProjectFile> CreateProjectFileAsync(string pathToVw7File)
        {
            ProjectFileFactoryXaml factory = new ProjectFileFactoryXaml();
            return factory.LoadProjectFileAsync(pathToVw7File);
        }

        public static Task<ProjectFile> CreateRuntimeFileAsync(string pathToRtnFile, Action<IEnumerable<XmlPropertyAttribute>, IEnumerable<XmlAttributeUnknown>, object> deserializeCustomAttributeAction, CancellationToken cancellationToken)
        {
            var factory = new ProjectFileFactoryXaml();
            if (factory != null)
            {
                // Unlike the development-file helpers, runtime loads switch LoadCollectionsLazy
                // off before loading.
                factory.LoadCollectionsLazy = false;
            }
            return factory?.LoadRuntimeFileAsync(pathToRtnFile, deserializeCustomAttributeAction, cancellationToken) ?? Task.FromResult<ProjectFile>(null);
        }

        public static ProjectFile CreateRuntimeFile(string pathToRtnFile, Action<XElement, Type, object> deserializeCustomAttributeAction)
        {
            var factory = new ProjectFileFactoryXaml();
            if (factory != null)
            {
                factory.LoadCollectionsLazy = false;
            }
            return factory?.LoadRuntimeFile(pathToRtnFile, deserializeCustomAttributeAction);
        }
    }
}
