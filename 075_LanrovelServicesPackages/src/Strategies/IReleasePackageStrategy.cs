using System.IO;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages.Strategies
{
  /// <summary>
  /// Release package strategy interface
  /// </summary>
  public interface IReleasePackageStrategy
  {
    /// <summary>
    /// Determines whether [is supported] [the specified release configuration file].
    /// </summary>
    /// <param name="releaseConfigurationFile">The release configuration file.</param>
    /// <returns>
    ///   <c>true</c> if [is supported] [the specified release configuration file]; otherwise, <c>false</c>.
    /// </returns>
    bool IsSupported(FileInfo releaseConfigurationFile);

    /// <summary>
    /// Releases the specified release configuration file.
    /// </summary>
    /// <param name="releaseConfigurationFile">The release configuration file.</param>
    /// <param name="packageFile">The package file.</param>
    /// <returns>Result of packing</returns>
    ReleaseResult Release(FileInfo releaseConfigurationFile, FileInfo packageFile);
  }
}
