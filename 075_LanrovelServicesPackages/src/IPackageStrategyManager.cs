using System.Collections.Generic;
using System.IO;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Strategy Manager interface
  /// </summary>
  [Engineering.ServiceAttribute]
  public interface IPackageStrategyManager
  {
    /// <summary>
    /// Gets available <typeparamref name="T"/> strategies
    /// </summary>
    /// <typeparam name="T">Package strategy type</typeparam>
    /// <returns>Registered strategies of requested type</returns>
    IEnumerable<T> GetStrategies<T>();

    /// <summary>
    /// Registers a package strategy.
    /// </summary>
    /// <typeparam name="TStrategy">The type of the strategy.</typeparam>
    /// <param name="strategy">The strategy.</param>
    void RegisterStrategy<TStrategy>(TStrategy strategy);

    /// <summary>
    /// Determines whether the specified file is a device description file.
    /// </summary>
    /// <param name="file">The file.</param>
    /// <returns>
    ///   <c>true</c> if the specified file is device description; otherwise, <c>false</c>.
    /// </returns>
    bool IsDeviceDescription(FileInfo file);

    /// <summary>
    /// Determines whether the specified file is a motor description file.
    /// </summary>
    /// <param name="file">The file.</param>
    /// <returns>
    ///   <c>true</c> if the specified file is motor description; otherwise, <c>false</c>.
    /// </returns>
    bool IsMotorDescription(FileInfo file);

  }
}
