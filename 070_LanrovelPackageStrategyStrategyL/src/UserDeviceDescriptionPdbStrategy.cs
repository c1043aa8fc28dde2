#region using

using System;
using System.IO;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;
using Lanrovel.PackageStrategy.StrategyLibrary.Properties;
using Lanrovel.Services.Packages;
using Lanrovel.SystemManagement.Utilities;
using NordeVo;

#endregion

namespace Lanrovel.PackageStrategy.StrategyLibrary
{
    /// <summary>
    ///     Strategy to add package of type UserDeviceDescriptionPdbStrategy in catalog mode
    /// </summary>
    [CLSCompliant(false)]
    public class UserDeviceDescriptionPdbStrategy : DefaultInstallStrategy
    {
        public override string Name => "UserDevicePdbStrategy";

        /// <summary>
        ///     Return the Name to show in the list view of package manager
        /// </summary>
        /// <returns></returns>
        public override string GetDisplayName(IPackageManifest packageManifest)
        {
            if (packageManifest == null)
            {
                return string.Empty;
            }
            return packageManifest.Name;
        }
        
        /// <summary>
        ///     Installing Module
        /// </summary>
        /// <param name="package">The instance of  IPackage.</param>
        /// <param name="packageModule">The instance of  IPackageModule.</param>
        /// <param name="moduleRepositoryRootFolder">The module repository root folder where the package is installed.</param>
        /// <returns></returns>
        public override FileInfo InstallModule(IPackage package, IPackageModule packageModule,
            DirectoryInfo moduleRepositoryRootFolder)
        {
            if (package == null)
            {
                throw new ArgumentNullException(nameof(package));
            }
            if (packageModule == null)
            {
                throw new ArgumentNullException(nameof(packageModule));
            }
            if (moduleRepositoryRootFolder == null)
            {
                throw new ArgumentNullException(nameof(moduleRepositoryRootFolder));
            }
            // The install path is root\Content\Id, for example root\UserDevices\<manifest GUID>.
            // This keeps packages of the same content type apart.
            DirectoryInfo packageContentInstallationPath =
                moduleRepositoryRootFolder.Combine(package.Manifest.Content).Combine(package.Manifest.Id.ToString());
            // The folder is created before extraction so that ExtractModule receives an existing
            // target.
            if (packageContentInstallationPath == null)
            {
                return null;
            }
            if (!packageContentInstallationPath.Exists)
            {
                packageContentInstallationPath.Create();
            }
            return PackageManager.ExtractModule(package, packageModule, packageContentInstallationPath);
        }
        public override void RemoveModule(IPackageManifest packageManifest, IPackageModule packageModule,
            DirectoryInfo moduleRepositoryRootFolder)
        {
            if (packageManifest == null)
            {
                throw new ArgumentNullException(nameof(packageManifest));
            }
            if (packageModule == null)
            {
                throw new ArgumentNullException(nameof(packageModule));
            }
            if (moduleRepositoryRootFolder == null)
            {
                throw new ArgumentNullException(nameof(moduleRepositoryRootFolder));
            }
            DirectoryInfo packageContentInstallationPath =
                moduleRepositoryRootFolder.Combine(packageManifest.Content).Combine(packageManifest.Id.ToString());
            // Packages installed before the GUID was added to the path live directly in
            // root\Content. In that fallback folder only the module file of this package is
            // deleted.
            if (!packageContentInstallationPath.Exists)
            {
                // this is for backward compatibility, because earlier the GUID was not part of path, we have to check both cases during uninstallation
                // GetModuleFile resolves to the same fallback folder.
                FileInfo legacyModuleFile = GetModuleFile(packageManifest, packageModule, moduleRepositoryRootFolder);
                if (legacyModuleFile.Exists)
                {
                    legacyModuleFile.Delete();
                }
                return;
            }

            packageContentInstallationPath.Delete(true);
        }
        public override FileInfo GetModuleFile(IPackageManifest packageManifest, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder)
        {
            if (packageManifest == null)
            {
                throw new ArgumentNullException(nameof(packageManifest));
            }
            if (packageModule == null)
            {
                throw new ArgumentNullException(nameof(packageModule));
            }
            if (moduleRepositoryRootFolder == null)
            {
                throw new ArgumentNullException(nameof(moduleRepositoryRootFolder));
            }
            DirectoryInfo packageContentInstallationPath = moduleRepositoryRootFolder.Combine(packageManifest.Content).Combine(packageManifest.Id.ToString());
            // The same fallback as in RemoveModule. The returned FileInfo may point to a file that
            // does not exist, and callers must check Exists.
            if (!packageContentInstallationPath.Exists)
            {
                // this is for backward compatibility, because earlier the GUID was not part of path, we have to check both cases
                packageContentInstallationPath = moduleRepositoryRootFolder.Combine(packageManifest.Content);
            }
            return new FileInfo(Path.Combine(packageContentInstallationPath.FullName, packageModule.Name));
        }

        /// <summary>
        ///  Identifies if the User Device Description is installed already in case of LXD and VARAN
        /// </summary>
        /// <param name="package">The Package to Install</param>
        /// <returns>The installation state of the package</returns>
        public override InstallationState GetInstallationState(IPackage package)
        {
            if (package == null)
            {
                throw new ArgumentNullException(nameof(package));
            }
            try
            {
                // The identification of the incoming package is built once and compared against
                // every installed package with the same content type. Its document name is read
                // lazily and cached, so extraction happens at most once.
                PdbOnlineIdentificationAttributes identification = (PdbOnlineIdentificationAttributes)GetOnlineIdentificationAttributes(package);
                foreach (var installedPackage in SystemManager.GetService<IModuleRepository>().InstalledPackagesDictionary.PackageManifests)
                {
                    // Only installed packages of the same content type are candidates; packages of
                    // other types are never reported as duplicates.
                    if (package.Manifest.Content.Equals(installedPackage.Content))
                    {
                        PdbOnlineIdentificationAttributes installedIdentification = GetIdentification(installedPackage);

                        if (identification.Equals(installedIdentification))
                        {
                            return new InstallationState
                            {
                                IsInstallable = false,
                                IsInstalled = true,
                                Message = string.Format(
                                    CultureSettings.Language,
                                    Resources.UserDeviceDescriptionAlreadyInstalledText,
                                    installedPackage.Name),
                                InstalledPackage = installedPackage
                            };
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorMessage = e.Message;
            }

            return new InstallationState
            {
                IsInstallable = true,
                IsInstalled = false
            };
        }

        /// <summary>
        ///  Gets the attributes that identify the User Device Description of the package
        /// </summary>
        /// <param name="package">The Package to Install</param>
        /// <returns>The identification attributes of the package</returns>
        public override IOnlineIdentificationAttributes GetOnlineIdentificationAttributes(IPackage package)
        {
            if (package == null)
            {
                throw new ArgumentNullException(nameof(package));
            }

            // A missing property stays null, which disables manifest-based comparison for this
            // package in Equals.
            string projectName = null;
            if (package.Manifest.Properties.Contains("ProjectName"))
            {
                projectName = package.Manifest.Properties["ProjectName"];
            }
            string swidB = null;
            if (package.Manifest.Properties.Contains("PDB_SWID_B"))
            {
                swidB = package.Manifest.Properties["PDB_SWID_B"];
            }

            return new PdbOnlineIdentificationAttributes(package, projectName, swidB);
        }
        
        private class PdbOnlineIdentificationAttributes : IOnlineIdentificationAttributes
        {
            private string lxdFileName;
            
            public PdbOnlineIdentificationAttributes(IPackage package, string projectName, string swidB)
            {
                Package = package;
                ProjectName = projectName;
                SwidB = swidB;
            }

            public PdbOnlineIdentificationAttributes(IPackageManifest packageManifest, string projectName, string swidB)
            {
                PackageManifest = packageManifest;
                ProjectName = projectName;
                SwidB = swidB;
            }

            private string ProjectName { get; }

            private string SwidB { get; }

            /// <summary>
            ///  Gets the name of the LXD by extrating it from the package.
            /// </summary>
            private string LxdFileName => lxdFileName ??
                                          (lxdFileName = Package != null
                                              ? GetLxdFileName(Package)
                                              : GetLxdFileName(PackageManifest));
            
            /// <summary>
            ///  Gets the package.
            /// </summary>
            private IPackage Package { get; }

            /// <summary>
            ///  Gets the package manifest.
            /// </summary>
            private IPackageManifest PackageManifest { get; }

            /// <summary>
            ///  Gets a value indicating whether this instance has manifest identification.
            /// </summary>
            private bool HasManifestIdentification => ProjectName != null && SwidB != null;

            /// <summary>
            /// Compares the identification attributes with those of another instance
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                // A null or foreign type is never equal, so the comparison is symmetric only
                // between two attribute objects of this type.
                PdbOnlineIdentificationAttributes objectToCompare = obj as PdbOnlineIdentificationAttributes;
                if (objectToCompare == null)
                {
                    return false;
                }

                // Project name plus SWID B wins only when both sides carry both; if either lacks
                // one, the comparison falls back to the main document name, so a package with
                // manifest data can still match one without it.
                if (HasManifestIdentification && objectToCompare.HasManifestIdentification)
                {
                    return ProjectName.Equals(objectToCompare.ProjectName) && SwidB.Equals(objectToCompare.SwidB);
                }

                // Two packages whose main document cannot be read are never equal, even though
                // both names are null.
                if (LxdFileName != null && objectToCompare.LxdFileName != null &&
                    LxdFileName.Equals(objectToCompare.LxdFileName))
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// The hash mirrors the two paths of Equals. Two objects that are equal by document
            /// name but differ in whether they carry manifest data can still hash differently.
            /// </summary>
            public override int GetHashCode()
            {
                if (HasManifestIdentification)
                {
                    return ProjectName.GetHashCode() + SwidB.GetHashCode();
                }

                if (LxdFileName != null)
                {
                    return LxdFileName.GetHashCode();
                }

                // An object with neither manifest data nor a readable document cannot be hashed,
                // so such an object must not be used as a dictionary or set key.
                throw new NotSupportedException("Invalid object state");
            }

            /// <summary>
            /// Get the file name of the LXD by extracting it from the package.
            /// </summary>
            /// <param name="package">The package.</param>
            /// <returns></returns>
            private static string GetLxdFileName(IPackage package)
            {
                DirectoryInfo importDirectory = null;

                try
                {
                    // The package is unpacked into GlobalInstallationFolder\Temp\Import only to
                    // read its main document name, and the folder is deleted again in the finally
                    // block.
                    DirectoryInfo tempDirectory =
                        SystemManager.GetService<IModuleRepository>().GlobalInstallationFolder.Combine("Temp");
                    if (!tempDirectory.Exists)
                    {
                        tempDirectory.Create();
                    }

                    importDirectory = tempDirectory.Combine("Import");
                    if (!importDirectory.Exists)
                    {
                        importDirectory.Create();
                    }

                    var packageManager = SystemManager.GetService<IPackageManager>();
                    // Only the first module is examined. A package without modules throws here,
                    // and the catch turns that into a null name.
                    var module = package.Manifest.Modules[0];
                    var ldpFile = packageManager.ExtractModule(package, module, importDirectory);

                    return GetDocumentName(ldpFile);
                }
                catch
                {
                    return null;
                }
                finally
                {
                    // Deleting the whole Import folder also removes anything else left there.
                    // importDirectory stays null if creating Temp failed, so nothing is deleted in
                    // that case.
                    importDirectory?.Delete(true);
                }
            }

            /// <summary>
            /// Get the file name of the LXD from the installed module file.
            /// </summary>
            /// <param name="packageManifest">The package manifest.</param>
            /// <returns></returns>
            private static string GetLxdFileName(IPackageManifest packageManifest)
            {
                var moduleRepository = SystemManager.GetService<IModuleRepository>();
                var module = packageManifest.Modules[0];
                var ldpFile = moduleRepository.GetModuleFile(packageManifest, module.Name);
                // Only .LDP files are opened. Installed modules of any other type give no document
                // name, and the comparison is case-insensitive, so ".ldp" also matches.
                if (!ldpFile.Extension.ToUpperInvariant().Equals(".LDP"))
                {
                    return null;
                }

                return GetDocumentName(ldpFile);
            }

            /// <summary>
            /// Gets the name of the document.
            /// </summary>
            /// <param name="ldpFile">The ldp file.</param>
            /// <returns></returns>
            private static string GetDocumentName(FileSystemInfo ldpFile)
            {
                LDP ldp = new LDP();
                ldp.Open(ldpFile.FullName, FileAccess.Read);
                // The archive is closed before the result is inspected. If Open or
                // GetMainDocumentNames throws, Close is skipped.
                var documentNames = ldp.GetMainDocumentNames();
                ldp.Close();
                if (documentNames.Count > 0)
                {
                    // With several main documents, only the first decides identity.
                    return documentNames[0];
                }

                return null;
            }

            /// <summary>
            /// With missing values the text still contains the separator, for example ", " when
            /// both are null.
            /// </summary>
            public string GetAttributeText => ProjectName + ", " + SwidB;
        }

        /// <summary>
        /// Get the information for PDB comparison from manifest.
        /// </summary>
        /// <param name="packageManifest">The package manifest.</param>
        /// <returns></returns>
        private static PdbOnlineIdentificationAttributes GetIdentification(IPackageManifest packageManifest)
        {
            string projectName = null;
            if (packageManifest.Properties.Contains("ProjectName"))
            {
                projectName = packageManifest.Properties["ProjectName"];
            }
            string swidB = null;
            if (packageManifest.Properties.Contains("PDB_SWID_B"))
            {
                swidB = packageManifest.Properties["PDB_SWID_B"];
            }

            return new PdbOnlineIdentificationAttributes(packageManifest, projectName, swidB);
        }
        
    }
}
