using System;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Event arguments for error information related to packages handling.
  /// </summary>
  public class PackageErrorEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PackageErrorEventArgs"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="packageFileName">Name of the package file.</param>
    public PackageErrorEventArgs(string message, string packageFileName)
    {
      // Both values are stored as given; PackageFileName may be null when the package came from a
      // stream rather than a file.
      this.Message = message;
      this.PackageFileName = packageFileName;
    }

    /// <summary>
    /// Gets the message.
    /// </summary>
    /// <value>The message.</value>
    public string Message
    {
      get; private set;
    }

    /// <summary>
    /// Gets the name of the package file.
    /// </summary>
    /// <value>The name of the package file.</value>
    public string PackageFileName
    {
      get; private set;
    }
  }
}
