/*
 * Contract for storage operations on a named storage handler of a named server: read or change its
 * current directory, and test for, delete or rename a storage. Every call takes the server name
 * and handler name first. It does not extend ISystemManager.
 */
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System.Storage;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.System.Storage
{
  public interface IStorageHandlerManager
  {
    Task<string> GetCurrentDirectoryAsync(string serverName, string storageHandlerName);

    Task<RemChangeDirectorySuccess> ChangeCurrentDirectoryAsync(string serverName, string storageHandlerName, string newDirectory);

    Task<bool> StorageExistsAsync(string serverName, string storageHandlerName, string storageName);

    Task<RemDeleteStorageSuccess> DeleteStorageAsync(string serverName, string storageHandlerName, string storageName);

    Task<RemRenameStorageSuccess> RenameStorageAsync(string serverName, string storageHandlerName, string storageName, string newStorageName);
  }
}
