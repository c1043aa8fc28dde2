using System.Collections.ObjectModel;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// The server proxies of a PDBLinker, in the order they were added, looked up by index or by
    /// the server alias (the proxy's Name, the name of its server project configuration).
    /// </summary>
    internal class RuntimeProxyCollection : KeyedCollection<string, IServerProxy>
    {
        protected override string GetKeyForItem(IServerProxy item)
        {
            return item.Name;
        }
    }
}
