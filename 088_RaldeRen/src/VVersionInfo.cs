using System;

namespace RaldeRen
{
  /// <summary>
  /// Contains version information of the RaldeRen assemblies
  /// </summary>
  public class VVersionInfo
  {
    /// <summary>
    /// Version number of the RaldeRen Runtime
    /// </summary>
    public const String RuntimeVersion = "7.3";
  }
}
