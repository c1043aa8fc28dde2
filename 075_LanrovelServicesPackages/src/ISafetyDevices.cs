using System;
using System.IO;
using Lanrovel.Model.Packages;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Service for checking safety devices
  /// </summary>
  [Engineering.ServiceAttribute]
  public interface ISafetyDevices
  {
    /// <summary>
    /// Determines whether the safety device supported.
    /// </summary>
    /// <param name="encodedType">The encoded type.</param>
    /// <param name="application">The application.</param>
    /// <returns>
    ///   <c>true</c> if safety device is supported; otherwise, <c>false</c>.
    /// </returns>
    bool IsSafetyDeviceSupported(string encodedType, HostApplication application);

    /// <summary>
    /// Determines whether the specified file is an valid safety device file.
    /// </summary>
    /// <param name="file">The file.</param>
    /// <returns>
    /// 	<c>true</c> if the specified file is safety devices file; otherwise, <c>false</c>.
    /// </returns>
    bool IsValidFile(FileSystemInfo file);

    /// <summary>
    /// Gets the safety devices file version.
    /// </summary>
    /// <param name="file">The file.</param>
    /// <returns>the version of the file.</returns>
    Version GetFileVersion(FileSystemInfo file);

    /// <summary>
    /// Gets the signature data.
    /// </summary>
    /// <param name="file">The file.</param>
    /// <returns>the data used as signature</returns>
    /// <exception cref="System.ArgumentNullException">file</exception>
    string GetSignatureData(FileInfo file);
  }
}
