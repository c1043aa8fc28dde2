/*
 * Builds the project-configuration part of a project tree and routes editing between its nodes and
 * one helper per configuration area. The constructor fetches the project and variable systems from
 * the project file and creates the area helpers, handing each of them this object. Initialize must
 * then run: it reads the project type, adds the top-level configuration nodes under the
 * MainProject key according to that type, and finally appends a cross-reference branch. The later
 * calls look up or receive a node, switch on its NodeType and forward to the matching helper, so a
 * node type without a case gets a null table, a false result or no action.
 */
using System;
using RaldeRen.PDB.TORTABEX.Systems.Project.Helper.Client;
using RaldeRen.PDB.TORTABEX.Systems.Project.Helper.ServerProjects;
using RaldeRen.PDB.TORTABEX.Systems.Project.Helper.Global;
using RaldeRen.PDB.TORTABEX.Systems.Project.Helper.Runtime;
using MelveLor.PDB;
using MelveLor.PDB.Helper;
using RaldeRen.PDB.TORTABEX.Systems.Project.Helper.ServerComponents;
using RaldeRen.ProjectFileModel;
using MelveLor;
using MelveLor.Development.Services;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Project.Helper
{
	/// <summary>
	/// Helper class for the ProjectSystem object
	/// </summary>
	class ProjectSystemHelper : IDataConnectNode, IDataConnectParameter, IDataConnectSubGroup
	{
		/// <summary>
		/// Constant for Root Node
		/// </summary>
		private const string ROOTNODE_KEY = "MainProject";

		/// <summary>
		/// Owning project system: its DBConnect supplies the project file and project info, and its
		/// SystemRoot receives every node built here.
		/// </summary>
		private ProjectSystem projectSystem;

		/// <summary>
		/// Source of the localized node captions, read through GetText keys such as
		/// "DefinitionNode.Global".
		/// </summary>
		private ResourceHelper resTexts;

		ProjectFileModel.ProjectSystem newPdbProjectSystem;

		ProjectFileModel.VariableSystem newPdbVariableSystem;
        /// <summary>
        /// Starts as Single and is overwritten only by SetProjectType for a recognized type name,
        /// so an unknown name leaves Single in place and Initialize builds the Single node set.
        /// </summary>
        ProjectTypes actProjectType = ProjectTypes.Single;

        //constructor Helper Class
        public ProjectSystemHelper(ProjectSystem projectSystem, ResourceHelper resTexts)
        {
            this.projectSystem = projectSystem;
            this.resTexts = resTexts;

            // Both systems are fetched once here and exposed unchanged through NewPdbProjectSystem
            // and NewPdbVariableSystem for the rest of this object's life.
            newPdbProjectSystem = this.projectSystem.DBConnect.ProjectFile.GetSystem<ProjectFileModel.ProjectSystem>();
            newPdbVariableSystem = this.projectSystem.DBConnect.ProjectFile.GetSystem<ProjectFileModel.VariableSystem>();

            // Each area helper receives this object, whose public properties give it the project
            // system, the resource texts and the two project-file systems.
            clientConfigHelper = new ClientConfigHelper(this);
            globalConfigHelper = new GlobalConfigHelper(this);
            runtimeConfigHelper = new RuntimeConfigHelper(this);
            serverProjectHelper = new ServerProjectHelper(this);
            serverComponentsHelper = new ServerComponentsHelper(this);
            serverProjectsHelper = new ServerProjectsHelper(this);
			licenseConfigHelper = new LicenseConfigHelper(this);
        }

        //diverse Eigenschaften der Helper Klasse
        public VariableSystem NewPdbVariableSystem => newPdbVariableSystem;

        public ProjectFileModel.ProjectSystem NewPdbProjectSystem => newPdbProjectSystem;

        /// <summary>
        /// Delegates to the global helper, so it is valid only after the constructor has assigned
        /// globalConfigHelper.
        /// </summary>
        public ProjectFileModel.Language DeveloperLanguage => globalConfigHelper.DeveloperLanguage;

        public ProjectSystem ProjectSystem => projectSystem;

        public ResourceHelper ResTexts => resTexts;


		/// <summary>
		/// One helper per configuration area, assigned only in the constructor; the NodeType
		/// switches below choose among them, with serverProjectsHelper serving the
		/// ServerProjectConfiguration container's table and serverProjectHelper serving single
		/// ServerProject nodes plus node creation and removal.
		/// </summary>
		private ClientConfigHelper clientConfigHelper;
		private ServerProjectHelper serverProjectHelper;
		private GlobalConfigHelper globalConfigHelper;
		private RuntimeConfigHelper runtimeConfigHelper;
		private ServerComponentsHelper serverComponentsHelper;
		private ServerProjectsHelper serverProjectsHelper;
		private LicenseConfigHelper licenseConfigHelper;




		/// <summary>
		/// Initializes the Helper Class
		/// </summary>
		public void Initialize()
		{
			//set the ProjectType
			SetProjectType(ProjectTypesConverter.ChangeType(ProjectSystem.DBConnect.ProjectInfo.ProjectType));

			// Locals used only while building; once AddSubNode has run, each node belongs to
			// SystemRoot.
			Node clientTreeNode;
			Node symbolTreeNode;
			Node globalTreeNode;
			Node serverComponTreeNode;
			Node serverProjTreeNode;
			Node licenseTreeNode;
			//Client ------------------------------------------------------------------------------------------------
			if (actProjectType == ProjectTypes.Client || actProjectType == ProjectTypes.Single || actProjectType == ProjectTypes.Portable)
			{
				// Node arguments are system type, node type, localized caption, the node's own key
				// and its parent key; here the parent is the MainProject root, as for every
				// top-level node below.
				clientTreeNode = new Node(ProjectSystem.SystemType, NodeTypes.ClientConfiguration, 
					ResTexts.GetText("DefinitionNode.ClientConfig"), "ClientConfiguration", ROOTNODE_KEY);
                // Client and runtime nodes get -100 and the global node -101; nodes where OrderNum
                // is not set keep whatever default Node gives them.
                clientTreeNode.OrderNum = -100;
                clientTreeNode.Symbol = "ProjectConfigurationClient";
				clientTreeNode.Functions = EditFunctions.Edit;
				ProjectSystem.SystemRoot.AddSubNode(clientTreeNode);
			}

			//Server  ------------------------------------------------------------------------------------------------
			if (actProjectType != ProjectTypes.Client)
			{
				symbolTreeNode = new Node(ProjectSystem.SystemType, NodeTypes.SymbolConfiguration,
					ResTexts.GetText("DefinitionNode.Runtime"), "DataAccessSystemConfiguration", ROOTNODE_KEY);
                symbolTreeNode.OrderNum = -100;
                symbolTreeNode.Symbol = "ItemConfiguration";
                symbolTreeNode.Functions = EditFunctions.Edit;
				ProjectSystem.SystemRoot.AddSubNode(symbolTreeNode);
			}

			//Global  ------------------------------------------------------------------------------------------------
			globalTreeNode = new Node(ProjectSystem.SystemType, NodeTypes.GlobalConfiguration, 
				ResTexts.GetText("DefinitionNode.Global"), "GlobalConfiguration", ROOTNODE_KEY);
            globalTreeNode.OrderNum = -101;
            globalTreeNode.Symbol = "ProjectConfigurationGlobalProperties";
			globalTreeNode.Functions = EditFunctions.Edit;
			ProjectSystem.SystemRoot.AddSubNode(globalTreeNode);
			
			//ServerKomponenten  ------------------------------------------------------------------------------------------------
			if (actProjectType != ProjectTypes.Client)
			{
				// Like the runtime node, present for Single and Server projects but not for
				// Client.
				serverComponTreeNode = new Node(ProjectSystem.SystemType, NodeTypes.ServerComponentsConfiguration,
					ResTexts.GetText("DefinitionNode.ServerComponents"), "ServerComponentsConfiguration", ROOTNODE_KEY);
                serverComponTreeNode.Symbol = "ProjectConfigurationSystems";
				serverComponTreeNode.Functions = EditFunctions.Edit;
				ProjectSystem.SystemRoot.AddSubNode(serverComponTreeNode);
			}

			//ServerProjects  ------------------------------------------------------------------------------------------------
			if (actProjectType == ProjectTypes.Server)
			{
				// Only Server projects get this container; serverProjectHelper.Initialize is
				// called after the container is attached to the root and fills it with its sub
				// nodes.
				serverProjTreeNode = new Node(ProjectSystem.SystemType, NodeTypes.ServerProjectConfiguration,
                    ResTexts.GetText("DefinitionNode.ServerProjectConfigurations"), "ServerProjectConfigurations", ROOTNODE_KEY);
                serverProjTreeNode.Symbol = "ProjectConfigurationServerProject";
                // This container allows Add instead of Edit, unlike the other configuration
                // nodes: AddNode creates server projects under it.
                serverProjTreeNode.Functions = EditFunctions.Add;
				ProjectSystem.SystemRoot.AddSubNode(serverProjTreeNode);

				//SubTreeNodes for ServerProjectView
				serverProjectHelper.Initialize(serverProjTreeNode);
			}

			//LicenseInformation  ------------------------------------------------------------------------------------------------
			licenseTreeNode = new Node(ProjectSystem.SystemType, NodeTypes.LicenseConfiguration,
                ResTexts.GetText("DefinitionNode.LicenseInformation"), "LicenseInformation", ROOTNODE_KEY);
            licenseTreeNode.Symbol = "ProjectConfigurationLicenseInformation";
			licenseTreeNode.Functions = EditFunctions.Edit;
			ProjectSystem.SystemRoot.AddSubNode(licenseTreeNode);

			// The cross-reference branch is added last, after all configuration nodes.
			InsertCrossReferenceNodes(ProjectSystem.SystemRoot);
		}


		/// <summary>
		/// Adds a Node
		/// </summary>
		/// <param name="viewNodeParentkey">The specification of the parent</param>
		/// <returns>the created Node</returns>
		public Node AddNode(string viewNodeParentkey)
		{
			// The parent is looked up by key in SystemRoot.FlatNodes; only a
			// ServerProjectConfiguration parent leads to a new node, so adding under, for example,
			// the GlobalConfiguration node returns null.
			Node viewNode = projectSystem.SystemRoot.FlatNodes[viewNodeParentkey] as Node;
			if (viewNode.NodeType == NodeTypes.ServerProjectConfiguration)
			{
				return serverProjectHelper.CreateNewViewNode(viewNode);
			}

			return null;
		}

		/// <summary>
		/// Removes a Node
		/// </summary>
		/// <param name="viewNodeKey">The Node which would be removed</param>
		/// <returns>true, if the removal is successfull</returns>
		public bool RemoveNode(string viewNodeKey)
		{
			Node viewNode = projectSystem.SystemRoot.FlatNodes[viewNodeKey] as Node;
			// Only ServerProject nodes can be removed; any other type, including the
			// ServerProjectConfiguration container, is logged with its type name and reported as
			// false.
			switch (viewNode.NodeType)
			{
				case NodeTypes.ServerProject:
					return serverProjectHelper.RemoveViewNode(viewNode);
				default:
					String errText = String.Format("ProjectSystem.RemoveNode: Unknown NodeType --> NodeType = {0}", viewNode.NodeType.ToString());
					ErrLog.Log(System.Reflection.MethodBase.GetCurrentMethod(), errText);
					return false;
			}
		}

		/// <summary>
		/// Gets the EditorTable of the requested Node
		/// </summary>
		/// <param name="viewNode">The requested Node</param>
		/// <returns>the EditorTable</returns>
		public EditorTable GetParameterEditorTableFromProjectFile(Node viewNode)
		{
			// Stays null for a null node, for Undefined, and for types without a case such as
			// every cross-reference node, so the caller then gets null back.
			EditorTable editorTable = null;
			if (viewNode!=null)
			{
				switch (viewNode.NodeType)
				{
					case NodeTypes.Undefined:
						break;
					case NodeTypes.ClientConfiguration:
						editorTable = clientConfigHelper.GetParameterEditorTableFromProjectFile(viewNode);
						break;
					case NodeTypes.ServerProjectConfiguration:
						editorTable = serverProjectsHelper.GetParameterEditorTableFromProjectFile(viewNode);
						break;
					case NodeTypes.SymbolConfiguration:
						editorTable = runtimeConfigHelper.GetParameterEditorTableFromProjectFile(viewNode);
						break;
					case NodeTypes.GlobalConfiguration:
						editorTable = globalConfigHelper.GetParameterEditorTableFromProjectFile(viewNode);
						break;
					case NodeTypes.ServerComponentsConfiguration:
						editorTable = serverComponentsHelper.GetParameterEditorTableFromProjectFile(viewNode);
						break;
					case NodeTypes.ServerProject:
						// ServerProject nodes use the same GetParameterForView call as
						// GetSubGroupEditorTableFromProjectFile, so both entry points return a
						// table built the same way.
						editorTable = serverProjectHelper.GetParameterForView(viewNode);
						break;
					case NodeTypes.LicenseConfiguration:
						editorTable = licenseConfigHelper.GetParameterEditorTableFromProjectFile(viewNode);
						break;
				}
			}
			if (editorTable != null)
			{
				// The back-link to the node is set here for every non-null table, whichever helper
				// built it.
				editorTable.ParentNode = viewNode;
			}

			return editorTable;
		}

		/// <summary>
		/// Sets the Node for all changes
		/// </summary>
		/// <param name="viewNode">The requested Node</param>
		/// <param name="editorTable">the given Node</param>
		public void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
		{
			// A null node or a type without a case is ignored silently, with no log entry, unlike
			// RemoveNode.
			if (viewNode != null)
			{
				switch (viewNode.NodeType)
				{
					case NodeTypes.Undefined:
						break;
					case NodeTypes.ClientConfiguration:
						clientConfigHelper.SetParameterEditorTableToProjectFile(viewNode, editorTable);
						break;
                    case NodeTypes.ServerProjectConfiguration:
                        serverProjectsHelper.SetParameterEditorTableToProjectFile(viewNode, editorTable);
                        break;
                    case NodeTypes.SymbolConfiguration:
						runtimeConfigHelper.SetParameterEditorTableToProjectFile(viewNode, editorTable);
						break;
					case NodeTypes.GlobalConfiguration:
						globalConfigHelper.SetParameterEditorTableToProjectFile(viewNode, editorTable);
						break;
					case NodeTypes.ServerComponentsConfiguration:
						serverComponentsHelper.SetParameterEditorTableToProjectFile(viewNode, editorTable);
						break;
					case NodeTypes.ServerProject:
						serverProjectHelper.SetParameterFromView(viewNode, editorTable);
						break;
					case NodeTypes.LicenseConfiguration:
						licenseConfigHelper.SetParameterEditorTableToProjectFile(viewNode, editorTable);
						break;
				}
			}
		}

		/// <summary>
		/// Gets the EditorTable of the requested Node
		/// </summary>
		/// <param name="viewNode">The requested Node</param>
		/// <returns>the EditorTable</returns>
		public EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode)
		{
			// Sub-group tables exist only for ServerProject nodes; any other node, or null, yields
			// null.
			if (viewNode!= null && viewNode.NodeType == NodeTypes.ServerProject)
			{
				return serverProjectHelper.GetParameterForView(viewNode);
			}
			return null;
		}

		/// <summary>
		/// Sets the Node for all changes
		/// </summary>
		/// <param name="viewNode">The requested Node</param>
		/// <param name="editorTable">the given Node</param>
		public void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
		{
			// Writing back accepts only ServerProject nodes, the same type the matching reader
			// accepts.
			if (viewNode != null && viewNode.NodeType == NodeTypes.ServerProject)
			{
				serverProjectHelper.SetParameterFromView(viewNode, editorTable);
			}
		}

		/// <summary>
		/// Sets the ProjectType
		/// </summary>
		/// <param name="projectType">the ProjectType</param>
		void SetProjectType(string projectType)
		{
			// Maps the converter's type name to the enum; each "CE" name maps like its base name,
			// so "ClientCE" gives Client, and any other name leaves actProjectType unchanged.
			switch (projectType)
			{
				case "Single":
				case "SingleCE":
					actProjectType = ProjectTypes.Single;
					break;
				case "Client":
				case "ClientCE":
					actProjectType = ProjectTypes.Client;
					break;
                case "Server":
					actProjectType = ProjectTypes.Server;
					break;
			}
		}

		/// <summary>
		/// The whole branch is built in memory first: sub nodes are appended to the root's Children
		/// with parent key "CrossReference", and the root is attached to systemRoot only at the
		/// end.
		/// </summary>
		void InsertCrossReferenceNodes(RootNode systemRoot)
		{
			Node crossReferenceTreeNode;
            Node crossReferenceSubTreeNode;

            // create Root *****************************
            crossReferenceTreeNode = new Node(ProjectSystem.SystemType, NodeTypes.CrossReference, 
                                       ResTexts.GetText("DefinitionNode.CrossReference.Caption"),
                                       "CrossReference", ROOTNODE_KEY);
            crossReferenceTreeNode.Symbol = "ProjectConfigurationCrossReference closed";
            // Every cross-reference node gets Undefined functions, and no cross-reference type has
            // a case in the editor-table switches above.
            crossReferenceTreeNode.Functions = EditFunctions.Undefined;

            // create Item ******************************
            crossReferenceSubTreeNode = new Node(ProjectSystem.SystemType, NodeTypes.CrossReferenceItem,
                                       ResTexts.GetText("DefinitionNode.CrossReferenceItems.Caption"),
                                       "CrossReferenceItems", "CrossReference");
            crossReferenceSubTreeNode.Symbol = "ProjectConfigurationCrossItems";
            crossReferenceSubTreeNode.Functions = EditFunctions.Undefined;
            // The item node is added for every project type, as is the language node after it.
            crossReferenceTreeNode.Children.Add(crossReferenceSubTreeNode);

            //create Langauge ****************************
            crossReferenceSubTreeNode = new Node(ProjectSystem.SystemType, NodeTypes.CrossReferenceLanguage,
                                       ResTexts.GetText("DefinitionNode.CrossReferenceTexts.Caption"),
                                       "CrossReferenceTexts", "CrossReference");
            crossReferenceSubTreeNode.Symbol = "ProjectConfigurationCrossLanguage";
            crossReferenceSubTreeNode.Functions = EditFunctions.Undefined;
            crossReferenceTreeNode.Children.Add(crossReferenceSubTreeNode);


            // create Binding ******************************
            if (ProjectSystem.DBConnect.ProjectInfo is IDevelopmentProjectInfo && (((IDevelopmentProjectInfo)ProjectSystem.DBConnect.ProjectInfo).UIType == UITypes.RaldeRenM3) )
            {
                crossReferenceSubTreeNode = new Node(ProjectSystem.SystemType, NodeTypes.CrossReferenceBinding,
                                           ResTexts.GetText("DefinitionNode.CrossReferenceBindings.Caption"),
                                           "CrossReferenceBindings", "CrossReference");
                crossReferenceSubTreeNode.Symbol = "ProjectConfigurationCrossLanguage";
                crossReferenceSubTreeNode.Functions = EditFunctions.Undefined;
                crossReferenceTreeNode.Children.Add(crossReferenceSubTreeNode);
            }

            // This test reads ProjectInfo.ProjectType directly rather than actProjectType; only a
            // Server type skips the rights node.
            if (ProjectSystem.DBConnect.ProjectInfo.ProjectType != ProjectTypes.Server)
            {
                //create Rights ******************************
                crossReferenceSubTreeNode = new Node(ProjectSystem.SystemType, NodeTypes.CrossReferenceRights,
                                           ResTexts.GetText("DefinitionNode.CrossReferenceRights.Caption"),
                                           "CrossReferenceRights", "CrossReference");
                crossReferenceSubTreeNode.Symbol = "ProjectConfigurationCrossRights";
                crossReferenceSubTreeNode.Functions = EditFunctions.Undefined;
                crossReferenceTreeNode.Children.Add(crossReferenceSubTreeNode);
            }            

            // The unit-classes node has no condition and is added for every project.
            crossReferenceSubTreeNode = new Node(ProjectSystem.SystemType, NodeTypes.CrossReferenceUnitClasses,
                                       ResTexts.GetText("DefinitionNode.CrossReferenceUnitClasses.Caption"),
                                       "CrossReferenceUnitClasses", "CrossReference");
            crossReferenceSubTreeNode.Symbol = "ProjectConfigurationCrossFontClasses";
            crossReferenceSubTreeNode.Functions = EditFunctions.Undefined;
            crossReferenceTreeNode.Children.Add(crossReferenceSubTreeNode);


            // The as-cast gives null when the project info is not development info, which the
            // condition below treats as no font classes.
            IDevelopmentProjectInfo prjInfo = ProjectSystem.DBConnect.ProjectInfo as IDevelopmentProjectInfo;

            //create FontClasses ******************************
            if (prjInfo != null && (prjInfo.UIType == UITypes.RaldeRenM1) && (projectSystem.DBConnect.ProjectInfo.ProjectType != ProjectTypes.Server))
            {
                crossReferenceSubTreeNode = new Node(ProjectSystem.SystemType, NodeTypes.CrossReferenceFontClasses,
                                           ResTexts.GetText("DefinitionNode.CrossReferenceFontClasses.Caption"),
                                           "CrossReferenceFontClasses", "CrossReference");
                crossReferenceSubTreeNode.Symbol = "ProjectConfigurationCrossLanguage";
                crossReferenceSubTreeNode.Functions = EditFunctions.Undefined;
                crossReferenceTreeNode.Children.Add(crossReferenceSubTreeNode);
            }

            // add node *********************************
            systemRoot.AddSubNode(crossReferenceTreeNode);
		}
	}
}
