using System.IO;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages.Strategies
{
  /// <summary>
  /// Import module strategy interface
  /// </summary>
  public interface IImportModuleStrategy
  {
    /// <summary>
    /// Determines whether [is supported] [the specified import].
    /// </summary>
    /// <param name="import">The import.</param>
    /// <returns>
    ///   <c>true</c> if [is supported] [the specified import]; otherwise, <c>false</c>.
    /// </returns>
    bool IsSupported(FileInfo import);

    /// <summary>
    /// Gets a value indicating whether this instance is public.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is public; otherwise, <c>false</c>.
    /// </value>
    bool IsPublic
    {
      // GetImportStrategies(true) in the package manager filters on this flag.
      get;
    }

    /// <summary>
    /// Gets the display name of the strategy.
    /// </summary>
    /// <value>The display name.</value>
    string DisplayName
    {
      get;
    }

    /// <summary>
    /// Gets the file select text.
    /// </summary>
    /// <value>
    /// The file select text.
    /// </value>
    string ImportFileSelectText
    {
      get;
    }

    /// <summary>
    /// Gets import file pattern.
    /// </summary>
    /// <value>
    /// The import file pattern.
    /// </value>
    string ImportFilePattern
    {
      // A file dialog filter string; IsSupported still decides per file, so a match here is not
      // enough on its own.
      get;
    }

    /// <summary>
    /// Gets or sets the arguments as needed for the specific import strategy.
    /// </summary>
    /// <value>
    /// The args.
    /// </value>
    ModuleImportArgs Arguments
    {
      get;
      // Settable so callers can supply strategy-specific options before Import; a strategy may
      // ignore values it does not use.
      set;
    }

    /// <summary>
    /// Imports the import file into the package.
    /// </summary>
    /// <param name="package">The package.</param>
    /// <param name="importInfo">The import info.</param>
    /// <param name="forceImport">Normal the file only will be imported if the importer checked that the file will be accepted. You can allow the strategy to import the file if this check failes by setting this parameter to true.</param>
    /// <returns>
    /// import result
    /// </returns>
    IImportResult Import(IPackage package, FileInfo importInfo, bool forceImport);

    /// <summary>
    /// Gets a value indicating whether [contains module].
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    /// <param name="moduleInfo">The module info.</param>
    /// <returns><c>true</c> if [contains module] [the specified package manifest]; otherwise, <c>false</c>.</returns>
    bool ContainsModule(IPackageManifest packageManifest, FileInfo moduleInfo);

    /// <summary>
    /// Gets a value indicating whether this instance contains import files.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance contains import file; otherwise, <c>false</c>.
    /// </value>
    bool ContainsImportFile
    {
      // False means the strategy gathers data by other means, for example a gui, instead of a
      // selected file.
      get;
    }

    /// <summary>
    /// Gets the package file name proposal.
    /// </summary>
    /// <param name="moduleFile">The module file.</param>
    /// <returns>Package File Name proposal</returns>
    string GetPackageFileNameProposal(FileInfo moduleFile);
  }
}
