using System;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Event args for the downloader state.
  /// </summary>
  public class DownloadManagerStateEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DownloadManagerStateEventArgs"/> class.
    /// </summary>
    /// <param name="state">The state.</param>
    public DownloadManagerStateEventArgs(DownloadState state)
    {
      // Handlers get the new state; the previous one is not carried, so a consumer that needs a
      // transition must remember it itself.
      this.State = state;
    }

    /// <summary>
    /// Gets the state of the downloader.
    /// </summary>
    /// <value>The state.</value>
    public DownloadState State
    {
      get;
      private set;
    }
  }
}
