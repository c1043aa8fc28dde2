/*
 * Supplies the project configuration tree of a development database, and the editor tables behind
 * each of its nodes, by working through a shared ScriptEngineADONET that runs pipe-separated text
 * commands and holds named @ parameters. InitializeGroups reads the project type once and builds
 * the node tree under the MainProject root. Which nodes appear depends on the project type, the UI
 * type and the plug-in option. GetParameter and GetElements build an EditorTable, let the engine
 * fill it, and attach captions and a configuration dictionary. SetParameter and SetElements push
 * edited tables back through write commands or row scripts. Server project nodes can be added,
 * renamed and removed, and their names are kept in step with the server-name settings that refer
 * to them.
 */
using System;
using System.Data;

using MelveLor.PDB;
using MelveLor.PDB.Helper;
using SybeRen.PDB;
using MelveLor.PDB.Collections;
using MelveLor.Development.Helper;
using RaldeRen.Development.PDB;

namespace MelveLor.PDB.Access
{
	/// <summary>
	/// Summary description for ProjectSystem.
	/// </summary>
	internal class ProjectSystem : SystemBase, ISystem
	{		
		/// <summary>
		/// Every Node built in this class is tagged with this value, so the whole tree belongs to
		/// the project system.
		/// </summary>
		public override SystemTypes SystemType
		{
			get {return SystemTypes.ProjectSystem;}
		}
		/// <summary>
		/// Key of the root node. Every top-level configuration node names it as its parent key, so
		/// a change here must match all of those constructors.
		/// </summary>
		private const string ROOTNODE_KEY					= "MainProject";

		/// <summary>
		/// Project type read from the Global configuration. It stays Standard until
		/// InitializeGroups or a successful Global save calls SetProjectType. It decides which
		/// nodes InitializeGroups adds and which parts of the client configuration are offered.
		/// </summary>
		private ProjectTypes	_actProjectType				= ProjectTypes.Standard;

		private ScriptEngineADONET _parentScriptEngine;

		/// <summary>
		/// Needs an engine whose ProjectInfo is already set, because the resource texts are created
		/// with the project LCID and the root caption comes from them.
		/// </summary>
		public ProjectSystem(ScriptEngineADONET parentScriptEngine) 
		{
			this._parentScriptEngine = parentScriptEngine;
			this._resTexts = new ResourceHelper("Resources.Project", this._parentScriptEngine.ProjectInfo.LCID);

			// The root is created here without children; InitializeGroups adds them later.
			this._systemRoot = new RootNode(this.SystemType, 
						this._resTexts.GetText("MainNode"), 
						ROOTNODE_KEY);
			_systemRoot.Symbol = "ProjectConfiguration closed";
			_systemRoot.SymbolSelected = "ProjectConfiguration open";			
		}

		/// <summary>
		/// Builds the whole tree once. The _initialized guard makes later calls return at once, and
		/// TryToAddNode and TryToRemoveNode call this first so the tree exists before a node is
		/// looked up by key. Children name their parent by key string, so each parent is added
		/// before its children.
		/// </summary>
		public override void InitializeGroups()
		{
			if (_initialized)
				return;

			// The engine is reset before any command is issued, as nearly every entry point in
			// this class does.
			this._parentScriptEngine.Reset();
			string [] cmd;

			// Project Type
			cmd = new string [] { "READCONFIGURATIONVALUE | Global | ProjectType | Single | @ProjectType " };
			// Reads the single ProjectType value from the Global section into @ProjectType. If
			// @ProjectType holds no string, the as-cast below hands null to the converter.
			this._parentScriptEngine.Command(cmd);
			// The converted type governs every project type test that follows in this method.
			SetProjectType(_parentScriptEngine.GetParameterValue("@ProjectType") as string);

			// Client configuration appears for Client, Standard, MasterProject and
			// MasterProjectWithoutConfiguration projects; Server and ServerProjectManager projects
			// get none.
			if (_actProjectType == ProjectTypes.Client || _actProjectType == ProjectTypes.Standard || _actProjectType == ProjectTypes.MasterProject || _actProjectType == ProjectTypes.MasterProjectWithoutConfiguration)
			{
				Node clientConfigNode = new Node(this.SystemType, NodeTypes.ClientConfiguration, this._resTexts.GetText("DefinitionNode.ClientConfig"), 
					"ClientConfiguration", ROOTNODE_KEY);
				clientConfigNode.Symbol = "ProjectConfigurationClient";
				clientConfigNode.Functions = EditFunctions.Change;
				// Besides joining the tree, the node is stored on the engine under
				// @ClientConfigNode. The global and server components nodes below are stored the
				// same way.
				this._parentScriptEngine.SetParameterValue("@ClientConfigNode", clientConfigNode);
				this._systemRoot.AddSubNode(clientConfigNode);
			}
			
			// The global configuration node is added for every project type.
			Node globalConfigNode = new Node(this.SystemType, NodeTypes.GlobalConfiguration, this._resTexts.GetText("DefinitionNode.Global"), 
				"GlobalConfiguration", ROOTNODE_KEY);
			globalConfigNode.Symbol = "ProjectConfigurationGlobalProperties";
			globalConfigNode.Functions = EditFunctions.Change;
			this._parentScriptEngine.SetParameterValue("@GlobalConfigNode", globalConfigNode);
			this._systemRoot.AddSubNode(globalConfigNode);

			// UI type and plug-in option are only known when ProjectInfo also implements
			// IDevelopmentProjectInfo. When it does not, only the first two conditions of the
			// plug-in test can hold.
			var devProjectInfo = this._parentScriptEngine.ProjectInfo as IDevelopmentProjectInfo;
			// The plug-in branch opens for ServerProjectManager, for
			// MasterProjectWithoutConfiguration, for a Server project whose plug-in option is
			// Dependent, for a MasterProject not on WindowsCE, or for a Standard project not on
			// WindowsCE with plug-in support Enabled. A Standard WindowsCE project with plug-ins
			// enabled therefore gets no plug-in nodes.
			if (_actProjectType == ProjectTypes.ServerProjectManager
				|| _actProjectType == ProjectTypes.MasterProjectWithoutConfiguration
				|| (devProjectInfo != null && _actProjectType == ProjectTypes.Server && devProjectInfo.PlugInSupportOption == PlugInSupportOptions.Dependent)
				|| (devProjectInfo != null && devProjectInfo.UIType != UITypes.WindowsCE && _actProjectType == ProjectTypes.MasterProject)
				|| (devProjectInfo != null && devProjectInfo.UIType != UITypes.WindowsCE && devProjectInfo.PlugInSupportOption == PlugInSupportOptions.Enabled && _actProjectType == ProjectTypes.Standard)
				)
			{

				Node plugInConfigNode = new Node(SystemType, NodeTypes.PlugInConfiguration, this._resTexts.GetText("DefinitionNode.PlugIn"),
					"PlugInConfiguration", ROOTNODE_KEY);
				plugInConfigNode.Symbol = "ProjectPlugIn";
				plugInConfigNode.Functions = EditFunctions.None;
				// OrderNum -100 is set only on this node; the other nodes built here keep whatever
				// OrderNum a new Node starts with.
				plugInConfigNode.OrderNum = -100;
				_systemRoot.AddSubNode(plugInConfigNode);

				// Placeholders hang under the PlugInConfiguration key, which is why that parent
				// was added first. They exist only for ServerProjectManager and
				// MasterProjectWithoutConfiguration projects.
				if (_actProjectType == ProjectTypes.ServerProjectManager || _actProjectType == ProjectTypes.MasterProjectWithoutConfiguration)
				{
					// Add PlugInPlaceHolers node
					Node plugInPlaceHolersConfigNode = new Node(SystemType, NodeTypes.PlugInPlaceHolders, this._resTexts.GetText("DefinitionNode.PlugInPlaceHolders"),
						"PlugInPlaceHolders", "PlugInConfiguration");
					plugInPlaceHolersConfigNode.Symbol = "ProjectPlugInPlaceHolders";
					plugInPlaceHolersConfigNode.Functions = EditFunctions.None;
					_systemRoot.AddSubNode(plugInPlaceHolersConfigNode);
				}

				// Add PlugInDependencies node
				Node plugInDependenciesConfigNode = new Node(SystemType, NodeTypes.PlugInDependencies, this._resTexts.GetText("DefinitionNode.PlugInDependencies"),
					"PlugInDependencies", "PlugInConfiguration");
				plugInDependenciesConfigNode.Symbol = "ProjectPlugInDependencies";
				plugInDependenciesConfigNode.Functions = EditFunctions.None;
				// Unlike placeholders, the dependencies node is added whenever the plug-in branch
				// is taken.
				_systemRoot.AddSubNode(plugInDependenciesConfigNode);

				// The system configuration child holds the eight Manage switches and exists only
				// for MasterProjectWithoutConfiguration projects.
				if (_actProjectType == ProjectTypes.MasterProjectWithoutConfiguration)
				{
					// Add PlugInSystemConfiguration node
					Node plugInConfigurationConfigNode = new Node(SystemType, NodeTypes.PlugInSystemConfiguration, this._resTexts.GetText("DefinitionNode.PlugInSystemConfiguration"),
						"PlugInSystemConfiguration", "PlugInConfiguration");
					plugInConfigurationConfigNode.Symbol = "ProjectPlugInSystemConfiguration";
					plugInConfigurationConfigNode.Functions = EditFunctions.None;
					_systemRoot.AddSubNode(plugInConfigurationConfigNode);
				}
			}

			// Server Project Setting
			if (PlugInHelper.IsServerProjectsSettingsAllowed(_parentScriptEngine.ProjectInfo))
			{
				// PlugInHelper decides from the project info whether server project settings
				// apply. If they do, the ServerProjectConfigurations node and one child per
				// TcfgServerProjects row are added here, before the server components node.
				this.TryToInitializeServerProjectsGroups();
			}

			// The server components node is built and stored as @ServerComponentsConfigNode for
			// every project type, but only non-client projects get it in the tree.
			Node serverComponentsConfigNode = new Node(this.SystemType, NodeTypes.ServerComponentsConfiguration, 
				this._resTexts.GetText("DefinitionNode.ServerComponents"), "ServerComponentsConfiguration", ROOTNODE_KEY);
			serverComponentsConfigNode.Symbol = "ProjectConfigurationSystems";
			serverComponentsConfigNode.Functions = EditFunctions.Change;
			this._parentScriptEngine.SetParameterValue("@ServerComponentsConfigNode", serverComponentsConfigNode);
			if (_actProjectType != ProjectTypes.Client)
				this._systemRoot.AddSubNode(serverComponentsConfigNode);

			// Computer names belong only to non-client projects. Unlike its siblings, this node
			// has no Functions value set.
			if (_actProjectType != ProjectTypes.Client)
			{
				Node rightsConfigNode = new Node(this.SystemType, NodeTypes.ComputerNamesConfiguration, 
					this._resTexts.GetText("DefinitionNode.ComputerNames"), "ComputerNamesConfiguration", ROOTNODE_KEY);
				rightsConfigNode.Symbol = "ProjectConfigurationComputerNames";
				this._systemRoot.AddSubNode(rightsConfigNode);
			}

			// Splits the version at dots and pads the minor part to two digits: "7.5" gives "705"
			// and "7.12" gives "712". The version must contain at least one dot, or values[1] does
			// not exist.
			string [] values = this._parentScriptEngine.ProjectInfo.Version.Split('.');
			string sversion = values[0];
			if (values[1].Length==1)
				sversion += "0" + values[1];
			else
				sversion += values[1];

			// Non-client projects get the runtime configuration node, keyed
			// DataAccessSystemConfiguration. Client projects get the server project configuration
			// node instead, so exactly one of the two is added.
			if (_actProjectType != ProjectTypes.Client)
			{
				Node runTimeConfigNode = new Node(this.SystemType, NodeTypes.RuntimeConfiguration, 
					this._resTexts.GetText("DefinitionNode.Runtime"), "DataAccessSystemConfiguration", ROOTNODE_KEY);
				runTimeConfigNode.Symbol = "ItemConfiguration";
				runTimeConfigNode.Functions = EditFunctions.Change;
				this._systemRoot.AddSubNode(runTimeConfigNode);
			}

			if (_actProjectType == ProjectTypes.Client)
			{
				Node runTimeConfigNode = new Node(this.SystemType, NodeTypes.ServerProjectConfiguration, 
					this._resTexts.GetText("DefinitionNode.ServerProjectConfiguration"), "ServerProjectConfiguration", ROOTNODE_KEY);
				runTimeConfigNode.Symbol = "ProjectConfigurationServerProject";
				runTimeConfigNode.Functions = EditFunctions.Change;
				this._systemRoot.AddSubNode(runTimeConfigNode);
			}
			
			// License information is added for every project type.
			Node licenseInfoNode = new Node(this.SystemType, NodeTypes.LicenseInformation, this._resTexts.GetText("DefinitionNode.LicenseInformation"), 
				"LicenseInformation", ROOTNODE_KEY);
			licenseInfoNode.Symbol = "ProjectConfigurationLicenseInformation";
			licenseInfoNode.Functions = EditFunctions.Change;
			this._systemRoot.AddSubNode(licenseInfoNode);

			// The cross-reference subtree is attached last, after the license node.
			InsertCrossReferenceNodes(this._systemRoot);

			// Set only once the whole tree has been built.
			_initialized = true;
		}

		/// <summary>
		/// Builds the CrossReference subtree apart from the tree. Children go straight into
		/// crossReferenceNode.Children, and the finished subtree is attached with a single
		/// AddSubNode at the end. Unlike InitializeGroups, its type tests read
		/// ProjectInfo.ProjectType from the engine, not _actProjectType.
		/// </summary>
		private void InsertCrossReferenceNodes(RootNode systemRoot)
		{
			Node crossReferenceNode = new Node(this.SystemType, NodeTypes.CrossReferenceTable, this._resTexts.GetText("DefinitionNode.CrossReference.Caption"), 
				"CrossReference", ROOTNODE_KEY);
			crossReferenceNode.Symbol = "ProjectConfigurationCrossReference closed";
			crossReferenceNode.Functions = EditFunctions.None;
			var devProjectInfo = _parentScriptEngine.ProjectInfo as IDevelopmentProjectInfo;

			// Bindings exist only for a web-based UI, which needs IDevelopmentProjectInfo to be
			// available.
			if (devProjectInfo != null && devProjectInfo.UIType == UITypes.WebBased)
			{

				// Gebindete Eigenschaften
				Node crossReferenceBindingsNode = new Node(SystemType, NodeTypes.CrossReferenceBindings, this._resTexts.GetText("DefinitionNode.CrossReferenceBindings.Caption"), 
					"CrossReferenceBindings", "CrossReference");
				crossReferenceBindingsNode.Symbol = "ProjectConfigurationCrossLanguage";
				crossReferenceBindingsNode.Functions = EditFunctions.None;
				crossReferenceNode.Children.Add(crossReferenceBindingsNode);
			}
		
			// Cross-Reference-Items
			Node crossReferenceItemsNode = new Node(this.SystemType, NodeTypes.CrossReferenceItems, this._resTexts.GetText("DefinitionNode.CrossReferenceItems.Caption"), 
				"CrossReferenceItems", "CrossReference");
			crossReferenceItemsNode.Symbol = "ProjectConfigurationCrossItems";
			crossReferenceItemsNode.Functions = EditFunctions.None;
			// Items are part of the subtree for every project, and so are texts below.
			crossReferenceNode.Children.Add(crossReferenceItemsNode);

			// Cross-Reference-Texte
			Node crossReferenceMessagetextsNode = new Node(this.SystemType, NodeTypes.CrossReferenceTexts, this._resTexts.GetText("DefinitionNode.CrossReferenceTexts.Caption"), 
				"CrossReferenceTexts", "CrossReference");
			crossReferenceMessagetextsNode.Symbol = "ProjectConfigurationCrossLanguage";
			crossReferenceMessagetextsNode.Functions = EditFunctions.None;
			crossReferenceNode.Children.Add(crossReferenceMessagetextsNode);

			// Rights are left out only for Server projects.
			if (_parentScriptEngine.ProjectInfo.ProjectType != ProjectTypes.Server)
			{
				// Cross-Reference-Rights
				Node crossReferenceRightsNode = new Node(this.SystemType, NodeTypes.CrossReferenceRights, this._resTexts.GetText("DefinitionNode.CrossReferenceRights.Caption"), 
					"CrossReferenceRights", "CrossReference");
				crossReferenceRightsNode.Symbol = "ProjectConfigurationCrossRights";
				crossReferenceRightsNode.Functions = EditFunctions.None;
				crossReferenceNode.Children.Add(crossReferenceRightsNode);
			}

			// Cross-Reference Unit Classes
			if (_parentScriptEngine.ProjectInfo.ProjectType != ProjectTypes.Client)
			{
				// Unit classes appear for every project type except Client.
				Node crossFontClassesNode = new Node(this.SystemType, NodeTypes.CrossReferenceUnitClasses, this._resTexts.GetText("DefinitionNode.CrossReferenceUnitClasses.Caption"), 
					"CrossReferenceUnitClasses", "CrossReference");
				crossFontClassesNode.Symbol = "ProjectConfigurationCrossFontClasses";
				crossFontClassesNode.Functions = EditFunctions.None;
				crossReferenceNode.Children.Add(crossFontClassesNode);
			}
			// Cross-Reference UI classes
			if (devProjectInfo != null && devProjectInfo.UIType == UITypes.WindowsCE && _parentScriptEngine.ProjectInfo.ProjectType != ProjectTypes.Server)
			{
				// Font classes need a WindowsCE development UI and a non-Server project.
				Node crossFontClassesNode = new Node(this.SystemType, NodeTypes.CrossReferenceFontClasses, this._resTexts.GetText("DefinitionNode.CrossReferenceFontClasses.Caption"), 
					"CrossReferenceFontClasses", "CrossReference");
				crossFontClassesNode.Symbol = "ProjectConfigurationCrossLanguage";
				crossFontClassesNode.Functions = EditFunctions.None;
				crossReferenceNode.Children.Add(crossFontClassesNode);
			}

			// Die Cross-Reference-Knoten hinzufügen
			systemRoot.AddSubNode(crossReferenceNode);
			
		}

		/// <summary>
		/// Called from InitializeGroups and again after every successful Global save. The tree
		/// already built is not rebuilt when the type changes, because InitializeGroups returns
		/// early once initialized.
		/// </summary>
		private void SetProjectType(string projectType)
		{
			this._actProjectType = ProjectTypesConverter.ChangeType(projectType);
		}

		/// <summary>
		/// Only a ServerProjectsConfiguration parent that allows Add yields a node; any other
		/// parent gives null.
		/// </summary>
		public override Node AddNode(string parentkey)
		{
			return this.TryToAddNode(parentkey);
		}
	
		/// <summary>
		/// Returns what TryToRemoveNode returned, which is true only when a server project node was
		/// deleted.
		/// </summary>
		public override bool RemoveNode(string key)
		{
			bool removed = this.TryToRemoveNode(key);
			if (removed)
				return removed;			
			return false;
		}

		/// <summary>
		/// Keeps the engine's Systems collection in step with the saved ServerComponents row. For
		/// each boolean column, an active system missing from the collection is created and added,
		/// and an inactive one that is present is removed. It reads the page through GetDataPage
		/// with the node's key, after SetParameter has written it.
		/// </summary>
		private void UpdateServerComponents(Node node)
		{
			SystemDataPage page = GetDataPage(node.Key, EditorTableTypes.ParameterTable);
			// Assumes the parameter table has at least one row. The loop casts every column value
			// to bool, so each column must hold a non-null boolean.
			DataRow rec = page.Parameter.Rows[0];

			foreach (DataColumn column in page.Parameter.Columns)
			{
				// Column names map to system types: for example "UserManager" gives SecuritySystem
				// and "Logbook" gives LoggingSystem. Language and unmapped names (General) fall
				// through without change.
				SystemTypes systemtype = GetSystemType(column.ColumnName);
				bool active = (bool) rec[column];
				switch (systemtype)
				{
					case SystemTypes.General:
					case SystemTypes.LanguageSystem:
						break;
					default:
						if (active)
						{
							// The Contains checks keep a system from being added twice or removed
							// when absent.
							if (! this._parentScriptEngine.Systems.Contains(systemtype))
							{
								this._parentScriptEngine.Systems.Add(systemtype,
									this.GetSystemInstance(column.ColumnName));
							}
						}
						else
						{
							if (this._parentScriptEngine.Systems.Contains(systemtype))
							{
								this._parentScriptEngine.Systems.Remove(systemtype);
							}
						}
						break;
				}			
			}
		}

		/// <summary>
		/// Translates a ServerComponents column name into a SystemTypes value. Any name not listed
		/// falls back to General, which UpdateServerComponents ignores.
		/// </summary>
		private SystemTypes GetSystemType(string name) 
		{
			switch (name) 
			{
				case "Alarm":					
					return SystemTypes.AlarmSystem;					
				case "Language":					
					return SystemTypes.LanguageSystem;					
				case "Recipe":					
					return SystemTypes.RecipeSystem;					
				case "UserManager":					
					return SystemTypes.SecuritySystem;					
				case "Kernel":					
					return SystemTypes.Kernel;					
				case "Trend":					
					return SystemTypes.TrendSystem;					
				case "Logbook":					
					return SystemTypes.LoggingSystem;					
				case "Supervision":					
					return SystemTypes.SupervisionSystem;					
				case "Redundancy":					
					return SystemTypes.RedundanceSystem;					
				default: 
					return SystemTypes.General; 
			}
		}

		/// <summary>
		/// Creates a new system object for a column name, sharing this class's engine. Language,
		/// Kernel and unknown names have no case here and give null.
		/// </summary>
		private ISystem GetSystemInstance(string name) 
		{
			switch (name) 
			{
				case "Alarm":
					return new AlarmSystem(this._parentScriptEngine);					
				case "Recipe":
					return new RecipeSystem(this._parentScriptEngine);					
				case "UserManager":
					return new SecuritySystem(this._parentScriptEngine);					
				case "Trend":
					return new TrendSystem(this._parentScriptEngine);					
				case "Logbook":
					return new LoggingSystem(this._parentScriptEngine);					
				case "Supervision":
					return new SupervisionSystem(this._parentScriptEngine);					
				case "Redundancy":
					return new RedundanceSystem(this._parentScriptEngine);					
				default: 
					return null; 
			}
		}

		/// <summary>
		/// Describes, per node type, which parameter columns the editor shows, with their field
		/// types and resource caption keys. Node types without a case get an empty dictionary.
		/// GetParameter calls this after its Reset, so any query run here happens on the freshly
		/// reset engine.
		/// </summary>
		private ConfigurationDictionary GetParameterConfiguration(Node node)
		{
			ConfigurationDictionary dic = new ConfigurationDictionary(this._resTexts);

			switch (node.NodeType)
			{
				case NodeTypes.ClientConfiguration:
				{
					// ClientType offers two values, 0 and 1, captioned by the EnumValue.0 and
					// EnumValue.1 resources.
					ConfigurationEntry entry = dic.AddVisibleConfigurationEntry("ClientType", FieldType.FieldTypeEnumeration, "ClientConfigurationNode.Parameter.Common.ClientType");
					for (int i = 0; i < 2; i++)
						entry.EnumerationValues.Add(new EnumerationValue(i, this._resTexts.GetText("ClientConfigurationNode.Parameter.ClientTyp.EnumValue." + i.ToString())));
					
					// ClientEvents is a flag set of 28 entries. Bits 0 to 13 give 1 to 8192, and
					// the second loop gives bits 16 to 29, 65536 to 536870912. Each caption key
					// ends with the decimal value, e.g. EnumValue.8192. Bits 14 and 15 are not
					// offered.
					entry = dic.AddVisibleConfigurationEntry("ClientEvents", FieldType.FieldTypeEnumeration);
					for (int i = 0; i < 14; i++)
					{
						int val = 1 << i;
						entry.EnumerationValues.Add(new EnumerationValue(val, this._resTexts.GetText("ClientConfigurationNode.Parameter.ClientEvents.EnumValue." + val.ToString())));
					}
					for (int i = 0; i < 14; i++)
					{
						int val = 65536 << i;
						entry.EnumerationValues.Add(new EnumerationValue(val, this._resTexts.GetText("ClientConfigurationNode.Parameter.ClientEvents.EnumValue." + val.ToString())));
					}

					dic.AddVisibleConfigurationEntry("EatsF1", FieldType.FieldTypeBoolean, "ClientConfigurationNode.Parameter.SuppressFunctionKeyF1");
					dic.AddVisibleConfigurationEntry("EatsF10", FieldType.FieldTypeBoolean, "ClientConfigurationNode.Parameter.SuppressFunctionKeyF10");
					dic.AddVisibleConfigurationEntry("TopAlarmToggleNormal", FieldType.FieldTypeBoolean, "ClientConfigurationNode.Parameter.TopAlarmToggleNormal");
					dic.AddVisibleConfigurationEntry("BlinkCycle", FieldType.FieldTypeInteger, "ClientConfigurationNode.Parameter.BlinkCycle");
					dic.AddVisibleConfigurationEntry("ToggleAlarmLineCycle", FieldType.FieldTypeInteger, "ClientConfigurationNode.Parameter.ToggleAlarmLineCycle");
					
					dic.AddVisibleConfigurationEntry("EventLog", FieldType.FieldTypeInteger, "ClientConfigurationNode.Parameter.EventLogFlags");
					dic.AddVisibleConfigurationEntry("EventView", FieldType.FieldTypeInteger, "ClientConfigurationNode.Parameter.EventViewFlags");
	
					dic.AddVisibleConfigurationEntry("IsDeferredActivationEnabled", FieldType.FieldTypeBoolean, "ClientConfigurationNode.Parameter.DeferredActivationEnabled");
					dic.AddVisibleConfigurationEntry("AllwaysCheckLimits", FieldType.FieldTypeBoolean, "ClientConfigurationNode.Parameter.AllwaysCheckLimits");
					dic.AddVisibleConfigurationEntry("KeepViewsLoaded", FieldType.FieldTypeBoolean, "ClientConfigurationNode.Parameter.KeepViewsLoaded");
					dic.AddVisibleConfigurationEntry("UnitConversionInTexts", FieldType.FieldTypeBoolean, "ClientConfigurationNode.Parameter.UnitConversionInTexts");
					dic.AddVisibleConfigurationEntry("SwitchMarkupXmlLanguage", FieldType.FieldTypeBoolean, "ClientConfigurationNode.Parameter.SwitchMarkupXmlLanguage");
					dic.AddVisibleConfigurationEntry("EventLogClear", FieldType.FieldTypeBoolean, "ClientConfigurationNode.Parameter.EventLogClearOnStartup");
					dic.AddVisibleConfigurationEntry("EventViewTopmost", FieldType.FieldTypeBoolean, "ClientConfigurationNode.Parameter.EventViewTopmost");
					dic.AddVisibleConfigurationEntry("EventViewDisabled", FieldType.FieldTypeBoolean, "ClientConfigurationNode.Parameter.EventViewDisabled");
					dic.AddVisibleConfigurationEntry("EventLogFile", FieldType.FieldTypeString, "ClientConfigurationNode.Parameter.EventLogPath");
					dic.AddVisibleConfigurationEntry("EventLogMaxSize", FieldType.FieldTypeInteger, "ClientConfigurationNode.Parameter.EventLogMaxSize");
					dic.AddVisibleConfigurationEntry("EventViewPosition", FieldType.FieldTypeInteger, "ClientConfigurationNode.Parameter.EventViewPosition");

					// The connection entries use ProjectConnection resource keys, shared with the
					// single server project entries in TryToAddServerProjectConfigs.
					dic.AddVisibleConfigurationEntry("ConnectionTimeout", FieldType.FieldTypeInteger, "ProjectConnection.Parameter.ConnectionTimeout");
					dic.AddVisibleConfigurationEntry("RPCTimeOut", FieldType.FieldTypeInteger, "ProjectConnection.Parameter.RPCTimeOut");
					dic.AddVisibleConfigurationEntry("MaxReconnect", FieldType.FieldTypeInteger, "ProjectConnection.Parameter.MaxReconnect");
					dic.AddVisibleConfigurationEntry("ConnectionAttempts", FieldType.FieldTypeInteger, "ProjectConnection.Parameter.ConnectionAttempts");
					dic.AddVisibleConfigurationEntry("ReconnectOnError", FieldType.FieldTypeBoolean, "ProjectConnection.Parameter.ReconnectOnError");

					break;
				}
				case NodeTypes.GlobalConfiguration:
				{
					// Languages come from @DataLanguages if the engine already holds that table;
					// otherwise TcfgLanguages is read into it. If neither yields a table, the
					// Languages entry is left out.
					EditorTable languages = this._parentScriptEngine.GetParameterValue("@DataLanguages") as EditorTable;
					if (languages == null) 
					{
						this._parentScriptEngine.Command(new string[] { "DATAREADER | SELECT * FROM TcfgLanguages | @DataLanguages " });
						languages = this._parentScriptEngine.GetParameterValue("@DataLanguages") as EditorTable;
					}
					if (languages != null) 
					{
						ConfigurationEntry entry = dic.AddVisibleConfigurationEntry("Languages", FieldType.FieldTypeEnumeration);
						foreach(DataRow rec in languages.Rows)
						{
							// Each row's LCID must be a non-null int. It becomes an enumeration
							// value shown by its locale name.
							int lcid = (int) rec["LCID"];
							entry.EnumerationValues.Add(lcid, LanguageHelper.GetLocaleString(lcid, true));
						}
					}

					dic.AddVisibleConfigurationEntry("ProjectName", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.ProjectName");
					dic.AddVisibleConfigurationEntry("ProjectType", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.ProjectType");
					dic.AddVisibleConfigurationEntry("UIType", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.UIType");
					dic.AddVisibleConfigurationEntry("ProductType", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.ProductType");
					dic.AddVisibleConfigurationEntry("RuntimeType", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.RuntimeType");
					dic.AddVisibleConfigurationEntry("DesignerType", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.DesignerType");
					dic.AddVisibleConfigurationEntry("DesignerProject", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.DesignerProject");
					dic.AddVisibleConfigurationEntry("DateCreated", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.DateCreated");
					dic.AddVisibleConfigurationEntry("DateLastModified", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.DateLastModified");
					dic.AddVisibleConfigurationEntry("MelveLorVersion", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.MelveLorVersion");
					dic.AddVisibleConfigurationEntry("ProjectVersion", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.ProjectVersion");
					dic.AddVisibleConfigurationEntry("Customer", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.Customer");
					dic.AddVisibleConfigurationEntry("Developer", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.Developer");
					dic.AddVisibleConfigurationEntry("Comment", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.Comment");
					dic.AddVisibleConfigurationEntry("LCID", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.LCID");
					dic.AddVisibleConfigurationEntry("IsLocked", FieldType.FieldTypeBoolean, "ProjectConfiguration.Parameter.IsLocked");
					dic.AddVisibleConfigurationEntry("ProjectGUID", FieldType.FieldTypeBoolean, "ProjectConfiguration.Parameter.ProjectGUID");
					dic.AddVisibleConfigurationEntry("PlugInSupportOption", FieldType.FieldTypeString, "ProjectConfiguration.Parameter.PlugInSupportOption");

					// The four LCID settings are integer fields, which GetParameter defaults to 0.
					dic.AddVisibleConfigurationEntry("DefaultLCID", FieldType.FieldTypeInteger, "ProjectConfiguration.Parameter.DefaultLCID");
					dic.AddVisibleConfigurationEntry("DesignLCID", FieldType.FieldTypeInteger, "ProjectConfiguration.Parameter.DesignLCID");
					dic.AddVisibleConfigurationEntry("StartupLCID", FieldType.FieldTypeInteger, "ProjectConfiguration.Parameter.StartupLCID");
					dic.AddVisibleConfigurationEntry("HistoryLCID", FieldType.FieldTypeInteger, "ProjectConfiguration.Parameter.HistoryLCID");
					dic.AddVisibleConfigurationEntry("TextFieldMaxLength", FieldType.FieldTypeInteger, "ProjectConfiguration.Parameter.TextFieldMaxLength");
					break;
				}
				case NodeTypes.ServerComponentsConfiguration:
				{
					// ServerComponents is one enumeration holding every selectable component bit.
					// For a Client project it stays empty and the per-component columns are not
					// described.
					ConfigurationEntry entry = dic.AddVisibleConfigurationEntry("ServerComponents", FieldType.FieldTypeEnumeration);
					if (this._actProjectType != ProjectTypes.Client)
					{
						// Walks bits 0 to 8, values 1 to 256. It leaves out the variable and
						// redundancy bits when the project type has plug-in options, the kernel
						// and language bits always, and the redundancy bit for Standard projects.
						// These tests read ProjectInfo.ProjectType, not _actProjectType.
						for (int i = 0; i < 9; i++)
						{
							int val = 1 << i;
							// PDB variable system in plugin made not visible, because
							// it is configured in the system setting of project plugin
							if (PlugInHelper.HasProjectPlugInOptions(_parentScriptEngine.ProjectInfo.ProjectType)
								&& (val == (int) ServerComponents.ServerVariableSystem
								|| val == (int) ServerComponents.RedundanceSystem))
							{
								continue;
							}
							// we cannot set this bits, they are need for Server Engine
							if (val == (int) ServerComponents.KernelSystem
								|| val == (int) ServerComponents.LanguageSystem)
							{
								continue;
							}
							if (this._parentScriptEngine.ProjectInfo.ProjectType == ProjectTypes.Standard
								&& val == (int) ServerComponents.RedundanceSystem)
							{
								continue;
							}
							// Name and description captions are looked up by the bit value, e.g.
							// the key ending EnumValue.4 for bit 2.
							string unittext = this._resTexts.GetText("ClientConfigurationNode.Parameter.ServerComponents.Name.EnumValue." + val.ToString());
							string descr = this._resTexts.GetText("ClientConfigurationNode.Parameter.ServerComponents.Descr.EnumValue." + val.ToString());
							entry.EnumerationValues.Add(new EnumerationValue(val, new ServerComponentsEntry(unittext, descr)));
						}
						// Show Parameter for client not relevant
						entry = dic.AddVisibleConfigurationEntry ("Language", FieldType.FieldTypeBoolean, "ServerComponents.Parameter.Language");
						// Each of the nine per-component boolean columns gets an entry but is
						// hidden, so the editor shows only the combined ServerComponents
						// enumeration.
						entry.Visible = false;
						entry = dic.AddVisibleConfigurationEntry ("Kernel", FieldType.FieldTypeBoolean, "ServerComponents.Parameter.Kernel");
						entry.Visible = false;
						entry = dic.AddVisibleConfigurationEntry ("Trend", FieldType.FieldTypeBoolean, "ServerComponents.Parameter.Trend");
						entry.Visible = false;
						entry = dic.AddVisibleConfigurationEntry ("Recipe", FieldType.FieldTypeBoolean, "ServerComponents.Parameter.Recipe");
						entry.Visible = false;
						entry = dic.AddVisibleConfigurationEntry ("UserManager", FieldType.FieldTypeBoolean, "ServerComponents.Parameter.UserManager");
						entry.Visible = false;
						entry = dic.AddVisibleConfigurationEntry ("Logbook", FieldType.FieldTypeBoolean, "ServerComponents.Parameter.Logbook");
						entry.Visible = false;
						entry = dic.AddVisibleConfigurationEntry ("Supervision", FieldType.FieldTypeBoolean, "ServerComponents.Parameter.Supervision");
						entry.Visible = false;
						entry = dic.AddVisibleConfigurationEntry ("Alarm", FieldType.FieldTypeBoolean, "ServerComponents.Parameter.Alarm");
						entry.Visible = false;
						entry = dic.AddVisibleConfigurationEntry ("Redundancy", FieldType.FieldTypeBoolean, "ServerComponents.Parameter.Redundancy");
						entry.Visible = false;
					}
					break;
				}
				
				case NodeTypes.PlugInSystemConfiguration:
				{
					// Each Manage switch is a boolean and matches one of the eight columns
					// GetParameter reads from the PlugInSystemConfiguration section.
					dic.AddVisibleConfigurationEntry("ManageLanguageConfiguration", FieldType.FieldTypeBoolean, "PlugInSystemConfiguration.Parameter.ManageLanguageConfiguration");
					dic.AddVisibleConfigurationEntry("ManageVariableConfiguration", FieldType.FieldTypeBoolean, "PlugInSystemConfiguration.Parameter.ManageVariableConfiguration");
					dic.AddVisibleConfigurationEntry("ManageAlarmConfiguration", FieldType.FieldTypeBoolean, "PlugInSystemConfiguration.Parameter.ManageAlarmConfiguration");
					dic.AddVisibleConfigurationEntry("ManageRecipeConfiguration", FieldType.FieldTypeBoolean, "PlugInSystemConfiguration.Parameter.ManageRecipeConfiguration");
					dic.AddVisibleConfigurationEntry("ManageTrendConfiguration", FieldType.FieldTypeBoolean, "PlugInSystemConfiguration.Parameter.ManageTrendConfiguration");
					dic.AddVisibleConfigurationEntry("ManageLoggingConfiguration", FieldType.FieldTypeBoolean, "PlugInSystemConfiguration.Parameter.ManageLoggingConfiguration");
					dic.AddVisibleConfigurationEntry("ManageUserConfiguration", FieldType.FieldTypeBoolean, "PlugInSystemConfiguration.Parameter.ManageUserConfiguration");
					dic.AddVisibleConfigurationEntry("ManageProjectConfiguration", FieldType.FieldTypeBoolean, "PlugInSystemConfiguration.Parameter.ManageProjectConfiguration");
					break;
				}
				case NodeTypes.RuntimeConfiguration:
				{
					// Runtime entries include the four flags GetParameter derives from the
					// vwemanager bit field; vwemanager itself has no entry.
					dic.AddVisibleConfigurationEntry("cycle", FieldType.FieldTypeInteger, "RuntimeConfiguration.Parameter.CycleTime");
					dic.AddVisibleConfigurationEntry("idle", FieldType.FieldTypeInteger, "RuntimeConfiguration.Parameter.IdleTime");
					dic.AddVisibleConfigurationEntry("WaitForDeviceEvent", FieldType.FieldTypeInteger, "RuntimeConfiguration.Parameter.WaitTimeForRaldeRenDriver");
					dic.AddVisibleConfigurationEntry("EncryptData", FieldType.FieldTypeBoolean, "RuntimeConfiguration.Parameter.EncryptData");
					dic.AddVisibleConfigurationEntry("Encryption", FieldType.FieldTypeString, "RuntimeConfiguration.Parameter.WriteAccessPassword");
					dic.AddVisibleConfigurationEntry("OneThreadPerClient", FieldType.FieldTypeBoolean, "RuntimeConfiguration.Parameter.UseMultithreadingForVariableChangeEvents");
					dic.AddVisibleConfigurationEntry("ReadAllItemsOnStartUp", FieldType.FieldTypeBoolean, "RuntimeConfiguration.Parameter.ReadAllVariablesOnceOnStartUp");
					dic.AddVisibleConfigurationEntry("DisableVariablesDialog", FieldType.FieldTypeBoolean, "RuntimeConfiguration.Parameter.DisableVariablesDialog");
					dic.AddVisibleConfigurationEntry("DisableStartStopExitMenu", FieldType.FieldTypeBoolean, "RuntimeConfiguration.Parameter.DisableStartStopExitMenu");
					dic.AddVisibleConfigurationEntry("DisableConfigurationDialog", FieldType.FieldTypeBoolean, "RuntimeConfiguration.Parameter.DisableConfigurationDialog");
					dic.AddVisibleConfigurationEntry("StorageWithNames", FieldType.FieldTypeBoolean, "RuntimeConfiguration.Parameter.StorageWithNames");
					dic.AddVisibleConfigurationEntry("AllowAccessRaldeRenOPCUAServer", FieldType.FieldTypeBoolean, "RuntimeConfiguration.Parameter.AllowAccessRaldeRenOPCUAServer");
					dic.AddVisibleConfigurationEntry("CertificateValidTime", FieldType.FieldTypeInteger, "RuntimeConfiguration.Parameter.CertificateValidTime");
					dic.AddVisibleConfigurationEntry("EnableStringArrays", FieldType.FieldTypeBoolean, "RuntimeConfiguration.Parameter.EnableStringArrays");
					dic.AddVisibleConfigurationEntry("ProjectServerExtensionsEnabled", FieldType.FieldTypeBoolean, "RuntimeConfiguration.Parameter.ProjectServerExtensionsEnabled");
					
					break;
				}
				case NodeTypes.ServerProjectsConfiguration:
				{
					// The server project list settings need the node, so their enumerations can
					// offer the names of its children.
					TryToAddServerProjectsConfigs(node, dic);
					break;
				}
				case NodeTypes.ServerProjectConfiguration:
				{
					TryToAddServerProjectConfigs(dic);
					break;
				}
				case NodeTypes.LicenseInformation:
				{
					// License name and key are plain strings stored as CN and CK.
					dic.AddVisibleConfigurationEntry("CN", FieldType.FieldTypeString, "CustomerLicense.Parameter.Licensee");
					dic.AddVisibleConfigurationEntry("CK", FieldType.FieldTypeString, "CustomerLicense.Parameter.LicenseKey");
					break;
				}
			}
			return dic;
		}

		protected override EditorTable GetParameter(Node node)
		{
			// Reset the script engine
			this._parentScriptEngine.Reset();

			EditorTable table = null;

			if (node != null)
			{
				// get parameter node config
				ConfigurationDictionary config = this.GetParameterConfiguration(node);

				switch (node.NodeType)
				{
					case NodeTypes.ClientConfiguration:
					{
						EditorTable parameter = new EditorTable();
						// Each column carries a DataColumn default that any new row receives; for
						// example, RPCTimeOut starts at 20000 and ConnectionTimeout at 60000.
						// Columns such as ClientPort, ServerPort and BindToNIC are read and
						// written but have no dictionary entry.
						parameter.Columns.Add("EventViewTopmost", typeof(int)).DefaultValue = 0;
						parameter.Columns.Add("RPCTimeOut", typeof(int)).DefaultValue = 20000;
						parameter.Columns.Add("ConnectionTimeout", typeof(int)).DefaultValue = 60000;
						parameter.Columns.Add("EventLogMaxSize" , typeof(int)).DefaultValue = 32767;
						parameter.Columns.Add("EventViewPosition" , typeof(int)).DefaultValue = 6;
						parameter.Columns.Add("BlinkCycle" , typeof(int)).DefaultValue = 300;
						parameter.Columns.Add("EventLog" , typeof(int)).DefaultValue = 65535;
						parameter.Columns.Add("EventView" , typeof(int)).DefaultValue = 32991;
						parameter.Columns.Add("MaxReconnect" , typeof(int)).DefaultValue = -1;
						parameter.Columns.Add("ToggleAlarmLineCycle" , typeof(int)).DefaultValue = 3;
						parameter.Columns.Add("ClientType" , typeof(int)).DefaultValue = 0;
						parameter.Columns.Add("EatsF10", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("EatsF1", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("ReconnectOnError", typeof(bool)).DefaultValue = true;
						parameter.Columns.Add("ServerProject" , typeof(string)).DefaultValue = "";
						parameter.Columns.Add("ServerComputerName" , typeof(string)).DefaultValue = "";
						parameter.Columns.Add("ClientPort" , typeof(int)).DefaultValue = 4002;
						parameter.Columns.Add("ServerPort" , typeof(int)).DefaultValue = 4001;
						parameter.Columns.Add("DebugLevel" , typeof(int)).DefaultValue = 0;
						parameter.Columns.Add("OptimizedItemActivation" , typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("EventLogClear" , typeof(bool)).DefaultValue = true;						
						parameter.Columns.Add("EventLogFile" , typeof(string)).DefaultValue = "";
						parameter.Columns.Add("ConnectionAttempts" , typeof(int)).DefaultValue = 1;
						parameter.Columns.Add("EventViewDisabled", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("TopAlarmToggleNormal", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("BindToNIC", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("IsDeferredActivationEnabled", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("UnitConversionInTexts", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("KeepViewsLoaded", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("SwitchMarkupXmlLanguage", typeof(bool)).DefaultValue = true;
						parameter.Columns.Add("PropertyBindingEvaluatesOPCQuality", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("SybeRenDefaultBorderStyle", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("AllwaysCheckLimits", typeof(bool)).DefaultValue = false;
						
						this._parentScriptEngine.SetParameterValue("@Parameters", parameter);
						// The table is returned only if the command reports success; otherwise
						// table stays null.
						if (this._parentScriptEngine.Command(new string[] { "READCONFIGURATIONPARAMETERS | ClientConfig | @Parameters " }))
						{
							table = parameter;
							table.Configuration = config;
							table.Symbol = "ProjectConfigurationClient";
							table.CaptionItems = this._resTexts.GetText("ClientConfigurationNode.Caption");
							table.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ClientConfigurationNode";
						}
						break;
					}
					case NodeTypes.GlobalConfiguration:
					{
						EditorTable parameter = new EditorTable();
						parameter.Columns.Add("ProjectType", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("DateCreated", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("ProjectVersion", typeof(string)).DefaultValue = "1.0";
						parameter.Columns.Add("LCID", typeof(int)).DefaultValue = 1031;
						parameter.Columns.Add("DesignerProject", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("DesignerType", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("UIType", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("RuntimeType", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("ProductType", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("DBVersion", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("ProjectName", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("UserTemplate", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("ProjectPath", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("DateLastModified", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("Comment", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("Customer", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("Developer", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("MelveLorVersion", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("ProjectTemplate", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("TextFieldTypeIsMemo", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("IsLocked", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("ProjectGUID", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("PlugInSupportOption", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("TextFieldMaxLength", typeof(int)).DefaultValue = 255;
						parameter.Columns.Add("DefaultLCID", typeof(int)).DefaultValue = 0;
						parameter.Columns.Add("DeveloperLCID", typeof(int)).DefaultValue = 0;
						parameter.Columns.Add("DesignLCID", typeof(int)).DefaultValue = 0;
						parameter.Columns.Add("StartupLCID", typeof(int)).DefaultValue = 0;
						parameter.Columns.Add("HistoryLCID", typeof(int)).DefaultValue = 0;

						// read values
						this._parentScriptEngine.SetParameterValue("@Parameters", parameter);
						if (this._parentScriptEngine.Command(new string[] { "READCONFIGURATIONPARAMETERS | Global | @Parameters " }))
						{
							// DeveloperLCID, when stored and non-zero, overrides LCID for display:
							// a stored LCID of 1031 with DeveloperLCID 1033 shows 1033. The column
							// is then dropped, so the editor never sees it. SetParameter adds it
							// back and copies LCID into it on save.
							if (parameter.Columns.Contains("DeveloperLCID"))
							{
								if (parameter.Rows[0]["DeveloperLCID"] != DBNull.Value && (int) parameter.Rows[0]["DeveloperLCID"] != 0)
								{
									parameter.Rows[0]["LCID"] = parameter.Rows[0]["DeveloperLCID"];
								}
								parameter.Columns.Remove("DeveloperLCID");
							}


							table = parameter;
							table.Configuration = config;
							table.Symbol = "ProjectConfigurationGlobalProperties";
							table.CaptionItems = this._resTexts.GetText("Global.Caption");
							table.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.GlobalConfigurationNode";

							// transient values
							table.Rows[0]["ProjectPath"] = this._parentScriptEngine.ProjectInfo.ProjectPath;
							// ProjectPath from the engine's project info and TextFieldTypeIsMemo
							// forced to true overwrite whatever the Global section held, on every
							// successful read.
							table.Rows[0]["TextFieldTypeIsMemo"] = true;
						}
						break;
					}
					case NodeTypes.ServerComponentsConfiguration:
					{
						EditorTable parameter = new EditorTable();
						// One boolean per server component. These column names are the ones
						// GetSystemType and GetSystemInstance map in UpdateServerComponents.
						parameter.Columns.Add("Language", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("Kernel", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("Trend", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("Recipe", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("UserManager", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("Logbook", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("Supervision", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("Alarm", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("Redundancy", typeof(bool)).DefaultValue = false;

						// read values
						this._parentScriptEngine.SetParameterValue("@Parameters", parameter);
						if (this._parentScriptEngine.Command(new string[] { "READCONFIGURATIONPARAMETERS | ServerComponents | @Parameters " }))
						{
							table = parameter;
							table.Configuration = config;
							table.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerComponentsConfigurationNode";
							table.Symbol = "ProjectConfigurationSystems";
							table.CaptionItems = this._resTexts.GetText("ServerComponents.Caption");
						}
						break;
					}
					case NodeTypes.PlugInSystemConfiguration:
					{
						EditorTable parameter = new EditorTable();
						parameter.Columns.Add("ManageLanguageConfiguration", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("ManageVariableConfiguration", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("ManageAlarmConfiguration", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("ManageTrendConfiguration", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("ManageRecipeConfiguration", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("ManageUserConfiguration", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("ManageLoggingConfiguration", typeof(bool)).DefaultValue = false;						
						parameter.Columns.Add("ManageProjectConfiguration", typeof(bool)).DefaultValue = false;

						// read values
						this._parentScriptEngine.SetParameterValue("@Parameters", parameter);
						if (this._parentScriptEngine.Command(new string[] { "READCONFIGURATIONPARAMETERS | PlugInSystemConfiguration | @Parameters " }))
						{
							table = parameter;
							table.Configuration = config;
							table.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.PlugInSystemConfigurationNode";
							table.Symbol = "ProjectPlugInSystemConfiguration";
							table.CaptionItems = this._resTexts.GetText("PlugInSystemConfiguration.Caption");
						}
						break;
					}
					case NodeTypes.RuntimeConfiguration:
					{
						// Uses the same version padding as InitializeGroups to build the
						// ProjectName default. For example, product type P, version "7.5" and
						// project "Plant" give "P:705:Plant".
						string [] values = this._parentScriptEngine.ProjectInfo.Version.Split('.');
						string sversion = values[0];
						if (values[1].Length==1)
							sversion += "0" + values[1];
						else
							sversion += values[1];

						EditorTable parameter = new EditorTable();
						parameter.Columns.Add("ReadAllItemsOnStartUp", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("idle", typeof(int)).DefaultValue = 1;
						parameter.Columns.Add("WaitForDeviceEvent", typeof(int)).DefaultValue = 0;
						parameter.Columns.Add("Encryption" , typeof(string)).DefaultValue = "";
						parameter.Columns.Add("cycle", typeof(int)).DefaultValue = 100;
						// vwemanager is an integer bit field holding several runtime switches. It
						// is read as is and split into boolean columns after the read.
						parameter.Columns.Add("vwemanager", typeof(int)).DefaultValue = 0;
						parameter.Columns.Add("EncryptData", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("ProjectName", typeof(string)).DefaultValue = this._parentScriptEngine.ProjectInfo.ProductType.ToString() + ":" + sversion + ":" + this._parentScriptEngine.ProjectInfo.ProjectName;
						parameter.Columns.Add("OneThreadPerClient", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("StorageWithNames", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("CertificateValidTime", typeof(int)).DefaultValue = 1825;
						parameter.Columns.Add("EnableStringArrays", typeof(bool)).DefaultValue = false;
						parameter.Columns.Add("ProjectServerExtensionsEnabled", typeof(bool)).DefaultValue = false;

						// read values
						this._parentScriptEngine.SetParameterValue("@Parameters", parameter);
						if (this._parentScriptEngine.Command(new string[] { "READCONFIGURATIONPARAMETERS | config | @Parameters " }))
						{
							table = parameter;
							table.Configuration = config;
							table.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RuntimeConfigurationNode";
							table.Symbol = "ItemConfiguration";
							table.CaptionItems = this._resTexts.GetText("Runtime.Caption");
							
							// The four derived columns are added after the read, so the engine
							// never fills them. Their values come from vwemanager bits below.
							table.Columns.Add("DisableVariablesDialog", typeof(bool));
							table.Columns.Add("DisableStartStopExitMenu", typeof(bool));
							table.Columns.Add("DisableConfigurationDialog", typeof(bool));
							table.Columns.Add("AllowAccessRaldeRenOPCUAServer", typeof(bool));

							DataRow rec = table.Rows[0];
							// The cast requires vwemanager to hold a non-null int.
							int blobMode = (int) rec["vwemanager"];
							rec["DisableVariablesDialog"] = BlobModeHelper.GetBlobModeBit(blobMode, (int) BlobModeHelper.TypeOfModeBit.DisableVariablesDialog);
							rec["DisableStartStopExitMenu"] = BlobModeHelper.GetBlobModeBit(blobMode, (int) BlobModeHelper.TypeOfModeBit.DisableStartStopExitMenu);
							rec["DisableConfigurationDialog"] = BlobModeHelper.GetBlobModeBit(blobMode, (int) BlobModeHelper.TypeOfModeBit.DisableConfigurationDialog);
							rec["AllowAccessRaldeRenOPCUAServer"] = BlobModeHelper.GetBlobModeBit(blobMode, (int) BlobModeHelper.TypeOfModeBit.AllowAccessSybeRenOPCUAServer);
							// AcceptChanges records the derived values as original, so the row
							// counts as Modified only after a user edit. SetParameter relies on
							// that state to fold the flags back into vwemanager.
							table.AcceptChanges();
						}
						break;
					}
					
					case NodeTypes.ServerProjectsConfiguration:
					{
						// Reads for the server project list and for a single server project are
						// delegated to helpers that return null on failure.
						table = TryToGetServerProjectsParameter(node, config);
						break;
					}
					case NodeTypes.ServerProjectConfiguration:
					{
						table = TryToGetServerProjectParameter(node, config);
						break;
					}
					
					case NodeTypes.LicenseInformation:
					{
						EditorTable parameter = new EditorTable();
						// License data shares the Global section with the global settings but
						// reads only these three columns; LicenceInfo has no dictionary entry.
						parameter.Columns.Add("LicenceInfo", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("CN", typeof(string)).DefaultValue = "";
						parameter.Columns.Add("CK", typeof(string)).DefaultValue = "";
		
						// read values
						this._parentScriptEngine.SetParameterValue("@Parameters", parameter);
						if (this._parentScriptEngine.Command(new string[] { "READCONFIGURATIONPARAMETERS | Global | @Parameters " }))
						{
							table = parameter;
							table.Configuration = config;
							table.Symbol = "ProjectConfigurationLicenseInformation";
							table.CaptionItems = this._resTexts.GetText("LicenseInformationNode.Caption");
							table.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.LicenseInformationNode";
						}
						break;
					}
				}				
			} 

			// ParentNode is set on any non-null result, linking the table to the node it was read
			// for.
			if (table != null)
				table.ParentNode = node;

			return table;
		}
		
		protected override void SetParameter(Node node, EditorTable parameter)
		{
			// Reset the script engine
			this._parentScriptEngine.Reset();
			
			if (node != null && parameter != null)
			{
				string[] cmd = null;
				switch (node.NodeType)
				{
					case NodeTypes.ClientConfiguration:
					{
						cmd = new string [] { "WRITECONFIGURATIONPARAMETERS | ClientConfig | @Parameters " };
						break;
					}
					case NodeTypes.GlobalConfiguration:
					{							
						// Row 0 is the single row built by GetParameter. When it is new or edited
						// and LCID differs, the engine's DevelopmentLCID becomes "L" plus the
						// value, so 1033 gives "L1033".
						DataRow rec = parameter.Rows[0];
						if (rec.RowState == DataRowState.Modified || rec.RowState == DataRowState.Added)
						{
							if (parameter.Columns.Contains("LCID") && rec["LCID"] != DBNull.Value && this._parentScriptEngine.DevelopmentLCID != "L" + rec["LCID"].ToString())
							{
								this._parentScriptEngine.DevelopmentLCID = "L" + rec["LCID"].ToString();
							}
						}
						// GetParameter removed DeveloperLCID, so it is restored here and set to
						// LCID on every save, edited or not. The next read then shows the same
						// language.
						if (!parameter.Columns.Contains("DeveloperLCID"))
							parameter.Columns.Add("DeveloperLCID", typeof(int));
						rec["DeveloperLCID"] = rec["LCID"];
						cmd = new string [] { "WRITECONFIGURATIONPARAMETERS | Global | @Parameters " };
						break;
					}
					case NodeTypes.LicenseInformation:
					{
						// License data goes to the Global section like the global settings, but
						// the table holds only the license columns.
						cmd = new string [] { "WRITECONFIGURATIONPARAMETERS | Global | @Parameters " };
						break;
					}
					case NodeTypes.ServerComponentsConfiguration:
					{
						cmd = new string [] { "WRITECONFIGURATIONPARAMETERS | ServerComponents | @Parameters " };
						break;
					}
					case NodeTypes.PlugInSystemConfiguration:
					{
						cmd = new string [] { "WRITECONFIGURATIONPARAMETERS | PlugInSystemConfiguration | @Parameters " };
						break;
					}
					case NodeTypes.RuntimeConfiguration:
					{
						
						DataRow rec = parameter.Rows[0];
						// Only an edited row folds the four boolean columns back into vwemanager.
						// Each call sets or clears one bit and starts from the result of the
						// previous call. An unchanged row keeps the value that was read.
						if (rec.RowState == DataRowState.Modified)
						{
							rec["vwemanager"] = BlobModeHelper.SetBlobModeBit((int) rec["vwemanager"], (int) BlobModeHelper.TypeOfModeBit.DisableVariablesDialog, (bool) rec["DisableVariablesDialog"]);
							rec["vwemanager"] = BlobModeHelper.SetBlobModeBit((int) rec["vwemanager"], (int) BlobModeHelper.TypeOfModeBit.DisableStartStopExitMenu, (bool) rec["DisableStartStopExitMenu"]);
							rec["vwemanager"] = BlobModeHelper.SetBlobModeBit((int) rec["vwemanager"], (int) BlobModeHelper.TypeOfModeBit.DisableConfigurationDialog, (bool) rec["DisableConfigurationDialog"]);
							rec["vwemanager"] = BlobModeHelper.SetBlobModeBit((int) rec["vwemanager"], (int) BlobModeHelper.TypeOfModeBit.AllowAccessSybeRenOPCUAServer, (bool) rec["AllowAccessRaldeRenOPCUAServer"]);
						}
						cmd = new string [] { "WRITECONFIGURATIONPARAMETERS | config | @Parameters " };
						break;
					}
					case NodeTypes.ServerProjectConfiguration:
					{
						// Server project nodes update TcfgServerProjects and the node name in the
						// helper. cmd stays null, so nothing below runs.
						this.TryToUpdateServerProjectParameter(node, parameter);
						break;
					}
					case NodeTypes.ServerProjectsConfiguration:
					{
						this.TryToUpdateServerProjectsParameter(parameter);
						break;
					}
					
				}

				// After a successful write, a Global save refreshes _actProjectType from the saved
				// ProjectType text. A ServerComponents save adds or removes systems on the engine
				// to match. A failed write skips both.
				if (cmd != null)
				{
					this._parentScriptEngine.SetParameterValue("@Parameters", parameter);
					if (this._parentScriptEngine.Command(cmd))
					{
						switch (node.NodeType)
						{
							case NodeTypes.GlobalConfiguration:
							{
								SetProjectType(((DataTable) parameter).Rows[0]["ProjectType"] as string);
								break;
							}
							case NodeTypes.ServerComponentsConfiguration:
							{
								this.UpdateServerComponents(node);
								break;
							}
							default:
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only PlugInPlaceHolders nodes produce sub-groups; any other node type returns null.
		/// </summary>
		protected override EditorTable GetSubGroups(Node node)
		{
			this._parentScriptEngine.Reset();
						
			EditorTable table = null;

			// Select the parent group and from it select each Node
			switch (node.NodeType)
			{
				case NodeTypes.PlugInPlaceHolders:
				{
					// Add virtual channel place holders
					string sql =
						"SELECT * " +
						"FROM TpdbDevices " +
						"WHERE IsVirtual= -1";
					// @Devices is preset with a new ChannelEditorTableAccess before the read. The
					// result is then cast to EditorTable, so the read must leave an EditorTable
					// there.
					string [] cmd = new string [] { "DATAREADER | " + sql + " | @Devices " };
					this._parentScriptEngine.SetParameterValue("@Devices", new ChannelEditorTableAccess());
					this._parentScriptEngine.Command(cmd);
					EditorTable devices = (EditorTable) this._parentScriptEngine.GetParameterValue("@Devices");
					// If the read table has no IsVirtual column, table stays null and nothing is
					// returned.
					if (devices.Columns.Contains("IsVirtual"))
					{
						table = new EditorTable();
						table.Columns.Add("Name", typeof(string));
						table.Columns.Add("PlaceHolder", typeof(string));
						table.Columns.Add("Comment", typeof(string));
						table.Columns.Add("IsSystem", typeof(bool));
						foreach (DataRow row in devices.Rows)
						{
							DataRow rec = table.NewRow();
							rec["Name"] = (string) row["Name"];
							// Each virtual device becomes a placeholder wrapped in section signs:
							// device "Line1" gives "§Line1§". The Name and Comment casts need
							// non-null strings.
							rec["PlaceHolder"] = "§" + (string) row["Name"] + "§";
							rec["Comment"] = (string) row["Comment"];
							rec["IsSystem"] = true;
							table.Rows.Add(rec);
						}
						ConfigurationDictionary config = new ConfigurationDictionary(this._resTexts);
						config.AddInvisibleConfigurationEntry("IsSystem");
						// IsSystem is hidden, and Name is given FrozenColumnIndex 1.
						config.AddVisibleConfigurationEntry("Name", FieldType.FieldTypeString, "PlugInPlaceHolders.Column.Name").FrozenColumnIndex = 1;
						config.AddVisibleConfigurationEntry("PlaceHolder", FieldType.FieldTypeString, "PlugInPlaceHolders.Column.PlaceHolder");
						table.Columns["PlaceHolder"].DefaultValue = "";
						config.AddVisibleConfigurationEntry("Comment", FieldType.FieldTypeString, "PlugInPlaceHolders.Column.Comment");
						table.Columns["Comment"].DefaultValue = "";
						table.Configuration = config;
						// Functions None gives this generated list no edit functions.
						table.Functions = EditFunctions.None;
						table.Symbol = "ItemChannel";
						table.Caption = this._resTexts.GetText("PlugInPlaceHolders.VirtualChannel.Captions");
						table.CaptionItems = this._resTexts.GetText("PlugInPlaceHolders.VirtualChannel.Captions");
						
					}
					break;
				}
			}

			if (table != null)
				table.ParentNode = node;
				
			// return the table
			return table;
		}

		protected override EditorTable GetElements(Node node)
		{
			this._parentScriptEngine.Reset();
			EditorTable table = null;

			string sql;
			string [] cmd;

			switch (node.NodeType)
			{
				case NodeTypes.ComputerNamesConfiguration:
				{
					sql = "SELECT [ID], [ParentID], [Section], [Entry], [Value], [DataType] " +
							"FROM TcfgSystem WHERE [Section] = 'ComputerNames'";
					cmd = new string [] { "DATAREADER | " + sql + " | @Data " };
					this._parentScriptEngine.Command(cmd);
					EditorTable computerNames = (EditorTable) this._parentScriptEngine.GetParameterValue("@Data");

					ConfigurationDictionary config = new ConfigurationDictionary(this._resTexts);
					config.AddInvisibleConfigurationEntry("UniqueDataRow");
					config.AddInvisibleConfigurationEntry("ID");
					config.AddInvisibleConfigurationEntry("ParentID");
					// The defaults fill the hidden columns of rows added in the editor: ParentID
					// 0, DataType 3, and Section ComputerNames so a new row matches the query
					// filter above.
					computerNames.Columns["ParentID"].DefaultValue = 0;
					config.AddInvisibleConfigurationEntry("Section");
					computerNames.Columns["Section"].DefaultValue = "ComputerNames";
					config.AddInvisibleConfigurationEntry("DataType");
					computerNames.Columns["DataType"].DefaultValue = 3;
					// Entry must be unique, so the DataTable refuses two computer names with the
					// same Entry.
					computerNames.Columns["Entry"].Unique = true;
					config.AddVisibleConfigurationEntry("Entry", FieldType.FieldTypeString, "ComputerNames.Column.Entry").FrozenColumnIndex = 1;
					config.AddVisibleConfigurationEntry("Value", FieldType.FieldTypeString, "ComputerNames.Column.Value");
					computerNames.Columns["Value"].DefaultValue = "";
					table = computerNames;
					table.Configuration = config;
					table.Symbol = "ProjectConfigurationComputerNames";
					table.Caption = this._resTexts.GetText("DefinitionNode.ComputerNames");
					table.Functions = EditFunctions.Change | EditFunctions.Reset | EditFunctions.Add | EditFunctions.Delete;
					table.CreateAddRowService(this._resTexts.GetText("ComputerNames.New"), "Entry");
					break;
				}
				case NodeTypes.PlugInPlaceHolders:
				{
					// Placeholders here come from TcfgPlugInPlaceHolders. GetSubGroups builds the
					// separate virtual-channel list from TpdbDevices.
					sql = String.Format("SELECT * FROM {0}", "TcfgPlugInPlaceHolders");
					cmd = new string [] { "DATAREADER | " + sql + " | @Data" };
					this._parentScriptEngine.Command(cmd);
					table = (EditorTable) this._parentScriptEngine.GetParameterValue("@Data");
					// Placeholder names must be unique within the table.
					table.Columns["Name"].Unique = true;

					ConfigurationDictionary config = new ConfigurationDictionary(this._resTexts);
					config.AddInvisibleConfigurationEntry("ID");
					config.AddInvisibleConfigurationEntry("UniqueDataRow");
					// IsSystem is registered but hidden, and new rows default to false.
					// SetElements protects only rows whose IsSystem is true, so user rows can be
					// renamed or deleted.
					config.AddVisibleConfigurationEntry("IsSystem", FieldType.FieldTypeBoolean, "PlugInPlaceHolders.Column.IsSystem").Visible = false;
					table.Columns["IsSystem"].DefaultValue = false;
					config.AddVisibleConfigurationEntry("Name", FieldType.FieldTypeString, "PlugInPlaceHolders.Column.Name").FrozenColumnIndex = 1;
					config.AddVisibleConfigurationEntry("PlaceHolder", FieldType.FieldTypeString, "PlugInPlaceHolders.Column.PlaceHolder");
					table.Columns["PlaceHolder"].DefaultValue = "";
					config.AddVisibleConfigurationEntry("Comment", FieldType.FieldTypeString, "PlugInPlaceHolders.Column.Comment");
					table.Columns["Comment"].DefaultValue = "";
					// DefaultValue and PossibleValues get entries only when the stored table has
					// those columns.
					if (table.Columns.Contains("DefaultValue"))
					{
						config.AddVisibleConfigurationEntry("DefaultValue", FieldType.FieldTypeString, "PlugInPlaceHolders.Column.DefaultValue");
						table.Columns["DefaultValue"].DefaultValue = "";
					}
					if (table.Columns.Contains("PossibleValues"))
					{
						config.AddVisibleConfigurationEntry("PossibleValues", FieldType.FieldTypeString, "PlugInPlaceHolders.Column.PossibleValues");
						table.Columns["PossibleValues"].DefaultValue = "";
					}
					table.Configuration = config;
					table.Functions = EditFunctions.Change | EditFunctions.Reset | EditFunctions.Add | EditFunctions.Delete;
					table.Symbol = "ProjectPlugInPlaceHolders";
					table.Caption = this._resTexts.GetText("PlugInPlaceHolders.Caption");
					table.CaptionItems = this._resTexts.GetText("PlugInPlaceHolders.Captions");
					table.CreateAddRowService(this._resTexts.GetText("PlugInPlaceHolders.New"), "Name");
					break;
				}
				case NodeTypes.PlugInDependencies:
				{
					sql = String.Format("SELECT * FROM {0}", "TcfgPlugInDependencies");
					cmd = new string [] { "DATAREADER | " + sql + " | @Data" };
					this._parentScriptEngine.Command(cmd);
					table = (EditorTable) this._parentScriptEngine.GetParameterValue("@Data");
					// ProjectName must be unique among the dependencies.
					table.Columns["ProjectName"].Unique = true;

					ConfigurationDictionary config = new ConfigurationDictionary(this._resTexts);
					config.AddInvisibleConfigurationEntry("ID");
					config.AddInvisibleConfigurationEntry("UniqueDataRow");
					config.AddVisibleConfigurationEntry("ProjectName", FieldType.FieldTypeString, "PlugInDependencies.Column.ProjectName").FrozenColumnIndex = 1;
					config.AddVisibleConfigurationEntry("ProjectGUID", FieldType.FieldTypeString, "PlugInDependencies.Column.ProjectGUID");
					config.AddVisibleConfigurationEntry("ProjectType", FieldType.FieldTypeString, "PlugInDependencies.Column.ProjectType");
					config.AddVisibleConfigurationEntry("ProjectVersion", FieldType.FieldTypeString, "PlugInDependencies.Column.ProjectVersion");
					config.AddVisibleConfigurationEntry("RaldeRenVersion", FieldType.FieldTypeString, "PlugInDependencies.Column.RaldeRenVersion");
					config.AddVisibleConfigurationEntry("ProjectLastModified", FieldType.FieldTypeDate, "PlugInDependencies.Column.ProjectLastModified");
					config.AddVisibleConfigurationEntry("SynchronizationTime", FieldType.FieldTypeDate, "PlugInDependencies.Column.SynchronizationTime");
					table.Configuration = config;
					// Dependencies are shown with no edit functions.
					table.Functions = EditFunctions.None;
					table.Symbol = "ProjectPlugInDependencies";
					table.Caption = this._resTexts.GetText("PlugInDependencies.Caption");
					table.CaptionItems = this._resTexts.GetText("PlugInDependencies.Captions");
					break;
				}
			}

			if (table != null)
				table.ParentNode = node;

			return table;
		}

		protected override void SetSubGroups(Node node, EditorTable groups)
		{
			this._parentScriptEngine.Reset();

			if (groups != null)
			{
				switch (node.NodeType)
				{
				}
			}
		}

		protected override void SetElements(Node node,EditorTable elements)
		{
			this._parentScriptEngine.Reset();
			if (elements!=null)
			{
				switch (node.NodeType)
				{
					case NodeTypes.ComputerNamesConfiguration:
					{
						ScriptDataTable pagedef = new ScriptDataTable();
						// A new row is inserted into TcfgSystem. The ID returned in @ID is written
						// back to the row's ID column.
						pagedef.ScriptAddNew = new string[] 
							{
								"INSERTROW | TcfgSystem | @Schema | @ID | ID |  |  ",
								"SETROWVALUE | ID | @ID "
							};
						// The order of the rename steps matters. The original Entry is captured
						// before UPDATEROW overwrites it. The MACHINE_RENAME feedback and the two
						// lookups on TusrGroupConnections come before the update that moves those
						// connections to the new machine name and checksum.
						pagedef.ScriptUpdate = new string[] 
							{
								"READROWVALUE | Entry | @OriginalEntry | O ", 
								"UPDATEROW | TcfgSystem | @Schema | ID |  |  | ID = $ID",
								"FEEDBACK | MACHINE_RENAME @OriginalEntry , $Entry " ,
								"SQLScalar | SELECT UserID FROM TusrGroupConnections WHERE Machine = '@OldMachineName' | @UserID ",
								"SQLScalar | SELECT UserGroupID FROM TusrGroupConnections WHERE Machine = '@OldMachineName' | @UserGroupID ",
								"FEEDBACK | MACHINE_RENAME_CHECKSUM",
								"SQL | UPDATE TusrGroupConnections SET Machine = '@NewMachineName', Checksum = '@NewChecksum' WHERE Machine = '@OldMachineName' | Null-Transact "
							};
						// Deleting a computer name also deletes the TusrGroupConnections rows for
						// that machine.
						pagedef.ScriptDelete = new string[]
							{
								"DELETEROW | TcfgSystem | ID = $ID ",
								"FEEDBACK | MACHINE_DELETE $Entry", 
								"SQL | DELETE * FROM TusrGroupConnections WHERE Machine = '@MachineName' | Null-Transact "
						};
						pagedef.Table = elements;
						this._parentScriptEngine.SetParameterValue("@DataPage", pagedef);
						// The schema query uses the same columns as the ComputerNames read in
						// GetElements.
						this._parentScriptEngine.Command(
							new string [] {	
											 "READSCHEMA | Select [ID], [ParentID], [Section], [Entry], [Value], [DataType] FROM TcfgSystem WHERE ID = 0 | @Schema ",
											 "DATAPAGESCRIPT | @DataPage"}
							);
						break;
					}
					case NodeTypes.PlugInPlaceHolders:
					{
						// Placeholder rows use generic insert, update and delete scripts on
						// TcfgPlugInPlaceHolders, keyed by ID.
						ScriptDataTable pagedef = new ScriptDataTable();
						pagedef.ScriptAddNew = new string[] 
							{
								String.Format("INSERTROW | {0} | " +
								"@Schema | @ID | ID | | ", "TcfgPlugInPlaceHolders"),
								"SETROWVALUE | ID | @ID "
							};
						pagedef.ScriptUpdate = new string[] 
							{
								String.Format("UPDATEROW | {0} | " +
								"@Schema | ID | | | ID = $ID", "TcfgPlugInPlaceHolders")
							};
						pagedef.ScriptDelete = new string[]
							{
								String.Format("DELETEROW | {0} | ID = $ID ", "TcfgPlugInPlaceHolders")
							};
						// Protects system placeholders before writing. A renamed IsSystem row gets
						// its original Name back, and a deleted IsSystem row is restored. RowState
						// is tested first because a deleted row allows only Original values, so
						// the Current lookups in the first test must not run for it.
						foreach (DataRow row in elements.Rows)
						{
							if (row.RowState == DataRowState.Modified
								&& row["IsSystem"] != DBNull.Value && (bool) row["IsSystem"]
								&& ((string) row["Name", DataRowVersion.Current]) !=  ((string) row["Name", DataRowVersion.Original]))
							{
								// Only the Name is reverted; other edits to a system row, such as
								// its Comment, are still written.
								row["Name"] = (string) row["Name", DataRowVersion.Original];
							}
							else
							{
								if (row.RowState == DataRowState.Deleted
									&& row["IsSystem", DataRowVersion.Original] != DBNull.Value && (bool) row["IsSystem", DataRowVersion.Original])
								{
									// RejectChanges returns the deleted row to its unchanged
									// state, so the row is no longer marked deleted when the table
									// is written.
									row.RejectChanges();
								}
							}
						}
						pagedef.Table = elements;
						this._parentScriptEngine.SetParameterValue("@DataPage", pagedef);
						// The schema read and page script run only after the loop above has
						// reverted protected changes.
						this._parentScriptEngine.Command(
							new string [] {	String.Format("READSCHEMA | Select * " +
							"FROM {0} WHERE ID = 0 | @Schema ", "TcfgPlugInPlaceHolders"),
								"DATAPAGESCRIPT | @DataPage"}
							);
						break;
					}
					case NodeTypes.PlugInDependencies:
					{
						// Dependencies use the same generic insert, update and delete scripts as
						// placeholders, against TcfgPlugInDependencies, with no protected rows.
						ScriptDataTable pagedef = new ScriptDataTable();
						pagedef.ScriptAddNew = new string[] 
							{
								String.Format("INSERTROW | {0} | " +
								"@Schema | @ID | ID | | ", "TcfgPlugInDependencies"),
								"SETROWVALUE | ID | @ID "
							};
						pagedef.ScriptUpdate = new string[] 
							{
								String.Format("UPDATEROW | {0} | " +
								"@Schema | ID | | | ID = $ID", "TcfgPlugInDependencies")
							};
						pagedef.ScriptDelete = new string[]
							{
								String.Format("DELETEROW | {0} | ID = $ID ", "TcfgPlugInDependencies")
							};
						pagedef.Table = elements;
						this._parentScriptEngine.SetParameterValue("@DataPage", pagedef);
						this._parentScriptEngine.Command(
							new string [] {	String.Format("READSCHEMA | Select * " +
								"FROM {0} WHERE ID = 0 | @Schema ", "TcfgPlugInDependencies"),
								"DATAPAGESCRIPT | @DataPage"}
							);
						break;
					}
				}				
			}
		}

		/// <summary>
		/// Adds the ServerProjectConfigurations node, which allows only Add, and one child per
		/// TcfgServerProjects row. Child keys are "ServerProject" plus the row ID, so ID 7 gives
		/// "ServerProject7". Each child keeps ID and Name as DB parameters, which TryToRemoveNode
		/// and TryToGetServerProjectParameter read later.
		/// </summary>
		private void TryToInitializeServerProjectsGroups()
		{
			// Add ServerProjectsNode node
			Node serverProjectsConfigNode = new Node(this.SystemType, NodeTypes.ServerProjectsConfiguration, this._resTexts.GetText("DefinitionNode.ServerProjectConfigurations"),
				"ServerProjectConfigurations", ROOTNODE_KEY);
			serverProjectsConfigNode.Symbol = "ProjectConfigurationServerProject";
			serverProjectsConfigNode.Functions = EditFunctions.Add;
			_systemRoot.AddSubNode(serverProjectsConfigNode);
						
			// Get all server projects 
			string sql = "SELECT * FROM TcfgServerProjects";
			string[] cmd = new string [] { "DATAREADER | " + sql + " | @ServerProjects " };
			this._parentScriptEngine.Command(cmd);
			// The read table is disposed once the children are built; the nodes hold the values
			// copied into their DB parameters.
			using (DataTable table = (DataTable) this._parentScriptEngine.GetParameterValue("@ServerProjects"))
			{

				foreach (DataRow dataRow in table.Rows)
				{
					// Name must be a non-null string for the cast to the node text.
					Node serverProjectNode = new Node(SystemTypes.ProjectSystem, NodeTypes.ServerProjectConfiguration, 
						(string)dataRow["Name"], "ServerProject" + dataRow["ID"].ToString(), serverProjectsConfigNode.Key);
					serverProjectNode.Functions = EditFunctions.Delete;
					serverProjectNode.Symbol = "ProjectConfigurationServerProject";
					serverProjectNode.DBParameters.Add("ID", new DBParameter(dataRow["ID"]));
					serverProjectNode.DBParameters.Add("Name", new DBParameter(dataRow["Name"]));
					_systemRoot.AddSubNode(serverProjectNode);
				}
			}
		}

		private Node TryToAddNode(string parentkey)
		{
			if (!_initialized)
				this.InitializeGroups();

			this._parentScriptEngine.Reset();
			Node node = null;

			// Get parent node
			Node parent = this._systemRoot.FlatNodes[parentkey];
			// FlatNodes finds any node in the tree by key; only a server project list parent is
			// handled.
			if (parent.NodeType == NodeTypes.ServerProjectsConfiguration)
			{
				if ((parent.Functions & EditFunctions.Add) != 0)
				{
					// Get new server project name, base on a prefix
					string newProjectName = GetNewServerName(parent, "Server");
					if (!string.IsNullOrEmpty(newProjectName))
					{
						// Create new project entry
						string [] cmd = new string [] 
						{ 
							"SQL | INSERT INTO TcfgServerProjects (Name) VALUES ( '" + newProjectName + "' ) | @NewID ",
							"READNODEPARAMETERS | SELECT * FROM TcfgServerProjects WHERE ID = @NewID  | @NewNodeParameters "
						};
						// The INSERT leaves the new ID in @NewID, which the second command uses to
						// read the row back as node parameters.
						if (this._parentScriptEngine.Command(cmd))
						{
							// Read node insert parameters (includes server project id)
							DBParameterDictionary nodeParameter = (DBParameterDictionary) this._parentScriptEngine.GetParameterValue("@NewNodeParameters");

							// Create new node
							Node projectNode = new Node(SystemTypes.ProjectSystem, NodeTypes.ServerProjectConfiguration, 
								nodeParameter["Name"].Value.ToString(), "ServerProject" + this._parentScriptEngine.GetParameterValue("@NewID")?.ToString(), parentkey);
							projectNode.Functions = EditFunctions.Delete;
							projectNode.Symbol = "ProjectConfigurationServerProject";
							projectNode.DBParameters.Add("ID", nodeParameter["ID"]);
							projectNode.DBParameters.Add("Name", nodeParameter["Name"]);
							_systemRoot.AddSubNode(projectNode);
							node = projectNode;
						}
					}
				}
			}
			return node;
		}

		// removes a node (also from list)
		private bool TryToRemoveNode(string key)
		{
			// Only ServerProjectConfiguration nodes can be removed; every other node returns
			// false. The stored ID parameter must be an int for the cast below.
			if (!_initialized)
				InitializeGroups();

			this._parentScriptEngine.Reset();

			// Get node
			Node node = this._systemRoot.FlatNodes[key];

			// Check nodetype
			if (node.NodeType == NodeTypes.ServerProjectConfiguration)
			{
				// Get server project id
				int serverProjectId = (int) node.DBParameters["ID"].Value;

				// Delete server project entry
				string sql = String.Format("DELETE * FROM TcfgServerProjects WHERE ID={0}",
					serverProjectId);
				string[] cmd = new string [] { "SQL | " + sql + " " };
				// The row is deleted by the ID kept on the node. Only when that succeeds are
				// settings naming the server cleared to an empty string and the node removed, so a
				// failed delete leaves both the tree and the settings unchanged.
				if (this._parentScriptEngine.Command(cmd))
				{
					// Replace all references to removed server
					UpdateServerNameReferences(node, node.Text, string.Empty);

					// Delete node
					_systemRoot.RemoveSubNode(node.Key);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Describes the multi-server settings. Every server-name setting is an enumeration built
		/// from the text of the node's current children. Default-server entries start with an empty
		/// value meaning the default server, and filter entries start with an empty value meaning
		/// no filter. DefaultServerName and UserServerName offer only real names.
		/// </summary>
		private void TryToAddServerProjectsConfigs(Node node, ConfigurationDictionary config)
		{
			config.AddVisibleConfigurationEntry("IsMultiServer", FieldType.FieldTypeBoolean, "ServerProjectsConfigurationNode.Parameter.MultiServer");
			config.AddVisibleConfigurationEntry("UseDefaultServerNameAsPrefix", FieldType.FieldTypeBoolean, "ServerProjectsConfigurationNode.Parameter.UseDefaultServerNameAsPrefix");

			ConfigurationEntry configEntry = config.AddVisibleConfigurationEntry("DefaultServerName", FieldType.FieldTypeEnumeration, "ServerProjectsConfigurationNode.Parameter.DefaultServerName");
			AddServerProjectEnumerationValues(node, configEntry);

			configEntry = config.AddVisibleConfigurationEntry("UserServerName", FieldType.FieldTypeEnumeration, "ServerProjectsConfigurationNode.Parameter.CentralUserManagementServerName");
			AddServerProjectEnumerationValues(node, configEntry);

			// Overwrite server project default 		
			configEntry = config.AddVisibleConfigurationEntry("DefaultServerVariables", FieldType.FieldTypeEnumeration, "ServerProjectsConfigurationNode.Parameter.VariableSystemDefaultServerName");
			AddServerProjectEnumerationValues(node, configEntry, false, true);

			configEntry = config.AddVisibleConfigurationEntry("DefaultServerTexts", FieldType.FieldTypeEnumeration, "ServerProjectsConfigurationNode.Parameter.TextSystemDefaultServerName");
			AddServerProjectEnumerationValues(node, configEntry, false, true);

			configEntry = config.AddVisibleConfigurationEntry("DefaultServerAlarms", FieldType.FieldTypeEnumeration, "ServerProjectsConfigurationNode.Parameter.AlarmSystemDefaultServerName");
			AddServerProjectEnumerationValues(node, configEntry, false, true);

			configEntry = config.AddVisibleConfigurationEntry("DefaultServerTrends", FieldType.FieldTypeEnumeration, "ServerProjectsConfigurationNode.Parameter.TrendSystemDefaultServerName");
			AddServerProjectEnumerationValues(node, configEntry, false, true);

			configEntry = config.AddVisibleConfigurationEntry("DefaultServerRecipes", FieldType.FieldTypeEnumeration, "ServerProjectsConfigurationNode.Parameter.RecipeSystemDefaultServerName");
			AddServerProjectEnumerationValues(node, configEntry, false, true);

			configEntry = config.AddVisibleConfigurationEntry("DefaultServerLogging", FieldType.FieldTypeEnumeration, "ServerProjectsConfigurationNode.Parameter.LoggingSystemDefaultServerName");
			AddServerProjectEnumerationValues(node, configEntry, false, true);

			// Overwrite client default
			configEntry = config.AddVisibleConfigurationEntry("FilterServerNamesAlarms", FieldType.FieldTypeEnumeration, "ServerProjectsConfigurationNode.Parameter.FilterServerNamesAlarms");
			AddServerProjectEnumerationValues(node, configEntry, true, false);

			configEntry = config.AddVisibleConfigurationEntry("FilterServerNamesLogging", FieldType.FieldTypeEnumeration, "ServerProjectsConfigurationNode.Parameter.FilterServerNamesLogging");
			AddServerProjectEnumerationValues(node, configEntry, true, false);
		}

		/// <summary>
		/// Entries for one server project row, including the redundancy slave settings.
		/// UniqueDataRow stays hidden; TryToGetServerProjectParameter makes it the primary key.
		/// </summary>
		private void TryToAddServerProjectConfigs(ConfigurationDictionary config)
		{
			config.AddInvisibleConfigurationEntry("UniqueDataRow");
			config.AddVisibleConfigurationEntry("Name", FieldType.FieldTypeString, "ServerProjectConfigurationNode.Parameter.Name").FrozenColumnIndex = 1;
			config.AddVisibleConfigurationEntry("ServerComputerName", FieldType.FieldTypeString, "ServerProjectConfigurationNode.Parameter.ServerComputerName");
			config.AddVisibleConfigurationEntry("ServerProject", FieldType.FieldTypeString, "ServerProjectConfigurationNode.Parameter.ServerProjectName");
			config.AddVisibleConfigurationEntry("ServerPort", FieldType.FieldTypeString, "ServerProjectConfigurationNode.Parameter.ServerPort");
			config.AddVisibleConfigurationEntry("ConnectionTimeout", FieldType.FieldTypeInteger, "ProjectConnection.Parameter.ConnectionTimeout");
			config.AddVisibleConfigurationEntry("RPCTimeOut", FieldType.FieldTypeInteger, "ProjectConnection.Parameter.RPCTimeOut");
			config.AddVisibleConfigurationEntry("MaxReconnect", FieldType.FieldTypeInteger, "ProjectConnection.Parameter.MaxReconnect");
			config.AddVisibleConfigurationEntry("ConnectionAttempts", FieldType.FieldTypeInteger, "ProjectConnection.Parameter.ConnectionAttempts");
			config.AddVisibleConfigurationEntry("ConnectSlaveAtStartUp", FieldType.FieldTypeBoolean, "Redundancy.Parameter.ConnectSlaveAtStartUp");
			config.AddVisibleConfigurationEntry("SlaveComputerName", FieldType.FieldTypeString, "Redundancy.Parameter.SlaveComputerName");
			config.AddVisibleConfigurationEntry("SlaveServerPort", FieldType.FieldTypeInteger, "Redundancy.Parameter.SlaveServerPort");
			config.AddVisibleConfigurationEntry("SlaveConnectDelay", FieldType.FieldTypeInteger, "Redundancy.Parameter.SlaveConnectDelay");
			config.AddVisibleConfigurationEntry("VariableInitializationDelay", FieldType.FieldTypeInteger, "Redundancy.Parameter.VariableInitializationDelay");
			
		}
		/// <summary>
		/// Reads the ServerProjects section into a one-row table. DefaultServerName and
		/// UserServerName default to Server1, the first name GetNewServerName hands out. The table
		/// reuses the client configuration symbol and caption. Returns null if the read fails.
		/// </summary>
		private EditorTable TryToGetServerProjectsParameter(Node node, ConfigurationDictionary config)
		{
			// Expected table
			EditorTable parameter = new EditorTable();
			parameter.Columns.Add("IsMultiServer", typeof(bool)).DefaultValue = false;
			parameter.Columns.Add("DefaultServerName", typeof(string)).DefaultValue = "Server1";
			parameter.Columns.Add("UseDefaultServerNameAsPrefix", typeof(bool)).DefaultValue = false;
			parameter.Columns.Add("UserServerName", typeof(string)).DefaultValue = "Server1";
			parameter.Columns.Add("DefaultServerVariables", typeof(string)).DefaultValue = "";
			parameter.Columns.Add("DefaultServerTexts", typeof(string)).DefaultValue = "";
			parameter.Columns.Add("DefaultServerAlarms", typeof(string)).DefaultValue = "";
			parameter.Columns.Add("DefaultServerTrends", typeof(string)).DefaultValue = "";
			parameter.Columns.Add("DefaultServerRecipes", typeof(string)).DefaultValue = "";
			parameter.Columns.Add("DefaultServerLogging", typeof(string)).DefaultValue = "";
			parameter.Columns.Add("FilterServerNamesAlarms", typeof(string)).DefaultValue = "";
			parameter.Columns.Add("FilterServerNamesLogging", typeof(string)).DefaultValue = "";
		
			// read values
			this._parentScriptEngine.SetParameterValue("@Parameters", parameter);
			if (this._parentScriptEngine.Command(new string[] { "READCONFIGURATIONPARAMETERS | ServerProjects | @Parameters " }))
			{
				parameter.Configuration = config;
				parameter.Symbol = "ProjectConfigurationClient";
				parameter.CaptionItems = this._resTexts.GetText("ClientConfigurationNode.Caption");
				parameter.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectsConfigurationNode";
				return parameter;
			}
			return null;
		}
		private EditorTable TryToGetServerProjectParameter(Node node, ConfigurationDictionary config)
		{
			string sql = "SELECT * " +
				"FROM TcfgServerProjects WHERE TcfgServerProjects.ID = @ID";

			this._parentScriptEngine.SetParameterValue("@ID", node.DBParameters["ID"].Value);
			if (this._parentScriptEngine.Command(new string [] { "DATAREADER | " + sql + " | @Data" }))
			{
				EditorTable table = (EditorTable) this._parentScriptEngine.GetParameterValue("@Data");
				table.Configuration = config;
				table.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectConfigurationNode";
				table.Symbol = "ProjectConfigurationServerProject";
				table.Caption = this._resTexts.GetText("ServerProjectConfigurationNode.Caption");
				table.CaptionItems = this._resTexts.GetText("ServerProjectConfigurationNode.Caption");
				table.CreateAddRowService(this._resTexts.GetText("ServerProjectConfigurationNode.New"), "Name");
				table.PrimaryKey = new DataColumn[] { table.Columns["UniqueDataRow"] };
				return table;
			}
			return null;
		}
		private void TryToUpdateServerProjectsParameter(EditorTable parameter)
		{
			string[] cmd = new string[] { "WRITECONFIGURATIONPARAMETERS | ServerProjects | @Parameters " };
			this._parentScriptEngine.SetParameterValue("@Parameters", parameter);
			this._parentScriptEngine.Command(cmd);
		}
		/// <summary>
		/// Updates the server project's row from the table's first row. When Name changed, it
		/// carries the rename through: settings naming the old server get the new name, then the
		/// node's Name parameter and text change and the after-update event fires.
		/// UpdateServerNameReferences must run before node.Text changes, because it takes the old
		/// name from it.
		/// </summary>
		private void TryToUpdateServerProjectParameter(Node node, EditorTable parameter)
		{
			DataRow row = parameter.Rows[0];

			// Build commands
			string[] cmd = new string[] 
				{
					"READSCHEMA | Select * FROM TcfgServerProjects WHERE ID = 0 | @Schema ",
					"UPDATEPARAMETERROW | @Parameters | TcfgServerProjects | @Schema | ID |  |  | ID = $ID "
				};

			// Execute commands
			this._parentScriptEngine.SetParameterValue("@Parameters", parameter);
			if (this._parentScriptEngine.Command(cmd))
			{
				// Refresh name in node
				string serverProjectName = ((string) row["Name"]);
				if (node.Text != serverProjectName)
				{
					UpdateServerNameReferences(node, node.Text, serverProjectName);
					node.DBParameters["Name"].Value = serverProjectName;
					node.Text = serverProjectName;
					// Listeners hear of the change only when the name differs, and only after the
					// node already shows the new text.
					OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, node.Key));
				}
			}
		}
	
		/// <summary>
		/// Adds the optional empty-valued entries first, then one entry per child node, using its
		/// text as both value and caption. Each caller here sets at most one of the two flags.
		/// </summary>
		private void AddServerProjectEnumerationValues(Node parentNode, ConfigurationEntry configurationEntry, bool addNoFilter = false, bool addDefaultServer = false)
		{
			// Add only if filter enabled with valid default 
			if (addNoFilter)
			{
				configurationEntry.EnumerationValues.Add(new EnumerationValue(string.Empty, this._resTexts.GetText("ClientConfiguration.Identifires.MultiServer.NoFilter")));
			}
			if (addDefaultServer)
			{
				configurationEntry.EnumerationValues.Add(new EnumerationValue(string.Empty, this._resTexts.GetText("ClientConfiguration.Identifires.MultiServer.DefaultServer")));
			}

			foreach (Node node in parentNode.Children)
			{
				configurationEntry.EnumerationValues.Add(new EnumerationValue(node.Text, node.Text));
			}
		}

		/// <summary>
		/// Loads the parent node's parameter page, the ServerProjects settings, and replaces the
		/// old server name in each of the ten server-name columns. It then saves the page through
		/// SetDataPage. Nothing is changed unless the page has exactly one row. The page is
		/// disposed after saving.
		/// </summary>
		void UpdateServerNameReferences(Node node, string oldServerName, string newServerName)
		{
			// Get all system settings
			using (SystemDataPage page = GetDataPage(node.ParentKey, EditorTableTypes.ParameterTable))
			{
				if (page != null && page.Parameter != null && page.Parameter.Rows.Count == 1)
				{
					// Replace all server name references in list
					UpdateServerNameReferences(page.Parameter.Rows[0], "DefaultServerName", oldServerName, newServerName);	
					UpdateServerNameReferences(page.Parameter.Rows[0], "UserServerName", oldServerName, newServerName);	
					UpdateServerNameReferences(page.Parameter.Rows[0], "DefaultServerVariables", oldServerName, newServerName);	
					UpdateServerNameReferences(page.Parameter.Rows[0], "DefaultServerTexts", oldServerName, newServerName);	
					UpdateServerNameReferences(page.Parameter.Rows[0], "DefaultServerAlarms", oldServerName, newServerName);	
					UpdateServerNameReferences(page.Parameter.Rows[0], "DefaultServerTrends", oldServerName, newServerName);	
					UpdateServerNameReferences(page.Parameter.Rows[0], "DefaultServerRecipes", oldServerName, newServerName);	
					UpdateServerNameReferences(page.Parameter.Rows[0], "DefaultServerLogging", oldServerName, newServerName);	
					UpdateServerNameReferences(page.Parameter.Rows[0], "FilterServerNamesAlarms", oldServerName, newServerName);	
					UpdateServerNameReferences(page.Parameter.Rows[0], "FilterServerNamesLogging", oldServerName, newServerName);
					this.SetDataPage(node.ParentKey, page);
				}
			}
		}
		/// <summary>
		/// Replaces a value only on an exact match. With old name Server2 and new name Plant, a
		/// column holding Server2 becomes Plant, while Server21 or a null value is left alone.
		/// Missing columns are skipped.
		/// </summary>
		void UpdateServerNameReferences(DataRow dataRow, string columnName, string oldServerName, string newServerName)
		{
			if (dataRow != null && dataRow.Table.Columns.Contains(columnName) && dataRow[columnName] != DBNull.Value
					&& ((string)dataRow[columnName]) == oldServerName)
			{
				dataRow[columnName] = newServerName;
			}
		}
		/// <summary>
		/// Returns the first name from prefix+1 to prefix+9999 that no ServerProjectConfiguration
		/// child uses as its text, so gaps are filled. Children Server1 and Server2 give Server3;
		/// children Server1 and Server3 give Server2. Returns null for a null parent or when all
		/// 9999 names are taken. The comparison is case-sensitive.
		/// </summary>
		string GetNewServerName(Node parentNode, string serverPrefix)
		{
			string newName = null;
			if (parentNode != null)
			{
				// Search name in all server project nodes
				for (int ii = 1; ii < 10000; ii++)
				{
					bool found = false;
					foreach (Node node in parentNode.Children)
					{
						// Check if name is used in server project node
						if (node.NodeType == NodeTypes.ServerProjectConfiguration && serverPrefix + ii.ToString() == node.Text)
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						// Take name if no server project node have it
						newName = serverPrefix + ii.ToString();
						break;
					}
				}
			}
			return newName;
		}
	}
}
