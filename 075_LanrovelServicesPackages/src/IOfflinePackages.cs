using System.IO;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Service for verifications concerning OfflinePackages data.
  /// </summary>
  [Engineering.ServiceAttribute]
  public interface IOfflinePackages
  {
    /// <summary>
    /// Determines whether [is in offline packages file] [the specified package manifest].
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <returns>
    ///   <c>true</c> if [is in offline packages file] [the specified package manifest]; otherwise, <c>false</c>.
    /// </returns>
    bool IsOfflinePackage(IPackageManifest packageManifest);

    /// <summary>
    /// Determines whether the specified file is an OfflinePackages file.
    /// </summary>
    /// <param name="file">The file.</param>
    /// <returns>
    ///   <c>true</c> if [is offline packages file] [the specified file]; otherwise, <c>false</c>.
    /// </returns>
    bool IsOfflinePackagesFile(FileSystemInfo file);

    /// <summary>
    /// Gets the offline packages file version.
    /// </summary>
    /// <param name="file">The file.</param>
    /// <returns>the version of the offline packages file</returns>
    System.Version GetOfflinePackagesFileVersion(FileSystemInfo file);

    /// <summary>
    /// Gets the signature data of the offline packages file.
    /// </summary>
    /// <param name="offlinePackagesFile">The offline packages file.</param>
    /// <returns>the signature of the OfflinePackages file</returns>
    /// <exception cref="System.ArgumentNullException">offlinePackagesFile</exception>
    string GetSignatureData(FileInfo offlinePackagesFile);
  }
}
