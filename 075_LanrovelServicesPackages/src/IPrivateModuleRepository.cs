using System.Collections.Generic;
using System.IO;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Manages access to module files of a selection of modules.
  /// </summary>
  [Engineering.ServiceAttribute]
  [Engineering.SystemFacade]
  public interface IPrivateModuleRepository
  {
    /// <summary>
    /// Gets the package manifests.
    /// </summary>
    /// <value>
    /// The package manifests.
    /// </value>
    IEnumerable<IPackageManifest> PackageManifests
    {
      // Lists the packages added so far; Clear empties it and RemovePackage drops single entries.
      get;
    }

    /// <summary>
    /// Adds the package.
    /// </summary>
    /// <param name="packageFile">file which contains the package</param>
    /// <returns>a package manifest of the exported package</returns>
    IPackageManifest AddPackage(FileInfo packageFile);

    /// <summary>
    /// Clears this instance.
    /// </summary>
    void Clear();

    /// <summary>
    /// Determines whether this instance contains the specified package manifest.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <returns><c>true</c> if the package is contained; otherwise, <c>false</c>.</returns>
    bool Contains(IPackageManifest packageManifest);

    /// <summary>
    /// Gets the package module files.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <returns>The package module files.</returns>
    IEnumerable<FileInfo> GetPackageModuleFiles(IPackageManifest packageManifest);

    /// <summary>
    /// Gets the package module files.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <param name="predicate">The predicate.</param>
    /// <returns>The package module files.</returns>
    IEnumerable<FileInfo> GetPackageModuleFiles(IPackageManifest packageManifest, System.Predicate<IPackageModule> predicate);

    /// <summary>
    /// Removes the package.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    void RemovePackage(IPackageManifest packageManifest);
  }
}
