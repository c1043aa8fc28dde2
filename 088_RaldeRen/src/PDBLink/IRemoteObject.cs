/*
 * Declares access to the channel client and lookup, async lookup, name listing, registration and
 * unregistration of typed remote objects; the lookups take a useServerProjectId flag.
 */
using System.Threading.Tasks;

namespace RaldeRen.PDBLink
{
    internal interface IRemoteObject
    {
        RaldeRen.Communication.ChannelClient GetChannelClient();
        T GetRemoteObject<T>(string name, bool useServerProjectId);
        Task<T> GetRemoteObjectAsync<T>(string name, bool useServerProjectId);
        string[] GetRemoteObjectNames<T>(bool useServerProjectId);
        object RegisterRemoteObject<T>(T serverObject, string name);
        bool UnregisterRemoteObject<T>(T serverObject);
    }
}
