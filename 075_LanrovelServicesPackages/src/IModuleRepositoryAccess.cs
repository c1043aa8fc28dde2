using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Access to the ModuleRepository.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "API content repository cannot be understood as collection.")]
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The service must have a bunch of dependencies.")]
  [Engineering.ServiceAttribute]
  public interface IModuleRepositoryAccess
  {
    /// <summary>
    /// Gets all installed vendor packages dictionary file.
    /// </summary>
    IPackageDictionary InstalledPackagesDictionary
    {
      // Unlike ContentHashList, this covers all installed vendor packages, not only content
      // packages.
      get;
    }

    /// <summary>
    /// Gets the installed packages.
    /// </summary>
    /// <param name="content">The content.</param>
    /// <returns>List of installed vendor packages.</returns>
    IReadOnlyCollection<IPackageManifest> GetInstalledPackages(string content);

    /// <summary>
    /// Raised when content of this repository changes.
    /// </summary>
    event EventHandler InstalledPackagesChanged;

    /// <summary>
    /// Gets the all installed modules.
    /// </summary>
    ReadOnlyCollection<FileInfo> GetModules(string pattern);

    /// <summary>
    /// Gets the all installed modules.
    /// </summary>
    /// <param name="pattern">The pattern searched within the installed modules.</param>
    /// <param name="packageFilter">Use the package filter to filter packages having a corresponding module to be returned.</param>
    ReadOnlyCollection<FileInfo> GetModules(string pattern, Predicate<IPackageManifest> packageFilter);

    /// <summary>
    /// Gets the all installed modules.
    /// </summary>
    /// <param name="pattern">The pattern.</param>
    /// <param name="content">The content.</param>
    /// <returns>List of all installed modules. An empty list if no module was found.</returns>
    ReadOnlyCollection<FileInfo> GetModules(string pattern, string content);

    /// <summary>
    /// Gets the all installed modules.
    /// </summary>
    /// <param name="pattern">The pattern searched within the installed modules.</param>
    /// <param name="content">The content.</param>
    /// <param name="packageFilter">Use the package filter to filter packages having a corresponding module to be returned.</param>
    ReadOnlyCollection<FileInfo> GetModules(string pattern, string content, Predicate<IPackageManifest> packageFilter);

    /// <summary>
    /// Gets the modules filtered by specified filter.
    /// </summary>
    /// <param name="moduleFilter">The module filter.</param>
    ReadOnlyCollection<FileInfo> GetModules(Predicate<IPackageModule> moduleFilter);

    /// <summary>
    /// Gets the modules filtered by specified filter.
    /// </summary>
    /// <param name="packageManifest">The package mainifest.</param>
    /// <param name="moduleFilter">The module filter.</param>
    ReadOnlyCollection<FileInfo> GetModules(IPackageManifest packageManifest, Predicate<IPackageModule> moduleFilter);

    /// <summary>
    /// Gets the content hash list of vendor content packages only.
    /// </summary>
    /// <value>The content hash list.</value>
    IHashValueList ContentHashList
    {
      // Covers vendor content packages only, so other installed packages do not change these
      // hashes.
      get;
    }

    /// <summary>
    /// Gets a package dictionary view describing the specified packages.
    /// </summary>
    /// <param name="packages">The packages.</param>
    /// <returns>The <see cref="IPackageDictionaryView"/>.</returns>
    IPackageDictionaryView GetPackageDictionaryView(IReadOnlyCollection<IPackageManifest> packages);

    /// <summary>
    /// Gets the package manifest defined in its accompanying file.
    /// </summary>
    /// <param name="moduleInfo">Installed module file.</param>
    /// <returns>The Vendor module manifest</returns>
    IPackageManifest GetPackageManifest(FileSystemInfo moduleInfo);
  }
}
