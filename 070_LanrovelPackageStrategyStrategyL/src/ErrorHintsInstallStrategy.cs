using System;
using System.IO;
using Lanrovel.Model.Packages;
using Lanrovel.SystemManagement.Utilities;

namespace Lanrovel.PackageStrategy.StrategyLibrary
{
    /// <summary>
    /// This strategy class used for error hint packages
    /// </summary>
    [CLSCompliant(false)]
    public class ErrorHintsInstallStrategy : DefaultInstallStrategy
    {
        /// <summary>
        /// Gets the package install strategy name which can be displayed at the UI.
        /// </summary>
        public override string Name => "ErrorHintsStrategy";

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

            // Same flow as the standard strategy, but the folder resolves under an extra
            // "ErrorHints" level.
            var installDirectory = GetInstallDirectory(package.Manifest, moduleRepositoryRootFolder);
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
            if (packageManifest == null)
                throw new ArgumentNullException(nameof(packageManifest));

            if (packageModule == null)
                throw new ArgumentNullException(nameof(packageModule));

            if (moduleRepositoryRootFolder == null)
                throw new ArgumentNullException(nameof(moduleRepositoryRootFolder));

            // May return the legacy-layout file, which sits directly in the content folder.
            var file = GetModuleFile(packageManifest, packageModule, moduleRepositoryRootFolder);
            if (file == null) return;

            if (file.Exists) file.Delete();

            var directory = GetInstallDirectory(packageManifest, moduleRepositoryRootFolder);
            // This cleans the install folder, which is either the GUID subfolder or "ErrorHints"
            // itself.
            RemoveEmptyDirectory(directory);

            // After the GUID subfolder is gone, the shared "ErrorHints" folder is removed once it
            // holds no files and no subfolders. This path is not passed through the containment
            // check.
            DirectoryInfo parentDirectory = DirectoryInfoExtension.Combine(DirectoryInfoExtension.Combine(moduleRepositoryRootFolder, packageManifest.Content), "ErrorHints");
            // Refresh drops cached state so Exists reflects the deletions just made.
            parentDirectory.Refresh();
            if (parentDirectory.Exists && parentDirectory.GetFiles().Length == 0 && parentDirectory.GetDirectories().Length == 0) parentDirectory.Delete(true);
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

            // The current layout is tried first. The fallback is the content folder without
            // "ErrorHints", used for files installed before the extra level existed.
            var file = GetInstallDirectory(packageManifest, moduleRepositoryRootFolder).AddFileName(packageModule.Name);
            // check if it was installed on the old folder schema
            if (!file.Exists)
            {
                file = DirectoryInfoExtension.Combine(moduleRepositoryRootFolder, packageManifest.Content).AddFileName(packageModule.Name);
            }
            return EnsureInsideFolder(file, moduleRepositoryRootFolder);
        }

        private static DirectoryInfo GetInstallDirectory(IPackageManifest packageManifest, DirectoryInfo moduleRepositoryRootFolder)
        {
            DirectoryInfo directory;

            // The "ErrorHints" level sits between the content folder and the optional per-package
            // GUID folder.
            var contentDirectory = EnsureInsideFolder(DirectoryInfoExtension.Combine(DirectoryInfoExtension.Combine(moduleRepositoryRootFolder, packageManifest.Content), "ErrorHints"), moduleRepositoryRootFolder);
            if (packageManifest.Properties.Contains("InstallGuid") && packageManifest.Properties["InstallGuid"].Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                // IdString comes from the manifest, so the combined path is checked against the
                // root again.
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

        /// <summary>
        /// Same containment rule as the other strategies. The trailing separator stops a
        /// prefix-sharing sibling folder from passing.
        /// </summary>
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
