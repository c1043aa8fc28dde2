/*
 * Declares how to reach named remote objects of a generic type T: fetch one either synchronously
 * or asynchronously, list their names, register and unregister them, and get the underlying
 * ChannelClient.
 */
using RaldeRen.Communication;
using System.Threading.Tasks;

namespace RaldeRen.PDBLink
{
    internal interface IRemoteObject
    {
        ChannelClient GetChannelClient();

        T GetRemoteObject<T>(string name, bool useServerProjectId);
        Task<T> GetRemoteObjectAsync<T>(string name, bool useServerProjectId);

        string[] GetRemoteObjectNames<T>(bool useServerProjectId);

        object RegisterRemoteObject<T>(T serverObject, string name);

        /// <summary>
        /// Returns a bool, while IPDBLinkRun.UnregisterRemoteObject returns void.
        /// </summary>
        bool UnregisterRemoteObject<T>(T serverObject);
    }
}
