using System;
using System.IO;
using Lanrovel.Model.Packages;
using Lanrovel.SystemManagement.Utilities;

namespace Lanrovel.PackageStrategy.StrategyLibrary
{
    /// <summary>
    /// This strategy class used when no content defined in descriptor
    /// ex. Kernel components like mcKernel, CommError
    /// </summary>
    [CLSCompliant(false)]
    public class StandardInstallStrategy : DefaultInstallStrategy
    {
        /// <summary>
        /// Gets the package install strategy name which can be displayed at the UI.
        /// </summary>
        public override string Name => "StandardStrategy";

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

            var installDirectory = GetInstallDirectory(package.Manifest, moduleRepositoryRootFolder);
            // The target file is checked against the root before extraction, so a module name that
            // climbs out of the repository throws before anything is written.
            EnsureInsideFolder(installDirectory.AddFileName(packageModule.Name), moduleRepositoryRootFolder);
            // The extract target is the directory, not the checked file path.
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
            // GetModuleFile does the argument null checks for this path and throws
            // ArgumentNullException on null input.
            var file = GetModuleFile(packageManifest, packageModule, moduleRepositoryRootFolder);
            if (file == null)
                return;

            if (file.Exists)
                file.Delete();

            // The install directory is resolved again rather than taken from the file. A file
            // found at the legacy location still triggers cleanup of the current-layout directory.
            var directory = GetInstallDirectory(packageManifest, moduleRepositoryRootFolder);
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
            // The current layout is tried first. The legacy content-folder path is used only when
            // no file exists here.
            var file = GetInstallDirectory(packageManifest, moduleRepositoryRootFolder).AddFileName(packageModule.Name);
            // check if it was installed on the old folder schema
            if (!file.Exists)
            {
                file = DirectoryInfoExtension.Combine(moduleRepositoryRootFolder, packageManifest.Content).AddFileName(packageModule.Name);
            }

            // The containment check runs on whichever candidate was chosen, so the legacy path is
            // guarded as well.
            return EnsureInsideFolder(file, moduleRepositoryRootFolder);
        }

        private static DirectoryInfo GetInstallDirectory(IPackageManifest packageManifest, DirectoryInfo moduleRepositoryRootFolder)
        {
            DirectoryInfo directory;

            var contentDirectory = EnsureInsideFolder(DirectoryInfoExtension.Combine(moduleRepositoryRootFolder, packageManifest.Content), moduleRepositoryRootFolder);
            // Only a case-insensitive "true" selects the per-package subfolder. A missing property
            // or any other value installs straight into the content folder.
            if (packageManifest.Properties.Contains("InstallGuid") && packageManifest.Properties["InstallGuid"].Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                directory = EnsureInsideFolder(DirectoryInfoExtension.Combine(contentDirectory, packageManifest.IdString), moduleRepositoryRootFolder);
                // Resolving the folder creates it as a side effect, even on the lookup and removal
                // paths.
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
        /// Throws ArgumentException unless the item's full path lies at or below the root. This
        /// blocks ".." segments and rooted names in manifest or module values.
        /// </summary>
        private static T EnsureInsideFolder<T>(T item, DirectoryInfo rootFolder) where T : FileSystemInfo
        {
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // A trailing separator is appended to both paths so that a sibling sharing a prefix
            // fails the check. For example, "C:\Repo2\" does not start with "C:\Repo\", but
            // "C:\Repo\" matches the root itself.
            string rootPath = Path.GetFullPath(rootFolder.FullName).TrimEnd(separators) + Path.DirectorySeparatorChar;
            string itemPath = Path.GetFullPath(item.FullName).TrimEnd(separators) + Path.DirectorySeparatorChar;
            // The comparison ignores case, matching the case-insensitive file system on Windows.
            if (!itemPath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("The path is outside of the module repository folder.");
            return item;
        }
    }
}
