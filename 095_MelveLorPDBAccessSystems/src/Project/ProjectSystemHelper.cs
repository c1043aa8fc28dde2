/*
 * Builds the project system's configuration tree and routes each editor request for a node to a
 * helper chosen by the node's type. Initialize reads the development project info and adds nodes
 * under SystemRoot according to the project type, UI type and plug-in support option. AddNode,
 * RemoveNode and the get/set methods for parameter, item and sub-group tables look up or receive a
 * node and dispatch on its NodeType to a helper created on first use. Each helper is built with
 * this instance, so it can reach ProjectSystem, ResTexts and the global settings. Node types no
 * branch handles give null, false or no action.
 */
using System.Reflection;

using RaldeRen.Development.PDB;
using SybeRen.PDB;
using MelveLor.Development.Services;
using MelveLor.PDB;
using MelveLor.PDB.Access.Systems.Project.Helper.Client;
using MelveLor.PDB.Access.Systems.Project.Helper.Global;
using MelveLor.PDB.Access.Systems.Project.Helper.PlugIn;
using MelveLor.PDB.Access.Systems.Project.Helper.Runtime;
using MelveLor.PDB.Access.Systems.Project.Helper.ServerComponents;
using MelveLor.PDB.Access.Systems.Project.Helper.ServerProjects;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access.Systems.Project
{
    /// <summary>
    /// One instance serves all four data-connect interfaces, so every request for a project-system
    /// node arrives here before going to a helper.
    /// </summary>
    internal class ProjectSystemHelper : IDataConnectNode, IDataConnectItem, IDataConnectParameter, IDataConnectSubGroup
    {
        /// <summary>
        /// Both fields are set once in the constructor and exposed through ProjectSystem and
        /// ResTexts so the helpers can reach them.
        /// </summary>
        private readonly ProjectSystem projectSystem;
        private readonly ResourceHelper resTexts;

        /// <summary>
        /// Each helper field stays null until its property below is first read; the property then
        /// creates the helper and keeps it for later calls.
        /// </summary>
        private GlobalConfigHelper globalConfigHelper;
        private ServerComponentsHelper serverComponentsHelper;
        private ClientConfigHelper clientConfigHelper;
        private RuntimeConfigHelper runtimeConfigHelper;
        private ServerProjectsHelper serverProjectsHelper;
        private ServerProjectHelper serverProjectHelper;
        private PlugInDependenciesHelper plugInDependenciesHelper;
        private PlugInPlaceHolderHelper plugInPlaceHolderHelper;
        private PlugInSystemConfigHelper plugInSystemConfigHelper;

        /// <summary>
        /// Internal rather than private, so code outside this class can reach it; it also backs
        /// AllowedCharsCount and DevelopmentLCID.
        /// </summary>
        internal GlobalConfigHelper GlobalConfigHelper => globalConfigHelper ?? (globalConfigHelper = new GlobalConfigHelper(this));

        internal ServerComponentsHelper ServerComponentsHelper => serverComponentsHelper ?? (serverComponentsHelper = new ServerComponentsHelper(this));

        private ClientConfigHelper ClientConfigHelper => clientConfigHelper ?? (clientConfigHelper = new ClientConfigHelper(this));

        private RuntimeConfigHelper RuntimeConfigHelper => runtimeConfigHelper ?? (runtimeConfigHelper = new RuntimeConfigHelper(this));

        private ServerProjectsHelper ServerProjectsHelper => serverProjectsHelper ?? (serverProjectsHelper = new ServerProjectsHelper(this));

        private ServerProjectHelper ServerProjectHelper => serverProjectHelper ?? (serverProjectHelper = new ServerProjectHelper(this));

        private PlugInDependenciesHelper PlugInDependenciesHelper => plugInDependenciesHelper ?? (plugInDependenciesHelper = new PlugInDependenciesHelper(this));

        private PlugInPlaceHolderHelper PlugInPlaceHolderHelper => plugInPlaceHolderHelper ?? (plugInPlaceHolderHelper = new PlugInPlaceHolderHelper(this));

        private PlugInSystemConfigHelper PlugInSystemConfigHelper => plugInSystemConfigHelper ?? (plugInSystemConfigHelper = new PlugInSystemConfigHelper(this));

        /// <summary>
        /// Only stores its arguments: no helper is created and no node is added until Initialize
        /// runs.
        /// </summary>
        internal ProjectSystemHelper(ProjectSystem projectSystem, ResourceHelper resTexts)
        {
            this.projectSystem = projectSystem;
            this.resTexts = resTexts;
        }

        /// <summary>
        /// Reading either value creates the global config helper if no earlier call has.
        /// </summary>
        internal int AllowedCharsCount => GlobalConfigHelper.AllowedCharsCount;
        internal string DevelopmentLCID => GlobalConfigHelper.DevelopmentLCID;
        internal ProjectSystem ProjectSystem => projectSystem;
        internal ResourceHelper ResTexts => resTexts;

        /// <summary>
        /// Adds the configuration nodes under SystemRoot; AddNode and RemoveNode look nodes up by
        /// key in FlatNodes, so the keys used here are the ones they expect.
        /// </summary>
        public void Initialize()
        {
            // The 'as' cast gives null when the project info is not a development project, and
            // then the method returns without adding any node.
            IDevelopmentProjectInfo devProjectInfo = projectSystem.ProjectEngine.ProjectInfo as IDevelopmentProjectInfo;
            if (devProjectInfo == null)
            {
                return;
            }

            // The fourth string is the node's own key and the fifth the key of its parent; the
            // plug-in child nodes below pass "PlugInConfiguration", the key of the plug-in node.
            Node currentNode = new Node(SystemTypes.Project, NodeTypes.GlobalConfiguration, resTexts.GetText("DefinitionNode.Global"), "GlobalConfiguration", "MainProject");
            currentNode.Symbol = "ProjectConfigurationGlobalProperties";
            currentNode.Functions = EditFunctions.Edit;
            projectSystem.SystemRoot.AddSubNode(currentNode);

            // ServerProject and ServerPlugIn projects get no client configuration node.
            if (devProjectInfo.ProjectType == ProjectTypes.ClientProject || devProjectInfo.ProjectType == ProjectTypes.MonolithicProject || devProjectInfo.ProjectType == ProjectTypes.ClientPlugIn || devProjectInfo.ProjectType == ProjectTypes.PlugIn)
            {
                Node cfgClientNode = new Node(SystemTypes.Project, NodeTypes.ClientConfiguration, resTexts.GetText("DefinitionNode.ClientConfig"), "ClientConfiguration", "MainProject");
                cfgClientNode.Symbol = "ProjectConfigurationClient";
                cfgClientNode.Functions = EditFunctions.Edit;
                projectSystem.SystemRoot.AddSubNode(cfgClientNode);
            }

            // Example: a ServerProject qualifies only with PlugInSupportOption Client; a
            // ClientPlugIn needs a UI type other than Nolo; a MonolithicProject needs a non-Nolo
            // UI type and PlugInSupportOption Server. PlugIn and ServerPlugIn always qualify.
            if (devProjectInfo.ProjectType == ProjectTypes.ServerPlugIn ||
                devProjectInfo.ProjectType == ProjectTypes.PlugIn ||
                (devProjectInfo.ProjectType == ProjectTypes.ServerProject && devProjectInfo.PlugInSupportOption == PlugInSupportOptions.Client) ||
                (devProjectInfo.UIType != UITypes.Nolo && devProjectInfo.ProjectType == ProjectTypes.ClientPlugIn) ||
                (devProjectInfo.UIType != UITypes.Nolo && devProjectInfo.PlugInSupportOption == PlugInSupportOptions.Server && devProjectInfo.ProjectType == ProjectTypes.MonolithicProject))
            {
                // Added before the child nodes that name "PlugInConfiguration" as their parent; it
                // is the only node in this method given an OrderNum.
                Node plugInConfigurationNode = new Node(SystemTypes.Project, NodeTypes.PlugInConfiguration, resTexts.GetText("DefinitionNode.PlugIn"), "PlugInConfiguration", "MainProject");
                plugInConfigurationNode.Symbol = "ProjectPlugIn";
                plugInConfigurationNode.Functions = EditFunctions.None;
                plugInConfigurationNode.OrderNum = -100;
                ProjectSystem.SystemRoot.AddSubNode(plugInConfigurationNode);

                // Place holders appear only for PlugIn and ServerPlugIn, dependencies for every
                // project that reached this block, and system configuration only for PlugIn.
                // Example: a ClientPlugIn with a UI gets the plug-in node and the dependencies
                // node only.
                if (devProjectInfo.ProjectType == ProjectTypes.PlugIn ||
                    devProjectInfo.ProjectType == ProjectTypes.ServerPlugIn)
                {
                    Node plugInPlaceHoldersNode = new Node(SystemTypes.Project, NodeTypes.PlugInPlaceHolders, resTexts.GetText("DefinitionNode.PlugInPlaceHolders"), "PlugInPlaceHolders", "PlugInConfiguration");
                    plugInPlaceHoldersNode.Symbol = "ProjectPlugInPlaceHolders";
                    plugInPlaceHoldersNode.Functions = EditFunctions.None;
                    ProjectSystem.SystemRoot.AddSubNode(plugInPlaceHoldersNode);
                }

                Node plugInDependenciesNode = new Node(SystemTypes.Project, NodeTypes.PlugInDependencies, resTexts.GetText("DefinitionNode.PlugInDependencies"), "PlugInDependencies", "PlugInConfiguration");
                plugInDependenciesNode.Symbol = "ProjectPlugInDependencies";
                plugInDependenciesNode.Functions = EditFunctions.None;
                ProjectSystem.SystemRoot.AddSubNode(plugInDependenciesNode);

                if (devProjectInfo.ProjectType == ProjectTypes.PlugIn)
                {
                    Node plugInSystemConfigurationNode = new Node(SystemTypes.Project, NodeTypes.PlugInSystemConfiguration, resTexts.GetText("DefinitionNode.PlugInSystemConfiguration"), "PlugInSystemConfiguration", "PlugInConfiguration");
                    plugInSystemConfigurationNode.Symbol = "ProjectPlugInSystemConfiguration";
                    plugInSystemConfigurationNode.Functions = EditFunctions.None;
                    ProjectSystem.SystemRoot.AddSubNode(plugInSystemConfigurationNode);
                }
            }

            // The decision is left to PlugInHelper, which receives the uncast ProjectInfo rather
            // than devProjectInfo.
            if (PlugInHelper.IsServerProjectsSettingsAllowed(ProjectSystem.ProjectEngine.ProjectInfo))
            {
                // EditFunctions.New marks this as the node under which AddNode creates server
                // project nodes.
                Node serverProjectConfigurationsNode = new Node(SystemTypes.Project, NodeTypes.ServerProjectConfigurations, ResTexts.GetText("DefinitionNode.ServerProjectConfigurations"), "ServerProjectConfigurations", "MainProject");
                serverProjectConfigurationsNode.Symbol = "ProjectConfigurationServerProject";
                serverProjectConfigurationsNode.Functions = EditFunctions.New;
                ProjectSystem.SystemRoot.AddSubNode(serverProjectConfigurationsNode);

                // Called after the node is added to SystemRoot, with the new node as the parent
                // the server project helper fills.
                ServerProjectHelper.Initialize(serverProjectConfigurationsNode);
            }

            // Added for every development project regardless of its type.
            Node currentParentNode = new Node(SystemTypes.Project, NodeTypes.ServerComponentsConfiguration, resTexts.GetText("DefinitionNode.ServerComponents"), "ServerComponentsConfiguration", "MainProject");
            currentParentNode.Symbol = "ProjectConfigurationSystems";
            currentParentNode.Functions = EditFunctions.Edit;
            ProjectSystem.SystemRoot.AddSubNode(currentParentNode);

            if (devProjectInfo.ProjectType != ProjectTypes.ClientProject)
            {
                // The key "DataAccessSystemConfiguration" differs from the node type's name, so
                // code that looks this node up must use that string.
                Node currentSubNode = new Node(SystemTypes.Project, NodeTypes.RuntimeConfiguration, resTexts.GetText("DefinitionNode.Runtime"), "DataAccessSystemConfiguration", "MainProject");
                currentSubNode.Symbol = "ItemConfiguration";
                currentSubNode.Functions = EditFunctions.Edit;
                ProjectSystem.SystemRoot.AddSubNode(currentSubNode);
            }
        }

        /// <summary>
        /// Only a ServerProjectConfigurations parent can create a child; for any other parent type
        /// nothing is created and null is returned.
        /// </summary>
        public Node AddNode(string viewNodeParentkey)
        {
            Node viewParentNode = projectSystem.SystemRoot.FlatNodes[viewNodeParentkey];

            if (viewParentNode.NodeType == NodeTypes.ServerProjectConfigurations)
            {
                return ServerProjectHelper.CreateNewViewNode(viewParentNode);
            }

            return null;
        }

        /// <summary>
        /// Only ServerProject nodes can be removed; the server project helper does the removal and
        /// its result is returned.
        /// </summary>
        public bool RemoveNode(string viewNodeKey)
        {
            Node viewNode = projectSystem.SystemRoot.FlatNodes[viewNodeKey];

            if (viewNode.NodeType == NodeTypes.ServerProject)
            {
                return ServerProjectHelper.RemoveViewNode(viewNode);
            }

            else
            {
                // For other node types a warning naming the type is logged and false is returned,
                // so the caller sees the removal did not happen.
                string message = $"ProjectSystem.RemoveNode: Unknown NodeType --> NodeType = {viewNode.NodeType.ToString()}";
                ErrLog.Log(MethodBase.GetCurrentMethod(), message, ErrorType.Warning);
                return false;
            }
        }

        /// <summary>
        /// Seven node types give a parameter table; the plug-in, place holder and dependencies
        /// nodes get null here, as their content goes through the sub-group and item methods
        /// instead.
        /// </summary>
        public EditorTable GetParameterEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode.NodeType == NodeTypes.GlobalConfiguration)
            {
                return GlobalConfigHelper.GetParameterForView(viewNode);
            }

            if (viewNode.NodeType == NodeTypes.ServerComponentsConfiguration)
            {
                return ServerComponentsHelper.GetParameterForView(viewNode);
            }

            if (viewNode.NodeType == NodeTypes.ClientConfiguration)
            {
                return ClientConfigHelper.GetParameterForView(viewNode);
            }

            if (viewNode.NodeType == NodeTypes.RuntimeConfiguration)
            {
                return RuntimeConfigHelper.GetParameterForView(viewNode);
            }

            if (viewNode.NodeType == NodeTypes.ServerProjectConfigurations)
            {
                return ServerProjectsHelper.GetParameterForView(viewNode);
            }

            if (viewNode.NodeType == NodeTypes.ServerProject)
            {
                return ServerProjectHelper.GetParameterForView(viewNode);
            }

            if (viewNode.NodeType == NodeTypes.PlugInSystemConfiguration)
            {
                return PlugInSystemConfigHelper.GetParameterForView(viewNode);
            }

            return null;
        }

        /// <summary>
        /// Mirrors GetParameterEditorTableFromProjectFile for the same seven node types; the
        /// else-if chain calls at most one helper, and other types are ignored without any log
        /// entry, unlike RemoveNode.
        /// </summary>
        public void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode.NodeType == NodeTypes.GlobalConfiguration)
            {
                GlobalConfigHelper.SetParameterFromView(viewNode, editorTable);
            }

            else if (viewNode.NodeType == NodeTypes.ServerComponentsConfiguration)
            {
                ServerComponentsHelper.SetParameterFromView(viewNode, editorTable);
            }

            else if (viewNode.NodeType == NodeTypes.ClientConfiguration)
            {
                ClientConfigHelper.SetParameterFromView(viewNode, editorTable);
            }

            else if (viewNode.NodeType == NodeTypes.RuntimeConfiguration)
            {
                RuntimeConfigHelper.SetParameterFromView(viewNode, editorTable);
            }

            else if (viewNode.NodeType == NodeTypes.ServerProjectConfigurations)
            {
                ServerProjectsHelper.SetParameterFromView(viewNode, editorTable);
            }

            else if (viewNode.NodeType == NodeTypes.ServerProject)
            {
                ServerProjectHelper.SetParameterFromView(viewNode, editorTable);
            }

            else if (viewNode.NodeType == NodeTypes.PlugInSystemConfiguration)
            {
                PlugInSystemConfigHelper.SetParameterFromView(viewNode, editorTable);
            }
        }

        /// <summary>
        /// PlugInPlaceHolders is the only node type with sub groups; every other type gets null.
        /// </summary>
        public EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode.NodeType == NodeTypes.PlugInPlaceHolders)
            {
                return PlugInPlaceHolderHelper.GetSubGroupsForView(viewNode);
            }

            return null;
        }

        public void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
        }

        /// <summary>
        /// Place holder nodes supply both an item table here and a sub-group table above, from the
        /// same helper.
        /// </summary>
        public EditorTable GetItemEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode.NodeType == NodeTypes.PlugInDependencies)
            {
                return PlugInDependenciesHelper.GetItemsForView(viewNode);
            }

            if (viewNode.NodeType == NodeTypes.PlugInPlaceHolders)
            {
                return PlugInPlaceHolderHelper.GetItemsForView(viewNode);
            }

            return null;
        }

        /// <summary>
        /// Separate ifs rather than else-if, but since a node has a single NodeType at most one
        /// helper is called.
        /// </summary>
        public void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode.NodeType == NodeTypes.PlugInDependencies)
            {
                PlugInDependenciesHelper.SetItemsFromView(viewNode, editorTable);
            }

            if (viewNode.NodeType == NodeTypes.PlugInPlaceHolders)
            {
                PlugInPlaceHolderHelper.SetItemsFromView(viewNode, editorTable);
            }
        }
    }
}
