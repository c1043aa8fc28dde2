using System.ComponentModel;
using System.IO;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Event args for vendor package events when an existent is saved.
  /// Used for asking if the file should be overwritten.
  /// </summary>
  public class SavePackageEventArgs : CancelEventArgs
  {
    /// <summary>
    /// Ininitalizes a new instance of <see cref="SavePackageEventArgs"/>
    /// </summary>
    /// <param name="packageFile">The package file.</param>
    /// <param name="package">The package.</param>
    public SavePackageEventArgs(FileInfo packageFile, IPackage package)
      : base()
    {
      // Cancel starts as false, so unless a handler sets it the existing file is handled as if no
      // handler objected.
      this.PackageFile = packageFile;
      this.Package = package;
    }

    /// <summary>
    /// Gets the package file.
    /// </summary>
    /// <value>The package file.</value>
    public FileInfo PackageFile
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the package.
    /// </summary>
    /// <value>The package.</value>
    public IPackage Package
    {
      get;
      private set;
    }
  }
}
