/*
 * Creates, opens and saves packages, each of which is a manifest plus a zip archive held in a
 * MemoryFile. Every open copies the source into memory, and every save writes the manifest into
 * the archive as Package.manifest and then copies the whole memory file to disk. Module files live
 * at the archive root under their file names, and AddModule, RemoveModule and ExtractModule look
 * them up by that name. The PackageFile property of Package links a package to its disk file; it
 * is set by CreatePackage(FileInfo), OpenPackage(FileInfo) and each successful save, and
 * SavePackage(IPackage) needs it. Import, hash and release members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lanrovel.Engineering;
using Lanrovel.Implementations.Packages.Model;
using Lanrovel.Model.Packages;
using Lanrovel.Services.Packages;
using Lanrovel.Services.Packages.Strategies;
using Xceed.FileSystem;
using Xceed.Zip;

namespace Lanrovel.Implementations.Packages
{
    /// <summary>
    /// Creates, opens and saves package files (*.lpk: a zip archive with the module files at its
    /// root and the manifest as Package.manifest) and extracts their modules.
    /// Import, release and hash services are not part of this build.
    /// </summary>
    [Component]
    public class PackageManager : IPackageManager
    {
        /// <summary>
        /// The name under which the manifest is written into the archive on every save.
        /// </summary>
        private const string ManifestFileName = "Package.manifest";

        private readonly ITracing tracing;

        /// <summary>
        /// The tracing is taken once per instance from the system manager's current trace adapter.
        /// </summary>
        public PackageManager()
        {
            tracing = SystemManager.GetTracing(this);
        }

        public event EventHandler<PackageErrorEventArgs> OpenPackageFailed;

        /// <summary>
        /// Raised before an existing file would be overwritten; setting Cancel in the handler makes
        /// the save return null.
        /// </summary>
        public event EventHandler<SavePackageEventArgs> PackageFileExists;

        public string PackageFileExtension => ".lpk";

        /// <summary>
        /// A new package gets a fresh Guid and version 1.0.
        /// </summary>
        public IPackage CreatePackage() => CreatePackage(Guid.NewGuid(), new Version(1, 0));

        public IPackage CreatePackage(FileInfo packageFile)
        {
            // The cast relies on CreatePackage() returning a Package.
            var package = (Package)CreatePackage();
            package.PackageFile = packageFile;
            return package;
        }

        public IPackage CreatePackage(Guid id, Version version)
        {
            var manifest = new PackageManifest(id, version);
            manifest.PackageHistory.CreatedAt = DateTime.Now;
            // Both timestamps start equal, so a new package shows no update until it is saved.
            manifest.PackageHistory.UpdatedAt = manifest.PackageHistory.CreatedAt;
            // The archive starts empty in memory; nothing touches disk until SavePackage.
            return new Package(manifest, new ZipArchive(new MemoryFile()), null);
        }

        public IPackage OpenPackage(FileInfo packageFile)
        {
            tracing.EnterService(packageFile);
            try
            {
                IPackage package;
                // The file stream is closed before returning; this only works because
                // OpenPackage(Stream) copies the data into memory.
                using (var stream = packageFile.OpenRead())
                {
                    package = OpenPackage(stream);
                }

                ((Package)package).PackageFile = packageFile;
                tracing.LeaveService(package);
                return package;
            }
            catch (Exception ex)
            {
                tracing.Exception(ex);
                // Listeners learn of the failure with the message and full path, and the exception
                // is then rethrown unchanged.
                OpenPackageFailed?.Invoke(this, new PackageErrorEventArgs(ex.Message, packageFile.FullName));
                throw;
            }
        }

        public IPackage OpenPackage(Stream stream)
        {
            // The whole remaining stream is copied into memory, so the archive stays usable after
            // the caller disposes the stream.
            var memoryFile = new MemoryFile();
            using (var target = memoryFile.OpenWrite(true))
            {
                stream.CopyTo(target);
            }

            var archive = new ZipArchive(memoryFile);
            var manifestFiles = archive.GetFiles(false, "*.manifest");
            // Zero manifests or two or more manifests make the package unreadable.
            if (manifestFiles.Length != 1)
            {
                throw new PackageReadException("The package must contain exactly one manifest.");
            }

            var manifest = new PackageManifest();
            using (var manifestStream = manifestFiles[0].OpenRead())
            {
                manifest.Read(manifestStream);
            }

            return new Package(manifest, archive, null);
        }

        /// <summary>
        /// Re-saves to the package's current file; a package never created or opened from a file
        /// throws.
        /// </summary>
        public FileInfo SavePackage(IPackage package)
        {
            var packageFile = ((Package)package).PackageFile;
            if (packageFile == null)
            {
                throw new InvalidOperationException("The package has no file yet.");
            }

            return SavePackage(package, packageFile.Directory, packageFile.Name, false);
        }

        public FileInfo SavePackage(IPackage package, DirectoryInfo packageFolder) =>
            SavePackage(package, packageFolder, null, false);

        public FileInfo SavePackage(IPackage package, DirectoryInfo packageFolder, string fileName) =>
            SavePackage(package, packageFolder, fileName, false);

        public FileInfo SavePackage(IPackage package, DirectoryInfo packageFolder, string fileName, bool useSubdirectory)
        {
            if (package == null)
            {
                throw new ArgumentNullException(nameof(package));
            }

            // Default name: a package with version 2.1 becomes "<IdString>_V2.1.lpk".
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = string.Format("{0}_V{1}{2}", package.Manifest.IdString, package.Manifest.Version, PackageFileExtension);
            }

            // With useSubdirectory, the file goes into a folder named after the package id below
            // packageFolder.
            var folder = useSubdirectory ? new DirectoryInfo(Path.Combine(packageFolder.FullName, package.Manifest.IdString)) : packageFolder;
            var packageFile = new FileInfo(Path.Combine(folder.FullName, fileName));
            // Without a handler, an existing file is overwritten silently.
            if (packageFile.Exists && PackageFileExists != null)
            {
                var args = new SavePackageEventArgs(packageFile, package);
                PackageFileExists(this, args);
                if (args.Cancel)
                {
                    // Callers must expect null when the save is cancelled.
                    return null;
                }
            }

            folder.Create();
            package.Manifest.PackageHistory.UpdatedAt = DateTime.Now;
            // The manifest is rewritten inside the in-memory archive first, so the copied host
            // file contains it.
            using (var manifestStream = package.Archive.GetFile(ManifestFileName).OpenWrite(true))
            {
                package.Manifest.Write(manifestStream);
            }

            ((ZipArchive)package.Archive).HostFile.CopyTo(new DiskFile(packageFile.FullName), true);
            ((Package)package).PackageFile = packageFile;
            // Refresh makes Exists and Length reflect the file just written.
            packageFile.Refresh();
            return packageFile;
        }

        public IPackageModule AddModule(IPackage package, FileInfo fileInfo, Version version)
        {
            // Copies the disk file to the archive root under its own name, replacing an entry of
            // that name.
            new DiskFile(fileInfo.FullName).CopyTo(package.Archive.GetFile(fileInfo.Name), true);
            // An existing module of the same name is updated rather than created anew.
            var module = package.GetModule(fileInfo.Name) ?? package.Manifest.CreateModule();
            module.Name = fileInfo.Name;
            module.Version = version;
            package.Manifest.AddModule(module);
            return module;
        }

        public void RemoveModule(IPackage package, IPackageModule packageModule)
        {
            package.Manifest.RemoveModule(packageModule);
            // The archive file is deleted only if present, so a module listed only in the manifest
            // still gets removed.
            var file = package.Archive.GetFile(packageModule.Name);
            if (file.Exists)
            {
                file.Delete();
            }
        }

        public FileInfo ExtractModule(IPackage package, IPackageModule packageModule, DirectoryInfo destinationFolder)
        {
            tracing.EnterService(package, packageModule, destinationFolder);
            var file = package.Archive.GetFile(packageModule.Name);
            // A module without a file in the archive yields null, and nothing is created on disk.
            if (!file.Exists)
            {
                tracing.LeaveService();
                return null;
            }

            destinationFolder.Create();
            var target = new FileInfo(Path.Combine(destinationFolder.FullName, packageModule.Name));
            // An existing file in the destination is overwritten.
            file.CopyTo(new DiskFile(target.FullName), true);
            target.Refresh();
            tracing.LeaveService(target);
            return target;
        }

        /// <summary>
        /// Names are compared ignoring case, so "Drive.DLL" matches a module named "drive.dll".
        /// </summary>
        public bool ContainsModule(IPackageManifest packageManifest, FileInfo moduleInfo) =>
            packageManifest.Modules.ToArray().Any(m => string.Equals(m.Name, moduleInfo.Name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The strategy plays no part in the result.
        /// </summary>
        public bool ContainsModule(IPackageManifest packageManifest, FileInfo moduleInfo, IImportModuleStrategy importModuleStrategy) =>
            ContainsModule(packageManifest, moduleInfo);

        public IImportResult Import(IPackage package, FileInfo importInfo) => throw NotInThisBuild();

        public IImportResult Import(IPackage package, FileInfo importInfo, IImportModuleStrategy strategy) => throw NotInThisBuild();

        public IImportResult Import(IPackage package, FileInfo importInfo, bool forceImport) => throw NotInThisBuild();

        public IImportResult Import(IPackage package, FileInfo importInfo, bool forceImport, IImportModuleStrategy strategy) => throw NotInThisBuild();

        public IImportResult Import(IPackage package, FileInfo importInfo, bool forceImport, IImportModuleStrategy strategy, ModuleImportArgs args) => throw NotInThisBuild();

        public IEnumerable<IImportModuleStrategy> GetImportStrategies(bool publicOnly) => throw NotInThisBuild();

        public IImportModuleStrategy GetImportStrategy(FileInfo importInfo) => throw NotInThisBuild();

        /// <summary>
        /// For example, "Drive.dll" gives "Drive.lpk".
        /// </summary>
        public string GetPackageFileNameProposal(FileInfo moduleFile) => Path.GetFileNameWithoutExtension(moduleFile.Name) + PackageFileExtension;

        public IHashValue CalculateHash(FileInfo packageFile) => throw NotInThisBuild();

        public string CalculateContentHash(FileInfo packageFile) => throw NotInThisBuild();

        public bool IsInternalPackage(IPackageManifest packageManifest) => throw NotInThisBuild();

        public void ReleasePackage(IPackage package) => throw NotInThisBuild();

        public bool IsReleased(IPackageManifest packageManifest) => throw NotInThisBuild();

        public ReadOnlyCollection<IDevelopmentImportStrategy> DevelopmentImportStrategies => throw NotInThisBuild();

        public IEnumerable<string> ImportableFileExtensions => throw NotInThisBuild();

        public string ConvertToString(IPackageManifest packageManifest) => throw NotInThisBuild();

        public IPackageManifest ConvertFromString(string value) => throw NotInThisBuild();

        public ReleaseResult ReleasePackage(FileInfo releaseConfigurationFile, FileInfo packageFile) => throw NotInThisBuild();

        /// <summary>
        /// The exception is returned rather than thrown, so each member can use it in a throw
        /// expression.
        /// </summary>
        private static NotSupportedException NotInThisBuild() =>
            new NotSupportedException("Package import, release and hash services are not part of this build.");
    }
}
