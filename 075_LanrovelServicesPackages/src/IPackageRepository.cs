using System.Collections.Generic;
using System.IO;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Service for loading and updating package repositories.
  /// </summary>
  [Engineering.ServiceAttribute]
  public interface IPackageRepository
  {
    /// <summary>
    /// Determines whether package dictionary file exists in server folder
    /// </summary>
    /// <param name="folder">The subfolder of server (Vendor_Package or PortableOSD_Package).</param>
    /// <returns>
    ///   <c>true</c> if [is server dictionary file exists] [the specified folder]; otherwise, <c>false</c>.
    /// </returns>
    bool DictionaryExists(DirectoryInfo folder);
    
    /// <summary>
    /// Creates the dictionary.
    /// </summary>
    /// <returns>
    /// A new instance of <see cref="IPackageRepositoryDictionary"/>.
    /// </returns>
    IPackageRepositoryDictionary CreateDictionary();

    /// <summary>
    /// Creates the dictionary.
    /// </summary>
    /// <param name="folder">The folder.</param>
    /// <returns>A new instance of <see cref="IPackageRepositoryDictionary"/>.</returns>
    IPackageRepositoryDictionary CreateDictionary(DirectoryInfo folder);

    /// <summary>
    /// Reads the dictionary.
    /// </summary>
    /// <param name="dictionaryFile">The dictionary file.</param>
    /// <param name="contentFolder">The vendor content folder.</param>
    /// <returns>A new instance of <see cref="IPackageRepositoryDictionary"/>.</returns>
    IPackageRepositoryDictionary ReadDictionary(FileInfo dictionaryFile, string contentFolder);

    /// <summary>
    /// Loads the dictionary from a folder tree.
    /// </summary>
    /// <param name="folder">The folder.</param>
    /// <returns>The repository.</returns>
    IPackageRepositoryDictionary LoadDictionary(DirectoryInfo folder);

    /// <summary>
    /// Updates a dictionary from a folder tree.
    /// </summary>
    /// <param name="folder">The folder.</param>
    /// <returns>The repository.</returns>
    IPackageRepositoryDictionary UpdateDictionaryFromFolder(DirectoryInfo folder);

    /// <summary>
    /// Updates the dictionary from a specific collection of package files.
    /// </summary>
    /// <param name="dictionaryFile">The dictionary file.</param>
    /// <param name="packageFiles">The package files.</param>
    /// <returns>The updated repository.</returns>
    IPackageRepositoryDictionary UpdateDictionary(FileInfo dictionaryFile, IEnumerable<FileInfo> packageFiles);

    /// <summary>
    /// Adds the specified package file to the repository.
    /// </summary>
    /// <param name="repositoryDictionary">The dictionaryent content.</param>
    /// <param name="packageFile">The package file.</param>
    void AddPackage(IPackageRepositoryDictionary repositoryDictionary, FileInfo packageFile);

    /// <summary>
    /// Adds the specified to the repository. Does not check if there's already a package file.
    /// </summary>
    /// <param name="repositoryDictionary">The repository dictionary.</param>
    /// <param name="package">The package.</param>
    /// <param name="fileName">Name of the file.</param>
    void AddPackage(IPackageRepositoryDictionary repositoryDictionary, IPackage package, string fileName);

    /// <summary>
    /// Gets the package file.
    /// </summary>
    /// <param name="repositoryDictionary">The repository dictionaryent.</param>
    /// <param name="identification">The identification.</param>
    /// <returns>The package file or null.</returns>
    FileInfo GetPackageFile(IPackageRepositoryDictionary repositoryDictionary, IPackageManifest identification);

    /// <summary>
    /// Writes a repository dictionary into the specified folder.
    /// </summary>
    /// <param name="repositoryDictionary">The repository dictionary.</param>
    /// <param name="dictionaryDirectory">The dictionary directory.</param>
    void WriteDictionary(IPackageRepositoryDictionary repositoryDictionary, DirectoryInfo dictionaryDirectory);

    /// <summary>
    /// The result file names when the repository dictionary is persisted in a folder.
    /// </summary>
    string DictionaryFileName
    {
      get;
    }

    /// <summary>
    /// Gets the name of the dictionary hash file.
    /// </summary>
    /// <value>The name of the dictionary hash file.</value>
    string DictionaryHashFileName
    {
      get;
    }

    /// <summary>
    /// Gets the name of the dictionary view file.
    /// </summary>
    /// <value>The name of the dictionary view file.</value>
    string DictionaryViewFileName
    {
      get;
    }

    /// <summary>
    /// Merges the specified dictionaries. The content of dictionary2 will be added to dictionary1.
    /// </summary>
    /// <param name="dictionary1">The destination.</param>
    /// <param name="dictionary2">The source.</param>
    void MergeDictionaries(IPackageRepositoryDictionary dictionary1, IPackageRepositoryDictionary dictionary2);
  }
}
