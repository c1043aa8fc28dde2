/*
 * Forwards storage handler requests to a server through the injected runtime client: reading or
 * changing a handler's current directory, checking whether a storage exists, and deleting or
 * renaming it. Each method builds a lambda that the client calls with an adapter and client info.
 * The lambda casts the adapter to IStorageHandlerManagerAdapter and passes the client info first,
 * followed by the caller's arguments unchanged. No state is kept besides the client, and each
 * method returns the client's task without awaiting it.
 */
using System.Threading.Tasks;
using RaldeRen.Runtime.System.UserManagement;
using RaldeRen.RuntimeManagement;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System.Storage;
using RaldeRen.Runtime.System.Trend;

namespace RaldeRen.Runtime.System.Storage
{
    internal class StorageHandlerManager : IStorageHandlerManager
    {
        private readonly IServerRuntimeClient runtimeClient;

        public StorageHandlerManager(IServerRuntimeClient runtimeClient)
        {
            this.runtimeClient = runtimeClient;
        }

        public Task<string?> GetCurrentDirectoryAsync(string serverName, string storageHandlerName)
        {
            // If the adapter handed in is not an IStorageHandlerManagerAdapter, the cast throws
            // InvalidCastException inside the lambda.
            return runtimeClient.ExecuteServerAdapterFunction(async (adapter, clientInfo) => await ((IStorageHandlerManagerAdapter)adapter).GetCurrentDirectoryAsync(clientInfo, serverName, storageHandlerName));
        }

        public Task<RemChangeDirectorySuccess> ChangeCurrentDirectoryAsync(string serverName, string storageHandlerName, string newDirectory)
        {
            // newDirectory goes to the adapter as given, and the outcome comes back as a
            // RemChangeDirectorySuccess value.
            return runtimeClient.ExecuteServerAdapterFunction(async (adapter, clientInfo) => await ((IStorageHandlerManagerAdapter)adapter).ChangeCurrentDirectoryAsync(clientInfo, serverName, storageHandlerName, newDirectory));
        }

        public Task<bool> StorageExistsAsync(string serverName, string storageHandlerName, string storageName)
        {
            return runtimeClient.ExecuteServerAdapterFunction(async (adapter, clientInfo) => await ((IStorageHandlerManagerAdapter)adapter).StorageExistsAsync(clientInfo, serverName, storageHandlerName, storageName));
        }

        public Task<RemDeleteStorageSuccess> DeleteStorageAsync(string serverName, string storageHandlerName, string storageName)
        {
            return runtimeClient.ExecuteServerAdapterFunction(async (adapter, clientInfo) => await ((IStorageHandlerManagerAdapter)adapter).DeleteStorageAsync(clientInfo, serverName, storageHandlerName, storageName));
        }

        public Task<RemRenameStorageSuccess> RenameStorageAsync(string serverName, string storageHandlerName, string storageName, string newStorageName)
        {
            return runtimeClient.ExecuteServerAdapterFunction(async (adapter, clientInfo) => await ((IStorageHandlerManagerAdapter)adapter).RenameStorageAsync(clientInfo, serverName, storageHandlerName, storageName, newStorageName));
        }
    }
}
