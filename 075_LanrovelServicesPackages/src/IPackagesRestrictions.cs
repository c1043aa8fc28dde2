using System.IO;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Packages restrictions enumeration.
  /// </summary>
  public enum PackageRestriction
  {
    /// <summary>
    /// No restrictions available for this package.
    /// </summary>
    None,

    /// <summary>
    /// Packages unusable restriction
    /// </summary>
    Unusable,

    /// <summary>
    /// Packages deleted restriction
    /// </summary>
    Deleted,
  }

  /// <summary>
  /// Service for checking packages restrictions.
  /// </summary>
  [Engineering.ServiceAttribute]
  public interface IPackagesRestrictions
  {
    /// <summary>
    /// Gets the filtered dictionary.
    /// </summary>
    /// <param name="dictionary">The dictionary.</param>
    /// <returns>The filtered dictionary.</returns>
    IPackageDictionary GetFilteredDictionary(IPackageDictionary dictionary);

    /// <summary>
    /// Gets the package restriction for a specific package.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <returns>The package restriction for the given package.</returns>
    PackageRestriction GetPackageRestriction(IPackageManifest packageManifest);

    /// <summary>
    /// Determines whether the specified file is an PackagesRestrictions file.
    /// </summary>
    /// <param name="file">The file.</param>
    /// <returns>
    ///   <c>true</c> if the specified file is a PackagesRestrictions file; otherwise, <c>false</c>.
    /// </returns>
    bool IsPackagesRestrictionsFile(FileSystemInfo file);

    /// <summary>
    /// Gets the packages restrictions file version.
    /// </summary>
    /// <param name="file">The file.</param>
    /// <returns><see cref="System.Version"/> of the packages restrictions file or null if the specified file is not a packages restrictions file.</returns>
    System.Version GetPackagesRestrictionsFileVersion(FileSystemInfo file);

    /// <summary>
    /// Raised when the packages restrictions have been changed.
    /// </summary>
    event System.EventHandler PackagesRestrictionsChanged;
  }
}
