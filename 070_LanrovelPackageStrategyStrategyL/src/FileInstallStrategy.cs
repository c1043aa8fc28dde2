using System;
using System.IO;
using Lanrovel.Model.Packages;
using Lanrovel.SystemManagement.Utilities;

namespace Lanrovel.PackageStrategy.StrategyLibrary
{
    /// <summary>
    /// This strategy class used for libraries file packages
    /// </summary>
    [CLSCompliant(false)]
    public class LibrariesFileInstallStrategy : DefaultInstallStrategy
    {
        /// <summary>
        /// Gets the package install strategy name which can be displayed at the UI.
        /// </summary>
        public override string Name => "LibrariesFileStrategy";
    }

    /// <summary>
    /// This strategy class used for encoder description packages
    /// </summary>
    [CLSCompliant(false)]
    public class EncoderDescriptionInstallStrategy : DefaultInstallStrategy
    {
        /// <summary>
        /// Gets the package install strategy name which can be displayed at the UI.
        /// </summary>
        public override string Name => "EncoderDescriptionInstallStrategy";
    }

    /// <summary>
    /// This strategy class used for device description packages
    /// </summary>
    [CLSCompliant(false)]
    public class DeviceDescriptionInstallStrategy : DefaultInstallStrategy
    {
        /// <summary>
        /// Gets the package install strategy name which can be displayed at the UI.
        /// </summary>
        public override string Name => "DeviceDescriptionStrategy";

        /// <summary>
        /// Installs a package module.
        /// This method can be used to determine the install path on the file system.
        /// </summary>
        /// <param name="package">The package which is installed.</param>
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

            // Modules flagged with a case-insensitive "true" DevDesc property go one level deeper
            // into a "DevDesc" subfolder. All other modules go into the install folder.
            var installDirectory = GetInstallDirectory(package.Manifest, moduleRepositoryRootFolder);
            //check for DevDesc property
            if (packageModule.Properties.Contains("DevDesc") && packageModule.Properties["DevDesc"].Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                var devDescDirectory = DirectoryInfoExtension.Combine(installDirectory, "DevDesc");
                // The check covers the DevDesc target, because the module name is still external
                // input.
                EnsureInsideFolder(devDescDirectory.AddFileName(packageModule.Name), moduleRepositoryRootFolder);
                return PackageManager.ExtractModule(package, packageModule, devDescDirectory);
            }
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
            // GetModuleFile applies the same DevDesc rule, so removal finds the file where
            // InstallModule put it.
            var file = GetModuleFile(packageManifest, packageModule, moduleRepositoryRootFolder);
            if (file == null)
                return;

            if (file.Exists)
                file.Delete();

            var directory = GetInstallDirectory(packageManifest, moduleRepositoryRootFolder);
            // Only the install folder is cleaned. An emptied "DevDesc" subfolder is left to
            // whatever RemoveEmptyDirectory does with nested folders.
            RemoveEmptyDirectory(directory);
        }

        public override FileInfo GetModuleFile(IPackageManifest packageManifest, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder)
        {
            if (packageManifest == null)
                throw new ArgumentNullException(nameof(packageManifest));
            if (packageModule == null)
                throw new ArgumentNullException(nameof(packageModule));
            if (moduleRepositoryRootFolder == null)
                throw new ArgumentNullException(nameof(moduleRepositoryRootFolder));
            var directory = GetInstallDirectory(packageManifest, moduleRepositoryRootFolder);
            //check for DevDesc property
            if (packageModule.Properties.Contains("DevDesc") && packageModule.Properties["DevDesc"].Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                // This must mirror the DevDesc branch in InstallModule, otherwise lookups miss
                // DevDesc modules.
                directory = DirectoryInfoExtension.Combine(directory, "DevDesc");
            }
            var file = directory.AddFileName(packageModule.Name);
            // check if it was installed on the old folder schema
            if (!file.Exists)
            {
                // The legacy path ignores both the GUID folder and "DevDesc".
                file = DirectoryInfoExtension.Combine(moduleRepositoryRootFolder, packageManifest.Content).AddFileName(packageModule.Name);
            }

            return EnsureInsideFolder(file, moduleRepositoryRootFolder);
        }

        private static DirectoryInfo GetInstallDirectory(IPackageManifest packageManifest, DirectoryInfo moduleRepositoryRootFolder)
        {
            DirectoryInfo directory;

            var contentDirectory = EnsureInsideFolder(DirectoryInfoExtension.Combine(moduleRepositoryRootFolder, packageManifest.Content), moduleRepositoryRootFolder);
            if (packageManifest.Properties.Contains("InstallGuid") && packageManifest.Properties["InstallGuid"].Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                directory = EnsureInsideFolder(DirectoryInfoExtension.Combine(contentDirectory, packageManifest.IdString), moduleRepositoryRootFolder);
                if (!directory.Exists)
                    directory.Create();
            }
            else
            {
                directory = contentDirectory;
            }

            return directory;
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
    }
}
