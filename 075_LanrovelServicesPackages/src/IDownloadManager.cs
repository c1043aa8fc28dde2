using System;
using System.IO;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Downloader service.
  /// </summary>
  [Engineering.ServiceAttribute]
  public interface IDownloadManager
  {
    /// <summary>
    /// Gets state of client connection.
    /// </summary>
    /// <value>
    /// Connected state.
    /// </value>
    bool Connected
    {
      // Reports the client connection only; it says nothing about whether installed content is
      // current.
      get;
    }

    /// <summary>
    /// Gets the state of the download manager.
    /// </summary>
    DownloadState State
    {
      get;
    }

    /// <summary>
    /// Gets tools hint state of download manager.
    /// </summary>
    ToolsState ToolState 
    {
      // Separate from State because tool hints and packages are checked against their own servers
      // and can differ.
      get; 
    }

    /// <summary>
    /// Gets the server content hash file name.
    /// </summary>
    /// <value>The content hash file name.</value>
    string ServerContentHashFileName
    {
      get;
    }

    /// <summary>
    /// Gets the installed content hash file name.
    /// </summary>
    /// <value>The installed content hash file name.</value>
    string InstalledContentHashFileName
    {
      get;
    }

    /// <summary>
    /// Download hash file.
    /// </summary>
    void DownloadHash();

    /// <summary>
    /// Resets the hash value to installed value.
    /// </summary>
    void ResetHash();

    /// <summary>
    /// Downloads package dictionary.
    /// </summary>
    void DownloadPackageDictionaryAsync();

    /// <summary>
    /// Downloads a file asynchron.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    void DownloadFileAsync(string fileName);

    /// <summary>
    /// Downloads the specified package.
    /// </summary>
    /// <param name="dictionary">The dictionary.</param>
    /// <param name="manifest">The manifest.</param>
    /// <returns>Local path to downloaded file.</returns>
    FileInfo DownloadPackage(IPackageRepositoryDictionary dictionary, IPackageManifest manifest);

    /// <summary>
    /// Gets or sets a value indicating whether to search for updates.
    /// </summary>
    /// <value>
    /// <c>true</c> if updates shall be searched; otherwise, <c>false</c>.
    /// </value>
    bool SearchForUpdates
    {
      // Turning this off stops update searches but does not clear an already reported state.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the server address.
    /// </summary>
    /// <value>
    /// The server address.
    /// </value>
    string ServerAddress
    {
      get;
      set;
    }

    /// <summary>
    /// Resets the server address to default.
    /// </summary>
    void ResetServerAddress();

    /// <summary>
    /// Gets or sets a value indicating whether to install automatically or not.
    /// </summary>
    /// <value>
    /// <c>true</c> if shall install automatically; otherwise, <c>false</c>.
    /// </value>
    bool InstallAutomatically
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether to automatically install based on the actual state. True if the latest version of installed packages is also reflected on the key.
    /// </summary>
    /// <value>
    ///   <c>true</c> if shall automatically based on the actual state; otherwise, <c>false</c>.
    /// </value>
    bool ActualStateInstallAutomatically
    {
      // Only meaningful together with automatic installation; true also requires the latest
      // installed version to be reflected on the key.
      get;
      set;
    }

    /// <summary>
    /// Raised when downloading starts.
    /// </summary>
    event EventHandler<DownloadEventArgs> DownloadStarting;

    /// <summary>
    /// Raised for each change of download progress.
    /// </summary>
    event EventHandler<DownloadEventArgs> DownloadProgressChanged;

    /// <summary>
    /// Raised by successful completion of download.
    /// </summary>
    event EventHandler<DownloadEventArgs> DownloadCompleted;

    /// <summary>
    /// Raised by successful completion of content download.
    /// </summary>
    event EventHandler<DownloadContentEventArgs> DownloadContentCompleted;

    /// <summary>
    /// Raised when the <see cref="P:State"/> changes.
    /// </summary>
    event EventHandler<DownloadManagerStateEventArgs> StateChanged;

    /// <summary>
    /// Raised when tools state changes.
    /// </summary>
    event EventHandler<DownloadManagerToolsStateEventArgs> ToolsStateChanged;

    /// <summary>
    /// Raised when the vendor content packages states may have changed
    /// </summary>
    event EventHandler OptionsChanged;

    /// <summary>
    /// Clears a temporary folder.
    /// </summary>
    void ClearTempFolder();

    /// <summary>
    /// Sets the default server hash value.
    /// </summary>
    /// <param name="hashFile">The hash file.</param>
    void SetDefaultServerHashValue(FileInfo hashFile);

    /// <summary>
    /// Sets the default server hash value.
    /// </summary>
    /// <param name="hashValue">The hash value.</param>
    void SetDefaultServerHashValue(IHashValue hashValue);

    /// <summary>
    /// Gets the server addresses.
    /// </summary>
    IReadOnlyCollection<string> ServerAddresses
    {
      get;
    }

    /// <summary>
    /// Gets the temporary folder.
    /// </summary>
    DirectoryInfo TempFolder
    {
      get;
    }

    /// <summary>
    /// Gets the tool hints file watcher.
    /// </summary>
    FileSystemWatcher ToolHintsFileWatcher
    {
      // Exposed so callers can react when the local tool hints file changes on disk.
      get;
    }
    
    /// <summary>
    /// Downloads the tool hint file.
    /// </summary>
    void DownloadToolHintFile();

    /// <summary>
    /// Downloads the tools hint file async.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    void DownloadToolsHintFileAsync(string fileName);
  }

  /// <summary>
  /// Download state for down
  /// </summary>
  public enum DownloadState
  {
    /// <summary>
    /// New packages are available
    /// </summary>
    NewPackagesAvailable,
    
    /// <summary>
    /// Current installation is most recent
    /// </summary>
    PackagesInstalled,

    /// <summary>
    /// Maintenance on package server has been started
    /// </summary>
    Maintenance,
  }

  /// <summary>
  /// State for tool hints download
  /// </summary>
  public enum ToolsState
  {
    /// <summary>
    /// New tools hints are available
    /// </summary>
    NewToolsAvailable,

    /// <summary>
    /// Installed tools hints are up to date
    /// </summary>
    ToolsInstalled,

    /// <summary>
    /// Maintenance on tools hint server has been started
    /// </summary>
    Maintenance,

    /// <summary>
    /// No connection to the tools hint server
    /// </summary>
    None
  }
}
