using System;

namespace RaldeRen.RuntimeManagement;

/// <summary>
/// extension methods for <see cref="System.OperatingSystem"/>.
/// </summary>
public static class OperatingSystemExtensions
{
  /// <summary>
  /// Determines whether the operating system is cross platform.
  /// </summary>
  /// <param name="os">The operating system to check.</param>
  /// <returns>
  ///   <c>true</c> if the operating system is cross platform; otherwise, <c>false</c>.
  /// </returns>
  public static bool IsCrossPlatform(this OperatingSystem os) =>
    // AOT compatible, only cross platform is unix.
    // AOT is currently only active for cross platform .NET 8
    os.Platform == PlatformID.Unix; // difference 7.30NetStd2.1 to 7.32NetStd2.1
}
