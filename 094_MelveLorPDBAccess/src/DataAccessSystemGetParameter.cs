/*
 * Builds the editor table that a property page shows for one project tree node. It runs data
 * commands through the shared parent script engine and reshapes their results. GetParameter first
 * resets the engine and fetches the group configuration for the node type. A switch then either
 * builds the table at once (item adaptor and multiplexer configurations, single item adaptors and
 * multiplexers) or only records a select, an ID parameter and captions for a simple read done
 * after the switch. After that read, channel rows get BlobMode, Encryption and Security integers
 * split into boolean columns plus driver configuration, and group rows get access modes. Every
 * table that is built gets its parent node set and its changes accepted; unhandled node types and
 * failed main commands yield null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using MelveLor.Development.Helper;
using System.Xml;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Shared;

namespace MelveLor.PDB.Access
{
    /// <summary>
    /// DataAccessSystem
    /// </summary>
    internal partial class DataAccessSystem : SystemBase, ISystem
    {
        #region -> Members

        #region -> Protected Methods

        /// <summary>
        /// Holt die Parameter für die Node.
        /// </summary>
        /// <param name="node">Die Node, dessen Parameter zurückgeliefert werden sollen.</param>
        /// <returns>Liefert die Parameter der Node zurück.</returns>
        protected override EditorTable GetParameter(Node node)
        {
            // Every command below runs on this one shared engine, so it is reset before any
            // @-parameter of this call is set; all parameter values and result tables read later
            // in this method come from commands run after this point.
            this._parentScriptEngine.Reset();
            // Stays null until a branch succeeds. If it is still null at the end, the node type
            // was not handled or a main command failed, and null is returned.
            EditorTable parameterData = null;

            // Fetched once for the node type and attached to whichever EditorTable is built, on
            // every path that builds one.
            ConfigurationDictionary configuration = this.GetGroupsConfiguration(node.NodeType);
            // The five property-object values are filled only by the simple-read cases of the
            // switch and consumed after it. A non-null propertyObjectSelect is what routes a node
            // into the generic database read further down.
            string propertyObjectSelect = null;
            string propertyObjectTypeName = null;
            string propertyObjectSymbol = null;
            string propertyObjectCaption1 = null;
            string propertyObjectCaption2 = null;
            switch(node.NodeType)
            {
                // Both OPC channel kinds and the driver channel read their single device row from
                // TpdbDevices by the node's ID. The first caption is left empty, and the items
                // caption is replaced later by the channel-specific, simulation-aware text.
                case NodeTypes.ChannelOPCDA:
                    {
                        propertyObjectSelect = "SELECT * FROM TpdbDevices WHERE ID = @ChannelID";
                        // The ID is bound as @ChannelID on the engine now and used when the
                        // DATAREADER command runs after the switch, so it must be set before that
                        // Command call.
                        this._parentScriptEngine.SetParameterValue("@ChannelID", node.DBParameters["ID"].Value);
                        propertyObjectTypeName = @"MelveLor.PDB.Development.PropertyPages.PropertyObjects.OPCChannelNode";
                        propertyObjectSymbol = "ItemChannel";
                        propertyObjectCaption1 = "";
                        propertyObjectCaption2 = this._resTexts.GetText("ChannelOPC.Caption");
                    }
                    break;
                case NodeTypes.ChannelOPCUA:
                    {
                        propertyObjectSelect = "SELECT * FROM TpdbDevices WHERE ID = @ChannelID";
                        this._parentScriptEngine.SetParameterValue("@ChannelID", node.DBParameters["ID"].Value);
                        propertyObjectTypeName = @"MelveLor.PDB.Development.PropertyPages.PropertyObjects.OPCUAChannelNode";
                        propertyObjectSymbol = "ItemChannel";
                        propertyObjectCaption1 = "";
                        propertyObjectCaption2 = this._resTexts.GetText("ChannelOPCUA.Caption");
                    }
                    break;
                // No property object type name is set for this case. The driver channel branch
                // after the read picks DRVChannelNode or NetDRVChannelNode from BlobMode bit 2 and
                // overwrites the null assigned from here.
                case NodeTypes.ChannelDRV:
                    {
                        propertyObjectSelect = "SELECT * FROM TpdbDevices WHERE ID = @ChannelID";
                        this._parentScriptEngine.SetParameterValue("@ChannelID", node.DBParameters["ID"].Value);
                        propertyObjectSymbol = "ItemChannel";
                        propertyObjectCaption1 = "";
                        propertyObjectCaption2 = this._resTexts.GetText("ChannelDRV.Caption");
                    }
                    break;
                // Groups read their single row from TpdbGroups. That row's AsyncRead and
                // AsyncWrite columns are turned into access modes after the read.
                case NodeTypes.Group:
                    {
                        propertyObjectSelect = "SELECT * FROM TpdbGroups WHERE ID = @GroupID";
                        this._parentScriptEngine.SetParameterValue("@GroupID", node.DBParameters["ID"].Value);
                        propertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.GroupNode";
                        propertyObjectSymbol = "ItemGroup";
                        propertyObjectCaption1 = this._resTexts.GetText("Groups.Caption");
                        propertyObjectCaption2 = this._resTexts.GetText("Group.Caption");
                    }
                    break;
                case NodeTypes.UnitClassLD:
                    {
                        // The two unit class cases read the same table and differ only in the
                        // SwitchType value in the filter, the property object type and the
                        // captions.
                        propertyObjectSelect = "SELECT * FROM TpdbUnitClasses WHERE SwitchType = 1 AND ID = @UnitClassID";
                        this._parentScriptEngine.SetParameterValue("@UnitClassID", node.DBParameters["ID"].Value);
                        propertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UnitClassLDNode";
                        propertyObjectSymbol = "ItemUnitClass";
                        propertyObjectCaption1 = this._resTexts.GetText("UnitClassesLD.Caption");
                        propertyObjectCaption2 = this._resTexts.GetText("UnitClassLD.Caption");
                    }
                    break;
                case NodeTypes.UnitClassVD:
                    {
                        propertyObjectSelect = "SELECT * FROM TpdbUnitClasses WHERE SwitchType = 0 AND ID = @UnitClassID";
                        this._parentScriptEngine.SetParameterValue("@UnitClassID", node.DBParameters["ID"].Value);
                        propertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UnitClassVDNode";
                        propertyObjectSymbol = "ItemUnitClass";
                        propertyObjectCaption1 = this._resTexts.GetText("UnitClassesVD.Caption");
                        propertyObjectCaption2 = this._resTexts.GetText("UnitClassVD.Caption");
                    }
                    break;
                // Structures, like unit classes, get no conversion after the read beyond the
                // common setup of configuration, plug-in data, type name, symbol and captions.
                case NodeTypes.Structure:
                    {
                        propertyObjectSelect = "SELECT * FROM TpdbStructDefs WHERE ID = @StructID";
                        this._parentScriptEngine.SetParameterValue("@StructID", node.DBParameters["ID"].Value);
                        propertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.StructureNode";
                        propertyObjectSymbol = "ItemStructure";
                        propertyObjectCaption1 = this._resTexts.GetText("Structures.Caption");
                        propertyObjectCaption2 = this._resTexts.GetText("Structure.Caption");
                    }
                    break;
                // Builds one row that lists every mapping group with its selectable states,
                // instead of reading a single table row through the generic path.
                case NodeTypes.ModuleIAConfiguration:
                    {
                        #region -> ItemAdaptorConfiguration

                        #region SQL Anweisungen

                        // The configuration view reads all mapping groups and all mapping states
                        // at once, with no ID filter, because it covers every group.
                        string cmdSql1 = "SELECT ID, Name FROM TpdbMappingGroups";
                        string cmdSql2 = "SELECT * FROM TpdbMappingStates";

                        #endregion

                        #region Befehle

                        // Each command string is a pipe-separated instruction for the script
                        // engine. The two DATAREADER lines name a select, the parameter that
                        // receives the result table and a second @-name.
                        // ENUMCONFIGURATIONPARAMETERS reads the ItemMapping configuration section
                        // into @DefaultMappingStates.
                        string[] dataCommands = new string[]
						{
							"DATAREADER | " + cmdSql1 + " | @DataGroups | @DataStructure1",
							"DATAREADER | " + cmdSql2 + " | @DataStates | @DataStructure2",
							"ENUMCONFIGURATIONPARAMETERS | ItemMapping | @DefaultMappingStates"
						};

                        #endregion

                        // All three commands run in one call. The result parameters are read only
                        // when it reports success; otherwise parameterData stays null and, with no
                        // select recorded, null is returned.
                        if(this._parentScriptEngine.Command(dataCommands) == true)
                        {
                            #region Daten holen

                            List<ConfigStateEntry> cse = new List<ConfigStateEntry>();

                            // The configured defaults come back as a Hashtable keyed by mapping
                            // group name. The same table also carries the PlugInExternal and
                            // PlugInShared values that are copied into the row further down.
                            Hashtable defaultMappingStates = (Hashtable)this._parentScriptEngine.GetParameterValue("@DefaultMappingStates");
                            DataTable dataStates = (DataTable)this._parentScriptEngine.GetParameterValue("@DataStates");

                            foreach(DataRow groupRow in ((DataTable)this._parentScriptEngine.GetParameterValue("@DataGroups")).Rows)
                            {
                                // A group with no configured default falls back to the state named
                                // Default.
                                string defaultState = "Default";
                                if(defaultMappingStates.ContainsKey(groupRow["Name"]) == true)
                                {
                                    defaultState = (string)defaultMappingStates[groupRow["Name"]];
                                }

                                // All states were read in one query, so each group's states are
                                // filtered in memory by ParentID equal to the group ID.
                                DataRow[] stateRows = dataStates.Select("ParentID = " + groupRow["ID"]);

                                List<string> states = new List<string>();
                                // Default is always the first choice, ahead of the stored Switch
                                // names. Example: group ID 4 named Pump with state rows Auto and
                                // Manual and a configured default of Manual gives the entry Pump,
                                // [Default, Auto, Manual], Manual.
                                states.Add("Default");
                                foreach(DataRow stateRow in stateRows)
                                {
                                    states.Add((string)stateRow["Switch"]);
                                }

                                cse.Add(new ConfigStateEntry((string)groupRow["Name"], states.ToArray(), defaultState));
                            }

                            // A fresh EditorTable is built rather than reusing a reader result,
                            // because its single row holds the whole list of entries.
                            parameterData = new EditorTable();
                            parameterData.Configuration = configuration;

                            // Runs before NewRow. PlugInExternal and PlugInShared are not added
                            // anywhere in this method, so those columns must already be on the
                            // table when the row is written; writing to a missing DataRow column
                            // throws.
                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, parameterData, false);

                            parameterData.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ItemAdaptorConfigurationNode";
                            parameterData.Symbol = "ItemAdapterConfiguration";
                            parameterData.Caption = this._resTexts.GetText("ItemAdaptorConfiguration.Caption");
                            parameterData.CaptionItems = this._resTexts.GetText("ItemAdaptorConfiguration.Caption");

                            // The entire state list lives in one column of type
                            // ConfigStateEntry[], so the table has exactly one data row.
                            parameterData.Columns.Add("ItemAdaptorStateEntries", typeof(ConfigStateEntry[]));
                            DataRow row = parameterData.NewRow();
                            row["ItemAdaptorStateEntries"] = cse.ToArray();

                            // These keys are copied only when the enumerated configuration
                            // contains them; otherwise the row keeps whatever it held for those
                            // columns.
                            if(defaultMappingStates.ContainsKey("PlugInExternal"))
                            {
                                row["PlugInExternal"] = defaultMappingStates["PlugInExternal"];
                            }

                            if(defaultMappingStates.ContainsKey("PlugInShared"))
                            {
                                row["PlugInShared"] = defaultMappingStates["PlugInShared"];
                            }

                            // Called after the plug-in values from the configuration are written
                            // and before the row is added to the table.
                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(node, row);

                            parameterData.Rows.Add(row);
                            // Marks the new row unchanged. The common end of the method accepts
                            // changes again once ParentNode is set.
                            parameterData.AcceptChanges();

                            #endregion
                        }

                        #endregion
                    }
                    break;
                // Same shape as the item adaptor configuration, but for multiplexers. Defaults
                // come from each TpdbMultiplex row's DefaultValue column rather than from the
                // configuration section, and no Default state is prepended.
                case NodeTypes.ModuleMXConfiguration:
                    {
                        #region -> MultiplexerConfiguration

                        #region SQL Anweisungen

                        string cmdSql1 = "SELECT ID, Name, DefaultValue FROM TpdbMultiplex";
                        string cmdSql2 = "SELECT * FROM TpdbMultiplexStates";

                        #endregion

                        #region Befehle

                        // The ENUMCONFIGURATIONPARAMETERS result is used here only for the
                        // PlugInExternal and PlugInShared values, not for default states.
                        string[] dataCommands = new string[]
						{
							"DATAREADER | " + cmdSql1 + " | @DataGroups | @DataStructure1",
							"DATAREADER | " + cmdSql2 + " | @DataStates | @DataStructure2",
							"ENUMCONFIGURATIONPARAMETERS | ItemMultiplexer | @DefaultMultiplexerStates"
						};

                        #endregion

                        if(this._parentScriptEngine.Command(dataCommands) == true)
                        {
                            #region Daten holen

                            List<ConfigStateEntry> msEntries = new List<ConfigStateEntry>();

                            Hashtable defaultMultiplexerStates = (Hashtable)this._parentScriptEngine.GetParameterValue("@DefaultMultiplexerStates");
                            DataTable dataStates = (DataTable)this._parentScriptEngine.GetParameterValue("@DataStates");

                            // Each TpdbMultiplex row becomes one entry named after the row's Name,
                            // with its states matched by ParentID.
                            foreach(DataRow groupRow in ((DataTable)this._parentScriptEngine.GetParameterValue("@DataGroups")).Rows)
                            {
                                // DBNull and non-string DefaultValue values both end as an empty
                                // default state. Example: DefaultValue On with state Values On and
                                // Off gives Name, [On, Off], On.
                                string defaultState = "";
                                if(groupRow["DefaultValue"] != DBNull.Value)
                                {
                                    defaultState = groupRow["DefaultValue"] as string ?? "";
                                }

                                DataRow[] stateRows = dataStates.Select("ParentID = " + groupRow["ID"]);

                                List<string> states = new List<string>();
                                // Only the stored Value strings are listed, so a multiplexer
                                // without state rows gets an empty state array.
                                foreach(DataRow stateRow in stateRows)
                                {
                                    states.Add((string)stateRow["Value"]);
                                }

                                msEntries.Add(new ConfigStateEntry((string)groupRow["Name"], states.ToArray(), defaultState));
                            }

                            parameterData = new EditorTable();
                            parameterData.Configuration = configuration;

                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, parameterData, false);

                            parameterData.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.MultiplexerConfigurationNode";
                            parameterData.Symbol = "ItemMultiplexerConfiguration";
                            parameterData.Caption = this._resTexts.GetText("MultiplexerConfiguration.Caption");
                            parameterData.CaptionItems = this._resTexts.GetText("MultiplexerConfiguration.Caption");

                            parameterData.Columns.Add("MultiplexerStateEntries", typeof(ConfigStateEntry[]));
                            DataRow row = parameterData.NewRow();
                            row["MultiplexerStateEntries"] = msEntries.ToArray();

                            // As in the item adaptor configuration, PlugInExternal and
                            // PlugInShared come from the enumerated configuration section, here
                            // ItemMultiplexer.
                            if(defaultMultiplexerStates.ContainsKey("PlugInExternal"))
                            {
                                row["PlugInExternal"] = defaultMultiplexerStates["PlugInExternal"];
                            }

                            if(defaultMultiplexerStates.ContainsKey("PlugInShared"))
                            {
                                row["PlugInShared"] = defaultMultiplexerStates["PlugInShared"];
                            }

                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(node, row);

                            parameterData.Rows.Add(row);
                            parameterData.AcceptChanges();

                            #endregion
                        }

                        #endregion
                    }
                    break;
                // A single item adaptor or multiplexer reads its group row and its states by the
                // node ID. The item adaptor also reads every device so its channels can be listed.
                case NodeTypes.ItemAdaptor:
                case NodeTypes.Multiplexer:
                    {
                        #region Propertyseiten Daten holen

                        string[] dataCommands = null;
                        // The two node kinds share one case; node.NodeType is tested again at each
                        // step that differs.
                        if(node.NodeType == NodeTypes.ItemAdaptor)
                        {
                            string cmdSql1 = "SELECT * FROM TpdbMappingGroups WHERE ID = @GroupID";
                            string cmdSql2 = "SELECT * FROM TpdbMappingStates WHERE ParentID = @GroupID";
                            string cmdSql3 = "SELECT * FROM TpdbDevices";

                            dataCommands = new string[]
							{
								"DATAREADER | " + cmdSql1 + " | @DataGroups | @DataStructure1",
								"DATAREADER | " + cmdSql2 + " | @DataStates | @DataStructure2",
								"DATAREADER | " + cmdSql3 + " | @DataChannels | @DataStructure3"
							};
                        }
                        else
                        {
                            string cmdSql1 = "SELECT * FROM TpdbMultiplex WHERE ID = @GroupID";
                            string cmdSql2 = "SELECT * FROM TpdbMultiplexStates WHERE ParentID = @GroupID";

                            dataCommands = new string[]
							{
								"DATAREADER | " + cmdSql1 + " | @DataGroups | @DataStructure1",
								"DATAREADER | " + cmdSql2 + " | @DataStates | @DataStructure2",
							};
                        }

                        // Bound after the command list is built but before Command runs. Every
                        // select of either list that filters by group uses @GroupID.
                        this._parentScriptEngine.SetParameterValue("@GroupID", node.DBParameters["ID"].Value);

                        if(this._parentScriptEngine.Command(dataCommands) == true)
                        {
                            // Here the group reader result itself becomes the EditorTable, so its
                            // columns are the reader's columns plus those added below.
                            parameterData = (EditorTable)this._parentScriptEngine.GetParameterValue("@DataGroups");
                            // The configuration for the node type is attached, as on every other
                            // path.
                            parameterData.Configuration = configuration;

                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, parameterData, false);

                            if(node.NodeType == NodeTypes.ItemAdaptor)
                            {
                                parameterData.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ItemadaptorNode";
                                parameterData.Symbol = "ItemAdapter";
                                parameterData.Caption = this._resTexts.GetText("ItemAdaptor.Caption");
                                parameterData.CaptionItems = this._resTexts.GetText("ItemAdaptor.Caption");
                            }
                            else
                            {
                                parameterData.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.MultiplexerNode";
                                parameterData.Symbol = "ItemMultiplexer";
                                parameterData.Caption = this._resTexts.GetText("Multiplexer.Caption");
                                parameterData.CaptionItems = this._resTexts.GetText("Multiplexer.Caption");
                            }

                            // Added to a table that already holds the reader rows, so both columns
                            // start as DBNull in the group row. A multiplexer's Channels value
                            // stays that way because only the item adaptor fills it.
                            parameterData.Columns.Add("States", typeof(StateCollection));
                            parameterData.Columns.Add("Channels", typeof(string[]));

                            // The query filters by ID, so the first row is the node's group.
                            // Rows[0] requires that row to exist.
                            DataRow row = parameterData.Rows[0];
                            // The collection is created with the node's ID and placed into the row
                            // before it is filled. The states added below reach the row through
                            // this same object.
                            StateCollection states = new StateCollection((int)node.DBParameters["ID"].Value);
                            row["States"] = states;

                            #region Zustände

                            // For an item adaptor, a null or DBNull DeactivatedChannels value on
                            // the group row becomes an empty string.
                            string deactivatedChannels = "";

                            if(node.NodeType == NodeTypes.ItemAdaptor)
                            {
                                if(row["DeactivatedChannels"] != null && row["DeactivatedChannels"] != DBNull.Value)
                                {
                                    deactivatedChannels = (string)row["DeactivatedChannels"];
                                }
                            }

                            if(node.NodeType == NodeTypes.ItemAdaptor)
                            {
                                // The item adaptor's own settings are represented as a Default
                                // state with ID -1, ahead of the stored states. Multiplexers get
                                // no such entry.
                                states.Add(-1, "Default", deactivatedChannels);
                            }

                            // The using block disposes the states table once every state row has
                            // been copied into the collection.
                            using(DataTable dataStates = (DataTable)this._parentScriptEngine.GetParameterValue("@DataStates"))
                            {
                                foreach(DataRow stateRow in dataStates.Rows)
                                {
                                    if(node.NodeType == NodeTypes.ItemAdaptor)
                                    {
                                        // Item adaptor states take Switch and DeactivatedChannels
                                        // by direct string cast. Multiplexer states convert Value
                                        // with Convert.ToString, which also turns DBNull into an
                                        // empty string, and pass no deactivated channels.
                                        states.Add((int)stateRow["ID"], (string)stateRow["Switch"], (string)stateRow["DeactivatedChannels"]);
                                    }
                                    else
                                    {
                                        states.Add((int)stateRow["ID"], Convert.ToString(stateRow["Value"]), "");
                                    }
                                }
                            }

                            #endregion

                            #region Channels holen

                            if(node.NodeType == NodeTypes.ItemAdaptor)
                            {
                                using(DataTable dataChannels = (DataTable)this._parentScriptEngine.GetParameterValue("@DataChannels"))
                                {
                                    // Every device name from TpdbDevices is offered, in reader
                                    // order, not only devices tied to this adaptor.
                                    List<string> channels = new List<string>();
                                    foreach(DataRow channelRow in dataChannels.Rows)
                                    {
                                        channels.Add((string)channelRow["Name"]);
                                    }
                                    row["Channels"] = channels.ToArray();
                                }
                            }

                            #endregion

                            // Source projects are added for both node kinds, after the states and
                            // channels are in place.
                            this._parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(this._parentScriptEngine.GetPlugInDataTableSourceProjects(), parameterData);
                        }

                        #endregion
                    }
                    break;
            }

            // Reached only by the simple-read cases. The complex cases either built parameterData
            // or, on failure, left no select behind, so they are never read a second time.
            if(parameterData == null && propertyObjectSelect != null)
            {
                #region Daten aus Datenbank holen

                XmlDocument configurationXml = null;
                // Shared by the OPC UA and net driver branches, which both parse
                // DriverConfiguration into an XmlDocument.
                string driverConfiguration = null;
                // A single DATAREADER fills @Data from the recorded select, using the ID parameter
                // bound in the switch.
                string[] dataCommands = new string[]
				{
					"DATAREADER | " + propertyObjectSelect + " | @Data | @DataStructure"
				};

                if(this._parentScriptEngine.Command(dataCommands) == true)
                {
                    // The reader result is used as the EditorTable. It is then given plug-in
                    // flags, source projects and the property object values recorded in the
                    // switch.
                    parameterData = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
                    parameterData.Configuration = configuration;

                    this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, parameterData, false);
                    this._parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(this._parentScriptEngine.GetPlugInDataTableSourceProjects(), parameterData);

                    parameterData.PropertyObjectTypeName = propertyObjectTypeName;
                    parameterData.Symbol = propertyObjectSymbol;
                    // For channels Caption1 was set empty, and CaptionItems is replaced again in
                    // each channel branch below.
                    parameterData.Caption = propertyObjectCaption1;
                    parameterData.CaptionItems = propertyObjectCaption2;

                    // The select filters by ID, so the first row is the node's row. Every later
                    // step reads and writes this one row, and Rows[0] needs it to exist.
                    DataRow row = parameterData.Rows[0];

                    #region Treiber und Hilfstreiber

                    // The four browser-related string columns are added, with empty defaults,
                    // before the row is passed to SetRowChannelInfosFromSettingsFile, so they
                    // exist on the row by then.
                    if(node.NodeType == NodeTypes.ChannelOPCDA || node.NodeType == NodeTypes.ChannelOPCUA || node.NodeType == NodeTypes.ChannelDRV)
                    {
                        parameterData.Columns.Add("Browser", typeof(string)).DefaultValue = "";
                        parameterData.Columns.Add("BrowserConfig", typeof(string)).DefaultValue = "";
                        parameterData.Columns.Add("BrowserProperties", typeof(string)).DefaultValue = "";
                        parameterData.Columns.Add("VariableImportConfig", typeof(string)).DefaultValue = "";

                        this.SetRowChannelInfosFromSettingsFile(row);
                    }

                    // Each channel kind below adds its own columns to the reader table and fills
                    // them from the row. Type receives a fixed value per kind: 2 for OPC DA, 5 for
                    // OPC UA, and 3 or 7 for a driver.
                    if(node.NodeType == NodeTypes.ChannelOPCDA || node.NodeType == NodeTypes.ChannelOPCUA || node.NodeType == NodeTypes.ChannelDRV)
                    {
                        #region OPC Channel

                        if(node.NodeType == NodeTypes.ChannelOPCDA)
                        {
                            parameterData.Columns.Add("ComputerName", typeof(string));
                            parameterData.Columns.Add("OpcServerName", typeof(string));

                            // The ProgID is split into computer name and server name through ref
                            // arguments, which start as null.
                            string progId = row["ProgID"] as string;
                            string computerName = null;
                            string opcServerName = null;

                            MelveLor.PDB.Helper.ProgIDHelper.SeperateProgID(progId, ref computerName, ref opcServerName);

                            row["ComputerName"] = computerName;
                            row["OpcServerName"] = opcServerName;

                            // Each flag column is filled from one bit position of the device's
                            // BlobMode integer. The positions differ by channel kind: bit 30 feeds
                            // ReconnectUnavailableVariables here but AllowSynchronousCommunication
                            // for a RaldeRen driver.
                            parameterData.Columns.Add("ActivateItemsStatic", typeof(bool));
                            parameterData.Columns.Add("DontConnectOPCShutdownInterface", typeof(bool));
                            parameterData.Columns.Add("DontReadStartValuesSynchronous", typeof(bool));
                            parameterData.Columns.Add("OPCServerUsesUnicodeStrings", typeof(bool));
                            parameterData.Columns.Add("ReadDataDirectFromPLC", typeof(bool));
                            parameterData.Columns.Add("RepeatReadingInCaseOfReadWriteConflict", typeof(bool));
                            parameterData.Columns.Add("UseOnlyDataCallbackInterfaceV1_0", typeof(bool));

                            parameterData.Columns.Add("Byteswapping", typeof(bool));
                            parameterData.Columns.Add("FloatingpointConversionIEEE_S5_S7", typeof(bool));
                            parameterData.Columns.Add("WordSwappingVT_R4__VT_R8", typeof(bool));
                            parameterData.Columns.Add("WordSwappingVT_I4__VT_UI4", typeof(bool));
                            parameterData.Columns.Add("RetryConnectingAfterInitialization", typeof(bool));
                            parameterData.Columns.Add("ReconnectUnavailableVariables", typeof(bool));
                            parameterData.Columns.Add("SaveConfigurationInOPCServerProject", typeof(bool));

                            parameterData.Columns.Add("StructureAccess", typeof(int));
                            parameterData.Columns.Add("IgnoreBadQualityValues", typeof(bool));
                            parameterData.Columns.Add("BooleanSizeOneByte", typeof(bool));
                            parameterData.Columns.Add("StartSuspended", typeof(bool));

                            // BlobMode is cast straight to int, so the device row must hold a
                            // non-null integer there.
                            int blobMode = (int)row["BlobMode"];
                            row["ActivateItemsStatic"] = BlobModeHelper.GetBlobModeBit(blobMode, 11);
                            row["DontConnectOPCShutdownInterface"] = BlobModeHelper.GetBlobModeBit(blobMode, 14);
                            row["DontReadStartValuesSynchronous"] = BlobModeHelper.GetBlobModeBit(blobMode, 12);
                            row["OPCServerUsesUnicodeStrings"] = BlobModeHelper.GetBlobModeBit(blobMode, 15);
                            row["ReadDataDirectFromPLC"] = BlobModeHelper.GetBlobModeBit(blobMode, 10);
                            row["RepeatReadingInCaseOfReadWriteConflict"] = BlobModeHelper.GetBlobModeBit(blobMode, 16);
                            row["UseOnlyDataCallbackInterfaceV1_0"] = BlobModeHelper.GetBlobModeBit(blobMode, 13);
                            row["Byteswapping"] = BlobModeHelper.GetBlobModeBit(blobMode, 3);
                            row["FloatingpointConversionIEEE_S5_S7"] = BlobModeHelper.GetBlobModeBit(blobMode, 6);
                            row["WordSwappingVT_R4__VT_R8"] = BlobModeHelper.GetBlobModeBit(blobMode, 4);
                            row["WordSwappingVT_I4__VT_UI4"] = BlobModeHelper.GetBlobModeBit(blobMode, 5);
                            row["RetryConnectingAfterInitialization"] = BlobModeHelper.GetBlobModeBit(blobMode, 17);
                            row["ReconnectUnavailableVariables"] = BlobModeHelper.GetBlobModeBit(blobMode, 30);
                            row["SaveConfigurationInOPCServerProject"] = BlobModeHelper.GetBlobModeBit(blobMode, 9);
                            // The lowest three bits are kept as a number from 0 to 7. Example:
                            // BlobMode 13, binary 1101, gives 13 & 7 = 5.
                            row["StructureAccess"] = (int)(blobMode & 7);
                            row["IgnoreBadQualityValues"] = BlobModeHelper.GetBlobModeBit(blobMode, 18);
                            row["BooleanSizeOneByte"] = BlobModeHelper.GetBlobModeBit(blobMode, 22);
                            row["StartSuspended"] = BlobModeHelper.GetBlobModeBit(blobMode, 28);

                            parameterData.Columns.Add("Type", typeof(int));
                            parameterData.Columns.Add("Configuration", typeof(ConfigEntryDictionary));

                            row["Type"] = 2;
                            // An empty dictionary is stored first, so Configuration is never
                            // DBNull even when the ProgID is empty or the configuration command
                            // fails.
                            row["Configuration"] = new ConfigEntryDictionary();

                            if(String.IsNullOrEmpty(progId) == false)
                            {
                                #region Allgemeine Konfigurationsangaben

                                // Entries are looked up with the ProgID followed by '.%', the
                                // pattern handed to ENUMOPCCONFIGURATIONPARAMETERS.
                                string progIdSec = progId + ".%";

                                // The device data already sits in parameterData and row, so the
                                // engine can be reset before this second command.
                                this._parentScriptEngine.Reset();

                                if(this._parentScriptEngine.Command(new string[]
								{
									"ENUMOPCCONFIGURATIONPARAMETERS | " + progIdSec + " | @CfgEntries"
								}) == true)
                                {
                                    // The command stores an array of OpcConfigEntry values, each
                                    // read here for its Section, Entry and Value.
                                    OpcConfigEntry[] cfgEntries = (OpcConfigEntry[])this._parentScriptEngine.GetParameterValue("@CfgEntries");

                                    ConfigEntryDictionary configuration1 = new ConfigEntryDictionary();
                                    foreach(OpcConfigEntry configEntry in cfgEntries)
                                    {
                                        // Strips the ProgID and the following dot from the
                                        // section, so every returned section must be longer than
                                        // the ProgID. Example: ProgID Srv.OPC.1 with section
                                        // Srv.OPC.1.Tags and entry Rate gives section Tags, then
                                        // Tags., and key Tags.Rate. Section Srv.OPC.1. leaves an
                                        // empty section and key Rate.
                                        string section = configEntry.Section.Substring(progId.Length + 1);
                                        if(section.Length > 0 && section.EndsWith(".") == false)
                                        {
                                            section += ".";
                                        }

                                        string key = section + configEntry.Entry;

                                        configuration1.Add(key, configEntry.Value);
                                    }

                                    // The filled dictionary replaces the empty one only when the
                                    // command succeeded.
                                    row["Configuration"] = configuration1;
                                }

                                #endregion
                            }

                            // The virtual caption is chosen only when the engine and its
                            // ProjectInfo exist, the project type is Simulation and the row's
                            // IsVirtual is true. IsVirtual is cast only after the other tests
                            // pass, so it is not read in other project types.
                            parameterData.CaptionItems = this._parentScriptEngine != null && this._parentScriptEngine.ProjectInfo?.ProjectType == ProjectTypes.Simulation && (bool)row["IsVirtual"] ? this._resTexts.GetText("ChannelOPCVirtual.Caption") : this._resTexts.GetText("ChannelOPC.Caption");
                        }

                        #endregion
                        #region OPC UA Channel

                        else if(node.NodeType == NodeTypes.ChannelOPCUA)
                        {
                            // ComputerName and OpcServerName come from the ProgID as for OPC DA.
                            // Encryption, Security, SecurityAndEncryptionOptions and
                            // ServerCertificate are existing reader columns that only get new
                            // default values here.
                            parameterData.Columns.Add("ComputerName", typeof(string));
                            parameterData.Columns.Add("OpcServerName", typeof(string));

                            parameterData.Columns.Add("Type", typeof(int));
                            parameterData.Columns.Add("StructureAccess", typeof(int));

                            // These defaults apply to rows added to the table later; the loaded
                            // row keeps the values read from the database.
                            parameterData.Columns["Encryption"].DefaultValue = 255;
                            parameterData.Columns["Security"].DefaultValue = 3;
                            parameterData.Columns["SecurityAndEncryptionOptions"].DefaultValue = 0;
                            parameterData.Columns["ServerCertificate"].DefaultValue = "";
                            // The loaded row's MessageFilter value is assigned further down from
                            // GetChannelMessageFilter.
                            parameterData.Columns.Add("MessageFilter", typeof(int)).DefaultValue = 0;

                            string progId = row["ProgID"] as string;
                            string computerName = null;
                            string opcServerName = null;

                            MelveLor.PDB.Helper.ProgIDHelper.SeperateProgID(progId, ref computerName, ref opcServerName);

                            row["ComputerName"] = computerName;
                            row["OpcServerName"] = opcServerName;
                            row["Type"] = 5;

                            parameterData.Columns.Add("IgnoreBadQualityValues", typeof(bool));
                            int blobMode = (int)row["BlobMode"];
                            row["IgnoreBadQualityValues"] = BlobModeHelper.GetBlobModeBit(blobMode, 18);

                            // Only three patterns of bits 0 to 2 are mapped: 101 gives 5, 110
                            // gives 6 and 111 gives 7. Any other pattern leaves StructureAccess
                            // unset, which for this row is DBNull.
                            if(BlobModeHelper.GetBlobModeBit(blobMode, 0) == true
                                && BlobModeHelper.GetBlobModeBit(blobMode, 1) == false
                                && BlobModeHelper.GetBlobModeBit(blobMode, 2) == true)
                            {
                                row["StructureAccess"] = 5;
                            }
                            else if(BlobModeHelper.GetBlobModeBit(blobMode, 0) == false
                                && BlobModeHelper.GetBlobModeBit(blobMode, 1) == true
                                && BlobModeHelper.GetBlobModeBit(blobMode, 2) == true)
                            {
                                row["StructureAccess"] = 6;
                            }
                            else if(BlobModeHelper.GetBlobModeBit(blobMode, 0) == true
                                && BlobModeHelper.GetBlobModeBit(blobMode, 1) == true
                                && BlobModeHelper.GetBlobModeBit(blobMode, 2) == true)
                            {
                                row["StructureAccess"] = 7;
                            }

                            // Receives the raw BlobMode object rather than the int, and the filter
                            // value is whatever GetChannelMessageFilter derives from it.
                            row["MessageFilter"] = GetChannelMessageFilter(row["BlobMode"]);

                            // The remaining OPC UA flags re-read BlobMode before each bit. The
                            // value is the same each time, since nothing in between writes
                            // BlobMode.
                            parameterData.Columns.Add("ActivateItemsStatic", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["ActivateItemsStatic"] = BlobModeHelper.GetBlobModeBit(blobMode, 11);

                            parameterData.Columns.Add("RetryConnectingAfterInitialization", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["RetryConnectingAfterInitialization"] = BlobModeHelper.GetBlobModeBit(blobMode, 17);

                            parameterData.Columns.Add("ReconnectUnavailableVariables", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["ReconnectUnavailableVariables"] = BlobModeHelper.GetBlobModeBit(blobMode, 30);

                            parameterData.Columns.Add("AcceptCompatibleStructureExtensions", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["AcceptCompatibleStructureExtensions"] = BlobModeHelper.GetBlobModeBit(blobMode, 31);

                            parameterData.Columns.Add("DontReadStartValuesSynchronous", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["DontReadStartValuesSynchronous"] = BlobModeHelper.GetBlobModeBit(blobMode, 12);

                            parameterData.Columns.Add("RepeatReadingInCaseOfReadWriteConflict", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["RepeatReadingInCaseOfReadWriteConflict"] = BlobModeHelper.GetBlobModeBit(blobMode, 16);

                            parameterData.Columns.Add("SampleInactiveItems", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["SampleInactiveItems"] = BlobModeHelper.GetBlobModeBit(blobMode, 19);

                            parameterData.Columns.Add("ValueChangeByTimeStamp", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["ValueChangeByTimeStamp"] = BlobModeHelper.GetBlobModeBit(blobMode, 20);

                            parameterData.Columns.Add("UseHalfScanTime", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["UseHalfScanTime"] = BlobModeHelper.GetBlobModeBit(blobMode, 21);

                            parameterData.Columns.Add("OnCreateMonitorItemsDoNotUseRegisterNodes", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["OnCreateMonitorItemsDoNotUseRegisterNodes"] = BlobModeHelper.GetBlobModeBit(blobMode, 23);

                            parameterData.Columns.Add("OnReadingWritingVariablesUseNodeId", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["OnReadingWritingVariablesUseNodeId"] = BlobModeHelper.GetBlobModeBit(blobMode, 24);

                            parameterData.Columns.Add("SingleAccessFieldElementsWithIndexRange", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["SingleAccessFieldElementsWithIndexRange"] = BlobModeHelper.GetBlobModeBit(blobMode, 25);

                            parameterData.Columns.Add("AutodetectSingleAccessToStructureElements", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["AutodetectSingleAccessToStructureElements"] = BlobModeHelper.GetBlobModeBit(blobMode, 26);

                            parameterData.Columns.Add("DetermineEncodingInfoOfStructuresOnSystemStart", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["DetermineEncodingInfoOfStructuresOnSystemStart"] = BlobModeHelper.GetBlobModeBit(blobMode, 27);

                            parameterData.Columns.Add("InsertComputerNameInApplicationURI", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["InsertComputerNameInApplicationURI"] = BlobModeHelper.GetBlobModeBit(blobMode, 29);

                            parameterData.Columns.Add("StartSuspended", typeof(bool));
                            blobMode = (int)row["BlobMode"];
                            row["StartSuspended"] = BlobModeHelper.GetBlobModeBit(blobMode, 28);

                            // Encryption is split into ten flags, bits 0 to 9, one per named
                            // policy column.
                            parameterData.Columns.Add("EncryptionNone", typeof(bool));
                            int encryption1 = (int)row["Encryption"]; ;
                            row["EncryptionNone"] = BlobModeHelper.GetBlobModeBit(encryption1, 0);

                            parameterData.Columns.Add("EncryptionBasic128", typeof(bool));
                            int encryption2 = (int)row["Encryption"]; ;
                            row["EncryptionBasic128"] = BlobModeHelper.GetBlobModeBit(encryption2, 1);

                            parameterData.Columns.Add("EncryptionBasic128Rsa15", typeof(bool));
                            int encryption3 = (int)row["Encryption"]; ;
                            row["EncryptionBasic128Rsa15"] = BlobModeHelper.GetBlobModeBit(encryption3, 2);

                            parameterData.Columns.Add("EncryptionBasic192", typeof(bool));
                            int encryption4 = (int)row["Encryption"]; ;
                            row["EncryptionBasic192"] = BlobModeHelper.GetBlobModeBit(encryption4, 3);

                            parameterData.Columns.Add("EncryptionBasic192Rsa15", typeof(bool));
                            int encryption5 = (int)row["Encryption"]; ;
                            row["EncryptionBasic192Rsa15"] = BlobModeHelper.GetBlobModeBit(encryption5, 4);

                            parameterData.Columns.Add("EncryptionBasic256", typeof(bool));
                            int encryption6 = (int)row["Encryption"]; ;
                            row["EncryptionBasic256"] = BlobModeHelper.GetBlobModeBit(encryption6, 5);

                            parameterData.Columns.Add("EncryptionBasic256Rsa15", typeof(bool));
                            int encryption7 = (int)row["Encryption"]; ;
                            row["EncryptionBasic256Rsa15"] = BlobModeHelper.GetBlobModeBit(encryption7, 6);

                            parameterData.Columns.Add("EncryptionBasic256Sha256", typeof(bool));
                            int encryption8 = (int)row["Encryption"]; ;
                            row["EncryptionBasic256Sha256"] = BlobModeHelper.GetBlobModeBit(encryption8, 7);

                            parameterData.Columns.Add("EncryptionAes128Sha256RsaOaep", typeof(bool));
                            int encryption9 = (int)row["Encryption"]; ;
                            row["EncryptionAes128Sha256RsaOaep"] = BlobModeHelper.GetBlobModeBit(encryption9, 8);

                            parameterData.Columns.Add("EncryptionAes256Sha256RsaPss", typeof(bool));
                            int encryption10 = (int)row["Encryption"]; ;
                            row["EncryptionAes256Sha256RsaPss"] = BlobModeHelper.GetBlobModeBit(encryption10, 9);

                            // Security supplies four flags from bits 0, 1, 2 and 8; the bits in
                            // between are not read here.
                            parameterData.Columns.Add("SecurityUnsafe", typeof(bool));
                            int security18 = (int)row["Security"]; ;
                            row["SecurityUnsafe"] = BlobModeHelper.GetBlobModeBit(security18, 0);

                            parameterData.Columns.Add("SecurityIdentifire", typeof(bool));
                            int security1 = (int)row["Security"]; ;
                            row["SecurityIdentifire"] = BlobModeHelper.GetBlobModeBit(security1, 1);

                            parameterData.Columns.Add("SecurityIdentifireAndCrypt", typeof(bool));
                            int security2 = (int)row["Security"]; ;
                            row["SecurityIdentifireAndCrypt"] = BlobModeHelper.GetBlobModeBit(security2, 2);

                            parameterData.Columns.Add("SecurityTrustAll", typeof(bool));
                            int security = (int)row["Security"]; ;
                            row["SecurityTrustAll"] = BlobModeHelper.GetBlobModeBit(security, 8);

                            parameterData.PropertyObjectTypeName = @"MelveLor.PDB.Development.PropertyPages.PropertyObjects.OPCUAChannelNode";

                            // For OPC UA, Configuration is an XmlDocument parsed from the
                            // DriverConfiguration text, unlike the dictionary used for OPC DA.
                            parameterData.Columns.Add("Configuration", typeof(XmlDocument));
                            configurationXml = new XmlDocument();
                            // With XmlResolver set to null, no external resources referenced by
                            // the XML are resolved while loading.
                            configurationXml.XmlResolver = null;

                            driverConfiguration = row["DriverConfiguration"] as string;

                            // A null or DBNull DriverConfiguration, which the 'as string' cast
                            // turns into null, leaves an empty document. Malformed text makes
                            // LoadXml throw an XmlException.
                            if(driverConfiguration != null)
                            {
                                configurationXml.LoadXml(driverConfiguration);
                            }

                            row["Configuration"] = configurationXml;

                            parameterData.CaptionItems = this._parentScriptEngine != null && this._parentScriptEngine.ProjectInfo?.ProjectType == ProjectTypes.Simulation && (bool)row["IsVirtual"] ? this._resTexts.GetText("ChannelOPCUAVirtual.Caption") : this._resTexts.GetText("ChannelOPCUA.Caption");
                        }

                        #endregion
                        #region Netz Treiber Channel

                        else if(node.NodeType == NodeTypes.ChannelDRV)
                        {
                            // Type, Device and DriverName are added for both driver kinds, so the
                            // property page sees the same columns whichever kind the row is.
                            parameterData.Columns.Add("Type", typeof(int));
                            parameterData.Columns.Add("Device", typeof(string));
                            parameterData.Columns.Add("DriverName", typeof(string));

                            int blobMode = (int)row["BlobMode"];
                            // Bit 2 selects the driver kind: clear gives a RaldeRen driver (Type 3,
                            // ProgID split into device and driver), set gives a net driver (Type
                            // 7, ProgID used whole).
                            int blobModeBit = blobMode & 4;
                            if((blobMode & 4) == 0)
                            {
                                row["Type"] = 3;
                            }
                            else
                            {
                                row["Type"] = 7;
                            }

                            string progId = row["ProgID"] as string;
                            string device = null;
                            string driverName = null;
                            if(blobModeBit == 0)
                            {
                                #region RaldeRen Driver

                                // For a RaldeRen driver the ProgID holds device and driver name,
                                // which are split apart through ref arguments.
                                MelveLor.PDB.Helper.ProgIDHelper.SeperateProgID(progId, ref device, ref driverName);

                                row["Device"] = device;
                                row["DriverName"] = driverName;

                                parameterData.PropertyObjectTypeName = @"MelveLor.PDB.Development.PropertyPages.PropertyObjects.DRVChannelNode";

                                parameterData.Columns.Add("DontReadStartValuesSynchronous", typeof(bool));
                                parameterData.Columns.Add("AllowSynchronousCommunication", typeof(bool));

                                row["DontReadStartValuesSynchronous"] = BlobModeHelper.GetBlobModeBit(blobMode, 12);
                                // Bit 30 means AllowSynchronousCommunication here, whereas for OPC
                                // channels the same bit feeds ReconnectUnavailableVariables.
                                row["AllowSynchronousCommunication"] = BlobModeHelper.GetBlobModeBit(blobMode, 30);

                                parameterData.Columns.Add("Configuration", typeof(ConfigEntryDictionary));

                                // The device's configuration section is named Device followed by
                                // the device name taken from the ProgID. With a null device the
                                // name is just Device.
                                string configPath = "Device" + device;

                                // The device row is already held in parameterData and row, so the
                                // engine is reset before the configuration command.
                                this._parentScriptEngine.Reset();

                                if(this._parentScriptEngine.Command(new string[]
								{
									"ENUMCONFIGURATIONPARAMETERS | " + configPath + " | @CfgEntries"
								}) == true)
                                {
                                    Hashtable hshCfgEntries = (Hashtable)this._parentScriptEngine.GetParameterValue("@CfgEntries");

                                    ConfigEntryDictionary configuration1 = new ConfigEntryDictionary();
                                    // Each Hashtable key and value is cast to string while
                                    // copying. If the command fails, Configuration stays DBNull,
                                    // since no empty dictionary is stored first as it is for OPC
                                    // DA.
                                    foreach(DictionaryEntry configEntry in hshCfgEntries)
                                    {
                                        configuration1.Add((string)configEntry.Key, (string)configEntry.Value);
                                    }
                                    row["Configuration"] = configuration1;
                                }

                                #endregion
                            }
                            else
                            {
                                #region Net Driver

                                // For a net driver the whole ProgID is the driver name and no
                                // device is split off, so Device is written from the still-null
                                // device.
                                driverName = progId;

                                row["Device"] = device;
                                row["DriverName"] = driverName;

                                parameterData.Columns.Add("DontReadStartValuesSynchronous", typeof(bool));
                                row["DontReadStartValuesSynchronous"] = BlobModeHelper.GetBlobModeBit(blobMode, 12);

                                parameterData.Columns.Add("IgnoreBadQualityValues", typeof(bool));
                                row["IgnoreBadQualityValues"] = BlobModeHelper.GetBlobModeBit(blobMode, 18);

                                parameterData.Columns.Add("StartSuspended", typeof(bool));
                                row["StartSuspended"] = BlobModeHelper.GetBlobModeBit(blobMode, 28);

                                parameterData.PropertyObjectTypeName = @"MelveLor.PDB.Development.PropertyPages.PropertyObjects.NetDRVChannelNode";

                                // Configuration is parsed from DriverConfiguration as for OPC UA,
                                // with external resolution off and an empty document when the text
                                // is missing.
                                parameterData.Columns.Add("Configuration", typeof(XmlDocument));
                                configurationXml = new XmlDocument();
                                configurationXml.XmlResolver = null;

                                driverConfiguration = row["DriverConfiguration"] as string;

                                if(driverConfiguration != null)
                                {
                                    configurationXml.LoadXml(driverConfiguration);
                                }

                                row["Configuration"] = configurationXml;

                                #endregion
                            }

                            // Same caption choice as the OPC channels: the virtual driver caption
                            // only in a Simulation project for a row whose IsVirtual is true.
                            parameterData.CaptionItems = this._parentScriptEngine != null && this._parentScriptEngine.ProjectInfo?.ProjectType == ProjectTypes.Simulation && (bool)row["IsVirtual"] ? this._resTexts.GetText("ChannelDRVVirtual.Caption") : this._resTexts.GetText("ChannelDRV.Caption");
                        }

                        #endregion
                    }

                    #endregion
                    #region Group -> AsyncRead, AsyncWrite

                    else if(node.NodeType == NodeTypes.Group)
                    {
                        // ReadMode and WriteMode translate the boolean AsyncRead and AsyncWrite
                        // columns: true gives ViaCallback and false gives NoCallback. For new rows
                        // the defaults are ViaCallback for reading and NoCallback for writing.
                        parameterData.Columns.Add("ReadMode", typeof(AccessMode)).DefaultValue = AccessMode.ViaCallback;
                        parameterData.Columns.Add("WriteMode", typeof(AccessMode)).DefaultValue = AccessMode.NoCallback;
                        // Both source columns are cast straight to bool, so the group row must
                        // hold non-null values there.
                        row["ReadMode"] = ((bool)row["AsyncRead"] == true) ? AccessMode.ViaCallback : AccessMode.NoCallback;
                        row["WriteMode"] = ((bool)row["AsyncWrite"] == true) ? AccessMode.ViaCallback : AccessMode.NoCallback;
                    }

                    #endregion
                }

                #endregion
            }

            if(parameterData != null)
            {
                // Every built table is tied to its node and then accepted, so the added columns
                // and converted values form the unchanged baseline. Later edits then show up as
                // row changes against it.
                parameterData.ParentNode = node;
                parameterData.AcceptChanges();
            }

            // Returns null for node types outside the switch, when a complex case's command fails,
            // and when the generic reader command fails.
            return parameterData;
        }

        #endregion

        #endregion
    }
}
