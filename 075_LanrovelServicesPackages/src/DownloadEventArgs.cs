using System;
using System.IO;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Arguments for the download events 
  /// </summary>
  public class DownloadEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DownloadEventArgs"/> class.
    /// </summary>
    /// <param name="serverAddress">The server address.</param>
    /// <param name="packageName">Name of the package.</param>
    /// <param name="progressPercentage">The progress percentage.</param>
    /// <param name="bytesReceived">The bytes received.</param>
    public DownloadEventArgs(string serverAddress, string packageName, int progressPercentage, long bytesReceived)
    {
      // This overload leaves DownloadedFile and Error null, which suits the starting and progress
      // events.
      this.ServerAddress = serverAddress;
      this.PackageName = packageName;
      // Stored without range checking, so a value outside 0 to 100 reaches handlers as given.
      this.ProgressPercentage = progressPercentage;
      this.BytesReceived = bytesReceived;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DownloadEventArgs"/> class.
    /// </summary>
    /// <param name="serverAddress">The server address.</param>
    /// <param name="packageName">Name of the package.</param>
    /// <param name="progressPercentage">The progress percentage.</param>
    /// <param name="bytesReceived">The bytes received.</param>
    /// <param name="downloadedFile">The downloaded file.</param>
    /// <param name="error">The error.</param>
    public DownloadEventArgs(string serverAddress, string packageName, int progressPercentage, long bytesReceived, FileInfo downloadedFile, Exception error)
    {
      // This overload also carries the result file and any error, so completion handlers can tell
      // success from failure by Error alone.
      this.ServerAddress = serverAddress;
      this.PackageName = packageName;
      this.ProgressPercentage = progressPercentage;
      this.BytesReceived = bytesReceived;
      // Either value may be null; nothing here requires exactly one of DownloadedFile and Error to
      // be set.
      this.DownloadedFile = downloadedFile;
      this.Error = error;
    }

    /// <summary>
    /// Gets the server address.
    /// </summary>
    /// <value>The server address.</value>
    public string ServerAddress
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the name of the package.
    /// </summary>
    /// <value>The name of the package.</value>
    public string PackageName
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the progress percentage.
    /// </summary>
    /// <value>The progress percentage.</value>
    public int ProgressPercentage
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the bytes received.
    /// </summary>
    /// <value>The bytes received.</value>
    public long BytesReceived
    {
      // A long, so counts above 2 GB of received data do not overflow.
      get;
      private set;
    }

    /// <summary>
    /// Gets the downloaded file.
    /// </summary>
    /// <value>The downloaded file.</value>
    public FileInfo DownloadedFile
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the download error.
    /// </summary>
    /// <value>The download error.</value>
    public Exception Error
    {
      get;
      private set;
    }
  }
}
