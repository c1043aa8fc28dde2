using System;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Event args for the downloader tool state.
  /// </summary>
  public class DownloadManagerToolsStateEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DownloadManagerToolsStateEventArgs"/> class.
    /// </summary>
    /// <param name="toolsState">Current state of the tools.</param>
    public DownloadManagerToolsStateEventArgs(ToolsState toolsState)
    {
      // Holds only the new tools state; None means no connection to the tools hint server, not an
      // absent value.
      this.ToolsState = toolsState;
    }

    /// <summary>
    /// Gets the tools state of the downloader.
    /// </summary>
    public ToolsState ToolsState
    {
      get;
      private set;
    }
  }
}
