/*
 * Declares a storage handler's names and configuration, plus InitializeAsync with an object
 * service and configuration returning a bool, StartAsync and StopAsync.
 */
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.StorageServer
{
    public interface IStorageHandler
    {
        string Name { get; }
        string ServerName { get; }
        RemStorageHandlerConfiguration GetConfiguration();
        Task<bool> InitializeAsync(IObjectService objectService, IStorageHandlerConfiguration archiveConfiguration);
        Task StartAsync();
        Task StopAsync();
    }
}
