/*
 * Holds the named multi-server system groups of a client configuration, registered under the name
 * MultipleServerSystemConfigs with the client config as parent.
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    public class MultipleServerSystemConfigCollection : HierarchicalCollection<ClientConfig, MultipleServerSystemConfig>
    {
        internal MultipleServerSystemConfigCollection(ClientConfig parent) :
            base(parent, "MultipleServerSystemConfigs", null)
        {
        }
    }
}
