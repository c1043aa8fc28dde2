using System;
using System.Collections.Generic;
using System.IO;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;
using Lanrovel.Services.Packages.Strategies;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Creates, opens, loads and saves packages.
  /// </summary>
  [Engineering.ServiceAttribute]
  public interface IPackageManager
  {
    /// <summary>
    /// Creates the package.
    /// </summary>
    /// <returns>
    /// A new instance of IPackage.    
    /// </returns>
    IPackage CreatePackage();

    /// <summary>
    /// Creates the package and assigns the specified file.
    /// </summary>
    /// <param name="packageFile">The package file.</param>
    /// <returns><see cref="IPackage"/>.</returns>
    IPackage CreatePackage(FileInfo packageFile);

    /// <summary>
    /// Creates a package using fully specified manifest.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="version">The version.</param>
    /// <returns>A new instance of <see cref="IPackage"/>.    </returns>
    IPackage CreatePackage(Guid id, Version version);

    /// <summary>
    /// Opens a package.
    /// </summary>
    /// <param name="packageFile">The package file.</param>
    /// <returns>
    /// A new instance of IPackage.
    /// </returns>
    IPackage OpenPackage(FileInfo packageFile);

    /// <summary>
    /// Opens a package from a stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <returns>
    /// A new instance of IPackage.
    /// </returns>
    IPackage OpenPackage(Stream stream);

    ///<summary>
    /// Raised when a Vendor package cannot be opened.
    /// </summary>
    /// <remarks>
    /// In context of the vendor IDE only a user interaction subscribes to this event.
    /// If no subscription exists, per default an exception is thrown for invalid packages.
    /// For process environments like the package editor situation may be different.
    /// </remarks>
    event EventHandler<PackageErrorEventArgs> OpenPackageFailed;

    /// <summary>
    /// Saves the package.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <returns>
    /// The package file.
    /// </returns>
    FileInfo SavePackage(IPackage package);

    /// <summary>
    /// Saves the package to the specified folder tree. The proper path is generated according to the path configuration of the file system.
    /// </summary>
    /// <param name="package">The <see cref="IPackage"/>.</param>
    /// <param name="packageFolder">The package folder.</param>
    /// <returns>The saved file.</returns>
    FileInfo SavePackage(IPackage package, DirectoryInfo packageFolder);

    /// <summary>
    /// Saves the package in the specified folder. The file name in the specified file is used.
    /// </summary>
    /// <param name="package">The <see cref="IPackage"/>.</param>
    /// <param name="packageFolder">The package folder.</param>
    /// <param name="fileName">Name of the file.</param>
    /// <returns>The saved file.</returns>
    FileInfo SavePackage(IPackage package, DirectoryInfo packageFolder, string fileName);

    /// <summary>
    /// Saves the package in the specified folder. The file name in the specified file is used.
    /// </summary>
    /// <param name="package">The <see cref="IPackage"/>.</param>
    /// <param name="packageFolder">The package folder.</param>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="useSubdirectory">if set to <c>true</c> [use subdirectory].</param>
    /// <returns>
    /// The saved file.
    /// </returns>
    FileInfo SavePackage(IPackage package, DirectoryInfo packageFolder, string fileName, bool useSubdirectory);

    /// <summary>
    /// Raised when the package file exists already. The event handler may set the Handled flag to tell if file shall be overwritten.
    /// </summary>
    event EventHandler<SavePackageEventArgs> PackageFileExists;

    /// <summary>
    /// Adds the module.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <param name="fileInfo">The file info.</param>
    /// <param name="version">The version.</param>
    /// <returns>
    /// The <c>IPackageModule</c> or null if the module could not be added.
    /// </returns>
    IPackageModule AddModule(IPackage package, FileInfo fileInfo, Version version);

    /// <summary>
    /// Removes the module.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <param name="packageModule">The package module.</param>
    void RemoveModule(IPackage package, IPackageModule packageModule);

    /// <summary>
    /// Imports the file into the package.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <param name="importInfo">The import info.</param>
    /// <returns>
    /// import result
    /// </returns>
    IImportResult Import(IPackage package, FileInfo importInfo);

    /// <summary>
    /// Imports the file using the provided <see cref="IImportModuleStrategy"/>.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <param name="importInfo">The import info.</param>
    /// <param name="strategy">The strategy.</param>
    /// <returns>
    /// import result
    /// </returns>
    IImportResult Import(IPackage package, FileInfo importInfo, IImportModuleStrategy strategy);

    /// <summary>
    /// Imports the file into the package.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <param name="importInfo">The import info.</param>
    /// <param name="forceImport">if set to <c>true</c> [force import].</param>
    /// <returns>
    /// import result
    /// </returns>
    IImportResult Import(IPackage package, FileInfo importInfo, bool forceImport);

    /// <summary>
    /// Imports the file into the package.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <param name="importInfo">The import info.</param>
    /// <param name="forceImport">if set to <c>true</c> [force import].</param>
    /// <param name="strategy">The strategy.</param>
    /// <returns>
    /// import result
    /// </returns>
    IImportResult Import(IPackage package, FileInfo importInfo, bool forceImport, IImportModuleStrategy strategy);

    /// <summary>
    /// Imports the file into the package.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <param name="importInfo">The import info.</param>
    /// <param name="forceImport">if set to <c>true</c> [force import].</param>
    /// <param name="strategy">The strategy.</param>
    /// <param name="args">The arguments.</param>
    /// <returns>
    /// import result
    /// </returns>
    IImportResult Import(IPackage package, FileInfo importInfo, bool forceImport, IImportModuleStrategy strategy, ModuleImportArgs args);

    /// <summary>
    /// Determines whether a Vendor package contains a module.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <param name="moduleInfo">The module file to lookup.</param>
    /// <returns>
    /// 	<c>true</c> if [contains module] [the specified package manifest]; otherwise, <c>false</c>.
    /// </returns>
    bool ContainsModule(IPackageManifest packageManifest, FileInfo moduleInfo);

    /// <summary>
    /// Determines whether a Vendor package contains a module.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <param name="moduleInfo">The module file to lookup.</param>
    /// <param name="importModuleStrategy">Filename and CRC check strategy which should be applied to the file name</param>
    /// <returns>
    /// 	<c>true</c> if [contains module] [the specified package manifest]; otherwise, <c>false</c>.
    /// </returns>
    bool ContainsModule(IPackageManifest packageManifest, FileInfo moduleInfo, IImportModuleStrategy importModuleStrategy);

    /// <summary>
    /// Extracts the module file to the temp folder.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <param name="packageModule">The package module.</param>
    /// <param name="destinationFolder">The destination folder. Pass <see cref="DirectoryInfo"/> of current directory to extract into current folder </param>
    /// <returns>The module file.</returns>
    FileInfo ExtractModule(IPackage package, IPackageModule packageModule, DirectoryInfo destinationFolder);

    /// <summary>
    /// Gets the import strategies.
    /// </summary>
    /// <param name="publicOnly">if set to <c>true</c> [public only].</param>
    /// <returns>Available import module strategies.</returns>
    IEnumerable<IImportModuleStrategy> GetImportStrategies(bool publicOnly);

    /// <summary>
    /// Gets the import strategy.
    /// </summary>
    /// <param name="importInfo">The import info.</param>
    /// <returns>The found import strategy or null.</returns>
    IImportModuleStrategy GetImportStrategy(FileInfo importInfo);

    /// <summary>
    /// Gets the package file name proposal.
    /// </summary>
    /// <param name="moduleFile">The module file.</param>
    /// <returns>Package File Name proposal</returns>
    string GetPackageFileNameProposal(FileInfo moduleFile);

    /// <summary>
    /// Gets the vendor package file extension.
    /// </summary>
    /// <value>The vendor package file extension.</value>
    string PackageFileExtension
    {
      // Used when naming and filtering package files; keep it in step with
      // GetPackageFileNameProposal.
      get;
    }

    /// <summary>
    /// Calculates the hash value for a package file.
    /// </summary>
    /// <param name="packageFile">The package file.</param>
    /// <returns>The hash value or null.</returns>
    /// <remarks>
    /// The calculation differs from content hashes since packages only contain modules which
    /// make the difference in client contents.
    /// </remarks>
    IHashValue CalculateHash(FileInfo packageFile);

    /// <summary>
    /// Calculates the content hash for a vendor content packages file.
    /// </summary>
    /// <param name="packageFile">The package file.</param>
    /// <returns>The content hash value or null.</returns>
    string CalculateContentHash(FileInfo packageFile);

    /// <summary>
    /// Determines whether [is intern package] [the specified package manifest].
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <returns>
    ///   <c>true</c> if [is intern package] [the specified package manifest]; otherwise, <c>false</c>.
    /// </returns>
    bool IsInternalPackage(IPackageManifest packageManifest);

    /// <summary>
    /// Releases the Vendor package.
    /// </summary>
    /// <param name="package">the package</param>
    void ReleasePackage(IPackage package);

    /// <summary>
    /// Determines whether the package is still not released.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <returns>
    /// 	<c>true</c> if [is released] [the specified package manifest]; otherwise, <c>false</c>.
    /// </returns>
    bool IsReleased(IPackageManifest packageManifest);

    /// <summary>
    /// Gets the development import strategies.
    /// </summary>
    /// <value>The development import strategies.</value>
    ReadOnlyCollection<IDevelopmentImportStrategy> DevelopmentImportStrategies
    {
      get;
    }

    /// <summary>
    /// Gets the importable file extensions.
    /// </summary>
    /// <value>The file extensions collection.</value>
    IEnumerable<string> ImportableFileExtensions
    {
      get;
    }

    /// <summary>
    /// Converts to string.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <returns>Formatted string of given manifest.</returns>
    string ConvertToString(IPackageManifest packageManifest);

    /// <summary>
    /// Converts from string.
    /// </summary>
    /// <param name="value">A string representation of a package identification.</param>
    /// <returns>A package manifest of the string or null if the conversion failed.</returns>
    IPackageManifest ConvertFromString(string value);

    /// <summary>
    /// Releases the package.
    /// </summary>
    /// <param name="releaseConfigurationFile">The release configuration file.</param>
    /// <param name="packageFile">The package file.</param>
    /// <returns>Status of package release (<code>true</code> when release was successful)</returns>
    ReleaseResult ReleasePackage(FileInfo releaseConfigurationFile, FileInfo packageFile);
  }
}
