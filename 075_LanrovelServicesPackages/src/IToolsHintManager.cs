using Lanrovel.Engineering;
using System.Collections.Generic;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Service for checking tool hints
  /// </summary>
  [Engineering.ServiceAttribute]
  public interface IToolsHintManager
  {
    /// <summary>
    /// Gets or sets a value indicating whether [tools tab page was visted].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [tools tab page visted]; otherwise, <c>false</c>.
    /// </value>
    bool ToolsTabPageVisited
    {
      // Remembers whether the tools page was seen, so the new-tools hint can be dismissed after a
      // visit.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [packages tab page was visted].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [package tab page visted]; otherwise, <c>false</c>.
    /// </value>
    bool PackagesTabPageVisited
    {
      get;
      set;
    }

    /// <summary>
    /// Determines if there are new records in LanrovelToolHints.xml on the server
    /// </summary>
    /// <returns><c>true</c> if new tool hints are available; otherwise, <c>false</c>.</returns>
    bool IsToolsUpdateAvailable();
    /// <summary>
    /// Parses the hint file located on server
    /// </summary>
    /// <returns>Array of available tools based on server informations</returns>
    LanrovelToolHintsTool[] ReadServerHintFile();

    /// <summary>
    /// Retrieves list of tools to download
    /// </summary>
    /// <returns>List containing informations about tools to download</returns>
    IList<LanrovelToolHintsTool> RetrieveNewToolsList();

    /// <summary>
    /// Saves the server's checksum to the 'old' file
    /// </summary>
    void SaveServerChecksum();
  }
}
