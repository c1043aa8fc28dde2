/*
 * Looks up a storage handler by its server and configuration name, returning null when none is
 * registered.
 */
namespace RaldeRen.Runtime.StorageServer
{
  public static class FileManagerCollectionExtensions
  {
    internal static IStorageHandler GetElement(this StorageHandlerCollection storageHandlers, string serverName, string configurationName)
    {
      string key = StorageHandlerCollection.GetKey(serverName, configurationName);
      if (storageHandlers.Contains(key))
        return storageHandlers[key];

      return null;
    }
  }
}
