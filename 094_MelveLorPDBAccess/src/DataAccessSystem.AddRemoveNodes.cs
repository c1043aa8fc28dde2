/*
 * Adds and removes the editable entries of the data access tree (variable groups, structures, unit
 * classes, item adapters, multiplexers and channels). It does this by running batches of
 * pipe-separated commands through _parentScriptEngine and then mirroring the result in the
 * in-memory node tree held by _systemRoot. The public entry points reset the engine, fill named
 * parameters such as @NewName, @NewID or @DeviceID, run a batch with Command and only change the
 * tree when Command returns true. Additions read the new row's ID back from the engine to build
 * keys like "Group7" or "Group7|Channel12". Removals clean up rows that depend on the entry in the
 * same batch as its own delete, drop the node and, for most types, mark an enumeration outdated.
 * Channel changes also fan out to one node per variable group and to the LanguageItems system when
 * it is initialized.
 */
using System;
using System.Data;
using System.Xml.XPath;
using System.Xml.Schema;

using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access
{
    internal partial class DataAccessSystem : SystemBase, ISystem
	{
        #region Add/Remove

        /// <summary>
        /// Creates a new child under the container node named by parentkey and returns it. It
        /// returns null when the key is unknown, when the container type has no add rule, or when
        /// an engine command fails. The container type picks the table, the localized template text
        /// and the node factory; every case follows the read-names, pick-name, insert, read-back
        /// pattern visible in the command strings.
        /// </summary>
        public override Node AddNode(string parentkey)
        {
            // Unlike AddChannelNode, which gives up when not initialized, this entry point loads
            // the groups first so the lookups below can find the container nodes.
            if (_initialized == false)
                InitializeGroups();
            // Starts the batch from a reset engine so values from an earlier batch are not reused
            // here.
            _parentScriptEngine.Reset();

            // Hier muss man etwas aufpassen 
            // parentkey ist z.B.: Group27|Channel45
            Node parentNode = _systemRoot.FlatNodes[parentkey];
            // FlatNodes yields null for an unknown key, which falls through to the final reset and
            // a null result.
            if (parentNode != null)
            {
                switch (parentNode.NodeType)
                {
                    // New variable group: besides its TpdbGroups row it gets one group-channel
                    // child per row in TpdbDevices, so every existing channel shows up inside the
                    // new group.
                    case NodeTypes.DAGroups:
                        string sqlcmdGroup = "SELECT Name FROM TpdbGroups";
                        // Commands run in order and hand data on through the parameter named last
                        // on each line. The existing names feed TEMPLATENAME, which fills @NewName
                        // from the localized template text; the INSERT stores the new ID in
                        // @NewID; READNODEPARAMETERS loads the new row into @NewNodeParameters;
                        // the last reader loads all devices for the child loop.
                        string[] newGroupCommands = new string[] { "DATAREADER | " + sqlcmdGroup + " | @GroupNames ",
                                                                   "TEMPLATENAME | @GroupNames | Name | " + _resTexts.GetText("Group.New") + " | @NewName ",
                                                                   "SQL | INSERT INTO TpdbGroups (Name) VALUES (\'@NewName\') | @NewID ",
                                                                   "READNODEPARAMETERS | SELECT * FROM TpdbGroups WHERE ID = @NewID | @NewNodeParameters ",
                                                                   "DATAREADER | SELECT * FROM TpdbDevices | @DataChannels "};
                        Node groupNode = null;
                        // If Command returns false the tree is left untouched and the case ends in
                        // break, so the method returns null after a second reset.
                        if (_parentScriptEngine.Command(newGroupCommands) == true)
                        {
                            // The key is "Group" plus the database ID, so ID 7 gives "Group7";
                            // CreateGroup makes "Groups" the parent key.
                            groupNode = CreateGroup((string)_parentScriptEngine.GetParameterValue("@NewName"), "Group" + _parentScriptEngine.GetParameterValue("@NewID"),
                                                   GetGroupsConfiguration(NodeTypes.DAGroup));
                            // Replaces the node's parameter set with the full row read back from
                            // TpdbGroups, which is where RemoveGroup and AddChannelNode later read
                            // the group's ID from.
                            groupNode.DBParameters = (DBParameterDictionary)_parentScriptEngine.GetParameterValue("@NewNodeParameters");
                            _systemRoot.AddSubNode(groupNode);
                            // The using block disposes the device table once all children are
                            // built.
                            using (DataTable Tab = (DataTable)_parentScriptEngine.GetParameterValue("@DataChannels"))
                            {
                                foreach (DataRow Channel in Tab.Rows)
                                {
                                    // ProgID is not always a string (DBNull, for example); the
                                    // is-string test turns any such value into an empty string
                                    // before CreateChannelName sees it.
                                    string name = CreateChannelName((string)Channel["Name"], Channel["ProgID"] is string ? (string)Channel["ProgID"] : "");
                                    // Composite key and parent: with group ID 7 and device ID 12
                                    // the child gets key "Group7|Channel12" under parent "Group7",
                                    // the same layout AddChannelNode builds and RemoveChannelNode
                                    // removes.
                                    Node channelNode = new Node(SystemType, NodeTypes.DAGroupChannel, name,
                                                                "Group" + _parentScriptEngine.GetParameterValue("@NewID") + "|Channel" + Channel["ID"],
                                                                "Group" + _parentScriptEngine.GetParameterValue("@NewID"));

                                    channelNode.Symbol = "ItemGroup";
                                    // GroupID and DeviceID are set by hand because no
                                    // READNODEPARAMETERS step fills this node's parameters.
                                    channelNode.DBParameters.Add("GroupID", new DBParameter(_parentScriptEngine.GetParameterValue("@NewID")));
                                    channelNode.DBParameters.Add("DeviceID", new DBParameter(Channel["ID"]));
                                    _systemRoot.AddSubNode(channelNode);
                                }
                            }
                            // Marks the variable group enumeration as outdated so it is rebuilt
                            // with the new group.
                            SetVariableGroupsEnumurationDirty();
                            return groupNode;
                        }
                        break;

                    // New structure definition: the same four-step batch against TpdbStructDefs,
                    // with the node keyed "Structure" plus the new ID.
                    case NodeTypes.DAStructures:
                        string sqlcmdStruct = "SELECT Name FROM TpdbStructDefs";
                        string[] newstructCommands = new string[] { "DATAREADER | " + sqlcmdStruct + " | @StructureNames ",
                                                                    "TEMPLATENAME | @StructureNames | Name | " + _resTexts.GetText("Structure.New") + " | @NewName ",
                                                                    "SQL | INSERT INTO TpdbStructDefs (Name) VALUES (\'@NewName\') | @NewID ",
                                                                    "READNODEPARAMETERS | SELECT * FROM TpdbStructDefs WHERE ID = @NewID | @NewNodeParameters "};
                        Node structNode = null;
                        if (_parentScriptEngine.Command(newstructCommands) == true)
                        {
                            structNode = CreateStructure((string)_parentScriptEngine.GetParameterValue("@NewName"),
                                                         "Structure" + _parentScriptEngine.GetParameterValue("@NewID"));
                            structNode.DBParameters = (DBParameterDictionary)_parentScriptEngine.GetParameterValue("@NewNodeParameters");
                            _systemRoot.AddSubNode(structNode);
                            // Structures count as data types here, so the data type enumeration is
                            // marked outdated.
                            SetDataTypesEnumurationDirty();
                            return structNode;
                        }
                        break;
                    // Both unit class containers share this branch; the container type decides
                    // which INSERT is run and which factory builds the node.
                    case NodeTypes.DAUnitClasses:
                    case NodeTypes.DAUnitClassLDs:
                        #region UnitClass
                        string sqlcmdUnitClass = "SELECT Name FROM TpdbUnitClasses";
                        string addCommand = null;
                        // Under the LD container the row gets SwitchType 1 and a Switch value
                        // taken from DevelopmentLCID with its first character removed; under the
                        // other container it gets SwitchType 0 and no Switch.
                        if (parentNode.NodeType == NodeTypes.DAUnitClassLDs)
                            addCommand = "INSERT INTO TpdbUnitClasses (Name, SwitchType, Switch) VALUES (\'@NewName\', 1, " + _parentScriptEngine.DevelopmentLCID.Remove(0, 1) + ")";
                        else
                            addCommand = "INSERT INTO TpdbUnitClasses (Name, SwitchType) VALUES (\'@NewName\', 0)";
                        // This batch has no READNODEPARAMETERS step, so the ID is the only
                        // parameter put on the node below.
                        string[] newUnitClassCommands = new string[] { "DATAREADER | " + sqlcmdUnitClass + " | @UnitClassNames ",
                                                                   "TEMPLATENAME | @UnitClassNames | Name | " + _resTexts.GetText("UnitClass.New") + " | @NewName ",
                                                                   "SQL | " + addCommand + " | @NewID "};
                        Node newUnitClassNode = null;
                        if (_parentScriptEngine.Command(newUnitClassCommands))
                        {
                            // The cast to int relies on the SQL command storing the new ID as an
                            // int; the other branches only concatenate @NewID into strings.
                            int id = (int)_parentScriptEngine.GetParameterValue("@NewID");
                            // Keys are "UnitClassLD" or "UnitClassVD" plus the ID, so ID 3 under
                            // the LD container gives "UnitClassLD3"; only the LD factory takes a
                            // configuration.
                            if (parentNode.NodeType == NodeTypes.DAUnitClassLDs)
                                newUnitClassNode = CreateUnitClassLD((string)_parentScriptEngine.GetParameterValue("@NewName"),
                                                                     "UnitClassLD" + _parentScriptEngine.GetParameterValue("@NewID"),
                                                                     GetGroupsConfiguration(NodeTypes.DAUnitClassLD));
                            else
                                newUnitClassNode = CreateUnitClassVD((string)_parentScriptEngine.GetParameterValue("@NewName"),
                                                                     "UnitClassVD" + _parentScriptEngine.GetParameterValue("@NewID"));
                            // ID is the value RemoveUnitClass passes as @UnitClassID when this
                            // node is deleted again.
                            newUnitClassNode.DBParameters.Add("ID", new DBParameter(id));
                            _systemRoot.AddSubNode(newUnitClassNode);
                            // Marks the unit class enumeration as outdated so the new class
                            // appears in it.
                            SetUnitClassesEnumurationDirty();
                            return newUnitClassNode;
                        }
                        #endregion

                        break;
                        
                // New item adapter: after the row is inserted, an ItemMapping configuration value
                // named after the adapter is written before the node is created.
                case NodeTypes.DAMappingGroups: // Itemadapter
                        string sqlcmdItemadaptor = "SELECT Name FROM TpdbMappingGroups";
                        string[] newItemadaptorCommands = new string[] { "DATAREADER | " + sqlcmdItemadaptor + " | @MappingGroupNames ",
                                                                         "TEMPLATENAME | @MappingGroupNames | Name | " + _resTexts.GetText("ItemAdaptor.New") + " | @NewName ",
                                                                         "SQL | INSERT INTO TpdbMappingGroups (Name) VALUES (\'@NewName\') | @NewID ",
                                                                         "READNODEPARAMETERS | SELECT * FROM TpdbMappingGroups WHERE ID = @NewID | @NewNodeParameters " };
                        Node itemadaptorNode = null;
                        if (_parentScriptEngine.Command(newItemadaptorCommands) == true)
                        {
                            string newName = (string)_parentScriptEngine.GetParameterValue("@NewName");

                            // The command array is reused for a second batch that writes the
                            // configuration entry from @Default.
                            newItemadaptorCommands = new string[] { "WRITECONFIGURATIONVALUE | ItemMapping | " + newName + " | @Default " };

                            // Has to happen before Command runs, because the
                            // WRITECONFIGURATIONVALUE line reads @Default.
                            _parentScriptEngine.SetParameterValue("@Default", "Default");

                            // If this write fails, the database row already exists but no node is
                            // added and the method returns null.
                            if (_parentScriptEngine.Command(newItemadaptorCommands))
                            {
                                // The adapter node hangs directly under parentkey with key
                                // "Itemadaptor" plus the ID; it can be renamed and deleted but,
                                // unlike channels, not customized.
                                itemadaptorNode = new Node(SystemType, NodeTypes.DAItemAdaptor, newName, "Itemadaptor" + _parentScriptEngine.GetParameterValue("@NewID"), parentkey);
                                itemadaptorNode.Symbol = "ItemAdapter";
                                itemadaptorNode.Functions = EditFunctions.Rename | EditFunctions.Delete;
                                itemadaptorNode.DBParameters = (DBParameterDictionary)_parentScriptEngine.GetParameterValue("@NewNodeParameters");
                                _systemRoot.AddSubNode(itemadaptorNode);
                                return itemadaptorNode;
                            }
                        }
                        break;
                    // New multiplexer: the same four-step batch against TpdbMultiplex. The node is
                    // built inline under parentkey with key "Multiplexer" plus the ID, and no
                    // enumeration is marked outdated.
                    case NodeTypes.DAMultiplex:
                        string sqlcmdMultiplexer = "SELECT Name FROM TpdbMultiplex";
                        string[] newMultiplexerCommands = new string[] { "DATAREADER | " + sqlcmdMultiplexer + " | @MultiplexGroupNames ",
                                                                         "TEMPLATENAME | @MultiplexGroupNames | Name | " + _resTexts.GetText("Multiplexer.New") + " | @NewName ",
                                                                         "SQL | INSERT INTO TpdbMultiplex (Name) VALUES (\'@NewName\') | @NewID ",
                                                                         "READNODEPARAMETERS | SELECT * FROM TpdbMultiplex WHERE ID = @NewID | @NewNodeParameters " };
                        Node multiplexerNode = null;
                        if (_parentScriptEngine.Command(newMultiplexerCommands) == true)
                        {
                            multiplexerNode = new Node(SystemType, NodeTypes.DAMultiplexer, (string)_parentScriptEngine.GetParameterValue("@NewName"),
                                                       "Multiplexer" + _parentScriptEngine.GetParameterValue("@NewID"), parentkey);
                            multiplexerNode.Symbol = "ItemMultiplexer";
                            multiplexerNode.Functions = EditFunctions.Rename | EditFunctions.Delete;
                            multiplexerNode.DBParameters = (DBParameterDictionary)_parentScriptEngine.GetParameterValue("@NewNodeParameters");
                            _systemRoot.AddSubNode(multiplexerNode);
                            return multiplexerNode;
                        }
                        break;
                }
            }
            // Reached only when no case returned a node.
            _parentScriptEngine.Reset();
            return null;
        }

        /// <summary>
        /// Inserts a new TpdbDevices row for the given channel type and returns its node. It
        /// returns null when the system is not initialized or the batch fails. On success the
        /// channel is also mirrored into every variable group and, when that system is available,
        /// into LanguageItems.
        /// </summary>
        private Node AddChannelNode(Development.DeviceDescriptions.ChannelTypes channelType)
        {
            if (_initialized == false)
                return null;

            
            _parentScriptEngine.Reset();

            // BlobMode written with the row: Driver gives 3, OPCUAChannel 4, VWOPCUA 5, and any
            // other type 0.
            string blobmode = "0";
            switch (channelType)
            {
                case Development.DeviceDescriptions.ChannelTypes.Driver:
                    blobmode = "3";
                    break;
                case Development.DeviceDescriptions.ChannelTypes.OPCUAChannel:
                    blobmode = "4";
                    break;
                case Development.DeviceDescriptions.ChannelTypes.VWOPCUA:
                    blobmode = "5";
                    break;
                default:
                    blobmode = "0";
                    break;
            }

            // Same read-names, pick-name, insert, read-back chain as in AddNode, using TpdbDevices
            // and the Channel.New template text.
            string[] channelCommands = new string[] { "DATAREADER | SELECT Name FROM TpdbDevices | @ChannelNames ",
                                                          "TEMPLATENAME | @ChannelNames | Name | " + _resTexts.GetText("Channel.New") + " | @NewName ",
                                                         // BlobMode is an Exception must set to same Value as defined in the device description
                                                         // OpcChannelDataExchange = 3, Logik = 0...
                                                         // Additional define the ProgID for the LugicalDevice to "" (inserted later)
                                                          "SQL | INSERT INTO TpdbDevices (Name, BlobMode, ProgID) VALUES ( \'@NewName\'" + " , " + blobmode + ", \'\' ) | @NewID ",
                                                          "READNODEPARAMETERS | SELECT * FROM TpdbDevices WHERE ID = @NewID | @NewNodeParameters " };
            Node channelNode = null;

            if (_parentScriptEngine.Command(channelCommands) == true)
            {
                string channelName = (string)_parentScriptEngine.GetParameterValue("@NewName");

                // The channel key is "Channel" plus the new device ID, such as "Channel12".
                string key = "Channel" + _parentScriptEngine.GetParameterValue("@NewID");

                // The factory follows the channel type: VWOPC builds an OPC DA channel with a
                // configuration, VWOPCUA builds an OPC UA channel, and every other type, Driver
                // and OPCUAChannel included, builds a driver channel. Both OPC factories get an
                // empty progID.
                if (channelType == Development.DeviceDescriptions.ChannelTypes.VWOPC)
                {
                    channelNode = CreateOpcChannel(channelName,
                                                   key,
                                                   "",
                                                   (DBParameterDictionary)_parentScriptEngine.GetParameterValue("@NewNodeParameters"),
                                                   GetGroupsConfiguration(NodeTypes.ChannelOPCDA));
                }
                else if (channelType == Development.DeviceDescriptions.ChannelTypes.VWOPCUA)
                {
                    channelNode = CreateOpcUAChannel(channelName,
                                                   key,
                                                   "",
                                                   (DBParameterDictionary)_parentScriptEngine.GetParameterValue("@NewNodeParameters"));
                }
                else
                {
                    channelNode = CreateDrvChannel(channelName,
                                                   key,
                                                   (DBParameterDictionary)_parentScriptEngine.GetParameterValue("@NewNodeParameters"));
                }


                _systemRoot.AddSubNode(channelNode);

                // Adds a group-channel node for the new channel to every child of the Groups node,
                // using the same "Group{id}|Channel{id}" keys AddNode builds, and raises
                // OnAfterNodeAdded for each one.
                foreach (Node group in _systemRoot.FlatNodes["Groups"].Children)
                {
                    // Display text is Name + ": " + ProgID, with a DBNull ProgID shown as empty; a
                    // channel named Pump with an empty ProgID reads "Pump: ".
                    string text = (string)channelNode.DBParameters["Name"].Value;
                    text += ": " + (string)(channelNode.DBParameters["ProgID"].Value == DBNull.Value ? "" : channelNode.DBParameters["ProgID"].Value);
                    string subkey = "Group" + group.DBParameters["ID"].Value + "|Channel" + channelNode.DBParameters["ID"].Value;
                    string parentkey = "Group" + group.DBParameters["ID"].Value;
                    Node groupsNode = new Node(SystemType, NodeTypes.DAGroupChannel, text, subkey, parentkey);
                    groupsNode.Symbol = "ItemGroup";
                    groupsNode.DBParameters.Add("GroupID", new DBParameter(group.DBParameters["ID"].Value));
                    groupsNode.DBParameters.Add("DeviceID", new DBParameter(channelNode.DBParameters["ID"].Value));
                    _systemRoot.AddSubNode(groupsNode);
                    OnAfterNodeAdded(new NodeEventArgs(SystemType, subkey));
                }

            
                // The LanguageItems system may be absent or not yet initialized; in that case no
                // language node is created.
                ISystem lis = _parentScriptEngine.Systems[SystemTypes.LanguageItems];

                if (lis != null && lis.IsInitialized)
                {
                    channelName = (string)channelNode.DBParameters["Name"].Value;
                    Node channelItemsNode = null;
                    // Looks for the first node whose Name parameter is ItemSystem; the new
                    // per-channel language node is attached under it.
                    foreach (Node node in lis.SystemRoot.FlatNodes)
                    {
                        if (node.DBParameters["Name"] != null &&
                            (string)node.DBParameters["Name"].Value == "ItemSystem")
                        {
                            channelItemsNode = node;
                            break;
                        }
                    }
                    string ekey = channelItemsNode.Key;
                    // Language nodes use a fresh GUID as their key; the reused key variable now
                    // holds that GUID, which is also what the added event reports.
                    key = Guid.NewGuid().ToString();
                    Node newChannelItemsNode = new Node(SystemTypes.LanguageItems, NodeTypes.LANSpecificChannel, channelName,
                                                        key, ekey);
                    newChannelItemsNode.Symbol = "LanguageItems";
                    newChannelItemsNode.Functions = EditFunctions.None;
                    newChannelItemsNode.DBParameters["Name"] = new DBParameter(channelName);
                    // Copies the ItemSystem node's ID and records the channel's device ID as
                    // ChannelID, which is the link RemoveChannelNode matches on to find this node
                    // again.
                    newChannelItemsNode.DBParameters["ID"] = new DBParameter(channelItemsNode.DBParameters["ID"].Value);
                    newChannelItemsNode.DBParameters["ChannelID"] = new DBParameter(channelNode.DBParameters["ID"].Value);
                    lis.SystemRoot.AddSubNode(newChannelItemsNode);
                    OnAfterNodeAdded(new NodeEventArgs(SystemTypes.LanguageItems, key));
                }
            }
            return channelNode;
        }

        /// <summary>
        /// Deletes the node with the given key through the remover for its type, without raising
        /// delete events, and returns whether it succeeded.
        /// </summary>
        public override bool RemoveNode(string key)
        {
            if (_initialized == false)
                InitializeGroups();
            // Starts the removal from a reset engine, as AddNode does.
            _parentScriptEngine.Reset();

            Node node = _systemRoot.FlatNodes[key];
            if (node != null)
            {
                switch (node.NodeType)
                {                   
                    // All three channel node types share one remover.
                    case NodeTypes.ChannelOPCDA:
                    case NodeTypes.ChannelOPCUA:
                    case NodeTypes.ChannelDRV:

                        return RemoveChannelNode(node, false);
                    case NodeTypes.DAGroup:
                        return RemoveGroup(node, false);
                    case NodeTypes.DAStructure:
                        return RemoveStructure(node, false);
                    case NodeTypes.DAUnitClassVD:
                    case NodeTypes.DAUnitClassLD:
                        return RemoveUnitClass(node, false);
                    case NodeTypes.DAItemAdaptor:
                        return RemoveItemAdaptor(node, false);
                    case NodeTypes.DAMultiplexer:
                        return RemoveMultiplexer(node, false);
                }
            }
            // Reached for unknown keys and for node types that have no remover.
            _parentScriptEngine.Reset();
            return false;
        }

        /// <summary>
        /// Adds columns to Expand and copies their values from Expansion row by row, matching rows
        /// on Expansion's first primary key column. With Columns given, only those columns are
        /// added and copied; with null, every Expansion column is. Expand needs a primary key for
        /// Rows.Find, the key values must be int, and a column name Expand already has makes
        /// Columns.Add throw DuplicateNameException.
        /// </summary>
        void MergeTables(DataTable Expand, DataTable Expansion, DataColumn[] Columns)
        {  
            int i = 0;
            
            if (Columns != null)
            {   
                // GetUpperBound(0) is the last index, so the loop covers all Columns.Length
                // entries.
                for (i = 0; i <= Columns.GetUpperBound(0); i++)
                {
                    DataColumn newColumn = new DataColumn(Columns[i].ColumnName, Columns[i].DataType);
                    Expand.Columns.Add(newColumn);
                }

                DataRow targetRow = null;
                string primaryKey = Expansion.PrimaryKey[0].ColumnName;
                // Expansion rows with no match in Expand are skipped, and Expand rows with no
                // match keep DBNull in the new columns.
                foreach(DataRow parentRow in Expansion.Rows)
                {
                    int id = (int)parentRow[primaryKey];
                   
                    targetRow = Expand.Rows.Find(id);
                    
                    if (targetRow != null)
                    {
                        for (i = 0; i <= Columns.GetUpperBound(0); i++)
                        {
                            targetRow[Columns[i].ColumnName] = parentRow[Columns[i].ColumnName];
                        }
                    }
                }
                // Returns here so the all-columns path below does not run as well.
                return;
            }
            // With Columns null, the whole Expansion schema is appended, its primary key column
            // included, so Expand must not already hold any of those names.
            foreach (DataColumn column in Expansion.Columns)
            {
                DataColumn newColumn = new DataColumn(column.ColumnName, column.DataType);
                Expand.Columns.Add(newColumn);
            }
            
            DataRow TargetRow = null;
            
            string PrimaryKey = Expansion.PrimaryKey[0].ColumnName;
            foreach(DataRow ParentRow in Expansion.Rows)
            {
                int ID = (int) ParentRow[PrimaryKey];

                TargetRow = Expand.Rows.Find(ID);
                
                i = 0;
                if (TargetRow != null)
                {
                    
                    for (i = 0; i < Expansion.Columns.Count; i++)
                    {
                        string ColumnName = Expansion.Columns[i].ColumnName;
                        TargetRow[ColumnName] = ParentRow[ColumnName];
                    }
                }
                
            }
        }

        /// <summary>
        /// Copies values only and adds no columns. For each Expansion row found in Expand by its
        /// int primary key, every Expansion column is written into the target row, so Expand must
        /// already have all of them.
        /// </summary>
        private void MergeTables(DataTable Expand, DataTable Expansion)
        {
            int i = 0;

            DataRow TargetRow = null;
            string PrimaryKey = Expansion.PrimaryKey[0].ColumnName;
            foreach (DataRow ParentRow in Expansion.Rows)
            {
                int ID = (int)ParentRow[PrimaryKey];

                TargetRow = Expand.Rows.Find(ID);
                i = 0;
                if (TargetRow != null)
                {
                    for (i = 0; i < Expansion.Columns.Count; i++)
                    {
                        string Column = Expansion.Columns[i].ColumnName;
                        TargetRow[Column] = ParentRow[Column];
                    }
                }
            }
        }

        /// <summary>
        /// Deletes a channel's database rows and configuration, then removes its node, its
        /// group-channel nodes and its language node; withEvent decides whether OnBeforeNodeDeleted
        /// is raised before each removal. Returns false when the system is not initialized, for a
        /// null or non-channel node, or when the delete batch fails.
        /// </summary>
        private bool RemoveChannelNode(Node channelNode, bool withEvent)
        {
            if (_initialized == false)
                return false;

            this._parentScriptEngine.Reset();
            if (channelNode != null)
            {
                NodeTypes type = channelNode.NodeType;
                if (type == NodeTypes.ChannelOPCDA || type == NodeTypes.ChannelDRV || type == NodeTypes.ChannelOPCUA)
                {
                    // Removes the project settings section stored under the channel's Name.
                    Development.Services.Settings.GetProjectSettings(_parentScriptEngine.ProjectInfo).DeleteSection("Development/DataAccess/Channels/" + (string)channelNode.DBParameters["Name"].Value);
                    // also the connections are removed, maybe they could be rerouted
                    // also the simulations are removed, they may have caused errors
                    string sqlTexts = "DELETE * FROM TidxTexts WHERE [TidxTexts.ID] IN (" +
                                      "SELECT TidxTexts.ID " +
                                      "FROM  TidxTexts INNER JOIN TpdbItems ON TpdbItems.TextID = TidxTexts.ID " +
                                      "WHERE TpdbItems.DeviceID = @DeviceID )";
                    // Texts, connections and simulations are found by joining through
                    // TpdbItems.DeviceID. Their deletes therefore have to run before the TpdbItems
                    // delete, and that one before the TpdbDevices row is removed.
                    string sqlConnections = "DELETE * FROM TpdbConnections WHERE [ItemID] IN (" +
                                            "SELECT ItemID " +
                                            " FROM  TpdbConnections INNER JOIN TpdbItems ON TpdbConnections.ItemID = TpdbItems.ID" +
                                            " WHERE TpdbItems.DeviceID= @DeviceID )";
                    string sqlSimulations = "DELETE * FROM TpdbSimulation WHERE [ItemID] IN  (" +
                                            "SELECT ItemID " +
                                            " FROM  TpdbSimulation INNER JOIN TpdbItems ON TpdbSimulation.ItemID = TpdbItems.ID" +
                                            " WHERE TpdbItems.DeviceID= @DeviceID )";
                    string sqlItems = "DELETE * FROM TpdbItems WHERE DeviceID = @DeviceID ";
                    string sqlDevices = "DELETE * FROM TpdbDevices WHERE ID = @DeviceID ";
                    string[] channelCommands = null;
                    // OPC DA and OPC UA channels run only the five deletes. Driver channels also
                    // drop a configuration section named Device plus the first value
                    // SeperateProgID returns from the channel's ProgID.
                    if (channelNode.NodeType == NodeTypes.ChannelOPCDA || channelNode.NodeType == NodeTypes.ChannelOPCUA)
                    {
                        channelCommands = new string[] {"SQL | " + sqlTexts + " | NULL-Transact ",
                                                    "SQL | " + sqlConnections + " | NULL-Transact ",
                                                    "SQL | " + sqlSimulations + " | NULL-Transact ",
                                                    "SQL | " + sqlItems + " | NULL-Transact ",
                                                    "SQL | " + sqlDevices + " | NULL-Transact "
                                                    };
                    }
                    else
                    {
                        string progID = "";
                        string pdevice = null;
                        Helper.ProgIDHelper.SeperateProgID((string)channelNode.DBParameters["ProgID"].Value, ref progID, ref pdevice);
                        channelCommands = new string[] {"SQL | " + sqlTexts + " | NULL-Transact ",
                                                    "SQL | " + sqlConnections + " | NULL-Transact ",
                                                    "SQL | " + sqlSimulations + " | NULL-Transact ",
                                                    "SQL | " + sqlItems + " | NULL-Transact ",
                                                    "SQL | " + sqlDevices + " | NULL-Transact ", 
                                                    "DELETECONFIGURATIONSECTION | Device" + progID
                                                    };
                    }
                    // All five SQL statements take the channel's device ID from @DeviceID.
                    _parentScriptEngine.SetParameterValue("@DeviceID", channelNode.DBParameters["ID"].Value);

                    if (_parentScriptEngine.Command(channelCommands))
                    {
                        // For OPC DA, the OPC configuration for the old ProgID is deleted only
                        // when no remaining device row still uses that ProgID; the scan stops at
                        // the first match.
                        if (channelNode.NodeType == NodeTypes.ChannelOPCDA)
                        {
                            _parentScriptEngine.Command(new string[] { "DATAREADER | SELECT ProgID FROM TpdbDevices | @Devices " });
                            string oldProgID = (string)channelNode.DBParameters["ProgID"].Value;
                            int oldChannelCount = 0;
                            foreach (DataRow row in ((DataTable)_parentScriptEngine.GetParameterValue("@Devices")).Rows)
                            {
                                if ((row["ProgID"] as string) == oldProgID)
                                    ++oldChannelCount;
                                if (oldChannelCount > 0)
                                    break;
                            }
                            if (oldChannelCount == 0)
                            {
                                _parentScriptEngine.Command(new string[] { "DELETEOPCCONFIGURATION | " + oldProgID });    
                            }
                        }
                        // Events are raised before each removal so handlers can still find the
                        // node in the tree.
                        if (withEvent)
                            OnBeforeNodeDeleted(new NodeEventArgs(SystemType, channelNode.Key));

                        _systemRoot.RemoveSubNode(channelNode);

                        // Removes this channel's group-channel node from every group, using the
                        // composite keys AddChannelNode built, such as "Group7|Channel12".
                        foreach (Node group in _systemRoot.FlatNodes["Groups"].Children)
                        {
                            string key = "Group" + group.DBParameters["ID"].Value + "|Channel" + channelNode.DBParameters["ID"].Value;

                            if (withEvent)
                                OnBeforeNodeDeleted(new NodeEventArgs(SystemType, key));

                            _systemRoot.RemoveSubNode(key);
                        }

                        ISystem lis = _parentScriptEngine.Systems[SystemTypes.LanguageItems];
                        if (lis != null && lis.IsInitialized)
                        {
                            Node channelItemsNode = null;
                            // Finds the first language node whose ChannelID equals this channel's
                            // ID, the link AddChannelNode stored.
                            foreach (Node node in lis.SystemRoot.FlatNodes)
                            {
                                if (node.DBParameters["ChannelID"] != null)
                                {
                                    int lltcid = (int)channelNode.DBParameters["ID"].Value;
                                    int chcNodeChannelId = (int)node.DBParameters["ChannelID"].Value;

                                    if (lltcid == chcNodeChannelId)
                                    {
                                        channelItemsNode = node;
                                        break;
                                    }
                                }
                            }

                            if (withEvent)
                            {
                                OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.LanguageItems, channelItemsNode.Key));
                            }
                            lis.SystemRoot.RemoveSubNode(channelItemsNode.Key);
                        }

                     
                        // Deactivates the first entry in Groups whose GroupName equals the
                        // channel's Name.
                        for (int index = 0; index < Groups.Count; index++)
                        {
                            if (GetGroup(index).GroupName == (string)channelNode.DBParameters["Name"].Value)
                            {
                                GetGroup(index).Active = false;
                                break;
                            }
                        }
                        return true;
                    }    
                }
            }
            return false;
        }


        /// <summary>
        /// Moves the group's connections to group 1 and deletes the group row, then removes the
        /// node and marks the variable group enumeration outdated. Group ID 1 is the target of
        /// those reassigned connections, so a request to remove it is refused with false.
        /// </summary>
        private bool RemoveGroup(Node groupNode, bool withEvent)
        {
            if (groupNode != null)
            {
                if ((int)groupNode.DBParameters["ID"].Value == 1)
                {
                    return false;
                }
                // Runs before the DELETE, so no connection is left with the deleted group's ID.
                string sqlRemove = "UPDATE TpdbConnections SET TpdbConnections.GroupID = 1 " +
                                   "WHERE (TpdbConnections.GroupID = @GroupID )";
                string sqlDel = "DELETE * FROM TpdbGroups WHERE ID = @GroupID ";
                string[] groupCommands = new string[] { "SQL | " + sqlRemove + " | NULL-Transact ",
                                                        "SQL | " + sqlDel + " | NULL-Transact " };
                _parentScriptEngine.SetParameterValue("@GroupID", groupNode.DBParameters["ID"].Value);

                if (_parentScriptEngine.Command(groupCommands))
                {
                    if (withEvent)
                        OnBeforeNodeDeleted(new NodeEventArgs(SystemType, groupNode.Key));
                    _systemRoot.RemoveSubNode(groupNode.Key);
                    SetVariableGroupsEnumurationDirty();


                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes the unit class's units and its own row, then resets to 0 every item reference to
        /// it in both UnitClassIDDisplayDependent and UnitClassIDItemDependent. On success the node
        /// is removed and the unit class enumeration is marked outdated.
        /// </summary>
        private bool RemoveUnitClass(Node unitClassNode, bool withEvent)
        {
            if (unitClassNode != null)
            {
                string sqlDelUnits = "DELETE * FROM TpdbUnits WHERE ParentID  = @UnitClassID ";
                string sqlDelUnitClass = "DELETE * FROM TpdbUnitClasses WHERE ID = @UnitClassID ";
                string sqlUpdView = "UPDATE TpdbItems SET UnitClassIDDisplayDependent = 0 WHERE UnitClassIDDisplayDependent = @UnitClassID";
                string sqlUpdItem = "UPDATE TpdbItems SET UnitClassIDItemDependent = 0 WHERE UnitClassIDItemDependent = @UnitClassID";

                string[] unitClassCommands = new string[] { "SQL | " + sqlDelUnits + " | NULL-Transact ",
                                                        "SQL | " + sqlDelUnitClass + " | NULL-Transact ",
                                                        "SQL | " + sqlUpdView + " | NULL-Transact ",
                                                        "SQL | " + sqlUpdItem + " | NULL-Transact "};
                _parentScriptEngine.SetParameterValue("@UnitClassID", unitClassNode.DBParameters["ID"].Value);

                if (_parentScriptEngine.Command(unitClassCommands))
                {
                    if (withEvent)
                        OnBeforeNodeDeleted(new NodeEventArgs(SystemType, unitClassNode.Key));
                    _systemRoot.RemoveSubNode(unitClassNode.Key);
                    SetUnitClassesEnumurationDirty();

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes a structure's member texts, then its members, then its definition row; the texts
        /// go first because their delete joins through TpdbStructMembers. On success the node is
        /// removed and data types are marked outdated.
        /// </summary>
        private bool RemoveStructure(Node structureNode, bool withEvent)
        {
            
            if (structureNode != null)
            {
                string sqlTexts = "DELETE * FROM TidxTexts WHERE [TidxTexts.ID] IN (" +
                                      "SELECT TidxTexts.ID " +
                                      "FROM  TidxTexts INNER JOIN TpdbStructMembers ON TpdbStructMembers.TextID = TidxTexts.ID " +
                                      "WHERE TpdbStructMembers.ParentID = @StructID )";
                string sqlDelStructMembers = "DELETE * FROM TpdbStructMembers WHERE ParentID = @StructID ";
                string sqlDelStructDef = "DELETE * FROM TpdbStructDefs WHERE ID = @StructID ";
                string[] structCommands = new string[] { "SQL | " + sqlTexts + " | NULL-Transact ",
                                                         "SQL | " + sqlDelStructMembers + " | NULL-Transact ",
                                                         "SQL | " + sqlDelStructDef + " | NULL-Transact " };
                _parentScriptEngine.SetParameterValue("@StructID", structureNode.DBParameters["ID"].Value);

                if (_parentScriptEngine.Command(structCommands))
                {
                    if (withEvent)
                        OnBeforeNodeDeleted(new NodeEventArgs(SystemType, structureNode.Key));
                    _systemRoot.RemoveSubNode(structureNode.Key);
                    SetDataTypesEnumurationDirty();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes the mapping items through their outputs, then the outputs, states and mapping
        /// group row, then the ItemMapping configuration entry that AddNode wrote. On success the
        /// node is removed and adapterItemUniqueNamesHelper is cleared.
        /// </summary>
        private bool RemoveItemAdaptor(Node itemAdaptorNode, bool withEvent)
        {
            if (itemAdaptorNode != null)
            {
                // The items are selected through TpdbMappingOuts, so this delete has to run before
                // the outputs are removed.
                string sqlItems = "DELETE * FROM TpdbMappingItems " +
                                  "WHERE [TpdbMappingItems.OutID] IN (" +
                                  "SELECT TpdbMappingOuts.ID " +
                                  "FROM TpdbMappingOuts " +
                                  "WHERE TpdbMappingOuts.ParentID = @MappingGroupID ) ";
                string sqlDelOuts = "DELETE * FROM TpdbMappingOuts WHERE ParentID  = @MappingGroupID ";
                string sqlDelStates = "DELETE * FROM TpdbMappingStates WHERE ParentID  = @MappingGroupID ";
                string sqlDelMappingGroup = "DELETE * FROM TpdbMappingGroups WHERE ID  = @MappingGroupID ";
                string[] itemAdaptorCommands = new string[] { "SQL | " + sqlItems + " | NULL-Transact ",
                                                              "SQL | " + sqlDelOuts + " | NULL-Transact ",
                                                              "SQL | " + sqlDelStates + " | NULL-Transact ",
                                                              "SQL | " + sqlDelMappingGroup + " | NULL-Transact ",
                                                              "DELETECONFIGURATIONENTRY | ItemMapping | " + itemAdaptorNode.DBParameters["Name"].Value};

                _parentScriptEngine.SetParameterValue("@MappingGroupID", itemAdaptorNode.DBParameters["ID"].Value);

                if (_parentScriptEngine.Command(itemAdaptorCommands))
                {
                    if (withEvent)
                        OnBeforeNodeDeleted(new NodeEventArgs(SystemType, itemAdaptorNode.Key));
                    _systemRoot.RemoveSubNode(itemAdaptorNode.Key);
                    adapterItemUniqueNamesHelper.Clear();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same cascade as RemoveItemAdaptor for the TpdbMultiplex tables, with no configuration
        /// entry or cache to clear.
        /// </summary>
        private bool RemoveMultiplexer(Node multiplexerNode, bool withEvent)
        {
            if (multiplexerNode != null)
            {
                string sqlItems = "DELETE * FROM TpdbMultiplexItems " +
                                  "WHERE [TpdbMultiplexItems.OutID] IN (" +
                                  "SELECT TpdbMultiplexOuts.ID " +
                                  "FROM TpdbMultiplexOuts " +
                                  "WHERE TpdbMultiplexOuts.ParentID = @MultiplexGroupID ) ";
                string sqlDelOuts = "DELETE * FROM TpdbMultiplexOuts WHERE ParentID  = @MultiplexGroupID ";
                string sqlDelStates = "DELETE * FROM TpdbMultiplexStates WHERE ParentID  = @MultiplexGroupID ";
                string sqlDelMultiplexer = "DELETE * FROM TpdbMultiplex WHERE ID  = @MultiplexGroupID ";
                string[] multiplexerCommands = new string[] { "SQL | " + sqlItems + " | NULL-Transact ",
                                                              "SQL | " + sqlDelOuts + " | NULL-Transact ",
                                                              "SQL | " + sqlDelStates + " | NULL-Transact ",
                                                              "SQL | " + sqlDelMultiplexer + " | NULL-Transact " };

                _parentScriptEngine.SetParameterValue("@MultiplexGroupID", multiplexerNode.DBParameters["ID"].Value);

                if (_parentScriptEngine.Command(multiplexerCommands))
                {
                    if (withEvent)
                        OnBeforeNodeDeleted(new NodeEventArgs(SystemType, multiplexerNode.Key));
                    _systemRoot.RemoveSubNode(multiplexerNode.Key);
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Create Nodes

        /// <summary>
        /// Builds an OPC DA channel node under "Channels" from the read-back row. It adds a
        /// configuration, the parameters ComputerName and OpcServerName split from progID, and four
        /// empty browser and import parameters. A null parameter set is replaced by an empty one.
        /// </summary>
        private Node CreateOpcChannel(string text, string key, string progID, DBParameterDictionary parameters, ConfigurationDictionary parameterConfiguration)
        {
            if (parameters == null)
                parameters = new DBParameterDictionary();

            // The display text is rebuilt from the name and progID by CreateChannelName.
            text = CreateChannelName(text, progID);

            Node
            node = new Node(SystemType, NodeTypes.ChannelOPCDA, text, key, "Channels")
            {
                Symbol = "ItemChannel",
                Functions = EditFunctions.Rename | EditFunctions.Delete | EditFunctions.Customize,
                DBParameters = parameters,
            };

        // Of the channel factories, only this one gives the node a NodeConfiguration.
        node.Config = new NodeConfiguration(parameterConfiguration);

            string computerName = null;
            string opcServerName = null;
            // SeperateProgID fills both ref variables from progID; AddChannelNode passes an empty
            // progID here.
            Helper.ProgIDHelper.SeperateProgID(progID, ref computerName, ref opcServerName);
            node.DBParameters.Add("ComputerName", new DBParameter(computerName));
            node.DBParameters.Add("OpcServerName", new DBParameter(opcServerName));
            node.DBParameters.Add("Browser", new DBParameter(""));
            node.DBParameters.Add("BrowserConfig", new DBParameter(""));
            node.DBParameters.Add("BrowserProperties", new DBParameter(""));
            node.DBParameters.Add("VariableImportConfig", new DBParameter(""));
            return node;
        }
        /// <summary>
        /// Same as CreateOpcChannel, but with node type ChannelOPCUA and no NodeConfiguration.
        /// </summary>
        private Node CreateOpcUAChannel(string text, string key, string progID, DBParameterDictionary parameters)
        {
            if (parameters == null)
                parameters = new DBParameterDictionary();

            text = CreateChannelName(text, progID);

            Node
            node = new Node(SystemType, NodeTypes.ChannelOPCUA, text, key, "Channels")
            {
                Symbol = "ItemChannel",
                Functions = EditFunctions.Rename | EditFunctions.Delete | EditFunctions.Customize,
                DBParameters = parameters
            };

            string computerName = null;
            string opcServerName = null;
            Helper.ProgIDHelper.SeperateProgID(progID, ref computerName, ref opcServerName);
            node.DBParameters.Add("ComputerName", new DBParameter(computerName));
            node.DBParameters.Add("OpcServerName", new DBParameter(opcServerName));
            node.DBParameters.Add("Browser", new DBParameter(""));
            node.DBParameters.Add("BrowserConfig", new DBParameter(""));
            node.DBParameters.Add("BrowserProperties", new DBParameter(""));
            node.DBParameters.Add("VariableImportConfig", new DBParameter(""));
            return node;
        }
        /// <summary>
        /// Driver channel node: the text is used as given, without CreateChannelName, and only the
        /// four empty browser and import parameters are added.
        /// </summary>
        private Node CreateDrvChannel(string text, string key, DBParameterDictionary parameters)
        {
            if (parameters == null)
                parameters = new DBParameterDictionary();

            Node node = new Node(SystemType, NodeTypes.ChannelDRV, text, key, "Channels")
            {
                Symbol = "ItemChannel",
                Functions = EditFunctions.Rename | EditFunctions.Delete | EditFunctions.Customize,
                DBParameters = parameters
            };
            node.DBParameters.Add("Browser", new DBParameter(""));
            node.DBParameters.Add("BrowserConfig", new DBParameter(""));
            node.DBParameters.Add("BrowserProperties", new DBParameter(""));
            node.DBParameters.Add("VariableImportConfig", new DBParameter(""));
            return node;
        }
        /// <summary>
        /// Plain group node under "Groups" that can be renamed and deleted; AddNode sets its
        /// DBParameters afterwards.
        /// </summary>
        private Node CreateGroup(string name, string key, ConfigurationDictionary parameterConfiguration)
        {
            return new Node(SystemType, NodeTypes.DAGroup, name, key, "Groups")
            {
                Symbol = "ItemGroup",
                Functions = EditFunctions.Rename | EditFunctions.Delete
            };
        }


        /// <summary>
        /// Structure node under "Structures"; unlike a group it can also be customized.
        /// </summary>
        private Node CreateStructure(string name, string key)
        {
            return new Node(SystemType, NodeTypes.DAStructure, name, key, "Structures")
            {
                Symbol = "ItemStructure",
                Functions = EditFunctions.Rename | EditFunctions.Delete | EditFunctions.Customize
            };
        }


        #endregion

	}
}
