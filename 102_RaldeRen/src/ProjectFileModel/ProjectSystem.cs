/*
 * Holds a project's client, global and server configuration. Whenever one of them is assigned, it
 * is wired to this system as its parent under its property name.
 */
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Xaml;

namespace RaldeRen.ProjectFileModel
{
    public class ProjectSystem : SystemBase
    {
        private ClientConfig clientConfig;
        private GlobalConfig globalConfig;
        private ServerConfig serverConfig;

        public ProjectSystem()
        {
            // Goes through the setter, so the new global config gets this system as its parent.
            GlobalConfig = new GlobalConfig();
        }

        public ClientConfig ClientConfig
        {
            get => clientConfig;
            set
            {
                clientConfig = value;
                clientConfig?.SetParent(this, "ClientConfig");
            }
        }
        public GlobalConfig GlobalConfig
        {
            get => globalConfig;
            set
            {
                globalConfig = value;
                globalConfig?.SetParent(this, "GlobalConfig");
            }
        }

        public ServerConfig ServerConfig
        {
            // Creates the server config on first read through the property setter rather than the
            // field, so the new instance also gets its parent. The client config has no such
            // fallback and stays null until it is set.
            get => serverConfig ?? (ServerConfig = new ServerConfig());
            set
            {
                serverConfig = value;
                serverConfig?.SetParent(this, "ServerConfig");
            }
        }

        /// <summary>
        /// Always reports no match and yields null, whatever key is given.
        /// </summary>
        public override bool TryGetHierarchicalItemByLocalizableName(string localizableKey, out Internals.IHierarchicalItem hierarchicalItem)
        {
            hierarchicalItem = null;
            return false;
        }
    }
}
