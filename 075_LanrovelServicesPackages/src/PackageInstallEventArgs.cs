using System.ComponentModel;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Cancel event args allowing to cancel installation of a package.
  /// </summary>
  public class PackageInstallEventArgs : CancelEventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PackageInstallEventArgs"/> class.
    /// </summary>
    /// <param name="packageManifest">The package manifest.</param>
    public PackageInstallEventArgs(IPackageManifest packageManifest)
    {
      // Cancel starts as false through the base constructor, so installation goes ahead unless a
      // handler sets it.
      this.PackageManifest = packageManifest;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PackageInstallEventArgs"/> class.
    /// </summary>
    /// <param name="cancel">If set to <c>true</c> [cancel].</param>
    /// <param name="packageManifest">The package manifest.</param>
    public PackageInstallEventArgs(bool cancel, IPackageManifest packageManifest)
      : base(cancel)
    {
      // Lets the raiser start with Cancel already set, for example to offer a default refusal that
      // handlers may lift.
      this.PackageManifest = packageManifest;
    }

    /// <summary>
    /// Gets the package manifest.
    /// </summary>
    /// <value>
    /// The package manifest.
    /// </value>
    public IPackageManifest PackageManifest
    {
      get;
    }

    /// <summary>
    /// Gets or sets the message.
    /// </summary>
    /// <value>
    /// The message.
    /// </value>
    public string Message
    {
      // Settable so a handler that cancels can pass back a reason for the caller to show.
      get;
      set;
    }
  }
}
