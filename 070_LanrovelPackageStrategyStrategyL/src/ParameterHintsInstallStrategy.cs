using System;
using System.Globalization;
using System.IO;
using Lanrovel.Model.Packages;
using Lanrovel.SystemManagement.Utilities;

namespace Lanrovel.PackageStrategy.StrategyLibrary
{
    /// <summary>
    /// This strategy class used for parameter hints packages 
    /// </summary>
    [CLSCompliant(false)]
    public class ParameterHintsInstallStrategy : DefaultInstallStrategy
    {
        /// <summary>
        /// Gets the package install strategy name which can be displayed at the UI.
        /// </summary>
        public override string Name => "ParameterHintsStrategy";

        /// <summary>
        /// Gets the name of the package for display.
        /// </summary>
        /// <param name="packageManifest">The package manifest</param>
        /// <returns>Returns the display name with the help version or an empty string.</returns>
        public override string GetDisplayName(IPackageManifest packageManifest)
        {
            if (packageManifest == null)
            {
                return string.Empty;
            }
            string version = "-";
            // "-" is shown when HelpVersion is missing or empty.
            if (packageManifest.Properties.Contains("HelpVersion"))
            {
                version = packageManifest.Properties["HelpVersion"];
                
                if (string.IsNullOrEmpty(version))
                {
                    version = "-";
                }
            }
            // The package name is shown with the help version, not the package version.
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", packageManifest.Name, version);
        }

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

            // The layout is <Content>/ParameterHints, plus a <ProductFamily> subfolder when the
            // manifest has that property.
            var installDirectory = DirectoryInfoExtension.Combine(DirectoryInfoExtension.Combine(moduleRepositoryRootFolder, package.Manifest.Content), "ParameterHints");
            string productFamily = package.Manifest.Properties.Contains("ProductFamily") ? package.Manifest.Properties["ProductFamily"] : null;
            if (productFamily != null)
            {
                installDirectory = DirectoryInfoExtension.Combine(installDirectory, productFamily);
            }
            if (installDirectory == null)
            {
                return null;
            }

            // The directory and the target file are both checked, because ProductFamily and the
            // module name come from the package.
            EnsureInsideFolder(installDirectory, moduleRepositoryRootFolder);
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

            // The ParameterHints folder is kept separately so it can be removed after the family
            // folder.
            var parameterHintsDirectory = EnsureInsideFolder(DirectoryInfoExtension.Combine(DirectoryInfoExtension.Combine(moduleRepositoryRootFolder, packageManifest.Content), "ParameterHints"), moduleRepositoryRootFolder);
            DirectoryInfo installDirectory = parameterHintsDirectory;
            string productFamily = packageManifest.Properties.Contains("ProductFamily") ? packageManifest.Properties["ProductFamily"] : null;
            if (productFamily != null)
            {
                installDirectory = EnsureInsideFolder(DirectoryInfoExtension.Combine(parameterHintsDirectory, productFamily), moduleRepositoryRootFolder);
            }

            // No legacy fallback exists. Only the current layout path is deleted.
            var file = EnsureInsideFolder(DirectoryInfoExtension.AddFileName(installDirectory, packageModule.Name), moduleRepositoryRootFolder);
            if (file.Exists) file.Delete();

            // Refresh is needed because the DirectoryInfo caches existence from before the file
            // delete.
            installDirectory.Refresh();
            // The family folder goes first, and only when it is fully empty. That may in turn
            // leave ParameterHints empty.
            if (installDirectory.Exists && installDirectory.GetFiles().Length == 0 && installDirectory.GetDirectories().Length == 0) installDirectory.Delete(true);

            parameterHintsDirectory.Refresh();
            // When no ProductFamily is set, both variables point at the same folder. By this point
            // it has been refreshed and possibly deleted, so Exists is false and this step does
            // nothing.
            if (parameterHintsDirectory.Exists && parameterHintsDirectory.GetFiles().Length == 0 && parameterHintsDirectory.GetDirectories().Length == 0) parameterHintsDirectory.Delete(true);
        }

        public override FileInfo GetModuleFile(IPackageManifest packageManifest, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder)
        {
            if (packageManifest == null)
                throw new ArgumentNullException(nameof(packageManifest));
            if (packageModule == null)
                throw new ArgumentNullException(nameof(packageModule));
            if (moduleRepositoryRootFolder == null)
                throw new ArgumentNullException(nameof(moduleRepositoryRootFolder));
            var installDirectory = DirectoryInfoExtension.Combine(DirectoryInfoExtension.Combine(moduleRepositoryRootFolder, packageManifest.Content), "ParameterHints");
            string productFamily = packageManifest.Properties.Contains("ProductFamily") ? packageManifest.Properties["ProductFamily"] : null;
            if (productFamily != null)
            {
                installDirectory = DirectoryInfoExtension.Combine(installDirectory, productFamily);
            }
            if (installDirectory == null)
            {
                return null;
            }
            // The path must match the one InstallModule and RemoveModule build.
            return EnsureInsideFolder(EnsureInsideFolder(installDirectory, moduleRepositoryRootFolder).AddFileName(packageModule.Name), moduleRepositoryRootFolder);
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
