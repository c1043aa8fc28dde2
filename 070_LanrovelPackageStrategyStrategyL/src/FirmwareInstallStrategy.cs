using System;
using System.IO;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;
using Lanrovel.SystemManagement.Utilities;

namespace Lanrovel.PackageStrategy.StrategyLibrary
{
    /// <summary>
    /// This strategy class used for firmware packages
    /// </summary>
    [CLSCompliant(false)]
    public class FirmwareInstallStrategy : DefaultInstallStrategy
    {
        private ITracing tracing;

        /// <summary>
        /// Gets the package install strategy name which can be displayed at the UI.
        /// </summary>
        public override string Name => "FirmwareStrategy";

        /// <summary>
        /// Gets the name of the package for display.
        /// </summary>
        /// <param name="packageManifest">The package manifest</param>
        /// <returns>Returns the display name or an empty string.</returns>
        public override string GetDisplayName(IPackageManifest packageManifest)
        {
            if (packageManifest == null)
            {
                return string.Empty;
            }
            return packageManifest.Name;
        }

        /// <summary>
        /// Installs a package module.
        /// This method can be used to determine the install path on the file system.
        /// </summary>
        ///<param name="package">The package which is installed.</param>
        /// <param name="packageModule">The module of the package which has to be installed.</param>
        /// <param name="moduleRepositoryRootFolder">The root folder which is used to install the module.</param>
        /// <returns>Returns the install file or <c>null</c>.</returns>
        public override FileInfo InstallModule(IPackage package, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder)
        {
            if (package == null)
                throw new ArgumentNullException(nameof(package));
            if (packageModule == null)
                throw new ArgumentNullException(nameof(packageModule));
            if (moduleRepositoryRootFolder == null)
                throw new ArgumentNullException(nameof(moduleRepositoryRootFolder));
            // Only manifests whose Content is exactly "Firmware" (ordinal, case-sensitive) are
            // accepted. Any other value throws ArgumentException.
            if (package.Manifest.Content != "Firmware")
                throw new ArgumentException("Package is not a firmware package.");

            // Firmware ignores Content and InstallGuid. Every package goes to
            // FirmwareLoader/<sanitized manifest name>.
            DirectoryInfo firmwareLoaderDirectory = DirectoryInfoExtension.Combine(moduleRepositoryRootFolder, "FirmwareLoader");
            if (firmwareLoaderDirectory == null)
            {
                return null;
            }

            // The manifest name is passed through CreateValidFileName before it becomes a folder
            // name, so that folder must be derived the same way here and in GetModuleFile.
            DirectoryInfo installDirectory = DirectoryInfoExtension.Combine(firmwareLoaderDirectory, CreateValidFileName(package.Manifest.Name));
            EnsureInsideFolder(installDirectory.AddFileName(packageModule.Name), moduleRepositoryRootFolder);

            return PackageManager.ExtractModule(package, packageModule, installDirectory);
        }

        /// <summary>
        /// Removes a package module.
        /// </summary>
        /// <param name="packageManifest">The package manifest which is removed.</param>
        /// <param name="packageModule">The module of the package which is removed.</param>
        /// <param name="moduleRepositoryRootFolder">The root folder where the module was installed.</param>
        public override void RemoveModule(IPackageManifest packageManifest, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder)
        {
            var firmwareLoaderDirectory = DirectoryInfoExtension.Combine(moduleRepositoryRootFolder, "FirmwareLoader");
            if (firmwareLoaderDirectory == null)
            {
                return;
            }
            // GetModuleFile throws on null arguments. No file is deleted until the path has passed
            // the containment check.
            var file = GetModuleFile(packageManifest, packageModule, moduleRepositoryRootFolder);
            if (file == null)
                return;

            // The directory is captured before deletion so the now possibly empty package folder
            // can be removed afterwards.
            var directory = file.Directory;

            if (file.Exists)
                file.Delete();

            // Only files are counted. The folder is deleted recursively even if it still contains
            // subfolders.
            if (directory != null && directory.Exists && directory.GetFiles().Length == 0)
            {
                try
                {
                    directory.Delete(true);
                }
                catch (Exception e)
                {
                    // A failed folder delete is traced and swallowed, so the module removal still
                    // counts as done.
                    this.Tracing.Exception("Can not delete firmware modules folder", e);
                }
            }
        }

        /// <summary>
        /// Gets the file of the module which is installed for the given package and module.
        /// </summary>
        /// <param name="packageManifest">The package manifest which is installed.</param>
        /// <param name="packageModule">The module of the package which is installed.</param>
        /// <param name="moduleRepositoryRootFolder">The root folder of the module repository.</param>
        /// <returns>Returns the file or <c>null</c>.</returns>
        public override FileInfo GetModuleFile(IPackageManifest packageManifest, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder)
        {
            if (packageManifest == null)
                throw new ArgumentNullException(nameof(packageManifest));

            if (packageModule == null)
                throw new ArgumentNullException(nameof(packageModule));

            if (moduleRepositoryRootFolder == null)
                throw new ArgumentNullException(nameof(moduleRepositoryRootFolder));

            DirectoryInfo firmwareLoaderDirectory = DirectoryInfoExtension.Combine(moduleRepositoryRootFolder, "FirmwareLoader");
            // The path is built exactly as in InstallModule. No legacy fallback exists for
            // firmware.
            DirectoryInfo installDirectory = firmwareLoaderDirectory == null ? null : DirectoryInfoExtension.Combine(firmwareLoaderDirectory, CreateValidFileName(packageManifest.Name));

            if (installDirectory == null)
            {
                return null;
            }

            return EnsureInsideFolder(installDirectory.AddFileName(packageModule.Name), moduleRepositoryRootFolder);
        }

        private static T EnsureInsideFolder<T>(T item, DirectoryInfo rootFolder) where T : FileSystemInfo
        {
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            string rootPath = Path.GetFullPath(rootFolder.FullName).TrimEnd(separators) + Path.DirectorySeparatorChar;
            string itemPath = Path.GetFullPath(item.FullName).TrimEnd(separators) + Path.DirectorySeparatorChar;
            if (!itemPath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("The path is outside of the module repository folder.");
            return item;
        }

        private ITracing Tracing
        {
            get
            {
                // The tracer is created lazily on first use and then cached. This is not
                // synchronized across threads.
                return tracing ?? (tracing = SystemManager.GetTracing(this));
            }
        }
    }
}
