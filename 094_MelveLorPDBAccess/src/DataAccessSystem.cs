/*
 * Builds the data access part of the project tree from database tables and writes edits to channel
 * nodes back to the database, the project settings and the text index. InitializeGroups sends
 * batches of "DATAREADER | sql | @name" commands through the parent script engine, then fetches
 * each result as a DataTable by its parameter name and turns rows into nodes keyed by a prefix
 * plus the row ID. Which tables load depends on the project type. UpdateChannelNode only works
 * after InitializeGroups has set _initialized; it stores a channel's parameters, renames its
 * settings section, refreshes the channel entries under every group and renames matching text
 * entries. The script engine's parameter store is shared state: values are set, Command runs, then
 * results are read back by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development;
using MelveLor.Development.Services;

namespace MelveLor.PDB.Access
{
	/// <summary>
	/// System runtime management configuration of data access channels, drivers and dynamic data structures
	/// </summary>
	internal partial class DataAccessSystem : SystemBase, ISystem
	{
        /// <summary>
        /// The root node key
        /// </summary>
		private const string ROOTNODE_KEY="MainDataAccess";

		/// <summary>
		/// The parent script engine
		/// </summary>
        ScriptEngineADONET _parentScriptEngine;

		private EnumerationValueCollection variableGroupsEnumeration;
		private EnumerationValueCollection unitClassesDisplayEnumeration;
		private EnumerationValueCollection unitClassesProcessEnumeration;
		private EnumerationValueCollection dataTypesEnumeration;
		private EnumerationValueCollection dataTypesEnumerationWidthVTBit;

		#region System properties
		/// <summary>
		/// Gets the type of the system.
		/// </summary>
		/// <value>The type of the system.</value>
		public override SystemTypes SystemType
		{
			get
			{
				// The constructor and every node built here are tagged with this value, and events
				// for this system carry it.
				return SystemTypes.DataAccess;
			}
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="DataAccessSystem"/> class.
		/// </summary>
		/// <param name="parentScriptEngine">The parent script engine.</param>
		public DataAccessSystem(ScriptEngineADONET parentScriptEngine)
		{
			// Store ScriptEngine
			_parentScriptEngine = parentScriptEngine;

			// Create object for resource testing acccess
			_resTexts = new MelveLor.PDB.Helper.ResourceHelper("Resources.DataAccess", _parentScriptEngine.ProjectInfo.LCID);
            
			// Create root node
            _systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            // The root gets two symbol names, one for its normal state and one for its selected
            // state; most configuration nodes below follow the same pattern.
            _systemRoot.Symbol = "ItemCommunication closed";
            _systemRoot.SymbolSelected = "ItemCommunication open";
		}

		#region Initialize system groups
		/// <summary>
		/// Initializes the system groups.
		/// </summary>
		public override void InitializeGroups()
		{
			// System already initialized?
			if (_initialized)
				return; // YES, all ready done

			// Reset
			_parentScriptEngine.Reset();

			// The same array is reassigned for each of the query batches sent below.
			string[] sQuery = null;

			// Engineering projects skip channels, groups, unit classes, structures and item
			// adaptors; for them only the multiplexer branch further down can add nodes.
			if (this._parentScriptEngine.ProjectInfo.ProjectType != ProjectTypes.Engineering) // for OPC Server and Runtime SCADA-Web Server
			{
				// Create node channel definitions
				Node defChannelsNode = new Node(this.SystemType, NodeTypes.ConfigurationGroup, _resTexts.GetText("DefinitionNode.Channels"), "Channels", ROOTNODE_KEY);
				defChannelsNode.Symbol = "ItemChannels closed";
				defChannelsNode.SymbolSelected = "ItemChannels open";
				defChannelsNode.Functions = EditFunctions.TestMode;
				this._systemRoot.AddSubNode(defChannelsNode);

				// Create node internal variables
				Node internVarsNode = new Node(this.SystemType, NodeTypes.DrInternalVariables, _resTexts.GetText("DefinitionNode.InternalVars"), "InternalVars", "Channels");
				internVarsNode.Symbol = "ItemIntern closed";
				internVarsNode.SymbolSelected = "ItemIntern open";
				internVarsNode.Functions = EditFunctions.Run;
				this._systemRoot.AddSubNode(internVarsNode);

				// Create node groups
				Node defGroupsNode = new Node(this.SystemType, NodeTypes.ConfigurationGroupGroups, _resTexts.GetText("DefinitionNode.Groups"), "Groups", ROOTNODE_KEY);
				defGroupsNode.Symbol = "ItemGroups closed";
				defGroupsNode.SymbolSelected = "ItemGroups open";
				defGroupsNode.Functions = EditFunctions.TestMode;
				this._systemRoot.AddSubNode(defGroupsNode);

				// Create node UnitClasses
				Node defUnitClassesNode = new Node(this.SystemType, NodeTypes.ConfigurationGroupUnitClasses, _resTexts.GetText("DefinitionNode.UnitClasses"), "UnitClasses", ROOTNODE_KEY);
				defUnitClassesNode.Symbol = "ItemUnitClasses closed";
				defUnitClassesNode.SymbolSelected = "ItemUnitClasses open";
				this._systemRoot.AddSubNode(defUnitClassesNode);

				// Create node UnitClassessVD
				Node defUnitClassesVDNode = new Node(this.SystemType, NodeTypes.ConfigurationGroupUnitClassessVD, _resTexts.GetText("DefinitionNode.UnitClassesVD"), "UnitClassesVD", "UnitClasses");
				defUnitClassesVDNode.Symbol = "ItemUnitClasses closed";
				defUnitClassesVDNode.SymbolSelected = "ItemUnitClasses open";
				defUnitClassesVDNode.Functions = EditFunctions.TestMode;
				this._systemRoot.AddSubNode(defUnitClassesVDNode);

				// Create node UnitClassesLD
				Node defUnitClassesLDNode = new Node(this.SystemType, NodeTypes.ConfigurationGroupUnitClassesLD, _resTexts.GetText("DefinitionNode.UnitClassesLD"), "UnitClassesLD", "UnitClasses");
				defUnitClassesLDNode.Symbol = "ItemUnitClasses closed";
				defUnitClassesLDNode.SymbolSelected = "ItemUnitClasses open";
				defUnitClassesLDNode.Functions = EditFunctions.TestMode;
				this._systemRoot.AddSubNode(defUnitClassesLDNode);

				// Create node structures
				Node defStructuresNode = new Node(this.SystemType, NodeTypes.ConfigurationGroupStructures, _resTexts.GetText("DefinitionNode.Structures"), "Structures", ROOTNODE_KEY);
				defStructuresNode.Symbol = "ItemStructures closed";
				defStructuresNode.SymbolSelected = "ItemStructures open";
				defStructuresNode.Functions = EditFunctions.TestMode;
				this._systemRoot.AddSubNode(defStructuresNode);

				// Query descriptionen
				string strSqlQueryChannels = "SELECT * FROM TpdbDevices";
				string strSqlQueryGroups = "SELECT * FROM TpdbGroups";
				string strSqlQueryStructures = "SELECT * FROM TpdbStructDefs";
				// Both unit class queries read the same table, filtered by SwitchType, so each row
				// lands in exactly one of the two result tables.
				string strSqlQueryUnitClassesVD = "SELECT * FROM TpdbUnitClasses WHERE SwitchType = 0";
				string strSqlQueryUnitClassesLD = "SELECT * FROM TpdbUnitClasses WHERE SwitchType = 1";

				// Initialize nodes
				sQuery = new string[] { 
					"DATAREADER | " + strSqlQueryChannels + " | @DataChannels ",
					"DATAREADER | " + strSqlQueryGroups + " | @DataGroups ",
					"DATAREADER | " + strSqlQueryStructures + " | @DataStructures ",
					"DATAREADER | " + strSqlQueryUnitClassesVD + " | @DataUnitClassesVD ",
					"DATAREADER | " + strSqlQueryUnitClassesLD + " | @DataUnitClassesLD "};

				// The return value is not checked here, unlike the later batches; the results are
				// read straight after by their parameter names.
				this._parentScriptEngine.Command(sQuery);

				// The tables are disposed when node building ends; the nodes keep their own
				// DBParameter objects built from the cell values.
				using (DataTable dtChannels = (DataTable)_parentScriptEngine.GetParameterValue("@DataChannels"))
				using (DataTable dtGroups = (DataTable)_parentScriptEngine.GetParameterValue("@DataGroups"))
				using (DataTable dtStructures = (DataTable)_parentScriptEngine.GetParameterValue("@DataStructures"))
				using (DataTable dtUnitClassesVD = (DataTable)_parentScriptEngine.GetParameterValue("@DataUnitClassesVD"))
				using (DataTable dtUnitClassesLD = (DataTable)_parentScriptEngine.GetParameterValue("@DataUnitClassesLD"))
				{
					// This configuration is passed only to the OPC channel nodes; it is replaced
					// before groups and LD unit classes are built.
					ConfigurationDictionary configuration = GetGroupsConfiguration(NodeTypes.ChannelOpc);

					#region Channels
					// OPC channels
					foreach (DataRow dtRow in dtChannels.Rows)
					{
						// The rows are walked three times so that the tree receives all OPC
						// channels first, then driver channels, then OPC UA channels; rows
						// classified as OPCUAChannel match none of the three passes and get no
						// channel node.
						if (GetChannelType(dtRow) == ChannelTypes.VWOPC)
						{
							string strProgID = (dtRow["ProgID"] is string ? (string)dtRow["ProgID"] : ""); // PDB conversion supplies NULL values, which is interpreted as relating to the constraint Not Null as an empty string
							// Key example: a row with ID 7 gives "Channel7", the same fragment
							// used in the group assignment keys below.
							Node opcChannelNode = CreateOpcChannel((string)dtRow["Name"], "Channel" + dtRow["ID"]?.ToString(), strProgID, null, configuration);
                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(opcChannelNode, dtRow);
							// Every column of the row becomes a DBParameter under its column name,
							// which is how UpdateChannelNode later finds Name, ID, ProgID and
							// OpcServerName.
							foreach (DataColumn dbCol in dtChannels.Columns)
							{
								opcChannelNode.DBParameters.Add(dbCol.ColumnName, new DBParameter(dtRow[dbCol.ColumnName]));
							}
							this._systemRoot.AddSubNode(opcChannelNode);
						}
					}
					// DRV channels
					foreach (DataRow dtRow in dtChannels.Rows)
					{
						if (GetChannelType(dtRow) == ChannelTypes.Driver)
						{
							// Driver channel text comes from CreateChannelName, which is "Name: "
							// followed by the device part of the ProgID.
							string strChannelName = this.CreateChannelName((string)dtRow["Name"], (dtRow["ProgID"] is string ? (string)dtRow["ProgID"] : ""));
							Node drvChannelNode = CreateDrvChannel(strChannelName, "Channel" + dtRow["ID"]?.ToString(), null);
                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(drvChannelNode, dtRow);
							foreach (DataColumn dbCol in dtChannels.Columns)
							{
								drvChannelNode.DBParameters.Add(dbCol.ColumnName, new DBParameter(dtRow[dbCol.ColumnName]));
							}
							this._systemRoot.AddSubNode(drvChannelNode);
						}
					}
					// OPC UA channels
					foreach (DataRow dtRow in dtChannels.Rows)
					{
						if (GetChannelType(dtRow) == ChannelTypes.VWOPCUA)
						{
							string strProgID = (dtRow["ProgID"] is string ? (string)dtRow["ProgID"] : "");
							Node opcuaChannelNode = CreateOpcUAChannel((string)dtRow["Name"], "Channel" + dtRow["ID"]?.ToString(), strProgID, null);
                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(opcuaChannelNode, dtRow);
							foreach (DataColumn dbCol in dtChannels.Columns)
							{
								opcuaChannelNode.DBParameters.Add(dbCol.ColumnName, new DBParameter(dtRow[dbCol.ColumnName]));
							}
							this._systemRoot.AddSubNode(opcuaChannelNode);
						}
					}
					#endregion

					#region Groups
					// Group nodes get the member configuration instead of the OPC channel one.
					configuration = GetGroupsConfiguration(NodeTypes.ConfigurationGroupGroupsMember);
					foreach (DataRow dtGroupRow in dtGroups.Rows)
					{
						Node groupNode = CreateGroup((string)dtGroupRow["Name"], "Group" + dtGroupRow["ID"]?.ToString(), configuration);
                        // The group with ID 1 gets Run instead of whatever functions CreateGroup
                        // set; the cast needs the ID column to hold an int.
                        if ((int)dtGroupRow["ID"] == 1)
						{
							groupNode.Functions = EditFunctions.Run;
						}
                        this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(groupNode, dtGroupRow);
						foreach (DataColumn dbCol in dtGroups.Columns)
						{
							groupNode.DBParameters.Add(dbCol.ColumnName, new DBParameter(dtGroupRow[dbCol.ColumnName]));
						}
						this._systemRoot.AddSubNode(groupNode);

						// Add channel assignment to all groups
						foreach (DataRow dtItemRow in dtChannels.Rows)
						{
							string strChannelName = this.CreateChannelName((string)dtItemRow["Name"], (dtItemRow["ProgID"] is string ? (string)dtItemRow["ProgID"] : "") );
							// Key example: group 2 and channel 5 give "Group2|Channel5" with
							// parent key "Group2"; UpdateChannelNode rebuilds exactly this key to
							// find the entry.
							Node channelNodeGroup = new Node(this.SystemType, NodeTypes.DrChannelGroup, strChannelName,
								"Group" + dtGroupRow["ID"]?.ToString() + "|Channel" + dtItemRow["ID"]?.ToString(),
								"Group" + dtGroupRow["ID"]?.ToString());
							channelNodeGroup.Symbol = "ItemGroup";
							// Assignment nodes carry only these two IDs, not the full channel
							// columns.
							channelNodeGroup.DBParameters.Add("GroupID", new DBParameter(dtGroupRow["ID"]));
							channelNodeGroup.DBParameters.Add("DeviceID", new DBParameter(dtItemRow["ID"]));
							this._systemRoot.AddSubNode(channelNodeGroup);
						}
					}
					#endregion

					#region Structures
					// Structures and VD unit classes are created without a configuration; only LD
					// unit classes get the member configuration set below.
					foreach (DataRow dtRow in dtStructures.Rows)
					{
						Node structureNode = CreateStructure((string)dtRow["Name"], "Structure" + dtRow["ID"]?.ToString() );
                        this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(structureNode, dtRow);
						foreach (DataColumn dbCol in dtStructures.Columns)
						{
							structureNode.DBParameters.Add(dbCol.ColumnName, new DBParameter(dtRow[dbCol.ColumnName]));
						}
						this._systemRoot.AddSubNode(structureNode);
					}
					#endregion

					#region UnitClasses VD
					foreach (DataRow dtRow in dtUnitClassesVD.Rows)
					{
						Node unitClassVDNode = CreateUnitClassVD((string)dtRow["Name"], "UnitClassVD" + dtRow["ID"]?.ToString() );
                        this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(unitClassVDNode, dtRow);
						foreach (DataColumn dbCol in dtUnitClassesVD.Columns)
						{
							unitClassVDNode.DBParameters.Add(dbCol.ColumnName, new DBParameter(dtRow[dbCol.ColumnName]));
						}
						this._systemRoot.AddSubNode(unitClassVDNode);
					}
					#endregion

					#region UnitClasses LD
					// Reassigned so LD unit classes get their own member configuration.
					configuration = GetGroupsConfiguration(NodeTypes.ConfigurationGroupUnitClassesMember);
					foreach (DataRow dtRow in dtUnitClassesLD.Rows)
					{
						Node unitClassLDNode = CreateUnitClassLD((string)dtRow["Name"], "UnitClassLD" + dtRow["ID"]?.ToString(), configuration);
                        this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(unitClassLDNode, dtRow);
						foreach (DataColumn dbCol in dtUnitClassesLD.Columns)
						{
							unitClassLDNode.DBParameters.Add(dbCol.ColumnName, new DBParameter(dtRow[dbCol.ColumnName]));
						}
						this._systemRoot.AddSubNode(unitClassLDNode);
					}
					#endregion
				}
			}
			// Load mapping state for itemadapters and multiplexers and check for datarow
			string strSQLQueryMappingState = "SELECT * FROM TpdbMappingGroups";
			string strSQLQueryMappingStates = "SELECT * FROM TpdbMappingStates";

			sQuery = new string[] { "DATAREADER | " + strSQLQueryMappingState + " | @DataItemadaptors ",
				"DATAREADER | " + strSQLQueryMappingStates + " | @DataItemMappingStates "};

			// Same project type rule as the first block: item adaptors are not loaded for
			// Engineering projects.
			if (this._parentScriptEngine.ProjectInfo.ProjectType != ProjectTypes.Engineering) // for OPC Server and Runtime SCADA-Web Server
			{
				// Here the batch result is checked; if either query fails no item adaptor nodes
				// are created at all.
				if (this._parentScriptEngine.Command(sQuery))
				{
					// Create node for mapping in Itemadaptoren and multiplexers including the reshuffling configuration revoke
					Node typesNode = new Node(this.SystemType, NodeTypes.Itemadaptor, _resTexts.GetText("DefinitionNode.Itemadaptor"), "Itemadaptors", ROOTNODE_KEY);
					typesNode.Symbol = "ItemAdapters closed";
					typesNode.SymbolSelected = "ItemAdapters open";
					typesNode.Functions = EditFunctions.TestMode;
					this._systemRoot.AddSubNode(typesNode);

					// Create node for mapping in Itemadaptoren Configuration
					Node typesConfigNode = new Node(this.SystemType, NodeTypes.ItemadaptorConfiguration, _resTexts.GetText("DefinitionNode.ItemadaptorConfiguration"), "ItemadaptorConfiguration", "Itemadaptors");
					typesConfigNode.Symbol = "ItemAdapterConfiguration";
					this._systemRoot.AddSubNode(typesConfigNode);

					using (DataTable dtItemadaptors = (DataTable)_parentScriptEngine.GetParameterValue("@DataItemadaptors"))
					using (DataTable dtItemMappingStates = (DataTable)_parentScriptEngine.GetParameterValue("@DataItemMappingStates"))
					{
						foreach (DataRow dsItemadaptorRow in dtItemadaptors.Rows)
						{
							//Now initialize nodes (specific)
							Node itemadaptorNode = new Node(this.SystemType, NodeTypes.ItemAdaptorGroup, (string)dsItemadaptorRow["Name"], "Itemadaptor" + dsItemadaptorRow["ID"]?.ToString(), "Itemadaptors");
                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(itemadaptorNode, dsItemadaptorRow);
							itemadaptorNode.Symbol = "ItemAdapter";
							itemadaptorNode.Functions = EditFunctions.Run | EditFunctions.Reset;
							// Unlike channels, adaptors keep only ID, Name and VirtualAdaptor, and
							// the casts need those cells to be non-null of the matching type.
							itemadaptorNode.DBParameters.Add("ID", new DBParameter((int)dsItemadaptorRow["ID"]));
							itemadaptorNode.DBParameters.Add("Name", new DBParameter((string)dsItemadaptorRow["Name"]));
							itemadaptorNode.DBParameters.Add("VirtualAdaptor", new DBParameter((bool)dsItemadaptorRow["VirtualAdaptor"]));
							this._systemRoot.AddSubNode(itemadaptorNode);
						}
					}
				}
			}

			// Multiplexers load for every project type except OpcServer, so Engineering projects
			// get them too.
			if (this._parentScriptEngine.ProjectInfo.ProjectType != ProjectTypes.OpcServer) // for Engineering and Runtime SCADA-Web Server
			{
				// Load mapping status for mutiplexers and shuffling data and check data-rows
				string strSQLQueryMappingMuxs = "SELECT * FROM TpdbMultiplex";
				string strSQLQueryMappingMuxStates = "SELECT * FROM TpdbMultiplexStates";

				sQuery = new string[] { "DATAREADER | " + strSQLQueryMappingMuxs + " | @DataMultiplexers ",
				"DATAREADER | " + strSQLQueryMappingMuxStates + " | @DataMultiplexerStates "};

				// As with adaptors, the multiplexer nodes exist only when this batch succeeds.
				if (this._parentScriptEngine.Command(sQuery))
				{
					// Create node for mapping in Itemadaptoren and multiplexers including the reshuffling configuration revoke

					Node multiplexerShufflingNode = new Node(this.SystemType, NodeTypes.MultiplexerGroup, _resTexts.GetText("DefinitionNode.Multiplexer"), "Multiplexers", ROOTNODE_KEY);
					multiplexerShufflingNode.Symbol = "ItemMultiplexers closed";
					multiplexerShufflingNode.SymbolSelected = "ItemMultiplexers open";
					multiplexerShufflingNode.Functions = EditFunctions.TestMode;
					this._systemRoot.AddSubNode(multiplexerShufflingNode);

					Node multiplexerShuffligConfigNode = new Node(this.SystemType, NodeTypes.MultiplexerConfiguration,_resTexts.GetText("DefinitionNode.MultiplexerConfiguration"), "MultiplexerConfiguration", "Multiplexers");
					multiplexerShuffligConfigNode.Symbol = "ItemMultiplexerConfiguration";
					this._systemRoot.AddSubNode(multiplexerShuffligConfigNode);

					using (DataTable dtMultiplexers = (DataTable)_parentScriptEngine.GetParameterValue("@DataMultiplexers"))
					using (DataTable dtMultiplexerShufflingStates = (DataTable)_parentScriptEngine.GetParameterValue("@DataMultiplexerStates"))
					{
						foreach (DataRow dsMux in dtMultiplexers.Rows)
						{
							//Now for each multiplexer generate node (specified)
							Node muxNode = new Node(this.SystemType, NodeTypes.MultiplexerShufflingGroup, (string)dsMux["Name"], "Multiplexer" + dsMux["ID"]?.ToString(), "Multiplexers");
                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(muxNode, dsMux);
							muxNode.Symbol = "ItemMultiplexer";
							muxNode.Functions = EditFunctions.Run | EditFunctions.Reset;
							muxNode.DBParameters.Add("ID", new DBParameter((int)dsMux["ID"]));
							muxNode.DBParameters.Add("Name", new DBParameter((string)dsMux["Name"]));
							this._systemRoot.AddSubNode(muxNode);
						}
					}
				}
			}
			// Initialization finished
			this._initialized = true;
		}
		#endregion

		/// <summary>
		/// Classifies a device row by the low three bits of BlobMode, with a null BlobMode treated
		/// as 0; the SQL in UpdateChannelNode uses "(BlobMode MOD 8) = 3" for the same driver test.
		/// </summary>
		private ChannelTypes GetChannelType(DataRow dr)
		{
			int blobMode = (dr["BlobMode"] == DBNull.Value ? 0 : (int)dr["BlobMode"]) & 0x07; // use bit 0..2 for channel type 
			// Example: BlobMode 11 masks to 3 (driver), 13 masks to 5 (OPC UA), 12 masks to 4 and
			// 8 masks to 0.
			if (blobMode == 3)
				return ChannelTypes.Driver; // 3
			else if (blobMode == 5 || blobMode == 6 || blobMode == 7)
				return ChannelTypes.VWOPCUA;      // 5,6,7
			else if (blobMode > 3 && blobMode < 5)
				return ChannelTypes.OPCUAChannel;  // 4 do not supported
			else
				return ChannelTypes.VWOPC;     // 0,1,2
		}

		/// <summary>
		/// Returns null when the system is not initialized, when the node is not a channel node, or
		/// when a driver node is passed with a channel type other than Driver; otherwise it returns
		/// the node, with changes applied if the database write succeeded and rejected if it
		/// failed.
		/// </summary>
		private Node UpdateChannelNode(DataRow dataRow, Node node, ChannelTypes channelType, Dictionary<DataRow, SettingsSection> channelInfos)
		{
			if (!_initialized)
				return null;

			// Reset
			this._parentScriptEngine.Reset();

			string strOldChannelName, strNewChannelName;
			// Names are read before anything is written, because node.Text is overwritten after
			// ApplyChanges and would no longer hold the old name.
			ReadChannelOldAndNewName(node, dataRow, out strOldChannelName, out strNewChannelName);

			string[] sQuery;
			// This query is only handed to READSCHEMA, which supplies the TpdbDevices schema for
			// the UPDATENODE step.
			string strSqlQueryChannel = "Select * FROM TpdbDevices WHERE ID = 0";
			switch (node.NodeType)
			{
				#region Channel OPC
				case NodeTypes.ChannelOpc:
					// The second command updates TpdbDevices from the node parameters using that
					// schema, with ID as the key column.
					sQuery = new string[] { 
						"READSCHEMA | " + strSqlQueryChannel + " | @Schema ",
						"UPDATENODE | @Parameters | TpdbDevices | @Schema | ID | | | ID = #ID "};

					// Provide parameter
					this._parentScriptEngine.SetParameterValue("@Parameters", node.DBParameters);

					// On success the steps run in this order: settings section, ApplyChanges, node
					// text, group assignment entries, then text index entries.
					if (this._parentScriptEngine.Command(sQuery))
					{
						// Update the channel common configuration information in the settings (e.g. browser prog id)
						UpdateChannelInfoInSettingsFile(strOldChannelName, strNewChannelName, dataRow, node.DBParameters, channelInfos);

						// Refresh changes on the node
						node.ApplyChanges();
						// OPC channel nodes show "Name: OpcServerName", whereas the group
						// assignment entries below use CreateChannelName with the ProgID.
						node.Text = (string)node.DBParameters["Name"].Value + ": " + (string)node.DBParameters["OpcServerName"].Value;

						#region Refresh channels in groups
						// The group nodes are the children of the "Groups" node; each holds its
						// row ID in DBParameters.
						Node groupNode = this._systemRoot.FlatNodes["Groups"];
						foreach (Node subNode in groupNode.Children)
						{
							// Rebuilds the key used when assignment nodes were created, for
							// example "Group2|Channel5".
							string channelNodeGroupKey = "Group" + subNode.DBParameters["ID"].Value?.ToString() + "|Channel" + node.DBParameters["ID"].Value?.ToString();
							Node channelNodeGroup = this._systemRoot.FlatNodes[channelNodeGroupKey];
							// The null check skips groups that have no assignment node for this
							// channel key.
							if (channelNodeGroup != null)
							{
								channelNodeGroup.Text = this.CreateChannelName((string)node.DBParameters["Name"].Value, (string)node.DBParameters["ProgID"].Value);
								NodeEventArgs e = new NodeEventArgs(this.SystemType, channelNodeGroup.Key);
								// One event per assignment entry so views showing that entry
								// refresh its text.
								this.OnAfterNodeUpdated(e);  // --> UserForm OPCChannel.cs OnAfterNodeUpdated(object sender, NodeEventArgs e)
							}
						}
						#endregion

                        // Update Channel-Text
                        UpdateChannelTexts(node.DBParameters, strOldChannelName, strNewChannelName);
					}
					else
					{
						// Error, so reject changes
						node.RejectChanges();
					}
					return node;
				#endregion
				#region Channel OPC UA
				// Same sequence as the OPC case, including the "Name: OpcServerName" text.
				case NodeTypes.ChannelOpcUA:
					sQuery = new string[] { 
						"READSCHEMA | " + strSqlQueryChannel + " | @Schema ",
						"UPDATENODE | @Parameters | TpdbDevices | @Schema | ID | | | ID = #ID "};

					// Provide parameter
					this._parentScriptEngine.SetParameterValue("@Parameters", node.DBParameters);

					if (this._parentScriptEngine.Command(sQuery))
					{
						// Update the channel common configuration information in the settings (e.g. browser prog id)
						UpdateChannelInfoInSettingsFile(strOldChannelName, strNewChannelName, dataRow, node.DBParameters, channelInfos);

						// Refresh changes on the node
						node.ApplyChanges();
						node.Text = (string)node.DBParameters["Name"].Value + ": " + (string)node.DBParameters["OpcServerName"].Value;

						#region Refresh channels in groups
						Node groupNode = this._systemRoot.FlatNodes["Groups"];
						foreach (Node subNode in groupNode.Children)
						{
							string channelNodeGroupKey = "Group" + subNode.DBParameters["ID"].Value?.ToString() + "|Channel" + node.DBParameters["ID"].Value?.ToString();
							Node channelNodeGroup = this._systemRoot.FlatNodes[channelNodeGroupKey];
							if (channelNodeGroup != null)
							{
								channelNodeGroup.Text = this.CreateChannelName((string)node.DBParameters["Name"].Value, (string)node.DBParameters["ProgID"].Value);
								NodeEventArgs e = new NodeEventArgs(this.SystemType, channelNodeGroup.Key);
								this.OnAfterNodeUpdated(e); // --> UserForm OPCUAChannel.cs OnAfterNodeUpdated(object sender, NodeEventArgs e)
							}
						}
						#endregion

                        // Update Channel-Text
                        UpdateChannelTexts(node.DBParameters, strOldChannelName, strNewChannelName);
					}
					else
					{
						// Error, so reject changes
						node.RejectChanges();
					}
					return node;
				#endregion
				#region Channel DRV
				// Driver channels additionally get a free type number in their ProgID when the row
				// is newly added.
				case NodeTypes.ChannelDriver:
					// Fill up nodes
					if (channelType == ChannelTypes.Driver)
					{
						#region Find the type for physically use for driver channels (on adding new driver) i.e. "1".."99"
						// Only for added rows: the ProgID is split, and a type number is chosen
						// when the type part is missing but a device part exists.
						if (dataRow != null && dataRow.RowState == DataRowState.Added)
						{
							// Read the physically available driver node type
							string typePart = null, devPart = null;
							ProgIDHelper.SeperateProgID(node.DBParameters["ProgID"].Value as string, ref typePart, ref devPart);
							if (typePart == null && devPart != null)
							{
								// Reads every driver channel so the type numbers already in use
								// can be collected.
								string strSQL = "SELECT * FROM TpdbDevices WHERE (BlobMode MOD 8) = 3 "; // search for only driver channel
								if (this._parentScriptEngine.Command(new[] { "DATAREADER | " + strSQL + " | @DataDRVChannels " }))
								{
									// Collect used driver node types
									System.Collections.Generic.List<int> usedDRVTypes = new System.Collections.Generic.List<int>();
									// Type parts that do not parse as int are ignored.
									foreach (DataRow dr in ((DataTable)this._parentScriptEngine.GetParameterValue("@DataDRVChannels")).Rows)
									{
										string type = null;
										string dev = null;
										ProgIDHelper.SeperateProgID(dr["ProgID"] as string, ref type, ref dev);
										if (type != null)
										{
											int typeValue = 0;
											if (int.TryParse(type, out typeValue))
												usedDRVTypes.Add(typeValue);
										}
									}
									// Search for first free driver node type
									int iType = 1;
									for (; usedDRVTypes.Contains(iType); iType++) ;
									// The new ProgID combines the chosen type number with the
									// original device part.
									node.DBParameters["ProgID"].Value = ProgIDHelper.CreateProgID(iType.ToString(), devPart);
								}
							}
						}
						#endregion

						sQuery = new string[] { 
							"READSCHEMA | " + strSqlQueryChannel + " | @Schema ",
							"UPDATENODE | @Parameters | TpdbDevices | @Schema | ID | | | ID = #ID "};

						// Provide parameter
						this._parentScriptEngine.SetParameterValue("@Parameters", node.DBParameters);
						this._parentScriptEngine.SetParameterValue("@ProgID", (string)node.DBParameters["ShortDescriptor"].Value);
						this._parentScriptEngine.SetParameterValue("@DeviceName", (string)node.DBParameters["Name"].Value);

						// Same success and failure handling as the OPC cases.
						if (this._parentScriptEngine.Command(sQuery))
						{
							// Update the channel common configuration information in the settings (e.g. browser prog id)
							UpdateChannelInfoInSettingsFile(strOldChannelName, strNewChannelName, dataRow, node.DBParameters, channelInfos);

							// Refresh changes on the node
							node.ApplyChanges();
							// Driver node text is "Name: device part"; the group assignment
							// entries below are set to the name plus the full ProgID instead.
							node.Text = CreateChannelName((string)node.DBParameters["Name"].Value, (string)node.DBParameters["ProgID"].Value);

							#region Refresh channels in groups
							Node groupNode = this._systemRoot.FlatNodes["Groups"];
							foreach (Node subNode in groupNode.Children)
							{
								string channelNodeGroupKey = "Group" + subNode.DBParameters["ID"].Value?.ToString() + "|Channel" + node.DBParameters["ID"].Value?.ToString();
								Node channelNodeGroup = this._systemRoot.FlatNodes[channelNodeGroupKey];
								if (channelNodeGroup != null)
								{
									channelNodeGroup.Text = (string)node.DBParameters["Name"].Value + ": " + (string)node.DBParameters["ProgID"].Value;
									NodeEventArgs e = new NodeEventArgs(this.SystemType, channelNodeGroup.Key);
									this.OnAfterNodeUpdated(e);  // --> UserForm DriverChannel.cs OnAfterNodeUpdated(object sender, NodeEventArgs e)
								}
							}
							#endregion

                            // Update Channel-Text
                            UpdateChannelTexts(node.DBParameters, strOldChannelName, strNewChannelName);
						}
						else
						{
							// Error, so reject changes
							node.RejectChanges();
						}
						return node;
					}
					else
					{
						// Error
						return null;
					}
				#endregion
				// Any other node type is not a channel, so nothing is written.
				default:
					return null;
			}
		}

        /// <summary>
        /// Copies the four browser and import values of the channel's settings section into the
        /// row, only for columns the row's table has; when no section exists each value becomes an
        /// empty string.
        /// </summary>
        void SetRowChannelInfosFromSettingsFile(DataRow dataRow)
        {
            if (dataRow != null && dataRow.Table.Columns.Contains("Name"))
            {
                // Channel settings live under a path ending in the channel name, so renaming a
                // channel must also rename this section.
                SettingsSection channelInfo = Settings.GetProjectSettings(this._parentScriptEngine.ProjectInfo).GetSection("Development/DataAccess/Channels/" + (string)dataRow["Name"]);
                if (dataRow.Table.Columns.Contains("Browser"))
                    dataRow["Browser"] = (channelInfo != null ? channelInfo.GetValue<string>("Browser", "") : "");
                if (dataRow.Table.Columns.Contains("BrowserConfig"))
                    dataRow["BrowserConfig"] = (channelInfo != null ? channelInfo.GetValue<string>("BrowserConfig", "") : "");
                if (dataRow.Table.Columns.Contains("BrowserProperties"))
                    dataRow["BrowserProperties"] = (channelInfo != null ? channelInfo.GetValue<string>("BrowserProperties", "") : "");
                if (dataRow.Table.Columns.Contains("VariableImportConfig"))
                    dataRow["VariableImportConfig"] = (channelInfo != null ? channelInfo.GetValue<string>("VariableImportConfig", "") : "");
            }
        }

        /// <summary>
        /// Old name is the node text before the first colon, so "Pump: X" gives "Pump"; text
        /// without a colon is used whole. The new name is the row's Name value, or the old name
        /// when the row is null, has no Name column or holds a null.
        /// </summary>
        private void ReadChannelOldAndNewName(Node node, DataRow dataRow, out string oldName, out string newName)
        {
            if (node.NodeType == NodeTypes.ChannelOpc || node.NodeType == NodeTypes.ChannelDriver || node.NodeType == NodeTypes.ChannelOpcUA)
            {
                oldName = (node.Text.IndexOf(":", StringComparison.InvariantCultureIgnoreCase) > -1 ? node.Text.Substring(0, node.Text.IndexOf(":", StringComparison.InvariantCultureIgnoreCase)) : node.Text); // reads e in "e: AnalogDp.Als21"
            }
            else
            {
                oldName = node.Text;
            }

            if (dataRow != null && dataRow.Table.Columns.Contains("Name") && dataRow["Name"] != DBNull.Value)
            {
                newName = (string)dataRow["Name"];
            }
            else
            {
                newName = oldName;
            }
        }

        /// <summary>
        /// Only modified rows are handled: an existing section under the old name is renamed,
        /// otherwise a section is created under the new name, and the four values from the row are
        /// written into it.
        /// </summary>
        private void UpdateChannelInfoInSettingsFile(string oldChannelName, string newChannelName, DataRow parameterRow)
        {
            if (parameterRow != null && parameterRow.RowState == DataRowState.Modified)
            {
                // The section is looked up by the old name because the settings still use it at
                // this point.
                SettingsSection channelInfo = Settings.GetProjectSettings(this._parentScriptEngine.ProjectInfo).GetSection("Development/DataAccess/Channels/" + oldChannelName);
                if (channelInfo != null)
                {
                    if (oldChannelName != newChannelName)
                    {
                        channelInfo.Name = newChannelName;
                    }
                }
                else
                {
                    channelInfo = Settings.GetProjectSettings(this._parentScriptEngine.ProjectInfo).GetSection("Development/DataAccess/Channels/" + newChannelName, true);
                }

                if (channelInfo != null)
                {
                    UpdateChannelInfoInSettingsFile(channelInfo,
                        (string)parameterRow["Browser"], (string)parameterRow["BrowserConfig"], (string)parameterRow["BrowserProperties"], (string)parameterRow["VariableImportConfig"]);
                }
            }
        }

        /// <summary>
        /// For modified rows the section comes from channelInfos and is renamed if the name
        /// changed; for added rows a section is created under the new name; other row states write
        /// nothing. dataRow is dereferenced without a null check, so callers must pass a row.
        /// </summary>
        private void UpdateChannelInfoInSettingsFile(string oldChannelName, string newChannelName, DataRow dataRow, DBParameterDictionary dbChannelParameters, Dictionary<DataRow, SettingsSection> channelInfos)
        {

            SettingsSection channelInfo = null;
            if (dataRow.RowState == DataRowState.Modified && channelInfos.ContainsKey(dataRow) && channelInfos[dataRow] != null)
            {
                // get from channelInfos with possibly modified
                channelInfo = channelInfos[dataRow];
                if (oldChannelName != newChannelName)
                {
                    channelInfo.Name = newChannelName;
                }
            }
            else if (dbChannelParameters != null && dataRow.RowState == DataRowState.Added)
            {
                // get from settings
                channelInfo = Settings.GetProjectSettings(this._parentScriptEngine.ProjectInfo).GetSection("Development/DataAccess/Channels/" + newChannelName, true);
            }

            if (channelInfo != null)
            {
                // Values come from the node parameters rather than the row, so they match what was
                // just written to the database.
                UpdateChannelInfoInSettingsFile(channelInfo,
                    (string)dbChannelParameters["Browser"].Value, (string)dbChannelParameters["BrowserConfig"].Value, (string)dbChannelParameters["BrowserProperties"].Value, (string)dbChannelParameters["VariableImportConfig"].Value);
            }
        }
        /// <summary>
        /// Writes the four values into the given section; a null section leaves everything
        /// unchanged.
        /// </summary>
        private void UpdateChannelInfoInSettingsFile(SettingsSection channelInfo, string browser, string browserConfig, string browserProperties, string variableImportConfig)
        {

            if (channelInfo != null)
            {
                // update/set channelInfo
                channelInfo.SetValue<string>("Browser", browser);
                channelInfo.SetValue<string>("BrowserConfig", browserConfig);
                channelInfo.SetValue<string>("BrowserProperties", browserProperties);
                channelInfo.SetValue<string>("VariableImportConfig", variableImportConfig);

            }
        }

        /// <summary>
        /// Runs only when both names are non-empty and differ; it renames the matching node in the
        /// Texts system, reruns the SQL rename for that channel and raises an update event tagged
        /// with the Texts system type.
        /// </summary>
        private void UpdateChannelTexts(DBParameterDictionary dbChannelParameters, string oldName, string newName)
        {
            if (!string.IsNullOrEmpty(oldName)
               && !string.IsNullOrEmpty(newName) && oldName != newName)
            {
                // get TidxTexts-Nodes
                ISystem textsSystem = this._parentScriptEngine.Systems[SystemTypes.Texts];
                // Nothing is done if the Texts system is absent or has not been initialized, so
                // its nodes are not touched before they exist.
                if (textsSystem != null && textsSystem.IsInitialized)
                {
                    Node node = FindChannelTextNode(textsSystem.SystemRoot.FlatNodes, dbChannelParameters);
                    if (node != null)
                    {
                        node.Text = (string)dbChannelParameters["Name"].Value;
                        node.DBParameters["Name"].Value = dbChannelParameters["Name"].Value;
                        node.ApplyChanges();
                        // The channel ID is taken from the text node, which is the same value
                        // FindChannelTextNode matched against the channel's ID.
                        UpdateChannelTexts((int)node.DBParameters["ChannelID"].Value);

                        // send AfterNodeUpdated to TextsSystem
                        base.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.Texts, node.Key));
                    }
                }
            }
        }

        /// <summary>
        /// Sets every text entry belonging to the channel's items to "device name.item name", so
        /// device "Pump" with item "Speed" gives "Pump.Speed".
        /// </summary>
        private void UpdateChannelTexts(int channelID)
        {
            // Update Channel-Text
            string[] sQuery = new string[] { 
              ("SQL | UPDATE (SELECT TidxTexts.Name, MyQuery.NewName " +
              " FROM TidxTexts INNER JOIN " +
              "(SELECT TpdbItems.TextID, TpdbDevices.Name & '.' & TpdbItems.Name AS NewName " +
              "FROM TpdbItems INNER JOIN " +
              "TpdbDevices ON TpdbItems.DeviceID = TpdbDevices.ID " +
              "WHERE TpdbDevices.ID = $ID ) AS MyQuery" +
              " ON TidxTexts.ID = MyQuery.TextID) " +
              " AS MyQuery2 SET MyQuery2.Name = MyQuery2.NewName").Replace(" $ID ", channelID.ToString()) };
            // The command result is not checked, so a failed update leaves the text names as they
            // were without notice.
            this._parentScriptEngine.Command(sQuery);
        }


       /// <summary>
       /// Linear scan that returns the first node whose ChannelID equals the channel's ID; nodes
       /// without a ChannelID parameter are skipped, and null inputs give null.
       /// </summary>
       Node FindChannelTextNode(NodeCollection flatNodes, DBParameterDictionary dbChannelParameters)
        {
            if (flatNodes != null && dbChannelParameters != null)
            {
                foreach(Node node in flatNodes)
                {
                     if (node.DBParameters["ChannelID"] != null && (int)node.DBParameters["ChannelID"].Value == (int)dbChannelParameters["ID"].Value)
                        return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds "Name: " plus the ProgID's device part, so name "Pump" with device part "Dev1"
        /// gives "Pump: Dev1"; with no device part the text ends in ": ", which
        /// ReadChannelOldAndNewName still cuts back to "Pump".
        /// </summary>
        private string CreateChannelName(string strChannelName, string strProgID)
        {
            string newName = strChannelName + ": ";
            string typePart = null, devPart = null;
            ProgIDHelper.SeperateProgID(strProgID, ref typePart, ref devPart);
            if (devPart != null && devPart != "")
            {
                newName = newName + devPart;
            }
            return newName;
        }

        /// <summary>
        /// Created once per system instance and kept for its lifetime.
        /// </summary>
        DataAccessSystem.AdapterItemUniqueNamesHelper adapterItemUniqueNamesHelper = new DataAccessSystem.AdapterItemUniqueNamesHelper();
	}
}
