/*
 * Creates and looks up storage handlers by server and handler name; the type parameter picks the
 * interface returned, and historical lookups also take a client identification.
 */
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.Runtime.StorageServer
{
    public interface IStorageHandlerManager
    {
        Task<T> CreateStorageHandlerAsync<T>(IServerModule server, IStorageHandlerConfiguration storageHandlerConfiguration) where T : IStorageHandler;
        Task<T> GetStorageHandler<T>(string serverName, string name) where T : IStorageHandler;
        Task<T> GetHistoricalStorageHandler<T>(string serverName, string storageHandlerName, string clientIdentification) where T : class, IHistoricalStorageHandler;
        string[] GetStorageHandlerNames(string serverName);
    }
}
