using System;
using System.Globalization;
using System.IO;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;
using Lanrovel.SystemManagement.Utilities;

namespace Lanrovel.PackageStrategy.StrategyLibrary
{
    /// <summary>
    /// This strategy class used for online help packages
    /// </summary>
    [CLSCompliant(false)]
    public class OnlineHelpInstallStrategy : DefaultInstallStrategy
    {
        private ITracing tracing;
        private const string LanguagePropertyName = "Language";

        /// <summary>
        /// Gets the package install strategy name which can be displayed at the UI.
        /// </summary>
        public override string Name => "OnlineHelpInstallStrategy";

        /// <summary>
        /// Gets the name of the package for display.
        /// </summary>
        /// <param name="packageManifest">The package manifest</param>
        /// <returns>Returns the display name with the version or an empty string.</returns>
        public override string GetDisplayName(IPackageManifest packageManifest)
        {
            if (packageManifest == null)
            {
                return string.Empty;
            }

            // For example, "OH_Drive_Setup_en" splits into 4 parts and shows "Drive_Setup". The
            // first and last parts are dropped.
            string[] splited = packageManifest.Name.Split(new[] { '_' });
            string value = packageManifest.Name;

            // Names with fewer than three parts, or starting with "Developer package", are shown
            // in full.
            if (splited.Length > 2 && !value.StartsWith("Developer package", StringComparison.OrdinalIgnoreCase))
            {
                value = string.Join("_", splited, 1, splited.Length - 2);
            }

            // InvariantCulture keeps the "name (version)" format independent of the UI culture.
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", value, packageManifest.Version);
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
            // Content must be exactly "Help", ordinal and case-sensitive. Otherwise
            // ArgumentException is thrown.
            if (package.Manifest.Content != "Help")
                throw new ArgumentException("Package is not a help package.");

            // Help goes to Help/<Language> when the manifest has a Language property, otherwise
            // straight into Help.
            DirectoryInfo help = GetHelpFolder(package.Manifest, moduleRepositoryRootFolder);
            EnsureInsideFolder(help.AddFileName(packageModule.Name), moduleRepositoryRootFolder);

            return PackageManager.ExtractModule(package, packageModule, help);
        }

        /// <summary>
        /// Removes a package module.
        /// </summary>
        /// <param name="packageManifest">The package manifest which is removed.</param>
        /// <param name="packageModule">The module of the package which is removed.</param>
        /// <param name="moduleRepositoryRootFolder">The root folder where the module was installed.</param>
        public override void RemoveModule(IPackageManifest packageManifest, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder)
        {
            var file = GetModuleFile(packageManifest, packageModule, moduleRepositoryRootFolder);

            if (file == null)
            {
                return;
            }

            var directory = file.Directory;

            if (file.Exists)
            {
                file.Delete();
            }

            // Files and subfolders are counted. The folder is removed only when it is empty.
            if (directory != null && directory.Exists && directory.GetFileSystemInfos().Length == 0)
            {
                try
                {
                    directory.Delete(true);
                }
                catch (Exception e)
                {
                    // A failed folder delete is traced and does not fail the removal.
                    this.Tracing.Exception("Can not delete help modules folder", e);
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
            
            // No legacy fallback exists. The file is expected only in the help folder.
            return EnsureInsideFolder(GetHelpFolder(packageManifest, moduleRepositoryRootFolder).AddFileName(packageModule.Name), moduleRepositoryRootFolder);
        }

        /// <summary>
        /// Update view node with OnlineHelp translation 
        /// For example "%SubmenuDriveStartup%", that corresponds to OnlineHelp
        /// </summary>
        /// <param name="packageManifest">The package manifest.</param>
        /// <param name="viewNodes">The view nodes to update.</param>
        public override void UpdateViewNodes(IPackageManifest packageManifest, IReadOnlyCollection<IViewNode> viewNodes)
        {
            // Null input, non-help packages and empty collections are silently ignored.
            if (packageManifest == null || viewNodes == null)
            {
                return;
            }

            if (packageManifest.Content != "Help")
            {
                return;
            }

            if (viewNodes.Count == 0)
            {
                return;
            }

            try
            {
                foreach (var viewNode in viewNodes)
                {
                    // Only names wrapped in '%' are treated as resource keys. Other nodes keep
                    // their text.
                    if (viewNode.Name.StartsWith("%", StringComparison.Ordinal)
                        && viewNode.Name.EndsWith("%", StringComparison.Ordinal))
                    {
                        // extract the identifier from the view node: Drive_Drive_start_up => DRIVE_DRIVE_START_UP
                        string nodeId = viewNode.Name.Substring(1, viewNode.Name.Length - 2).ToUpper(CultureSettings.InvariantSettings);

                        // get text from online help resources file: "SubmenuDriveStartup" => Drive_Drive_start_up
                        string onlineHelpNodeText = Properties.Resources.ResourceManager.GetString(nodeId, CultureSettings.Language);

                        // set OnlineHelp node text for each language of the package:
                        // use "Main" language
                        viewNode.SetText(CultureSettings.Language, onlineHelpNodeText);
                        // use all supported package languages
                        foreach (CultureInfo culture in packageManifest.Cultures)
                        {
                            // Cultures with no resource entry are skipped, so those nodes keep
                            // their earlier text.
                            onlineHelpNodeText = Properties.Resources.ResourceManager.GetString(nodeId, culture);

                            if (!string.IsNullOrEmpty(onlineHelpNodeText))
                            {
                                viewNode.SetText(culture, onlineHelpNodeText);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure stops processing the remaining nodes and is only traced.
                this.Tracing.Exception("Error while updating view nodes", e);
            }
        }

        private static DirectoryInfo GetHelpFolder(IPackageManifest packageManifest, DirectoryInfo moduleRepositoryRootFolder)
        {
            DirectoryInfo result = DirectoryInfoExtension.Combine(moduleRepositoryRootFolder, packageManifest.Content);

            if (packageManifest.Properties.Contains(LanguagePropertyName))
            {
                // The Language value is used as a path segment, so the result is checked against
                // the root below.
                result = DirectoryInfoExtension.Combine(result, packageManifest.Properties[LanguagePropertyName]);
            }

            return EnsureInsideFolder(result, moduleRepositoryRootFolder);
        }

        private static T EnsureInsideFolder<T>(T item, DirectoryInfo rootFolder) where T : FileSystemInfo
        {
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // The trailing separator makes a prefix-sharing sibling folder fail the check.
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
                return tracing ?? (tracing = SystemManager.GetTracing(this));
            }
        }
    }
}
