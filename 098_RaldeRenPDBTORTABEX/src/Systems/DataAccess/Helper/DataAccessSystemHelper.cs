/*
 * Connects the data-access part of the editor tree to the project file's variable system, and
 * mirrors channels and structures into the language system's text-group tree. The constructor
 * looks up the variable and language systems once and creates one sub-helper per item kind,
 * handing each of them this instance. Initialize builds the definition nodes that suit the project
 * type and passes each one to its sub-helper. Every interface method then switches on the node's
 * NodeType and forwards to the matching sub-helper. InsertTextGroupViewNodes has to run before
 * AddChannelTextNode or AddStructureTextNode, because those two parent their nodes under group
 * nodes that it stores in fields.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using RaldeRen.PDB.TORTABEX.Systems.Language.Helper;
using MelveLor.Development.Services;
using MelveLorProjectFile = RaldeRen.ProjectFileModel;
using MelveLorPDB = MelveLor.PDB;
using RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Variable;
using RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Channel;
using RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Structure;
using RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Group;
using RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Multiplexer;
using RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Adaptor;
using RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.UnitClass;

using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper
{
    /// <summary>
    /// Each of the four interface implementations is a switch on NodeType, and the same node type
    /// can go to different helpers depending on the interface. SimpleVariable, MultipleVariable and
    /// Message get their parameters from channelHelper but their items from variableHelper. Alarm
    /// is handled only by the item methods.
    /// </summary>
    internal class DataAccessSystemHelper : IDataConnectNode, IDataConnectParameter, IDataConnectSubGroup, IDataConnectItem
    {
        #region --- Properties ---

        /// <summary>
        /// Returns the reference looked up once in the constructor; it is not fetched again on
        /// later access.
        /// </summary>
        internal MelveLorProjectFile.VariableSystem NewPdbVariableSystem => newPdbVariableSystem;
        internal MelveLorProjectFile.LanguageSystem NewPdbLanguageSystem => newPdbLanguageSystem;

        /// <summary>
        /// Evaluated on every access through the project system helper, so it follows the current
        /// developer language rather than the value at construction.
        /// </summary>
        internal MelveLorProjectFile.Language DeveloperLanguage => dataAccessSystem.DBConnect.GetProjectSystemHelper().DeveloperLanguage;

        internal DataAccessSystem DataAccessSystem => dataAccessSystem;

        /// <summary>
        /// Resource texts that supply the display captions of the definition nodes built in
        /// Initialize and InsertTextGroupViewNodes.
        /// </summary>
        internal MelveLorPDB.Helper.ResourceHelper ResTexts => resTexts;

        #endregion

        #region --- Constructor ---

        /// <summary>
        /// The fields are assigned before any sub-helper is created, so the properties already
        /// return values by the time a helper is handed this.
        /// </summary>
        internal DataAccessSystemHelper(DataAccessSystem dataAccessSystem, MelveLorPDB.Helper.ResourceHelper resTexts)
        {
            this.dataAccessSystem = dataAccessSystem;
            this.resTexts = resTexts;
            // Both systems are looked up by type from the project file that the data access
            // system's connection holds.
            this.newPdbVariableSystem = this.dataAccessSystem.DBConnect.ProjectFile.GetSystem<MelveLorProjectFile.VariableSystem>();
            this.newPdbLanguageSystem = this.dataAccessSystem.DBConnect.ProjectFile.GetSystem<MelveLorProjectFile.LanguageSystem>();

            // Thirteen helpers are created, one per item kind. The dispatch methods below choose
            // among them by node type.
            this.variableHelper = new Variable.VariableHelper(this);
            this.channelHelper = new ChannelHelper(this);
            this.structureHelper = new StructureHelper(this);
            this.structureMemberHelper = new StructureMemberHelper(this);
            this.variableGroupHelper = new VariableGroupHelper(this);
            this.unitClassHelper = new UnitClassHelper(this);
            this.unitHelper = new UnitHelper(this);
            this.multiplexerConfigurationHelper = new MultiplexerConfigurationHelper(this);
            this.multiplexerHelper = new MultiplexerHelper(this);
            this.multiplexerItemHelper = new MultiplexerItemHelper(this);
            this.adaptorConfigurationHelper = new AdaptorConfigurationHelper(this);
            this.adaptorHelper = new AdaptorHelper(this);
            this.adaptorItemHelper = new AdaptorItemHelper(this);
        }
        #endregion

        #region --- Methods ---

        /// <summary>
        /// Reads the "DefaultVal" column, passing defaultValue as the fallback, and casts the
        /// result to string, so the value must be a string or null or the cast throws. Only
        /// Decimal64 and Time values have commas turned into dots; every other type, and null, is
        /// returned unchanged.
        /// </summary>
        internal string GetDefaultValue(DataRowInfo dataRowInfo, VariableDataType variableDataType, object defaultValue)
        {
            string defaultVal = (string)dataRowInfo.GetValue("DefaultVal", defaultValue);
            // For these two types a decimal comma is normalised to a dot, for example "3,14"
            // becomes "3.14".
            if (variableDataType == VariableDataType.Decimal64 || variableDataType == VariableDataType.Time)
            {
                if (defaultVal != null && defaultVal.Contains(","))
                {
                    // Every comma is replaced, not just the first: "1,234,5" splits into three
                    // parts and is joined back as "1.234.5".
                    string[] stringPart = defaultVal.Split(',');
                    // Start index 0 and count stringPart.Length join all of the parts.
                    return String.Join(".", stringPart, 0, stringPart.Length);
                }
            }
            return defaultVal;
        }

        /// <summary>
        /// Builds the text-group tree in the language system: a main node, a Channels group with
        /// one node per channel, and a Structures group with one node per structure. It returns the
        /// main node, or null with nothing built when no language system helper exists. It also
        /// sets viewNodeTextGroupChannels and viewNodeTextGroupStructures, which the Add...TextNode
        /// methods need as parents.
        /// </summary>
        internal MelveLorPDB.Node InsertTextGroupViewNodes()
        {
            MelveLorPDB.Node languageViewNodeGroupMain = null;
            LanguageSystemHelper helper = this.DataAccessSystem.DBConnect.GetLanguageSystemHelper();
            if (helper != null)
            {
                // "MainLanguage" goes in the argument slot that the two group nodes below fill
                // with this node's key. The variable system's hierarchical item key is passed
                // twice, and the node gets position 300.
                languageViewNodeGroupMain = helper.TextGroupHelper.groupDefinitionHelper
                    .CreateSystemNewViewNode(
                        MelveLorPDB.SystemTypes.DataAccess,
                        MelveLorPDB.NodeTypes.TextGroup,
                        "MainLanguage",
                        this.newPdbVariableSystem.GetHierarchicalItemKey(),
                        this.newPdbVariableSystem.GetHierarchicalItemKey(),
                        helper.ResTexts.GetText("MainGroup.ItemSystem"),
                        MelveLorPDB.EditFunctions.None, 300, "LanguageItems",
                        "LanguageItems");
                // Text-group nodes are added to the language system's root, not to the data access
                // system's root.
                helper.LanguageSystem.SystemRoot.AddSubNode(languageViewNodeGroupMain);

                // The Channels group node is kept in a field because AddChannelTextNode reads its
                // Key for every channel node, including ones added later.
                this.viewNodeTextGroupChannels = helper.TextGroupHelper.groupDefinitionHelper
                    .CreateSystemNewViewNode(
                        MelveLorPDB.SystemTypes.DataAccess,
                        MelveLorPDB.NodeTypes.DefinitionNode,
                        languageViewNodeGroupMain.Key,
                        this.newPdbVariableSystem.Channels.ToString(),
                        this.newPdbVariableSystem.Channels.ToString(),
                        this.resTexts.GetText("DefinitionNode.Channels"),
                        MelveLorPDB.EditFunctions.None, 0,
                        "LanguageItems", "LanguageItems");
                helper.LanguageSystem.SystemRoot.AddSubNode(this.viewNodeTextGroupChannels);
                // AddChannelTextNode is called with withEvent left false, so no OnAfterNodeAdded
                // notification is raised for each channel during this bulk build.
                foreach (MelveLorProjectFile.Channel channel in this.newPdbVariableSystem.Channels)
                {
                    this.AddChannelTextNode(channel);
                }
                // The Structures group is given position 100, against 0 for the Channels group,
                // and is likewise stored for AddStructureTextNode.
                this.viewNodeTextGroupStructures = helper.TextGroupHelper.groupDefinitionHelper
                    .CreateSystemNewViewNode(
                        MelveLorPDB.SystemTypes.DataAccess,
                        MelveLorPDB.NodeTypes.StructuresDefinitionDataAccess,
                        languageViewNodeGroupMain.Key,
                        this.newPdbVariableSystem.StructureDefinitions.ToString(),
                        this.newPdbVariableSystem.StructureDefinitions.ToString(),
                        this.resTexts.GetText("DefinitionNode.Structures"),
                        MelveLorPDB.EditFunctions.None, 100,
                        "LanguageItems", "LanguageItems");
                helper.LanguageSystem.SystemRoot.AddSubNode(this.viewNodeTextGroupStructures);
                foreach (MelveLorProjectFile.Structure structure in this.newPdbVariableSystem.StructureDefinitions)
                {
                    this.AddStructureTextNode(structure);
                }
            }
            return languageViewNodeGroupMain;
        }

        /// <summary>
        /// Reads NodeType and HierarchicalItemKey from the view node's DB parameters and resolves
        /// the key to a project-file item. For channel-type nodes it returns one entry per variable
        /// of the channel, and for StructureDefinition one entry per structure member. Each entry
        /// pairs the localized name in DeveloperLanguage with the item's attached parameters. Any
        /// other node type, a key that does not resolve, or an item of the wrong kind gives an
        /// empty list rather than null.
        /// </summary>
        internal List<LocalizedSystemTextInfo> GetTextDefinitions(MelveLorPDB.Node viewNode)
        {
            List<LocalizedSystemTextInfo> textDefinitionInfos = new List<LocalizedSystemTextInfo>();
            MelveLorPDB.NodeTypes nodeType = (MelveLorPDB.NodeTypes)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "NodeType");
            string hierarchicalItemKey = (string)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "HierarchicalItemKey");
            // These four types are the channel-type nodes that AddChannelTextNode can create, so
            // their hierarchical key names a channel.
            if (nodeType == MelveLorPDB.NodeTypes.Alarm ||
                nodeType == MelveLorPDB.NodeTypes.MultipleVariable ||
                nodeType == MelveLorPDB.NodeTypes.SimpleVariable ||
                nodeType == MelveLorPDB.NodeTypes.Message)
            {
                // The as-cast yields null when the key names something other than a channel, and
                // the method then returns the empty list.
                MelveLorProjectFile.Channel channelToSearch = this.NewPdbVariableSystem.Parent.GetHierarchicalItem(hierarchicalItemKey) as MelveLorProjectFile.Channel;
                if (channelToSearch != null)
                {
                    IDictionary<string, MelveLorProjectFile.Variable> variables = channelToSearch.Variables;
                    if (variables != null)
                    {
                        foreach (MelveLorProjectFile.Variable variable in variables.Values)
                        {
                            textDefinitionInfos.Add(
                                new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(this.DeveloperLanguage, variable.LocalizableName, true), variable.AttachedParameters));
                        }
                    }
                }
            }
            else if (nodeType == MelveLorPDB.NodeTypes.StructureDefinition)
            {
                // StructureDefinition is the node type that AddStructureTextNode gives structure
                // text nodes, so the key is expected to resolve to a structure.
                MelveLorProjectFile.Structure structureToSearch = this.NewPdbVariableSystem.Parent.GetHierarchicalItem(hierarchicalItemKey) as MelveLorProjectFile.Structure;
                // The null-conditional handles a key that does not resolve to a structure. members
                // is then null and the loop is skipped.
                IDictionary<string, MelveLorProjectFile.StructureMember> members = structureToSearch?.Members;
                if (members != null)
                {
                    foreach (MelveLorProjectFile.StructureMember member in members.Values)
                    {
                        textDefinitionInfos.Add(
                            new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(this.DeveloperLanguage, member.LocalizableName, true), member.AttachedParameters));
                    }
                }
            }
            return textDefinitionInfos;
        }



        /// <summary>
        /// Creates the language text node for one channel under the stored Channels group, using
        /// the channel's hierarchical key and its name, and adds it to the language root. The node
        /// type comes from the channel type, which is what GetTextDefinitions later switches on.
        /// Returns null when no language system helper exists. It throws if
        /// InsertTextGroupViewNodes has not set viewNodeTextGroupChannels yet, because .Key is read
        /// on the field.
        /// </summary>
        internal MelveLorPDB.Node AddChannelTextNode(MelveLorProjectFile.Channel channel, bool withEvent = false)
        {
            LanguageSystemHelper helper = this.DataAccessSystem.DBConnect.GetLanguageSystemHelper();
            MelveLorPDB.Node viewNode = null;
            if (helper != null)
            {
                MelveLorPDB.NodeTypes viewNodetype = GlobalFunctions.GetChannelType(channel.ChannelType);
                int position = 0;
                // A channel whose type maps to Alarm keeps position 0; every other channel type
                // gets 100.
                if (viewNodetype != MelveLorPDB.NodeTypes.Alarm)
                {
                    // besser Channel-Position aber ViewNode hat keine Position
                    position = 100;
                }
                viewNode = helper.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(
                    MelveLorPDB.SystemTypes.DataAccess, viewNodetype,
                    viewNodeTextGroupChannels.Key, channel.GetHierarchicalItemKey(),
                    channel.Name,
                    channel.Name,
                    MelveLorPDB.EditFunctions.None, position,
                    "LanguageItems",
                    "LanguageItems");
                helper.LanguageSystem.SystemRoot.AddSubNode(viewNode);
                // Pass withEvent as true when adding a single channel after the initial build so
                // the language system is notified. The event is raised with SystemTypes.Language,
                // although the node itself was created with SystemTypes.DataAccess.
                if (withEvent)
                {
                    helper.LanguageSystem.OnAfterNodeAdded(new MelveLorPDB.NodeEventArgs(MelveLorPDB.SystemTypes.Language, viewNode.Key));
                }
            }
            return viewNode;
        }

        /// <summary>
        /// Removes the text node by the channel's hierarchical key, the same key AddChannelTextNode
        /// used to create it. No event is raised, and nothing happens when no language system
        /// helper exists.
        /// </summary>
        internal void RemoveChannelTextNode(MelveLorProjectFile.Channel channel)
        {
            LanguageSystemHelper helper = this.DataAccessSystem.DBConnect.GetLanguageSystemHelper();
            if (helper != null)
            {
                helper.TextGroupHelper.groupDefinitionHelper.RemoveSystemViewNode(channel.GetHierarchicalItemKey());
            }
        }

        /// <summary>
        /// Same pattern as AddChannelTextNode, but the node always has type StructureDefinition and
        /// position 0, and its parent is the stored Structures group. It needs
        /// InsertTextGroupViewNodes to have run first, because viewNodeTextGroupStructures.Key is
        /// read.
        /// </summary>
        internal MelveLorPDB.Node AddStructureTextNode(MelveLorProjectFile.Structure structure, bool withEvent = false)
        {
            MelveLorPDB.Node viewNode = null;
            var helper = this.DataAccessSystem.DBConnect.GetLanguageSystemHelper();
            if (helper != null)
            {
                viewNode = helper.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(
                    MelveLorPDB.SystemTypes.DataAccess, MelveLorPDB.NodeTypes.StructureDefinition,
                    this.viewNodeTextGroupStructures.Key, structure.GetHierarchicalItemKey(),
                    structure.Name,
                    structure.Name,
                    MelveLorPDB.EditFunctions.None, 0,
                    "LanguageItems",
                    "LanguageItems");
                helper.LanguageSystem.SystemRoot.AddSubNode(viewNode);
                if (withEvent)
                {
                    helper.LanguageSystem.OnAfterNodeAdded(new MelveLorPDB.NodeEventArgs(MelveLorPDB.SystemTypes.Language, viewNode.Key));
                }
            }
            return viewNode;
        }

        /// <summary>
        /// Counterpart of AddStructureTextNode, matching on the structure's hierarchical key.
        /// </summary>
        internal void RemoveStructureTextNode(MelveLorProjectFile.Structure structure)
        {
            var helper = this.DataAccessSystem.DBConnect.GetLanguageSystemHelper();
            if (helper != null)
            {
                helper.TextGroupHelper.groupDefinitionHelper.RemoveSystemViewNode(structure.GetHierarchicalItemKey());
            }
        }

        #endregion

        #region --- IDataConnectNode ---

        /// <summary>
        /// Two independent project-type checks decide what is built. Non-mobile projects get the
        /// channels, groups, unit-class and structures nodes, and non-Online projects get the
        /// multiplexer node, so a project that is neither type gets both sets. Top-level definition
        /// nodes use "MainDataAccess" as their parent key, while the VD and LD unit-class nodes use
        /// the unit-class node's key.
        /// </summary>
        public void Initialize()
        {
            if (this.dataAccessSystem.DBConnect.ProjectInfo.ProjectType != MelveLor.PDB.ProjectTypes.WPFProjectMobile)
            {
                MelveLorPDB.Node channelsDefinitions = new MelveLorPDB.Node(
                    this.dataAccessSystem.SystemType,
                    MelveLorPDB.NodeTypes.DefinitionNode,
                    this.resTexts.GetText("DefinitionNode.Channels"),
                    "Channels", "MainDataAccess");
                channelsDefinitions.Symbol = "ItemChannels closed";
                channelsDefinitions.SymbolSelected = "ItemChannels open";
                // NewItem marks the node as one that allows new children. AddNode then routes the
                // new child by this parent's node type.
                channelsDefinitions.Functions = MelveLorPDB.EditFunctions.NewItem;
                this.dataAccessSystem.SystemRoot.AddSubNode(channelsDefinitions);

                MelveLorPDB.Node groupsDefinitions = new MelveLorPDB.Node(
                    this.dataAccessSystem.SystemType,
                    MelveLorPDB.NodeTypes.GroupDefinitionDataAccess,
                    this.resTexts.GetText("DefinitionNode.Groups"),
                    "Groups", "MainDataAccess");
                groupsDefinitions.Symbol = "ItemGroups closed";
                groupsDefinitions.SymbolSelected = "ItemGroups open";
                groupsDefinitions.Functions = MelveLorPDB.EditFunctions.NewItem;
                this.dataAccessSystem.SystemRoot.AddSubNode(groupsDefinitions);

                MelveLorPDB.Node unitClassDefinitionNode = new MelveLorPDB.Node(
                    this.dataAccessSystem.SystemType,
                    MelveLorPDB.NodeTypes.UnitClassesDefinitionDataAccess,
                    this.resTexts.GetText("DefinitionNode.UnitClasses"),
                    "UnitClasses", "MainDataAccess");
                unitClassDefinitionNode.Symbol = "ItemUnitClasses closed";
                unitClassDefinitionNode.SymbolSelected = "ItemUnitClasses open";
                // The unit-class container gets no NewItem function. New unit classes are added
                // under its VD or LD child, which matches the cases in AddNode.
                this.dataAccessSystem.SystemRoot.AddSubNode(unitClassDefinitionNode);

                MelveLorPDB.Node unitClassVDNode = new MelveLorPDB.Node(
                    this.dataAccessSystem.SystemType,
                    MelveLorPDB.NodeTypes.UnitClassDefinitionVD,
                    this.resTexts.GetText("DefinitionNode.UnitClassesVD"),
                    "UnitClassesVD", unitClassDefinitionNode.Key);
                unitClassVDNode.Symbol = "ItemUnitClasses closed";
                unitClassVDNode.SymbolSelected = "ItemUnitClasses open";
                unitClassVDNode.Functions = MelveLorPDB.EditFunctions.NewItem;
                // The VD and LD nodes are added to the system root itself. Their nesting under the
                // unit-class node comes from the parent key passed in their constructors.
                this.dataAccessSystem.SystemRoot.AddSubNode(unitClassVDNode);

                MelveLorPDB.Node unitClassLDNode = new MelveLorPDB.Node(
                    this.dataAccessSystem.SystemType,
                    MelveLorPDB.NodeTypes.UnitClassDefinitionLD,
                    this.resTexts.GetText("DefinitionNode.UnitClassesLD"),
                    "UnitClassesLD", unitClassDefinitionNode.Key);
                unitClassLDNode.Symbol = "ItemUnitClasses closed";
                unitClassLDNode.SymbolSelected = "ItemUnitClasses open";
                unitClassLDNode.Functions = MelveLorPDB.EditFunctions.NewItem;
                this.dataAccessSystem.SystemRoot.AddSubNode(unitClassLDNode);

                MelveLorPDB.Node structuresNode = new MelveLorPDB.Node(
                    this.dataAccessSystem.SystemType,
                    MelveLorPDB.NodeTypes.StructuresDefinitionDataAccess,
                    this.resTexts.GetText("DefinitionNode.Structures"),
                    "Structures", "MainDataAccess");
                structuresNode.Symbol = "ItemStructures closed";
                structuresNode.SymbolSelected = "ItemStructures open";
                structuresNode.Functions = MelveLorPDB.EditFunctions.NewItem;
                this.dataAccessSystem.SystemRoot.AddSubNode(structuresNode);

                // Helpers are initialized only after every definition node of this block is in the
                // system root.
                this.channelHelper.Initialize(channelsDefinitions);
                this.structureHelper.Initialize(structuresNode);
                this.variableGroupHelper.Initialize(groupsDefinitions);
                // unitClassHelper is initialized twice, first with the LD node and then with the
                // VD node, so it serves both subtrees.
                this.unitClassHelper.Initialize(unitClassLDNode);
                this.unitClassHelper.Initialize(unitClassVDNode);
            }
            // This check does not depend on the first block: an Online project gets only the block
            // above, and a mobile project gets only this one.
            if (this.dataAccessSystem.DBConnect.ProjectInfo.ProjectType != MelveLor.PDB.ProjectTypes.Online)
            {
                MelveLorPDB.Node multiplexerDefinitionNode = new MelveLorPDB.Node(
                this.dataAccessSystem.SystemType,
                MelveLorPDB.NodeTypes.MultiplexerDefinitionDataAccess,
                this.resTexts.GetText("DefinitionNode.Multiplexer"),
                "Multiplexers", "MainDataAccess");
                multiplexerDefinitionNode.Symbol = "ItemMultiplexers closed";
                multiplexerDefinitionNode.SymbolSelected = "ItemMultiplexers open";
                multiplexerDefinitionNode.Functions = MelveLorPDB.EditFunctions.NewItem;
                this.dataAccessSystem.SystemRoot.AddSubNode(multiplexerDefinitionNode);

                // The configuration helper and the multiplexer helper receive the same definition
                // node.
                this.multiplexerConfigurationHelper.Initialize(multiplexerDefinitionNode);
                this.multiplexerHelper.Initialize(multiplexerDefinitionNode);
            }
        }

        /// <summary>
        /// Looks up the parent by key in the flat node index and lets the helper for the parent's
        /// node type create the child node. Returns null for any parent type not listed, and
        /// nothing is created in that case.
        /// </summary>
        public MelveLorPDB.Node AddNode(string viewNodeParentkey)
        {
            MelveLorPDB.Node parentViewNode = this.dataAccessSystem.SystemRoot.FlatNodes[viewNodeParentkey];
            switch (parentViewNode.NodeType)
            {
                case MelveLorPDB.NodeTypes.StructuresDefinitionDataAccess:
                    return this.structureHelper.CreateNewViewNode(parentViewNode);
                case MelveLorPDB.NodeTypes.UnitClassDefinitionVD:
                case MelveLorPDB.NodeTypes.UnitClassDefinitionLD:
                    return this.unitClassHelper.CreateNewViewNode(parentViewNode);
                case MelveLorPDB.NodeTypes.GroupDefinitionDataAccess:
                    return this.variableGroupHelper.CreateNewViewNode(parentViewNode);
                case MelveLorPDB.NodeTypes.MultiplexerDefinitionDataAccess:
                    return this.multiplexerHelper.CreateNewViewNode(parentViewNode);
                case MelveLorPDB.NodeTypes.AdaptorDefinitionDataAccess:
                    return this.adaptorHelper.CreateNewViewNode(parentViewNode);
            }
            return null;
        }

        /// <summary>
        /// Routes removal by the node's own type to the helper that owns that item kind. Unlisted
        /// types are logged as information and give false rather than an exception.
        /// </summary>
        public bool RemoveNode(string viewNodeKey)
        {
            MelveLorPDB.Node viewNodeToRemove = this.dataAccessSystem.SystemRoot.FlatNodes[viewNodeKey];
            switch (viewNodeToRemove.NodeType)
            {
                case MelveLorPDB.NodeTypes.SimpleVariable:
                case MelveLorPDB.NodeTypes.MultipleVariable:
                case MelveLorPDB.NodeTypes.Message:
                    return this.channelHelper.RemoveViewNode(viewNodeToRemove);
                case MelveLorPDB.NodeTypes.StructureDefinition:
                    return this.structureHelper.RemoveViewNode(viewNodeToRemove);
                case MelveLorPDB.NodeTypes.VariableNode:
                    return this.variableGroupHelper.RemoveViewNode(viewNodeToRemove);
                case MelveLorPDB.NodeTypes.Unit:
                case MelveLorPDB.NodeTypes.UnitClassPrefix:
                    return this.unitClassHelper.RemoveViewNode(viewNodeToRemove);
                case MelveLorPDB.NodeTypes.MultiplexerDataAccess:
                    return this.multiplexerHelper.RemoveViewNode(viewNodeToRemove);
                case MelveLorPDB.NodeTypes.AdaptorDataAccess:
                    return this.adaptorHelper.RemoveViewNode(viewNodeToRemove);

            }
            // The message records the unhandled NodeType so the logged entry shows which type was
            // received.
            string message = string.Format("LanguageSystem.RemoveNode: Unknown NodeType --> NodeType = {0}",
                        viewNodeToRemove.NodeType.ToString());
            ErrLog.Log(MethodBase.GetCurrentMethod(), message, ErrorType.Information);
            return false;
        }

        #endregion

        #region --- IDataConnectParameter ---

        /// <summary>
        /// Returns the parameter table for a single item node from the helper that owns its type.
        /// Node types not listed, Alarm among them, give null.
        /// </summary>
        public MelveLorPDB.EditorTable GetParameterEditorTableFromProjectFile(MelveLorPDB.Node viewNode)
        {
            switch (viewNode.NodeType)
            {
                case MelveLorPDB.NodeTypes.SimpleVariable:
                case MelveLorPDB.NodeTypes.MultipleVariable:
                case MelveLorPDB.NodeTypes.Message:
                    return this.channelHelper.GetParameterForView(viewNode);
                case MelveLorPDB.NodeTypes.Unit:
                case MelveLorPDB.NodeTypes.UnitClassPrefix:
                    return this.unitClassHelper.GetParameterForView(viewNode);
                case MelveLorPDB.NodeTypes.StructureDefinition:
                    return this.structureHelper.GetParameterForView(viewNode);
                case MelveLorPDB.NodeTypes.MultiplexerConfigurationDataAccess:
                    return this.multiplexerConfigurationHelper.GetParameterForView(viewNode);
                case MelveLorPDB.NodeTypes.MultiplexerDataAccess:
                    return this.multiplexerHelper.GetParameterForView(viewNode);
                case MelveLorPDB.NodeTypes.AdaptorConfigurationDataAccess:
                    return this.adaptorConfigurationHelper.GetParameterForView(viewNode);
                case MelveLorPDB.NodeTypes.AdaptorDataAccess:
                    return this.adaptorHelper.GetParameterForView(viewNode);
                case MelveLorPDB.NodeTypes.VariableNode:
                    return this.variableGroupHelper.GetParameterForView(viewNode);
            }
            return null;
        }

        /// <summary>
        /// Writes an edited parameter table back through the same routing as the getter. For
        /// unlisted node types the call returns without writing anything.
        /// </summary>
        public void SetParameterEditorTableToProjectFile(MelveLorPDB.Node viewNode, MelveLorPDB.EditorTable editorTable)
        {
            switch (viewNode.NodeType)
            {
                case MelveLorPDB.NodeTypes.SimpleVariable:
                case MelveLorPDB.NodeTypes.MultipleVariable:
                case MelveLorPDB.NodeTypes.Message:
                    this.channelHelper.SetParameterFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.StructureDefinition:
                    this.structureHelper.SetParameterFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.MultiplexerConfigurationDataAccess:
                    this.multiplexerConfigurationHelper.SetParameterFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.MultiplexerDataAccess:
                    this.multiplexerHelper.SetParameterFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.AdaptorConfigurationDataAccess:
                    this.adaptorConfigurationHelper.SetParameterFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.AdaptorDataAccess:
                    this.adaptorHelper.SetParameterFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.Unit:
                case MelveLorPDB.NodeTypes.UnitClassPrefix:
                    this.unitClassHelper.SetParameterFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.VariableNode:
                    this.variableGroupHelper.SetParameterFromView(viewNode, editorTable);
                    return;
            }
        }
        #endregion

        #region --- IDataConnectSubGroup ---

        /// <summary>
        /// Sub-group tables are keyed on container nodes. DefinitionNode is the type of the
        /// Channels node created in Initialize, so it goes to channelHelper. Unlisted types give
        /// null.
        /// </summary>
        public MelveLorPDB.EditorTable GetSubGroupEditorTableFromProjectFile(MelveLorPDB.Node viewNode)
        {
            switch (viewNode.NodeType)
            {
                // DefinitionNode is also the type of the Channels group in the language tree, and
                // this case routes that type to the channel helper as well.
                case MelveLorPDB.NodeTypes.DefinitionNode:
                    return this.channelHelper.GetGroupsForView(viewNode);
                case MelveLorPDB.NodeTypes.StructuresDefinitionDataAccess:
                    return this.structureHelper.GetGroupsForView(viewNode);
                case MelveLorPDB.NodeTypes.MultiplexerDefinitionDataAccess:
                    return this.multiplexerHelper.GetGroupsForView(viewNode);
                case MelveLorPDB.NodeTypes.AdaptorDefinitionDataAccess:
                    return this.adaptorHelper.GetGroupsForView(viewNode);
                case MelveLorPDB.NodeTypes.UnitClassDefinitionVD:
                case MelveLorPDB.NodeTypes.UnitClassDefinitionLD:
                    return this.unitClassHelper.GetGroupsForView(viewNode);
                case MelveLorPDB.NodeTypes.GroupDefinitionDataAccess:
                // VariableNode and SelectableVariableNode are routed to the group helper too,
                // together with the groups definition node.
                case MelveLorPDB.NodeTypes.VariableNode:
                case MelveLorPDB.NodeTypes.SelectableVariableNode:
                    return this.variableGroupHelper.GetGroupsForView(viewNode);
            }
            return null;
        }

        /// <summary>
        /// Mirrors the routing of GetSubGroupEditorTableFromProjectFile. Unlisted node types are
        /// ignored without an error.
        /// </summary>
        public void SetSubGroupEditorTableToProjectFile(MelveLorPDB.Node viewNode, MelveLorPDB.EditorTable editorTable)
        {
            switch (viewNode.NodeType)
            {
                case MelveLorPDB.NodeTypes.DefinitionNode:
                    this.channelHelper.SetGroupsFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.StructuresDefinitionDataAccess:
                    this.structureHelper.SetGroupsFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.MultiplexerDefinitionDataAccess:
                    this.multiplexerHelper.SetGroupsFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.AdaptorDefinitionDataAccess:
                    this.adaptorHelper.SetGroupsFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.UnitClassDefinitionVD:
                case MelveLorPDB.NodeTypes.UnitClassDefinitionLD:
                    this.unitClassHelper.SetGroupsFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.GroupDefinitionDataAccess:
                case MelveLorPDB.NodeTypes.VariableNode:
                case MelveLorPDB.NodeTypes.SelectableVariableNode:
                    this.variableGroupHelper.SetGroupsFromView(viewNode, editorTable);
                    return;
            }
        }

        #endregion

        #region --- IDataConnectItem ---

        /// <summary>
        /// Item tables list the children of a node: variables of a channel, members of a structure,
        /// units of a unit class, and items of a multiplexer or adaptor. Alarm and Message go to
        /// variableHelper just like the two variable types. Unlisted types give null.
        /// </summary>
        public MelveLorPDB.EditorTable GetItemEditorTableFromProjectFile(MelveLorPDB.Node viewNode)
        {
            switch (viewNode.NodeType)
            {
                case MelveLorPDB.NodeTypes.SimpleVariable:
                case MelveLorPDB.NodeTypes.MultipleVariable:
                    return this.variableHelper.GetItemsForView(viewNode);
                case MelveLorPDB.NodeTypes.StructureDefinition:
                    return this.structureMemberHelper.GetItemsForView(viewNode);
                case MelveLorPDB.NodeTypes.Unit:
                case MelveLorPDB.NodeTypes.UnitClassPrefix:
                    return this.unitHelper.GetItemsForView(viewNode);
                case MelveLorPDB.NodeTypes.MultiplexerDataAccess:
                    return this.multiplexerItemHelper.GetItemsForView(viewNode);
                case MelveLorPDB.NodeTypes.AdaptorDataAccess:
                    return this.adaptorItemHelper.GetItemsForView(viewNode);
                case MelveLorPDB.NodeTypes.Alarm:
                case MelveLorPDB.NodeTypes.Message:
                    return this.variableHelper.GetItemsForView(viewNode);
            }
            return null;
        }

        /// <summary>
        /// Uses the same routing as GetItemEditorTableFromProjectFile. Unlisted node types leave
        /// the project file untouched.
        /// </summary>
        public void SetItemEditorTableToProjectFile(MelveLorPDB.Node viewNode, MelveLorPDB.EditorTable editorTable)
        {
            switch (viewNode.NodeType)
            {
                case MelveLorPDB.NodeTypes.SimpleVariable:
                case MelveLorPDB.NodeTypes.MultipleVariable:
                    this.variableHelper.SetItemsFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.StructureDefinition:
                    this.structureMemberHelper.SetItemsFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.Unit:
                case MelveLorPDB.NodeTypes.UnitClassPrefix:
                    this.unitHelper.SetItemsFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.MultiplexerDataAccess:
                    this.multiplexerItemHelper.SetItemsFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.AdaptorDataAccess:
                    this.adaptorItemHelper.SetItemsFromView(viewNode, editorTable);
                    return;
                case MelveLorPDB.NodeTypes.Alarm:
                case MelveLorPDB.NodeTypes.Message:
                    this.variableHelper.SetItemsFromView(viewNode, editorTable);
                    return;
            }
        }
        #endregion

        #region --- Fields ---
        /// <summary>
        /// Set once in the constructor from the project file and read through NewPdbVariableSystem
        /// by this class and its sub-helpers.
        /// </summary>
        private MelveLorProjectFile.VariableSystem newPdbVariableSystem;
        private MelveLorProjectFile.LanguageSystem newPdbLanguageSystem;
        /// <summary>
        /// The owning data access system, which gives access to its connection, project info and
        /// system root.
        /// </summary>
        private DataAccessSystem dataAccessSystem;
        private MelveLorPDB.Helper.ResourceHelper resTexts;
        private VariableHelper variableHelper;
        private ChannelHelper channelHelper;
        private StructureHelper structureHelper;
        private StructureMemberHelper structureMemberHelper;
        private VariableGroupHelper variableGroupHelper;
        private UnitClassHelper unitClassHelper;
        private UnitHelper unitHelper;
        private MultiplexerConfigurationHelper multiplexerConfigurationHelper;
        private MultiplexerHelper multiplexerHelper;
        private MultiplexerItemHelper multiplexerItemHelper;
        private AdaptorConfigurationHelper adaptorConfigurationHelper;
        private AdaptorHelper adaptorHelper;
        /// <summary>
        /// Unlike the other helpers, this field is internal, so other classes in the assembly can
        /// reach it directly.
        /// </summary>
        internal AdaptorItemHelper adaptorItemHelper;

        /// <summary>
        /// Both group nodes stay null until InsertTextGroupViewNodes runs and a language system
        /// helper exists. AddChannelTextNode and AddStructureTextNode use them as parents.
        /// </summary>
        private MelveLorPDB.Node viewNodeTextGroupChannels;
        private MelveLorPDB.Node viewNodeTextGroupStructures;
        #endregion
    }
}
