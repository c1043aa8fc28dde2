using System;
using System.IO;
using System.Linq;
using System.CodeDom;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;
using Lanrovel.PackageStrategy.StrategyLibrary.Properties;
using Lanrovel.Services.Packages;
using Lanrovel.Services.Packages.Strategies;
using Lanrovel.SystemManagement.Utilities;
using NordeVo;

namespace Lanrovel.PackageStrategy.StrategyLibrary
{
    /// <summary>
    /// Strategy for device application descriptions: each package is unpacked into its own folder
    /// named after the package id, below the folder for its content type.
    /// </summary>
    [CLSCompliant(false)]
    public class Application9400InstallStrategy : DefaultInstallStrategy
    {
        #region IInstallStrategy members
        #region properties

        /// <summary>
        /// Get an unique name for a package strategy.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            get
            {
                return "Application9400Strategy";
            }
        }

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
            // A null manifest gives an empty display name instead of an exception, so no version
            // is appended here, unlike the default strategy.
            if (null == packageManifest)
            {
                return string.Empty;
            }

            return packageManifest.Name;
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
            // The layout is <root>/<Content>/<Id>, so two packages with the same content type
            // never share a folder.
            var contentDirectory = moduleRepositoryRootFolder.Combine(package.Manifest.Content).Combine(package.Manifest.Id.ToString());
            if (null == contentDirectory)
            {
                return null;
            }

            // The id folder is created up front so the extraction has a target directory.
            if (!contentDirectory.Exists)
            {
                contentDirectory.Create();
            }

            return PackageManager.ExtractModule(package, packageModule, contentDirectory);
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

            // Removal first tries the per-id folder and falls back to the bare content folder for
            // packages that were unpacked without an id level.
            var contentDirectory = moduleRepositoryRootFolder.Combine(packageManifest.Content).Combine(packageManifest.Id.ToString());
            if (!contentDirectory.Exists)
            {
                // In the fallback case only the module file is deleted, since the content folder
                // may hold other packages. GetModuleFile resolves to that fallback folder as well.
                var moduleFile = GetModuleFile(packageManifest, packageModule, moduleRepositoryRootFolder);
                if (moduleFile.Exists)
                {
                    moduleFile.Delete();
                }
                return;
            }
            // The delete is recursive, so every file of the package goes, not only the given
            // module.
            contentDirectory.Delete(true);
        }

        /// <summary>
        /// Gets the path to a package.
        /// </summary>
        /// <param name="packageManifest">The package manifest describing the module. Must not be null.</param>
        /// <param name="packageModule">The module to remove. Must not be null.</param>
        /// <param name="moduleRepositoryRootFolder">The module repository root folder.</param>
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
            var contentDirectory = moduleRepositoryRootFolder.Combine(packageManifest.Content).Combine(packageManifest.Id.ToString());
            // This uses the same fallback as RemoveModule, so lookup and removal resolve to the
            // same folder.
            if (!contentDirectory.Exists)
            {
                contentDirectory = moduleRepositoryRootFolder.Combine(packageManifest.Content);
            }
            return new FileInfo(Path.Combine(contentDirectory.FullName, packageModule.Name));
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
            try
            {
                // A package with no modules has nothing to compare, so it gets the default
                // installation state.
                if(package.Manifest.Modules.Count == 0)
                {
                    return new InstallationState();
                }
                var moduleRepository = SystemManager.GetService<IModuleRepository>();

                // A package with the same id takes precedence over the checksum search: an older
                // installed version allows installation, and an equal or newer one blocks it.
                var installedPackage = GetInstalledPackage(package);
                if (installedPackage != null)
                {
                    if (installedPackage.Version < package.Manifest.Version)
                        return new InstallationState();
                    return new InstallationState
                    {
                        IsInstallable = false,
                        IsInstalled = false,
                        Message = "Already installed"
                    };
                }

                // Extracting the package to read its checksum takes place before any installed
                // package is inspected.
                var onlineIdentificationAttributes = GetOnlineIdentificationAttributes(package) as Application9400IdentificationAttributes;

                //////////////////////////////////////////////////////////////////////////
                // Search for equivalent content packages with equal identification attributes

                if (onlineIdentificationAttributes == null)
                {
                    return new InstallationState();
                }

                // Installed packages of the same content type are compared by the parameter
                // description checksum stored inside their files.
                foreach (var installedEquivalentPackage in moduleRepository.InstalledPackagesDictionary.PackageManifests)
                {
                    if (installedEquivalentPackage.Content.Equals(package.Manifest.Content))
                    {
                        // Only the first module of each installed package is inspected.
                        IPackageModule module = installedEquivalentPackage.Modules[0];
                        FileInfo installedFile = moduleRepository.GetModuleFile(installedEquivalentPackage, module.Name);

                        // Only files with the .LDP extension carry the properties read below; the
                        // comparison ignores letter case.
                        if (installedFile.Extension.ToUpperInvariant().Equals(".LDP"))
                        {
                            string additionalContentInformation;
                            string applParDescCheckSum;
                            try
                            {
                                LDP installedLDP = new LDP();
                                installedLDP.Open(installedFile.FullName, FileAccess.Read);
                                additionalContentInformation = installedLDP.GetProperty("AdditionalContentInformation");
                                applParDescCheckSum = installedLDP.GetProperty("ApplParDescCheckSum");
                                installedLDP.Close();
                            }
                            catch (Exception)
                            {
                                // An installed file that cannot be opened or read is skipped, so
                                // one damaged package does not stop the whole search.
                                continue;
                            }

                            // Only packages marked as 9400 parameter descriptions are compared;
                            // other content that happens to share the content type is ignored.
                            if (!string.IsNullOrEmpty(additionalContentInformation))
                                if (additionalContentInformation.Equals("ApplicationParameterDescription9400"))
                                {
                                    // An identical checksum blocks installation even when the name
                                    // or id differs.
                                    if (onlineIdentificationAttributes.ApplParDescCheckSum.Equals(applParDescCheckSum))
                                    {
                                        string errorMessage = string.Format(CultureSettings.Language, Resources.ApplParDesc9400WithIdenticalCheckSumAlreadyExists, installedEquivalentPackage.Name);
                                        return new InstallationState
                                        {
                                            IsInstalled = true,
                                            IsInstallable = false,
                                            PackageCompareType = PackageCompareType.Identical,
                                            Message = errorMessage,
                                            InstalledPackage = installedEquivalentPackage
                                        };
                                    }
                                }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is recorded in ErrorMessage and the package is then reported as not
                // installed, so the check never throws past this point.
                ErrorMessage = ex.Message;
            }

            return new InstallationState
            {
                IsInstalled = false
            };
        }

        /// <summary>
        /// Gets an installed package manifest from a package manifest.
        /// </summary>
        /// <param name="package">The package to get its installed manifest.</param>
        /// <returns>The installed package manifest.</returns>
        private IPackageManifest GetInstalledPackage(IPackage package)
        {
            // The first manifest whose id matches is returned; null means no package with this id
            // is installed.
            var moduleRepository = SystemManager.GetService<IModuleRepository>();

            foreach (var installedEquivalentPackage in moduleRepository.InstalledPackagesDictionary.PackageManifests)
            {
                if (installedEquivalentPackage.Id.Equals(package.Manifest.Id))
                {
                    return installedEquivalentPackage;
                }
            }

            return null;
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

            string tempPath;
            try
            {
                var moduleRepository = SystemManager.GetService<IModuleRepository>();
                // The temporary folder lives below the global installation folder; the application
                // data folder is used when no repository service is available.
                tempPath = moduleRepository != null
                    ? moduleRepository.GlobalInstallationFolder.FullName
                    : Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
            catch (InvalidOperationException)
            {
                tempPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
            var tempDirectory = new DirectoryInfo(Path.Combine(tempPath, "Temp"));

            if (!tempDirectory.Exists)
            {
                tempDirectory.Create();
            }

            var contentDirectory = new DirectoryInfo(Path.Combine(tempDirectory.FullName, "Application9400Install"));

            if (!contentDirectory.Exists)
            {
                contentDirectory.Create();
            }

            // This check comes after the temporary folders are created, so those folders may
            // remain even when null is returned.
            if (package.Manifest.Modules.Count == 0)
            {
                return null;
            }

            IPackageModule packageModule = package.Manifest.Modules[0];
            // The first module is extracted into a scratch folder only so its checksum property
            // can be read.
            var packageFile = PackageManager.ExtractModule(package, packageModule, contentDirectory);

            LDP packageLDP = new LDP();
            packageLDP.Open(packageFile.FullName, FileAccess.Read);
            string applParDescCheckSum = packageLDP.GetProperty("ApplParDescCheckSum");
            packageLDP.Close();
            // The scratch folder is deleted recursively once the checksum has been read; if
            // opening or reading fails, the exception propagates and the folder is left behind.
            contentDirectory.Delete(true);

            return new Application9400IdentificationAttributes(applParDescCheckSum);
        }

        /// <summary>
        /// Identification by parameter description checksum. It compares equal both to another
        /// instance with the same checksum and to a plain checksum string.
        /// </summary>
        internal class Application9400IdentificationAttributes : IOnlineIdentificationAttributes
        {
            public string ApplParDescCheckSum { get; }

            /// <inheritdoc />
            public Application9400IdentificationAttributes(string applParDescCheckSum)
            {
                ApplParDescCheckSum = applParDescCheckSum;
            }

            /// <inheritdoc />
            public override bool Equals(object obj)
            {
                if (obj is Application9400IdentificationAttributes identificationAttributes)
                {
                    // A null checksum throws NullReferenceException here and in GetHashCode.
                    return ApplParDescCheckSum.Equals(identificationAttributes.ApplParDescCheckSum);
                }

                if (obj is string otherChecksum)
                {
                    return ApplParDescCheckSum.Equals(otherChecksum);
                }
                return false;
            }

            /// <inheritdoc />
            public override int GetHashCode()
            {
                return ApplParDescCheckSum.GetHashCode();
            }

            /// <inheritdoc />
            public string GetAttributeText => ApplParDescCheckSum;
        }
        #endregion
        #endregion
    }
}
