using System.IO;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages.Strategies
{
  /// <summary>
  /// Interface for strategy how to install Vendor packages from ModuleRepository.
  /// </summary>
  public interface IInstallPackageStrategy
  {
    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    string Name
    {
      // A stable key for the strategy, unlike GetDisplayName, which depends on the package.
      get;
    }

    /// <summary>
    /// Gets the display name.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <returns>The display name.</returns>
    string GetDisplayName(IPackageManifest packageManifest);

    /// <summary>
    /// Installs into root folder.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <param name="packageModule">The package module.</param>
    /// <param name="moduleRepositoryRootFolder">The module repository root folder.</param>
    /// <returns>The module file.</returns>
    FileInfo InstallModule(IPackage package, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder);

    /// <summary>
    /// Removes a module file from repository.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <param name="packageModule">The package module.</param>
    /// <param name="moduleRepositoryRootFolder">The module repository root folder.</param>
    void RemoveModule(IPackageManifest packageManifest, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder);

    /// <summary>
    /// Gets the module file.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <param name="packageModule">The package module.</param>
    /// <param name="moduleRepositoryRootFolder">The module repository root folder.</param>
    /// <returns>Installed module file if installed, otherwise null.</returns>
    FileInfo GetModuleFile(IPackageManifest packageManifest, IPackageModule packageModule, DirectoryInfo moduleRepositoryRootFolder);

    /// <summary>
    /// Gets the installation state.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <returns>The <see cref="InstallationState"/>.</returns>
    InstallationState GetInstallationState(IPackage package);

    /// <summary>
    /// Gets the online identification attributes.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <returns>The <see cref="IOnlineIdentificationAttributes"/>.</returns>
    IOnlineIdentificationAttributes GetOnlineIdentificationAttributes(IPackage package);

    /// <summary>
    /// Gets the last error message.
    /// </summary>
    string ErrorMessage
    {
      get;
    }

    /// <summary>
    /// Updates the view nodes.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <param name="viewNodes">The view nodes.</param>
    void UpdateViewNodes(IPackageManifest packageManifest, IReadOnlyCollection<IViewNode> viewNodes);

    /// <summary>
    /// Blocks ambiguities before installation checks.
    /// </summary>
    /// <param name="candidates">The candidates.</param>
    /// <returns>A selection of installable packages and all other (not blocked package manifests).</returns>
    System.Tuple<System.Collections.Generic.IList<IImportFileSupplement>, System.Collections.Generic.IList<IImportFileSupplement>> BlockAmbiguitiesBeforeInstallationChecks(System.Collections.Generic.IList<IImportFileSupplement> candidates);

    /// <summary>
    /// Supports the blocking ambiguities check for the specified package manifest.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <returns><c>true</c> if strategy can check a special package manifest; otherwise, <c>false</c>.</returns>
    bool SupportsBlockingAmbiguitiesBeforeInstallationCheck(IPackageManifest packageManifest);
  }
}
