using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Installs modules into the module repository of client.
  /// </summary>
  [Engineering.ServiceAttribute]
  public interface IModuleRepository
  {
    /// <summary>
    /// Gets the installed packages.
    /// </summary>
    /// <value>The installed packages.</value>
    IPackageDictionary InstalledPackagesDictionary
    {
      // Dictionary of installed packages; GetInstalledPackagesDictionary(false) restricts to
      // vendor content packages only.
      get;
    }

    /// <summary>
    /// gets the installed packages from dictionary file
    /// </summary>
    /// <param name="allPackages">if true, get all packages otherwise only vendor content packages</param>
    /// <returns>a dictionary with the installed packages</returns>
    IPackageDictionary GetInstalledPackagesDictionary(bool allPackages);

    /// <summary>
    /// Gets the installable packages.
    /// </summary>
    /// <param name="dictionary">The package list to check against the installed packages.</param>
    /// <returns>List of installable packages.</returns>
    Lanrovel.Engineering.IReadOnlyCollection<IPackageManifest> GetInstallablePackages(IPackageDictionary dictionary);

    /// <summary>
    /// Gets the installable packages.
    /// </summary>
    /// <param name="packages">The packages to check against the installed packages.</param>
    /// <returns>List of installable packages.</returns>
    Lanrovel.Engineering.IReadOnlyCollection<IPackage> GetInstallablePackages(IEnumerable<IPackage> packages);

    /// <summary>
    /// Raised when content of this repository changes.
    /// </summary>
    event EventHandler InstalledPackagesChanged;

    /// <summary>
    /// Raised when package is about to be installed.
    /// </summary>
    event EventHandler<PackageInstallEventArgs> InstallingPackage;

    /// <summary>
    /// Determines whether a package can be installed
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <returns>
    ///   <c>true</c> if [can install] [the specified package manifest]; otherwise, <c>false</c>.
    /// </returns>
    bool CanInstall(IPackageManifest packageManifest);

    /// <summary>
    /// Installs the package file into the ModuleRepository.
    /// </summary>
    /// <param name="packageFile">Vendor Package file to install.</param>
    /// <param name="installationSource">The installation source.</param>
    /// <returns>An error message or null if installed successfully.</returns>
    string InstallPackage(FileInfo packageFile, string installationSource);

    /// <summary>
    /// Installs the package file into the ModuleRepository.
    /// </summary>
    /// <param name="packageFile">Vendor Package file to install.</param>
    /// <param name="updatePackageDictionaryFile">if set to <c>true</c> [update package dictionary file].</param>
    /// <param name="installationSource">The installation source.</param>
    /// <returns>An error message or null if installed successfully.</returns>
    string InstallPackage(FileInfo packageFile, bool updatePackageDictionaryFile, string installationSource);

    /// <summary>
    /// Installs the Vendor package.
    /// </summary>
    /// <param name="package">The package to install.</param>
    /// <param name="installationSource">The installation source.</param>
    /// <returns>An error message or null if installed successfully.</returns>
    string InstallPackage(IPackage package, string installationSource);

    /// <summary>
    /// Installs the Vendor package.
    /// </summary>
    /// <param name="package">The package to install.</param>
    /// <param name="updatePackageDictionaryFile">if set to <c>true</c> [update package dictionary file].</param>
    /// <param name="installationSource">The installation source.</param>
    /// <returns>An error message or null if installed successfully.</returns>
    string InstallPackage(IPackage package, bool updatePackageDictionaryFile, string installationSource);

    /// <summary>
    /// Removes the package installation.
    /// The location of the module depends on the configured path and the contentType.
    /// </summary>
    /// <param name="packages">packages to be removed</param>
    void RemovePackages(IEnumerable<IPackageManifest> packages);

    /// <summary>
    /// Removes the packages asynchronously.
    /// </summary>
    /// <param name="packages">The packages.</param>
    /// <param name="progress">The progress.</param>
    /// <returns>the already started task</returns>
    Task RemovePackagesAsync(IEnumerable<IPackageManifest> packages, IProgress<ProgressBase> progress);

    /// <summary>
    /// Removes the package installation.
    /// The location of the module depends on the configured path and the contentType.
    /// </summary>
    /// <param name="package">The package to be removed.</param>
    void RemovePackage(IPackageManifest package);

    /// <summary>
    /// Removes the package installation.
    /// </summary>
    /// <param name="packageId">The package id to be removed.</param>
    void RemovePackage(Guid packageId);

    /// <summary>
    /// Gets the global installation folder.
    /// </summary>
    DirectoryInfo GlobalInstallationFolder
    {
      get;
    }

    /// <summary>
    /// Gets the installation folder defined by this service.
    /// </summary>
    /// <param name="contentType">Name of the content type should be Ldcs.Lanrovel.Enum._02_m1_cd_contentType for modules with Lanrovel Extended Extension Architecture Feature (7700+ Controller Firmware).</param>
    /// <returns>The folder to use for the current users.</returns>
    /// <remarks>
    /// Use this function to retrieve the folder to install the modules into.
    /// </remarks>
    DirectoryInfo GetInstallationFolder(string contentType);

    /// <summary>
    /// Gets the module file of the specified package.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <param name="moduleName">Name of the module.</param>
    FileInfo GetModuleFile(IPackageManifest package, string moduleName);

    /// <summary>
    /// Prepares the package export.
    /// </summary>
    /// <param name="dictionary">The Dictionary.</param>
    /// <param name="packages">The packages.</param>
    /// <param name="destination">The destination.</param>
    /// <param name="exportFormat">The export format.</param>
    /// <returns>A list which needs to be filled by step between preparation and finish</returns>
    IPackageExportList PreparePackageExport(IPackageDictionary dictionary, IEnumerable<IPackageManifest> packages, DirectoryInfo destination, ExportFormat exportFormat);

    /// <summary>
    /// Exports the package.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <param name="packageFile">The package file.</param>
    /// <param name="dictionaryView">The repository's dictionary view.</param>
    void ExportPackage(IPackageManifest packageManifest, FileInfo packageFile, IPackageDictionaryView dictionaryView);

    /// <summary>
    /// Export Motor data exchange file for package manifest.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <param name="packageFile">The package file.</param>
    /// <param name="dictionaryView">The repository's dictionary view.</param>    
    void ExportMotorDataExchangeFile(IPackageManifest packageManifest, FileInfo packageFile, IPackageDictionaryView dictionaryView);

    /// <summary>
    /// Export ZIP package.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <param name="packageFile">The package file.</param>
    /// <param name="dictionaryView">The repository's dictionary view.</param>
    void ExportZipPackage(IPackageManifest packageManifest, FileInfo packageFile, IPackageDictionaryView dictionaryView);

    /// <summary>
    /// Gets the installation state of a vendor package.
    /// </summary>
    /// <param name="package">the package</param>
    /// <returns>the installation state</returns>
    InstallationState GetInstallationState(IPackage package);

    /// <summary>
    /// Gets the display name.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <returns>A user friendly name of the package.</returns>
    string GetDisplayName(IPackageManifest packageManifest);

    /// <summary>
    /// Installs a dictionary view.
    /// </summary>
    /// <param name="viewFile">the file containing the dictionary view</param>
    /// <returns>true if the view could be installed, false otherwise</returns>
    bool InstallPackageDictionaryView(FileInfo viewFile);

    /// <summary>
    /// Gets the package dictionary view file.
    /// </summary>
    /// <value>The package dictionary view file.</value>
    FileInfo PackageDictionaryViewFile
    {
      get;
    }

    /// <summary>
    /// Updates the package dictionary file.
    /// </summary>
    /// <remarks>
    /// This should only be done once after inital installation, after installation or after server download
    /// since all packages are copied to filesystem anyway and this is way faster than writing dictionary file
    /// with each installation.
    /// </remarks>
    void UpdatePackageDictionaryFile();

    /// <summary>
    /// Starts the prepare import.
    /// </summary>
    /// <param name="importDirectory">The import directory.</param>
    /// <param name="includeSubFolders">include in action all subfolders </param>
    /// <param name="onCompleteAction">The on complete action.</param>
    void StartPrepareImport(DirectoryInfo importDirectory, bool includeSubFolders, Action<IPrepareImportResult> onCompleteAction);
    
    /// <summary>
    /// Starts the prepare import.
    /// </summary>
    /// <param name="packagesZipFileInfo">The packages zip file info.</param>
    /// <param name="temporaryDirectory">the directory where the result temporary data should be unpacked to</param>
    /// <param name="onCompleteAction">The on complete action.</param>
    void StartPrepareImport(FileInfo packagesZipFileInfo, DirectoryInfo temporaryDirectory, Action<IPrepareImportResult> onCompleteAction);

    /// <summary>
    /// Cancels the prepare import.
    /// </summary>
    void CancelPrepareImport();

    /// <summary>
    /// Prepare the ZIP export.
    /// </summary>
    /// <param name="dictionary">The Dictionary.</param>
    /// <param name="packages">The packages.</param>
    /// <returns>A list which needs to be filled by step between preparation and finish</returns>
    IPackageExportList PrepareZipPackageExport(IPackageDictionary dictionary, IEnumerable<IPackageManifest> packages);

    /// <summary>
    /// Last step of the ZIP export.
    /// </summary>
    /// <param name="destinationFile">The destination zip file</param>
    /// <param name="isCancelled">True if export process was canceled</param>
    /// <param name="exportList">Provided previously using PrepareZipPackageExport and filled between prepare and finish</param>
    void FinishZipExport(FileInfo destinationFile, bool isCancelled, IPackageExportList exportList);
  }
}
