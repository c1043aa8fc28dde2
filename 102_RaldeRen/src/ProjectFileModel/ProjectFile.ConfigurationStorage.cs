/*
 * Loads and saves project and runtime files through the XAML serializer. Each load first checks
 * the file, calls SafeStreamWriter.RestoreBackup on the path before opening it, and deserializes
 * one ProjectFile from the stream. It then stamps the result with its path and with this factory.
 * Project loads also check the database version and, while PreloadContent is set, load the
 * explicit content right afterwards; runtime loads do neither. Saves build a serializer from a
 * conversion target version and the two member-ordering comparers below, and set FilePath before
 * writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.PowerFail;
using RaldeRen.Xaml;

namespace RaldeRen.ProjectFileModel
{
    public sealed class ProjectFileFactoryXaml : ProjectFileFactory
    {
        /// <summary>
        /// Defaults to true, so both the synchronous and the async project loads fetch the explicit
        /// content straight away.
        /// </summary>
        public bool PreloadContent { get; set; } = true;

        public ProjectFileFactoryXaml()
        {
            // Only the synchronous loaders pass LoadCollectionsLazy to the deserializer; both
            // async loaders ignore it.
            LoadCollectionsLazy = true;
            StoreCollectionsSorted = false;
        }

        public bool LoadCollectionsLazy { get; set; }

        public bool StoreCollectionsSorted { get; set; }

        protected override async Task<ProjectFile> OnLoadProjectFileAsync(string pathToVw7File, CancellationToken cancellation)
        {
            // A null info ends the load with a null result before the version check, the backup
            // restore or any read takes place.
            var info = new FileInfo(pathToVw7File).GetProjectFileInfo();
            if (info == null)
            {
                return null;
            }

            // The version taken from the file info is checked before anything is restored or
            // deserialized.
            Internals.ProjectFileExtensions.ThrowOnUnsupportedDbVersion(info.DBVersion);

            SafeStreamWriter.RestoreBackup(pathToVw7File);
            ProjectFile vwProjectFile;
            using (FileStream fileStream = File.OpenRead(pathToVw7File))
            {
                // DeserializeAsync is a factory-wide flag set before each deserialize: true here
                // and false in the synchronous loaders. It therefore reflects whichever load ran
                // last on this instance.
                DeserializeAsync = true;
                object deserialized = await XamlSerializer.CreateAsyncDeserializer().DeserializeAsync(fileStream, typeof(ProjectFile), cancellation).ConfigureAwait(false);
                vwProjectFile = (ProjectFile)deserialized;
                vwProjectFile.FilePath = pathToVw7File;
                vwProjectFile.Factory = this;
            }

            if (PreloadContent)
            {
                await vwProjectFile.LoadExplicitContentAsync(cancellation);
            }

            return vwProjectFile;
        }

        protected override ProjectFile OnLoadProjectFile(string pathToVw7File, CancellationToken cancellation = default)
        {
            // This is the only cancellation check before reading starts; after it, the token is
            // handed on to Deserialize.
            cancellation.ThrowIfCancellationRequested();

            var info = new FileInfo(pathToVw7File).GetProjectFileInfo();
            if (info == null)
            {
                return null;
            }

            Internals.ProjectFileExtensions.ThrowOnUnsupportedDbVersion(info.DBVersion);

            // The same deserializer is later passed to LoadExplicitContent, so the explicit
            // content is read with the same lazy-collection setting.
            XamlObjectDeserializer deserializer = XamlSerializer.CreateDeserializer(LoadCollectionsLazy);
            SafeStreamWriter.RestoreBackup(pathToVw7File);
            ProjectFile result;
            using (FileStream fileStream = File.OpenRead(pathToVw7File))
            {
                DeserializeAsync = false;
                result = (ProjectFile)deserializer.Deserialize(fileStream, typeof(ProjectFile), cancellation);
                result.FilePath = pathToVw7File;
                result.Factory = this;
            }

            if (PreloadContent)
            {
                result.LoadExplicitContent(deserializer);
            }

            return result;
        }

        protected override ProjectFile OnLoadRuntimeFile(string pathToRtnFile, Action<XElement, Type, object> deserializeCustomAttributeAction)
        {
            // A missing runtime file yields null. Runtime files get no version check and no
            // explicit-content preload.
            if (!File.Exists(pathToRtnFile))
            {
                return null;
            }

            SafeStreamWriter.RestoreBackup(pathToRtnFile);
            using (FileStream fileStream = File.OpenRead(pathToRtnFile))
            {
                DeserializeAsync = false;
                XamlObjectDeserializer deserializer = XamlSerializer.CreateDeserializer(LoadCollectionsLazy, deserializeCustomAttributeAction);
                // No cancellation token is passed here, so this runtime load cannot be cancelled
                // once it has started.
                ProjectFile result = (ProjectFile)deserializer.Deserialize(fileStream, typeof(ProjectFile));
                result.FilePath = pathToRtnFile;
                result.Factory = this;
                return result;
            }

        }

        protected override async Task<ProjectFile> OnLoadRuntimeFileAsync(string pathToRtnFile, Action<IEnumerable<XmlPropertyAttribute>, IEnumerable<XmlAttributeUnknown>, object> deserializeCustomAttributeAction, CancellationToken cancellation)
        {
            if (!File.Exists(pathToRtnFile))
            {
                return null;
            }

            SafeStreamWriter.RestoreBackup(pathToRtnFile);
            using (FileStream fileStream = File.OpenRead(pathToRtnFile))
            {
                DeserializeAsync = true;
                var runtimeFile = (ProjectFile)await XamlSerializer.CreateAsyncDeserializer(deserializeCustomAttributeAction).DeserializeAsync(fileStream, typeof(ProjectFile), cancellation);
                runtimeFile.FilePath = pathToRtnFile;
                runtimeFile.Factory = this;
                return runtimeFile;
            }
        }

        protected override Task OnSaveProjectFileAsync(string pathToVw7File, ProjectFile projectFile, CancellationToken cancellation)
        {
            // The target version is passed on only when the project reports that a conversion is
            // required; otherwise the serializer gets null.
            var requiredConversionVersion = projectFile.IsConversionRequired(out Version targetVersion) ? targetVersion : null;

            var serializer = new XamlObjectSerializerAsync(requiredConversionVersion)
            {
                PropertyNamesComparer = CreateOrderedStringComparer(),
                ItemNamesComparer = CreateCollectionItemComparer()
            };

            projectFile.FilePath = pathToVw7File;
            // Returns the serialization task directly; FilePath has already been updated before
            // writing starts.
            return projectFile.SerializeAsync(serializer, cancellation);
        }

        protected override void OnSaveProjectFile(string pathToVw7File, ProjectFile projectFile)
        {
            var requiredConversionVersion = projectFile.IsConversionRequired(out Version targetVersion) ? targetVersion : null;

            var serializer = new XamlObjectSerializer(requiredConversionVersion)
            {
                PropertyNamesComparer = CreateOrderedStringComparer(),
                ItemNamesComparer = CreateCollectionItemComparer()
            };

            projectFile.FilePath = pathToVw7File;
            // Indents the written XML with one tab per nesting level.
            var settings = new XmlWriterSettings { Indent = true, IndentChars = "\t" };
            projectFile.Serialize(serializer, settings);
        }

        /// <summary>
        /// Registers Name first, followed by PLCAddress, DataType, Config and
        /// FileArchiveConfiguration in that order. The method is static because it uses no instance
        /// state.
        /// </summary>
        public static XamlSerializer.OrderedStringComparer CreateOrderedStringComparer()
        {
            var comparer = new XamlSerializer.OrderedStringComparer();
            comparer.AddOrderFirst("Name");
            comparer.AddOrderNext("PLCAddress");
            comparer.AddOrderNext("DataType");
            comparer.AddOrderNext("Config");
            comparer.AddOrderNext("FileArchiveConfiguration");
            return comparer;
        }

        /// <summary>
        /// This is an instance method because it reads StoreCollectionsSorted, false by default,
        /// which decides whether all collection items are sorted. ProjectSystem, LanguageSystem and
        /// VariableSystem are registered first, in that order.
        /// </summary>
        public XamlSerializer.CollectionItemComparer CreateCollectionItemComparer()
        {
            var comparer = new XamlSerializer.CollectionItemComparer
            {
                SortAllCollectionItems = StoreCollectionsSorted
            };
            comparer.AddOrderFirst(nameof(ProjectSystem));
            comparer.AddOrderNext(nameof(LanguageSystem));
            comparer.AddOrderNext(nameof(VariableSystem));
            return comparer;
        }
    }
}
