/*
 * Exposes the project configuration as a system whose node and parameter work is delegated to a
 * ProjectSystemHelper created in the constructor, and adds methods for each system's multi-server
 * settings in the client configuration. Parameters are read and written through the helper, while
 * element and subgroup tables are not provided here. The multi-server methods all go through
 * GetMultipleServerSystemConfig, which creates a missing entry for a system name, so even the
 * getters can add entries. In those lists NoFilter stands for an empty server list, and an empty
 * string stands for no default server.
 */
using System.Collections.Generic;
using RaldeRen.ProjectFileModel;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using RaldeRen.PDB.TORTABEX.Systems.Project.Helper;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Project
{
    public class ProjectSystem : SystemBase, ISystem
    {
        #region const

        const string ROOTNODE_KEY = "MainProject";

        #endregion


        #region fileds

        DBConnectTORTABEX dbConnect;
        RaldeRen.PDB.TORTABEX.Systems.Project.Helper.ProjectSystemHelper projectSystemHelper = null;

        #endregion

        #region class

        internal class Identifires
        {
            /// <summary>
            /// Marker shown in server enumerations for no server filter. It is never stored:
            /// SetMultipleServerSystemConfigServers drops it, and
            /// GetMultipleServerSystemConfigServers returns it only for an empty list.
            /// </summary>
            internal const string NoFilter = "NoFilter";
        }

        #endregion

        #region Constructor

        public ProjectSystem(DBConnectTORTABEX dbConnect)
        {
            this.dbConnect = dbConnect;

            // The resource texts must exist before the root node, whose display text comes from
            // the MainNode resource, and before the helper, which receives them.
            _resTexts = new ResourceHelper("Resources.Project", this.dbConnect.ProjectInfo.LCID); 
            _systemRoot = new RootNode(this.SystemType, this._resTexts.GetText("MainNode"), ROOTNODE_KEY);

            this._systemRoot.Symbol = "ProjectConfiguration closed";
            this._systemRoot.SymbolSelected = "ProjectConfiguration open";

            // The helper receives this instance and the texts; InitializeGroups, AddNode,
            // RemoveNode and the parameter members all forward to it.
            this.projectSystemHelper = new RaldeRen.PDB.TORTABEX.Systems.Project.Helper.ProjectSystemHelper(this, this._resTexts);
        }

        #endregion

        #region public functions

		public DBConnectTORTABEX DBConnect
		{
			get { return this.dbConnect; }
		}

        internal RaldeRen.PDB.TORTABEX.Systems.Project.Helper.ProjectSystemHelper ProjectSystemHelper
        {
            get { return this.projectSystemHelper; }
        }

        #region implemented interface members

        public override SystemTypes SystemType
        {
            get { return SystemTypes.Project; }
        }

        public override void InitializeGroups()
        {
            // Prevents the helper from being initialized twice. _initialized is set only after
            // Initialize returns, so an exception leaves the system uninitialized and a later call
            // tries again.
            if (_initialized == true)
                return;

            this.projectSystemHelper.Initialize();

            _initialized = true;
        }

        public override Node AddNode(string parentkey)
        {
            return this.projectSystemHelper.AddNode(parentkey);
        }
        public override bool RemoveNode(string key)
        {
            return this.projectSystemHelper.RemoveNode(key);
        }

        /// <summary>
        /// Returns null for every node because this system has no element table.
        /// </summary>
        protected override EditorTable GetElements(Node node)
        {
            return null;
        }

        protected override EditorTable GetParameter(Node node)
        {
            return this.projectSystemHelper.GetParameterEditorTableFromProjectFile(node);
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            return null;
        }

        /// <summary>
        /// Left empty, since nothing is stored for elements or subgroups.
        /// </summary>
        protected override void SetElements(Node node, EditorTable elements)
        {
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
            this.projectSystemHelper.SetParameterEditorTableToProjectFile(node, parameter);
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
        }

        #endregion

        #region internal method

        /// <summary>
        /// Builds an enumeration entry that lists servers in this order: the optional no-filter
        /// item, then the optional default-server item whose value is an empty string, then one
        /// item per server project config, named after the server. Without a client config or
        /// server list, only the optional items are added.
        /// </summary>
        internal MelveLor.PDB.Collections.ConfigurationEntry AddMultiServerConfigurationEntry(MelveLor.PDB.Collections.ConfigurationDictionary configurationDictionary, string columnName, string noFilterIdentifire = null, bool addDefaultServer = false)
        {
            MelveLor.PDB.Collections.ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(columnName, FieldType.Enumeration);

            if (string.IsNullOrEmpty(noFilterIdentifire) == false)
            {
                configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue(noFilterIdentifire, this.projectSystemHelper.ResTexts.GetText("ClientConfiguration.Identifires.MultiServer.NoFilter")));
            }

            if (addDefaultServer == true)
            {
                configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue(string.Empty, this.projectSystemHelper.ResTexts.GetText("ClientConfiguration.Identifires.MultiServer.DefaultServer")));
            }

            if (this.ProjectSystemHelper.NewPdbProjectSystem != null && this.projectSystemHelper.NewPdbProjectSystem.ClientConfig != null &&
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs != null)
            {
                foreach(ServerProjectConfig  serverProjectConfig in this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs)
                {
                    configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue(serverProjectConfig.Name, serverProjectConfig.Name));
                }
            }

            return configurationEntry;
        }

        /// <summary>
        /// Replaces the server list of the named system, creating the entry if needed. NoFilter
        /// items are dropped, so [NoFilter, A] stores [A], and a null or empty list stores nothing.
        /// </summary>
        internal void SetMultipleServerSystemConfigServers(string systemName, List<string> servers)
        {
            MultipleServerSystemConfig multipleServerSystemConfig = this.GetMultipleServerSystemConfig(systemName);

            multipleServerSystemConfig.ServerNames.Clear();
            if (servers != null && servers.Count > 0)
            {
                foreach(string server in servers)
                {
                    if(server != ProjectSystem.Identifires.NoFilter)
                    {
                        multipleServerSystemConfig.ServerNames.Add(server);
                    }
                }

            }
        }

        /// <summary>
        /// Returns a new list holding the stored names, or [NoFilter] when none are stored; passing
        /// that back to the setter yields an empty list again.
        /// </summary>
        internal List<string> GetMultipleServerSystemConfigServers(string systemName)
        {
            List<string> servers = new List<string>();

            MultipleServerSystemConfig multipleServerSystemConfig = this.GetMultipleServerSystemConfig(systemName);
            if (multipleServerSystemConfig != null && multipleServerSystemConfig.ServerNames.Count > 0)
            {
                servers.AddRange(multipleServerSystemConfig.ServerNames);
            }
            else
            {
                servers.Add(ProjectSystem.Identifires.NoFilter);
            }

            return servers;
        }

        /// <summary>
        /// A null or empty name is stored as null, matching the empty-string default-server item in
        /// AddMultiServerConfigurationEntry.
        /// </summary>
        internal void SetMultipleServerSystemConfigDefaultServer(string systemName, string defaultServerName)
        {
            MultipleServerSystemConfig multipleServerSystemConfig = this.GetMultipleServerSystemConfig(systemName);

            multipleServerSystemConfig.DefaultServerName = string.IsNullOrEmpty(defaultServerName) ? null : defaultServerName;
        }

        internal string GetMultipleServerSystemConfigDefaultServer(string systemName)
        {
            MultipleServerSystemConfig multipleServerSystemConfig = this.GetMultipleServerSystemConfig(systemName);

            // Null is turned back into an empty string, so it selects the default-server item.
            return multipleServerSystemConfig.DefaultServerName ?? string.Empty;
        }

        /// <summary>
        /// Replaces oldName with newName in the client's default server, in each system's default
        /// server and in each entry of every server list. A null client config or a null system
        /// list is skipped, and matching uses exact, case-sensitive string equality.
        /// </summary>
        internal void RenameServerNamesInClientConfig(ClientConfig clientConfig, string oldName, string newName)
        {
            if(clientConfig != null)
            {
                if(clientConfig.DefaultServerName == oldName)
                {
                    clientConfig.DefaultServerName = newName;
                }

                if(clientConfig.MultipleServerSystemConfigs != null)
                {
                    foreach(MultipleServerSystemConfig multipleServerSystemConfig in clientConfig.MultipleServerSystemConfigs)
                    {
                        if (multipleServerSystemConfig.DefaultServerName == oldName)
                        {
                            multipleServerSystemConfig.DefaultServerName = newName;
                        }

                        // Assigning by index changes the list in place without changing its count,
                        // so the loop stays valid while renaming.
                        for(int i = 0; i < multipleServerSystemConfig.ServerNames.Count; i++)
                        {
                            if(multipleServerSystemConfig.ServerNames[i] == oldName)
                            {
                                multipleServerSystemConfig.ServerNames[i] = newName;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks the entry up by system name; when the lookup returns null, it adds a new entry
        /// with that name to the client config. NewPdbProjectSystem and its ClientConfig must
        /// already be set, or a NullReferenceException is thrown.
        /// </summary>
        private MultipleServerSystemConfig GetMultipleServerSystemConfig(string systemName)
        {
            MultipleServerSystemConfig multipleServerSystemConfig = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.MultipleServerSystemConfigs.GetValueOrDefault(systemName);
            if(multipleServerSystemConfig == null)
            {
                multipleServerSystemConfig = new MultipleServerSystemConfig();
                multipleServerSystemConfig.SystemName = systemName;
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.MultipleServerSystemConfigs.Add(multipleServerSystemConfig);
            }

            return multipleServerSystemConfig;
        }

        #endregion

        #endregion
    }
}
