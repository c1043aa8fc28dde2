/*
 * Maps the data-access part of an XML project database onto a tree of Node objects and onto
 * EditorTable grids, and writes grid and property edits back into the XML. InitializeGroups builds
 * the tree once from the project document. AddNode, RemoveNode and the private Remove methods
 * change the XML and the tree together. GetParameter/SetParameter, GetSubGroups/SetSubGroups and
 * GetElements/SetElements load a node's properties, child list or item list into an EditorTable
 * and later apply that table's row changes. Each XML change runs between BeginTransaction and
 * EndTransaction; the end call gets false when an exception was caught and true otherwise. Channel
 * and structure names are also kept in step in language text groups, channel-subgroup nodes,
 * channel settings sections and, when initialized, the item language tree.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Data;
using System.Collections.Generic;
using System.Collections;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using MelveLor.Development;
using MelveLor.Development.Services;
using MelveLor.Development.Helper;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Selection.Dialogs.Devices;

namespace MelveLor.PDB.XML
{
    /// <summary>
    /// Data access system of the XML project database.
    /// </summary>
    internal class DataAccessSystem : SystemBase, ISystem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dbConnect">Reference to the DBConnect object for the database connection</param>
        public DataAccessSystem(DBConnectXML dbConnect)
        {
            // The connection is stored before the resource helper is built, because the helper
            // takes its LCID from the connection's project info. Every caption and default name
            // later read through _resTexts therefore comes out in the project language, not the
            // language of the running process.
            _dbConnect = dbConnect;
            _resTexts = new ResourceHelper("Resources.DataAccess", this._dbConnect.ProjectInfo.LCID);

            // The root node's key is ROOTNODE_KEY. Every top-level node added in InitializeGroups
            // names this key as its parent, so all branches of the data-access tree hang from this
            // one node. Its caption is the MainNode resource text.
            _systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            _systemRoot.Symbol = "ItemCommunication closed";
            _systemRoot.SymbolSelected = "ItemCommunication open";
        }

        /// <summary>
        /// Defines the system type
        /// </summary>
        public override SystemTypes SystemType
        {
            get
            {
                // This value is passed as the system type of every node this class creates and of
                // every NodeEventArgs it raises, except the language-tree nodes and events, which
                // use SystemTypes.ItemLanguage.
                return SystemTypes.DataAccess;
            }
        }

        /// <summary>
        /// Get the defined data access system nodes
        /// </summary>
        public override void InitializeGroups()
        {
            // AddNode and RemoveNode call this method first, so the guard makes sure the tree and
            // its key counters are built only on the first call. The flag is set only at the end,
            // after both sections have run.
            if (_initialized == true)
                return;

            #region Channels
            // Channels, internal variables, groups, unit classes and structures are built for
            // every project type except ObjectServer, while the multiplexer section below is
            // skipped only for Runtime. An ObjectServer project therefore shows only multiplexers,
            // a Runtime project everything except multiplexers, and any other project type shows
            // both sections.
            if (_dbConnect.ProjectInfo.ProjectType != ProjectTypes.ObjectServer)
            {
                // Add Channels main node
                Node channelsNode = new Node(this.SystemType,
                                             NodeTypes.Channels,
                                             _resTexts.GetText("DefinitionNode.Channels"),
                                             "Channels",
                                             ROOTNODE_KEY);
                // The fifth constructor argument is the parent key. This node hangs under the
                // root, and its own key, the string 'Channels', is what every channel node and the
                // internal-variables node give as their parent. EditFunctions.Add lets the user
                // create channels from here.
                channelsNode.Symbol = "ItemChannels closed";
                channelsNode.SymbolSelected = "ItemChannels open";
                channelsNode.Functions = EditFunctions.Add;
                _systemRoot.AddSubNode(channelsNode);

                // Internal variables hang under the Channels node rather than the root and only
                // allow Paste. No XML element is read for this node here; its items are loaded by
                // GetInternalVars when the grid is opened.
                Node internVarsNode = new Node(this.SystemType,
                                               NodeTypes.InternVars,
                                               _resTexts.GetText("DefinitionNode.InternalVars"),
                                               "InternalVars",
                                               "Channels");
                internVarsNode.Symbol = "ItemClientIntern closed";
                internVarsNode.SymbolSelected = "ItemClientIntern open";
                internVarsNode.Functions = EditFunctions.Paste;
                _systemRoot.AddSubNode(internVarsNode);

                // Add Groups main node
                Node grpsNode = new Node(this.SystemType,
                                         NodeTypes.Groups,
                                         _resTexts.GetText("DefinitionNode.Groups"),
                                         "Groups",
                                         ROOTNODE_KEY);
                // Groups sits under the root with the key 'Groups'. AddChannelNode,
                // RemoveChannelNode, UpdateChannelNode and SetParameter look this key up in
                // FlatNodes to walk every group when a channel is added, removed or renamed.
                grpsNode.Symbol = "ItemGroups closed";
                grpsNode.SymbolSelected = "ItemGroups open";
                grpsNode.Functions = EditFunctions.Add;
                _systemRoot.AddSubNode(grpsNode);

                // Add the UnitClasses main node
                Node unitClassesNode = new Node(this.SystemType,
                                                NodeTypes.UnitClasses,
                                                _resTexts.GetText("DefinitionNode.UnitClasses"),
                                                "UnitClasses",
                                                ROOTNODE_KEY);
                // The UnitClasses node gets no edit functions of its own; only its two children
                // below allow Add, so a new unit class is always created either under the process
                // (VD) branch or under the display (LD) branch.
                unitClassesNode.Symbol = "ItemUnitClasses closed";
                unitClassesNode.SymbolSelected = "ItemUnitClasses open";
                _systemRoot.AddSubNode(unitClassesNode);

                // Add the Process UnitClasses main node
                Node unitClassesVDNode = new Node(this.SystemType,
                                                  NodeTypes.UnitClassesVD,
                                                  _resTexts.GetText("DefinitionNode.UnitClassesVD"),
                                                  "UnitClassesVD",
                                                  "UnitClasses");
                // The key 'UnitClassesVD' is the parent key of every UnitClassVD node. AddNode
                // checks this node's type to decide that a new class goes under the Process XML
                // element.
                unitClassesVDNode.Symbol = "ItemUnitClasses closed";
                unitClassesVDNode.SymbolSelected = "ItemUnitClasses open";
                unitClassesVDNode.Functions = EditFunctions.Add;
                _systemRoot.AddSubNode(unitClassesVDNode);

                // Add the Display UnitClasses main node
                Node unitClassesLDNode = new Node(this.SystemType,
                                                  NodeTypes.UnitClassesLD,
                                                  _resTexts.GetText("DefinitionNode.UnitClassesLD"),
                                                  "UnitClassesLD",
                                                  "UnitClasses");
                // Display unit classes mirror the process branch. AddNode tells the two apart by
                // node type and writes new display classes under the Display element with an extra
                // Switch attribute.
                unitClassesLDNode.Symbol = "ItemUnitClasses closed";
                unitClassesLDNode.SymbolSelected = "ItemUnitClasses open";
                unitClassesLDNode.Functions = EditFunctions.Add;
                _systemRoot.AddSubNode(unitClassesLDNode);

                // Add Structures main node
                Node structsNode = new Node(this.SystemType,
                                            NodeTypes.Structure,
                                            _resTexts.GetText("DefinitionNode.Structures"),
                                            "Structures",
                                            ROOTNODE_KEY);
                // Structures hangs under the root with key 'Structures'. When the user adds a
                // structure, AddNode is reached with this node's type, NodeTypes.Structure, which
                // selects the structure case there.
                structsNode.Symbol = "ItemStructures closed";
                structsNode.SymbolSelected = "ItemStructures open";
                structsNode.Functions = EditFunctions.Add;
                _systemRoot.AddSubNode(structsNode);

                // Maps channel attribute names to the .NET type they are read as. The same table
                // is passed to ReadParameters here, in AddChannelNode, in GetChannels and in
                // GetParameter, so a new boolean channel attribute must be listed here to be typed
                // the same way everywhere. It is created only in this section, so those methods
                // depend on InitializeGroups having run in a non-ObjectServer project.
                this._specialChannelTypes = new Hashtable();
                this._specialChannelTypes.Add("On", typeof(bool));
                this._specialChannelTypes.Add("ManageOPCconfig", typeof(bool));
                this._specialChannelTypes.Add("IgnoreBadQualityValues", typeof(bool));
                this._specialChannelTypes.Add("SampleInactiveItems", typeof(bool));

                // for all existing channels
                XmlNodeList channelsChildList =
                    _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::ItemSystem/child::Extern/child::Channels/child::Channel",
                                                     _dbConnect.NamespaceManager);
                // Each Channel element becomes one tree node. The caption joins the Name and
                // ProgID attributes with a colon, e.g. Name 'PLC1' and ProgID 'Srv.1' give
                // 'PLC1:Srv.1'. The key uses the post-incremented counter, so the first channel is
                // 'Channel0' and the next 'Channel1'.
                foreach (XmlNode channelNodesChild in channelsChildList)
                {
                    string sChannelText = channelNodesChild.Attributes["Name"].Value + ":" +
                                          channelNodesChild.Attributes["ProgID"].Value;
                    string sChannelKey = "Channel" + _channelID++.ToString();

                    Node channelNode;
                    // The Type attribute picks the node kind: an empty value gives an OPC channel,
                    // 'OPCUA' an OPC UA channel, and any other value a driver channel.
                    // GetSubGroups uses the same three-way rule for its numeric Type column, and
                    // AddChannelNode and SetChannelsDataTable write the reverse mapping.
                    if (channelNodesChild.Attributes["Type"].Value == "")
                    {
                        // OPC
                        channelNode = new Node(this.SystemType,
                                               NodeTypes.Channel,
                                               sChannelText,
                                               sChannelKey,
                                               "Channels");
                        channelNode.Symbol = "ItemChannel";
                        channelNode.Functions = EditFunctions.Copy |
                                                EditFunctions.Paste |
                                                EditFunctions.PasteIntoNewRow;
                        // TranslationBaseName is the prefix for the parameter captions. OPC and
                        // driver channels share the 'ChannelOPC.Parameter' prefix, while OPC UA
                        // channels use 'ChannelOPCUA.Parameter'.
                        channelNode.DBParameters.TranslationBaseName = "ChannelOPC.Parameter";
                        XMLHelper.ReadParameters(channelNode.DBParameters, channelNodesChild.CreateNavigator(), this._specialChannelTypes);
                        // The four browser parameters are not read from the channel element. They
                        // are added empty so every channel node has these keys. GetChannels,
                        // GetParameter, UpdateChannelNode and SetParameter read and write their
                        // values through the channel's project settings section.
                        channelNode.DBParameters.Add("NamespaceFilter", new DBParameter(""));
                        channelNode.DBParameters.Add("Browser", new DBParameter(""));
                        channelNode.DBParameters.Add("BrowserConfig", new DBParameter(""));
                        channelNode.DBParameters.Add("BrowserProperties", new DBParameter(""));
                        _systemRoot.AddSubNode(channelNode);
                    }
                    else if (channelNodesChild.Attributes["Type"].Value == "OPCUA")
                    {
                        // OPCUA
                        channelNode = new Node(this.SystemType,
                                               NodeTypes.ChannelOPCUA,
                                               sChannelText,
                                               sChannelKey,
                                               "Channels");
                        channelNode.Symbol = "ItemChannel";
                        channelNode.Functions = EditFunctions.Copy |
                                                EditFunctions.Paste |
                                                EditFunctions.PasteIntoNewRow;
                        channelNode.DBParameters.TranslationBaseName = "ChannelOPCUA.Parameter";
                        XMLHelper.ReadParameters(channelNode.DBParameters, channelNodesChild.CreateNavigator(), this._specialChannelTypes);
                        channelNode.DBParameters.Add("NamespaceFilter", new DBParameter(""));
                        channelNode.DBParameters.Add("Browser", new DBParameter(""));
                        channelNode.DBParameters.Add("BrowserConfig", new DBParameter(""));
                        channelNode.DBParameters.Add("BrowserProperties", new DBParameter(""));
                        _systemRoot.AddSubNode(channelNode);
                    }
                    else
                    {
                        // Driver
                        channelNode = new Node(this.SystemType,
                                               NodeTypes.ChannelDRV,
                                               sChannelText,
                                               sChannelKey,
                                               "Channels");
                        // Driver channels get Paste and PasteIntoNewRow but not Copy, unlike the
                        // OPC and OPC UA branches above.
                        channelNode.Symbol = "ItemChannel";
                        channelNode.Functions = EditFunctions.Paste |
                                                EditFunctions.PasteIntoNewRow;
                        channelNode.DBParameters.TranslationBaseName = "ChannelOPC.Parameter";
                        XMLHelper.ReadParameters(channelNode.DBParameters, channelNodesChild.CreateNavigator(), this._specialChannelTypes);
                        channelNode.DBParameters.Add("NamespaceFilter", new DBParameter(""));
                        channelNode.DBParameters.Add("Browser", new DBParameter(""));
                        channelNode.DBParameters.Add("BrowserConfig", new DBParameter(""));
                        channelNode.DBParameters.Add("BrowserProperties", new DBParameter(""));
                        _systemRoot.AddSubNode(channelNode);
                    }
                }

                // Group attributes with their read type: UpdateRate and TimeBias as Int32,
                // PercentDeadband as float, and On, AsyncWrite and AsyncRead as bool. AddNode and
                // GetGroups reuse this table, so both depend on this section having run first.
                this._specialGroupTypes = new Hashtable();
                this._specialGroupTypes.Add("UpdateRate", typeof(Int32));
                this._specialGroupTypes.Add("On", typeof(bool));
                this._specialGroupTypes.Add("AsyncWrite", typeof(bool));
                this._specialGroupTypes.Add("AsyncRead", typeof(bool));
                this._specialGroupTypes.Add("PercentDeadband", typeof(float));
                this._specialGroupTypes.Add("TimeBias", typeof(int));

                // read all groups
                XmlNodeList grpsChildList =
                    _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::ItemSystem/child::Groups/child::Group",
                                                     _dbConnect.NamespaceManager);
                // Each Group element becomes a node under 'Groups', keyed 'Group' plus the group
                // counter, e.g. 'Group0' for the first.
                foreach (XmlNode grpNodesChild in grpsChildList)
                {
                    string sGroupText = grpNodesChild.Attributes["Name"].Value;
                    string sGroupKey = "Group" + _groupID++.ToString();

                    Node grpNode = new Node(this.SystemType,
                                            NodeTypes.Group,
                                            sGroupText,
                                            sGroupKey,
                                            "Groups");
                    grpNode.Symbol = "ItemGroup";
                    grpNode.Functions = EditFunctions.Paste |
                                        EditFunctions.PasteIntoNewRow;
                    // Only the group named exactly 'Standard' loses PasteIntoNewRow. RemoveGroup
                    // refuses to delete a group with this name as well.
                    if (grpNodesChild.Attributes["Name"].Value == "Standard")
                    {
                        // 'Standard' group cannot be deleted
                        grpNode.Functions = EditFunctions.Paste;
                    }
                    grpNode.DBParameters.TranslationBaseName = "Group.Parameter";
                    XMLHelper.ReadParameters(grpNode.DBParameters, grpNodesChild.CreateNavigator(), this._specialGroupTypes);
                    _systemRoot.AddSubNode(grpNode);

                    // For every group the channel list read above is walked again, adding one
                    // ChannelSubGroup node per channel under that group. The count is groups times
                    // channels: two groups and three channels give six nodes keyed
                    // ChannelSubGroup0 to ChannelSubGroup5. Each stores ChannelName and GroupName,
                    // the pair that GetSubGroupVars, RemoveChannelNode and UpdateChannelNode use
                    // to find it.
                    foreach (XmlNode channelNodesChild in channelsChildList)
                    {
                        string sChannelText = channelNodesChild.Attributes["Name"].Value + ":" +
                                              channelNodesChild.Attributes["ProgID"].Value;
                        string sChannelKey = "ChannelSubGroup" + _channelSubGroupID++.ToString();

                        Node evgSubNode = new Node(this.SystemType,
                                                   NodeTypes.ChannelSubGroup,
                                                   sChannelText,
                                                   sChannelKey,
                                                   sGroupKey);
                        evgSubNode.Symbol = "ItemGroup";
                        evgSubNode.DBParameters.Add("ChannelName", new DBParameter(channelNodesChild.Attributes["Name"].Value));
                        evgSubNode.DBParameters.Add("GroupName", new DBParameter(grpNodesChild.Attributes["Name"].Value));
                        _systemRoot.AddSubNode(evgSubNode);
                    }
                }

                #region UnitClasses
                // read all Process UnitClasses (UnitClassesVD)
                XmlNodeList unitClassesVDList =
                    _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/child::Process/child::UnitClass",
                                                     _dbConnect.NamespaceManager);
                // Process unit classes become UnitClassVD nodes keyed 'UnitClassVD' plus their own
                // counter. ReadParameters is given null instead of a special-type table for them.
                foreach (XmlNode unitClassChild in unitClassesVDList)
                {
                    string sUnitClassText = unitClassChild.Attributes["Name"].Value;
                    string sUnitClassKey = "UnitClassVD" + _vdUnitClassID++.ToString();

                    Node unitClassVDNode = new Node(this.SystemType,
                                                    NodeTypes.UnitClassVD,
                                                    sUnitClassText,
                                                    sUnitClassKey,
                                                    "UnitClassesVD");
                    unitClassVDNode.Symbol = "ItemUnitClass";
                    unitClassVDNode.Functions = EditFunctions.Paste |
                                                EditFunctions.PasteIntoNewRow;
                    unitClassVDNode.DBParameters.TranslationBaseName = "UnitClassVD.Parameter";
                    XMLHelper.ReadParameters(unitClassVDNode.DBParameters, unitClassChild.CreateNavigator(), null);
                    _systemRoot.AddSubNode(unitClassVDNode);
                }

                // read all Display UnitClasses (UnitClassesLD)
                XmlNodeList unitClassesLDList =
                    _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/child::Display/child::UnitClass",
                                                     _dbConnect.NamespaceManager);
                // Display unit classes are read the same way from the Display element, keyed
                // 'UnitClassLD' plus a separate counter. Both kinds share the
                // 'UnitClassVD.Parameter' translation prefix.
                foreach (XmlNode unitClassChild in unitClassesLDList)
                {
                    string sUnitClassText = unitClassChild.Attributes["Name"].Value;
                    string sUnitClassKey = "UnitClassLD" + _ldUnitClassID++.ToString();

                    Node unitClassLDNode = new Node(this.SystemType,
                                                    NodeTypes.UnitClassLD,
                                                    sUnitClassText,
                                                    sUnitClassKey,
                                                    "UnitClassesLD");
                    unitClassLDNode.Symbol = "ItemUnitClass";
                    unitClassLDNode.Functions = EditFunctions.Paste |
                                                EditFunctions.PasteIntoNewRow;
                    unitClassLDNode.DBParameters.TranslationBaseName = "UnitClassVD.Parameter";
                    XMLHelper.ReadParameters(unitClassLDNode.DBParameters, unitClassChild.CreateNavigator(), null);
                    _systemRoot.AddSubNode(unitClassLDNode);
                }
                #endregion

                #region Structures
                // for all existing structures
                string sStructPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Structures";
                string sStructTextPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ItemSystem']" +
                                         "/child::Groups/child::Group[@Name='Structures']";
                // The Structures element and the language text group for structures are both
                // ensured before the list is read. AddNode and the structure text paths used later
                // build on these two paths.
                XMLHelper.SelectSingleNodeCreate(_dbConnect.ProjectDB, sStructPath);
                XMLHelper.SelectSingleNodeCreate(_dbConnect.ProjectDB, sStructTextPath);

                XmlNodeList structsChildList = _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::ItemSystem/child::Structures/child::Structure",
                                                                                  _dbConnect.NamespaceManager);
                // Structure nodes carry only a Name parameter instead of the full attribute set;
                // GetParameter rereads the Structure element when its properties are shown. The
                // key is 'Structure' plus the counter, concatenated directly as an int, which
                // gives the same text as calling ToString.
                foreach (XmlNode structNodesChild in structsChildList)
                {
                    string sStructText = structNodesChild.Attributes["Name"].Value;
                    string sStructKey = "Structure" + _structureID++;

                    Node structNode = new Node(this.SystemType,
                                               NodeTypes.StructDef,
                                               sStructText,
                                               sStructKey,
                                               "Structures");
                    structNode.Symbol = "ItemStructure";
                    structNode.Functions = EditFunctions.Paste |
                                           EditFunctions.PasteIntoNewRow;
                    structNode.DBParameters.Add("Name", new DBParameter(sStructText));
                    _systemRoot.AddSubNode(structNode);
                }
                #endregion
            }
            #endregion

            #region Multiplexers
            // this part has to be accessible in ObjectServer for the Alarm messages attributes
            if (_dbConnect.ProjectInfo.ProjectType != ProjectTypes.Runtime)
            {
                // Add the Multiplexers main node
                Node multiplexersNode = new Node(this.SystemType,
                                                 NodeTypes.Multiplexers,
                                                 _resTexts.GetText("DefinitionNode.Multiplexer"),
                                                 "Multiplexers",
                                                 ROOTNODE_KEY);
                // Multiplexers hang directly under the root and allow Add. AddNode's Multiplexers
                // case creates both the XML element and the child node under this key.
                multiplexersNode.Symbol = "ItemMultiplexers closed";
                multiplexersNode.SymbolSelected = "ItemMultiplexers open";
                multiplexersNode.Functions = EditFunctions.Add;
                _systemRoot.AddSubNode(multiplexersNode);

                // Add the 'Multiplexer Configuration' node
                string sMultiplexerConfText = _resTexts.GetText("DefinitionNode.MultiplexerConfiguration");
                // A single fixed child keyed 'MultiplexerConfiguration' with no edit functions.
                // GetParameter and SetParameter treat it as one row holding the default state of
                // every multiplexer at once.
                Node multiplexerConfigNode = new Node(this.SystemType,
                                                      NodeTypes.MultiplexerConfig,
                                                      sMultiplexerConfText,
                                                      "MultiplexerConfiguration",
                                                      "Multiplexers");
                multiplexerConfigNode.Symbol = "ItemMultiplexerConfiguration";
                _systemRoot.AddSubNode(multiplexerConfigNode);

                // read all multiplexers
                XmlNodeList multiplexersChildList =
                    _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::ItemSystem/child::Multiplexers/child::Multiplexer",
                                                     _dbConnect.NamespaceManager);
                // Each Multiplexer element becomes a node keyed 'Multiplexer' plus its counter
                // and, like structures, keeps only its Name as a parameter.
                foreach (XmlNode multiplexerNodesChild in multiplexersChildList)
                {
                    string sMultiplexerText = multiplexerNodesChild.Attributes["Name"].Value;
                    string sMultiplexerKey = "Multiplexer" + _multiplexerID++.ToString();

                    Node multiplexerNode = new Node(this.SystemType,
                                                    NodeTypes.Multiplexer,
                                                    sMultiplexerText,
                                                    sMultiplexerKey,
                                                    "Multiplexers");
                    multiplexerNode.Symbol = "ItemMultiplexer";
                    multiplexerNode.Functions = EditFunctions.Paste |
                                                EditFunctions.PasteIntoNewRow;
                    multiplexerNode.DBParameters.Add("Name", new DBParameter(sMultiplexerText));
                    _systemRoot.AddSubNode(multiplexerNode);
                }
            }
            #endregion

            // Set only after both sections have run; AddNode and RemoveNode check it to skip the
            // rebuild.
            _initialized = true;
        }

        #region private methods

        /// <summary>
        /// Applies the row changes of the channel grid built by GetSubGroups. Deleted rows remove
        /// the matching channel, modified rows copy their values onto the matching node and write
        /// them through UpdateChannelNode, and added rows create a channel with AddChannelNode and
        /// then update it the same way. The changes are accepted at the end whatever happened to
        /// each row.
        /// </summary>
        private void SetChannelsDataTable(EditorTable editorTable)
        {
            // Main Channel Node entries.
            DataTable changes = editorTable.GetChanges();
            // GetChanges returns null when no row changed; then only the final AcceptChanges runs.
            if (changes != null)
            {
                // The Type of a deleted row is read from the Original version, because a deleted
                // DataRow's current values cannot be read. Rows whose type is InternDefinition are
                // skipped, so they never add, update or delete a channel.
                foreach (DataRow dataRow in changes.Rows)
                {
                    // get the type of the changed/deleted datarow
                    int channelType = dataRow.RowState == DataRowState.Deleted ? (int)dataRow["Type", DataRowVersion.Original] : (int)dataRow["Type"];

                    // Skip rows without a defined channel type
                    if (channelType == (int)ChannelTypes.InternDefinition)
                        continue;

                    switch (dataRow.RowState)
                    {
                        case DataRowState.Deleted:

                            Node foundChannelNode = null;
                            // The channel node is found by comparing its Name parameter with the
                            // row's original Name. Only the three channel node kinds under
                            // 'Channels' are considered, so the internal-variables child is passed
                            // over.
                            foreach (Node channel in _systemRoot.FlatNodes["Channels"].Children)
                            {
                                if (channel.NodeType == NodeTypes.Channel ||
                                    channel.NodeType == NodeTypes.ChannelOPCUA ||
                                    channel.NodeType == NodeTypes.ChannelDRV)
                                {
                                    if (object.Equals(channel.DBParameters["Name"].Value, dataRow["Name", DataRowVersion.Original]))
                                    {
                                        foundChannelNode = channel;
                                        break;
                                    }
                                }
                            }
                            // A row whose name matches no channel node is skipped without error.
                            // Otherwise RemoveChannelNode runs with withEvent true, so the tree
                            // handler also hears about the channel node itself before it goes.
                            if (foundChannelNode == null)
                            {
                                continue;
                            }

                            // Delete 'Channel' and 'Group' from MainDataAccess
                            RemoveChannelNode(foundChannelNode, true);
                            break;

                        case DataRowState.Modified:

                            // OPC, OPC UA and driver channels are matched here; a row without a
                            // matching node is skipped.
                            Node channelNode = null;
                            // Matching again uses the original name: a row whose Name was edited
                            // still finds its node, which at this point still carries the old
                            // name.
                            foreach (Node channel in _systemRoot.FlatNodes["Channels"].Children)
                            {
                                if (channel.NodeType == NodeTypes.Channel ||
                                    channel.NodeType == NodeTypes.ChannelOPCUA ||
                                    channel.NodeType == NodeTypes.ChannelDRV)
                                {
                                    if (object.Equals(channel.DBParameters["Name"].Value, dataRow["Name", DataRowVersion.Original]))
                                    {
                                        channelNode = channel;
                                        break;
                                    }
                                }
                            }
                            if (channelNode == null)
                            {
                                continue;
                            }

                            // Update channel parameters
                            List<string> names = new List<string>();
                            // Only node parameters that are also grid columns are copied; their
                            // names are collected first and copied in a second loop. Parameters
                            // with no matching column, such as ones the grid does not show, keep
                            // their current values.
                            foreach (string name in channelNode.DBParameters.Keys)
                            {
                                if (editorTable.Columns.Contains(name))
                                    names.Add(name);
                            }
                            foreach (string name in names)
                            {
                                channelNode.DBParameters[name].Value = dataRow[name];
                            }
                            // UpdateChannelNode writes the copied values to the XML element and
                            // carries a rename through to settings, language groups, subgroup
                            // captions and the language tree. It finds the element by Name's
                            // OriginalValue while Name is marked changed.
                            this.UpdateChannelNode(channelNode);

                            // AfterNodeUpdated is raised for the channel node only after the XML
                            // write has run.
                            NodeEventArgs nodeEvent = new NodeEventArgs(this.SystemType, channelNode.Key);
                            OnAfterNodeUpdated(nodeEvent);

                            break;

                        case DataRowState.Added:

                            // sType is the text column from which GetSubGroups derives the numeric
                            // Type. It is set from the chosen type before the node is created:
                            // Driver becomes 'Driver', VWOPCUA becomes 'OPCUA', and any other type
                            // leaves sType as the grid had it.
                            if (channelType == (int)ChannelTypes.Driver)
                                dataRow["sType"] = "Driver";
                            else if (channelType == (int)ChannelTypes.VWOPCUA)
                                dataRow["sType"] = "OPCUA";

                            // AddChannelNode creates the element under a generated name. The row's
                            // values, including the Name typed in the grid, are then copied onto
                            // the new node and written through UpdateChannelNode, which looks the
                            // element up under the generated original name and renames it. A null
                            // return skips the row and raises no event.
                            Node addedChannelNode = this.AddChannelNode(channelType);
                            if (addedChannelNode != null)
                            {
                                // Update channel parameters
                                List<string> addedNames = new List<string>();
                                foreach (string name in addedChannelNode.DBParameters.Keys)
                                {
                                    if (editorTable.Columns.Contains(name))
                                        addedNames.Add(name);
                                }
                                foreach (string name in addedNames)
                                {
                                    addedChannelNode.DBParameters[name].Value = dataRow[name];
                                }
                                this.UpdateChannelNode(addedChannelNode);

                                NodeEventArgs addedNodeEvent = new NodeEventArgs(this.SystemType, addedChannelNode.Key);
                                OnAfterNodeAdded(addedNodeEvent);
                            }

                            break;
                    }
                }
            }

            // Accepting marks every row unchanged, so the same edits are not applied a second time
            // on the next save.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Sets the values of the given editor table as subnodes of the node
        /// </summary>
        /// <param name="node">Parent node</param>
        /// <param name="groups">Editor table containing the data</param>
        /// <param name="remNodeDele">A delegate which cause removing a subnode from node</param>
        private void SetSubGroups(Node node, EditorTable groups, RemoveNodeDelegate remNodeDele)
        {
            // A null table is ignored, including the final AcceptChanges. Rows are matched to
            // child nodes of the given parent by their original Name through FindChildNodeByName.
            if (groups != null)
            {
                DataTable changes = groups.GetChanges();
                if (changes != null)
                {
                    foreach (DataRow dataRow in changes.Rows)
                    {
                        switch (dataRow.RowState)
                        {
                            case DataRowState.Deleted:

                                // Deleted rows go to the delegate the caller chose (RemoveGroup,
                                // RemoveUnitClass, RemoveMultiplexer or RemoveStructure) with
                                // withEvent true, so the tree handler is told before the node is
                                // removed.
                                Node deletedNode = _dbConnect.FindChildNodeByName(node, (string)dataRow["Name", DataRowVersion.Original]);
                                remNodeDele(deletedNode, true);

                                break;
                            case DataRowState.Modified:

                                Node modifiedNode = _dbConnect.FindChildNodeByName(node, (string)dataRow["Name", DataRowVersion.Original]);
                                // Modified rows go through the node's own one-row parameter table,
                                // so renames, duplicate checks and reference updates in
                                // SetParameter apply exactly as for an edit made on the property
                                // page.
                                EditorTable parameter = GetParameter(modifiedNode);
                                // get the row of the parameter table
                                DataRow modifiedRow = parameter.Rows[0];
                                // copy the values from the editor table to the parameter table
                                foreach (DataColumn column in changes.Columns)
                                {
                                    string columnName = column.ColumnName;
                                    ConfigurationEntry entry = parameter.Configuration[columnName];
                                    // A column is copied when the parameter configuration has no
                                    // entry for it, when the entry is visible, when the column is
                                    // ParamNames, or when the entry has a clipboard name.
                                    // Invisible entries without a clipboard name keep the value
                                    // just loaded from XML. The null test comes first, so the
                                    // other tests never read a missing entry.
                                    if ((entry == null) || (entry.Visible) || (columnName == "ParamNames") || (entry.ClipboardName != null))
                                    {
                                        modifiedRow[columnName] = dataRow[column];
                                    }
                                }
                                // set the parameter table
                                SetParameter(modifiedNode, parameter);
                                OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, modifiedNode.Key));

                                break;

                            case DataRowState.Added:

                                // AddNode creates the XML element and tree node under this parent
                                // with a generated name. The new row's values, including the name
                                // typed in the grid, are then written through SetParameter like an
                                // edit. A null result from AddNode skips the row without an event.
                                Node addedNode = this.AddNode(node.Key);
                                if (addedNode != null)
                                {
                                    EditorTable addParamTable = GetParameter(addedNode);
                                    // get the row of the parameter table
                                    DataRow addRow = addParamTable.Rows[0];
                                    // copy the values from the editor table to the parameter table
                                    foreach (DataColumn column in changes.Columns)
                                    {
                                        string columnName = column.ColumnName;
                                        ConfigurationEntry entry = addParamTable.Configuration[columnName];
                                        if ((entry == null) || (entry.Visible) || (columnName == "ParamNames") || (entry.ClipboardName != null))
                                        {
                                            addRow[columnName] = dataRow[column];
                                        }
                                    }
                                    // set the parameter table
                                    SetParameter(addedNode, addParamTable);
                                    OnAfterNodeAdded(new NodeEventArgs(this.SystemType, addedNode.Key));
                                }

                                break;
                        }
                    }
                }
                // Accepted whether or not each row succeeded, so rows that were skipped or failed
                // are not retried on the next call.
                groups.AcceptChanges();
            }
        }

        #endregion

        /// <summary>
        /// Adds a new definition node and updates the control tree. But the properties
        /// of the new nodes are still unchanged.
        /// </summary>
        /// <param name="parentkey">Key of the parent node</param>
        /// <returns></returns>
        public override Node AddNode(string parentkey)
        {
            // AddNode may be called before the tree is built; initializing first makes sure the
            // parent lookup, the special-type tables and the key counters are ready.
            if (!_initialized)
            {
                this.InitializeGroups();
            }
            Node newNode = null;
            // The parent is looked up by key in the flat index, and its node type decides what is
            // created. Parent types other than Groups, UnitClassesVD, UnitClassesLD, Multiplexers
            // and Structure fall through the switch, and null is returned.
            Node parentNode = _systemRoot.FlatNodes[parentkey];

            string sPath = null;
            string sTextPath = null;

            switch (parentNode.NodeType)
            {
                case NodeTypes.Groups:

                    // The transaction is opened on ItemSystem, the element that GgfCreateNode is
                    // given as parent for the 'Groups' element.
                    sPath = "/child::MelveLorProjectFile/child::ItemSystem";

                    _dbConnect.BeginTransaction(sPath);
                    try
                    {
                        _dbConnect.GgfCreateNode(sPath, "Groups");
                        // The new name comes from CreateNewGroupName, given the localized
                        // 'Group.New' text and the XPath of the existing Groups element.
                        string newGroupName = _dbConnect.CreateNewGroupName(_resTexts.GetText("Group.New"),
                            sPath + "/child::Groups");

                        // The element is created in the connection's namespace, given only a Name
                        // attribute and appended under Groups before validation runs.
                        XmlElement groupElement = _dbConnect.ProjectDB.CreateElement("Group", _dbConnect.NameSpace);
                        groupElement.SetAttribute("Name", newGroupName);
                        _dbConnect.ProjectDB.SelectSingleNode(sPath + "/child::Groups",
                                                              _dbConnect.NamespaceManager).AppendChild(groupElement);
                        // Validation runs after the element is appended and before the tree node
                        // is built, so if it throws, the catch below returns null and no node for
                        // the group reaches the tree.
                        _dbConnect.XmlDBManger.ValidateSubNode(sPath, null);

                        string sGroupText = newGroupName;
                        string sGroupKey = "Group" + _groupID++.ToString();

                        newNode = new Node(this.SystemType,
                                           NodeTypes.Group,
                                           sGroupText,
                                           sGroupKey,
                                           "Groups");
                        newNode.Symbol = "ItemGroup";
                        newNode.Functions = EditFunctions.Paste |
                                            EditFunctions.PasteIntoNewRow;
                        newNode.DBParameters.TranslationBaseName = "Group.Parameter";
                        // Parameters are read back from the new element with the group
                        // special-type table, which InitializeGroups creates; this is one reason
                        // the method initializes first.
                        XMLHelper.ReadParameters(newNode.DBParameters, groupElement.CreateNavigator(), this._specialGroupTypes);
                        _systemRoot.AddSubNode(newNode);

                        // for all existing channels insert a new ChannelSubGroup node
                        XmlNodeList channelsChildList = _dbConnect.ProjectDB.SelectNodes(
                            "/child::MelveLorProjectFile/child::ItemSystem/child::Extern/child::Channels/child::Channel",
                            _dbConnect.NamespaceManager);
                        // A new group needs one ChannelSubGroup node per existing channel,
                        // matching what InitializeGroups builds, so that GetSubGroupVars can list
                        // each channel's items in this group. No events are raised for these
                        // children here.
                        foreach (XmlNode channelNodesChild in channelsChildList)
                        {
                            string sChannelText = channelNodesChild.Attributes["Name"].Value + ":" +
                                                  channelNodesChild.Attributes["ProgID"].Value;
                            string sChannelKey = "ChannelSubGroup" + _channelSubGroupID++.ToString();

                            Node channelSubNode = new Node(this.SystemType,
                                                           NodeTypes.ChannelSubGroup,
                                                           sChannelText,
                                                           sChannelKey,
                                                           sGroupKey);
                            channelSubNode.Symbol = "ItemGroup";
                            channelSubNode.DBParameters.Add("ChannelName", new DBParameter(channelNodesChild.Attributes["Name"].Value));
                            channelSubNode.DBParameters.Add("GroupName", new DBParameter(groupElement.Attributes["Name"].Value));
                            // Add node to display
                            _systemRoot.AddSubNode(channelSubNode);
                        }
                    }
                    catch (Exception)
                    {
                        // On any exception the transaction ends with false and the caller gets
                        // null, which the private SetSubGroups treats as 'skip this row'.
                        _dbConnect.EndTransaction(sPath, false);
                        return null;
                    }
                    _dbConnect.EndTransaction(sPath, true);

                    break;

                case NodeTypes.UnitClassesVD:
                case NodeTypes.UnitClassesLD:

                    // The parent type picks the XML branch: UnitClassesVD writes under Process,
                    // UnitClassesLD under Display.
                    sPath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/child::" +
                            (parentNode.NodeType == NodeTypes.UnitClassesVD ? "Process" : "Display");

                    _dbConnect.BeginTransaction(sPath);
                    try
                    {
                        // The name is generated with every child of UnitClasses in scope, so both
                        // the Process and the Display branch are considered. SetParameter's
                        // duplicate check likewise searches both branches, treating unit class
                        // names as one shared set.
                        string sUnitClassXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/child::*";
                        string newUnitClassName = _dbConnect.CreateNewGroupName(_resTexts.GetText("UnitClass.New"), sUnitClassXPath);

                        XmlElement unitClassElement = _dbConnect.ProjectDB.CreateElement("UnitClass", _dbConnect.NameSpace);
                        unitClassElement.SetAttribute("Name", newUnitClassName);
                        // Display classes get a Switch attribute holding the default language LCID
                        // as text; process classes get none here. GetSubGroups uses the same LCID
                        // as the grid default for this column.
                        if (parentNode.NodeType == NodeTypes.UnitClassesLD)
                        {
                            // set the LCID of the default language
                            unitClassElement.SetAttribute("Switch", _dbConnect.DefaultLanguageLCID.ToString());
                        }
                        _dbConnect.ProjectDB.SelectSingleNode(sPath,
                                                              _dbConnect.NamespaceManager).AppendChild(unitClassElement);
                        _dbConnect.XmlDBManger.ValidateSubNode(sPath, null);

                        string sUnitClassText = newUnitClassName;
                        string sUnitClassKey = null;
                        // Each kind keeps its own key prefix and counter, so 'UnitClassVD0' and
                        // 'UnitClassLD0' can both exist.
                        if (parentNode.NodeType == NodeTypes.UnitClassesVD)
                        {
                            sUnitClassKey = "UnitClassVD" + _vdUnitClassID++.ToString();

                            newNode = new Node(this.SystemType,
                                               NodeTypes.UnitClassVD,
                                               sUnitClassText,
                                               sUnitClassKey,
                                               "UnitClassesVD");
                        }
                        else
                        {
                            sUnitClassKey = "UnitClassLD" + _ldUnitClassID++.ToString();

                            newNode = new Node(this.SystemType,
                                               NodeTypes.UnitClassLD,
                                               sUnitClassText,
                                               sUnitClassKey,
                                               "UnitClassesLD");
                        }
                        newNode.Symbol = "ItemUnitClass";
                        newNode.Functions = EditFunctions.Paste |
                                            EditFunctions.PasteIntoNewRow;
                        newNode.DBParameters.TranslationBaseName = "UnitClassVD.Parameter";
                        XMLHelper.ReadParameters(newNode.DBParameters, unitClassElement.CreateNavigator(), null);
                        _systemRoot.AddSubNode(newNode);
                    }
                    catch (Exception)
                    {
                        _dbConnect.EndTransaction(sPath, false);
                        return null;
                    }
                    _dbConnect.EndTransaction(sPath, true);

                    break;

                case NodeTypes.Multiplexers:

                    // Same pattern as groups: the Multiplexers element is passed to GgfCreateNode
                    // under ItemSystem, a name is generated among the existing multiplexers, and
                    // the node keeps only its Name parameter.
                    sPath = "/child::MelveLorProjectFile/child::ItemSystem";

                    _dbConnect.BeginTransaction(sPath);
                    try
                    {
                        _dbConnect.GgfCreateNode(sPath, "Multiplexers");
                        string sNewMultiplexerName = _dbConnect.CreateNewGroupName(_resTexts.GetText("Multiplexer.New"),
                                                                                    sPath + "/child::Multiplexers");

                        XmlElement multiplexersElement = _dbConnect.ProjectDB.CreateElement("Multiplexer", _dbConnect.NameSpace);
                        multiplexersElement.SetAttribute("Name", sNewMultiplexerName);
                        _dbConnect.ProjectDB.SelectSingleNode(sPath + "/child::Multiplexers",
                                                              _dbConnect.NamespaceManager).AppendChild(multiplexersElement);
                        _dbConnect.XmlDBManger.ValidateSubNode(sPath, null);

                        string sNewMultiplexerText = sNewMultiplexerName;
                        string sNewMultiplexerKey = "Multiplexer" + _multiplexerID++;

                        newNode = new Node(this.SystemType,
                                           NodeTypes.Multiplexer,
                                           sNewMultiplexerText,
                                           sNewMultiplexerKey,
                                           "Multiplexers");
                        newNode.Symbol = "ItemMultiplexer";
                        newNode.Functions = EditFunctions.Paste | EditFunctions.PasteIntoNewRow;
                        newNode.DBParameters.Add("Name", new DBParameter(sNewMultiplexerText));
                        _systemRoot.AddSubNode(newNode);
                    }
                    catch (Exception)
                    {
                        _dbConnect.EndTransaction(sPath, false);
                        return null;
                    }
                    _dbConnect.EndTransaction(sPath, true);

                    break;

                case NodeTypes.Structure:

                    sPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Structures";
                    sTextPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ItemSystem']" +
                                "/child::Groups/child::Group[@Name='Structures']";
                    // The Structures element and the structure text group are both ensured before
                    // BeginTransaction is called.
                    XMLHelper.SelectSingleNodeCreate(_dbConnect.ProjectDB, sPath);
                    XMLHelper.SelectSingleNodeCreate(_dbConnect.ProjectDB, sTextPath);

                    _dbConnect.BeginTransaction(sPath);
                    try
                    {
                        // The name is generated among the existing Structure elements, starting
                        // from the localized 'Structure.New' text.
                        string sStructName = _dbConnect.CreateNewGroupName(_resTexts.GetText("Structure.New"), sPath);

                        XmlElement StructureElement = _dbConnect.ProjectDB.CreateElement("Structure", _dbConnect.NameSpace);
                        StructureElement.SetAttribute("Name", sStructName);
                        _dbConnect.ProjectDB.SelectSingleNode(sPath,
                                                              _dbConnect.NamespaceManager).AppendChild(StructureElement);
                        // A text Group with the same name is added under the structure text group
                        // in the project document and, as an imported copy, in every language
                        // database. GetStructMembers and SetElements later read member texts from
                        // this group.
                        XmlElement StructureTextElement = _dbConnect.ProjectDB.CreateElement("Group", _dbConnect.NameSpace);
                        StructureTextElement.SetAttribute("Name", sStructName);
                        XMLHelper.SelectSingleNodeCreate(_dbConnect.ProjectDB, sTextPath + "/child::Groups").AppendChild(StructureTextElement.CreateNavigator());
                        foreach (XmlDocument langDB in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                        {
                            XMLHelper.SelectSingleNodeCreate(langDB, sTextPath + "/child::Groups")
                                     .AppendChild(langDB.ImportNode(StructureTextElement, true).CreateNavigator());
                        }
                        // Both the structure path and the text path are validated.
                        _dbConnect.XmlDBManger.ValidateSubNode(sPath, sTextPath);

                        string sStructText = sStructName;
                        string sStrucKey = "Structure" + _structureID++;

                        newNode = new Node(this.SystemType,
                                           NodeTypes.StructDef,
                                           sStructText,
                                           sStrucKey,
                                           "Structures");
                        newNode.Symbol = "ItemStructure";
                        newNode.Functions = EditFunctions.Paste | EditFunctions.PasteIntoNewRow;
                        XMLHelper.ReadParameters(newNode.DBParameters, StructureElement.CreateNavigator(), null);
                        _systemRoot.AddSubNode(newNode);

                        // add the name to the language editor
                        string sLanguagePath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ItemSystem']" +
                                               "/child::Groups/child::Group[@Name='Structures']" + "/child::Groups/child::Group[@Name='" + sStructText + "']";
                        XmlNode structureTextNode = null;
                        string structureText = "";
                        // The LanguageText parameter is filled from the Text attribute of the
                        // structure's group in the default-language database, or left empty when
                        // that group is not found there.
                        if ((structureTextNode = _dbConnect.XmlDBManger.LanguageDataBases[_dbConnect.DefaultLanguageLCID].
                                                 SelectSingleNode(sLanguagePath, _dbConnect.NamespaceManager)) != null)
                        {
                            structureText = structureTextNode.Attributes["Text"].Value;
                        }
                        newNode.DBParameters.Add("LanguageText", new DBParameter(structureText));
                        // add node to ItemLanguageSystem
                        LanguageSystem languageSystem = this._dbConnect.Systems[SystemTypes.ItemLanguage] as LanguageSystem;
                        // The language tree only gets a node when the ItemLanguage system exists
                        // and is initialized; otherwise nothing is added there.
                        if ((languageSystem != null) && (languageSystem.IsInitialized == true))
                        {
                            string sStructText2 = sStructName;
                            string structTextKey = languageSystem.GetTextGroupKey();
                            // The parent key comes from the text-group node for the structures
                            // XPath and the new key from GetTextGroupKey. AfterNodeAdded is raised
                            // with SystemTypes.ItemLanguage so the tree handler updates that tree.
                            string struckTextParentKey = languageSystem.GetTextGroupNodeFromXPath(sTextPath).Key;

                            Node nodeStructText = new Node(SystemTypes.ItemLanguage,
                                                           NodeTypes.ItemLanguagesNode,
                                                           sStructText2,
                                                           structTextKey,
                                                           struckTextParentKey);
                            nodeStructText.Symbol = "LanguageItems";
                            nodeStructText.Functions = EditFunctions.Delete;
                            nodeStructText.DBParameters.Add("Name", new DBParameter(sStructText2));
                            languageSystem.SystemRoot.AddSubNode(nodeStructText);
                            OnAfterNodeAdded(new NodeEventArgs(SystemTypes.ItemLanguage, structTextKey));
                        }
                    }
                    catch (Exception)
                    {
                        _dbConnect.EndTransaction(sPath, false);
                        return null;
                    }
                    _dbConnect.EndTransaction(sPath, true);

                    break;
            }

            // Null for unsupported parent types or a failed transaction; otherwise the new node,
            // already in the tree and carrying parameters as read from the fresh element.
            return newNode;
        }

        /// <summary>
        /// Creates one channel of the given numeric type: the XML element under Extern/Channels,
        /// its text group in the project document and each language database, the tree node, one
        /// ChannelSubGroup under each existing group, and the language-tree node. Two transactions
        /// are opened, on Extern and on the ItemSystem text group, and both end with the same flag.
        /// Returns null when any step throws.
        /// </summary>
        private Node AddChannelNode(int channelType)
        {
            Node newNode = null;

            string sPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Extern";
            string sTextPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ItemSystem']";

            _dbConnect.BeginTransaction(sPath);
            _dbConnect.BeginTransaction(sTextPath);

            try
            {
                _dbConnect.GgfCreateNode(sPath, "Channels");
                string newChannelName = _dbConnect.CreateNewGroupName(_resTexts.GetText("Channel.New"), sPath + "/child::Channels");

                XmlElement channelElement = _dbConnect.ProjectDB.CreateElement("Channel", _dbConnect.NameSpace);
                channelElement.SetAttribute("Name", newChannelName);
                // Driver writes Type 'Driver' and VWOPCUA writes 'OPCUA'; any other value writes
                // no Type attribute.
                if (channelType == (int)ChannelTypes.Driver)
                    channelElement.SetAttribute("Type", "Driver");
                else if (channelType == (int)ChannelTypes.VWOPCUA)
                    channelElement.SetAttribute("Type", "OPCUA");

                _dbConnect.ProjectDB.SelectSingleNode(sPath + "/child::Channels",
                                                      _dbConnect.NamespaceManager).AppendChild(channelElement);

                // The channel's language group lives under Group[@Name='ItemSystem']/Groups, next
                // to the 'Intern' group that GetInternalVars reads. It is added in the project
                // document and, imported, in each language database.
                _dbConnect.GgfCreateNode(sTextPath, "Groups");
                XmlElement channelTextElement = _dbConnect.ProjectDB.CreateElement("Group", _dbConnect.NameSpace);
                channelTextElement.SetAttribute("Name", newChannelName);
                _dbConnect.ProjectDB.SelectSingleNode(sTextPath + "/child::Groups",
                                                      _dbConnect.NamespaceManager).AppendChild(channelTextElement);
                foreach (XmlDocument langDB in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                {
                    langDB.SelectSingleNode(sTextPath + "/child::Groups",
                                            _dbConnect.NamespaceManager).AppendChild(langDB.ImportNode(channelTextElement, true));
                }
                _dbConnect.XmlDBManger.ValidateSubNode(sPath, sTextPath);

                // The caption is built from the element's Name and ProgID attributes in the same
                // Name:ProgID form that InitializeGroups uses.
                string sChannelText = channelElement.Attributes["Name"].Value + ":" +
                                      channelElement.Attributes["ProgID"].Value;
                string sChannelKey = "Channel" + _channelID++.ToString();
                NodeTypes nodeType = NodeTypes.Channel;
                if (channelType == (int)ChannelTypes.Driver)
                    nodeType = NodeTypes.ChannelDRV;
                else if (channelType == (int)ChannelTypes.VWOPCUA)
                    nodeType = NodeTypes.ChannelOPCUA;

                // Every new channel gets Copy, Paste and PasteIntoNewRow and the
                // 'ChannelOPC.Parameter' prefix, whatever its type, and the same four empty
                // browser parameters as in InitializeGroups.
                newNode = new Node(this.SystemType, nodeType, sChannelText, sChannelKey, "Channels");
                newNode.Symbol = "ItemChannel";
                newNode.Functions = EditFunctions.Copy | EditFunctions.Paste | EditFunctions.PasteIntoNewRow;
                newNode.DBParameters.TranslationBaseName = "ChannelOPC.Parameter";
                XMLHelper.ReadParameters(newNode.DBParameters, channelElement.CreateNavigator(), this._specialChannelTypes);
                newNode.DBParameters.Add("NamespaceFilter", new DBParameter(""));
                newNode.DBParameters.Add("Browser", new DBParameter(""));
                newNode.DBParameters.Add("BrowserConfig", new DBParameter(""));
                newNode.DBParameters.Add("BrowserProperties", new DBParameter(""));

                _systemRoot.AddSubNode(newNode);

                // insert new ChannelSubGroup node to all existing groups
                Node groupNode = _systemRoot.FlatNodes["Groups"];
                // Each existing group gets a ChannelSubGroup node for the new channel, captioned
                // from the Name and OpcServerName parameters and announced with AfterNodeAdded so
                // the tree handler can show it.
                if (groupNode != null)
                {
                    foreach (Node grp in groupNode.Children)
                    {
                        string sSubText = newNode.DBParameters["Name"].Value?.ToString() + ":" +
                                          newNode.DBParameters["OpcServerName"].Value?.ToString();
                        string sSubKey = "ChannelSubGroup" + _channelSubGroupID++.ToString();

                        Node evgSubNode = new Node(this.SystemType,
                                                   NodeTypes.ChannelSubGroup,
                                                   sSubText,
                                                   sSubKey,
                                                   grp.Key);
                        evgSubNode.Symbol = "ItemGroup";
                        evgSubNode.DBParameters.Add("ChannelName", new DBParameter(newNode.DBParameters["Name"].Value));
                        evgSubNode.DBParameters.Add("GroupName", new DBParameter(grp.DBParameters["Name"].Value));
                        _systemRoot.AddSubNode(evgSubNode);
                        // Fire OnAfterNodeAdded event for the ctrlTreeHandler.
                        OnAfterNodeAdded(new NodeEventArgs(this.SystemType, sSubKey));
                    }
                }

                // add node to ItemLanguageSystem
                LanguageSystem languageSystem = this._dbConnect.Systems[SystemTypes.ItemLanguage] as LanguageSystem;
                // As in AddNode for structures, the language tree gets a node only when it is
                // initialized; its parent is the ItemSystem text group.
                if ((languageSystem != null) && (languageSystem.IsInitialized == true))
                {
                    string sChannelText2 = newChannelName;
                    string channelTextKey = languageSystem.GetTextGroupKey();
                    string channelTextParentKey = languageSystem.GetTextGroupNodeFromXPath(sTextPath).Key;

                    Node nodeChannelText = new Node(SystemTypes.ItemLanguage,
                                                    NodeTypes.ItemLanguagesNode,
                                                    sChannelText2,
                                                    channelTextKey,
                                                    channelTextParentKey);
                    nodeChannelText.Symbol = "LanguageItems";
                    nodeChannelText.Functions = EditFunctions.Delete;
                    nodeChannelText.DBParameters.Add("Name", new DBParameter(sChannelText2));
                    languageSystem.SystemRoot.AddSubNode(nodeChannelText);
                    OnAfterNodeAdded(new NodeEventArgs(SystemTypes.ItemLanguage, channelTextKey));
                }
            }
            catch (Exception)
            {
                _dbConnect.EndTransaction(sPath, false);
                _dbConnect.EndTransaction(sTextPath, false);
                return null;
            }
            // Both transactions end with true only when every step above succeeded.
            _dbConnect.EndTransaction(sPath, true);
            _dbConnect.EndTransaction(sTextPath, true);

            return newNode;
        }

        /// <summary>
        /// Removes a realized node (touch this.RemoveNode) or puts an unrealized node out
        /// of the memory.
        /// </summary>
        /// <param name="key">The Key of the Node to be removed</param>
        public override bool RemoveNode(string key)
        {
            // Initializes first so FlatNodes can resolve the key. The node type picks the removal
            // method, each called with withEvent false; any other node type is not removed and
            // false is returned.
            if (!_initialized)
            {
                this.InitializeGroups();
            }
            Node foundNode = _systemRoot.FlatNodes[key];

            switch (foundNode.NodeType)
            {
                case NodeTypes.Channel:
                case NodeTypes.ChannelOPCUA:
                case NodeTypes.ChannelDRV:
                    return RemoveChannelNode(foundNode, false);

                case NodeTypes.Group:
                    return RemoveGroup(foundNode, false);

                case NodeTypes.UnitClassVD:
                case NodeTypes.UnitClassLD:
                    return RemoveUnitClass(foundNode, false);

                case NodeTypes.Multiplexer:
                    return RemoveMultiplexer(foundNode, false);

                case NodeTypes.StructDef:
                    return RemoveStructure(foundNode, false);
            }

            return false;
        }

        private bool RemoveChannelNode(Node node, bool withEvent)
        {
            // Returns false for anything other than the three channel kinds. The XML element and
            // its language group are addressed by the node's current Name parameter.
            if ((node.NodeType == NodeTypes.Channel ||
                 node.NodeType == NodeTypes.ChannelOPCUA ||
                 node.NodeType == NodeTypes.ChannelDRV))
            {
                string sXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Extern/child::Channels/child::Channel" +
                                "[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']";
                string sTextPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ItemSystem']" +
                                   "/child::Groups/child::Group[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']";

                // Two transactions, on ItemSystem and on TextSystem, cover the channel element and
                // the language texts, and both end together.
                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::ItemSystem");
                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");

                try
                {
                    // The channel's settings section, where the browser values are kept, is
                    // deleted before any XML change.
                    MelveLor.Development.Services.Settings.GetProjectSettings(this._dbConnect.ProjectInfo).DeleteSection("Development/DataAccess/Channels/" + (string)node.DBParameters["Name"].Value);

                    // Remove channel
                    XPathNavigator channelNavigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(sXPath, _dbConnect.NamespaceManager);
                    // Missing elements are tolerated: each DeleteSelf runs only when the navigator
                    // found a node.
                    if (channelNavigator != null)
                    {
                        channelNavigator.DeleteSelf();
                    }

                    // Remove language text
                    channelNavigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(sTextPath, _dbConnect.NamespaceManager);
                    if (channelNavigator != null)
                    {
                        channelNavigator.DeleteSelf();
                    }
                    // The language group is removed from every language database as well, so no
                    // language keeps texts for the removed channel.
                    foreach (XmlDocument langDB in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                    {
                        channelNavigator = langDB.CreateNavigator().SelectSingleNode(sTextPath, _dbConnect.NamespaceManager);
                        if (channelNavigator != null)
                        {
                            channelNavigator.DeleteSelf();
                        }
                    }
                    _dbConnect.XmlDBManger.ValidateSubNode(sXPath, sTextPath);

                    // Fire OnBeforeNodeDeleted event for the ctrlTreeHandler to remove additional nodes (ChannelSubGroup).
                    if (withEvent)
                    {
                        OnBeforeNodeDeleted(new NodeEventArgs(this.SystemType, node.Key));
                    }

                    // The channel node is removed from the tree first. Its ChannelSubGroup nodes
                    // live under the groups, not under the channel, so they are searched for
                    // separately below.
                    _systemRoot.RemoveSubNode(node.Key);

                    // delete the channelsubgroup node from all groups
                    Node groupNode = _systemRoot.FlatNodes["Groups"];
                    if (groupNode != null)
                    {
                        foreach (Node grp in groupNode.Children)
                        {
                            // Within each group the subgroup node is matched on both ChannelName
                            // and GroupName; at most the first match per group is removed, each
                            // after its own BeforeNodeDeleted event.
                            string channelName = (string)node.DBParameters["Name"].Value;
                            string grpName = (string)grp.DBParameters["Name"].Value;
                            Node foundgrpChild = null;
                            foreach (Node grpChild in grp.Children)
                            {
                                if (channelName == (string)grpChild.DBParameters["ChannelName"].Value &&
                                    grpName == (string)grpChild.DBParameters["GroupName"].Value)
                                {
                                    foundgrpChild = grpChild;
                                    break;
                                }
                            }
                            if (foundgrpChild != null)
                            {
                                // Fire OnBeforeNodeDeleted event for the ctrlTreeHandler
                                OnBeforeNodeDeleted(new NodeEventArgs(this.SystemType, foundgrpChild.Key));

                                _systemRoot.RemoveSubNode(foundgrpChild);
                            }
                        }
                    }

                    // find the language node in the language editor
                    LanguageSystem languageSystem = this._dbConnect.Systems[SystemTypes.ItemLanguage] as LanguageSystem;
                    // The language-tree node is found from the text XPath and removed from the
                    // language system's root after a BeforeNodeDeleted event tagged
                    // SystemTypes.ItemLanguage.
                    if ((languageSystem != null) && (languageSystem.IsInitialized == true))
                    {
                        Node nodeToDelete = languageSystem.GetTextGroupNodeFromXPath(sTextPath);
                        // Fire OnBeforeNodeDeleted event for the ctrlTreeHandler
                        OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.ItemLanguage, nodeToDelete.Key));
                        languageSystem.SystemRoot.RemoveSubNode(nodeToDelete);
                    }
                }
                catch (Exception)
                {
                    // On failure both transactions end with false, the node's pending parameter
                    // changes are rejected and false is returned.
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ItemSystem", false);
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", false);
                    node.RejectChanges();
                    return false;
                }
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ItemSystem", true);
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", true);

                return true;
            }

            return false;
        }

        private bool RemoveGroup(Node node, bool withEvent)
        {
            // A null node returns false without touching the XML.
            if (node != null)
            {
                // Standard group cann't be deleted
                if ((string)node.DBParameters["Name"].Value == "Standard")
                {
                    return false;
                }

                // The group element is addressed by its current Name parameter. Only ItemSystem is
                // put in a transaction, since groups have no language texts.
                string sXpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Groups/child::Group" +
                                "[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']";

                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::ItemSystem");
                try
                {
                    // Remove group
                    XPathNavigator groupNavigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(sXpath,
                                                                                                            _dbConnect.NamespaceManager);
                    if (groupNavigator != null)
                    {
                        groupNavigator.DeleteSelf();
                    }

                    // Remove group attribute on items where group is used
                    string sGroupInItems = "/child::MelveLorProjectFile/child::ItemSystem" +
                                           string.Format("/child::Extern/child::Channels/descendant::Item[@Group='{0}']", node.DBParameters["Name"].Value);
                    // Every channel item whose Group attribute names this group gets that
                    // attribute reset to the schema default. This reads SchemaInfo on the
                    // attribute, so it relies on the document carrying post-validation schema
                    // information.
                    foreach (XmlNode itemChild in _dbConnect.ProjectDB.SelectNodes(sGroupInItems))
                    {
                        XmlAttribute groupAttrib = itemChild.Attributes["Group"];
                        // set the group attribute to the schema default
                        groupAttrib.Value = groupAttrib.SchemaInfo.SchemaAttribute.DefaultValue;
                    }

                    _dbConnect.XmlDBManger.ValidateSubNode(sXpath, null);

                    // Fire OnBeforeNodeDeleted event for the ctrlTreeHandler to remove additional nodes (ChannelSubGroup).
                    if (withEvent)
                    {
                        OnBeforeNodeDeleted(new NodeEventArgs(this.SystemType, node.Key));
                    }

                    // The group node is removed with its key; its ChannelSubGroup nodes are
                    // children of this node.
                    _systemRoot.RemoveSubNode(node.Key);
                }
                catch (Exception)
                {
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ItemSystem", false);
                    node.RejectChanges();
                    return false;
                }
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ItemSystem", true);

                return true;
            }

            return false;
        }

        private bool RemoveUnitClass(Node node, bool withEvent)
        {
            if (node != null)
            {
                string sXpath = null;
                // The node type picks the Process or Display branch; anything that is not
                // UnitClassVD is addressed under Display.
                if (node.NodeType == NodeTypes.UnitClassVD)
                {
                    sXpath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/child::Process/child::UnitClass" +
                             "[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']";
                }
                else
                {
                    sXpath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/child::Display/child::UnitClass" +
                             "[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']";
                }

                // The transaction is opened on the UnitClasses element for this removal.
                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses");
                try
                {
                    // Remove unit class
                    XPathNavigator unitClassNavigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(sXpath,
                                                                                                                _dbConnect.NamespaceManager);
                    if (unitClassNavigator != null)
                    {
                        unitClassNavigator.DeleteSelf();
                    }

                    // Remove unit class attributes on items where the unit class is used
                    string sGroupInItems = "/child::MelveLorProjectFile/child::ItemSystem" +
                                           string.Format("/descendant::Item[@UnitDisp='{0}' or @UnitProc='{0}']", node.DBParameters["Name"].Value);
                    // Items anywhere under ItemSystem that use the class as UnitDisp or UnitProc
                    // are found with one query. Each attribute is then checked on its own, so an
                    // item with UnitDisp='A' and UnitProc='B' loses only UnitDisp when class 'A'
                    // is removed.
                    foreach (XmlNode itemChild in _dbConnect.ProjectDB.SelectNodes(sGroupInItems))
                    {
                        XmlAttribute unitDispAttribute = itemChild.Attributes["UnitDisp"];
                        if (unitDispAttribute.Value == (string)node.DBParameters["Name"].Value)
                        {
                            // set the attribute to the schema default (==='None')
                            unitDispAttribute.Value = unitDispAttribute.SchemaInfo.SchemaAttribute.DefaultValue;
                        }
                        XmlAttribute unitProcAttribute = itemChild.Attributes["UnitProc"];
                        if (unitProcAttribute.Value == (string)node.DBParameters["Name"].Value)
                        {
                            // set the attribute to the schema default (==='None')
                            unitProcAttribute.Value = unitProcAttribute.SchemaInfo.SchemaAttribute.DefaultValue;
                        }
                    }

                    _dbConnect.XmlDBManger.ValidateSubNode(sXpath, null);

                    // Fire OnBeforeNodeDeleted event for the ctrlTreeHandler
                    if (withEvent)
                    {
                        OnBeforeNodeDeleted(new NodeEventArgs(this.SystemType, node.Key));
                    }

                    _systemRoot.RemoveSubNode(node.Key);
                }
                catch (Exception)
                {
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses", false);
                    node.RejectChanges();
                    return false;
                }
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses", true);

                return true;
            }

            return false;
        }

        private bool RemoveMultiplexer(Node node, bool withEvent)
        {
            // Only a non-null Multiplexer node is removed; multiplexers have no language texts, so
            // one ItemSystem transaction covers the removal.
            if ((node != null) && (node.NodeType == NodeTypes.Multiplexer))
            {
                string sXpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Multiplexers/child::Multiplexer" +
                                "[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']";

                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::ItemSystem");
                try
                {
                    // Remove multiplexer
                    XPathNavigator multiplexerNavigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(sXpath,
                                                                                                                  _dbConnect.NamespaceManager);
                    if (multiplexerNavigator != null)
                    {
                        multiplexerNavigator.DeleteSelf();
                    }

                    // Validation covers the whole ItemSystem element.
                    _dbConnect.XmlDBManger.ValidateSubNode("/child::MelveLorProjectFile/child::ItemSystem", null);

                    // Fire OnBeforeNodeDeleted event for the ctrlTreeHandler
                    if (withEvent)
                    {
                        OnBeforeNodeDeleted(new NodeEventArgs(this.SystemType, node.Key));
                    }

                    _systemRoot.RemoveSubNode(node.Key);
                }
                catch (Exception)
                {
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ItemSystem", false);
                    node.RejectChanges();
                    return false;
                }
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ItemSystem", true);

                return true;
            }

            return false;
        }

        private bool RemoveStructure(Node node, bool withEvent)
        {
            // For a null node nothing is done and true is returned. Otherwise the structure
            // element and its language group are addressed by the current Name.
            if (node != null)
            {
                string sPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Structures/child::Structure" +
                                "[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']";
                string sTextPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem" +
                                   "/child::Group[@Name='ItemSystem']/child::Groups/child::Group[@Name='Structures']" +
                                   "/child::Groups/child::Group[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']";

                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::ItemSystem");
                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");
                try
                {
                    // Remove struct in item and structitem attributes
                    string sStructInItems = "/child::MelveLorProjectFile/child::ItemSystem" +
                                          string.Format("/descendant::Item[@Type='Struct' and @Struct='{0}']", node.DBParameters["Name"].Value);
                    // Before the structure goes, every item typed as this struct is turned back
                    // into a plain VT_I2 item with an empty Struct attribute.
                    foreach (XmlNode itemChild in _dbConnect.ProjectDB.SelectNodes(sStructInItems))
                    {
                        itemChild.Attributes["Struct"].Value = "";
                        itemChild.Attributes["Type"].Value = "VT_I2";
                    }

                    XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(sPath,
                                                                                                       _dbConnect.NamespaceManager);
                    if (navigator != null)
                    {
                        navigator.DeleteSelf();
                    }
                    // Remove language text
                    navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(sTextPath, _dbConnect.NamespaceManager);
                    if (navigator != null)
                    {
                        navigator.DeleteSelf();
                    }
                    // The structure's language group is also removed from every language database.
                    foreach (XmlDocument langDB in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                    {
                        navigator = langDB.CreateNavigator().SelectSingleNode(sTextPath, _dbConnect.NamespaceManager);
                        if (navigator != null)
                        {
                            navigator.DeleteSelf();
                        }
                    }
                    _dbConnect.XmlDBManger.ValidateSubNode("/child::MelveLorProjectFile/child::ArchiveSystem", "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");

                    // Fire OnBeforeNodeDeleted event for the ctrlTreeHandler
                    if (withEvent)
                    {
                        OnBeforeNodeDeleted(new NodeEventArgs(this.SystemType, node.Key));
                    }

                    _systemRoot.RemoveSubNode(node.Key);

                    // remove node in ItemLanguageSystem
                    LanguageSystem languageSystem = this._dbConnect.Systems[SystemTypes.ItemLanguage] as LanguageSystem;
                    // The language-tree node is removed only when the ItemLanguage system is
                    // initialized, after a BeforeNodeDeleted event for that tree.
                    if ((languageSystem != null) && (languageSystem.IsInitialized == true))
                    {
                        Node nodeToDelete = languageSystem.GetTextGroupNodeFromXPath(sTextPath);
                        // Fire OnBeforeNodeDeleted event for the ctrlTreeHandler
                        OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.ItemLanguage, nodeToDelete.Key));
                        languageSystem.SystemRoot.RemoveSubNode(nodeToDelete);
                    }
                }
                catch (Exception)
                {
                    // On failure both transactions end with false and false is returned.
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ItemSystem", false);
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", false);
                    return false;
                }
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ItemSystem", true);
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", true);
            }

            return true;
        }

        /// <summary>
        /// Writes a channel node's parameters to its XML element and carries a rename or server
        /// change into the settings section, the language groups, the ChannelSubGroup captions and
        /// the language tree, then applies the node's changes. Returns the node, also after a
        /// failure, when its changes have been rejected; returns null for non-channel nodes.
        /// SetChannelsDataTable calls it after copying grid values onto the node.
        /// </summary>
        private Node UpdateChannelNode(Node node)
        {
            SettingsSection section = null;
            // because of the support of channel node copy & paste functionality the Update method must be availabel in the datahandler also
            if ((node.NodeType == NodeTypes.Channel) ||
                (node.NodeType == NodeTypes.ChannelDRV) ||
                (node.NodeType == NodeTypes.ChannelOPCUA))
            {
                // While Name is marked changed, the element is still stored under the old name, so
                // both XPaths use OriginalValue; renaming 'A' to 'B' looks up Channel[@Name='A']
                // and its text group 'A'.
                string sXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Extern/child::Channels/child::Channel" +
                                "[@Name='" + ((node.DBParameters["Name"].IsChanged) ? node.DBParameters["Name"].OriginalValue : node.DBParameters["Name"].Value)?.ToString() + "']";
                string sTextPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ItemSystem']" +
                                   "/child::Groups/child::Group[@Name='" + ((node.DBParameters["Name"].IsChanged) ? node.DBParameters["Name"].OriginalValue : node.DBParameters["Name"].Value)?.ToString() + "']";

                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::ItemSystem");
                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");

                try
                {
                    XmlNode channelNode = _dbConnect.ProjectDB.SelectSingleNode(sXPath, _dbConnect.NamespaceManager);
                    // Set all parameters
                    XMLHelper.WriteParameters(node.DBParameters, channelNode);

                    // On rename the settings section for the old name is renamed if present, and
                    // the Name attribute of the channel's language group is set to the new name in
                    // the project document and every language database.
                    if (node.DBParameters["Name"].IsChanged)
                    {
                        string originalName = (string)node.DBParameters["Name"].OriginalValue;
                        string newName = (string)node.DBParameters["Name"].Value;
                        section = MelveLor.Development.Services.Settings.GetProjectSettings(this._dbConnect.ProjectInfo).GetSection("Development/DataAccess/Channels/" + originalName);
                        if (section != null)
                        {
                            section.Name = newName;
                        }
                        _dbConnect.ProjectDB.SelectSingleNode(sTextPath, _dbConnect.NamespaceManager).Attributes["Name"].Value = node.DBParameters["Name"].Value?.ToString();
                        foreach (XmlDocument langDB in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                        {
                            langDB.SelectSingleNode(sTextPath, _dbConnect.NamespaceManager).Attributes["Name"].Value = node.DBParameters["Name"].Value?.ToString();
                        }
                    }

                    _dbConnect.XmlDBManger.ValidateSubNode(sXPath, sTextPath);

                    // A change to Name or OpcServerName alters the 'Name:Server' caption of the
                    // subgroup nodes. They are found by the old channel name and their group name,
                    // then get the new caption and ChannelName and an AfterNodeUpdated event.
                    if (node.DBParameters["Name"].IsChanged ||
                        node.DBParameters["OpcServerName"].IsChanged)
                    {
                        Node groupNode = _systemRoot.FlatNodes["Groups"];

                        if (groupNode != null)
                        {
                            foreach (Node grp in groupNode.Children)
                            {
                                string channelName = node.DBParameters["Name"].IsChanged ? (string)node.DBParameters["Name"].OriginalValue : (string)node.DBParameters["Name"].Value;
                                string grpName = (string)grp.DBParameters["Name"].Value;
                                Node foundgrpChild = null;
                                foreach (Node grpChild in grp.Children)
                                {
                                    if (channelName == (string)grpChild.DBParameters["ChannelName"].Value &&
                                        grpName == (string)grpChild.DBParameters["GroupName"].Value)
                                    {
                                        foundgrpChild = grpChild;
                                        break;
                                    }
                                }
                                if (foundgrpChild != null)
                                {
                                    foundgrpChild.Text = node.DBParameters["Name"].Value?.ToString() + ":" +
                                                         node.DBParameters["OpcServerName"].Value?.ToString();
                                    foundgrpChild.DBParameters["ChannelName"].Value = node.DBParameters["Name"].Value;
                                    OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, foundgrpChild.Key));
                                }
                            }
                        }
                    }
                    // ApplyChanges runs only after every step that reads the original name; the
                    // channel caption is then rebuilt from the new Name and OpcServerName.
                    node.ApplyChanges();
                    node.Text = node.DBParameters["Name"].Value?.ToString() + ":" +
                                node.DBParameters["OpcServerName"].Value?.ToString();
                    // save also the browser settings in the settings file
                    section = MelveLor.Development.Services.Settings.GetProjectSettings(this._dbConnect.ProjectInfo).GetSection("Development/DataAccess/Channels/" + (string)node.DBParameters["Name"].Value, true);
                    // The browser values are stored in the section named after the current name,
                    // which after a rename is the section renamed above.
                    if (section != null)
                    {
                        section.SetValue<string>("Browser", (string)node.DBParameters["Browser"].Value);
                        section.SetValue<string>("BrowserConfig", (string)node.DBParameters["BrowserConfig"].Value);
                        section.SetValue<string>("BrowserProperties", (string)node.DBParameters["BrowserProperties"].Value);
                    }

                    // Update node in ItemLanguageSystem
                    LanguageSystem languageSystem = this._dbConnect.Systems[SystemTypes.ItemLanguage] as LanguageSystem;
                    // When the language tree is initialized, its node for the channel gets the new
                    // name as text and Name parameter, both applied, followed by AfterNodeUpdated
                    // for that tree.
                    if ((languageSystem != null) && (languageSystem.IsInitialized == true))
                    {
                        Node nodeToUpdate = languageSystem.GetTextGroupNodeFromXPath(sTextPath);
                        nodeToUpdate.Text = node.DBParameters["Name"].Value?.ToString();
                        nodeToUpdate.ApplyChanges();
                        nodeToUpdate.DBParameters["Name"].Value = nodeToUpdate.Text;
                        nodeToUpdate.DBParameters["Name"].ApplyChanges();

                        OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.ItemLanguage, nodeToUpdate.Key));
                    }
                }
                catch (Exception)
                {
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ItemSystem", false);
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", false);
                    node.RejectChanges();
                    return node;
                }
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ItemSystem", true);
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", true);

                return node;
            }

            return null;
        }

        private EditorTable GetChannels(Node channelsNode)
        {
            // Returns null unless called with the Channels node. Rows come from every Channel
            // element through a ChannelEditorTable using the channel special types; Name is made
            // unique and On defaults to true for rows added in the grid.
            if (channelsNode.NodeType == NodeTypes.Channels)
            {
                string channelsXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Extern/child::Channels/child::Channel";
                EditorTable editorTable = _dbConnect.GetFilledEditorTableFromXPath("Channel", channelsXPath, _specialChannelTypes,
                                                                                       new ChannelEditorTable(), null);
                editorTable.Columns["Name"].Unique = true;
                editorTable.Columns["On"].DefaultValue = true;
                // The three browser columns have no XML attributes behind them; they are added
                // with empty defaults and filled per row from the settings section
                // 'Development/DataAccess/Channels/' plus the channel name.
                editorTable.Columns.Add("Browser", typeof(string)).DefaultValue = "";
                editorTable.Columns.Add("BrowserConfig", typeof(string)).DefaultValue = "";
                editorTable.Columns.Add("BrowserProperties", typeof(string)).DefaultValue = "";
                foreach (DataRow dr in editorTable.Rows)
                {
                    // load the data from the settings file
                    SettingsSection section = MelveLor.Development.Services.Settings.GetProjectSettings(this._dbConnect.ProjectInfo).GetSection("Development/DataAccess/Channels/" + (string)dr["Name"], true);
                    if (section != null)
                    {
                        dr["Browser"] = section.GetValue<string>("Browser", "");
                        dr["BrowserConfig"] = section.GetValue<string>("BrowserConfig", "");
                        dr["BrowserProperties"] = section.GetValue<string>("BrowserProperties", "");
                    }
                }

                return editorTable;
            }

            return null;

        }

        private EditorTable GetGroups(Node node)
        {
            // Returns null unless called with the Groups node; rows come from every Group element
            // with the group special types, and Name is made unique.
            if (node.NodeType == NodeTypes.Groups)
            {
                string grpsXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Groups/child::Group";
                EditorTable editorTable = _dbConnect.GetFilledEditorTableFromXPath("Group", grpsXPath, _specialGroupTypes);
                editorTable.Columns["Name"].Unique = true;

                return editorTable;
            }

            return null;
        }

        private EditorTable GetUnitClasses(Node node)
        {
            // Builds one table holding both process and display unit classes and filters its view
            // by SwitchType, so the grid shows only one kind while the unique constraint on Name
            // covers both.
            if (node.NodeType == NodeTypes.UnitClassesLD || node.NodeType == NodeTypes.UnitClassesVD)
            {
                string unitClassesXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/child::Process/child::UnitClass";
                EditorTable editorTable = _dbConnect.GetFilledEditorTableFromXPath("UnitClass", unitClassesXPath);
                editorTable.Columns["Name"].Unique = true;
                // create an extra column for the caption. it is needed to distinquish between switch_variable and language column
                int switchType = node.NodeType != NodeTypes.UnitClassesVD ? 1 : 0;
                // switchType is 1 for the display list and 0 for the process list; it becomes the
                // default for rows added in the grid and, below, the view filter, so a row added
                // in the display grid is tagged 1.
                editorTable.Columns.Add("SwitchType", typeof(int)).DefaultValue = switchType;
                // The rows loaded so far come from the Process branch and are set to SwitchType 0.
                foreach (DataRow dataRow in editorTable.Rows)
                {
                    dataRow["SwitchType"] = 0;
                }
                unitClassesXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/child::Display/child::UnitClass";
                // Display classes are read into a second table, which is disposed after its Name,
                // Switch and Cmt values are copied into new rows tagged 1; other columns of those
                // rows keep their defaults.
                using (EditorTable editorTable2 = _dbConnect.GetFilledEditorTableFromXPath("UnitClass", unitClassesXPath))
                {
                    // concat the processUnitClasses with the DisplayUnitClasses but the types are saved in different XML nodes
                    foreach (DataRow dr in editorTable2.Rows)
                    {
                        DataRow newRow = editorTable.NewRow();
                        newRow["Name"] = dr["Name"];
                        newRow["Switch"] = dr["Switch"];
                        newRow["Cmt"] = dr["Cmt"];
                        // switchtype = 1 (LD)
                        newRow["SwitchType"] = 1;
                        editorTable.Rows.Add(newRow);
                    }
                }
                // filter the view for the corresponding rows
                editorTable.DefaultView.RowFilter = "SwitchType = " + switchType.ToString();
                // The filter is e.g. 'SwitchType = 1' for the display grid. AcceptChanges makes
                // the merged rows count as unchanged, so SetSubGroups only sees edits made after
                // loading.
                editorTable.AcceptChanges();

                return editorTable;
            }

            return null;
        }

        private EditorTable GetInternalVars()
        {
            // Internal items live under ItemSystem/Intern and their texts in the 'Intern' language
            // group; both paths are passed to GetItems with the InternItem type name.
            string sXpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Intern/child::Items/child::Item";
            string sXpathTexts = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ItemSystem']" +
                                 "/child::Groups/child::Group[@Name='Intern']/child::Texts/child::Text";

            return GetItems("InternItem", sXpath, sXpathTexts);
        }

        private EditorTable GetChannelVars(Node channelnode)
        {
            // The item and text paths are built from the channel's current Name parameter; other
            // node types return null.
            if ((channelnode.NodeType == NodeTypes.Channel ||
                 channelnode.NodeType == NodeTypes.ChannelOPCUA ||
                 channelnode.NodeType == NodeTypes.ChannelDRV))
            {
                string sXpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Extern/child::Channels" +
                                "/child::Channel[@Name='" + channelnode.DBParameters["Name"].Value?.ToString() + "']/child::Items/child::Item";
                string sXpathTexts = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ItemSystem']" +
                                     "/child::Groups/child::Group[@Name='" + channelnode.DBParameters["Name"].Value?.ToString() + "']" +
                                     "/child::Texts/child::Text";

                return GetItems("ExternItem", sXpath, sXpathTexts);
            }

            return null;
        }

        private EditorTable GetItems(string sGlobalComplexTypeName, string sXPath, string sXPathTexts)
        {
            // this translations have to be set manuell
            Hashtable htSpecialDBTypes = new Hashtable();
            htSpecialDBTypes.Add("On", typeof(bool));
            // Fills an ItemEditorTable from the item elements and their language texts; only On is
            // given a special type here.
            EditorTable editorTable = _dbConnect.GetFilledEditorTableFromXPath(sGlobalComplexTypeName,
                                                                                    sXPath,
                                                                                    htSpecialDBTypes,
                                                                                    new ItemEditorTable(),
                                                                                    sXPathTexts);
            editorTable.Columns["Name"].Unique = true;
            // Namespace, AccessRights and DataType are added after filling. AccessRights and
            // DataType are integer forms of the Acc and Type attributes, with defaults 3 and 2 for
            // rows added later in the grid.
            editorTable.Columns.Add(new DataColumn("Namespace", typeof(string)));
            editorTable.Columns.Add("AccessRights", typeof(Int32)).DefaultValue = 3;
            editorTable.Columns.Add("DataType", typeof(Int32)).DefaultValue = 2;
            foreach (DataRow dataRow in editorTable.Rows)
            {
                string access = (string)dataRow["Acc"];
                string type = (string)dataRow["Type"];
                string structName = (string)dataRow["Struct"];
                // When GetDataType returns 12, DataType becomes the Struct name's hash code plus
                // 65536, the same value GetElementsConfiguration gives that structure in the
                // DataType list, so the grid shows the structure's name; other types keep the
                // returned code. SetElements maps the value back to a name through that list.
                dataRow["AccessRights"] = CDataAccess.GetAccessRight(access);
                int dataType = CDataAccess.GetDataType(type);
                dataRow["DataType"] = (dataType == 12 ? structName.GetHashCode() + 65536 : dataType);
            }
            // add the blobmodes as a seperate row
            editorTable.Columns.Add("OPCKernel", typeof(bool)).DefaultValue = false;
            editorTable.Columns.Add("Logging", typeof(bool)).DefaultValue = false;
            editorTable.Columns.Add("PowerTags", typeof(bool)).DefaultValue = false;
            editorTable.Columns.Add("ClientIntern", typeof(bool)).DefaultValue = false;
            // The four flags are read from the integer Options attribute at positions 0 to 3
            // (OPCKernel, Logging, PowerTags, ClientIntern); SetElements writes them back at the
            // same positions before saving.
            foreach (DataRow dataRow in editorTable.Rows)
            {
                int options = (int)dataRow["Options"];
                dataRow["OPCKernel"] = BlobModeHelper.GetBlobModeBit(options, 0);
                dataRow["Logging"] = BlobModeHelper.GetBlobModeBit(options, 1);
                dataRow["PowerTags"] = BlobModeHelper.GetBlobModeBit(options, 2);
                dataRow["ClientIntern"] = BlobModeHelper.GetBlobModeBit(options, 3);
            }
            // Accepting keeps the derived columns from counting as user edits.
            editorTable.AcceptChanges();

            return editorTable;
        }

        private EditorTable GetGroupVars(Node groupnode)
        {
            // Lists this group's items across every channel in one table: an empty
            // ExternItem-shaped table loses its Group column, gains Channel, and is filled from
            // GetSubGroupVars for each ChannelSubGroup child of the group.
            if (groupnode.NodeType == NodeTypes.Group)
            {
                Hashtable htSpecialDBTypes = new Hashtable();
                htSpecialDBTypes.Add("On", typeof(bool));
                EditorTable editorTable = _dbConnect.CreateEditorTableFromGlobalComplexType("ExternItem", null, htSpecialDBTypes);
                editorTable.Columns.Remove("Group");
                editorTable.Columns.Add("Channel", typeof(string));
                // The constraint makes the Channel and Name pair unique without making it the
                // primary key, so the same item name may appear once per channel.
                editorTable.Constraints.Add("Channel_Name", new DataColumn[] { editorTable.Columns["Channel"], editorTable.Columns["Name"] }, false);
                foreach (Node grpChild in groupnode.Children)
                {
                    EditorTable childTable = GetSubGroupVars(grpChild);
                    foreach (DataRow dr in ((DataTable)childTable).Rows)
                    {
                        DataRow newRow = editorTable.NewRow();
                        newRow["Channel"] = grpChild.DBParameters["ChannelName"].Value;
                        foreach (DataColumn dc in editorTable.Columns)
                        {
                            // Every column except UniqueDataRow and Channel is copied by name from
                            // the subgroup row; Channel comes from the subgroup node's
                            // ChannelName.
                            if (dc.ColumnName != "UniqueDataRow" && dc.ColumnName != "Channel")
                                newRow[dc] = dr[dc.ColumnName];
                        }
                        editorTable.Rows.Add(newRow);
                    }
                }
                editorTable.AcceptChanges();

                return editorTable;
            }

            return null;
        }

        private EditorTable GetSubGroupVars(Node subGroupnode)
        {
            // Selects the items of one channel whose Group attribute equals the subgroup's
            // GroupName; the Group column is then dropped, since it would hold the same value in
            // every row.
            if (subGroupnode.NodeType == NodeTypes.ChannelSubGroup)
            {
                Hashtable htSpecialDBTypes = new Hashtable();
                htSpecialDBTypes.Add("On", typeof(bool));
                string grpXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Extern/child::Channels/child::Channel" +
                                  "[@Name='" + subGroupnode.DBParameters["ChannelName"].Value?.ToString() + "']/child::Items" +
                                  "/child::Item[@Group='" + subGroupnode.DBParameters["GroupName"].Value?.ToString() + "']";

                EditorTable editorTable = _dbConnect.GetFilledEditorTableFromXPath("ExternItem", grpXPath, htSpecialDBTypes);

                // Remove group
                editorTable.Columns["Name"].Unique = true;
                editorTable.Columns.Remove("Group");
                editorTable.AcceptChanges();

                return editorTable;
            }

            return null;
        }

        private EditorTable GetUnitsVD(Node unitClassVDNode)
        {
            // SwitchID must be unique among the units of one process class; SetElements saves
            // these rows with SwitchID as the key column.
            if (unitClassVDNode.NodeType == NodeTypes.UnitClassVD)
            {
                string sGrpXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/child::Process/child::UnitClass" +
                                   "[@Name='" + unitClassVDNode.DBParameters["Name"].Value?.ToString() + "']" + "/child::Units/child::Unit";

                EditorTable editorTable = _dbConnect.GetFilledEditorTableFromXPath("Unit", sGrpXPath);
                editorTable.Columns["SwitchID"].Unique = true;
                return editorTable;
            }

            return null;
        }

        private EditorTable GetUnitsLD(Node unitClassLDNode)
        {
            // Same as GetUnitsVD but under the Display branch.
            if (unitClassLDNode.NodeType == NodeTypes.UnitClassLD)
            {
                string sGrpXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/child::Display/child::UnitClass" +
                                   "[@Name='" + unitClassLDNode.DBParameters["Name"].Value?.ToString() + "']" + "/child::Units/child::Unit";

                EditorTable editorTable = _dbConnect.GetFilledEditorTableFromXPath("Unit", sGrpXPath);
                editorTable.Columns["SwitchID"].Unique = true;
                return editorTable;
            }

            return null;
        }

        private EditorTable GetMultiplexers()
        {
            // Reads every Multiplexer element with no special types and makes Name unique.
            string sGrpXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Multiplexers/child::Multiplexer";

            EditorTable editorTable = _dbConnect.GetFilledEditorTableFromXPath("Multiplexer", sGrpXPath, (Hashtable)null);
            editorTable.Columns["Name"].Unique = true;

            return editorTable;
        }

        private EditorTable GetMultiplexerItems(Node multiplexerNode, out string[] sStateValues)
        {
            // first fill the array with the state values
            sStateValues = new string[0];
            // sStateValues is set to an empty array first, so callers get a non-null array also
            // when the node is not a multiplexer and null is returned.
            if (multiplexerNode.NodeType == NodeTypes.Multiplexer)
            {
                // The table is built by hand: an auto-increment UniqueDataRow primary key, a
                // unique Item column, the default data type VT_I2 for new rows, and the owning
                // multiplexer's name as the default of the Multiplexer column.
                EditorTable editorTable = new EditorTable();
                DataColumn dc = editorTable.Columns.Add("UniqueDataRow");
                dc.DataType = typeof(Int32);
                dc.AutoIncrement = true;
                editorTable.PrimaryKey = new DataColumn[] { dc };

                // add the item column
                dc = editorTable.Columns.Add("Item", typeof(String));
                dc.Unique = true;

                // add the DataType column
                dc = editorTable.Columns.Add("DataTypeDefaultItem", typeof(Int32));
                dc.DefaultValue = (int)VTType.VT_I2;

                // add the multiplexer name
                string sMultiplexerName = (string)multiplexerNode.DBParameters["Name"].Value;
                dc = editorTable.Columns.Add("Multiplexer", typeof(string));
                dc.DefaultValue = sMultiplexerName;

                // then fill the columns with the multiplexer statevalues
                string sStateXPath = "/child::MelveLorProjectFile/child::ItemSystem" +
                                     string.Format("/child::Multiplexers/child::Multiplexer[@Name='{0}']/States/State", (string)multiplexerNode.DBParameters["Name"].Value);
                XPathNodeIterator multiplexerList = _dbConnect.ProjectDB.CreateNavigator().Select(sStateXPath, _dbConnect.NamespaceManager);
                // Each state of this multiplexer becomes a string column named 'MultiplexState.'
                // plus multiplexer name plus '.' plus value; multiplexer 'M1' with states 0 and 1
                // gives 'MultiplexState.M1.0' and 'MultiplexState.M1.1'. The values are also
                // returned through sStateValues so GetElements can configure those columns.
                string sColumnName = "MultiplexState." + multiplexerNode.DBParameters["Name"].Value?.ToString() + ".";

                List<string> stateValues = new List<string>();

                while (multiplexerList.MoveNext())
                {
                    string sValue = multiplexerList.Current.GetAttribute("Value", "");
                    // add columns for each state
                    editorTable.Columns.Add(sColumnName + sValue, typeof(string));

                    stateValues.Add(sValue);
                }

                sStateValues = stateValues.ToArray();

                // read all items
                string sMultiplexerXpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Multiplexers/child::Multiplexer";
                XPathNodeIterator multiplexerNodeIterator = _dbConnect.ProjectDB.CreateNavigator().Select(sMultiplexerXpath,
                                                                                                            _dbConnect.NamespaceManager);
                // Items of every multiplexer are loaded, not only this one's, so the unique Item
                // column covers item names across all multiplexers; the view filter below hides
                // the others.
                while (multiplexerNodeIterator.MoveNext())
                {
                    string sActMultiplexerName = multiplexerNodeIterator.Current.GetAttribute("Name", "");
                    // 'Items//Item' is relative to the current multiplexer, so it picks Item
                    // elements at any depth under its Items.
                    XPathNodeIterator itemChildIterator = multiplexerNodeIterator.Current.Select("Items//Item");
                    if (itemChildIterator != null)
                    {
                        while (itemChildIterator.MoveNext())
                        {
                            string sActItemName = itemChildIterator.Current.GetAttribute("Name", "");
                            string sActDataType = itemChildIterator.Current.GetAttribute("DefItemType", "");
                            DataRow row = editorTable.NewRow();
                            row["Multiplexer"] = sActMultiplexerName;
                            row["Item"] = sActItemName;
                            row["DataTypeDefaultItem"] = CDataAccess.GetDataType(sActDataType);

                            // if the actual multiplexer which is shown is the one which belongs to the row, we search for the items which are connected in the states
                            if ((sActMultiplexerName == sMultiplexerName) && (itemChildIterator.Current.MoveToChild("States", "")))
                            {
                                // Only rows of the displayed multiplexer get state cells filled,
                                // because only its state columns exist. Each State child's Value
                                // picks the column and its Item attribute the cell text.
                                XPathNodeIterator stateIterator = itemChildIterator.Current.SelectChildren("State", "");
                                while (stateIterator.MoveNext())
                                {
                                    string sActStateItemName = stateIterator.Current.GetAttribute("Item", "");
                                    string sActStateVal = stateIterator.Current.GetAttribute("Value", "");
                                    row[sColumnName + sActStateVal] = sActStateItemName;
                                }
                                // Moving back to the parent returns the navigator from States to
                                // the Item before MoveNext continues.
                                itemChildIterator.Current.MoveToParent();
                            }

                            editorTable.Rows.Add(row);
                        }
                    }
                }
                // Rows are accepted before filtering; the view then shows only rows whose
                // Multiplexer equals the quoted current name.
                editorTable.AcceptChanges();
                // only display the items of the actual multiplexer
                editorTable.DefaultView.RowFilter = "Multiplexer = '" + sMultiplexerName + "'";
                return editorTable;
            }
            return null;
        }

        private EditorTable GetStructures()
        {
            // Reads every Structure element with OrderByOffset typed as bool; Name is made unique
            // and all rows are accepted as unchanged.
            Hashtable htSpTypes = new Hashtable();
            htSpTypes.Add("OrderByOffset", typeof(bool));

            // this part gets all structs
            string sGrpXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Structures/child::Structure";
            EditorTable editorTable = _dbConnect.GetFilledEditorTableFromXPath("Structure", sGrpXPath, htSpTypes);
            editorTable.Columns["Name"].Unique = true;
            editorTable.AcceptChanges();

            return editorTable;
        }

        private EditorTable GetStructMembers(Node node)
        {
            // Members and their texts are read for the structure named by the node's current Name,
            // through a StructMemberEditorTable.
            if (node.NodeType == NodeTypes.StructDef)
            {
                string sMemberXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Structures/child::Structure" +
                                      "[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']/child::Members/child::Member";
                string sXpathTexts = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem" +
                                     "/child::Group[@Name='ItemSystem']/child::Groups/child::Group[@Name='Structures']" +
                                     "/child::Groups/child::Group[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']" +
                                     "/child::Texts/child::Text";

                EditorTable editorTable = _dbConnect.GetFilledEditorTableFromXPath("Member", sMemberXPath, null, new StructMemberEditorTable(), sXpathTexts);
                editorTable.Columns["Name"].Unique = true;
                // DataType and StructID are derived: when GetDataType returns 12 both hold the
                // Struct name's hash code plus 65536, otherwise DataType keeps the returned code
                // and StructID is 0.
                editorTable.Columns.Add("DataType", typeof(Int32)).DefaultValue = 2;
                editorTable.Columns.Add("StructID", typeof(Int32)).DefaultValue = 0;
                // add the struct id of the member
                foreach (DataRow dataRow in editorTable.Rows)
                {
                    string type = (string)dataRow["Type"];
                    string structName = (string)dataRow["Struct"];
                    int dataType = CDataAccess.GetDataType(type);
                    dataRow["DataType"] = (dataType == 12 ? structName.GetHashCode() + 65536 : dataType);
                    dataRow["StructID"] = (dataType == 12 ? structName.GetHashCode() + 65536 : 0);
                }
                // add the blobmodes as a seperate row
                editorTable.Columns.Add("OPCKernel", typeof(bool)).DefaultValue = false;
                editorTable.Columns.Add("Logging", typeof(bool)).DefaultValue = false;
                editorTable.Columns.Add("PowerTags", typeof(bool)).DefaultValue = false;
                editorTable.Columns.Add("ClientIntern", typeof(bool)).DefaultValue = false;
                // Same unpacking of Options into four flag columns at positions 0 to 3 as in
                // GetItems.
                foreach (DataRow dataRow in editorTable.Rows)
                {
                    int options = (int)dataRow["Options"];
                    dataRow["OPCKernel"] = BlobModeHelper.GetBlobModeBit(options, 0);
                    dataRow["Logging"] = BlobModeHelper.GetBlobModeBit(options, 1);
                    dataRow["PowerTags"] = BlobModeHelper.GetBlobModeBit(options, 2);
                    dataRow["ClientIntern"] = BlobModeHelper.GetBlobModeBit(options, 3);
                }
                editorTable.AcceptChanges();

                return editorTable;
            }

            return null;
        }

        private EnumerationValue[] GetUnitDispEnumValues()
        {
            // The first entry has an empty value and the localized EnumValue.0 text. Then every
            // UnitClass under any child of UnitClasses is listed, so process and display classes
            // both appear, each with its name as value and caption.
            List<EnumerationValue> emumValues = new List<EnumerationValue>();
            emumValues.Add(new EnumerationValue("", _resTexts.GetText("Item.Column.UnitClass.EnumValue.0")));
            // Add all defined unitclasses
            foreach (XmlNode unitclass in _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/child::*/child::UnitClass", _dbConnect.NamespaceManager))
            {
                emumValues.Add(new EnumerationValue(unitclass.Attributes["Name"].Value, unitclass.Attributes["Name"].Value));
            }

            return emumValues.ToArray();
        }

        private EnumerationValue[] GetUnitProcEnumValues()
        {
            // Same leading empty entry, but only classes under the Process branch are listed.
            List<EnumerationValue> emumValues = new List<EnumerationValue>();
            emumValues.Add(new EnumerationValue("", _resTexts.GetText("Item.Column.UnitClass.EnumValue.0")));
            // Add all defined item dependent unitclasses
            foreach (XmlNode unitclass in _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/child::Process/child::UnitClass", _dbConnect.NamespaceManager))
            {
                emumValues.Add(new EnumerationValue(unitclass.Attributes["Name"].Value, unitclass.Attributes["Name"].Value));
            }

            return emumValues.ToArray();
        }

        /// <summary>
        /// Builds the one-row property table of one node. The node type decides the source element,
        /// property-object class, icon and captions, and some types add derived columns. Channels
        /// then get browser columns from settings, OPC and driver channels their Configuration
        /// subtree, and every channel a numeric Type. Rows are accepted before return; unsupported
        /// types return null.
        /// </summary>
        protected override EditorTable GetParameter(Node node)
        {
            EditorTable editorTable = null;
            // The configuration is built first for every node type; GetGroupsConfiguration returns
            // an empty dictionary for types it has no case for.
            ConfigurationDictionary siteConfiguration = GetGroupsConfiguration(node.NodeType);

            // The name of the DataRow property object class
            DataRow dataRow = null;
            string sPropertyObjectName = null;
            string sSymbol = null;
            string sCaption = null;
            string sCaptionItems = null;

            switch (node.NodeType)
            {
                case NodeTypes.Channel:
                    sPropertyObjectName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.OPCChannelNode";
                    sSymbol = "ItemChannel";
                    sCaption = _resTexts.GetText("ChannelsOPC.Caption");
                    sCaptionItems = _resTexts.GetText("ChannelOPC.Caption");
                    editorTable = new EditorTable();
                    string channelOPCXPath = "/child::MelveLorProjectFile/child::ItemSystem" +
                                                    string.Format("/child::Extern/child::Channels/child::Channel[@Name='{0}']", (string)node.DBParameters["Name"].Value);
                    XPathNavigator channelOPCNavi = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(channelOPCXPath,
                                                                                                             _dbConnect.NamespaceManager);
                    editorTable.TranslationBaseName = "ChannelOPC.Parameter";
                    // ReadParameters fills the table from the channel element's attributes with
                    // the channel special types; later code reads Rows[0], so it relies on one row
                    // being present.
                    XMLHelper.ReadParameters(editorTable, channelOPCNavi, _specialChannelTypes);
                    break;

                case NodeTypes.ChannelOPCUA:
                    sPropertyObjectName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.OPCUAChannelNode";
                    sSymbol = "ItemChannel";
                    sCaption = _resTexts.GetText("ChannelsOPCUA.Caption");
                    sCaptionItems = _resTexts.GetText("ChannelOPCUA.Caption");
                    editorTable = new EditorTable();
                    string channelOPCUAXPath = "/child::MelveLorProjectFile/child::ItemSystem" +
                                                string.Format("/child::Extern/child::Channels/child::Channel[@Name='{0}']", (string)node.DBParameters["Name"].Value);
                    XPathNavigator channelOPCUANavi = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(channelOPCUAXPath,
                                                                                                             _dbConnect.NamespaceManager);
                    editorTable.TranslationBaseName = "ChannelOPCUA.Parameter";
                    XMLHelper.ReadParameters(editorTable, channelOPCUANavi, _specialChannelTypes);
                    // add everything for the encryption checkboxes. The selected encryptions are saved in a bitmask in the channel config
                    dataRow = editorTable.Rows[0];
                    // Encryption is one integer attribute. Eight bool columns are taken from it at
                    // positions 0 to 7, and SetParameter packs them back at the same positions.
                    // Security works the same way with three columns at positions 0 to 2.
                    editorTable.Columns.Add("EncryptionNone", typeof(bool));
                    int val = (int)dataRow["Encryption"];
                    dataRow["EncryptionNone"] = BlobModeHelper.GetBlobModeBit(val, 0);
                    editorTable.Columns.Add("EncryptionBasic128", typeof(bool));
                    val = (int)dataRow["Encryption"];
                    dataRow["EncryptionBasic128"] = BlobModeHelper.GetBlobModeBit(val, 1);
                    editorTable.Columns.Add("EncryptionBasic128Rsa15", typeof(bool));
                    val = (int)dataRow["Encryption"];
                    dataRow["EncryptionBasic128Rsa15"] = BlobModeHelper.GetBlobModeBit(val, 2);
                    editorTable.Columns.Add("EncryptionBasic192", typeof(bool));
                    val = (int)dataRow["Encryption"];
                    dataRow["EncryptionBasic192"] = BlobModeHelper.GetBlobModeBit(val, 3);
                    editorTable.Columns.Add("EncryptionBasic192Rsa15", typeof(bool));
                    val = (int)dataRow["Encryption"];
                    dataRow["EncryptionBasic192Rsa15"] = BlobModeHelper.GetBlobModeBit(val, 4);
                    editorTable.Columns.Add("EncryptionBasic256", typeof(bool));
                    val = (int)dataRow["Encryption"];
                    dataRow["EncryptionBasic256"] = BlobModeHelper.GetBlobModeBit(val, 5);
                    editorTable.Columns.Add("EncryptionBasic256Rsa15", typeof(bool));
                    val = (int)dataRow["Encryption"];
                    dataRow["EncryptionBasic256Rsa15"] = BlobModeHelper.GetBlobModeBit(val, 6);
                    editorTable.Columns.Add("EncryptionBasic256Sha256", typeof(bool));
                    val = (int)dataRow["Encryption"];
                    dataRow["EncryptionBasic256Sha256"] = BlobModeHelper.GetBlobModeBit(val, 7);

                    // add everything for the security checkboxes. The selected security modes are saved in a bitmask in the channel config
                    editorTable.Columns.Add("SecurityUnsafe", typeof(bool));
                    val = (int)dataRow["Security"];
                    dataRow["SecurityUnsafe"] = BlobModeHelper.GetBlobModeBit(val, 0);
                    editorTable.Columns.Add("SecurityIdentifire", typeof(bool));
                    val = (int)dataRow["Security"];
                    dataRow["SecurityIdentifire"] = BlobModeHelper.GetBlobModeBit(val, 1);
                    editorTable.Columns.Add("SecurityIdentifireAndCrypt", typeof(bool));
                    val = (int)dataRow["Security"];
                    dataRow["SecurityIdentifireAndCrypt"] = BlobModeHelper.GetBlobModeBit(val, 2);
                    break;

                case NodeTypes.ChannelDRV:
                    sPropertyObjectName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DRVChannelNode";
                    sSymbol = "ItemChannel";
                    sCaption = _resTexts.GetText("ChannelsDRV.Caption");
                    sCaptionItems = _resTexts.GetText("ChannelDRV.Caption");
                    editorTable = new EditorTable();
                    string channelDRVXPath = "/child::MelveLorProjectFile/child::ItemSystem" +
                                             string.Format("/child::Extern/child::Channels/child::Channel[@Name='{0}']", (string)node.DBParameters["Name"].Value);
                    XPathNavigator channelDRVNavi = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(channelDRVXPath,
                                                                                                            _dbConnect.NamespaceManager);
                    editorTable.TranslationBaseName = "ChannelOPC.Parameter";
                    XMLHelper.ReadParameters(editorTable, channelDRVNavi, _specialChannelTypes);
                    break;

                case NodeTypes.Group:
                    sPropertyObjectName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.GroupNode";
                    sSymbol = "ItemGroup";
                    sCaption = _resTexts.GetText("Groups.Caption");
                    sCaptionItems = _resTexts.GetText("Group.Caption");
                    editorTable = new EditorTable();
                    string sGrpXPath = "/child::MelveLorProjectFile/child::ItemSystem" +
                                       string.Format("/child::Groups/child::Group[@Name='{0}']",
                                                                                           (string)node.DBParameters["Name"].Value);
                    XPathNavigator groupNav = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(sGrpXPath,
                                                                                                      _dbConnect.NamespaceManager);
                    // The group's attributes are read with the group special types; no derived
                    // columns are added.
                    XMLHelper.ReadParameters(editorTable, groupNav, _specialGroupTypes);
                    break;

                case NodeTypes.UnitClassLD:
                    sPropertyObjectName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UnitClassLDNode";
                    sSymbol = "ItemUnitClass";
                    sCaption = _resTexts.GetText("UnitClassesLD.Caption");
                    sCaptionItems = _resTexts.GetText("UnitClassLD.Caption");

                    editorTable = new EditorTable();
                    string unitClassLDXPath = "/child::MelveLorProjectFile/child::ItemSystem" +
                                              string.Format("/child::UnitClasses/child::Display/child::UnitClass" +
                                                                        "[@Name='{0}']", (string)node.DBParameters["Name"].Value);
                    XPathNavigator unitClassLDNav = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(unitClassLDXPath,
                                                                                                            _dbConnect.NamespaceManager);
                    // Display unit classes are read with no special types; the process case below
                    // differs only in path and names.
                    XMLHelper.ReadParameters(editorTable, unitClassLDNav, null);
                    break;

                case NodeTypes.UnitClassVD:
                    sPropertyObjectName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UnitClassVDNode";
                    sSymbol = "ItemUnitClass";
                    sCaption = _resTexts.GetText("UnitClassesVD.Caption");
                    sCaptionItems = _resTexts.GetText("UnitClassVD.Caption");

                    editorTable = new EditorTable();
                    string unitClassVDXPath = "/child::MelveLorProjectFile/child::ItemSystem" +
                                              string.Format("/child::UnitClasses/child::Process/child::UnitClass" +
                                                                        "[@Name='{0}']", (string)node.DBParameters["Name"].Value);
                    XPathNavigator unitClassVDNav = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(unitClassVDXPath,
                                                                                                             _dbConnect.NamespaceManager);
                    XMLHelper.ReadParameters(editorTable, unitClassVDNav, null);
                    break;

                case NodeTypes.MultiplexerConfig:

                    // Read all multiplexers from SystemCfg
                    List<ConfigStateEntry> configEntries = new List<ConfigStateEntry>();

                    // for all existing multiplexers
                    XPathNodeIterator multiplexerList = _dbConnect.ProjectDB.CreateNavigator().Select("/child::MelveLorProjectFile/child::ItemSystem" +
                                                                                                                    "/child::Multiplexers/child::Multiplexer");
                    // This node has no element of its own: every multiplexer contributes a
                    // ConfigStateEntry with its name, its state values and its DefState, and all
                    // entries are stored as one array in a single cell.
                    while (multiplexerList.MoveNext())
                    {
                        // First, get multiplexer names as we're going to add a row with a column per multiplexer.
                        string multiplexerName = multiplexerList.Current.GetAttribute("Name", "");
                        string defaultState = multiplexerList.Current.GetAttribute("DefState", "");

                        // second, get the values of the multiplexer
                        List<string> stateValues = new List<string>();
                        // A multiplexer without a States child gets an empty value list;
                        // MoveToParent returns the navigator to the multiplexer element before the
                        // loop advances.
                        if (multiplexerList.Current.MoveToChild("States", ""))
                        {
                            XPathNodeIterator stateIterator = multiplexerList.Current.SelectChildren("State", "");
                            while (stateIterator.MoveNext())
                            {
                                stateValues.Add(stateIterator.Current.GetAttribute("Value", ""));
                            }
                            multiplexerList.Current.MoveToParent();
                        }

                        // add this multiplexer as an entry to the configuration list
                        configEntries.Add(new ConfigStateEntry(multiplexerName, stateValues.ToArray(), defaultState));
                    }

                    // Create the actual editor table
                    editorTable = new EditorTable();
                    sPropertyObjectName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.MultiplexerConfigurationNode";
                    sSymbol = "ItemMultiplexerConfiguration";
                    sCaption = _resTexts.GetText("MultiplexerConfiguration.Caption");
                    sCaptionItems = _resTexts.GetText("MultiplexerConfiguration.Caption");

                    // Create one single column for 'MultiplexerEntries' which should hold this ConfigurationEntry-array
                    editorTable.Columns.Add("MultiplexerStateEntries", typeof(ConfigStateEntry[]));

                    // Add one row for this array
                    dataRow = editorTable.NewRow();
                    // One row holds the whole array; SetParameter writes back only entries whose
                    // IsChanged flag is set.
                    dataRow["MultiplexerStateEntries"] = configEntries.ToArray();
                    editorTable.Rows.Add(dataRow);
                    editorTable.AcceptChanges();

                    break;

                case NodeTypes.Multiplexer:
                    sPropertyObjectName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.MultiplexerNode";
                    sSymbol = "ItemMultiplexer";
                    sCaption = _resTexts.GetText("Multiplexer.Caption");
                    sCaptionItems = _resTexts.GetText("Multiplexer.Caption");

                    editorTable = new EditorTable();
                    // add new column for states
                    editorTable.Columns.Add("States", typeof(StateCollection));

                    string multiplexerXPath = "/child::MelveLorProjectFile/child::ItemSystem" +
                                              string.Format("/child::Multiplexers/child::Multiplexer[@Name='{0}']", (string)node.DBParameters["Name"].Value);
                    XPathNavigator multiplexerNav = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(multiplexerXPath,
                                                                                                            _dbConnect.NamespaceManager);
                    XMLHelper.ReadParameters(editorTable, multiplexerNav, null);

                    // convert the states xml data into the state collection
                    dataRow = editorTable.Rows[0];
                    // The States column holds a StateCollection built from the State elements in
                    // document order; each state is added with 0 as first argument and an empty
                    // description, reading only the Value attribute.
                    StateCollection stateCollection = new StateCollection(-1);
                    dataRow["States"] = stateCollection;
                    string sStateXPath = "/child::MelveLorProjectFile/child::ItemSystem" +
                                         string.Format("/child::Multiplexers/child::Multiplexer[@Name='{0}']/States/State"
                                                        , (string)node.DBParameters["Name"].Value);
                    XPathNodeIterator stateList = _dbConnect.ProjectDB.CreateNavigator().Select(sStateXPath, _dbConnect.NamespaceManager);
                    while (stateList.MoveNext())
                    {
                        string sValue = stateList.Current.GetAttribute("Value", "");
                        string sActStateDescr = "";
                        // add a row for each state
                        stateCollection.Add(0, sValue, sActStateDescr);
                    }
                    break;

                case NodeTypes.StructDef:
                    sPropertyObjectName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.StructureNode";
                    sSymbol = "ItemStructure";
                    sCaption = _resTexts.GetText("Structures.Caption");
                    sCaptionItems = _resTexts.GetText("Structure.Caption");

                    editorTable = new EditorTable();
                    // add additional column
                    editorTable.Columns.Add("ID", typeof(int));
                    string sStructXPath = "/child::MelveLorProjectFile/child::ItemSystem" +
                                          string.Format("/child::Structures/child::Structure[@Name='{0}']", (string)node.DBParameters["Name"].Value);
                    XPathNavigator structNav = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(sStructXPath,
                                                                                                        _dbConnect.NamespaceManager);
                    // The extra ID column gets the name's hash code plus 0x10000, the same value
                    // GetStructMembers and GetElementsConfiguration compute for this structure.
                    XMLHelper.ReadParameters(editorTable, structNav, null);
                    // Set the value of the message id which is the hash code of the struct name + 0x10000 to prevent the value of 0
                    editorTable.Rows[0]["ID"] = ((string)node.DBParameters["Name"].Value).ToString().GetHashCode() + 0x10000;
                    editorTable.AcceptChanges();
                    break;
            }
            if (editorTable != null)
            {
                editorTable.Configuration = siteConfiguration;
                editorTable.PropertyObjectTypeName = sPropertyObjectName;
                editorTable.Symbol = sSymbol;
                editorTable.Caption = sCaption;
                editorTable.CaptionItems = sCaptionItems;
                // From here on the table is taken to hold one row, the node's own.
                dataRow = editorTable.Rows[0];

                if ((node.NodeType == NodeTypes.Channel) ||
                    (node.NodeType == NodeTypes.ChannelDRV) ||
                    (node.NodeType == NodeTypes.ChannelOPCUA))
                {
                    // Browser columns are added after ReadParameters and filled from the settings
                    // section named after the row's Name.
                    editorTable.Columns.Add("Browser", typeof(string));
                    editorTable.Columns.Add("BrowserConfig", typeof(string));
                    editorTable.Columns.Add("BrowserProperties", typeof(string));
                    // load the data from the settings file
                    SettingsSection section = MelveLor.Development.Services.Settings.GetProjectSettings(this._dbConnect.ProjectInfo).GetSection("Development/DataAccess/Channels/" + (string)dataRow["Name"], true);
                    if (section != null)
                    {
                        dataRow["Browser"] = section.GetValue<string>("Browser", "");
                        dataRow["BrowserConfig"] = section.GetValue<string>("BrowserConfig", "");
                        dataRow["BrowserProperties"] = section.GetValue<string>("BrowserProperties", "");
                    }

                    // OPC and driver channels, not OPC UA, get a Configuration column with a
                    // separate XmlDocument holding an imported copy of the channel's Configuration
                    // child. When that child is missing the document stays empty; SetParameter
                    // then finds no DocumentElement and writes no configuration.
                    if ((node.NodeType == NodeTypes.Channel) ||
                        (node.NodeType == NodeTypes.ChannelDRV))
                    {
                        // create additional column to save the actual channel configuration of the selected driver
                        editorTable.Columns.Add("Configuration", typeof(System.Xml.XmlDocument));
                        string configurationXPath = "/child::MelveLorProjectFile/child::ItemSystem" +
                                          string.Format("/child::Extern/child::Channels/child::Channel[@Name='{0}']/child::Configuration",
                                                         (string)node.DBParameters["Name"].Value);
                        XmlNode configXmlData = _dbConnect.ProjectDB.SelectSingleNode(configurationXPath, _dbConnect.NamespaceManager);
                        XmlDocument docConfig = new XmlDocument();
                        if (configXmlData != null)
                        {
                            XmlNode configNode = docConfig.ImportNode(configXmlData, true);
                            docConfig.AppendChild(configNode);
                        }
                        dataRow["Configuration"] = docConfig;
                    }
                }

                switch (node.NodeType)
                {
                    case NodeTypes.Channel:
                        // For OPC and OPC UA channels, computer and server are joined as
                        // '<computer>server', e.g. 'PC1' and 'Srv.1' give '<PC1>Srv.1', and passed
                        // to SeperateProgID, which writes both parts back through its ref
                        // arguments into the two cells.
                        string data = dataRow["ComputerName"] as string;
                        string progID = dataRow["OpcServerName"] as string;
                        ProgIDHelper.SeperateProgID(string.Format("<{0}>{1}", data, progID), ref data, ref progID);
                        dataRow["ComputerName"] = data;
                        dataRow["OpcServerName"] = progID;
                        // The numeric Type column records the channel kind as a ChannelTypes
                        // value: VWOPC here, VWOPCUA for OPC UA, Driver for driver channels.
                        editorTable.Columns.Add("Type", typeof(int));
                        dataRow["Type"] = (int)(ChannelTypes.VWOPC);
                        break;

                    case NodeTypes.ChannelOPCUA:
                        data = dataRow["ComputerName"] as string;
                        progID = dataRow["OpcServerName"] as string;
                        ProgIDHelper.SeperateProgID(string.Format("<{0}>{1}", data, progID), ref data, ref progID);
                        dataRow["ComputerName"] = data;
                        dataRow["OpcServerName"] = progID;
                        editorTable.Columns.Add("Type", typeof(int));
                        dataRow["Type"] = (int)(ChannelTypes.VWOPCUA);
                        break;

                    case NodeTypes.ChannelDRV:
                        editorTable.Columns.Add("Type", typeof(int));
                        dataRow["Type"] = (int)(ChannelTypes.Driver);
                        break;
                }

                // Accepting after the derived columns are filled means SetParameter sees only
                // later user edits as modifications.
                editorTable.AcceptChanges();
            }
            if (editorTable != null)
            {
                // ParentNode ties the table to the node it was built for.
                editorTable.ParentNode = node;
            }

            return editorTable;
        }

        /// <summary>
        /// Writes a one-row property table back to the node's XML. Each case opens a transaction,
        /// sets the Name parameter from the row, refuses a rename to an existing name by throwing
        /// into its own catch, writes the attributes, updates references to a renamed definition,
        /// validates and applies the node's changes. An exception ends the transaction with false
        /// and returns without rethrowing; most cases also reject the node's changes.
        /// </summary>
        protected override void SetParameter(Node node, EditorTable parameter)
        {
            if ((node != null) && (parameter != null))
            {
                DataRow row = parameter.Rows[0];
                string sTransactionPath = null;
                switch (node.NodeType)
                {
                    case NodeTypes.Group:
                        // The element is addressed by the original name while Name is marked
                        // changed, because the XML still holds the old name until WriteParameters
                        // runs.
                        string sGroupXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Groups/child::Group[@Name='" +
                                             ((node.DBParameters["Name"].IsChanged) ? node.DBParameters["Name"].OriginalValue : node.DBParameters["Name"].Value)?.ToString() + "']";
                        sTransactionPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Groups";

                        _dbConnect.BeginTransaction(sTransactionPath);
                        try
                        {
                            XmlNode groupXmlNode = _dbConnect.ProjectDB.SelectSingleNode(sGroupXPath,
                                                                                          _dbConnect.NamespaceManager);

                            // Assigning the row's Name to the parameter is what marks a rename;
                            // IsChanged then decides whether the duplicate check and the reference
                            // updates run.
                            node.DBParameters["Name"].Value = row["Name"];
                            if (node.DBParameters["Name"].IsChanged)
                            {
                                string newGroupName = node.DBParameters["Name"].Value.ToString();
                                // A rename is refused when any sibling under Groups already has
                                // the new name. The exception lands in this case's catch, so the
                                // caller gets no error and the node's changes are rejected.
                                if (groupXmlNode.ParentNode.SelectSingleNode("child::*[@Name='" + newGroupName + "']") != null)
                                {
                                    throw new Exception("Definition already exists");
                                }
                            }

                            XMLHelper.WriteParameters(parameter, groupXmlNode);
                            _dbConnect.XmlDBManger.ValidateSubNode(sTransactionPath, null);

                            if (node.DBParameters["Name"].IsChanged)
                            {
                                // After a rename each ChannelSubGroup child takes the new
                                // GroupName, and every channel item whose Group attribute held the
                                // old name gets the new one, so GetSubGroupVars keeps finding
                                // them.
                                foreach (Node child in node.Children)
                                {
                                    child.DBParameters["GroupName"].Value = node.DBParameters["Name"].Value;
                                }

                                string sGroupInItems = "/child::MelveLorProjectFile/child::ItemSystem" +
                                                        string.Format("/child::Extern/child::Channels/descendant::Item[@Group='{0}']", node.DBParameters["Name"].OriginalValue);
                                foreach (XmlNode itemChild in _dbConnect.ProjectDB.SelectNodes(sGroupInItems))
                                {
                                    itemChild.Attributes["Group"].Value = (string)node.DBParameters["Name"].Value;
                                }
                            }

                            node.ApplyChanges();
                            string newName = (string)row["Name"];
                            // The tree caption changes, and AfterNodeUpdated is raised, only when
                            // the new name differs from the current text.
                            if (node.Text != newName)
                            {
                                node.Text = newName;
                                OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, node.Key));
                            }
                        }
                        catch (Exception)
                        {
                            _dbConnect.EndTransaction(sTransactionPath, false);
                            node.RejectChanges();
                            return;
                        }
                        _dbConnect.EndTransaction(sTransactionPath, true);

                        break;

                    case NodeTypes.UnitClassLD:
                    case NodeTypes.UnitClassVD:
                        string sUnitClassXPath = null;
                        if (node.NodeType == NodeTypes.UnitClassVD)
                        {
                            sUnitClassXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/child::Process/child::UnitClass" +
                                              "[@Name='" + ((node.DBParameters["Name"].IsChanged) ? node.DBParameters["Name"].OriginalValue : node.DBParameters["Name"].Value)?.ToString() + "']";
                        }
                        else
                        {
                            sUnitClassXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/child::Display/child::UnitClass" +
                                              "[@Name='" + ((node.DBParameters["Name"].IsChanged) ? node.DBParameters["Name"].OriginalValue : node.DBParameters["Name"].Value)?.ToString() + "']";
                        }

                        sTransactionPath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses";

                        _dbConnect.BeginTransaction(sTransactionPath);
                        try
                        {
                            XmlNode unitClassXmlNode = _dbConnect.ProjectDB.SelectSingleNode(sUnitClassXPath,
                                                                                             _dbConnect.NamespaceManager);

                            node.DBParameters["Name"].Value = row["Name"];
                            if (node.DBParameters["Name"].IsChanged)
                            {
                                string newUnitClassName = node.DBParameters["Name"].Value.ToString();
                                // Unit class names are checked against every UnitClass under
                                // UnitClasses, process and display alike.
                                if (_dbConnect.ProjectDB.SelectSingleNode("/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/descendant::UnitClass" +
                                                                           "[@Name='" + newUnitClassName + "']") != null)
                                {
                                    throw new Exception("Definition already exists");
                                }
                            }
                            XMLHelper.WriteParameters(parameter, unitClassXmlNode);
                            if (node.DBParameters["Name"].IsChanged)
                            {
                                // Items using the old name as UnitDisp or UnitProc are updated
                                // attribute by attribute: an item with UnitDisp='A' and
                                // UnitProc='B', after renaming A to C, gets UnitDisp='C' and keeps
                                // UnitProc='B'.
                                string sUnitClassDefUsed = "/child::MelveLorProjectFile/child::ItemSystem" +
                                                            string.Format("/descendant::Item[@UnitDisp='{0}' or @UnitProc='{0}']",
                                                                            node.DBParameters["Name"].OriginalValue);
                                foreach (XmlNode dataItem in _dbConnect.ProjectDB.SelectNodes(sUnitClassDefUsed))
                                {
                                    XmlAttribute unitDispAttr = dataItem.Attributes["UnitDisp"];
                                    if (unitDispAttr.Value == (string)node.DBParameters["Name"].OriginalValue)
                                    {
                                        unitDispAttr.Value = (string)node.DBParameters["Name"].Value;
                                    }
                                    XmlAttribute unitProcAttr = dataItem.Attributes["UnitProc"];
                                    if (unitProcAttr.Value == (string)node.DBParameters["Name"].OriginalValue)
                                    {
                                        unitProcAttr.Value = (string)node.DBParameters["Name"].Value;
                                    }
                                }
                            }
                            _dbConnect.XmlDBManger.ValidateSubNode(sTransactionPath, null);
                            node.ApplyChanges();

                            string name = (string)row["Name"];
                            if (node.Text != name)
                            {
                                node.Text = name;
                                OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, node.Key));
                            }
                        }
                        catch (Exception)
                        {
                            _dbConnect.EndTransaction(sTransactionPath, false);
                            node.RejectChanges();
                            return;
                        }
                        _dbConnect.EndTransaction(sTransactionPath, true);
                        break;

                    case NodeTypes.MultiplexerConfig:
                        sTransactionPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Multiplexers";
                        // Only ConfigStateEntry objects with IsChanged set are written, each to
                        // the DefState attribute of the multiplexer with the same name.
                        // BeginTransaction is inside the try here.
                        try
                        {
                            _dbConnect.BeginTransaction(sTransactionPath);
                            ConfigStateEntry[] configEntries = (ConfigStateEntry[])row["MultiplexerStateEntries"];
                            XPathNodeIterator actIterator = _dbConnect.ProjectDB.CreateNavigator().Select("/child::MelveLorProjectFile/child::ItemSystem" +
                                                                                                          "/child::Multiplexers/child::Multiplexer");
                            foreach (ConfigStateEntry entry in configEntries)
                            {
                                // if the active state of this config entry has changed, save it to the multiplexer
                                if (!entry.IsChanged) continue;

                                // The outer iterator is cloned for each entry, so every search
                                // starts from the first multiplexer instead of continuing where
                                // the previous search stopped.
                                XPathNodeIterator innerIterator = actIterator.Clone();
                                while (innerIterator.MoveNext())
                                {
                                    if (innerIterator.Current.GetAttribute("Name", "") == entry.Name)
                                    {
                                        // A multiplexer without a DefState attribute is left as it
                                        // is; no attribute is created.
                                        if (!innerIterator.Current.MoveToAttribute("DefState", ""))
                                        {
                                            // no defstate attribute -> exit while
                                            break;
                                        }
                                        // set defaultstate attribute
                                        innerIterator.Current.SetValue(entry.ActiveState);

                                        // After SetValue the navigator sits on the attribute;
                                        // MoveToParent returns it to the element before the loop
                                        // is left.
                                        innerIterator.Current.MoveToParent();
                                        break;
                                    }
                                }
                            }
                            _dbConnect.XmlDBManger.ValidateSubNode(sTransactionPath, null);
                        }
                        catch (Exception)
                        {
                            _dbConnect.EndTransaction(sTransactionPath, false);
                            return;
                        }
                        _dbConnect.EndTransaction(sTransactionPath, true);
                        break;

                    case NodeTypes.Multiplexer:
                        string sMultiplexerXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Multiplexers/child::Multiplexer" +
                                                   "[@Name='" + ((node.DBParameters["Name"].IsChanged) ? node.DBParameters["Name"].OriginalValue : node.DBParameters["Name"].Value)?.ToString() + "']";
                        sTransactionPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Multiplexers";

                        _dbConnect.BeginTransaction(sTransactionPath);
                        try
                        {
                            XmlNode multiplexerChild = _dbConnect.ProjectDB.SelectSingleNode(sMultiplexerXPath, _dbConnect.NamespaceManager);

                            node.DBParameters["Name"].Value = row["Name"];
                            if (node.DBParameters["Name"].IsChanged)
                            {
                                string sNewMultiplexerName = node.DBParameters["Name"].Value.ToString();
                                // A rename is refused when a sibling under Multiplexers already
                                // has the new name.
                                if (multiplexerChild.ParentNode.SelectSingleNode("child::*[@Name='" + sNewMultiplexerName + "']") != null)
                                {
                                    throw new Exception("Definition already exists");
                                }
                            }
                            XMLHelper.WriteParameters(parameter, multiplexerChild);
                            // get the states node
                            XmlNode statesNode = XMLHelper.GgfCreateNode(multiplexerChild, "States");
                            // get the changeset of the states
                            StateCollection states = (StateCollection)row["States"];
                            // Only state rows changed in the StateCollection are processed, in
                            // three passes over the change set: deletions, then additions, then
                            // value changes.
                            DataTable changeset = states.GetChanges(StateCollection.StateType.SingleStates);
                            if (changeset != null)
                            {
                                string sTemp = null;
                                XmlNode stateNode = null;
                                string sStateValue = null;
                                foreach (DataRow dr in changeset.Rows)
                                {
                                    if (dr.RowState == DataRowState.Deleted)
                                    {
                                        // remove xml child node
                                        sStateValue = (string)dr["Value", DataRowVersion.Original];
                                        // A deleted state is found by its original Value, since
                                        // the deleted row's current value cannot be read.
                                        stateNode = statesNode.SelectSingleNode("State[@Value='" + sStateValue + "']");
                                        if (stateNode != null)
                                        {
                                            // rmv state
                                            statesNode.RemoveChild(stateNode);

                                            // When the deleted state was the multiplexer's
                                            // default, DefState becomes states[0].Name, or an
                                            // empty string when states.Count is 0.
                                            if ((multiplexerChild.Attributes["DefState"] != null) && (multiplexerChild.Attributes["DefState"].Value == sStateValue))
                                            {
                                                if (states.Count == 0)
                                                {
                                                    // rmv defaultstate attribute node without childs
                                                    multiplexerChild.Attributes["DefState"].Value = "";
                                                }
                                                else
                                                {
                                                    // set the first state as default value
                                                    multiplexerChild.Attributes["DefState"].Value = states[0].Name;
                                                }
                                            }

                                            // perform the item change
                                            sTemp = sMultiplexerXPath + string.Format("/child::Items/child::Item/child::States/child::State[@Value='{0}']", sStateValue);
                                            // Every item State entry with that value is deleted.
                                            // DeleteSelf leaves the navigator on the parent, the
                                            // item's States element, so the second DeleteSelf
                                            // removes that States element once it has no children
                                            // left.
                                            XPathNodeIterator multiplexerChildrenIterator = multiplexerChild.CreateNavigator().Select(sTemp);
                                            while (multiplexerChildrenIterator.MoveNext())
                                            {
                                                multiplexerChildrenIterator.Current.DeleteSelf();
                                                if (!multiplexerChildrenIterator.Current.HasChildren)
                                                {
                                                    multiplexerChildrenIterator.Current.DeleteSelf();
                                                }
                                            }
                                        }
                                    }
                                }
                                // Add before modifying, otherwise modifying may fail for deleting and adding the same value
                                foreach (DataRow dr in changeset.Rows)
                                {
                                    if (dr.RowState == DataRowState.Added)
                                    {
                                        // An added state is skipped when a State with that Value
                                        // already exists. When the States element is still empty,
                                        // the new value also becomes DefState, both in the XML and
                                        // in the row.
                                        if (statesNode.SelectSingleNode("State[@Value='" + (string)dr["Value"] + "']") == null)
                                        {
                                            // add xml child node
                                            XmlNode sNode = _dbConnect.ProjectDB.CreateElement("State");
                                            XMLHelper.WriteAttribute(sNode, "Value", (string)dr["Value"]);
                                            // if the first state is added set the defstate attribute of the multiplexer to this state
                                            if (!statesNode.HasChildNodes)
                                            {
                                                XMLHelper.WriteAttribute(statesNode.ParentNode, "DefState", (string)dr["Value"]);
                                                row["DefState"] = (string)dr["Value"];
                                            }
                                            statesNode.AppendChild(sNode);
                                        }
                                    }
                                }
                                foreach (DataRow dr in changeset.Rows)
                                {
                                    if (dr.RowState == DataRowState.Modified)
                                    {
                                        // A changed state is found by its original value and
                                        // renamed; item State entries using the old value follow,
                                        // and so does DefState when it held the old value.
                                        XmlNode sNode = statesNode.SelectSingleNode("State[@Value='" + dr["Value", DataRowVersion.Original]?.ToString() + "']");
                                        if (sNode != null)
                                        {
                                            // save new value
                                            sNode.Attributes["Value"].Value = (string)dr["Value"];
                                            // perform the item change
                                            sTemp = sMultiplexerXPath + string.Format("/child::Items/child::Item/child::States/child::State[@Value='{0}']",
                                                                                        dr["Value", DataRowVersion.Original]);
                                            XPathNodeIterator multiplexerStateIterator = multiplexerChild.CreateNavigator().Select(sTemp);
                                            // if the updated state value was the default state, update it, too
                                            if ((statesNode.ParentNode.Attributes["DefState"] != null) && (statesNode.ParentNode.Attributes["DefState"].Value == (string)dr["Value", DataRowVersion.Original]))
                                            {
                                                XMLHelper.WriteAttribute(statesNode.ParentNode, "DefState", (string)dr["Value"]);
                                                row["DefState"] = (string)dr["Value"];
                                            }

                                            while (multiplexerStateIterator.MoveNext())
                                            {
                                                if (multiplexerStateIterator.Current.MoveToAttribute("Value", ""))
                                                {
                                                    multiplexerStateIterator.Current.SetValue((string)dr["Value"]);
                                                    multiplexerStateIterator.Current.MoveToParent();
                                                }
                                            }
                                        }
                                    }
                                }
                                states.ClearDeletedStates();
                            }
                            _dbConnect.XmlDBManger.ValidateSubNode(sTransactionPath, null);
                            node.ApplyChanges();
                            string newName = (string)row["Name"];
                            if (node.Text != newName)
                            {
                                node.Text = newName;
                                OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, node.Key));
                            }
                        }
                        catch (Exception)
                        {
                            _dbConnect.EndTransaction(sTransactionPath, false);
                            node.RejectChanges();
                            return;
                        }
                        _dbConnect.EndTransaction(sTransactionPath, true);
                        break;

                    case NodeTypes.Channel:
                    case NodeTypes.ChannelOPCUA:
                    case NodeTypes.ChannelDRV:

                        // Browser values are saved only for a modified row, under the section
                        // named by the row's current Name.
                        if (row.RowState == DataRowState.Modified)
                        {
                            SettingsSection section = MelveLor.Development.Services.Settings.GetProjectSettings(this._dbConnect.ProjectInfo).GetSection("Development/DataAccess/Channels/" + (string)row["Name"], true);
                            // save the browser settings in the settings file
                            if (section != null)
                            {
                                section.SetValue<string>("Browser", (string)row["Browser"]);
                                section.SetValue<string>("BrowserConfig", (string)row["BrowserConfig"]);
                                section.SetValue<string>("BrowserProperties", (string)row["BrowserProperties"]);
                            }
                        }

                        // save the security and encryption as bitmask into the channel
                        if (node.NodeType == NodeTypes.ChannelOPCUA)
                        {
                            // For OPC UA channels the eight encryption and three security
                            // checkboxes are written back into the Encryption and Security
                            // integers at the positions GetParameter read them from.
                            if ((row.RowState == DataRowState.Modified) || (row.RowState == DataRowState.Added))
                            {
                                row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 0, (bool)row["EncryptionNone"]);
                                row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 1, (bool)row["EncryptionBasic128"]);
                                row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 2, (bool)row["EncryptionBasic128Rsa15"]);
                                row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 3, (bool)row["EncryptionBasic192"]);
                                row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 4, (bool)row["EncryptionBasic192Rsa15"]);
                                row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 5, (bool)row["EncryptionBasic256"]);
                                row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 6, (bool)row["EncryptionBasic256Rsa15"]);
                                row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 7, (bool)row["EncryptionBasic256Sha256"]);

                                row["Security"] = BlobModeHelper.SetBlobModeBit((int)row["Security"], 0, (bool)row["SecurityUnsafe"]);
                                row["Security"] = BlobModeHelper.SetBlobModeBit((int)row["Security"], 1, (bool)row["SecurityIdentifire"]);
                                row["Security"] = BlobModeHelper.SetBlobModeBit((int)row["Security"], 2, (bool)row["SecurityIdentifireAndCrypt"]);
                            }
                        }


                        // Both paths use the original name while Name is marked changed. Two
                        // transactions, on Channels and on the ItemSystem text group, cover the
                        // element and its language group.
                        string sXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Extern/child::Channels/child::Channel" +
                                        "[@Name='" + ((node.DBParameters["Name"].IsChanged) ? node.DBParameters["Name"].OriginalValue : node.DBParameters["Name"].Value)?.ToString() + "']";
                        string sTextPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem" +
                                           "/child::Group[@Name='ItemSystem']/child::Groups/child::Group[@Name='" +
                                           ((node.DBParameters["Name"].IsChanged) ? node.DBParameters["Name"].OriginalValue : node.DBParameters["Name"].Value)?.ToString() + "']";
                        sTransactionPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Extern/child::Channels";
                        string sTextTransactionPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ItemSystem']";

                        _dbConnect.BeginTransaction(sTransactionPath);
                        _dbConnect.BeginTransaction(sTextTransactionPath);
                        try
                        {
                            XmlNode channelNode = _dbConnect.ProjectDB.SelectSingleNode(sXPath, _dbConnect.NamespaceManager);

                            node.DBParameters["Name"].Value = row["Name"];
                            if (node.DBParameters["Name"].IsChanged)
                            {
                                // Channel Name must be unique within the channel group
                                string newChannelName = node.DBParameters["Name"].Value.ToString();
                                if (channelNode.ParentNode.SelectSingleNode("child::*[@Name='" + newChannelName + "']") != null)
                                {
                                    throw new Exception("Definition already exists");
                                }
                            }

                            // For OPC and driver channels the Configuration child is replaced: the
                            // old one is removed, then the document element of the row's
                            // XmlDocument, if any, is imported and appended. An empty document
                            // leaves the channel with no Configuration.
                            if ((node.NodeType == NodeTypes.Channel) ||
                                (node.NodeType == NodeTypes.ChannelDRV))
                            {
                                // write the channel configuration
                                XmlNode oldConfigNode = channelNode.SelectSingleNode("Configuration");
                                if (oldConfigNode != null)
                                {
                                    channelNode.RemoveChild(oldConfigNode);
                                }
                                XmlDocument docConfig = (XmlDocument)row["Configuration"];
                                if (docConfig.DocumentElement != null)
                                {
                                    channelNode.AppendChild(_dbConnect.ProjectDB.ImportNode(docConfig.DocumentElement, true));
                                }
                            }

                            XMLHelper.WriteParameters(parameter, channelNode);
                            // write the opc servername separately because it is not a real column of the editortable
                            node.DBParameters["OpcServerName"].Value = row["OpcServerName"];

                            // On rename the channel's language group is renamed in the project
                            // document and every language database.
                            if (node.DBParameters["Name"].IsChanged)
                            {
                                // Automatically change the LanguageDB channel name
                                _dbConnect.ProjectDB.SelectSingleNode(sTextPath, _dbConnect.NamespaceManager).Attributes["Name"].Value = node.DBParameters["Name"].Value?.ToString();
                                foreach (XmlDocument langDB in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                                {
                                    langDB.SelectSingleNode(sTextPath, _dbConnect.NamespaceManager).Attributes["Name"].Value = node.DBParameters["Name"].Value?.ToString();
                                }
                            }
                            _dbConnect.XmlDBManger.ValidateSubNode(sTransactionPath, sTextTransactionPath);

                            // this part is different to groups! This part only changes the node names of channels in the channel subgroups
                            if (node.DBParameters["Name"].IsChanged ||
                                node.DBParameters["OpcServerName"].IsChanged)
                            {
                                Node groupNode = _systemRoot.FlatNodes["Groups"];
                                if (groupNode != null)
                                {
                                    foreach (Node grp in groupNode.Children)
                                    {
                                        string channelName = node.DBParameters["Name"].IsChanged ? (string)node.DBParameters["Name"].OriginalValue : (string)node.DBParameters["Name"].Value;
                                        string grpName = (string)grp.DBParameters["Name"].Value;
                                        Node foundgrpChild = null;
                                        foreach (Node grpChild in grp.Children)
                                        {
                                            if (channelName == (string)grpChild.DBParameters["ChannelName"].Value &&
                                                grpName == (string)grpChild.DBParameters["GroupName"].Value)
                                            {
                                                foundgrpChild = grpChild;
                                                break;
                                            }
                                        }
                                        if (foundgrpChild != null)
                                        {
                                            foundgrpChild.Text = node.DBParameters["Name"].Value?.ToString() + ":" + node.DBParameters["OpcServerName"].Value?.ToString();
                                            foundgrpChild.DBParameters["ChannelName"].Value = node.DBParameters["Name"].Value;
                                            OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, foundgrpChild.Key));
                                        }
                                    }
                                }
                            }
                            node.ApplyChanges();

                            // A changed HierarchBrowseSeparator also raises AfterNodeUpdated, even
                            // when the caption stays the same; GetElements hands this separator to
                            // ItemEditorTable.SetSeparator.
                            bool bAfterChangedUpdate = ((string)row["HierarchBrowseSeparator", DataRowVersion.Original] != (string)row["HierarchBrowseSeparator", DataRowVersion.Current]) ? true : false;

                            // The caption is 'Name:OpcServerName', e.g. 'PLC1:Srv.1'.
                            string sName = (string)row["Name"] + ":" + (string)row["OpcServerName"];
                            if (node.Text != sName)
                            {
                                node.Text = sName;
                                bAfterChangedUpdate = true;
                            }
                            if (bAfterChangedUpdate)
                            {
                                OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, node.Key));
                            }

                            // Update node in ItemLanguageSystem
                            LanguageSystem languageSystem = this._dbConnect.Systems[SystemTypes.ItemLanguage] as LanguageSystem;
                            if ((languageSystem != null) && (languageSystem.IsInitialized == true))
                            {
                                Node nodeToUpdate = languageSystem.GetTextGroupNodeFromXPath(sTextPath);
                                nodeToUpdate.Text = node.DBParameters["Name"].Value?.ToString();
                                nodeToUpdate.ApplyChanges();
                                nodeToUpdate.DBParameters["Name"].Value = nodeToUpdate.Text;
                                nodeToUpdate.DBParameters["Name"].ApplyChanges();

                                OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.ItemLanguage, nodeToUpdate.Key));
                            }
                        }
                        catch (Exception)
                        {
                            _dbConnect.EndTransaction(sTransactionPath, false);
                            _dbConnect.EndTransaction(sTextTransactionPath, false);
                            node.RejectChanges();
                            return;
                        }
                        _dbConnect.EndTransaction(sTransactionPath, true);
                        _dbConnect.EndTransaction(sTextTransactionPath, true);
                        break;

                    case NodeTypes.StructDef:
                        string sStructXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Structures/child::Structure" +
                                              "[@Name='" + ((node.DBParameters["Name"].IsChanged) ? node.DBParameters["Name"].OriginalValue : node.DBParameters["Name"].Value)?.ToString() + "']";
                        string sStructTextPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem" +
                                                 "/child::Group[@Name='ItemSystem']/child::Groups/child::Group[@Name='Structures']" +
                                                 "/child::Groups/child::Group[@Name='" + ((node.DBParameters["Name"].IsChanged) ? node.DBParameters["Name"].OriginalValue : node.DBParameters["Name"].Value)?.ToString() + "']";
                        sTransactionPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Structures";

                        _dbConnect.BeginTransaction(sTransactionPath);
                        try
                        {
                            XmlNode structXmlNode = _dbConnect.ProjectDB.SelectSingleNode(sStructXPath, _dbConnect.NamespaceManager);

                            node.DBParameters["Name"].Value = row["Name"];
                            if (node.DBParameters["Name"].IsChanged)
                            {
                                string newStructName = node.DBParameters["Name"].Value.ToString();
                                // Structure names are checked against every Structure under
                                // Structures.
                                if (_dbConnect.ProjectDB.SelectSingleNode("/child::MelveLorProjectFile/child::ItemSystem/child::Structures/descendant::Structure" +
                                                                           "[@Name='" + newStructName + "']") != null)
                                {
                                    throw new Exception("Definition already exists");
                                }
                            }

                            XMLHelper.WriteParameters(parameter, structXmlNode);
                            // After a rename the element's Name attribute, the structure's
                            // language group in every document, every Item typed as this struct
                            // and every Member typed as this struct all move to the new name.
                            if (node.DBParameters["Name"].IsChanged)
                            {
                                // Automatically change the name of the structure
                                structXmlNode.Attributes["Name"].Value = node.DBParameters["Name"].Value?.ToString();

                                // Automatically change Structname in Langugage section
                                _dbConnect.ProjectDB.SelectSingleNode(sStructTextPath, _dbConnect.NamespaceManager).Attributes["Name"].Value = node.DBParameters["Name"].Value?.ToString();
                                foreach (XmlDocument langDB in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                                {
                                    langDB.SelectSingleNode(sStructTextPath, _dbConnect.NamespaceManager).Attributes["Name"].Value = node.DBParameters["Name"].Value?.ToString();
                                }

                                //Update items which refer to this struct
                                string sStructuresInItems = "/child::MelveLorProjectFile/child::ItemSystem" +
                                                        string.Format("/descendant::Item[@Type='Struct' and @Struct='{0}']", node.DBParameters["Name"].OriginalValue);
                                foreach (XmlNode itemChild in _dbConnect.ProjectDB.SelectNodes(sStructuresInItems))
                                {
                                    itemChild.Attributes["Struct"].Value = (string)node.DBParameters["Name"].Value;
                                }

                                string sStructuresInMembers = "/child::MelveLorProjectFile/child::ItemSystem" +
                                        string.Format("/descendant::Member[@Type='Struct' and @Struct='{0}']", node.DBParameters["Name"].OriginalValue);
                                foreach (XmlNode itemChild in _dbConnect.ProjectDB.SelectNodes(sStructuresInMembers))
                                {
                                    itemChild.Attributes["Struct"].Value = (string)node.DBParameters["Name"].Value;
                                }
                            }

                            _dbConnect.XmlDBManger.ValidateSubNode(sTransactionPath, null);

                            node.ApplyChanges();
                            string structName = (string)row["Name"];
                            if (node.Text != structName)
                            {
                                node.Text = structName;
                                OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, node.Key));
                            }

                            // Update node in ItemLanguageSystem
                            LanguageSystem languageSystem = this._dbConnect.Systems[SystemTypes.ItemLanguage] as LanguageSystem;
                            if ((languageSystem != null) && (languageSystem.IsInitialized == true))
                            {
                                Node nodeToStructUpdate = languageSystem.GetTextGroupNodeFromXPath(sStructTextPath);
                                nodeToStructUpdate.Text = node.DBParameters["Name"].Value?.ToString();
                                nodeToStructUpdate.ApplyChanges();
                                nodeToStructUpdate.DBParameters["Name"].Value = nodeToStructUpdate.Text;
                                nodeToStructUpdate.DBParameters["Name"].ApplyChanges();

                                OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.ItemLanguage, nodeToStructUpdate.Key));
                            }
                        }
                        catch (Exception)
                        {
                            _dbConnect.EndTransaction(sTransactionPath, false);
                            node.RejectChanges();
                            return;
                        }
                        _dbConnect.EndTransaction(sTransactionPath, true);
                        break;
                }
            }
        }

        /// <summary>
        /// provide all items (texts and configuration) for the given grouptype (groups, channel, units)
        /// </summary>
        /// <param name="nodeType">Which configuration to use (eg channel or group)</param>
        /// <returns>the configured entries as a dictionary</returns>
        private ConfigurationDictionary GetGroupsConfiguration(NodeTypes nodeType)
        {
            // Builds the column configuration for the property grid of one node type, or for the
            // list grid of a container type; a type with no case gets an empty dictionary.
            // Invisible entries are added by name only or with a translation key; visible entries
            // also name a field type.
            ConfigurationDictionary configuration = new ConfigurationDictionary(this._resTexts);
            switch (nodeType)
            {
                #region channels node
                case NodeTypes.Channels:
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configuration.AddInvisibleConfigurationEntry("ComputerName");
                    configuration.AddInvisibleConfigurationEntry("sType");
                    configuration.AddInvisibleConfigurationEntry("ManageOPCconfig");
                    configuration.AddInvisibleConfigurationEntry("Security");
                    configuration.AddInvisibleConfigurationEntry("Encryption");
                    configuration.AddInvisibleConfigurationEntry("SecurityAndEncryptionOptions");
                    configuration.AddInvisibleConfigurationEntry("ServerCertificate");
                    // Name is the frozen first column and gets the invalid-input rules for special
                    // names of this system and node type.
                    ConfigurationEntry channelsEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.StringField, "Channel.Parameter.Name");
                    channelsEntry.FrozenColumnIndex = 1;
                    channelsEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, SystemTypes.DataAccess, nodeType, false, channelsEntry.ClipboardName);
                    // The Type selection lists the values 0, 1, 2, 3, 7 and 5, each captioned by
                    // the resource 'ChannelTypes.Enum.' plus the number, and is locked.
                    channelsEntry = configuration.AddVisibleConfigurationEntry("Type", FieldType.SelectionField, "Channel.Parameter.Type");
                    channelsEntry.EnumerationValues.Add(0, _resTexts.GetText("ChannelTypes.Enum." + 0.ToString()));
                    channelsEntry.EnumerationValues.Add(1, _resTexts.GetText("ChannelTypes.Enum." + 1.ToString()));
                    channelsEntry.EnumerationValues.Add(2, _resTexts.GetText("ChannelTypes.Enum." + 2.ToString()));
                    channelsEntry.EnumerationValues.Add(3, _resTexts.GetText("ChannelTypes.Enum." + 3.ToString()));
                    channelsEntry.EnumerationValues.Add(7, _resTexts.GetText("ChannelTypes.Enum." + 7.ToString()));
                    channelsEntry.EnumerationValues.Add(5, _resTexts.GetText("ChannelTypes.Enum." + 5.ToString()));
                    channelsEntry.Locked = true;
                    configuration.AddVisibleConfigurationEntry("OpcServerName", FieldType.ProgIDField, "Channel.Parameter.OPC_DRVName");
                    configuration.AddInvisibleConfigurationEntry("ProgIDConfigTool");
                    configuration.AddVisibleConfigurationEntry("ShortDescriptor", FieldType.StringField, "Channel.Parameter.Description");
                    channelsEntry = configuration.AddVisibleConfigurationEntry("HierarchBrowseSeparator", FieldType.StringField, "Channel.Parameter.Separator");
                    channelsEntry.Locked = true;
                    configuration.AddVisibleConfigurationEntry("Comment", FieldType.StringField, "Channel.Parameter.Comment");
                    configuration.AddVisibleConfigurationEntry("Enabled", FieldType.AlarmField, "Channel.Parameter.Enabled");
                    configuration.AddInvisibleConfigurationEntry("Browser", "Channel.Parameter.Browser");
                    configuration.AddInvisibleConfigurationEntry("BrowserConfig", "Channel.Parameter.BrowserConfig");
                    configuration.AddInvisibleConfigurationEntry("BrowserProperties", "Channel.Parameter.BrowserProperties");
                    break;
                #endregion
                #region channel node
                case NodeTypes.Channel:
                case NodeTypes.ChannelDRV:
                case NodeTypes.ChannelOPCUA:
                    configuration.AddInvisibleConfigurationEntry("Comment", "Channel.Parameter.Comment");
                    configuration.AddInvisibleConfigurationEntry("Enabled", "Channel.Parameter.Enabled");
                    configuration.AddInvisibleConfigurationEntry("ShortDescriptor", "Channel.Parameter.ShortDescriptor");
                    // For a single channel every entry is invisible except Type; the Name entry
                    // still carries the special-name input rules.
                    ConfigurationEntry entry = configuration.AddInvisibleConfigurationEntry("Name", "Channel.Parameter.Name");
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    configuration.AddInvisibleConfigurationEntry("HierarchBrowseSeparator", "Channel.Parameter.Separator");
                    configuration.AddInvisibleConfigurationEntry("Browser", "Channel.Parameter.Browser");
                    configuration.AddInvisibleConfigurationEntry("BrowserConfig", "Channel.Parameter.BrowserConfig");
                    configuration.AddInvisibleConfigurationEntry("BrowserProperties", "Channel.Parameter.BrowserProperties");

                    if ((nodeType == NodeTypes.Channel) ||
                        (nodeType == NodeTypes.ChannelDRV))
                    {
                        configuration.AddInvisibleConfigurationEntry("Configuration", "Channel.Parameter.Configuration");
                    }

                    // The server-name entry uses the driver-name clipboard text for driver
                    // channels and the OPC text otherwise.
                    ConfigurationEntry configEntry = configuration.AddInvisibleConfigurationEntry("OpcServerName", "ChannelOPC.Parameter.OpcServerName");
                    // we use a different translation text for the server name. It depends on the driver type
                    if (nodeType == NodeTypes.ChannelDRV)
                    {
                        configEntry.ClipboardName = _resTexts.GetClipboardName("ChannelDRV.Parameter.DriverName");
                    }

                    ConfigurationEntry typeEntry = configuration.AddVisibleConfigurationEntry("Type", FieldType.IntegerField, "Channel.Parameter.Type");
                    if (nodeType == NodeTypes.Channel)
                    {
                        configuration.AddInvisibleConfigurationEntry("ComputerName", "ChannelOPC.Parameter.ComputerName");
                        configuration.AddInvisibleConfigurationEntry("IgnoreBadQualityValues", "ChannelOPC.Parameter.IgnoreBadQualityValues");
                        // OPC channels get a visible StructureAccess selection with the values 0,
                        // 1 and 2, captioned from resource keys ending in those numbers.
                        ConfigurationEntry childEntry = configuration.AddVisibleConfigurationEntry("StructureAccess", FieldType.SelectionField);
                        for (int i = 0; i < 3; i++)
                        {
                            childEntry.EnumerationValues.Add(new EnumerationValue(i, this._resTexts.GetText("ChannelOPC.Parameter.StructureAccess.EnumValue." + i.ToString())));
                        }
                    }
                    else if (nodeType == NodeTypes.ChannelOPCUA)
                    {
                        configuration.AddInvisibleConfigurationEntry("ComputerName", "ChannelOPC.Parameter.ComputerName");
                        configuration.AddInvisibleConfigurationEntry("IgnoreBadQualityValues", "ChannelOPC.Parameter.IgnoreBadQualityValues");
                        configuration.AddInvisibleConfigurationEntry("SampleInactiveItems", "ChannelOPC.Parameter.SampleInactiveItems");
                        configuration.AddInvisibleConfigurationEntry("EncryptionNone", "ChannelOPC.Parameter.EncryptionNone");
                        configuration.AddInvisibleConfigurationEntry("EncryptionBasic128", "ChannelOPC.Parameter.EncryptionBasic128");
                        configuration.AddInvisibleConfigurationEntry("EncryptionBasic128Rsa15", "ChannelOPC.Parameter.EncryptionBasic128Rsa15");
                        configuration.AddInvisibleConfigurationEntry("EncryptionBasic192", "ChannelOPC.Parameter.EncryptionBasic192");
                        configuration.AddInvisibleConfigurationEntry("EncryptionBasic192Rsa15", "ChannelOPC.Parameter.EncryptionBasic192Rsa15");
                        configuration.AddInvisibleConfigurationEntry("EncryptionBasic256", "ChannelOPC.Parameter.EncryptionBasic256");
                        configuration.AddInvisibleConfigurationEntry("EncryptionBasic256Rsa15", "ChannelOPC.Parameter.EncryptionBasic256Rsa15");
                        configuration.AddInvisibleConfigurationEntry("EncryptionBasic256Sha256", "ChannelOPC.Parameter.EncryptionBasic256Sha256");
                        configuration.AddInvisibleConfigurationEntry("SecurityUnsafe", "ChannelOPC.Parameter.SecurityUnsafe");
                        configuration.AddInvisibleConfigurationEntry("SecurityIdentifire", "ChannelOPC.Parameter.SecurityIdentifire");
                        configuration.AddInvisibleConfigurationEntry("SecurityIdentifireAndCrypt", "ChannelOPC.Parameter.SecurityIdentifireAndCrypt");
                        configuration.AddInvisibleConfigurationEntry("ServerCertificate", "ChannelOPC.Parameter.ServerCertificate");
                        // OPC UA channels get the encryption and security flag columns as
                        // invisible entries and a SecurityAndEncryptionOptions selection with
                        // values 0 and 1, itself set invisible.
                        ConfigurationEntry childEntry = configuration.AddVisibleConfigurationEntry("SecurityAndEncryptionOptions", FieldType.SelectionField, "ChannelOPC.Parameter.SecurityAndEncryptionOptions");
                        childEntry.Visible = false;
                        for (int i = 0; i < 2; i++)
                        {
                            childEntry.EnumerationValues.Add(new EnumerationValue(i, this._resTexts.GetText("ChannelOPC.Parameter.SecurityAndEncryptionOptions.EnumValue." + i.ToString())));
                        }
                    }
                    break;
                #endregion
                #region group node
                case NodeTypes.Group:
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    ConfigurationEntry grpEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.StringField, "Group.Parameter.Name");
                    grpEntry.FrozenColumnIndex = 1;
                    grpEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, SystemTypes.DataAccess, nodeType, false, grpEntry.ClipboardName);
                    configuration.AddVisibleConfigurationEntry("Cmt", FieldType.StringField, "Group.Parameter.Comment");
                    // ActivationMode offers the values 0 and 4; value 4 takes its caption from the
                    // 'EnumValue.3' resource.
                    ConfigurationEntry cfgEntry = configuration.AddVisibleConfigurationEntry("ActivationMode", FieldType.SelectionField, "Group.Parameter.ActivationMode");
                    cfgEntry.EnumerationValues.Add(new EnumerationValue(0, this._resTexts.GetText("Group.Parameter.ActiveMode.EnumValue." + 0.ToString())));
                    cfgEntry.EnumerationValues.Add(new EnumerationValue(4, this._resTexts.GetText("Group.Parameter.ActiveMode.EnumValue." + 3.ToString())));
                    configuration.AddInvisibleConfigurationEntry("Activation");
                    configuration.AddVisibleConfigurationEntry("On", FieldType.AlarmField, "Group.Parameter.DefinitionActive");
                    configuration.AddInvisibleConfigurationEntry("PercentDeadband");
                    configuration.AddInvisibleConfigurationEntry("AsyncRead");
                    configuration.AddVisibleConfigurationEntry("UpdateRate", FieldType.IntegerField, "Group.Parameter.ScanTime");
                    configuration.AddInvisibleConfigurationEntry("TimeBias");
                    configuration.AddInvisibleConfigurationEntry("AsyncWrite");
                    break;
                #endregion
                #region unitclasses
                case NodeTypes.UnitClassVD:
                case NodeTypes.UnitClassLD:
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    // Add an extra column which holds the type of the switch variable/language
                    configuration.AddInvisibleConfigurationEntry("SwitchType");
                    ConfigurationEntry unitEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.StringField, "UnitClassVD.Parameter.Name");
                    unitEntry.FrozenColumnIndex = 1;
                    unitEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, SystemTypes.DataAccess, nodeType, false, unitEntry.ClipboardName);
                    configuration.AddVisibleConfigurationEntry("Cmt", FieldType.StringField, "UnitClassVD.Parameter.Comment");
                    // add additional fields. If both node types make sense we add the same field to both configurations with the same name. This is because the common parts of the grid should be reused.
                    if (nodeType == NodeTypes.UnitClassVD)
                    {
                        // Process classes choose their Switch as an item; display classes choose a
                        // language whose values come from the Global system's GlobalConfiguration
                        // page, converted to strings to match the text LCID stored in the
                        // attribute.
                        configuration.AddVisibleConfigurationEntry("Switch", FieldType.ItemField, "UnitClassVD.Parameter.SwitchVariable");
                    }
                    else if (nodeType == NodeTypes.UnitClassLD)
                    {
                        // the default language is the first language entry. but we only need the LCID of the language for the valuation
                        ConfigurationEntry switchEntry = configuration.AddVisibleConfigurationEntry("Switch", FieldType.SelectionField, "UnitClassLD.Parameter.DefaultLanguage");
                        // When the Global system is not present, the language list stays empty.
                        ISystem system = this._dbConnect.Systems[SystemTypes.Global];
                        if (system != null)
                        {
                            SystemDataPage editorTable = system.GetDataPage("GlobalConfiguration", EditorTableTypes.Configuration);
                            foreach (EnumerationValue enumVal in ((ConfigurationEntry)editorTable.Parameter.Configuration["Languages"]).EnumerationValues)
                            {
                                switchEntry.EnumerationValues.Add(new EnumerationValue(enumVal.Value.ToString(), enumVal.DisplayValue.ToString()));
                            }
                        }
                    }
                    break;
                #endregion
                #region structure node
                case NodeTypes.Structure:
                case NodeTypes.StructDef:
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    ConfigurationEntry strEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.StringField, "Structure.Parameter.Name");
                    strEntry.FrozenColumnIndex = 1;
                    strEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, SystemTypes.DataAccess, nodeType, false, strEntry.ClipboardName);
                    configuration.AddVisibleConfigurationEntry("Comment", FieldType.StringField, "Structure.Parameter.Comment");
                    configuration.AddVisibleConfigurationEntry("OrderByOffset", FieldType.AlarmField, "Structure.Parameter.OrderByOffset");
                    break;
                #endregion
                #region multiplexer
                case NodeTypes.Multiplexers:
                case NodeTypes.Multiplexer:
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    ConfigurationEntry multiplexerEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.StringField, "Multiplexer.Parameter.Name");
                    multiplexerEntry.FrozenColumnIndex = 1;
                    multiplexerEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, SystemTypes.DataAccess, nodeType, false, multiplexerEntry.ClipboardName);
                    configuration.AddInvisibleConfigurationEntry("Cmt", "Multiplexer.Parameter.Comment");
                    // SwitchItem is an item field filtered to the internal provider, and it is
                    // hidden.
                    ConfigurationEntry switchentry = configuration.AddVisibleConfigurationEntry("SwitchItem", FieldType.ItemField, "Multiplexer.Parameter.Switch");
                    switchentry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._dbConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Intern, SystemTypes.DataAccess, nodeType, false, switchentry.ClipboardName);
                    switchentry.Visible = false;
                    configuration.AddInvisibleConfigurationEntry("DefState", "Multiplexer.Parameter.DefaultValue");
                    break;
                    #endregion
            }

            return configuration;
        }

        /// <summary>
        /// provide all subgroups (texts and configuration) for the given node
        /// </summary>
        /// <param name="node">parent to the subgroups</param>
        /// <returns>subgroup editor table</returns>
        protected override EditorTable GetSubGroups(Node node)
        {
            // Builds the list table for a container node (Channels, Groups, UnitClassesLD/VD,
            // Structure, Multiplexers) with its configuration, allowed functions, captions and an
            // add-row service that names new rows from a localized 'New' text; other node types
            // yield null.
            EditorTable editorTable = null;
            switch (node.NodeType)
            {
                #region channel node
                case NodeTypes.Channels:
                    editorTable = GetChannels(node);
                    // RenameColumns is applied with DatabaseTypes.Text and
                    // DatabaseTypes.Configuration before the numeric Type column is added.
                    editorTable.TranslationBaseName = "ChannelOPC.Parameter";
                    XMLHelper.RenameColumns(editorTable, DatabaseTypes.Text, DatabaseTypes.Configuration);

                    // add an extra column which holds the type of the channel as a number
                    editorTable.Columns.Add("Type", typeof(int)).DefaultValue = 0;
                    // Type is derived from sType: empty gives VWOPC, 'OPCUA' gives VWOPCUA,
                    // anything else Driver. SetChannelsDataTable writes sType back from Type for
                    // added rows.
                    foreach (DataRow dataRow in editorTable.Rows)
                    {
                        if ((string)dataRow["sType"] == "")
                        {
                            dataRow["Type"] = (int)(ChannelTypes.VWOPC);
                        }
                        else if ((string)dataRow["sType"] == "OPCUA")
                        {
                            dataRow["Type"] = (int)(ChannelTypes.VWOPCUA);
                        }
                        else
                        {
                            dataRow["Type"] = (int)(ChannelTypes.Driver);
                        }
                    }

                    // Write internal variable nodes
                    DataRow internRow = editorTable.NewRow();
                    // A synthetic 'Intern' row of type InternVars is put first and the table is
                    // then accepted, so this row does not appear as an added row in
                    // SetChannelsDataTable.
                    internRow["Name"] = "Intern";
                    internRow["Type"] = (int)(ChannelTypes.InternVars);
                    internRow["ShortDescriptor"] = "";
                    internRow["Enabled"] = true;
                    editorTable.Rows.InsertAt(internRow, 0);
                    editorTable.AcceptChanges();

                    editorTable.Configuration = GetGroupsConfiguration(NodeTypes.Channels);
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Paste | EditFunctions.PasteIntoNewRow;
                    editorTable.Symbol = "ItemChannel";
                    editorTable.Caption = _resTexts.GetText("Channels.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("Channel.Caption");
                    // The add-row service names new rows from the localized 'Channel.New' text in
                    // the Name column.
                    editorTable.CreateAddRowService(_resTexts.GetText("Channel.New"), "Name");
                    break;
                #endregion
                #region group node
                case NodeTypes.Groups:
                    editorTable = GetGroups(node);
                    editorTable.Configuration = GetGroupsConfiguration(NodeTypes.Group);
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Paste | EditFunctions.PasteIntoNewRow;
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.GroupNode";
                    editorTable.Symbol = "ItemGroup";
                    editorTable.Caption = _resTexts.GetText("Groups.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("Group.Caption");
                    editorTable.CreateAddRowService(_resTexts.GetText("Group.New"), "Name");
                    break;
                #endregion
                #region unitclasses
                case NodeTypes.UnitClassesLD:
                case NodeTypes.UnitClassesVD:
                    editorTable = GetUnitClasses(node);

                    if (node.NodeType == NodeTypes.UnitClassesVD)
                    {
                        editorTable.Configuration = GetGroupsConfiguration(NodeTypes.UnitClassVD);
                    }
                    else if (node.NodeType == NodeTypes.UnitClassesLD)
                    {
                        editorTable.Configuration = GetGroupsConfiguration(NodeTypes.UnitClassLD);
                        // the default value shold be the LCID of the first language not the position in the list
                        editorTable.Columns["Switch"].DefaultValue = this._dbConnect.DefaultLanguageLCID.ToString();
                    }
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Paste | EditFunctions.PasteIntoNewRow;
                    editorTable.PropertyObjectTypeName = node.NodeType == NodeTypes.UnitClassesVD ?
                        "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UnitClassVDNode" :
                        "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UnitClassLDNode";
                    editorTable.Symbol = "ItemUnitClass";
                    editorTable.Caption = node.NodeType == NodeTypes.UnitClassesVD ? _resTexts.GetText("UnitClassesVD.Caption") : _resTexts.GetText("UnitClassesLD.Caption");
                    editorTable.CaptionItems = node.NodeType == NodeTypes.UnitClassesVD ? _resTexts.GetText("UnitClassVD.Caption") : _resTexts.GetText("UnitClassLD.Caption");
                    editorTable.CreateAddRowService(_resTexts.GetText("UnitClass.New"), "Name");
                    break;
                #endregion
                #region structure node
                case NodeTypes.Structure:
                    editorTable = GetStructures();
                    editorTable.Configuration = GetGroupsConfiguration(NodeTypes.StructDef);
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Paste | EditFunctions.PasteIntoNewRow;
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.StructureNode";
                    editorTable.Symbol = "ItemStructure";
                    editorTable.Caption = _resTexts.GetText("Structures.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("Structure.Caption");
                    editorTable.CreateAddRowService(_resTexts.GetText("Structure.New"), "Name");
                    break;
                #endregion
                #region multiplexer
                case NodeTypes.Multiplexers:
                    editorTable = GetMultiplexers();
                    editorTable.Configuration = GetGroupsConfiguration(NodeTypes.Multiplexer);
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Paste | EditFunctions.PasteIntoNewRow;
                    editorTable.Symbol = "ItemMultiplexer";
                    editorTable.Caption = _resTexts.GetText("Multiplexer.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("Multiplexer.Caption");
                    editorTable.CreateAddRowService(_resTexts.GetText("Multiplexer.New"), "Name");
                    break;
                    #endregion
            }
            if (editorTable != null)
            {
                editorTable.ParentNode = node;
            }

            return editorTable;
        }

        /// <summary>
        /// Dispatches grid changes of a container node: Channels go to SetChannelsDataTable, the
        /// other containers to the private SetSubGroups with the matching remove method as
        /// delegate. Other node types and a null table do nothing.
        /// </summary>
        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            RemoveNodeDelegate remNodeDele = null;

            if (groups != null)
            {
                switch (node.NodeType)
                {
                    case NodeTypes.Channels:
                        SetChannelsDataTable(groups);
                        break;
                    case NodeTypes.Groups:
                        remNodeDele = new RemoveNodeDelegate(RemoveGroup);
                        SetSubGroups(node, groups, remNodeDele);
                        break;
                    case NodeTypes.UnitClassesLD:
                    case NodeTypes.UnitClassesVD:
                        remNodeDele = new RemoveNodeDelegate(RemoveUnitClass);
                        SetSubGroups(node, groups, remNodeDele);
                        break;
                    case NodeTypes.Multiplexers:
                        remNodeDele = new RemoveNodeDelegate(RemoveMultiplexer);
                        SetSubGroups(node, groups, remNodeDele);
                        break;
                    case NodeTypes.Structure:
                        remNodeDele = new RemoveNodeDelegate(RemoveStructure);
                        SetSubGroups(node, groups, remNodeDele);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the column configuration for the element grids returned by GetElements, one case
        /// per node type: channel list, item lists of channels and internal variables, read-only
        /// item lists of groups and subgroups, units, multiplexer items and structure members.
        /// </summary>
        private ConfigurationDictionary GetElementsConfiguration(Node node)
        {
            // create a new configuration dictionary with the actual language from the setup (European, Russian, ... )
            ConfigurationDictionary configuration = new ConfigurationDictionary(this._resTexts);

            string sStructurePath = null;
            List<string> structureNames = null;

            switch (node.NodeType)
            {
                #region elements of channels node
                case NodeTypes.Channels:
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configuration.AddInvisibleConfigurationEntry("ComputerName");
                    ConfigurationEntry entry = configuration.AddVisibleConfigurationEntry("Name", FieldType.StringField, "Name(Resource!)");
                    entry.FrozenColumnIndex = 1;
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, node.SystemType, node.NodeType, true, entry.ClipboardName);
                    ConfigurationEntry childEntry = configuration.AddVisibleConfigurationEntry("Type", FieldType.SelectionField, "Type(Resource!)");
                    childEntry.EnumerationValues.Add((int)(ChannelTypes.InternDefinition), "Undefined");
                    childEntry.EnumerationValues.Add((int)(ChannelTypes.InternVars), "Intern");
                    childEntry.EnumerationValues.Add((int)(ChannelTypes.VWOPC), "VWOPC");
                    configuration.AddVisibleConfigurationEntry("OpcServerName", FieldType.ProgIDField, "OpcServerName(Resource!)");
                    configuration.AddVisibleConfigurationEntry("ProgIDConfigTool", FieldType.StringField, "ProgIDConfigTool(Resource!)");
                    configuration.AddVisibleConfigurationEntry("ShortDescriptor", FieldType.StringField, "ShortDescriptor(Resource!)");
                    configuration.AddVisibleConfigurationEntry("HierarchBrowseSeparator", FieldType.StringField, "HierarchBrowseSeparator(Resource!)");
                    configuration.AddVisibleConfigurationEntry("Comment", FieldType.StringField, "Comment(Resource!)");
                    configuration.AddVisibleConfigurationEntry("Enabled", FieldType.AlarmField, "Enabled(Resource!)");
                    break;
                #endregion
                #region elements of item node
                // the following cases are grouped by the use of the same or similar columns for the datagridview
                case NodeTypes.Channel:
                case NodeTypes.ChannelDRV:
                case NodeTypes.InternVars:
                case NodeTypes.ChannelOPCUA:
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    // strAccessRights, strDataType and Struct are invisible string columns that
                    // SetElements refreshes from the integer AccessRights and DataType columns
                    // before saving.
                    configuration.AddInvisibleConfigurationEntry("strAccessRights");
                    configuration.AddInvisibleConfigurationEntry("strDataType");
                    configuration.AddInvisibleConfigurationEntry("Struct");
                    // these cases have a channel column only (which is hidden/removed on the translation layer
                    if ((node.NodeType != NodeTypes.Group) &&
                        (node.NodeType != NodeTypes.ChannelSubGroup))
                    {
                        configuration.AddInvisibleConfigurationEntry("Namespace");
                    }
                    // internvars and group nodes have a channel column which should be displayed (group is not equal to edit group - editgroup means groupedit - group means items in a group node)
                    if (node.NodeType == NodeTypes.Group)
                    {
                        entry = configuration.AddVisibleConfigurationEntry("Channel", FieldType.StringField, "Item.Column.ChannelName");
                        entry.FrozenColumnIndex = 1;
                        entry = configuration.AddVisibleConfigurationEntry("TpdbItems.Name", FieldType.StringField, "Item.Column.Alias");
                        entry.FrozenColumnIndex = 2;
                        entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, node.SystemType, node.NodeType, true, entry.ClipboardName);
                    }
                    else if (node.NodeType == NodeTypes.ChannelSubGroup)
                    {
                        entry = configuration.AddVisibleConfigurationEntry("TpdbItems.Name", FieldType.StringField, "Item.Column.Alias");
                        entry.FrozenColumnIndex = 1;
                        entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, node.SystemType, node.NodeType, true, entry.ClipboardName);
                    }
                    else
                    {
                        entry = configuration.AddVisibleConfigurationEntry("TpdbItems.Name", FieldType.StringField, "Item.Column.Alias");
                        entry.FrozenColumnIndex = 1;
                        entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, node.SystemType, node.NodeType, true, entry.ClipboardName);
                    }
                    // add remaining columns
                    configuration.AddVisibleConfigurationEntry("MaxVal", FieldType.DoubleField, "Item.Column.MaxVal");
                    configuration.AddVisibleConfigurationEntry("MinVal", FieldType.DoubleField, "Item.Column.MinVal");
                    configuration.AddVisibleConfigurationEntry("FieldSize", FieldType.IntegerField, "Item.Column.FieldSize");
                    configuration.AddVisibleConfigurationEntry("Comment", FieldType.StringField, "Item.Column.Comment");
                    configuration.AddVisibleConfigurationEntry("Enabled", FieldType.AlarmField, "Item.Column.Enabled");
                    // DataType starts with the VT type list; when the channel supports structures
                    // it also gets one entry per structure, sorted by name, whose value is the
                    // name's hash code plus 0x10000. GetItems computes the same value, so a
                    // struct-typed item shows its structure's name.
                    ConfigurationEntry dataTypeEntry = configuration.AddVisibleConfigurationEntry("DataType", FieldType.SelectionField, "Item.Column.DataType");
                    dataTypeEntry.EnumerationValues.AddRange(VTTypeHelper.GetVTTypeEnumeration(false));
                    // check if the structures can be supported (add them as selection values)
                    if (IsChannelSupportedStructures(node) == true)
                    {
                        // Add structures
                        sStructurePath = "/child::MelveLorProjectFile/child::ItemSystem/child::Structures/child::Structure";
                        XmlNodeList structureList = _dbConnect.ProjectDB.SelectNodes(sStructurePath,
                                                                                      _dbConnect.NamespaceManager);
                        structureNames = new List<string>();
                        foreach (XmlNode structureNode in structureList)
                        {
                            structureNames.Add(structureNode.Attributes["Name"].Value);
                        }
                        structureNames.Sort();
                        foreach (string structureName in structureNames)
                        {
                            // To prevent the value of 0 we increment the unique number by 65536 (0x10000)
                            dataTypeEntry.EnumerationValues.Add(new EnumerationValue(structureName.GetHashCode() + 0x10000, structureName));
                        }
                    }
                    // For internal variables AccessPath, ItemAccess, AccessRights and
                    // UnitClassIDItemDependent are hidden.
                    ConfigurationEntry accessPathEntry = configuration.AddVisibleConfigurationEntry("AccessPath", FieldType.StringField, "Item.Column.AccessPath");
                    if (node.NodeType == NodeTypes.InternVars)
                    {
                        accessPathEntry.Visible = false;
                    }
                    ConfigurationEntry accessEntry = configuration.AddVisibleConfigurationEntry("ItemAccess", FieldType.StringField, "Item.Column.ItemAccessOPC");
                    if (node.NodeType == NodeTypes.InternVars)
                    {
                        accessEntry.Visible = false;
                    }
                    configuration.AddVisibleConfigurationEntry("AccessRights", FieldType.SelectionField, "Item.Column.AccessRights");
                    ConfigurationEntry accessRightsEntry = configuration["AccessRights"];
                    if (node.NodeType == NodeTypes.InternVars)
                    {
                        accessRightsEntry.Visible = false;
                    }
                    // Access rights offer the values 1 to 4, captioned by
                    // 'Item.Column.AccessRights.EnumValue.' plus the number.
                    for (int i = 1; i <= 4; i++)
                    {
                        accessRightsEntry.EnumerationValues.Add(new EnumerationValue(i, this._resTexts.GetText("Item.Column.AccessRights.EnumValue." + i.ToString())));
                    }
                    configuration.AddVisibleConfigurationEntry("DefaultVal", FieldType.StringField, "Item.Column.DefaultVal");
                    configuration.AddInvisibleConfigurationEntry("DefaultMode");
                    ConfigurationEntry unitDispEntry = configuration.AddVisibleConfigurationEntry("UnitClassIDDisplayDependent", FieldType.SelectionField, "Item.Column.UnitClassIDDisplayDependent");
                    unitDispEntry.EnumerationValues.AddRange(GetUnitDispEnumValues());
                    ConfigurationEntry unitProcEntry = configuration.AddVisibleConfigurationEntry("UnitClassIDItemDependent", FieldType.SelectionField, "Item.Column.UnitClassIDItemDependent");
                    unitProcEntry.EnumerationValues.AddRange(GetUnitProcEnumValues());
                    if (node.NodeType == NodeTypes.InternVars)
                    {
                        unitProcEntry.Visible = false;
                    }
                    configuration.AddInvisibleConfigurationEntry("Options");
                    // idcolumns for the entity.cs
                    ConfigurationEntry groupEntry = configuration.AddVisibleConfigurationEntry("Group", FieldType.SelectionField, "Item.Column.GroupID");
                    // Group is hidden by default and shown only for channel item lists, where it
                    // lists every group name in the project as value and caption.
                    groupEntry.Visible = false;
                    if (node.NodeType == NodeTypes.Channel ||
                        node.NodeType == NodeTypes.ChannelDRV ||
                        node.NodeType == NodeTypes.ChannelOPCUA)
                    {
                        groupEntry.Visible = true;
                        foreach (XmlNode groupNode in _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::ItemSystem/child::Groups/child::Group", _dbConnect.NamespaceManager))
                        {
                            groupEntry.EnumerationValues.Add(new EnumerationValue(groupNode.Attributes["Name"].Value,
                                                                                    groupNode.Attributes["Name"].Value));
                        }
                    }
                    // these cases dont need following columns
                    if ((node.NodeType != NodeTypes.Group) &&
                        (node.NodeType != NodeTypes.ChannelSubGroup))
                    {
                        // Text and ParamNames are added here for channel and internal item lists.
                        configuration.AddVisibleConfigurationEntry("Text", FieldType.TextField, "Item.Column.Text");
                        configuration.AddInvisibleConfigurationEntry("ParamNames", "Item.Column.ParamNames");
                    }
                    // category entity Message Attributes add the vis columns for mdb
                    configuration.AddInvisibleConfigurationEntry("OPCKernel");
                    configuration.AddInvisibleConfigurationEntry("Logging");
                    // PowerTags is added as a visible field type but then hidden.
                    ConfigurationEntry powerTagsEntry = configuration.AddVisibleConfigurationEntry("PowerTags", FieldType.AlarmField, "Item.Column.PowerTags");
                    // this setting is not supported by RaldeRen NET
                    powerTagsEntry.Visible = false;
                    configuration.AddInvisibleConfigurationEntry("ClientIntern");
                    break;
                #endregion
                #region elements of channelsubgroup node
                case NodeTypes.Group:
                case NodeTypes.ChannelSubGroup:
                    // Group and subgroup lists hide nearly every column; only the alias,
                    // ItemAccess and, for groups, the Channel column stay visible.
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configuration.AddInvisibleConfigurationEntry("strAccessRights");
                    // these cases have a channel column only (which is hidden/removed on the translation layer
                    if (node.NodeType != NodeTypes.Group)
                    {
                        configuration.AddInvisibleConfigurationEntry("Namespace");
                    }
                    // internvars and group nodes have a channel column which should be displayed (group is not equal to edit group - editgroup means groupedit - group means items in a group node)
                    if (node.NodeType == NodeTypes.Group)
                    {
                        entry = configuration.AddVisibleConfigurationEntry("Channel", FieldType.StringField, "Item.Column.ChannelName");
                        entry.FrozenColumnIndex = 1;
                        entry = configuration.AddVisibleConfigurationEntry("TpdbItems.Name", FieldType.StringField, "Item.Column.Alias");
                        entry.FrozenColumnIndex = 2;
                        entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, node.SystemType, node.NodeType, true, entry.ClipboardName);
                    }
                    else
                    {
                        entry = configuration.AddVisibleConfigurationEntry("TpdbItems.Name", FieldType.StringField, "Item.Column.Alias");
                        entry.FrozenColumnIndex = 1;
                        entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, node.SystemType, node.NodeType, true, entry.ClipboardName);
                    }
                    // add invisible remaining columns
                    configuration.AddInvisibleConfigurationEntry("MaxVal");
                    configuration.AddInvisibleConfigurationEntry("MinVal");
                    configuration.AddInvisibleConfigurationEntry("AccessPath");
                    configuration.AddVisibleConfigurationEntry("ItemAccess", FieldType.StringField, "Item.Column.ItemAccessOPC");//necessary to get GroupID
                    configuration.AddInvisibleConfigurationEntry("FieldSize");
                    configuration.AddInvisibleConfigurationEntry("Comment");
                    configuration.AddInvisibleConfigurationEntry("Enabled");
                    configuration.AddInvisibleConfigurationEntry("DataType");
                    configuration.AddInvisibleConfigurationEntry("AccessRights");
                    configuration.AddInvisibleConfigurationEntry("DefaultVal");
                    configuration.AddInvisibleConfigurationEntry("DefaultMode");
                    configuration.AddInvisibleConfigurationEntry("UnitClassIDDisplayDependent");
                    configuration.AddInvisibleConfigurationEntry("UnitClassIDItemDependent");
                    configuration.AddInvisibleConfigurationEntry("Options");
                    configuration.AddInvisibleConfigurationEntry("OPCKernel");
                    configuration.AddInvisibleConfigurationEntry("Logging");
                    configuration.AddInvisibleConfigurationEntry("PowerTags");
                    configuration.AddInvisibleConfigurationEntry("ClientIntern");
                    configuration.AddInvisibleConfigurationEntry("strDataType");
                    configuration.AddInvisibleConfigurationEntry("Struct");
                    break;
                #endregion
                #region elements of UnitClassVD
                case NodeTypes.UnitClassVD:
                case NodeTypes.UnitClassLD:
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    ConfigurationEntry unitEntry;
                    if (node.NodeType == NodeTypes.UnitClassVD)
                    {
                        // Process units take SwitchID as a plain integer; display units pick an
                        // LCID from the connection's LCIDs, parsed with int.Parse and captioned
                        // through LanguageHelper.GetLocaleString.
                        unitEntry = configuration.AddVisibleConfigurationEntry("SwitchID", FieldType.IntegerField, "Unit.Column.SwitchID");
                    }
                    else
                    {
                        // if we are in language mode provide a LCID selection instead of an incremeted number
                        unitEntry = configuration.AddVisibleConfigurationEntry("SwitchID", FieldType.SelectionField, "Unit.Column.SwitchID");
                        // load languages stored in the global node and set the values for the combobox
                        foreach (string lcidTemp in this._dbConnect.LCIDs)
                        {
                            unitEntry.EnumerationValues.Add(new EnumerationValue(int.Parse(lcidTemp), LanguageHelper.GetLocaleString(int.Parse(lcidTemp), true)));
                        }
                    }
                    unitEntry.FrozenColumnIndex = 1;
                    unitEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, node.SystemType, node.NodeType, true, unitEntry.ClipboardName);
                    configuration.AddVisibleConfigurationEntry("DecPointDisp", FieldType.IntegerField, "Unit.Column.DecPointDisp");
                    configuration.AddVisibleConfigurationEntry("PhysicalUnitText", FieldType.LanguageStringField, "Unit.Column.PhysicalUnitText");
                    configuration.AddVisibleConfigurationEntry("x1", FieldType.DoubleField, "Unit.Column.x1");
                    configuration.AddVisibleConfigurationEntry("x2", FieldType.DoubleField, "Unit.Column.x2");
                    configuration.AddVisibleConfigurationEntry("y1", FieldType.DoubleField, "Unit.Column.y1");
                    configuration.AddVisibleConfigurationEntry("y2", FieldType.DoubleField, "Unit.Column.y2");
                    break;
                #endregion
                #region elements of MultiplexerState
                case NodeTypes.Multiplexer:
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configuration.AddInvisibleConfigurationEntry("Multiplexer");
                    configuration.AddInvisibleConfigurationEntry("DataTypeDefaultItem");
                    // Only the Item column is configured here; GetElements adds one column entry
                    // per state.
                    ConfigurationEntry multiplexerEntry = configuration.AddVisibleConfigurationEntry("Item", FieldType.StringField, "ItemAdaptorElement.Column.OutItem");
                    multiplexerEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, node.SystemType, node.NodeType, true, multiplexerEntry.ClipboardName);
                    multiplexerEntry.FrozenColumnIndex = 1;
                    break;
                #endregion
                #region elements of StructMember
                case NodeTypes.StructDef:
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configuration.AddInvisibleConfigurationEntry("ParamNames", "StructMember.Column.ParamNames");
                    configuration.AddInvisibleConfigurationEntry("Options");
                    configuration.AddInvisibleConfigurationEntry("Type");
                    configuration.AddInvisibleConfigurationEntry("Struct");
                    configuration.AddInvisibleConfigurationEntry("StructID");
                    configuration.AddInvisibleConfigurationEntry("OPCKernel");
                    configuration.AddInvisibleConfigurationEntry("Logging");
                    configuration.AddInvisibleConfigurationEntry("ClientIntern");
                    configuration.AddInvisibleConfigurationEntry("PowerTags", "StructMember.Column.PowerTags");
                    ConfigurationEntry strEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.StringField, "StructMember.Column.Name");
                    strEntry.FrozenColumnIndex = 1;
                    strEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SpecialNames, node.SystemType, node.NodeType, true, strEntry.ClipboardName);
                    // special case in StructMemberEditorTable we assumed offsetOrder as integer
                    // therefore column name must not changed to OrderNum or offset
                    ConfigurationEntry structEntry = configuration.AddVisibleConfigurationEntry("OrderNum", FieldType.UnsignedIntegerField, "StructMember.Column.OrderNum");
                    structEntry.FrozenColumnIndex = 2;
                    configuration.AddVisibleConfigurationEntry("Cnt", FieldType.IntegerField, "StructMember.Column.FieldSize");
                    configuration.AddVisibleConfigurationEntry("Cmt", FieldType.StringField, "StructMember.Column.Comment");
                    configuration.AddVisibleConfigurationEntry("Def", FieldType.StringField, "StructMember.Column.DefaultVal");
                    configuration.AddVisibleConfigurationEntry("Max", FieldType.StringField, "StructMember.Column.MaxVal");
                    configuration.AddVisibleConfigurationEntry("Min", FieldType.StringField, "StructMember.Column.MinVal");
                    ConfigurationEntry unitDisp = configuration.AddVisibleConfigurationEntry("UnitDisp", FieldType.SelectionField, "StructMember.Column.UnitClassIDDisplayDependent");
                    unitDisp.EnumerationValues.AddRange(GetUnitDispEnumValues());
                    ConfigurationEntry unitProc = configuration.AddVisibleConfigurationEntry("UnitProc", FieldType.SelectionField, "StructMember.Column.UnitClassIDItemDependent");
                    unitProc.EnumerationValues.AddRange(GetUnitProcEnumValues());
                    if (node.NodeType == NodeTypes.InternVars)
                    {
                        unitProc.Visible = false;
                    }
                    // Members always get the structure entries in DataType, sorted by name, with
                    // the same hash-based values as item lists.
                    ConfigurationEntry dataTypeEntryMember = configuration.AddVisibleConfigurationEntry("DataType", FieldType.SelectionField, "StructMember.Column.DataType");
                    dataTypeEntryMember.EnumerationValues.AddRange(VTTypeHelper.GetVTTypeEnumeration(true));
                    // Add structures
                    sStructurePath = "/child::MelveLorProjectFile/child::ItemSystem/child::Structures/child::Structure";
                    XmlNodeList memberStructureList = _dbConnect.ProjectDB.SelectNodes(sStructurePath, _dbConnect.NamespaceManager);
                    structureNames = new List<string>();
                    foreach (XmlNode structureNode in memberStructureList)
                    {
                        structureNames.Add(structureNode.Attributes["Name"].Value);
                    }
                    structureNames.Sort();
                    foreach (string structureName in structureNames)
                    {
                        // To prevent the value of 0 we increment the unique number by 65536 (0x10000)
                        dataTypeEntryMember.EnumerationValues.Add(new EnumerationValue(structureName.GetHashCode() + 0x10000, structureName));
                    }
                    configuration.AddVisibleConfigurationEntry("Text", FieldType.TextField, "StructMember.Column.Text");
                    break;
                #endregion
            }

            return configuration;
        }

        /// <summary>
        /// Return if Channel support structures
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool IsChannelSupportedStructures(Node node)
        {
            // set return value for normal channels node to true
            bool bRet = true;
            // Nodes other than the three channel kinds return true. Channels pass ProgID for
            // drivers or OpcServerName for OPC and OPC UA, or an empty string when the parameter
            // is missing or DBNull; DevicesHelper2 decides.
            string progID = string.Empty;

            if (node.NodeType == NodeTypes.ChannelDRV)
            {
                if (node.DBParameters != null &&
                    node.DBParameters.Contains("ProgID") &&
                    node.DBParameters["ProgID"].Value != System.DBNull.Value)
                {
                    progID = (string)node.DBParameters["ProgID"].Value;
                }

                bRet = DevicesHelper2.IsChannelSupportedStructures(ChannelTypes.Driver, progID);
            }
            else if (node.NodeType == NodeTypes.Channel)
            {
                if (node.DBParameters != null &&
                    node.DBParameters.Contains("OpcServerName") &&
                    node.DBParameters["OpcServerName"].Value != System.DBNull.Value)
                {
                    progID = (string)node.DBParameters["OpcServerName"].Value;
                }
                bRet = DevicesHelper2.IsChannelSupportedStructures(ChannelTypes.VWOPC, progID);
            }
            else if (node.NodeType == NodeTypes.ChannelOPCUA)
            {
                if (node.DBParameters != null &&
                    node.DBParameters.Contains("OpcServerName") &&
                    node.DBParameters["OpcServerName"].Value != System.DBNull.Value)
                {
                    progID = (string)node.DBParameters["OpcServerName"].Value;
                }
                bRet = DevicesHelper2.IsChannelSupportedStructures(ChannelTypes.VWOPCUA, progID);
            }

            return bRet;
        }

        protected override EditorTable GetElements(Node node)
        {
            // Builds the element grid of a node from the matching reader and
            // GetElementsConfiguration, then sets functions, property-object type, icon, captions
            // and add-row service; other node types yield null.
            EditorTable editorTable = null;
            switch (node.NodeType)
            {
                #region internvars
                case NodeTypes.InternVars:
                    editorTable = GetInternalVars();
                    editorTable.Configuration = GetElementsConfiguration(node);
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Paste | EditFunctions.PasteIntoNewRow;
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessItemRowObject";
                    editorTable.Symbol = "ItemItem";
                    editorTable.Caption = _resTexts.GetText("Items.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("Item.Caption");
                    // hand over the common base for the translations
                    editorTable.TranslationBaseName = "Item.Column";
                    XMLHelper.RenameColumns(editorTable, DatabaseTypes.Text, DatabaseTypes.Configuration);
                    // Internal items use '.' as separator and disable automatic ItemAccess
                    // writing; channel items below take the channel's HierarchBrowseSeparator
                    // instead.
                    string channelSeparator = ".";
                    ((ItemEditorTable)editorTable).SetSeparator(channelSeparator);
                    ((ItemEditorTable)editorTable).AllowAutoWriteItemAccess = false;
                    editorTable.CreateAddRowService(_resTexts.GetText("Item.New"), "TpdbItems.Name");
                    break;
                #endregion
                #region channelvars
                case NodeTypes.Channel:
                case NodeTypes.ChannelDRV:
                case NodeTypes.ChannelOPCUA:
                    editorTable = GetChannelVars(node);
                    editorTable.Configuration = GetElementsConfiguration(node);
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Paste | EditFunctions.PasteIntoNewRow;
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessItemRowObject";
                    editorTable.Symbol = "ItemItem";
                    editorTable.Caption = _resTexts.GetText("Items.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("Item.Caption");
                    // hand over the common base for the translations
                    editorTable.TranslationBaseName = "Item.Column";
                    XMLHelper.RenameColumns(editorTable, DatabaseTypes.Text, DatabaseTypes.Configuration);
                    channelSeparator = (string)node.DBParameters["HierarchBrowseSeparator"].Value;
                    ((ItemEditorTable)editorTable).SetSeparator(channelSeparator);
                    editorTable.CreateAddRowService(_resTexts.GetText("Item.New"), "TpdbItems.Name");
                    break;
                #endregion
                #region groupvars
                case NodeTypes.Group:
                case NodeTypes.ChannelSubGroup:
                    // Group and subgroup lists allow only Delete, and every configuration entry is
                    // locked.
                    if (node.NodeType == NodeTypes.Group)
                    {
                        editorTable = GetGroupVars(node);
                    }
                    else
                    {
                        editorTable = GetSubGroupVars(node);
                    }
                    editorTable.Configuration = GetElementsConfiguration(node);
                    editorTable.Functions = EditFunctions.Delete;
                    editorTable.Symbol = "ItemItem";
                    editorTable.Caption = _resTexts.GetText("Items.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("Item.Caption");
                    // hand over the common base for the translations
                    editorTable.TranslationBaseName = "Item.Column";
                    XMLHelper.RenameColumns(editorTable, DatabaseTypes.Text, DatabaseTypes.Configuration);
                    foreach (ConfigurationEntry configEntry in editorTable.Configuration.Values)
                    {
                        configEntry.Locked = true;
                    }
                    break;
                #endregion
                #region unitclassesVD
                case NodeTypes.UnitClassVD:
                    editorTable = GetUnitsVD(node);
                    editorTable.Configuration = GetElementsConfiguration(node);
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Paste | EditFunctions.PasteIntoNewRow;
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessUnitVD";
                    editorTable.Symbol = "ItemUnit";
                    editorTable.Caption = _resTexts.GetText("Units.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("Unit.Caption");
                    // hand over the common base for the translations
                    editorTable.TranslationBaseName = "Unit.Column";
                    XMLHelper.RenameColumns(editorTable, DatabaseTypes.Text, DatabaseTypes.Configuration);
                    // Unit rows are keyed by SwitchID, and the add-row service gets an empty name
                    // text for that column.
                    editorTable.CreateAddRowService("", "SwitchID");
                    break;
                #endregion
                #region unitclassesLD
                case NodeTypes.UnitClassLD:
                    editorTable = GetUnitsLD(node);
                    editorTable.Configuration = GetElementsConfiguration(node);
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Paste | EditFunctions.PasteIntoNewRow;
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessUnitLD";
                    editorTable.Symbol = "ItemUnit";
                    editorTable.Caption = _resTexts.GetText("Units.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("Unit.Caption");
                    // hand over the common base for the translations
                    editorTable.TranslationBaseName = "Unit.Column";
                    XMLHelper.RenameColumns(editorTable, DatabaseTypes.Text, DatabaseTypes.Configuration);
                    editorTable.CreateAddRowService("", "SwitchID");
                    break;

                #endregion
                #region multiplexer
                case NodeTypes.Multiplexer:
                    string[] stateValues;
                    editorTable = GetMultiplexerItems(node, out stateValues);
                    editorTable.Configuration = GetElementsConfiguration(node);
                    // Add for all states an item selection column to configuration dictonary
                    foreach (string sStateValue in stateValues)
                    {
                        // One visible item-field entry per state is added to the configuration,
                        // keyed exactly like the column GetMultiplexerItems created, e.g.
                        // 'MultiplexState.M1.0', and captioned with the state value.
                        ConfigurationEntry entry = new ConfigurationEntry();
                        entry.Key = "MultiplexState." + node.DBParameters["Name"].Value?.ToString() + "." + sStateValue;
                        entry.Visible = true;
                        entry.Caption = sStateValue;
                        entry.ClipboardName = "Switch." + sStateValue;
                        entry.FieldType = FieldType.ItemField;
                        entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._dbConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Intern, node.SystemType, node.NodeType, true, "Item");
                        editorTable.Configuration.Add(entry);
                    }
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Paste | EditFunctions.PasteIntoNewRow;
                    editorTable.Symbol = "ItemMultiplexer";
                    editorTable.Caption = _resTexts.GetText("MultiplexerElement.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("MultiplexerElement.Caption");
                    editorTable.CreateAddRowService(_resTexts.GetText("MultiplexerElement.New"), "Item");
                    break;
                #endregion
                #region structure node
                case NodeTypes.StructDef:
                    editorTable = GetStructMembers(node);
                    editorTable.Configuration = GetElementsConfiguration(node);
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Paste | EditFunctions.PasteIntoNewRow;
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessStrucMembersRowObject";
                    editorTable.Symbol = "ItemStructureElement";
                    editorTable.Caption = _resTexts.GetText("StructureElements.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("StructureElement.Caption");
                    editorTable.CreateAddRowService(_resTexts.GetText("StructureElement.New"), "Name");
                    break;
                    #endregion
            }
            if (editorTable != null)
            {
                editorTable.ParentNode = node;
            }

            return editorTable;
        }

        protected override void SetElements(Node node, EditorTable elements)
        {
            // Applies the element grid's row changes to the XML. Flag columns are packed into
            // Options first, then the node type picks how rows are written: multiplexer items
            // directly here, channel, internal, unit and member rows through the connection's
            // SetDataTable with their item and text paths. The table is accepted at the end in
            // every case.
            if (elements != null)
            {
                // we need the datarows to modifiy the xml nodes directly. 
                DataRowModifiedInfo dataRowModifiedInfo = null;
                List<DataRowModifiedInfo> dataRowModifiedInfos = new List<DataRowModifiedInfo>();
                string sXPath = null;
                string resourceText = null;

                // create the blobmode bits
                if ((node.NodeType == NodeTypes.ChannelDRV) ||
                    (node.NodeType == NodeTypes.Channel) ||
                    (node.NodeType == NodeTypes.ChannelOPCUA) |
                    (node.NodeType == NodeTypes.InternVars) ||
                    (node.NodeType == NodeTypes.StructDef))
                {
                    // insert the different options as blobmode bits into the column options
                    foreach (DataRow dataRow in elements.Rows)
                    {
                        // For added or modified rows, OPCKernel, Logging, PowerTags and
                        // ClientIntern are written into Options at positions 0 to 3, reversing
                        // GetItems and GetStructMembers. Unchanged and deleted rows are skipped.
                        if ((dataRow.RowState == DataRowState.Modified) ||
                            (dataRow.RowState == DataRowState.Added))
                        {
                            dataRow["Options"] = BlobModeHelper.SetBlobModeBit((int)dataRow["Options"], 0, (bool)dataRow["OPCKernel"]);
                            dataRow["Options"] = BlobModeHelper.SetBlobModeBit((int)dataRow["Options"], 1, (bool)dataRow["Logging"]);
                            dataRow["Options"] = BlobModeHelper.SetBlobModeBit((int)dataRow["Options"], 2, (bool)dataRow["PowerTags"]);
                            dataRow["Options"] = BlobModeHelper.SetBlobModeBit((int)dataRow["Options"], 3, (bool)dataRow["ClientIntern"]);
                        }
                    }
                }


                switch (node.NodeType)
                {
                    #region multiplexeritems
                    case NodeTypes.Multiplexer:
                        string sMultiplexerPathItem = "/child::MelveLorProjectFile/child::ItemSystem" +
                                                       string.Format("/child::Multiplexers/child::Multiplexer" +
                                                                      "[@Name='{0}']", node.DBParameters["Name"].Value);
                        // sColumnName is the prefix of the state columns, e.g.
                        // 'MultiplexState.M1.'; stripping it from 'MultiplexState.M1.2' gives the
                        // state value '2'.
                        string sColumnName = "MultiplexState." + node.DBParameters["Name"].Value?.ToString() + ".";
                        try
                        {
                            // The transaction is on this multiplexer's element, and its Items
                            // child is passed to GgfCreateNode before rows are processed.
                            _dbConnect.BeginTransaction(sMultiplexerPathItem);
                            _dbConnect.GgfCreateNode(sMultiplexerPathItem, "Items");
                            foreach (DataRow dr in elements.Rows)
                            {
                                switch (dr.RowState)
                                {
                                    case DataRowState.Deleted:
                                        // A deleted item is removed by its original name.
                                        _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(sMultiplexerPathItem + "/child::Items/child::Item[@Name='" +
                                                                                                  dr["Item", DataRowVersion.Original]?.ToString() + "']").DeleteSelf();
                                        break;
                                    case DataRowState.Modified:
                                        string sRealItem = sMultiplexerPathItem + "/child::Items/child::Item[@Name='" +
                                                                                  (string)dr["Item", DataRowVersion.Original] + "']";
                                        // A modified row's element is found by its original item
                                        // name. Its rename is deferred to the pass after the loop,
                                        // while data type and states are written now to the
                                        // element found under the old name.
                                        XmlNode realItemNode = _dbConnect.ProjectDB.SelectSingleNode(sRealItem);
                                        // adding the node to the list of rows which shall be checked for name change
                                        dataRowModifiedInfo = new DataRowModifiedInfo(realItemNode, dr);
                                        dataRowModifiedInfo.MdbIdentifier = "Item";
                                        dataRowModifiedInfos.Add(dataRowModifiedInfo);

                                        // save dataType
                                        XMLHelper.WriteAttribute(realItemNode, "DefItemType", CDataAccess.GetDataType((int)dr["DataTypeDefaultItem"]));
                                        // if there are new states save them with new value of item
                                        // look if there has been state columns modified
                                        XmlNode realStatesNode = null;
                                        // Every non-null state cell is written: the States child
                                        // is created on first need, a State element for the value
                                        // is found or added, and its Item attribute is set to the
                                        // cell text. Null cells are skipped.
                                        foreach (DataColumn dc in elements.Columns)
                                        {
                                            if (dc.ColumnName.StartsWith(sColumnName))
                                            {
                                                string sStateValue = dr[dc] as string;
                                                if (sStateValue != null)
                                                {
                                                    if (realStatesNode == null)
                                                    {
                                                        // ensure states node exist
                                                        realStatesNode = XMLHelper.GgfCreateNode(realItemNode, "States");
                                                    }

                                                    string AktStateName = dc.ColumnName.Substring(sColumnName.Length);
                                                    XmlNode sRealState2 = realStatesNode.SelectSingleNode("State[@Value='" + AktStateName + "']");
                                                    if (sRealState2 == null)
                                                    {
                                                        // not exist -> add it
                                                        sRealState2 = _dbConnect.ProjectDB.CreateElement("State");
                                                        XMLHelper.WriteAttribute(sRealState2, "Value", AktStateName);
                                                        realStatesNode.AppendChild(sRealState2);
                                                    }
                                                    XMLHelper.WriteAttribute(sRealState2, "Item", sStateValue);
                                                }
                                            }
                                        }
                                        break;
                                    case DataRowState.Added:
                                        // A row rejected here writes no XML.
                                        try
                                        {
                                            // if this fails because of a ConstraintException, we have already this row in our table
                                            dr.AcceptChanges();
                                        }
                                        catch (ConstraintException)
                                        {
                                            dr.RejectChanges();
                                            break;
                                        }
                                        // New items get Name and DefItemType plus one State child
                                        // for each non-null state cell, then are appended under
                                        // Items.
                                        XmlNode itemsNode = _dbConnect.ProjectDB.SelectSingleNode(sMultiplexerPathItem + "/child::Items");
                                        XmlNode item = _dbConnect.ProjectDB.CreateElement("Item");
                                        XMLHelper.WriteAttribute(item, "Name", (string)dr["Item"]);
                                        XMLHelper.WriteAttribute(item, "DefItemType", CDataAccess.GetDataType((int)dr["DataTypeDefaultItem"]));
                                        // if there are new states save them with new value of item
                                        XmlNode statesNode = null;
                                        foreach (DataColumn dc in elements.Columns)
                                        {
                                            if (dc.ColumnName.StartsWith(sColumnName))
                                            {
                                                string sStateValue = dr[dc] as string;
                                                if (sStateValue != null)
                                                {
                                                    if (statesNode == null)
                                                    {
                                                        statesNode = XMLHelper.GgfCreateNode(item, "States");
                                                    }
                                                    XmlNode sNode = _dbConnect.ProjectDB.CreateElement("State");
                                                    XMLHelper.WriteAttribute(sNode, "Item", sStateValue);
                                                    XMLHelper.WriteAttribute(sNode, "Value", dc.ColumnName.Substring(sColumnName.Length));
                                                    statesNode.AppendChild(sNode);
                                                }
                                            }
                                        }
                                        itemsNode.AppendChild(item);
                                        break;
                                }
                            }

                            // Change the item names, which are used as statevalues, too.
                            if ((dataRowModifiedInfos != null) && (dataRowModifiedInfos.Count > 0))
                            {
                                // Each deferred element whose Name differs from the row's item
                                // value is renamed; text and language navigators, when set,
                                // receive the same new name.
                                foreach (DataRowModifiedInfo temp in dataRowModifiedInfos)
                                {
                                    if (temp.DefinitioNode.Attributes["Name"].Value != temp.DefinitionRow[temp.MdbIdentifier].ToString())
                                    {
                                        temp.DefinitioNode.Attributes["Name"].Value = temp.DefinitionRow[temp.MdbIdentifier].ToString();
                                        if (temp.DefinitionTextNavigator != null)
                                        {
                                            if (temp.DefinitionTextNavigator.MoveToAttribute("Name", ""))
                                            {
                                                temp.DefinitionTextNavigator.SetValue(temp.DefinitionRow[temp.MdbIdentifier].ToString());
                                                temp.DefinitionTextNavigator.MoveToParent();
                                            }

                                            foreach (XPathNavigator xpn in temp.DefinitionLanguageNavigators)
                                            {
                                                if (xpn.MoveToAttribute("Name", ""))
                                                {
                                                    xpn.SetValue(temp.DefinitionRow[temp.MdbIdentifier].ToString());
                                                    xpn.MoveToParent();
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            _dbConnect.XmlDBManger.ValidateSubNode(sMultiplexerPathItem, null);
                        }
                        catch
                        {
                            // On any failure the transaction ends with false and the table's
                            // changes are rejected.
                            _dbConnect.EndTransaction(sMultiplexerPathItem, false);
                            elements.RejectChanges();
                            break;
                        }
                        _dbConnect.EndTransaction(sMultiplexerPathItem, true);
                        break;
                    #endregion

                    #region channels
                    case NodeTypes.Channels:
                        SetChannelsDataTable(elements);
                        break;
                    #endregion

                    #region channelitems and internal items
                    case NodeTypes.Channel:
                    case NodeTypes.ChannelOPCUA:
                    case NodeTypes.ChannelDRV:
                    case NodeTypes.InternVars:
                        sXPath = null;
                        if (node.NodeType == NodeTypes.InternVars)
                        {
                            sXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::Intern/child::Items/child::Item";
                        }
                        else
                        {
                            sXPath = "/child::MelveLorProjectFile/child::ItemSystem" +
                                     "/child::Extern/child::Channels/child::Channel" +
                                     "[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']/child::Items/child::Item";
                        }
                        string sXpathTexts = null;
                        if (node.NodeType == NodeTypes.InternVars)
                        {
                            sXpathTexts = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ItemSystem']" +
                                          "/child::Groups/child::Group[@Name='Intern']/child::Texts/child::Text";
                        }
                        else
                        {
                            sXpathTexts = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ItemSystem']" +
                                          "/child::Groups/child::Group[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']/child::Texts/child::Text";
                        }
                        resourceText = node.NodeType == NodeTypes.InternVars ? "InternItem" : "ExternItem";
                        // For every non-deleted change the row in the original table is found by
                        // UniqueDataRow, because GetChanges returns a copy, and its strings are
                        // refreshed: strAccessRights from AccessRights, strDataType from DataType,
                        // and for struct types the Struct name from the DataType entry with the
                        // matching value.
                        if (elements != null)
                        {
                            DataTable changes = null;
                            if ((changes = elements.GetChanges()) != null)
                            {
                                foreach (DataRow dr in changes.Rows)
                                {
                                    if (dr.RowState != DataRowState.Deleted)
                                    {
                                        DataRow modRow = elements.Rows.Find(dr["UniqueDataRow"]);
                                        if (modRow != null)
                                        {
                                            modRow["strAccessRights"] = CDataAccess.GetAccessRight((int)dr["AccessRights"]);
                                            int type = (int)dr["DataType"];
                                            string dataType = CDataAccess.GetDataType(type);
                                            if (dataType == "Struct")
                                            {
                                                foreach (EnumerationValue enumValue in elements.Configuration["DataType"].EnumerationValues)
                                                {
                                                    if ((int)enumValue.Value == type)
                                                    {
                                                        modRow["Struct"] = (string)enumValue.DisplayValue;
                                                    }
                                                }
                                            }
                                            modRow["strDataType"] = dataType;
                                        }
                                    }
                                }
                                // SetDataTable receives the original table, not the change copy,
                                // with the item and text paths and InternItem or ExternItem as the
                                // type name.
                                _dbConnect.SetDataTable(elements, sXPath, sXpathTexts, resourceText);
                            }
                        }
                        break;
                    #endregion

                    #region unitclassesvd
                    case NodeTypes.UnitClassLD:
                    case NodeTypes.UnitClassVD:
                        sXPath = null;
                        if (node.NodeType == NodeTypes.UnitClassLD)
                        {
                            sXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses" +
                                     "/child::Display/child::UnitClass[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']/child::Units/child::Unit";
                        }
                        else
                        {
                            sXPath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses" +
                                     "/child::Process/child::UnitClass[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']/child::Units/child::Unit";
                        }
                        // Units are saved with SwitchID as key column and without texts.
                        _dbConnect.SetDataTable(elements, sXPath, null, null, "SwitchID");
                        break;
                    #endregion

                    #region structure
                    // Members get the same refresh, writing Type and Struct, before SetDataTable
                    // runs with Name as key column and the structure's text path.
                    case NodeTypes.StructDef:
                        sXPath = "/child::MelveLorProjectFile/child::ItemSystem" +
                                 "/child::Structures/child::Structure[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']/child::Members/child::Member";
                        string strXpathTexts = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ItemSystem']" +
                                               "/child::Groups/child::Group[@Name='Structures']/child::Groups/child::Group[@Name='" + node.DBParameters["Name"].Value?.ToString() + "']" +
                                               "/child::Texts/child::Text";
                        if (elements != null)
                        {
                            DataTable changes = null;
                            if ((changes = elements.GetChanges()) != null)
                            {
                                foreach (DataRow dr in changes.Rows)
                                {
                                    if (dr.RowState != DataRowState.Deleted)
                                    {
                                        DataRow modRow = elements.Rows.Find(dr["UniqueDataRow"]);
                                        if (modRow != null)
                                        {
                                            int type = (int)dr["DataType"];
                                            string dataType = CDataAccess.GetDataType(type);
                                            if (dataType == "Struct")
                                            {
                                                foreach (EnumerationValue enumValue in elements.Configuration["DataType"].EnumerationValues)
                                                {
                                                    if ((int)enumValue.Value == type)
                                                    {
                                                        modRow["Struct"] = (string)enumValue.DisplayValue;
                                                    }
                                                }
                                            }
                                            modRow["Type"] = dataType;
                                        }
                                    }
                                }
                            }
                        }
                        _dbConnect.SetDataTable(elements, sXPath, strXpathTexts, null, "Name");
                        break;
                    #endregion

                }
                // Accepting marks all rows unchanged, so the next call sees only new edits.
                elements.AcceptChanges();
            }
        }

        /// <summary>
        /// Pairs a modified grid row with the XML element it came from, so SetElements can rename
        /// the element after all rows are processed. MdbIdentifier names the row column that holds
        /// the new name; the text and language navigators, when set, receive the same rename.
        /// </summary>
        private class DataRowModifiedInfo
        {
            public DataRow DefinitionRow = null;

            public XmlNode DefinitioNode = null;

            public XPathNavigator DefinitionTextNavigator = null;

            public XPathNavigator DefinitionAlarmTextNavigator = null;

            public List<XPathNavigator> DefinitionLanguageNavigators = new List<XPathNavigator>();

            public List<XPathNavigator> DefinitionLanguageAlarmTextNavigators = new List<XPathNavigator>();

            public string MdbIdentifier = null;

            /// <summary>
            /// Only the element and the row are set here; MdbIdentifier and the navigators are
            /// assigned by the caller when needed.
            /// </summary>
            public DataRowModifiedInfo(XmlNode definitionNode, DataRow definitionRow)
            {
                this.DefinitioNode = definitionNode;
                this.DefinitionRow = definitionRow;
            }
        }

        /// <summary>
        /// Constants of DataAccessSystem
        /// </summary>
        private const string ROOTNODE_KEY = "MainDataAccess";

        /// <summary>
        /// Delegate for deleteing a node
        /// </summary>
        /// <param name="node">Node to remove</param>
        /// <param name="withEvent">If true then fire node deleted event</param>
        /// <returns>True if node removed successfully otherwise flase</returns>
        private delegate bool RemoveNodeDelegate(Node node, bool withEvent);

        /// <summary>
        /// Versteckte Liste von speziellen Channel-Variablentypen
        /// </summary>
        private Hashtable _specialChannelTypes;

        /// <summary>
        /// Versteckte Liste von speziellen Group-Variablentypen
        /// </summary>
        private Hashtable _specialGroupTypes;

        /// <summary>
        /// Reference to the DBConnect object for the database connection
        /// </summary>
        private DBConnectXML _dbConnect;

        /// <summary>
        /// Globaler Schlüssel für einen Kanalnamen
        /// </summary>
        private int _channelID = 0;

        /// <summary>
        /// Globaler Schlüssel für einen Gruppennamen
        /// </summary>
        private int _groupID = 0;

        /// <summary>
        /// Globaler Schlüssel für einen VisuDisplayUnitklassennamen
        /// </summary>
        private int _vdUnitClassID = 0;

        /// <summary>
        /// Globaler Schlüssel für einen VisuLanguageUnitklassennamen
        /// </summary>
        private int _ldUnitClassID = 0;

        /// <summary>
        /// Globaler Schlüssel für einen EvgLink
        /// </summary>
        private int _channelSubGroupID = 0;

        /// <summary>
        /// Globaler Schlüssel für einen Multiplexer
        /// </summary>
        private int _multiplexerID = 0;

        /// <summary>
        /// Golbaler Schlüssel für einen Struktur
        /// </summary>
        private int _structureID = 0;
    }
}
