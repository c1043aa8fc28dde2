/*
 * Holds a client config's server project connection settings under the name ServerProjectConfigs.
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    public class ServerProjectConfigCollection : HierarchicalCollection<ClientConfig, ServerProjectConfig>
    {
        internal ServerProjectConfigCollection(ClientConfig parent) :
            base(parent, "ServerProjectConfigs", null)
        {
        }
    }
}
