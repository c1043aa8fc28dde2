/*
 * Answers lookups about installed packages from the dictionary file in a folder under the common
 * application data path. GetInstalledPackagesDictionary reads that file into a fresh
 * PackageRepositoryDictionary on every call. GetModuleFile goes through it to find the folder a
 * package's modules were placed in, so nothing is cached and each lookup sees the file as it is on
 * disk. Every other public method, and PackageDictionaryViewFile, throws the exception that
 * NotInThisBuild builds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Lanrovel.Engineering;
using Lanrovel.Engineering.OEMManagement;
using Lanrovel.Implementations.Packages.Model;
using Lanrovel.Model.Packages;
using Lanrovel.Services.Packages;
using Lanrovel.SystemManagement.Utilities;

namespace Lanrovel.Implementations.Packages
{
    /// <summary>
    /// The module repository: the packages installed into the global installation folder, listed in
    /// its dictionary file (PackageDictionary.xml) with the content folder each one went to.
    /// This build answers what the install strategies ask (installed packages, folder, module
    /// files); installing, removing, import, export and views are not part of it.
    /// </summary>
    [Component]
    public class ModuleRepository : IModuleRepository
    {
        private const string DictionaryFileName = "PackageDictionary.xml";

        public ModuleRepository()
        {
            // Set once here; because the setter can replace it, every later dictionary read and
            // module lookup uses whatever folder is current.
            GlobalInstallationFolder = new DirectoryInfo(Path.Combine(OEMSettings.CommonApplicationDataPath, "ModuleRepository"));
        }

        public event EventHandler InstalledPackagesChanged;

        public event EventHandler<PackageInstallEventArgs> InstallingPackage;

        /// <summary>
        /// Gets or sets the folder the packages are installed into.
        /// </summary>
        public DirectoryInfo GlobalInstallationFolder { get; set; }

        /// <summary>
        /// Shorthand for GetInstalledPackagesDictionary(true), so each access rereads the file;
        /// keep the result in a local when it is needed more than once.
        /// </summary>
        public IPackageDictionary InstalledPackagesDictionary => GetInstalledPackagesDictionary(true);

        public IPackageDictionary GetInstalledPackagesDictionary(bool allPackages)
        {
            if (!allPackages)
            {
                // Which installed packages are vendor content packages is not part of this build.
                throw NotInThisBuild();
            }

            var dictionary = new PackageRepositoryDictionary();
            var dictionaryFile = GlobalInstallationFolder.AddFileName(DictionaryFileName);
            // Without a dictionary file the result is an empty dictionary rather than null, so a
            // fresh installation folder needs no special case.
            if (dictionaryFile.Exists)
            {
                dictionary.Read(dictionaryFile);
            }

            return dictionary;
        }

        public FileInfo GetModuleFile(IPackageManifest package, string moduleName)
        {
            // The cast holds because GetInstalledPackagesDictionary only ever returns a
            // PackageRepositoryDictionary; returning another type there would make this throw
            // InvalidCastException.
            var packageFileInfo = ((PackageRepositoryDictionary)InstalledPackagesDictionary).GetPackageFileInfo(package);
            // The ?? falls back to package.Content both when GetPackageFileInfo yields null and
            // when its ContentFolder is null; the FileInfo is returned without checking that the
            // file exists.
            return GlobalInstallationFolder.Combine(packageFileInfo?.ContentFolder ?? package.Content).AddFileName(moduleName);
        }

        /// <summary>
        /// From here to FinishZipExport, each member throws on any call before looking at its
        /// arguments, so even null arguments give NotSupportedException rather than
        /// ArgumentNullException.
        /// </summary>
        public FileInfo PackageDictionaryViewFile => throw NotInThisBuild();

        public Lanrovel.Engineering.IReadOnlyCollection<IPackageManifest> GetInstallablePackages(IPackageDictionary dictionary) => throw NotInThisBuild();

        public Lanrovel.Engineering.IReadOnlyCollection<IPackage> GetInstallablePackages(IEnumerable<IPackage> packages) => throw NotInThisBuild();

        public bool CanInstall(IPackageManifest packageManifest) => throw NotInThisBuild();

        public string InstallPackage(FileInfo packageFile, string installationSource) => throw NotInThisBuild();

        /// <summary>
        /// Throws whatever updatePackageDictionaryFile says, exactly like the overload without it,
        /// so no dictionary file is touched.
        /// </summary>
        public string InstallPackage(FileInfo packageFile, bool updatePackageDictionaryFile, string installationSource) => throw NotInThisBuild();

        public string InstallPackage(IPackage package, string installationSource) => throw NotInThisBuild();

        public string InstallPackage(IPackage package, bool updatePackageDictionaryFile, string installationSource) => throw NotInThisBuild();

        public void RemovePackages(IEnumerable<IPackageManifest> packages) => throw NotInThisBuild();

        /// <summary>
        /// Throws synchronously when called instead of returning a faulted Task, so the exception
        /// appears at the call, before any await.
        /// </summary>
        public Task RemovePackagesAsync(IEnumerable<IPackageManifest> packages, IProgress<ProgressBase> progress) => throw NotInThisBuild();

        public void RemovePackage(IPackageManifest package) => throw NotInThisBuild();

        public void RemovePackage(Guid packageId) => throw NotInThisBuild();

        public DirectoryInfo GetInstallationFolder(string contentType) => throw NotInThisBuild();

        public IPackageExportList PreparePackageExport(IPackageDictionary dictionary, IEnumerable<IPackageManifest> packages, DirectoryInfo destination, ExportFormat exportFormat) => throw NotInThisBuild();

        public void ExportPackage(IPackageManifest packageManifest, FileInfo packageFile, IPackageDictionaryView dictionaryView) => throw NotInThisBuild();

        public void ExportMotorDataExchangeFile(IPackageManifest packageManifest, FileInfo packageFile, IPackageDictionaryView dictionaryView) => throw NotInThisBuild();

        public void ExportZipPackage(IPackageManifest packageManifest, FileInfo packageFile, IPackageDictionaryView dictionaryView) => throw NotInThisBuild();

        public InstallationState GetInstallationState(IPackage package) => throw NotInThisBuild();

        public string GetDisplayName(IPackageManifest packageManifest) => throw NotInThisBuild();

        public bool InstallPackageDictionaryView(FileInfo viewFile) => throw NotInThisBuild();

        public void UpdatePackageDictionaryFile() => throw NotInThisBuild();

        public void StartPrepareImport(DirectoryInfo importDirectory, bool includeSubFolders, Action<IPrepareImportResult> onCompleteAction) => throw NotInThisBuild();

        public void StartPrepareImport(FileInfo packagesZipFileInfo, DirectoryInfo temporaryDirectory, Action<IPrepareImportResult> onCompleteAction) => throw NotInThisBuild();

        public void CancelPrepareImport() => throw NotInThisBuild();

        public IPackageExportList PrepareZipPackageExport(IPackageDictionary dictionary, IEnumerable<IPackageManifest> packages) => throw NotInThisBuild();

        public void FinishZipExport(FileInfo destinationFile, bool isCancelled, IPackageExportList exportList) => throw NotInThisBuild();

        /// <summary>
        /// Creating a new instance per throw keeps concurrent callers from sharing one exception
        /// and overwriting its stack trace.
        /// </summary>
        private static NotSupportedException NotInThisBuild() =>
            new NotSupportedException("Installing, removing, import and export of the module repository are not part of this build.");
    }
}
