using System.IO;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Service to create, open and connect a dictionary view
  /// </summary>
  [Engineering.ServiceAttribute]
  public interface IRepositoryView
  {
    /// <summary>
    /// Creates an empty dictionary view.
    /// </summary>
    /// <returns>an empty dictionary view</returns>
    IPackageDictionaryView CreateView();

    /// <summary>
    /// Loads a dictionary view from file.
    /// </summary>
    /// <param name="viewFile">The file which contains the view.</param>
    /// <returns>The loaded dictionary view.</returns>
    IPackageDictionaryView LoadView(FileInfo viewFile);

    /// <summary>
    /// Sets the package dictionary.
    /// </summary>
    /// <param name="view">The view.</param>
    /// <param name="packages">The packages.</param>
    void SetPackageDictionary(IPackageDictionaryView view, IReadOnlyCollection<IPackageManifest> packages);
  }
}
