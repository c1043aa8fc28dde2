using System.ServiceModel;
using Lanrovel.Engineering.ServiceHosting;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Service contract for client process tracking.
  /// </summary>
  [ServiceConnection("net.pipe://localhost/PackageManagement/Service", "ModuleRepositoryServer", typeof(NetNamedPipeBinding), "DrameTroManagerService")]
  [ServiceContract]
  public interface IModuleRepositoryServer
  {
    /// <summary>
    /// Registers the process.
    /// </summary>
    /// <param name="processId">The process id.</param>
    [OperationContract]
    void RegisterProcess(int processId);

    /// <summary>
    /// Removes the process id from list.
    /// </summary>
    /// <param name="processId">The process id.</param>
    [OperationContract]
    void UnregisterProcess(int processId);

    /// <summary>
    /// Determines whether any client is registered.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if any client is registered; otherwise, <c>false</c>.
    /// </returns>
    [OperationContract]
    bool IsClientRegistered();

    /// <summary>
    /// Registers the installation process.
    /// </summary>
    /// <param name="processId">The process id.</param>
    [OperationContract(IsOneWay=true)]
    void RegisterInstallation(int processId);

    /// <summary>
    /// Removes the process id of an installation process from list.
    /// </summary>
    /// <param name="processId">The process id.</param>
    [OperationContract(IsOneWay=true)]
    void UnregisterInstallation(int processId);

    /// <summary>
    /// Determines whether any client is installing a package currently.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if any client is installing a package; otherwise, <c>false</c>.
    /// </returns>
    [OperationContract]
    bool IsInstalling();
  }
}
