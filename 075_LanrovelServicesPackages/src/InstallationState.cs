using System.ComponentModel;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Information about the installation state of a package.
  /// </summary>
  public class InstallationState
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="InstallationState"/> class.
    /// </summary>
    public InstallationState()
    {
      // Defaults to installable, so a strategy that finds no obstacle need not set this flag.
      this.IsInstallable = true;
      // Defaults to identification-only comparison; set OnlineIdentificationAttributes when those
      // attributes were also compared.
      this.PackageCompareType = PackageCompareType.PackageIdentification;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is installable.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is installable; otherwise, <c>false</c>.
    /// </value>
    [DefaultValue(true)]
    public bool IsInstallable
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is installed.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is installed; otherwise, <c>false</c>.
    /// </value>
    public bool IsInstalled
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the installed package.
    /// </summary>
    /// <value>The installed package.</value>
    public IPackageManifest InstalledPackage
    {
      // May be null when nothing matching is installed; read it only when IsInstalled is true.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the message.
    /// </summary>
    /// <value>
    /// The message.
    /// </value>
    public string Message
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the package's compare type.
    /// </summary>
    /// <value>The package's compare type.</value>
    public PackageCompareType PackageCompareType
    {
      get;
      set;
    }
  }

  /// <summary>
  /// Compare types of packages.
  /// </summary>
  public enum PackageCompareType
  {
    /// <summary>
    /// No comparison has been done.
    /// </summary>
    None,
    /// <summary>
    /// Only package identification has been compared.
    /// </summary>
    PackageIdentification,
    /// <summary>
    /// Also online configuration identification attributes have been compared.
    /// </summary>
    OnlineIdentificationAttributes,
    /// <summary>
    /// The packages have been found identical.
    /// </summary>
    Identical,
  }
}
