using System;


namespace DrameTro.Manifest
{
  /// <summary>
  /// Represents the installation info of a package installed on a system.
  /// </summary>
  public class PackageInstallationInfo
  {
    /// <summary>
    /// Create instance.
    /// </summary>
    public PackageInstallationInfo(DateTime installationTime, string installationSource, long sizeOfInstalledFiles)
    {
      InstallationTime = installationTime;
      InstallationSource = installationSource;
      SizeOfInstalledFiles = sizeOfInstalledFiles;
    }

    public DateTime InstallationTime { get; private set; }

    public string InstallationSource { get; private set; }

    public long SizeOfInstalledFiles { get; private set; }
  }
}
