using Lanrovel.Engineering;
using Lanrovel.Model.Packages;
using Lanrovel.Services.Packages;
using Lanrovel.Services.Packages.Strategies;
using Lanrovel.SystemManagement.Utilities;
using Microsoft.Practices.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Lanrovel.PackageStrategy.StrategyLibrary
{
    /// <summary>
    /// The Default Install strategy.
    /// </summary>
    [CLSCompliant(false)]
    public abstract class DefaultInstallStrategy : IInstallPackageStrategy
    {
        #region fields

        /// <summary>
        /// These fields are filled by Unity property injection, either on construction or lazily
        /// from the getters below.
        /// </summary>
        private IModuleRepository moduleRepository;
        private readonly ITracing tracing;
        private IPackageManager packageManager;
        #endregion

        protected DefaultInstallStrategy()
        {
            tracing = SystemManager.GetTracing(this);
        }

        [Dependency]
        public IPackageManager PackageManager
        {
            get
            {
                // When the manager has not been injected yet, the getter triggers injection on
                // first use; the result can still be null if injection provides nothing.
                if (packageManager == null)
                {
                    SystemManager.InjectServices(this);
                }
                return packageManager;
            }
            set
            {
                packageManager = value;
            }
        }

        [Dependency]
        public IModuleRepository ModuleRepository
        {
            get
            {
                if (moduleRepository == null)
                {
                    SystemManager.InjectServices(this);
                }
                return moduleRepository;
            }
            set
            {
                moduleRepository = value;
            }
        }

        #region IInstallStrategy members
        #region properties

        /// <summary>
        /// Get an unique name for a package strategy.
        /// </summary>
        /// <value>The name.</value>
        public abstract string Name { get;}

        #endregion

        #region methods

        /// <summary>
        /// Gets the name displayed to user during the installation.
        /// </summary>
        /// <param name="packageManifest">The package manifest. Must not be null.</param>
        /// <returns>
        /// The display name.
        /// </returns>
        public virtual string GetDisplayName(IPackageManifest packageManifest)
        {
            // The display name is the localized name, falling back to the default name, followed
            // by the version, for example "Motor (1.0.0)".
            if (null == packageManifest)
            {
                return string.Empty;
            }

            // Get name in selected language
            String name = packageManifest.GetCulturedName(CultureSettings.Language);
            // Fallback: Take name in default language
            if (string.IsNullOrEmpty(name))
            {
                name = packageManifest.Name;
            }

            // Append version
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", name, packageManifest.Version);
        }

        /// <summary>
        /// Installs a module using the given package. And returns the installation path.
        /// </summary>
        /// <param name="package">The package containing the module. Must not be null.</param>
        /// <param name="packageModule">The module to install. Must not be null.</param>
        /// <param name="moduleRepositoryRootFolder">The module repository root folder.</param>
        /// <returns>The path to the installed files, or null if nothing has been extracted.</returns>
        public virtual FileInfo InstallModule(IPackage package, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder)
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
            // The base layout places every module flat in <root>/<Content>, so modules with the
            // same name from different packages overwrite each other.
            var contentDirectory = moduleRepositoryRootFolder.Combine(package.Manifest.Content);
            if (null == contentDirectory)
            {
                return null;
            }

            return PackageManager.ExtractModule(package, packageModule, contentDirectory);
        }

        /// <summary>
        /// Removes a module from disk.
        /// </summary>
        /// <param name="packageManifest">The package manifest describing the module. Must not be null.</param>
        /// <param name="packageModule">The module to remove. Must not be null.</param>
        /// <param name="moduleRepositoryRootFolder">The module repository root folder.</param>
        public virtual void RemoveModule(IPackageManifest packageManifest, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder)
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

            // Only the module file is deleted; the content folder is left in place.
            var file = new FileInfo(Path.Combine(moduleRepositoryRootFolder.Combine(packageManifest.Content).FullName, packageModule.Name));
            if (file.Exists)
            {
                file.Delete();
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
        public virtual FileInfo GetModuleFile(IPackageManifest packageManifest, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder)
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
            return new FileInfo(Path.Combine(moduleRepositoryRootFolder.Combine(packageManifest.Content).FullName, packageModule.Name));
        }

        /// <summary>
        /// Gets the installation state of the given package.
        /// </summary>
        /// <param name="package">The package. Must not be null.</param>
        public virtual InstallationState GetInstallationState(IPackage package)
        {
            // By default a package is never treated as already installed.
            return new InstallationState { IsInstalled = false };
        }

        /// <summary>
        /// Gets the identification attributes of the given package. E.g. license id of a device.
        /// </summary>
        /// <param name="package">The package. Must not be null.</param>
        public virtual IOnlineIdentificationAttributes GetOnlineIdentificationAttributes(IPackage package)
        {
            return null;
        }


        /// <summary>
        /// Set by subclasses when an installation check swallows an exception, so callers can
        /// report the failure.
        /// </summary>
        public string ErrorMessage { get; protected set; }

        /// <inheritdoc />
        public virtual void UpdateViewNodes(IPackageManifest packageManifest, Lanrovel.Engineering.IReadOnlyCollection<IViewNode> viewNodes)
        {
            /* By default the strategy doesn't do anything here */
        }

        /// <inheritdoc />
        public virtual Tuple<IList<IImportFileSupplement>, IList<IImportFileSupplement>> BlockAmbiguitiesBeforeInstallationChecks(IList<IImportFileSupplement> candidates)
        {
            // By default all candidates pass through unchanged as the first list, and the second
            // list of blocked candidates stays empty.
            return new Tuple<IList<IImportFileSupplement>, IList<IImportFileSupplement>>(candidates, new List<IImportFileSupplement>());
        }

        /// <inheritdoc />
        public virtual bool SupportsBlockingAmbiguitiesBeforeInstallationCheck(IPackageManifest packageManifest)
        {
            return false;
        }
        #endregion
        #endregion

        /// <summary>
        /// Create valid file name for use in file system paths.
        /// </summary>
        /// <param name="name">The string that might not be a valid file name. Must not be null.</param>
        /// <returns>A file name containing only valid characters.</returns>
        protected static String CreateValidFileName(string name)
        {
            // Every character outside ASCII letters, digits, '.', '_' and '-' becomes '_', one for
            // one. For example, "Ä b/c" becomes "__b_c". A null name throws.
            Regex regEx = new Regex("[^0-9a-zA-Z._-]");

            // Replace invalid characters with underscores.
            return regEx.Replace(name, "_");
        }

        protected void RemoveEmptyDirectory(DirectoryInfo directory)
        {
            // The folder is deleted only when it has neither files nor subfolders, so no content
            // can be lost.
            if (null != directory
                && directory.Exists && 0 == directory.GetFiles().Length && directory.GetDirectories().Length == 0)
            {
                try
                {
                    directory.Delete(true);
                }
                catch (Exception exception)
                {
                    // Failures are traced rather than rethrown, because leaving an empty folder
                    // behind does no harm.
                    tracing.Exception("Can not delete package installation folder", exception);
                }
            }
        }
    }
}
