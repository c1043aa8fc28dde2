/*
 * Holds a server config's components and can list only the custom ones.
 */
using System.Collections.Generic;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    public class ServerComponentsCollection : HierarchicalCollection<ServerConfig, ServerComponent>
    {
        internal ServerComponentsCollection(ServerConfig parent) :
            base(parent, "ServerComponents", null)
        {
        }

        /// <summary>
        /// Yields lazily in collection order, so the filter runs during enumeration and sees the
        /// collection as it is at that moment.
        /// </summary>
        public IEnumerable<CustomServerComponent> GetCustomServerComponents()
        {
            foreach (var serverComponent in this)
            {
                if (serverComponent is CustomServerComponent customServerComponent)
                {
                    yield return customServerComponent;
                }
            }
        }
    }
}
