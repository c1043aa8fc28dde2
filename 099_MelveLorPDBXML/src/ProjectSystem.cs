/*
 * Builds and edits the project configuration tree for the XML project database. InitializeGroups
 * reads the project type from ProjectInfo once and adds a fixed set of child nodes under the root,
 * choosing client-only or non-client nodes by that type, then a cross-reference branch.
 * GetParameter turns a node into an EditorTable by reading the matching element under
 * Configuration through XMLHelper.ReadParameters, with a ConfigurationDictionary from
 * GetParameterConfiguration attached. SetParameter writes an edited table back inside one
 * transaction on the Configuration element, validates that subtree and applies or rejects the
 * node's changes; for server components it also adds or removes system instances in
 * _dbConnect.Systems.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;
using System.Xml.XPath;

using MelveLor;
using MelveLor.PDB.Collections;
using MelveLor.PDB;
using MelveLor.PDB.Helper;
using MelveLor.PDB.XML;

namespace MelveLor.PDB.XML {
	/// <summary>
	/// Settings tree of the project: builds the configuration nodes once and maps each node type to
	/// its section under /MelveLorProjectFile/Configuration in the XML project file.
	/// </summary>
	internal class ProjectSystem : SystemBase, ISystem {
		/// <summary>
		/// Project kind decided by SetProjectType; it selects which nodes InitializeGroups adds and
		/// whether GetParameterConfiguration lists any server components.
		/// </summary>
		private enum ProjectTypes {
			Single,
			Client,
			Server
		}
		
		/// <summary>
		/// Key of the root node; every top-level node created here names it as its parent key,
		/// while the cross-reference children name "CrossReference" instead.
		/// </summary>
		private const string ROOTNODE_KEY = "MainProject";
        #region Instance members

        private DBConnectXML _dbConnect;
		/// <summary>
		/// Stays at its default, Single, until InitializeGroups calls SetProjectType; a project
		/// type string that SetProjectType does not recognise also leaves it unchanged.
		/// </summary>
		private ProjectTypes _actProjectType;
        
        public override SystemTypes SystemType {
             get {
				return SystemTypes.Project;
            }
        }

        /// <summary>
        /// Loads the Resources.Project texts in the project's LCID, so every caption below comes
        /// from that language, and creates the root node with separate open and closed symbols.
        /// </summary>
        public ProjectSystem(DBConnectXML dbConnect) {
            _dbConnect = dbConnect;
            _resTexts  = new ResourceHelper("Resources.Project", _dbConnect.ProjectInfo.LCID);
            _systemRoot   = new RootNode(SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
			_systemRoot.Symbol = "ProjectConfiguration closed";
			_systemRoot.SymbolSelected = "ProjectConfiguration open";
        }

        /// <summary>
        /// Runs once: the _initialized flag turns later calls into no-ops, so the tree keeps the
        /// layout chosen from the project type read on the first call. Node order under the root is
        /// client or runtime node, global, server components (non-client only), server project
        /// configuration (client only), license information, then cross reference.
        /// </summary>
        public override void InitializeGroups() {
            if (_initialized)
                return;

			// ProjectTypesConverter.ChangeType turns ProjectInfo.ProjectType into the string that
			// SetProjectType switches on.
			SetProjectType(ProjectTypesConverter.ChangeType(_dbConnect.ProjectInfo.ProjectType));
			
			// A client project gets the node that GetParameter backs with the ClientConfig
			// element; Single and Server projects get the runtime node backed by Settings instead.
			// Both branches reuse the name clientNode and make the node editable.
			if (_actProjectType == ProjectTypes.Client) {
            	Node clientNode = new Node(SystemType, NodeTypes.Client, _resTexts.GetText("DefinitionNode.ClientConfig"), "ClientConfiguration", ROOTNODE_KEY);
				clientNode.Symbol = "ProjectConfigurationClient";
				clientNode.Functions = EditFunctions.Edit;
				_systemRoot.AddSubNode(clientNode);
            }
			else {
				Node clientNode = new Node(SystemType, NodeTypes.Runtime, _resTexts.GetText("DefinitionNode.Runtime"), "RuntimeConfiguration", ROOTNODE_KEY);
				clientNode.Symbol = "ItemConfiguration";
				clientNode.Functions = EditFunctions.Edit;
				_systemRoot.AddSubNode(clientNode);
            }

            Node globalNode = new Node(SystemType, NodeTypes.Global, _resTexts.GetText("DefinitionNode.Global"), "GlobalConfiguration", ROOTNODE_KEY);
            globalNode.Symbol = "ProjectConfigurationGlobalProperties";
            globalNode.Functions = EditFunctions.Edit;

            string xPathGlobal = "/child::MelveLorProjectFile/child::Configuration/child::Global";
            _dbConnect.ProjectDB.SelectSingleNode(xPathGlobal, _dbConnect.NamespaceManager);

            _systemRoot.AddSubNode(globalNode);

			// Server components exist only for Single and Server projects; a client project gets
			// the server project configuration node further down instead.
			if (_actProjectType != ProjectTypes.Client) {
	            Node serverNode = new Node(SystemType, NodeTypes.ServerComponents, _resTexts.GetText("DefinitionNode.ServerComponents"), "ServerComponentsConfiguration", ROOTNODE_KEY);
	            serverNode.Symbol = "ProjectConfigurationSystems";
	            serverNode.Functions = EditFunctions.Edit;


	            _systemRoot.AddSubNode(serverNode);
	        }

			if (_actProjectType == ProjectTypes.Client) {
		        Node slaveNode = new Node(SystemType, NodeTypes.ServerProjectConfiguration, _resTexts.GetText("DefinitionNode.ServerProjectConfiguration"), "ServerProjectConfiguration", ROOTNODE_KEY);
		        slaveNode.Symbol = "ProjectConfigurationServerProject";
		        slaveNode.Functions = EditFunctions.Edit;

		        _systemRoot.AddSubNode(slaveNode);
	        }

	        Node licenseNode = new Node(SystemType, NodeTypes.LicenseInformation, _resTexts.GetText("DefinitionNode.LicenseInformation"), "LicenseInformation", ROOTNODE_KEY);
            licenseNode.Symbol = "ProjectConfigurationLicenseInformation";
            licenseNode.Functions = EditFunctions.Edit;


            _systemRoot.AddSubNode(licenseNode);

	        // The cross-reference branch is added last, after the license node, and none of its
	        // nodes is editable.
	        InsertCrossReferenceNodes(_systemRoot);
            // Set last; SetParameter checks this flag and calls InitializeGroups itself while it
            // is still false.
            _initialized = true;
        }

		/// <summary>
		/// Builds a cross-reference group with four children: items, texts, bindings and rights.
		/// The children go into crossNode.Children directly, with "CrossReference" as their parent
		/// key, and only crossNode is passed to AddSubNode on the root. All five nodes have
		/// EditFunctions.None, so SetParameter rejects any change to them.
		/// </summary>
		private void InsertCrossReferenceNodes(RootNode systemRoot) {
            Node crossNode = new Node(SystemType, NodeTypes.CrossReference, _resTexts.GetText("DefinitionNode.CrossReference.Caption"), "CrossReference", ROOTNODE_KEY);
            crossNode.Symbol = "ProjectConfigurationCrossReference closed";
            crossNode.Functions = EditFunctions.None;

            Node itemNode = new Node(SystemType, NodeTypes.CrossReferenceItems, _resTexts.GetText("DefinitionNode.CrossReferenceItems.Caption"), "CrossReferenceItems", "CrossReference");
            itemNode.Symbol = "ProjectConfigurationCrossItems";
            itemNode.Functions = EditFunctions.None;
            crossNode.Children.Add(itemNode);

            Node textNode = new Node(SystemType, NodeTypes.CrossReferenceTexts, _resTexts.GetText("DefinitionNode.CrossReferenceTexts.Caption"), "CrossReferenceTexts", "CrossReference");
            textNode.Symbol = "ProjectConfigurationCrossLanguage";
            textNode.Functions = EditFunctions.None;
            crossNode.Children.Add(textNode);

            Node bindingNode = new Node(SystemType, NodeTypes.CrossReferenceBindings, _resTexts.GetText("DefinitionNode.CrossReferenceBindings.Caption"), "CrossReferenceBindings", "CrossReference");
            bindingNode.Symbol = "ProjectConfigurationCrossLanguage";
            bindingNode.Functions = EditFunctions.None;
            crossNode.Children.Add(bindingNode);

            Node rightsNode = new Node(SystemType, NodeTypes.CrossReferenceRights, _resTexts.GetText("DefinitionNode.CrossReferenceRights.Caption"), "CrossReferenceRights", "CrossReference");
            rightsNode.Symbol = "ProjectConfigurationCrossRights";
            rightsNode.Functions = EditFunctions.None;
            crossNode.Children.Add(rightsNode);

            systemRoot.AddSubNode(crossNode);

		}
		/// <summary>
		/// Maps the converted project type string onto ProjectTypes; "SingleCE" maps like "Single"
		/// and "ClientCE" like "Client". Any other string, including null, matches no case and
		/// leaves _actProjectType as it was.
		/// </summary>
		private void SetProjectType(string projectType) {
			switch(projectType) {
				case "Single" :
				case "SingleCE":
					_actProjectType = ProjectTypes.Single;
					break;
				case "Client" :
				case "ClientCE":
					_actProjectType = ProjectTypes.Client;
					break;
				case "Server" :
					_actProjectType = ProjectTypes.Server;
					break;
			}
		}
		/// <summary>
		/// The project tree is fixed: nodes cannot be added or removed, so this returns null and
		/// RemoveNode returns false.
		/// </summary>
		public override Node AddNode(string parentkey) {
			return null;
		}

		public override bool RemoveNode(string key) {
			return false;
		}
		
		/// <summary>
		/// Brings _dbConnect.Systems in line with the server component flags just written: for each
		/// boolean column of row 0 it adds an instance of the matching system when the flag is true
		/// and the type is missing, or removes the type when the flag is false. The Contains checks
		/// keep duplicates out and make removal of an absent type a no-op. Example: Alarm true and
		/// Trend false adds an AlarmSystem if absent and drops the Trend system if present.
		/// </summary>
		private void UpdateServerComponents() {
            SystemDataPage page = GetDataPage("ServerComponentsConfiguration", EditorTableTypes.parameterTable);
			// The page must have at least one row; Rows[0] throws on an empty table, which
			// SetParameter's catch turns into a rejected change.
			DataRow row = ((DataTable)page.Parameter).Rows[0];

			foreach (DataColumn col in ((DataTable)page.Parameter).Columns) {

				SystemTypes type = GetSystemType(col.ColumnName);
				// Every column is unboxed as bool, so a DBNull or non-boolean value throws here
				// and ends the surrounding transaction with false.
				bool active = (bool)row[col];

				switch (type) {
					case SystemTypes.Undefined :
					case SystemTypes.Base :
                    // Language maps to Base, Kernel to Runtime and unknown column names to
                    // Undefined; this method neither adds nor removes those types.
                    case SystemTypes.Runtime: continue;
					default:
						if (active) {
							// GetSystemInstance has a case for every name that reaches this branch
							// (Alarm, Recipe, UserManager, Trend, Logbook), so no null instance is
							// added.
							if (!_dbConnect.Systems.Contains(type))
								_dbConnect.Systems.Add(type, GetSystemInstance(col.ColumnName));
						}
						else {
							if (_dbConnect.Systems.Contains(type))
								_dbConnect.Systems.Remove(type);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Translates a server component column name into a system type; the names match the keys
		/// of specialServerNodeTypes in GetParameter.
		/// </summary>
		private SystemTypes GetSystemType(string name) {
			switch (name) {
				case "Alarm"		: return SystemTypes.Alarm;
				case "Language"		: return SystemTypes.Base;
				case "Recipe"		: return SystemTypes.Recipe;
				case "UserManager"	: return SystemTypes.Security;
				case "Kernel"		: return SystemTypes.Runtime;
				case "Trend"		: return SystemTypes.Trend;
				case "Logbook"		: return SystemTypes.Logging;
			}

			return SystemTypes.Undefined;
		}

		/// <summary>
		/// Creates a new system bound to the same connection; Language and Kernel have no case here
		/// and give null, and UpdateServerComponents skips both before calling this.
		/// </summary>
		private ISystem GetSystemInstance(string name) {
			switch (name) {
				case "Alarm"		: return new AlarmSystem(_dbConnect);
				case "Recipe"		: return new RecipeSystem(_dbConnect);
				case "UserManager"	: return new SecuritySystem(_dbConnect);
				case "Trend"		: return new TrendSystem(_dbConnect);
				case "Logbook"		: return new LoggingSystem(_dbConnect);
			}

			return null;
		}
		
        /// <summary>
        /// Describes how the editor shows a node's fields: enumerations for client type, client
        /// events, languages and server components, and resource-backed string entries for the
        /// global fields. Node types without a case, including Runtime, get an empty dictionary. It
        /// is rebuilt on every GetParameter call, so the language and component lists follow the
        /// current state of _dbConnect.
        /// </summary>
        private ConfigurationDictionary GetParameterConfiguration(Node node) {
            ConfigurationDictionary configuration = new ConfigurationDictionary(_resTexts);
            switch (node.NodeType) {
                case NodeTypes.Client :
                    {
                        ConfigurationEntry entry = configuration.AddVisibleConfigurationEntry("ClientType", FieldType.Enumerator);
                        // Two client types, with values 0 and 1 and captions from the EnumValue.0
                        // and EnumValue.1 texts.
                        for (int i = 0; i < 2; i++)
                            entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ClientConfigurationNode.Parameter.ClientTyp.EnumValue." + i.ToString())));
                        entry = configuration.AddVisibleConfigurationEntry("ClientEvents", FieldType.Enumerator);
                        // Client events are bit flags: bits 0 to 13 give values 1 through 8192,
                        // and the next loop adds bits 16 to 29, 65536 through 536870912; bits 14
                        // and 15 are not offered. Each caption key ends with the flag value, for
                        // example EnumValue.8192.
                        for (int i = 0; i < 14; i++) {
                            int value = 1 << (i + 0);
                            entry.EnumerationValues.Add(new EnumerationValue(value, _resTexts.GetText("ClientConfigurationNode.Parameter.ClientEvents.EnumValue." + value.ToString())));
                        }
                        for (int i = 0; i < 14; i++) {
                            int value = 1 << (i + 16);
                            entry.EnumerationValues.Add(new EnumerationValue(value, _resTexts.GetText("ClientConfigurationNode.Parameter.ClientEvents.EnumValue." + value.ToString())));
                        }
                        break;
                    }
                case NodeTypes.Global : 
                    {
                        ConfigurationEntry entry = configuration.AddVisibleConfigurationEntry("Languages", FieldType.Enumerator);
						// One language entry per LCID string in the project; Int32.Parse throws on
						// a string that is not a decimal integer. The caption comes from
						// LanguageHelper.GetLocaleString.
						foreach(string lcidStr in _dbConnect.LCIDs) {
							int actLcid = Int32.Parse(lcidStr);
                            entry.EnumerationValues.Add(actLcid, MelveLor.PDB.Helper.LanguageHelper.GetLocaleString(actLcid, true));
						}
						// The third argument is the resource key of each field's caption; the
						// returned entry is not used further.
						entry = configuration.AddVisibleConfigurationEntry("ProjectName",	FieldType.String,	"ProjectConfiguration.Parameter.ProjectName");
						entry = configuration.AddVisibleConfigurationEntry("ProjectType",	FieldType.String,	"ProjectConfiguration.Parameter.ProjectType");
						entry = configuration.AddVisibleConfigurationEntry("UIType",		FieldType.String,	"ProjectConfiguration.Parameter.UIType");
						entry = configuration.AddVisibleConfigurationEntry("ProductType",	FieldType.String,	"ProjectConfiguration.Parameter.ProductType");
						entry = configuration.AddVisibleConfigurationEntry("RuntimeType",	FieldType.String,	"ProjectConfiguration.Parameter.RuntimeType");
						entry = configuration.AddVisibleConfigurationEntry("DesignerType",FieldType.String,	"ProjectConfiguration.Parameter.DesignerType");
						entry = configuration.AddVisibleConfigurationEntry("DesignerProject",FieldType.String,	"ProjectConfiguration.Parameter.DesignerProject");
						entry = configuration.AddVisibleConfigurationEntry("DateCreated",	FieldType.String,	"ProjectConfiguration.Parameter.DateCreated");
						entry = configuration.AddVisibleConfigurationEntry("DateLastModified",FieldType.String,"ProjectConfiguration.Parameter.DateLastModified");
						entry = configuration.AddVisibleConfigurationEntry("MelveLorVersion",FieldType.String,"ProjectConfiguration.Parameter.MelveLorVersion");
						entry = configuration.AddVisibleConfigurationEntry("ProjectVersion",FieldType.String,	"ProjectConfiguration.Parameter.ProjectVersion");
						entry = configuration.AddVisibleConfigurationEntry("Customer",		FieldType.String,	"ProjectConfiguration.Parameter.Customer");
						entry = configuration.AddVisibleConfigurationEntry("Developer",		FieldType.String,	"ProjectConfiguration.Parameter.Developer");
						entry = configuration.AddVisibleConfigurationEntry("Comment",		FieldType.String,	"ProjectConfiguration.Parameter.Comment");
						entry = configuration.AddVisibleConfigurationEntry("LCID",			FieldType.String,	"ProjectConfiguration.Parameter.LCID");
						break;
                    }
                case NodeTypes.ServerComponents : 
                    {
                        ConfigurationEntry entry = configuration.AddVisibleConfigurationEntry("ServerComponents", FieldType.Enumerator);
						// Client projects get a ServerComponents enumeration with no values.
						if (_actProjectType != ProjectTypes.Client) {
							// Bits 0 to 7 give 1, 2, 4 up to 128; skipping 2, 4 and 32 leaves five
							// entries, 1, 8, 16, 64 and 128, each with a name and a description
							// text keyed by its value.
							for (int i = 0; i < 8; i++) {
								int value = 1 << (i + 0);
								if ((value != 32) && (value != 2) && (value != 4))
									entry.EnumerationValues.Add(new EnumerationValue(value, new ServerComponentsEntry(_resTexts.GetText("ClientConfigurationNode.Parameter.ServerComponents.Name.EnumValue." + value.ToString()),
										_resTexts.GetText("ClientConfigurationNode.Parameter.ServerComponents.Descr.EnumValue." + value.ToString()))));
							}
						}
						break;
                    }
            }
            return configuration;
        }

        /// <summary>
        /// Returns null for a null node, for ProjectName and ProductVersion, and for any node type
        /// without a case, such as the cross-reference nodes. Each handled case reads one element
        /// under /MelveLorProjectFile/Configuration into a new table, passing a Hashtable of
        /// element names with explicit column types, then attaches the configuration, symbol,
        /// caption and property object type name.
        /// </summary>
        protected override EditorTable GetParameter(Node node) {
            EditorTable editorTable = null;
            if (node != null) {
                // Built before the switch, so it is also created for node types that end up
                // returning null.
                ConfigurationDictionary configuration = GetParameterConfiguration(node);
                switch (node.NodeType) {
                    case NodeTypes.ProjectName: 
                    case NodeTypes.ProductVersion: 
                        break;
                    case NodeTypes.Client :
                        {
                            editorTable = new EditorTable();
                            
                            string xPath = "/child::MelveLorProjectFile/child::Configuration/child::ClientConfig";
                            // The ClientConfig element must exist: SelectSingleNode returns null
                            // when it is missing and the CreateNavigator call below would throw.
                            XmlNode clientConfigNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
                            // Keys are element names under ClientConfig, values the column type
                            // ReadParameters gives them. Hashtable.Add throws on a duplicate key,
                            // so each name may be listed only once.
                            Hashtable specialClientNodeTypes = new Hashtable();
                            specialClientNodeTypes.Add("BlinkCycle",					typeof(System.Int32));
                            specialClientNodeTypes.Add("EventView",						typeof(System.Int32));
                            specialClientNodeTypes.Add("EventLog",				typeof(System.Int32));
                            specialClientNodeTypes.Add("ErrorView",			typeof(System.Int32));
                            specialClientNodeTypes.Add("ErrorLog",				typeof(System.Int32));
                            specialClientNodeTypes.Add("ExtendedLimitEvents",			typeof(System.Boolean));
                            specialClientNodeTypes.Add("ExtendedUnitConversion",				typeof(System.Boolean));
                            specialClientNodeTypes.Add("ReconnectOnError",				typeof(System.Boolean));
                            specialClientNodeTypes.Add("EatsF1",		typeof(System.Boolean));
                            specialClientNodeTypes.Add("EatsF10",	typeof(System.Boolean));                

                            specialClientNodeTypes.Add("ClientType",				typeof(System.Int32));

                            specialClientNodeTypes.Add("ToggleAlarmLineCycle",		typeof(System.Int32));
                            specialClientNodeTypes.Add("TopAlarmToggleNormal",		typeof(System.Boolean));

							specialClientNodeTypes.Add("MaxReconnect",				typeof(int));
							specialClientNodeTypes.Add("EventViewPosition",			typeof(int));
							specialClientNodeTypes.Add("EventLogMaxSize",			typeof(int));
							specialClientNodeTypes.Add("ConnectionTimeout",			typeof(int));
							specialClientNodeTypes.Add("RPCTimeOut",				typeof(int));
							specialClientNodeTypes.Add("EventViewTopmost",			typeof(int));
							specialClientNodeTypes.Add("DebugLevel",				typeof(int));
							specialClientNodeTypes.Add("OptimizedItemActivation",	typeof(bool));
							specialClientNodeTypes.Add("IsDeferredActivationEnabled",typeof(bool));
							specialClientNodeTypes.Add("EventLogClear",				typeof(bool));
							specialClientNodeTypes.Add("EventLogFile",				typeof(string));
							specialClientNodeTypes.Add("ConnectionAttempts",		typeof(int));
							specialClientNodeTypes.Add("EventViewDisabled",			typeof(bool));
							specialClientNodeTypes.Add("UnitConversionInTexts",		typeof(bool));
							specialClientNodeTypes.Add("KeepViewsLoaded",		    typeof(bool));
							specialClientNodeTypes.Add("SwitchMarkupXmlLanguage",   typeof(bool));
							
							XMLHelper.ReadParameters(editorTable, clientConfigNode.CreateNavigator(), specialClientNodeTypes);
                            editorTable.Configuration = configuration;
                            editorTable.Symbol = "ProjectConfigurationClient";
                            editorTable.CaptionItems = _resTexts.GetText("ClientConfigurationNode.Caption");
                            editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ClientConfigurationNode";
                            break;
                        }
                    case NodeTypes.Runtime:
                        {
                            editorTable = new EditorTable();

                            // Non-client projects keep their runtime settings in the Settings
                            // element, with only six explicitly typed fields.
                            string xPath = "/child::MelveLorProjectFile/child::Configuration/child::Settings";
                            XmlNode runtimeConfigNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
                            Hashtable specialRuntimeNodeTypes = new Hashtable();
                            specialRuntimeNodeTypes.Add("BlinkCycle",						typeof(System.Int32));
                            specialRuntimeNodeTypes.Add("NewLimitEvents",						typeof(System.Boolean));
                            specialRuntimeNodeTypes.Add("NewUnitConversion",					typeof(System.Boolean));
                            specialRuntimeNodeTypes.Add("OptimizedItemActivation",				typeof(System.Boolean));
                            specialRuntimeNodeTypes.Add("ToggleAlarmLineCycle",					typeof(System.Int32));
                            specialRuntimeNodeTypes.Add("TopAlarmToggleNormal",					typeof(System.Boolean));
                            

                            XMLHelper.ReadParameters(editorTable, runtimeConfigNode.CreateNavigator(), specialRuntimeNodeTypes);
                            editorTable.Configuration = configuration;
                            editorTable.Symbol = "ItemConfiguration";
                            editorTable.CaptionItems = _resTexts.GetText("Runtime.Caption");
                            editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RuntimeConfigurationNode";
                            break;
                        }
                    case NodeTypes.Global :
                        {
                            editorTable = new EditorTable();
							// ProjectPath is added before ReadParameters runs; its value is not
							// taken from XML but set from ProjectInfo after reading.
							editorTable.Columns.Add("ProjectPath", typeof(string)).DefaultValue = "";

                            string xPath = "/child::MelveLorProjectFile/child::Configuration/child::Global";
                            XmlNode globalConfigNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
                            Hashtable specialGlobalNodeTypes = new Hashtable();
                            specialGlobalNodeTypes.Add("LCID",	typeof(System.Int32));
                            XMLHelper.ReadParameters(editorTable, globalConfigNode.CreateNavigator(), specialGlobalNodeTypes);
                            editorTable.Configuration = configuration;
                            editorTable.Symbol = "ProjectConfigurationGlobalProperties";
                            editorTable.CaptionItems = _resTexts.GetText("Global.Caption");
                            editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.GlobalConfigurationNode";
							((DataTable)editorTable).Rows[0]["ProjectPath"] = _dbConnect.ProjectInfo.ProjectPath;
                            break;
                        }
                    case NodeTypes.ServerComponents :
                        {
                            editorTable = new EditorTable();

                            // Each server component is a boolean element; these names are the
                            // column names UpdateServerComponents later maps to system types.
                            string xPath = "/child::MelveLorProjectFile/child::Configuration/child::ServerComponents";
                            XmlNode serverConfigNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
                            Hashtable specialServerNodeTypes = new Hashtable();
                            specialServerNodeTypes.Add("Alarm",			typeof(System.Boolean));
                            specialServerNodeTypes.Add("Language",		typeof(System.Boolean));
                            specialServerNodeTypes.Add("Recipe",		typeof(System.Boolean));
                            specialServerNodeTypes.Add("UserManager",	typeof(System.Boolean));
                            specialServerNodeTypes.Add("Kernel",		typeof(System.Boolean));
                            specialServerNodeTypes.Add("Trend",			typeof(System.Boolean));
                            specialServerNodeTypes.Add("Logbook",		typeof(System.Boolean));

                            XMLHelper.ReadParameters(editorTable, serverConfigNode.CreateNavigator(), specialServerNodeTypes);
                            editorTable.Configuration = configuration;
                            editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerComponentsConfigurationNode";
                            editorTable.Symbol = "ProjectConfigurationSystems";
                            editorTable.CaptionItems = _resTexts.GetText("ServerComponents.Caption");
                            break;
                        }
					case NodeTypes.ServerProjectConfiguration :
                        {
                            editorTable = new EditorTable();

                            // Reads the same ClientConfig element as the client node, but gives
                            // only ConnectSlaveAtStartUp an explicit type.
                            string xPath = "/child::MelveLorProjectFile/child::Configuration/child::ClientConfig";
                            XmlNode clientConfigNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
                            Hashtable specialClientNodeTypes = new Hashtable();
							specialClientNodeTypes.Add("ConnectSlaveAtStartUp",	typeof(System.Boolean));

                            XMLHelper.ReadParameters(editorTable, clientConfigNode.CreateNavigator(), specialClientNodeTypes);
                            editorTable.Configuration = configuration;
                            editorTable.Symbol = "ProjectConfigurationClient";
                            editorTable.CaptionItems = _resTexts.GetText("ServerProjectConfigurationNode.Caption");
                            editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectConfigurationNode";
                            break;
                        } 
                    case NodeTypes.LicenseInformation :
                        {
                            editorTable = new EditorTable();
                            // The license table gets its own LicenceInfo column and one row before
                            // the Global element is read into it, with no typed fields and no
                            // configuration dictionary.
                            editorTable.Columns.Add("LicenceInfo", typeof(string)).DefaultValue = "";
							DataRow row = editorTable.NewRow();
							row["LicenceInfo"]= "I don't know";
							editorTable.Rows.Add(row);

                            string xPath = "/child::MelveLorProjectFile/child::Configuration/child::Global";
                            XmlNode globalConfigNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
                            XMLHelper.ReadParameters(editorTable, globalConfigNode.CreateNavigator(), null);
                            editorTable.Configuration = null;
                            editorTable.Symbol = "ProjectConfigurationLicenseInformation";
                            editorTable.CaptionItems = _resTexts.GetText("LicenseInformationNode.Caption");
                            editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.LicenseInformationNode";
                            break;
                        }
                }
            }
            // Links the table back to its node only when one was built.
            if (editorTable != null)
                editorTable.ParentNode = node;
            return editorTable;
        }

        /// <summary>
        /// Writes an edited table back to the XML element its node type reads from. Nodes without
        /// the Edit bit are rejected before any transaction starts. Otherwise the write runs inside
        /// a transaction on the Configuration element: it ends with true when nothing throws, or
        /// with false and the node's changes rejected on any exception. A node type with no case
        /// commits with nothing written.
        /// </summary>
        protected override void SetParameter(Node node, EditorTable parameter) {
			// Builds the tree first if needed, so the project type is known before any write.
			if (!_initialized)
				InitializeGroups();

            Node actNode = node;
            
			// Bitwise test: any Functions value without the Edit bit is treated as read-only.
			if ((node.Functions & EditFunctions.Edit) == 0) {
				actNode.RejectChanges();
				return; // node not editable: nothing to do
			}

			string xPath;
			System.Xml.XmlNode configNode;
            
            try {
                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::Configuration");
                switch (node.NodeType) {
                    case NodeTypes.Client :
                        {
                            xPath = "/child::MelveLorProjectFile/child::Configuration/child::ClientConfig";
                            configNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
                            // Writes the table into ClientConfig, then validates that subtree
                            // before the node accepts its changes; if either call throws,
                            // ApplyChanges is skipped and the catch rejects the changes.
                            XMLHelper.WriteParameters(parameter, configNode);
                            _dbConnect.XmlDBManger.ValidateSubNode(xPath, null);
							actNode.ApplyChanges();
                            break;
                        }
                    case NodeTypes.Runtime:
                        {
                            xPath = "/child::MelveLorProjectFile/child::Configuration/child::Settings";
                            configNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
                            XMLHelper.WriteParameters(parameter, configNode);
                            _dbConnect.XmlDBManger.ValidateSubNode(xPath, null);
                            actNode.ApplyChanges();
                            break;
                        }
                    // Global and license tables both write to the Global element, so the license
                    // table must also carry the LCID column read from Global, or the lookup below
                    // throws.
                    case NodeTypes.Global :
                    case NodeTypes.LicenseInformation :
                        {
                            xPath = "/child::MelveLorProjectFile/child::Configuration/child::Global";
                            configNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
							// The new LCID must equal one of the project's LCID strings exactly,
							// as text. Example: with LCIDs "1031" and "1033", "1033" passes and
							// "1034" does not. An invalid LCID writes nothing and neither applies
							// nor rejects the node's changes, yet the transaction still ends with
							// true.
							string readLCID = ((DataTable)parameter).Rows[0]["LCID"].ToString();
							bool validLCID = false;
							
							foreach (string lcidStr in _dbConnect.LCIDs) {
								if (readLCID == lcidStr) {
									validLCID = true;
									break;
								}
							}
							if (validLCID) {
								XMLHelper.WriteParameters(parameter, configNode);
								_dbConnect.XmlDBManger.ValidateSubNode(xPath, null);
								// Called only after a valid LCID has been written and the Global
								// subtree validated.
								_dbConnect.ResetDefaultLanguage();
								actNode.ApplyChanges();
							}
                            break;
                        }
                    case NodeTypes.ServerComponents :
                        {
                            xPath = "/child::MelveLorProjectFile/child::Configuration/child::ServerComponents";
                            configNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
                            XMLHelper.WriteParameters(parameter, configNode);
                            _dbConnect.XmlDBManger.ValidateSubNode(xPath, null);
                            // Runs after the write and validation, so system instances change only
                            // once the new flags are in the XML; an exception here still ends the
                            // transaction with false.
                            UpdateServerComponents();
							actNode.ApplyChanges();
                            break;
                        }
                    case NodeTypes.ServerProjectConfiguration:
                        {
                            xPath = "/child::MelveLorProjectFile/child::Configuration/child::ClientConfig";
                            configNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
                            XMLHelper.WriteParameters(parameter, configNode);
                            _dbConnect.XmlDBManger.ValidateSubNode(xPath, null);
							actNode.ApplyChanges();
                            break;
                        }
                }
            }
            catch (Exception) {
				// This closes the transaction with false and rejects the node's changes. It then
				// returns, so the EndTransaction call with true after the catch does not run.
				_dbConnect.EndTransaction("/child::MelveLorProjectFile/child::Configuration", false);
                actNode.RejectChanges();
                return;
            }
            // Reached for every node type that did not throw, including a Global or license write
            // skipped by an invalid LCID.
            _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::Configuration", true);
        }

        /// <summary>
        /// The project tree has no sub-group or element tables; these getters return null and the
        /// setters do nothing.
        /// </summary>
        protected override EditorTable GetSubGroups(Node node) {
			return null;
        }

        protected override void SetSubGroups(Node node, EditorTable groups) {
        }

        protected override EditorTable GetElements(Node node) {
            return null;
        }

        protected override void SetElements(Node node, EditorTable elements) {
        }
		#endregion
	}
}
