using System;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Arguments for event DownloadContentCompleted
  /// </summary>
  public class DownloadContentEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DownloadContentEventArgs"/> class.
    /// </summary>
    public DownloadContentEventArgs(IPackageRepositoryDictionary dictionary, bool success)
    {
      // Stored as given; a null dictionary is not rejected here, so handlers should check Success
      // before reading Dictionary.
      Dictionary = dictionary;
      Success = success;
    }

    /// <summary>
    /// Gets the dictionary.
    /// </summary>
    /// <value>The dictionary.</value>
    public IPackageRepositoryDictionary Dictionary
    {
      // Set only by the constructor, so handlers see the same dictionary that was passed when the
      // event was raised.
      get;
      private set;
    }

    /// <summary>
    /// Can be used for error handling
    /// </summary>
    public bool Success
    {
      get;
      private set;
    }
  }
}
