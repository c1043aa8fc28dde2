using Lanrovel.Engineering;
using Lanrovel.Model.Packages;
using Lanrovel.PackageStrategy.StrategyLibrary.Properties;
using Lanrovel.Services.Packages;
using Lanrovel.Services.Packages.Strategies;
using Lanrovel.SystemManagement.Utilities;
using System;
using System.CodeDom;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;

namespace Lanrovel.PackageStrategy.StrategyLibrary
{

    /// <summary>
    /// An application template install strategy.
    /// </summary>
    [CLSCompliant(false)]
    public class ApplicationTemplateInstallStrategy : DefaultInstallStrategy
    {
        /// <summary>
        /// Strategy for application templates, both shipped and user templates, which are
        /// identified by name and application version.
        /// </summary>
        private readonly ITracing tracing;
        private const string ApplicationTemplateContent = "ApplicationTemplate";
        private const string UserApplicationTemplateContent = "UserApplicationTemplate";
        private const string DeviceApplicationProperty = "DeviceApplication";

        /// <summary>
        /// Initializes a new instance of the ApplicationTemplateInstallStrategy class.
        /// </summary>
        public ApplicationTemplateInstallStrategy()
        {
            tracing = SystemManager.GetTracing(this);
        }

        #region properties

        /// <summary>
        /// Get an unique name for a package strategy.
        /// </summary>
        /// <value>The name.</value>
        public override string Name => "ApplicationTemplateStrategy";

        #endregion

        #region methods

        /// <summary>
        /// Gets the name displayed to user during the installation.
        /// </summary>
        /// <param name="packageManifest">The package manifest. Must not be null.</param>
        /// <returns>
        /// The display name.
        /// </returns>
        public override string GetDisplayName(IPackageManifest packageManifest)
        {
            if (null == packageManifest)
            {
                return string.Empty;
            }

            // Example: name "Pump" with ApplicationVersion "2.1" gives "Pump V2.1"; without that
            // property the name is shown alone.
            var displayName = new StringBuilder(packageManifest.Name);

            string appVersion;
            if (packageManifest.Properties.Contains("ApplicationVersion"))
            {
                appVersion = packageManifest.Properties["ApplicationVersion"];
                displayName.AppendFormat(" V{0}", appVersion);
            }

            return displayName.ToString();
        }

        /// <summary>
        /// Installs a module using the given package. And returns the installation path.
        /// </summary>
        /// <param name="package">The package containing the module. Must not be null.</param>
        /// <param name="packageModule">The module to install. Must not be null.</param>
        /// <param name="moduleRepositoryRootFolder">The module repository root folder.</param>
        /// <returns>The path to the installed files, or null if nothing has been extracted.</returns>
        public override FileInfo InstallModule(IPackage package, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder)
        {
            if (null == package)
            {
                throw new ArgumentNullException("package");
            }
            if (null == packageModule)
            {
                throw new ArgumentNullException("packageModule");
            }
            if (null == moduleRepositoryRootFolder)
            {
                throw new ArgumentNullException("moduleRepositoryRootFolder");
            }

            // Only the two template content types are accepted, so a misrouted package is rejected
            // before anything is written to disk.
            if (package.Manifest.Content != ApplicationTemplateContent && package.Manifest.Content != UserApplicationTemplateContent)
            {
                throw new ArgumentException(@"Package is not a application template package.");
            }

            var contentDirectory = GetInstallDirectory(package.Manifest, moduleRepositoryRootFolder);
            // A null directory from GetInstallDirectory means the content folder could not be
            // formed, so nothing is extracted.
            if (null != contentDirectory)
            {
                return PackageManager.ExtractModule(package, packageModule, contentDirectory);
            }

            return null;
        }

        /// <summary>
        /// Removes a module from disk.
        /// </summary>
        /// <param name="packageManifest">The package manifest describing the module. Must not be null.</param>
        /// <param name="packageModule">The module to remove. Must not be null.</param>
        /// <param name="moduleRepositoryRootFolder">The module repository root folder.</param>
        public override void RemoveModule(IPackageManifest packageManifest, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder)
        {
            if (null == packageManifest)
            {
                throw new ArgumentNullException("packageManifest");
            }
            if (null == packageModule)
            {
                throw new ArgumentNullException("packageModule");
            }
            if (null == moduleRepositoryRootFolder)
            {
                throw new ArgumentNullException("moduleRepositoryRootFolder");
            }

            // This check only guards against an unusable content folder; the actual path comes
            // from GetModuleFile.
            var contentDirectory = moduleRepositoryRootFolder.Combine(packageManifest.Content);
            if (null == contentDirectory)
            {
                return;
            }

            var file = GetModuleFile(packageManifest, packageModule, moduleRepositoryRootFolder);
            if (null == file)
            {
                return;
            }

            var directory = file.Directory;
            if (file.Exists)
            {
                file.Delete();
            }

            // The module's folder is removed only when it holds no files. Subfolders do not count
            // toward that check, and the delete is recursive.
            if (null != directory && directory.Exists && directory.GetFiles().Length == 0
                && !string.Equals(directory.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), contentDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    directory.Delete(true);
                }
                catch (Exception exception)
                {
                    // A failed folder deletion is traced but not rethrown, because the module file
                    // itself has already been removed.
                    tracing.Exception("Can not delete application template modules folder", exception);
                }
            }
        }

        /// <summary>
        /// Gets the path to a package.
        /// </summary>
        /// <param name="packageManifest">The package manifest describing the module. Must not be null.</param>
        /// <param name="packageModule">The module to remove. Must not be null.</param>
        /// <param name="moduleRepositoryRootFolder">The module repository root folder.</param>
        /// <returns>
        /// The file or null if nothing has been extracted.
        /// </returns>
        public override FileInfo GetModuleFile(IPackageManifest packageManifest, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder)
        {
            if (null == packageManifest)
            {
                throw new ArgumentNullException("packageManifest");
            }
            if (null == packageModule)
            {
                throw new ArgumentNullException("packageModule");
            }
            if (null == moduleRepositoryRootFolder)
            {
                throw new ArgumentNullException("moduleRepositoryRootFolder");
            }
            var contentDirectory = GetInstallDirectory(packageManifest, moduleRepositoryRootFolder);
            if (null == contentDirectory)
            {
                return null;
            }

            return contentDirectory.AddFileName(packageModule.Name);
        }

        /// <summary>
        /// Gets the installation state of the given package.
        /// </summary>
        /// <param name="package">The package. Must not be null.</param>
        public override InstallationState GetInstallationState(IPackage package)
        {
            if (null == package)
            {
                throw new ArgumentNullException("package");
            }

            // Device application templates fall back to the base behaviour, which always reports
            // the package as not installed.
            if (package.Manifest.Properties.Contains(DeviceApplicationProperty))
            {
                return base.GetInstallationState(package);
            }

            var onlineIdentificationAttributes = GetApplicationIdentification(package.Manifest);

            // Passing true to GetInstalledPackagesDictionary requests a different listing than the
            // InstalledPackagesDictionary property used by the other strategies.
            foreach (var installedEquivalentPackage in ModuleRepository.GetInstalledPackagesDictionary(true).PackageManifests)
            {
                if (!package.Manifest.Content.Equals(installedEquivalentPackage.Content))
                {
                    continue;
                }

                var installedAppIdentification = GetApplicationIdentification(installedEquivalentPackage);

                // Name and version are compared in this order. An offered template without a
                // version matches any installed template with the same name.
                if (!onlineIdentificationAttributes.Equals(installedAppIdentification))
                {
                    continue;
                }

                var errorMessage = string.Format(CultureInfo.InvariantCulture, Resources.ApplicationTemplateAlreadyInstalled, onlineIdentificationAttributes.Name, onlineIdentificationAttributes.Version);

                return new InstallationState
                {
                    IsInstallable = false,
                    IsInstalled = true,
                    PackageCompareType = PackageCompareType.Identical,
                    Message = errorMessage,
                    InstalledPackage = installedEquivalentPackage
                };
            }

            return new InstallationState { IsInstalled = false };
        }

        /// <summary>
        /// Gets the identification attributes of the given package. E.g. license id of a device or
        /// name and version of an application.
        /// </summary>
        /// <param name="package">The package. Must not be null.</param>
        public override IOnlineIdentificationAttributes GetOnlineIdentificationAttributes(IPackage package)
        {
            if (null == package)
            {
                throw new ArgumentNullException("package");
            }

            if (package.Manifest.Properties.Contains(DeviceApplicationProperty))
            {
                return base.GetOnlineIdentificationAttributes(package);
            }

            return GetApplicationIdentification(package.Manifest);
        }

        private static ApplicationOnlineIdentificationAttributes GetApplicationIdentification(IPackageManifest packageManifest)
        {
            string appVersion = null;
            if (packageManifest.Properties.Contains("ApplicationVersion"))
            {
                appVersion = packageManifest.Properties["ApplicationVersion"];
            }

            return new ApplicationOnlineIdentificationAttributes(packageManifest.Name, appVersion);
        }

        /// <summary>
        /// Identification by template name and optional version. The name is required, and a null
        /// version acts as a wildcard in Equals.
        /// </summary>
        private class ApplicationOnlineIdentificationAttributes : IOnlineIdentificationAttributes
        {
            public ApplicationOnlineIdentificationAttributes(string name, string version)
            {
                Name = name ?? throw new ArgumentNullException("name");
                Version = version;
            }

            public string Name { get; }
            public string Version { get; }

            public override bool Equals(object obj)
            {
                if (!(obj is ApplicationOnlineIdentificationAttributes otherPackage))
                {
                    return false;
                }

                if (null != Version)
                {
                    // Equality is not symmetric: for example, ("A", null) equals ("A", "1"), but
                    // ("A", "1") does not equal ("A", null).
                    return Name.Equals(otherPackage.Name) && Version.Equals(otherPackage.Version);
                }

                return Name.Equals(otherPackage.Name);
            }

            public override int GetHashCode()
            {
                if (Version != null)
                {
                    return Name.GetHashCode() + Version.GetHashCode();
                }

                return Name.GetHashCode();
            }

            public string GetAttributeText => Name + ",  " + Version;
        }

        /// <summary>
        /// Gets the install directory for the given package.
        /// </summary>
        /// <param name="packageManifest">The package manifest. Must not be null.</param>
        /// <param name="moduleRepositoryRootFolder">The module repository root folder.</param>
        /// <returns>The directory containing the application.</returns>
        protected static DirectoryInfo GetInstallDirectory(IPackageManifest packageManifest, DirectoryInfo moduleRepositoryRootFolder)
        {
            DirectoryInfo contentDirectory;
            var directory = moduleRepositoryRootFolder.Combine(packageManifest.Content);
            if (null == directory)
            {
                return null;
            }

            // EasyUiDesigner templates install directly into the content folder, or into a per-id
            // subfolder when InstallGuid is "true" in any letter case.
            if (packageManifest.Properties.Contains("Tool") && packageManifest.Properties["Tool"] == "EasyUiDesigner")
            {
                if (packageManifest.Properties.Contains("InstallGuid") && packageManifest.Properties["InstallGuid"].Equals("true", System.StringComparison.OrdinalIgnoreCase))
                {
                    // Only this branch creates the folder; the other branches leave creation to
                    // the extraction step.
                    contentDirectory = directory.Combine(packageManifest.IdString);
                    if (!contentDirectory.Exists)
                    {
                        contentDirectory.Create();
                    }
                }
                else
                {
                    contentDirectory = directory;
                }
            }
            else if (packageManifest.Properties.Contains(DeviceApplicationProperty))
            {
                // Device application templates go into a per-id folder, so templates that share a
                // name do not collide.
                contentDirectory = directory.Combine(packageManifest.IdString);
            }
            else
            {
                // Other templates use a folder named after the sanitized package name, for example
                // "My Tmpl" becomes "My_Tmpl".
                contentDirectory = directory.Combine(CreateValidFileName(packageManifest.Name));
            }

            return contentDirectory;
        }
        #endregion
    }
}
