/*
 * Binds the project file's channel collection to the designer's view tree and to grid-style editor
 * tables, in both directions. ChannelHelper is the entry point the data access system calls, and
 * it forwards each request to the nested GroupDefinitionHelper. That helper builds EditorTable
 * columns and configuration for each channel kind (OPC, OPC UA, RaldeRen driver, internal), copies
 * Channel objects into rows and rows back into Channel objects, and creates, renames and removes
 * view nodes. Each add, rename or delete is mirrored into the view node under SystemRoot, the
 * variable group helper's channel list and the language system's texts. Tables are built between
 * BeginInit and EndInit, and AcceptChanges runs after loading and after saving, so later edits are
 * the only ones that appear as added, modified or deleted rows.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.Security;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using Node = MelveLor.PDB.Node;

#endregion

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Channel
{
    using Variable = RaldeRen.ProjectFileModel.Variable;
    /// <summary>
    /// Adapter between the generic group editing calls and the channel collection of
    /// NewPdbVariableSystem. It keeps no channel state of its own. Every method reads
    /// NewPdbVariableSystem.Channels afresh and passes it, with the view node, to its
    /// GroupDefinitionHelper, which does the actual work.
    /// </summary>
    internal class ChannelHelper : GroupsHelper<DataAccessSystemHelper>
    {
        private DataAccessSystemHelper dataAccessSystemHelper;
        /// <summary>
        /// Created once per ChannelHelper and used by every call. It owns the column layout and the
        /// default-value objects that fill new rows, and it carries the static key counter shared
        /// by all view nodes it creates.
        /// </summary>
        private GroupDefinitionHelper groupDefinitionHelper;
        /// <summary>
        /// Counter for the keys of non-internal channel view nodes. Because it is static, every
        /// GroupDefinitionHelper in the process shares it, and it only grows. The first
        /// non-internal node gets the key Channel0 and the next gets Channel1. A channel that is
        /// removed and added again gets a fresh number, not its old key.
        /// </summary>
        private static int keyIndexForViewNode = 0;

        #region Konstruktor

        internal ChannelHelper(DataAccessSystemHelper dataAccessSystemHelper)
            :
            base(dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;
            // The nested helper receives the same DataAccessSystemHelper, so both levels work on
            // the same channel collection, view tree and resource texts.
            this.groupDefinitionHelper = new GroupDefinitionHelper(this.dataAccessSystemHelper);
        }

        #endregion

        #region internale Methoden

        /// <summary>
        /// Builds the view tree for a freshly loaded project: one view node per channel already in
        /// the collection, appended under viewNodeParent in collection order. No events are raised,
        /// because these nodes mirror existing data rather than a user action. An empty collection
        /// adds nothing.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            foreach (RaldeRen.ProjectFileModel.Channel channel in this.dataAccessSystemHelper.NewPdbVariableSystem.Channels)
            {
                // Goes straight to AddViewNode and not to AddDefinition, because these channels
                // are already in the collection and already have names and text nodes. Adding them
                // again would duplicate them.
                groupDefinitionHelper.AddViewNode(viewNodeParent, channel, false);
            }
        }

        /// <summary>
        /// Adds a new channel whose properties are all at their Channel defaults. Its name is empty
        /// at this point, so AddDefinition gives it a default name built from the Channel.New
        /// resource text before it enters the collection. No node-added event is raised on this
        /// path.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            return groupDefinitionHelper.AddDefinition(viewNodeParent, dataAccessSystemHelper.NewPdbVariableSystem.Channels, new RaldeRen.ProjectFileModel.Channel(), false);
        }

        /// <summary>
        /// Returns false, and changes nothing, when the view node is null or no channel has the
        /// name stored in the node's Name parameter. No before-delete event is raised on this path,
        /// unlike the table-driven delete in SetGroupsFromView.
        /// </summary>
        internal override bool RemoveViewNode(Node viewNode)
        {
            return groupDefinitionHelper.RemoveDefinition(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.Channels, false);
        }

        /// <summary>
        /// Produces a one-row table for the property view of a single channel. The channel is
        /// resolved from the view node through the database connection, and the columns follow the
        /// node's type. After the row is added, AcceptChanges marks it unchanged, so a later save
        /// sees only the fields the user edits. EndInit closes the BeginInit that GetEditorTable
        /// left open.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            RaldeRen.ProjectFileModel.Channel channel = GlobalFunctions.GetHierarchicalItemFromViewNode(dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.Channel;
            EditorTable editorTable = groupDefinitionHelper.GetDefinition(viewNode, channel);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }
            return editorTable;
        }

        /// <summary>
        /// Saves the one-row property table. A table with exactly one modified row is written. With
        /// zero or several modified rows nothing is saved and the table keeps its pending changes.
        /// ModifyDefinition looks channels up by name beneath a parent node, so the parent of
        /// viewNode is fetched from FlatNodes by ParentKey. The fresh dictionary is discarded after
        /// the call, so a channel parked by this single row is not resumed by anything later.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            if (editorTableHelper != null && editorTableHelper.ModifiedRows.Count == 1)
            {
                groupDefinitionHelper.ModifyDefinition(this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[viewNode.ParentKey], dataAccessSystemHelper.NewPdbVariableSystem.Channels, editorTableHelper.ModifiedRows[0], new Dictionary<string, RaldeRen.ProjectFileModel.Channel>());
                // AcceptChanges only follows a write, so the next save compares against the values
                // just stored.
                editorTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Produces the table for the channel list, with one row per channel in collection order.
        /// It then runs the same ParentNode, AcceptChanges and EndInit sequence as
        /// GetParameterForView, so the loaded rows do not count as edits.
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            EditorTable editorTable = groupDefinitionHelper.GetDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.Channels);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }
            return editorTable;
        }

        /// <summary>
        /// Deletes run first, then edits, then adds. This frees names before renames are resolved
        /// and before new rows claim them. AcceptChanges afterwards makes the next save see only
        /// new edits.
        /// </summary>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            // The helper exposes the table's rows as DeletedRows, ModifiedRows and AddedRows,
            // which the three calls below consume in that order.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            groupDefinitionHelper.RemoveDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.Channels, editorTableHelper);
            groupDefinitionHelper.ModifyDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.Channels, editorTableHelper);
            groupDefinitionHelper.AddDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.Channels, editorTableHelper);
            editorTable.AcceptChanges();
        }

        #endregion

        #region interne Klassen

        /// <summary>
        /// Does the per-channel work for ChannelHelper. It maps Channel objects to EditorTable rows
        /// and back, picks columns and configuration entries by the view node's type, and keeps
        /// view nodes, variable groups and language texts in step with the channel collection. The
        /// three default-value objects below are never added to any collection. They only supply
        /// column defaults and fallback values.
        /// </summary>
        internal class GroupDefinitionHelper : RaldeRen.PDB.TORTABEX.GroupDefinitionHelper<DataAccessSystemHelper, RaldeRen.ProjectFileModel.Channel, RaldeRen.ProjectFileModel.ChannelCollection>
        {
            private DataAccessSystemHelper dataAccessSystemHelper;
            /// <summary>
            /// Receives AddChannel, RenameChannel and RemoveChannel calls keyed by channel name, so
            /// its list of channels follows every add, rename and delete made in this class.
            /// </summary>
            private Systems.DataAccess.Helper.Group.VariableGroupHelper variableGroupHelper;

            // DefaultWerte für ein RaldeRen.ProjectFileModel.Channel
            private RaldeRen.ProjectFileModel.Channel channelDefaultValues = new RaldeRen.ProjectFileModel.Channel();
            /// <summary>
            /// Like channelDefaultValues, these fresh config instances serve only as sources of
            /// defaults. They provide the initial values of the type-specific columns and the
            /// fallback values passed to GetValue when rows are written back.
            /// </summary>
            private RaldeRen.ProjectFileModel.RaldeRenDriverChannelConfig raldeRenDriverChannelConfigDefaultValues = new RaldeRen.ProjectFileModel.RaldeRenDriverChannelConfig();
            private RaldeRen.ProjectFileModel.OPCUAChannelConfig opcUAChannelConfigDefaultValues = new RaldeRen.ProjectFileModel.OPCUAChannelConfig();
            private RaldeRen.ProjectFileModel.OPCChannelConfig opcChannelConfigDefaultValues = new RaldeRen.ProjectFileModel.OPCChannelConfig();

            #region Konstruktor

            internal GroupDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper)
                :
                base(dataAccessSystemHelper)
            {
                this.dataAccessSystemHelper = dataAccessSystemHelper;
                this.variableGroupHelper = new Systems.DataAccess.Helper.Group.VariableGroupHelper(dataAccessSystemHelper);
            }

            #endregion

            #region internale Methoden

            /// <summary>
            /// Fills a new table with one row per channel of defintionParent, in collection order.
            /// The caller must still set ParentNode, call AcceptChanges and call EndInit, as
            /// ChannelHelper.GetGroupsForView does. Otherwise the rows would count as added and the
            /// table would stay in its initializing state.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode, RaldeRen.ProjectFileModel.ChannelCollection defintionParent)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if (editorTable != null)
                {
                    foreach (RaldeRen.ProjectFileModel.Channel definition in defintionParent)
                    {
                        CreateNewDataRow(editorTable, definition);
                    }
                }
                return editorTable;
            }

            /// <summary>
            /// Same as GetDefinitions but for a single channel. The type-specific columns still
            /// depend on viewNode's NodeType, so they appear only when the node is an OPC, OPC UA
            /// or driver channel node.
            /// </summary>
            internal override EditorTable GetDefinition(Node viewNode, RaldeRen.ProjectFileModel.Channel channel)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if (editorTable != null)
                {
                    CreateNewDataRow(editorTable, channel);
                }
                return editorTable;
            }

            /// <summary>
            /// Creates one new Channel per added row. WriteInObject gets no dummy name, so the
            /// row's Name is used, and an empty Name is replaced by a default name in
            /// AddDefinition. Events are raised because these channels come from table edits. Rows
            /// are handled in AddedRows order, and each AddDefinition call sees the channels added
            /// before it, which matters when several default names are generated in one save.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.ChannelCollection defintionParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    RaldeRen.ProjectFileModel.Channel definition = new RaldeRen.ProjectFileModel.Channel();
                    WriteInObject(definition, dataRowInfo, null);
                    AddDefinition(viewNodeParent, this.dataAccessSystemHelper.NewPdbVariableSystem.Channels, definition, true);
                }
            }

            /// <summary>
            /// Returns null and changes nothing when defintionParent is null. Otherwise the channel
            /// is named, added to the collection, given a text node and then a view node. The name
            /// must be final before the view node is made, because the node's Name parameter, its
            /// display text and the variable group entry are all taken from definition.Name.
            /// </summary>
            internal override MelveLor.PDB.Node AddDefinition(MelveLor.PDB.Node viewNodeParent, RaldeRen.ProjectFileModel.ChannelCollection defintionParent, RaldeRen.ProjectFileModel.Channel definition, bool withEvent)
            {
                if (defintionParent != null)
                {
                    if (string.IsNullOrEmpty(definition.Name))
                    {
                        // GetObjectDefaultName receives the collection itself, so the generated
                        // name is derived against the channels already present, including any
                        // added earlier in the same batch.
                        definition.Name = GetObjectDefaultName(defintionParent, dataAccessSystemHelper.ResTexts.GetText("Channel.New"));
                    }
                    defintionParent.Add(definition);
                    dataAccessSystemHelper.AddChannelTextNode(definition, true);
                    return AddViewNode(viewNodeParent, definition, withEvent);
                }
                return null;
            }

            /// <summary>
            /// Each deleted row is matched to its view node by name below viewNodeDelete. If no
            /// node is found, RemoveDefinition receives null and returns false, so that row is
            /// skipped without an error.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeDelete, RaldeRen.ProjectFileModel.ChannelCollection defintionParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                {
                    Node viewNode = GlobalFunctions.FindViewNodeByName(viewNodeDelete, dataRowInfo.Name, true);
                    RemoveDefinition(viewNode, defintionParent, true);
                }
            }

            /// <summary>
            /// Deletes one channel and everything tied to it. The channel is found through the Name
            /// parameter stored on the view node, not the node text, because the text has the
            /// display form Name: server. Returns false with nothing changed when the node or the
            /// collection is null or no channel has that name.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, RaldeRen.ProjectFileModel.ChannelCollection defintionParent, bool withEvent)
            {
                if (viewNodeDelete != null && defintionParent != null)
                {
                    // The name is read once here and reused at the end for the variable group,
                    // after the node itself is gone.
                    string definitionName = (string)GlobalFunctions.GetDBParameterFromViewNode(viewNodeDelete, "Name");
                    RaldeRen.ProjectFileModel.Channel definition = defintionParent.GetNamedElement(definitionName) as RaldeRen.ProjectFileModel.Channel;
                    if (definition != null)
                    {
                        // Teardown order: the language texts are removed while the channel object
                        // still lists its variables. The before-delete event is raised while the
                        // view node is still under SystemRoot, so listeners can still resolve its
                        // key. Only then is the node removed and the variable group entry dropped.
                        dataAccessSystemHelper.RemoveChannelTextNode(definition);
                        // The localizable names of all the channel's variables are passed to
                        // RemoveLocalizedTexts with every language of NewPdbLanguageSystem, so
                        // their texts are removed in every language at once.
                        GlobalFunctions.RemoveLocalizedTexts(dataAccessSystemHelper.NewPdbLanguageSystem.Languages, GetChannelVariableLocalizableNames(definition));
                        defintionParent.Remove(definition);
                        if (withEvent)
                        {
                            dataAccessSystemHelper.DataAccessSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Channel, viewNodeDelete.Key));
                        }
                        dataAccessSystemHelper.DataAccessSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                        variableGroupHelper.RemoveChannel(definitionName);
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Handles all modified rows with one shared dictionary. The dictionary carries
            /// channels that were parked under a temporary name from one row to the next, which
            /// lets a single save swap or rotate names. A row that frees a name may come before or
            /// after the row that claims it: if it comes first, the claimer finds the name free; if
            /// it comes later, it finds the parked channel in the dictionary.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.ChannelCollection defintionParent, EditorTableHelper editorTableHelper)
            {
                Dictionary<string, RaldeRen.ProjectFileModel.Channel> dummyNameDefintions = new Dictionary<string, RaldeRen.ProjectFileModel.Channel>();
                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    ModifyDefinition(viewNodeParent, defintionParent, dataRowInfoModified, dummyNameDefintions);
                }
            }

            /// <summary>
            /// Applies one modified row, where OldName is the name before editing and Name the name
            /// after. The channel to edit is found by OldName, and a channel that already holds
            /// Name is the one in the way. When the row renames, passes IsNameExisting, and another
            /// channel still holds the target name, that channel is parked: it is stored under the
            /// name it holds and renamed to a fresh dummy name, which frees the target.
            /// </summary>
            internal override void ModifyDefinition(Node viewNodeParent, RaldeRen.ProjectFileModel.ChannelCollection defintionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, RaldeRen.ProjectFileModel.Channel> dummyNameDefintions)
            {
                // A row whose old name no longer has a view node is skipped without error.
                Node viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true);
                if (viewNodeEdit == null)
                {
                    return;
                }
                Node viewNodeToRename = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);
                // When IsNameExisting reports a conflict the whole row is skipped, so the channel
                // keeps all its old values, not just its old name.
                if (GlobalFunctions.IsNameExisting(viewNodeToRename, viewNodeEdit, dataRowInfoModified))
                {
                    return;
                }
                RaldeRen.ProjectFileModel.Channel newPdbChannel = null;
                RaldeRen.ProjectFileModel.Channel definitionToRename = null;
                if (viewNodeEdit != null)
                {
                    newPdbChannel = defintionParent.GetNamedElement(dataRowInfoModified.OldName) as RaldeRen.ProjectFileModel.Channel;
                }
                if (viewNodeToRename != null)
                {
                    definitionToRename = defintionParent.GetNamedElement(dataRowInfoModified.Name) as RaldeRen.ProjectFileModel.Channel;
                }
                // Parking happens only on renames. A row that keeps its name writes straight onto
                // the channel found by OldName.
                if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                {
                    // This row's old name may be one parked by an earlier row. In that case the
                    // parked channel, now under its temporary name, is the object to finish
                    // renaming.
                    if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                    {
                        newPdbChannel = dummyNameDefintions[dataRowInfoModified.OldName];
                        viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, newPdbChannel.Name, true);
                        // Removing the entry means a parked channel is picked up by at most one
                        // later row.
                        dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                    }
                    if (definitionToRename != null)
                    {
                        // The key is the target name, which is exactly the OldName that a later
                        // row carries when it renames this channel away.
                        dummyNameDefintions.Add(definitionToRename.Name, definitionToRename);
                        ModifyDefinition(definitionToRename, viewNodeToRename, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                    }
                }
                // Swap example with rows A→B then B→A. Row one finds B in the way, parks it under
                // key B with a dummy name, and here renames A to B. In row two, OldName B first
                // finds the former A by name. The dictionary hit replaces it with the parked
                // channel and its node, found by the dummy name. No channel holds A any more, so
                // nothing is parked and the parked channel becomes A.
                ModifyDefinition(newPdbChannel, viewNodeEdit, dataRowInfoModified, null);
            }

            /// <summary>
            /// Builds an empty table for viewNode. BeginInit is called here and left open, so the
            /// caller adds rows and then calls EndInit. Every table gets the common columns. The
            /// type-specific columns and the property page object type are added only for OPC, OPC
            /// UA and driver channel nodes. Other node types, such as the channel list node, keep
            /// the captions set first.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();
                // The configuration is attached before the columns are created. It carries the
                // visibility, field type, frozen and locked settings for the column names added
                // below.
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.Functions = EditFunctions.Add | EditFunctions.Visible | EditFunctions.Delete | EditFunctions.Edit | EditFunctions.Clipboard;
                editorTable.Symbol = "ItemChannel";
                editorTable.Caption = this.dataAccessSystemHelper.ResTexts.GetText("Channels.Caption");
                editorTable.CaptionItems = this.dataAccessSystemHelper.ResTexts.GetText("Channel.Caption");
                editorTable.CreateAddRowService(this.dataAccessSystemHelper.ResTexts.GetText("Channel.New"), "Name");
                // UniqueDataRow is an auto-increment primary key, so rows stay distinct even while
                // two of them carry the same Name during editing. Name is not the key and is not
                // forced to be unique by the table.
                editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };

                // Each default comes from a fresh Channel, so a row added in the grid starts with
                // the same values a new Channel object has. Of these columns, only Name is added
                // with true as the third argument.
                editorTable.Columns.Add("Name", this.channelDefaultValues.Name, true);
                editorTable.Columns.Add("CommunicationActive", this.channelDefaultValues.CommunicationEnabled, false);
                editorTable.Columns.Add("Enabled", this.channelDefaultValues.Enabled, false);
                editorTable.Columns.Add("HierarchBrowseSeparator", this.channelDefaultValues.BrowseSeparator, false);
                // Type defaults to ChannelTypes.Internal as an int. WriteInDataRow overwrites it
                // only for OPC, OPC UA and driver channels, so rows of internal channels keep this
                // value.
                editorTable.Columns.Add("Type", (int)MelveLor.Development.DeviceDescriptions.ChannelTypes.Internal, false);
                editorTable.Columns.Add("ShortDescriptor", this.channelDefaultValues.Description, false);
                editorTable.Columns.Add("Comment", this.channelDefaultValues.Comment, false);

                // The browser cells start empty, and WriteInDataRow copies the model values in.
                // OpcServerName defaults to the Channel default DeviceId and ComputerName to the
                // default DeviceUrl, matching how SetOPCProjectFile reads them back.
                editorTable.Columns.Add("Browser", "", false);
                editorTable.Columns.Add("BrowserConfig", "", false);
                editorTable.Columns.Add("BrowserProperties", "", false);
                editorTable.Columns.Add("VariableImportConfig", "", false);
                editorTable.Columns.Add("OpcServerName", this.channelDefaultValues.DeviceId, false);
                editorTable.Columns.Add("ComputerName", this.channelDefaultValues.DeviceUrl, false);

                // The node type picks the extra columns and the property page object type. For the
                // three channel kinds, Caption is cleared and only the kind-specific CaptionItems
                // text remains. Internal and list nodes skip all three branches.
                if (viewNode.NodeType == NodeTypes.ChannelOPC)
                {
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.OPCChannelNode";
                    editorTable.Caption = "";
                    editorTable.CaptionItems = this.dataAccessSystemHelper.ResTexts.GetText("ChannelOPC.Caption");
                    AddOPCColumns(editorTable);
                }
                else
                {
                    if (viewNode.NodeType == NodeTypes.ChannelOPCUA)
                    {
                        editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.OPCUAChannelNode";
                        editorTable.Caption = "";
                        editorTable.CaptionItems = this.dataAccessSystemHelper.ResTexts.GetText("ChannelOPCUA.Caption");
                        AddOPCUAColumns(editorTable);
                    }
                    else
                    {
                        if (viewNode.NodeType == NodeTypes.ChannelDRV)
                        {
                            editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.NetDRVChannelNode";
                            editorTable.Caption = "";
                            editorTable.CaptionItems = this.dataAccessSystemHelper.ResTexts.GetText("ChannelDRV.Caption");
                            AddRaldeRenDriverColumns(editorTable);
                        }
                    }

                }
                return editorTable;
            }

            /// <summary>
            /// Describes how each column is presented. Visible entries get a field type and a
            /// resource key, and invisible entries get only a resource key. Name is the frozen
            /// first column. Type can be chosen only on the channel list node (DefinitionNode),
            /// where it is an enumeration of six ChannelTypes values marked Locked. On other nodes
            /// it is registered but hidden.
            /// </summary>
            internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(this.dataAccessSystemHelper.ResTexts);
                configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");

                configurationDictionary.AddInvisibleConfigurationEntry("BrowserProperties", "Channel.Parameter.BrowserProperties");
                configurationDictionary.AddInvisibleConfigurationEntry("BrowserConfig", "Channel.Parameter.BrowserConfig");
                configurationDictionary.AddInvisibleConfigurationEntry("Browser", "Channel.Parameter.Browser");
                configurationDictionary.AddInvisibleConfigurationEntry("VariableImportConfig", "Channel.Parameter.VariableImportConfig");

                ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.String, "Channel.Parameter.Name");
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Prj, SystemTypes.Channel, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);
                if (viewNode.NodeType == NodeTypes.DefinitionNode)
                {
                    configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Type", FieldType.Enumeration, "Channel.Parameter.Type");
                    // Each enumeration label is looked up under ChannelTypes.Enum. followed by the
                    // integer value of that type, so the resource keys follow the enum's numbers.
                    configurationEntry.EnumerationValues.Add((int)MelveLor.Development.DeviceDescriptions.ChannelTypes.Internal, dataAccessSystemHelper.ResTexts.GetText("ChannelTypes.Enum." + ((int)MelveLor.Development.DeviceDescriptions.ChannelTypes.Internal).ToString()));
                    configurationEntry.EnumerationValues.Add((int)MelveLor.Development.DeviceDescriptions.ChannelTypes.NetOpc, dataAccessSystemHelper.ResTexts.GetText("ChannelTypes.Enum." + ((int)MelveLor.Development.DeviceDescriptions.ChannelTypes.NetOpc).ToString()));
                    configurationEntry.EnumerationValues.Add((int)MelveLor.Development.DeviceDescriptions.ChannelTypes.OpcDataAccess2, dataAccessSystemHelper.ResTexts.GetText("ChannelTypes.Enum." + ((int)MelveLor.Development.DeviceDescriptions.ChannelTypes.OpcDataAccess2).ToString()));
                    configurationEntry.EnumerationValues.Add((int)MelveLor.Development.DeviceDescriptions.ChannelTypes.OpcDataAccess3, dataAccessSystemHelper.ResTexts.GetText("ChannelTypes.Enum." + ((int)MelveLor.Development.DeviceDescriptions.ChannelTypes.OpcDataAccess3).ToString()));
                    configurationEntry.EnumerationValues.Add((int)MelveLor.Development.DeviceDescriptions.ChannelTypes.RaldeRenDriver, dataAccessSystemHelper.ResTexts.GetText("ChannelTypes.Enum." + ((int)MelveLor.Development.DeviceDescriptions.ChannelTypes.RaldeRenDriver).ToString()));
                    configurationEntry.EnumerationValues.Add((int)MelveLor.Development.DeviceDescriptions.ChannelTypes.OpcUA, dataAccessSystemHelper.ResTexts.GetText("ChannelTypes.Enum." + ((int)MelveLor.Development.DeviceDescriptions.ChannelTypes.OpcUA).ToString()));
                    configurationEntry.Locked = true;
                }
                else
                {
                    configurationEntry = configurationDictionary.AddInvisibleConfigurationEntry("Type", "Channel.Parameter.Type");
                }
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("HierarchBrowseSeparator", FieldType.String, "Channel.Parameter.Separator");
                configurationEntry.Locked = true;
                configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.String, "Channel.Parameter.Comment");
                configurationDictionary.AddVisibleConfigurationEntry("ShortDescriptor", FieldType.String, "Channel.Parameter.ShortDescriptor");
                configurationDictionary.AddVisibleConfigurationEntry("CommunicationActive", FieldType.Bool, "Channel.Parameter.Enabled");
                configurationDictionary.AddVisibleConfigurationEntry("Enabled", FieldType.Bool, "Channel.Parameter.DefinitionActive");
                // Configuration is registered hidden for every node type. OPC UA and driver tables
                // actually carry a Configuration column; OPC tables do not.
                configurationDictionary.AddInvisibleConfigurationEntry("Configuration", "Channel.Parameter.Configuration");
                // The node type adds its own entry set. On the list node, the server name is
                // instead shown as a ComputerInfo field, with ComputerName and DriverName hidden.
                // Internal channel nodes get none of these.
                if (viewNode.NodeType == NodeTypes.ChannelOPCUA)
                {
                    AddOPCUAConfiguration(configurationDictionary);
                }
                else
                {
                    if (viewNode.NodeType == NodeTypes.ChannelOPC)
                    {
                        AddOPCConfiguration(configurationDictionary);
                    }
                    else
                    {
                        if (viewNode.NodeType == NodeTypes.ChannelDRV)
                        {
                            AddRaldeRenDriverConfiguration(configurationDictionary);
                        }
                        else
                        {
                            if (viewNode.NodeType == NodeTypes.DefinitionNode)
                            {
                                configurationDictionary.AddVisibleConfigurationEntry("OpcServerName", FieldType.ComputerInfo, "Channel.Parameter.OPC_DRVName");
                                configurationDictionary.AddInvisibleConfigurationEntry("ComputerName", "ChannelOPC.Parameter.ComputerName");
                                configurationDictionary.AddInvisibleConfigurationEntry("DriverName", "ChannelDRV.Parameter.DriverName");
                            }
                        }
                    }
                }
                return configurationDictionary;
            }

            /// <summary>
            /// Creates the view node, attaches it under SystemRoot and registers the channel name
            /// with the variable group helper. The add event is raised last, after the node is
            /// reachable, and only when withEvent is true. Initialize and
            /// ChannelHelper.CreateNewViewNode pass false, and AddDefinitions passes true.
            /// </summary>
            internal override MelveLor.PDB.Node AddViewNode(MelveLor.PDB.Node viewNodeParent, RaldeRen.ProjectFileModel.Channel definition, bool withEvent)
            {
                Node viewNodeNew = CreateNewViewNode(viewNodeParent, definition);
                dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(viewNodeNew);
                variableGroupHelper.AddChannel(definition.Name);
                if (withEvent)
                {
                    dataAccessSystemHelper.DataAccessSystem.OnAfterNodeAdded(new NodeEventArgs(viewNodeNew.SystemType, viewNodeNew.Key));
                }
                return viewNodeNew;
            }

            /// <summary>
            /// Builds the view node for a channel without attaching it. Internal channels use the
            /// fixed key InternalVars and the localized InternalVars text. Every other channel gets
            /// a key from the static counter and the text Name: server from CreateChannelName. The
            /// node type follows ChannelType; Opc, and any type the switch does not list, get
            /// ChannelOPC.
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, RaldeRen.ProjectFileModel.Channel definition)
            {
                // Only the parent's parameter dictionary is created here, so a parent without one
                // is not left with null DBParameters once a child points to it.
                if (viewNodeParent.DBParameters == null)
                {
                    viewNodeParent.DBParameters = new DBParameterDictionary();
                }
                string value;
                string text;
                NodeTypes nodeTypes;

                if (definition.ChannelType != RaldeRen.ProjectFileModel.ChannelType.Intern)
                {
                    // Post-increment: with the counter at 3, this node gets key Channel3 and the
                    // next non-internal node gets Channel4.
                    value = "Channel" + (keyIndexForViewNode++).ToString();
                }
                else
                {
                    value = "InternalVars";
                }
                text = definition.ChannelType == RaldeRen.ProjectFileModel.ChannelType.Intern ? this.dataAccessSystemHelper.ResTexts.GetText("DefinitionNode.InternalVars") : CreateChannelName(definition.Name, definition.DeviceId);
                nodeTypes = NodeTypes.ChannelOPC;
                switch (definition.ChannelType)
                {
                    case RaldeRen.ProjectFileModel.ChannelType.OpcUA:
                        nodeTypes = NodeTypes.ChannelOPCUA;
                        break;
                    case RaldeRen.ProjectFileModel.ChannelType.RaldeRenDriver:
                        nodeTypes = NodeTypes.ChannelDRV;
                        break;
                    case RaldeRen.ProjectFileModel.ChannelType.Intern:
                        nodeTypes = NodeTypes.HiddenChannel;
                        break;
                }
                Node node = new Node(viewNodeParent.SystemType, nodeTypes, text, value, viewNodeParent.Key);
                node.Symbol = definition.ChannelType == RaldeRen.ProjectFileModel.ChannelType.Intern ? "ItemIntern closed" : "ItemChannels closed";
                node.Symbol = definition.ChannelType == RaldeRen.ProjectFileModel.ChannelType.Intern ? "ItemIntern open" : "ItemChannels open";
                node.Functions = definition.ChannelType == RaldeRen.ProjectFileModel.ChannelType.Intern ? EditFunctions.DeleteNode : (EditFunctions.DeleteNode | EditFunctions.Edit | EditFunctions.Visible);
                string strComputerName = null;
                string strOpcName = null;
                // DeviceId is split in two by SeperateProgID. The first part is stored as
                // ComputerName and the second as OpcServerName. CreateChannelName uses the same
                // second part for the node text.
                ProgIDHelper.SeperateProgID(definition.DeviceId, ref strComputerName, ref strOpcName);
                node.DBParameters.Add("ComputerName", new DBParameter(strComputerName));
                node.DBParameters.Add("OpcServerName", new DBParameter(strOpcName));
                // The browser parameters start empty on the node even when the channel has values.
                // Table rows get the model values from WriteInDataRow instead.
                node.DBParameters.Add("Browser", new DBParameter(""));
                node.DBParameters.Add("BrowserConfig", new DBParameter(""));
                node.DBParameters.Add("BrowserProperties", new DBParameter(""));
                node.DBParameters.Add("VariableImportConfig", new DBParameter(""));
                // Other code reads these two parameters back. RemoveDefinition takes the channel
                // name from Name, and ModifyDefinition rewrites both after a rename.
                node.DBParameters.Add("HierarchicalItemKey", new DBParameter(definition.GetHierarchicalItemKey()));
                node.DBParameters.Add("Name", new DBParameter(definition.Name));
                node.DBParameters.Add("HierarchBrowseSeparator", new DBParameter(definition.BrowseSeparator));

                return node;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, RaldeRen.ProjectFileModel.Channel definition)
            {
                // The row is filled before Rows.Add, so it enters the table with the channel's
                // values rather than the column defaults.
                DataRow dataRow = editorTable.NewRow();
                WriteInDataRow(definition, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            /// <summary>
            /// Copies the common fields, then sets Type and the kind-specific fields. Internal
            /// channels, and any type not tested below, fall through all three branches, so their
            /// Type cell keeps the column default and no config values are copied. A null row is
            /// ignored.
            /// </summary>
            internal override void WriteInDataRow(RaldeRen.ProjectFileModel.Channel definition, DataRow dataRow)
            {
                if (dataRow != null)
                {
                    dataRow["Name"] = definition.Name;
                    dataRow["HierarchBrowseSeparator"] = definition.BrowseSeparator;
                    dataRow["CommunicationActive"] = definition.CommunicationEnabled;
                    dataRow["Enabled"] = definition.Enabled;
                    dataRow["Comment"] = definition.Comment;
                    dataRow["ShortDescriptor"] = definition.Description;
                    dataRow["Browser"] = definition.Browser;
                    dataRow["BrowserConfig"] = definition.BrowserConfig;
                    dataRow["BrowserProperties"] = definition.BrowserProperties;
                    dataRow["VariableImportConfig"] = definition.VariableImportConfig;
                    // ChannelType.Opc is shown as OpcDataAccess2, and WriteInObject maps
                    // OpcDataAccess2 back to Opc, so an OPC channel keeps its type through a table
                    // round trip.
                    if (definition.ChannelType == RaldeRen.ProjectFileModel.ChannelType.Opc)
                    {
                        dataRow["Type"] = MelveLor.Development.DeviceDescriptions.ChannelTypes.OpcDataAccess2;
                        SetOPCDataRow(dataRow, definition);
                    }
                    else
                    {
                        if (definition.ChannelType == RaldeRen.ProjectFileModel.ChannelType.OpcUA)
                        {
                            dataRow["Type"] = MelveLor.Development.DeviceDescriptions.ChannelTypes.OpcUA;
                            SetOPCUADataRow(dataRow, definition);
                        }
                        else
                        {
                            if (definition.ChannelType == ChannelType.RaldeRenDriver)
                            {
                                dataRow["Type"] = MelveLor.Development.DeviceDescriptions.ChannelTypes.RaldeRenDriver;
                                SetRaldeRenDriverDataRow(dataRow, definition);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Copies one row onto a channel. The name comes from dummyName when one is given,
            /// which parks a channel during a rename; otherwise it comes from the row's Name. When
            /// the name changes, the variables' localizable names are recorded first. After every
            /// field is written, SetChannelNewVariableLocalizableNames renames the language keys
            /// from the recorded names to the current ones. An unchanged name leaves the snapshot
            /// null, so no keys are renamed.
            /// </summary>
            internal override void WriteInObject(RaldeRen.ProjectFileModel.Channel definition, DataRowInfo dataRowInfo, object dummyName)
            {
                if (dataRowInfo != null && dataRowInfo.DataRow != null && definition != null)
                {
                    Dictionary<RaldeRen.ProjectFileModel.Variable, string> oldVariableLocalizableNames = null;
                    if (dummyName != null)
                    {
                        oldVariableLocalizableNames = GetChannelOldVariableLocalizableNames(definition);
                        definition.Name = (string)dummyName;
                    }
                    else
                    {
                        if (definition.Name != (string)dataRowInfo.GetValue("Name", ""))
                        {
                            oldVariableLocalizableNames = GetChannelOldVariableLocalizableNames(definition);
                            definition.Name = (string)dataRowInfo.GetValue("Name", "");
                        }
                    }

                    // Only three table values change ChannelType. Internal, NetOpc, OpcDataAccess3
                    // and any other value leave it as it was, so a new Channel keeps its
                    // constructed type in those cases.
                    switch ((MelveLor.Development.DeviceDescriptions.ChannelTypes)dataRowInfo.GetValue("Type", MelveLor.Development.DeviceDescriptions.ChannelTypes.Internal))
                    {
                        case MelveLor.Development.DeviceDescriptions.ChannelTypes.OpcDataAccess2:
                            {
                                definition.ChannelType = RaldeRen.ProjectFileModel.ChannelType.Opc;
                                break;
                            }
                        case MelveLor.Development.DeviceDescriptions.ChannelTypes.OpcUA:
                            {
                                definition.ChannelType = RaldeRen.ProjectFileModel.ChannelType.OpcUA;
                                break;
                            }
                        case MelveLor.Development.DeviceDescriptions.ChannelTypes.RaldeRenDriver:
                            {
                                definition.ChannelType = RaldeRen.ProjectFileModel.ChannelType.RaldeRenDriver;
                                break;
                            }
                    }
                    // The plain fields are read with the matching Channel default as GetValue's
                    // second argument, so the channel defaults serve as fallback values.
                    definition.BrowseSeparator = (string)dataRowInfo.GetValue("HierarchBrowseSeparator", this.channelDefaultValues.BrowseSeparator);
                    definition.Enabled = (bool)dataRowInfo.GetValue("Enabled", this.channelDefaultValues.Enabled);
                    definition.CommunicationEnabled = (bool)dataRowInfo.GetValue("CommunicationActive", this.channelDefaultValues.CommunicationEnabled);
                    definition.Comment = (string)dataRowInfo.GetValue("Comment", this.channelDefaultValues.Comment);
                    definition.Description = (string)dataRowInfo.GetValue("ShortDescriptor", this.channelDefaultValues.Description);
                    definition.Browser = (string)dataRowInfo.GetValue("Browser", this.channelDefaultValues.Browser);
                    definition.BrowserConfig = (string)dataRowInfo.GetValue("BrowserConfig", this.channelDefaultValues.BrowserConfig);
                    definition.BrowserProperties = (string)dataRowInfo.GetValue("BrowserProperties", this.channelDefaultValues.BrowserProperties);
                    definition.VariableImportConfig = (string)dataRowInfo.GetValue("VariableImportConfig", this.channelDefaultValues.VariableImportConfig);
                    // This runs after the name and every other field are written, so the
                    // localizable names it compares against are the ones after the rename.
                    SetChannelNewVariableLocalizableNames(definition, oldVariableLocalizableNames);
                    if (definition.ChannelType == RaldeRen.ProjectFileModel.ChannelType.Opc)
                    {
                        // A channel needs a config object of its kind before those fields can be
                        // set, so one of the matching type is added when ChannelConfigs is empty.
                        // When configs already exist none is added, and the Set…ProjectFile
                        // methods update only the configs of their own type.
                        if (definition.ChannelConfigs.Count == 0)
                        {
                            definition.ChannelConfigs.Add(new RaldeRen.ProjectFileModel.OPCChannelConfig());
                        }
                        SetOPCProjectFile(definition, dataRowInfo);
                    }
                    else
                    {
                        if (definition.ChannelType == RaldeRen.ProjectFileModel.ChannelType.OpcUA)
                        {
                            if (definition.ChannelConfigs.Count == 0)
                            {
                                definition.ChannelConfigs.Add(new RaldeRen.ProjectFileModel.OPCUAChannelConfig());
                            }
                            SetOPCUAProjectFile(definition, dataRowInfo);
                        }
                        else
                        {
                            if (definition.ChannelType == RaldeRen.ProjectFileModel.ChannelType.RaldeRenDriver)
                            {
                                if (definition.ChannelConfigs.Count == 0)
                                {
                                    definition.ChannelConfigs.Add(new RaldeRen.ProjectFileModel.RaldeRenDriverChannelConfig());
                                }
                                SetRaldeRenDriverProjectFile(definition, dataRowInfo);
                            }
                        }
                    }
                }
            }

            internal override string GetObjectDefaultName(RaldeRen.ProjectFileModel.ChannelCollection definitionParent, string defaultPrefix)
            {
                return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
            }

            /// <summary>
            /// Applies a row, or with dummyName a temporary name, to one channel and updates
            /// everything tied to it. The name and hierarchical key are captured before
            /// WriteInObject, because after it they already hold the new values. The text group
            /// rename and the variable group rename both need the old values to find what they
            /// rename.
            /// </summary>
            private void ModifyDefinition(RaldeRen.ProjectFileModel.Channel newPdbChannel, Node viewNodeEdit,
                DataRowInfoModified dataRowInfoModified, object dummyName)
            {
                string oldName = newPdbChannel.Name;
                string oldHierarchicalItemKey = newPdbChannel.GetHierarchicalItemKey();

                WriteInObject(newPdbChannel, dataRowInfoModified, dummyName);
                // The text group's view node is moved from the old hierarchical key to the new
                // one, and the new channel name is passed for both name arguments.
                dataAccessSystemHelper.DataAccessSystem.DBConnect.GetLanguageSystemHelper().TextGroupHelper.groupDefinitionHelper.RenameSystemViewNode(oldHierarchicalItemKey, newPdbChannel.GetHierarchicalItemKey(), newPdbChannel.Name, newPdbChannel.Name);
                // The node text is rebuilt as Name: server from the current DeviceId, which
                // WriteInObject may also have changed.
                viewNodeEdit.Text = this.CreateChannelName(newPdbChannel.Name, newPdbChannel.DeviceId);
                viewNodeEdit.DBParameters["Name"] = new DBParameter(newPdbChannel.Name);
                viewNodeEdit.DBParameters["HierarchicalItemKey"] = new DBParameter(newPdbChannel.GetHierarchicalItemKey());
                // ApplyChanges runs after both parameters are replaced. Listeners are then told
                // the node was updated, and the variable group rename comes last.
                viewNodeEdit.ApplyChanges();
                dataAccessSystemHelper.DataAccessSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.Channel, viewNodeEdit.Key));
                variableGroupHelper.RenameChannel(oldName, newPdbChannel.Name);
            }

            #endregion

            #region OPC

            /// <summary>
            /// Each OPC column's default comes from opcChannelConfigDefaultValues, so a new row
            /// matches a new OPCChannelConfig. UseSimulationOPCServer is the exception and starts
            /// as false.
            /// </summary>
            private void AddOPCColumns(EditorTable editorTable)
            {
                editorTable.Columns.Add("UseSimulationOPCServer", false, false);
                editorTable.Columns.Add("ActivateItemsStatic", this.opcChannelConfigDefaultValues.StaticItems, false);
                editorTable.Columns.Add("DontConnectOPCShutdownInterface", this.opcChannelConfigDefaultValues.NoShutdown, false);
                editorTable.Columns.Add("DontReadStartValuesSynchronous", this.opcChannelConfigDefaultValues.NoInitValues, false);
                editorTable.Columns.Add("UseOnlyDataCallbackInterfaceV1_0", this.opcChannelConfigDefaultValues.OPCCallback10, false);
                editorTable.Columns.Add("OPCServerUsesUnicodeStrings", this.opcChannelConfigDefaultValues.UnicodeStrings, false);
                editorTable.Columns.Add("ReadDataDirectFromPLC", this.opcChannelConfigDefaultValues.ReadFromDevice, false);
                editorTable.Columns.Add("RepeatReadingInCaseOfReadWriteConflict", this.opcChannelConfigDefaultValues.ReReadItems, false);
                editorTable.Columns.Add("RetryConnectingAfterInitialization", this.opcChannelConfigDefaultValues.OPCRestart, false);
                editorTable.Columns.Add("IgnoreBadQualityValues", this.opcChannelConfigDefaultValues.IgnoreBadQualityValues, false);
                editorTable.Columns.Add("CreateItems", this.opcChannelConfigDefaultValues.CreateOPCItems, false);
                editorTable.Columns.Add("WriteSingleFieldElements", this.opcChannelConfigDefaultValues.WriteSingleFieldElements, false);
                editorTable.Columns.Add("SaveConfigurationInOPCServerProject", this.opcChannelConfigDefaultValues.ManageOpcConfig, false);
                editorTable.Columns.Add("StructureAccess", this.opcChannelConfigDefaultValues.StructureAccess, false);
            }

            /// <summary>
            /// ComputerName gets a field type and an OPC-node invalid-input set but is hidden.
            /// StructureAccess is the only OPC option left shown, as an enumeration; the remaining
            /// options are invisible entries with resource keys.
            /// </summary>
            private void AddOPCConfiguration(MelveLor.PDB.Collections.ConfigurationDictionary configurationDictionary)
            {
                ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("ComputerName", FieldType.String, "ChannelOPC.Parameter.ComputerName");
                configurationEntry.Visible = false;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Prj, SystemTypes.Channel, NodeTypes.ChannelOPC, false, configurationEntry.ClipboardName, -1);

                configurationDictionary.AddInvisibleConfigurationEntry("IgnoreBadQualityValues", "ChannelOPC.Parameter.IgnoreBadQualityValues");
                configurationDictionary.AddInvisibleConfigurationEntry("WriteSingleFieldElements", "ChannelOPC.Parameter.WriteSingleFieldElements");
                configurationDictionary.AddInvisibleConfigurationEntry("ActivateItemsStatic", "ChannelOPC.Parameter.ActivateItemsStatic");
                configurationDictionary.AddInvisibleConfigurationEntry("RetryConnectingAfterInitialization", "ChannelOPC.Parameter.RetryConnectingAfterInitialization");
                configurationDictionary.AddInvisibleConfigurationEntry("DontReadStartValuesSynchronous", "ChannelOPC.Parameter.DontReadStartValuesSynchronous");
                configurationDictionary.AddInvisibleConfigurationEntry("RepeatReadingInCaseOfReadWriteConflict", "ChannelOPC.Parameter.RepeatReadingInCaseOfReadWriteConflict");

                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("StructureAccess", FieldType.Enumeration);
                configurationEntry.ClipboardName = this.dataAccessSystemHelper.ResTexts.GetClipboardName("ChannelOPC.Parameter.StructureAccess");
                // The enumeration offers the values 0, 1 and 2, each labelled by the resource key
                // ending in that number. SetOPCProjectFile casts the chosen value to
                // OPCStructureAccess.
                for (int index = 0; index < 3; index++)
                {
                    configurationEntry.EnumerationValues.Add(new EnumerationValue(index, dataAccessSystemHelper.ResTexts.GetText("ChannelOPC.Parameter.StructureAccess.EnumValue." + index.ToString())));
                }

                configurationDictionary.AddInvisibleConfigurationEntry("UseSimulationOPCServer", "ChannelOPC.Parameter.UseSimulationOPCServer");
                configurationDictionary.AddInvisibleConfigurationEntry("DontConnectOPCShutdownInterface", "ChannelOPC.Parameter.DontConnectOPCShutdownInterface");
                configurationDictionary.AddInvisibleConfigurationEntry("OPCServerUsesUnicodeStrings", "ChannelOPC.Parameter.OPCServerUsesUnicodeStrings");
                configurationDictionary.AddInvisibleConfigurationEntry("ReadDataDirectFromPLC", "ChannelOPC.Parameter.ReadDataDirectFromPLC");
                configurationDictionary.AddInvisibleConfigurationEntry("UseOnlyDataCallbackInterfaceV1_0", "ChannelOPC.Parameter.UseOnlyDataCallbackInterfaceV1_0");
                configurationDictionary.AddInvisibleConfigurationEntry("SaveConfigurationInOPCServerProject", "ChannelOPC.Parameter.SaveConfigurationInOPCServerProject");
                configurationDictionary.AddInvisibleConfigurationEntry("CreateItems", "ChannelOPC.Parameter.CreateItems");
            }

            /// <summary>
            /// Copies an OPC channel's server fields, and the options of each OPCChannelConfig in
            /// ChannelConfigs, into the row. A cell is written only when the table has that column,
            /// so a table built for another node type is filled only partly. If several OPC configs
            /// exist, later ones overwrite the values of earlier ones, and configs of other types
            /// are skipped.
            /// </summary>
            private void SetOPCDataRow(DataRow dataRow, RaldeRen.ProjectFileModel.Channel channel)
            {
                if (channel != null && dataRow != null)
                {
                    if (dataRow.Table.Columns.Contains("ComputerName"))
                    {
                        // ComputerName holds DeviceUrl and OpcServerName holds DeviceId, here and
                        // in SetOPCProjectFile.
                        dataRow["ComputerName"] = channel.DeviceUrl;
                    }
                    if (dataRow.Table.Columns.Contains("OpcServerName"))
                    {
                        dataRow["OpcServerName"] = channel.DeviceId;
                    }

                    foreach (RaldeRen.ProjectFileModel.ChannelConfigBase channelConfig in channel.ChannelConfigs)
                    {
                        RaldeRen.ProjectFileModel.OPCChannelConfig opcChannelConfig = channelConfig as RaldeRen.ProjectFileModel.OPCChannelConfig;
                        if (opcChannelConfig != null)
                        {
                            if (dataRow.Table.Columns.Contains("CreateItems"))
                            {
                                dataRow["CreateItems"] = opcChannelConfig.CreateOPCItems;
                            }
                            if (dataRow.Table.Columns.Contains("WriteSingleFieldElements"))
                            {
                                dataRow["WriteSingleFieldElements"] = opcChannelConfig.WriteSingleFieldElements;
                            }
                            if (dataRow.Table.Columns.Contains("DontConnectOPCShutdownInterface"))
                            {
                                dataRow["DontConnectOPCShutdownInterface"] = opcChannelConfig.NoShutdown;
                            }
                            if (dataRow.Table.Columns.Contains("IgnoreBadQualityValues"))
                            {
                                dataRow["IgnoreBadQualityValues"] = opcChannelConfig.IgnoreBadQualityValues;
                            }
                            if (dataRow.Table.Columns.Contains("OPCServerUsesUnicodeStrings"))
                            {
                                dataRow["OPCServerUsesUnicodeStrings"] = opcChannelConfig.UnicodeStrings;
                            }
                            if (dataRow.Table.Columns.Contains("ReadDataDirectFromPLC"))
                            {
                                dataRow["ReadDataDirectFromPLC"] = opcChannelConfig.ReadFromDevice;
                            }
                            if (dataRow.Table.Columns.Contains("RepeatReadingInCaseOfReadWriteConflict"))
                            {
                                dataRow["RepeatReadingInCaseOfReadWriteConflict"] = opcChannelConfig.ReReadItems;
                            }
                            if (dataRow.Table.Columns.Contains("UseOnlyDataCallbackInterfaceV1_0"))
                            {
                                dataRow["UseOnlyDataCallbackInterfaceV1_0"] = opcChannelConfig.OPCCallback10;
                            }
                            if (dataRow.Table.Columns.Contains("DontReadStartValuesSynchronous"))
                            {
                                dataRow["DontReadStartValuesSynchronous"] = opcChannelConfig.NoInitValues;
                            }
                            if (dataRow.Table.Columns.Contains("RetryConnectingAfterInitialization"))
                            {
                                dataRow["RetryConnectingAfterInitialization"] = opcChannelConfig.OPCRestart;
                            }
                            if (dataRow.Table.Columns.Contains("ActivateItemsStatic"))
                            {
                                dataRow["ActivateItemsStatic"] = opcChannelConfig.StaticItems;
                            }
                            if (dataRow.Table.Columns.Contains("SaveConfigurationInOPCServerProject"))
                            {
                                dataRow["SaveConfigurationInOPCServerProject"] = opcChannelConfig.ManageOpcConfig;
                            }
                            if (dataRow.Table.Columns.Contains("StructureAccess"))
                            {
                                dataRow["StructureAccess"] = opcChannelConfig.StructureAccess;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Inverse of SetOPCDataRow. DeviceUrl and DeviceId are read back first, then each
            /// OPCChannelConfig receives the row's options. Columns the table lacks leave the
            /// matching properties untouched. Each read passes the OPC config default as its
            /// fallback value.
            /// </summary>
            private void SetOPCProjectFile(RaldeRen.ProjectFileModel.Channel channel, DataRowInfo dataRowInfo)
            {
                if (channel != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    if (dataRowInfo.DataRow.Table.Columns.Contains("ComputerName"))
                    {
                        channel.DeviceUrl = (string)dataRowInfo.GetValue("ComputerName", this.channelDefaultValues.DeviceUrl);
                    }
                    if (dataRowInfo.DataRow.Table.Columns.Contains("OpcServerName"))
                    {
                        channel.DeviceId = (string)dataRowInfo.GetValue("OpcServerName", this.channelDefaultValues.DeviceId);
                    }
                    foreach (RaldeRen.ProjectFileModel.ChannelConfigBase channelConfig in channel.ChannelConfigs)
                    {
                        RaldeRen.ProjectFileModel.OPCChannelConfig opcChannelConfig = channelConfig as RaldeRen.ProjectFileModel.OPCChannelConfig;
                        if (opcChannelConfig != null)
                        {
                            if (dataRowInfo.DataRow.Table.Columns.Contains("CreateItems"))
                            {
                                opcChannelConfig.CreateOPCItems = (bool)dataRowInfo.GetValue("CreateItems", this.opcChannelConfigDefaultValues.CreateOPCItems);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("WriteSingleFieldElements"))
                            {
                                opcChannelConfig.WriteSingleFieldElements = (bool)dataRowInfo.GetValue("WriteSingleFieldElements", this.opcChannelConfigDefaultValues.WriteSingleFieldElements);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("DontConnectOPCShutdownInterface"))
                            {
                                opcChannelConfig.NoShutdown = (bool)dataRowInfo.GetValue("DontConnectOPCShutdownInterface", this.opcChannelConfigDefaultValues.NoShutdown);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("IgnoreBadQualityValues"))
                            {
                                opcChannelConfig.IgnoreBadQualityValues = (bool)dataRowInfo.GetValue("IgnoreBadQualityValues", this.opcChannelConfigDefaultValues.IgnoreBadQualityValues);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("OPCServerUsesUnicodeStrings"))
                            {
                                opcChannelConfig.UnicodeStrings = (bool)dataRowInfo.GetValue("OPCServerUsesUnicodeStrings", this.opcChannelConfigDefaultValues.UnicodeStrings);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("ReadDataDirectFromPLC"))
                            {
                                opcChannelConfig.ReadFromDevice = (bool)dataRowInfo.GetValue("ReadDataDirectFromPLC", this.opcChannelConfigDefaultValues.ReadFromDevice);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("RepeatReadingInCaseOfReadWriteConflict"))
                            {
                                opcChannelConfig.ReReadItems = (bool)dataRowInfo.GetValue("RepeatReadingInCaseOfReadWriteConflict", this.opcChannelConfigDefaultValues.ReReadItems);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("UseOnlyDataCallbackInterfaceV1_0"))
                            {
                                opcChannelConfig.OPCCallback10 = (bool)dataRowInfo.GetValue("UseOnlyDataCallbackInterfaceV1_0", this.opcChannelConfigDefaultValues.OPCCallback10);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("DontReadStartValuesSynchronous"))
                            {
                                opcChannelConfig.NoInitValues = (bool)dataRowInfo.GetValue("DontReadStartValuesSynchronous", this.opcChannelConfigDefaultValues.NoInitValues);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("RetryConnectingAfterInitialization"))
                            {
                                opcChannelConfig.OPCRestart = (bool)dataRowInfo.GetValue("RetryConnectingAfterInitialization", this.opcChannelConfigDefaultValues.OPCRestart);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("ActivateItemsStatic"))
                            {
                                opcChannelConfig.StaticItems = (bool)dataRowInfo.GetValue("ActivateItemsStatic", this.opcChannelConfigDefaultValues.StaticItems);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("SaveConfigurationInOPCServerProject"))
                            {
                                opcChannelConfig.ManageOpcConfig = (bool)dataRowInfo.GetValue("SaveConfigurationInOPCServerProject", this.opcChannelConfigDefaultValues.ManageOpcConfig);
                            }

                            if (dataRowInfo.DataRow.Table.Columns.Contains("StructureAccess"))
                            {
                                // The cell holds the value picked from the 0 to 2 enumeration,
                                // which is cast directly to OPCStructureAccess.
                                opcChannelConfig.StructureAccess = (OPCStructureAccess)dataRowInfo.GetValue("StructureAccess", this.opcChannelConfigDefaultValues.StructureAccess);
                            }
                        }
                    }
                }
            }

            #endregion OPC

            #region OPCUA

            /// <summary>
            /// Adds the OPC UA columns. Several cells are derived rather than copied.
            /// WriteSingleFieldElements is the negation of NoSingleStructureElements. Each
            /// Encryption… and Security… column is true when all bits of its flag are set in the
            /// default. The two node-registration columns are computed from NodesRegistrationMode
            /// in the same way as in SetOPCUADataRow.
            /// </summary>
            private void AddOPCUAColumns(EditorTable editorTable)
            {
                // Configuration holds an XmlDocument and starts null. SetOPCUADataRow puts an
                // empty document in it.
                editorTable.Columns.Add<System.Xml.XmlDocument>("Configuration", null, false);
                editorTable.Columns.Add("WriteSingleFieldElements", !this.opcUAChannelConfigDefaultValues.NoSingleStructureElements, false);
                editorTable.Columns.Add("IgnoreBadQualityValues", this.opcUAChannelConfigDefaultValues.IgnoreBadQualityValues, false);
                editorTable.Columns.Add("ActivateItemsStatic", this.opcUAChannelConfigDefaultValues.StaticItems, false);
                editorTable.Columns.Add("RetryConnectingAfterInitialization", this.opcUAChannelConfigDefaultValues.OPCRestart, false);
                editorTable.Columns.Add("DontReadStartValuesSynchronous", this.opcUAChannelConfigDefaultValues.NoInitValues, false);
                editorTable.Columns.Add("RepeatReadingInCaseOfReadWriteConflict", this.opcUAChannelConfigDefaultValues.ReReadItems, false);
                editorTable.Columns.Add("SampleInactiveItems", this.opcUAChannelConfigDefaultValues.SampleInactiveOPCItems, false);
                editorTable.Columns.Add("ValueChangeByTimeStamp", this.opcUAChannelConfigDefaultValues.ValueChangeByTimeStamp, false);
                editorTable.Columns.Add("UseHalfScanTime", this.opcUAChannelConfigDefaultValues.UseHalfScanTime, false);

                editorTable.Columns.Add("StructureAccess", this.opcUAChannelConfigDefaultValues.StructureAccess, false);
                // Naming to watch: the config's WriteSingleFieldElements appears as
                // SingleAccessFieldElementsWithIndexRange, while the WriteSingleFieldElements
                // column maps to the negated NoSingleStructureElements.
                editorTable.Columns.Add("SingleAccessFieldElementsWithIndexRange", this.opcUAChannelConfigDefaultValues.WriteSingleFieldElements, false);

                editorTable.Columns.Add("EncryptionNone", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.None) == RaldeRen.ProjectFileModel.Encryption.None, false);
                editorTable.Columns.Add("EncryptionBasic128", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic128) == RaldeRen.ProjectFileModel.Encryption.Basic128, false);
                editorTable.Columns.Add("EncryptionBasic128Rsa15", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic128Rsa15) == RaldeRen.ProjectFileModel.Encryption.Basic128Rsa15, false);
                editorTable.Columns.Add("EncryptionBasic192", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic192) == RaldeRen.ProjectFileModel.Encryption.Basic192, false);
                editorTable.Columns.Add("EncryptionBasic192Rsa15", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic192Rsa15) == RaldeRen.ProjectFileModel.Encryption.Basic192Rsa15, false);
                editorTable.Columns.Add("EncryptionBasic256", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic256) == RaldeRen.ProjectFileModel.Encryption.Basic256, false);
                editorTable.Columns.Add("EncryptionBasic256Rsa15", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic256Rsa15) == RaldeRen.ProjectFileModel.Encryption.Basic256Rsa15, false);
                editorTable.Columns.Add("EncryptionBasic256Sha256", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic256Sha256) == RaldeRen.ProjectFileModel.Encryption.Basic256Sha256, false);
                editorTable.Columns.Add("EncryptionAes128Sha256RsaOaep", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Aes128Sha256RsaOaep) == RaldeRen.ProjectFileModel.Encryption.Aes128Sha256RsaOaep, false);
                editorTable.Columns.Add("EncryptionAes256Sha256RsaPss", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Aes256Sha256RsaPss) == RaldeRen.ProjectFileModel.Encryption.Aes256Sha256RsaPss, false);

                editorTable.Columns.Add("SecurityUnsafe", (opcUAChannelConfigDefaultValues.Security & RaldeRen.ProjectFileModel.MessageSecurityMode.Unsafe) == RaldeRen.ProjectFileModel.MessageSecurityMode.Unsafe, false);
                editorTable.Columns.Add("SecurityIdentifire", (opcUAChannelConfigDefaultValues.Security & RaldeRen.ProjectFileModel.MessageSecurityMode.Identifire) == RaldeRen.ProjectFileModel.MessageSecurityMode.Identifire, false);
                editorTable.Columns.Add("SecurityIdentifireAndCrypt", (opcUAChannelConfigDefaultValues.Security & RaldeRen.ProjectFileModel.MessageSecurityMode.IdentifireAndCrypt) == RaldeRen.ProjectFileModel.MessageSecurityMode.IdentifireAndCrypt, false);
                editorTable.Columns.Add("SecurityTrustAll", this.opcUAChannelConfigDefaultValues.TrustAllCertificates, false);

                editorTable.Columns.Add("SecurityAndEncryptionOptions", this.opcUAChannelConfigDefaultValues.SecurityAndEncryptionOption, false);
                editorTable.Columns.Add("ServerCertificate", this.opcUAChannelConfigDefaultValues.ServerCertificate, false);
                editorTable.Columns.Add("CertificateLifetimeInMonths", this.opcUAChannelConfigDefaultValues.CertificateLifetimeInMonths, false);
                editorTable.Columns.Add("DefaultAccesspath", this.opcUAChannelConfigDefaultValues.DefaultAccessPath, false);
                editorTable.Columns.Add("OnCreateMonitorItemsDoNotUseRegisterNodes", !(opcUAChannelConfigDefaultValues.NodesRegistrationMode == RaldeRen.ProjectFileModel.OPCUANodesRegistrationMode.Both || opcUAChannelConfigDefaultValues.NodesRegistrationMode == RaldeRen.ProjectFileModel.OPCUANodesRegistrationMode.NoNodes), false);
                editorTable.Columns.Add("OnReadingWritingVariablesUseNodeId", opcUAChannelConfigDefaultValues.NodesRegistrationMode == RaldeRen.ProjectFileModel.OPCUANodesRegistrationMode.Both || opcUAChannelConfigDefaultValues.NodesRegistrationMode == RaldeRen.ProjectFileModel.OPCUANodesRegistrationMode.InReadME, false);
                editorTable.Columns.Add("UserName", this.opcUAChannelConfigDefaultValues.UserName, false);
                // Password starts null and is never filled from the model; only PasswordCrypt
                // carries the stored value. Text typed into Password is what SetOPCUAProjectFile
                // passes to CryptoHelper.Encrypt.
                editorTable.Columns.Add<string>("Password", null, false);
                editorTable.Columns.Add("PasswordCrypt", this.opcUAChannelConfigDefaultValues.Password, false);
            }

            /// <summary>
            /// Registers the OPC UA entries. ComputerName, SecurityAndEncryptionOptions and
            /// DefaultAccesspath are added as visible entries and then hidden, so they keep a field
            /// type. StructureAccess is the only entry left shown, and the rest are invisible.
            /// </summary>
            private void AddOPCUAConfiguration(MelveLor.PDB.Collections.ConfigurationDictionary configurationDictionary)
            {
                ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("ComputerName", FieldType.String, "ChannelOPC.Parameter.ComputerName");
                configurationEntry.Visible = false;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Prj, SystemTypes.Channel, NodeTypes.ChannelOPCUA, false, configurationEntry.ClipboardName, -1);

                configurationDictionary.AddInvisibleConfigurationEntry("OpcServerName", "ChannelOPC.Parameter.OpcServerName");
                configurationDictionary.AddInvisibleConfigurationEntry("IgnoreBadQualityValues", "ChannelOPC.Parameter.IgnoreBadQualityValues");
                configurationDictionary.AddInvisibleConfigurationEntry("WriteSingleFieldElements", "ChannelOPC.Parameter.WriteSingleFieldElements");
                configurationDictionary.AddInvisibleConfigurationEntry("ActivateItemsStatic", "ChannelOPC.Parameter.ActivateItemsStatic");
                configurationDictionary.AddInvisibleConfigurationEntry("RetryConnectingAfterInitialization", "ChannelOPC.Parameter.RetryConnectingAfterInitialization");
                configurationDictionary.AddInvisibleConfigurationEntry("DontReadStartValuesSynchronous", "ChannelOPC.Parameter.DontReadStartValuesSynchronous");
                configurationDictionary.AddInvisibleConfigurationEntry("RepeatReadingInCaseOfReadWriteConflict", "ChannelOPC.Parameter.RepeatReadingInCaseOfReadWriteConflict");
                configurationDictionary.AddInvisibleConfigurationEntry("ValueChangeByTimeStamp", "ChannelOPC.Parameter.ValueChangeByTimeStamp");
                configurationDictionary.AddInvisibleConfigurationEntry("UseHalfScanTime", "ChannelOPC.Parameter.UseHalfScanTime");
                configurationDictionary.AddInvisibleConfigurationEntry("SingleAccessFieldElementsWithIndexRange", "ChannelOPCUA.Parameter.SingleAccessFieldElementsWithIndexRange");

                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("StructureAccess", FieldType.Enumeration);
                configurationEntry.ClipboardName = this.dataAccessSystemHelper.ResTexts.GetClipboardName("ChannelOPCUA.Parameter.StructureAccess");
                // The OPC UA structure-access choices use the values 5, 6 and 7, each labelled by
                // the resource key ending in that number. SetOPCUAProjectFile casts the chosen
                // value to OPCUAStructureAccess.
                for (int index = 5; index < 8; index++)
                {
                    configurationEntry.EnumerationValues.Add(new EnumerationValue(index, dataAccessSystemHelper.ResTexts.GetText("ChannelOPCUA.Parameter.StructureAccess.EnumValue." + index.ToString())));
                }

                configurationDictionary.AddInvisibleConfigurationEntry("SampleInactiveItems", "ChannelOPC.Parameter.SampleInactiveItems");

                configurationDictionary.AddInvisibleConfigurationEntry("EncryptionNone", "ChannelOPC.Parameter.EncryptionNone");
                configurationDictionary.AddInvisibleConfigurationEntry("EncryptionBasic128", "ChannelOPC.Parameter.EncryptionBasic128");
                configurationDictionary.AddInvisibleConfigurationEntry("EncryptionBasic128Rsa15", "ChannelOPC.Parameter.EncryptionBasic128Rsa15");
                configurationDictionary.AddInvisibleConfigurationEntry("EncryptionBasic192", "ChannelOPC.Parameter.EncryptionBasic192");
                configurationDictionary.AddInvisibleConfigurationEntry("EncryptionBasic192Rsa15", "ChannelOPC.Parameter.EncryptionBasic192Rsa15");
                configurationDictionary.AddInvisibleConfigurationEntry("EncryptionBasic256", "ChannelOPC.Parameter.EncryptionBasic256");
                configurationDictionary.AddInvisibleConfigurationEntry("EncryptionBasic256Rsa15", "ChannelOPC.Parameter.EncryptionBasic256Rsa15");
                configurationDictionary.AddInvisibleConfigurationEntry("EncryptionBasic256Sha256", "ChannelOPC.Parameter.EncryptionBasic256Sha256");
                configurationDictionary.AddInvisibleConfigurationEntry("EncryptionAes128Sha256RsaOaep", "ChannelOPC.Parameter.EncryptionAes128Sha256RsaOaep");
                configurationDictionary.AddInvisibleConfigurationEntry("EncryptionAes256Sha256RsaPss", "ChannelOPC.Parameter.EncryptionAes256Sha256RsaPss");

                configurationDictionary.AddInvisibleConfigurationEntry("SecurityUnsafe", "ChannelOPC.Parameter.SecurityUnsafe");
                configurationDictionary.AddInvisibleConfigurationEntry("SecurityIdentifire", "ChannelOPC.Parameter.SecurityIdentifire");
                configurationDictionary.AddInvisibleConfigurationEntry("SecurityIdentifireAndCrypt", "ChannelOPC.Parameter.SecurityIdentifireAndCrypt");
                configurationDictionary.AddInvisibleConfigurationEntry("SecurityTrustAll", "ChannelOPC.Parameter.SecurityTrustAll");

                configurationDictionary.AddInvisibleConfigurationEntry("ServerCertificate", "ChannelOPC.Parameter.ServerCertificate");
                configurationDictionary.AddInvisibleConfigurationEntry("CertificateLifetimeInMonths", "ChannelOPCUA.Parameter.CertificateLifetimeInMonths");
                configurationDictionary.AddInvisibleConfigurationEntry("UserName", "ChannelOPCUA.Parameter.UserName");
                configurationDictionary.AddInvisibleConfigurationEntry("Password", "ChannelOPCUA.Parameter.Password");
                configurationDictionary.AddInvisibleConfigurationEntry("PasswordCrypt", "ChannelOPCUA.Parameter.PasswordCrypt");
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("SecurityAndEncryptionOptions", FieldType.Enumeration, "ChannelOPC.Parameter.SecurityAndEncryptionOptions");
                configurationEntry.Visible = false;
                for (int index = 0; index < 2; index++)
                {
                    configurationEntry.EnumerationValues.Add(new EnumerationValue(index, dataAccessSystemHelper.ResTexts.GetText("ChannelOPC.Parameter.SecurityAndEncryptionOptions.EnumValue." + index.ToString())));
                }
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("DefaultAccesspath", FieldType.String, "ChannelOPCUA.Parameter.DefaultAccesspath");
                configurationEntry.Visible = false;
                // One four-entry collection, labelled for registration mode values 0 to 3, is
                // attached to both registration entries even though their field type is Bool. The
                // two booleans together encode NodesRegistrationMode.
                EnumerationValueCollection enumerations = new EnumerationValueCollection();
                for (int index = 0; index < 4; index++)
                {
                    enumerations.Add(new EnumerationValue(index, dataAccessSystemHelper.ResTexts.GetText("ChannelOPCUA.Parameter.OPCUANodesRegistrationMode.EnumValue." + index.ToString())));
                }
                configurationEntry = configurationDictionary.AddInvisibleConfigurationEntry("OnCreateMonitorItemsDoNotUseRegisterNodes", "ChannelOPCUA.Parameter.OnCreateMonitorItemsDoNotUseRegisterNodes");
                configurationEntry.FieldType = FieldType.Bool;
                configurationEntry.EnumerationValues = enumerations;
                configurationEntry = configurationDictionary.AddInvisibleConfigurationEntry("OnReadingWritingVariablesUseNodeId", "ChannelOPCUA.Parameter.OnReadingWritingVariablesUseNodeId");
                configurationEntry.FieldType = FieldType.Bool;
                configurationEntry.EnumerationValues = enumerations;
            }

            /// <summary>
            /// Copies an OPC UA channel into the row. Flag properties are split into one boolean
            /// per flag. NodesRegistrationMode becomes the pair
            /// (OnCreateMonitorItemsDoNotUseRegisterNodes, OnReadingWritingVariablesUseNodeId):
            /// Both gives (false, true), NoNodes gives (false, false), InReadME gives (true, true),
            /// and any other mode gives (true, false). Cells are written only when their column
            /// exists, and each OPCUAChannelConfig found overwrites the previous one's values.
            /// </summary>
            private void SetOPCUADataRow(DataRow dataRow, RaldeRen.ProjectFileModel.Channel channel)
            {
                if (channel != null && dataRow != null)
                {
                    if (dataRow.Table.Columns.Contains("ComputerName"))
                    {
                        dataRow["ComputerName"] = channel.DeviceUrl;
                    }
                    if (dataRow.Table.Columns.Contains("OpcServerName"))
                    {
                        dataRow["OpcServerName"] = channel.DeviceId;
                    }
                    if (dataRow.Table.Columns.Contains("Configuration"))
                    {
                        // Configuration always receives an empty XmlDocument here, and nothing
                        // from the model is loaded into it for OPC UA channels.
                        dataRow["Configuration"] = new System.Xml.XmlDocument();
                    }

                    foreach (RaldeRen.ProjectFileModel.ChannelConfigBase channelConfig in channel.ChannelConfigs)
                    {
                        RaldeRen.ProjectFileModel.OPCUAChannelConfig opcUAChannelConfig = channelConfig as RaldeRen.ProjectFileModel.OPCUAChannelConfig;
                        if (opcUAChannelConfig != null)
                        {
                            if (dataRow.Table.Columns.Contains("IgnoreBadQualityValues"))
                            {
                                dataRow["IgnoreBadQualityValues"] = opcUAChannelConfig.IgnoreBadQualityValues;
                            }
                            if (dataRow.Table.Columns.Contains("SampleInactiveItems"))
                            {
                                dataRow["SampleInactiveItems"] = opcUAChannelConfig.SampleInactiveOPCItems;
                            }
                            if (dataRow.Table.Columns.Contains("WriteSingleFieldElements"))
                            {
                                dataRow["WriteSingleFieldElements"] = !opcUAChannelConfig.NoSingleStructureElements;
                            }
                            if (dataRow.Table.Columns.Contains("ActivateItemsStatic"))
                            {
                                dataRow["ActivateItemsStatic"] = opcUAChannelConfig.StaticItems;
                            }
                            if (dataRow.Table.Columns.Contains("DontReadStartValuesSynchronous"))
                            {
                                dataRow["DontReadStartValuesSynchronous"] = opcUAChannelConfig.NoInitValues;
                            }
                            if (dataRow.Table.Columns.Contains("RepeatReadingInCaseOfReadWriteConflict"))
                            {
                                dataRow["RepeatReadingInCaseOfReadWriteConflict"] = opcUAChannelConfig.ReReadItems;
                            }
                            if (dataRow.Table.Columns.Contains("RetryConnectingAfterInitialization"))
                            {
                                dataRow["RetryConnectingAfterInitialization"] = opcUAChannelConfig.OPCRestart;
                            }
                            if (dataRow.Table.Columns.Contains("ValueChangeByTimeStamp"))
                            {
                                dataRow["ValueChangeByTimeStamp"] = opcUAChannelConfig.ValueChangeByTimeStamp;
                            }
                            if (dataRow.Table.Columns.Contains("UseHalfScanTime"))
                            {
                                dataRow["UseHalfScanTime"] = opcUAChannelConfig.UseHalfScanTime;
                            }
                            if (dataRow.Table.Columns.Contains("StructureAccess"))
                            {
                                dataRow["StructureAccess"] = opcUAChannelConfig.StructureAccess;
                            }
                            if (dataRow.Table.Columns.Contains("SingleAccessFieldElementsWithIndexRange"))
                            {
                                dataRow["SingleAccessFieldElementsWithIndexRange"] = opcUAChannelConfig.WriteSingleFieldElements;
                            }
                            if (dataRow.Table.Columns.Contains("ServerCertificate"))
                            {
                                dataRow["ServerCertificate"] = opcUAChannelConfig.ServerCertificate;
                            }
                            if (dataRow.Table.Columns.Contains("CertificateLifetimeInMonths"))
                            {
                                dataRow["CertificateLifetimeInMonths"] = opcUAChannelConfig.CertificateLifetimeInMonths;
                            }
                            if (dataRow.Table.Columns.Contains("UserName"))
                            {
                                dataRow["UserName"] = opcUAChannelConfig.UserName;
                            }
                            if (dataRow.Table.Columns.Contains("PasswordCrypt"))
                            {
                                dataRow["PasswordCrypt"] = opcUAChannelConfig.Password;
                            }
                            if (dataRow.Table.Columns.Contains("SecurityAndEncryptionOptions"))
                            {
                                dataRow["SecurityAndEncryptionOptions"] = opcUAChannelConfig.SecurityAndEncryptionOption;
                            }
                            // Each Security… cell is true only when all bits of that mode are set
                            // in Security. Trust-all is a separate boolean, not a flag.
                            if (dataRow.Table.Columns.Contains("SecurityUnsafe"))
                            {
                                dataRow["SecurityUnsafe"] = (opcUAChannelConfig.Security & RaldeRen.ProjectFileModel.MessageSecurityMode.Unsafe) == RaldeRen.ProjectFileModel.MessageSecurityMode.Unsafe;
                            }
                            if (dataRow.Table.Columns.Contains("SecurityIdentifire"))
                            {
                                dataRow["SecurityIdentifire"] = (opcUAChannelConfig.Security & RaldeRen.ProjectFileModel.MessageSecurityMode.Identifire) == RaldeRen.ProjectFileModel.MessageSecurityMode.Identifire;
                            }
                            if (dataRow.Table.Columns.Contains("SecurityIdentifireAndCrypt"))
                            {
                                dataRow["SecurityIdentifireAndCrypt"] = (opcUAChannelConfig.Security & RaldeRen.ProjectFileModel.MessageSecurityMode.IdentifireAndCrypt) == RaldeRen.ProjectFileModel.MessageSecurityMode.IdentifireAndCrypt;
                            }
                            if (dataRow.Table.Columns.Contains("SecurityTrustAll"))
                            {
                                dataRow["SecurityTrustAll"] = opcUAChannelConfig.TrustAllCertificates;
                            }
                            if (dataRow.Table.Columns.Contains("EncryptionNone"))
                            {
                                dataRow["EncryptionNone"] = (opcUAChannelConfig.Encryption & RaldeRen.ProjectFileModel.Encryption.None) == RaldeRen.ProjectFileModel.Encryption.None;
                            }
                            if (dataRow.Table.Columns.Contains("EncryptionBasic128"))
                            {
                                dataRow["EncryptionBasic128"] = (opcUAChannelConfig.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic128) == RaldeRen.ProjectFileModel.Encryption.Basic128;
                            }
                            if (dataRow.Table.Columns.Contains("EncryptionBasic128Rsa15"))
                            {
                                dataRow["EncryptionBasic128Rsa15"] = (opcUAChannelConfig.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic128Rsa15) == RaldeRen.ProjectFileModel.Encryption.Basic128Rsa15;
                            }
                            if (dataRow.Table.Columns.Contains("EncryptionBasic192"))
                            {
                                dataRow["EncryptionBasic192"] = (opcUAChannelConfig.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic192) == RaldeRen.ProjectFileModel.Encryption.Basic192;
                            }
                            if (dataRow.Table.Columns.Contains("EncryptionBasic192Rsa15"))
                            {
                                dataRow["EncryptionBasic192Rsa15"] = (opcUAChannelConfig.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic192Rsa15) == RaldeRen.ProjectFileModel.Encryption.Basic192Rsa15;
                            }
                            if (dataRow.Table.Columns.Contains("EncryptionBasic256"))
                            {
                                dataRow["EncryptionBasic256"] = (opcUAChannelConfig.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic256) == RaldeRen.ProjectFileModel.Encryption.Basic256;
                            }
                            if (dataRow.Table.Columns.Contains("EncryptionBasic256Rsa15"))
                            {
                                dataRow["EncryptionBasic256Rsa15"] = (opcUAChannelConfig.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic256Rsa15) == RaldeRen.ProjectFileModel.Encryption.Basic256Rsa15;
                            }
                            if (dataRow.Table.Columns.Contains("EncryptionBasic256Sha256"))
                            {
                                dataRow["EncryptionBasic256Sha256"] = (opcUAChannelConfig.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic256Sha256) == RaldeRen.ProjectFileModel.Encryption.Basic256Sha256;
                            }
                            if (dataRow.Table.Columns.Contains("EncryptionAes128Sha256RsaOaep"))
                            {
                                dataRow["EncryptionAes128Sha256RsaOaep"] = (opcUAChannelConfig.Encryption & RaldeRen.ProjectFileModel.Encryption.Aes128Sha256RsaOaep) == RaldeRen.ProjectFileModel.Encryption.Aes128Sha256RsaOaep;
                            }
                            if (dataRow.Table.Columns.Contains("EncryptionAes256Sha256RsaPss"))
                            {
                                dataRow["EncryptionAes256Sha256RsaPss"] = (opcUAChannelConfig.Encryption & RaldeRen.ProjectFileModel.Encryption.Aes256Sha256RsaPss) == RaldeRen.ProjectFileModel.Encryption.Aes256Sha256RsaPss;
                            }
                            if (dataRow.Table.Columns.Contains("DefaultAccesspath"))
                            {
                                dataRow["DefaultAccesspath"] = opcUAChannelConfig.DefaultAccessPath;
                            }
                            // Both and NoNodes clear this cell, and every other mode sets it.
                            if (dataRow.Table.Columns.Contains("OnCreateMonitorItemsDoNotUseRegisterNodes"))
                            {
                                if (opcUAChannelConfig.NodesRegistrationMode == RaldeRen.ProjectFileModel.OPCUANodesRegistrationMode.Both ||
                                    opcUAChannelConfig.NodesRegistrationMode == RaldeRen.ProjectFileModel.OPCUANodesRegistrationMode.NoNodes)
                                {
                                    dataRow["OnCreateMonitorItemsDoNotUseRegisterNodes"] = false;
                                }
                                else
                                {
                                    dataRow["OnCreateMonitorItemsDoNotUseRegisterNodes"] = true;
                                }
                            }
                            if (dataRow.Table.Columns.Contains("OnReadingWritingVariablesUseNodeId"))
                            {
                                if (opcUAChannelConfig.NodesRegistrationMode == RaldeRen.ProjectFileModel.OPCUANodesRegistrationMode.Both ||
                                    opcUAChannelConfig.NodesRegistrationMode == RaldeRen.ProjectFileModel.OPCUANodesRegistrationMode.InReadME)
                                {
                                    dataRow["OnReadingWritingVariablesUseNodeId"] = true;
                                }
                                else
                                {
                                    dataRow["OnReadingWritingVariablesUseNodeId"] = false;
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Writes an OPC UA row back. DeviceUrl and DeviceId are read without a column check,
            /// with the channel defaults as fallback values. Each flag column sets or clears only
            /// its own flag, so flags without a column keep their current state. The two
            /// registration booleans are combined back into NodesRegistrationMode, the inverse of
            /// SetOPCUADataRow.
            /// </summary>
            private void SetOPCUAProjectFile(RaldeRen.ProjectFileModel.Channel channel, DataRowInfo dataRowInfo)
            {
                if (channel != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    channel.DeviceUrl = (string)dataRowInfo.GetValue("ComputerName", this.channelDefaultValues.DeviceUrl);
                    channel.DeviceId = (string)dataRowInfo.GetValue("OpcServerName", this.channelDefaultValues.DeviceId);
                    foreach (RaldeRen.ProjectFileModel.ChannelConfigBase channelConfig in channel.ChannelConfigs)
                    {
                        RaldeRen.ProjectFileModel.OPCUAChannelConfig opcUAChannelConfig = channelConfig as RaldeRen.ProjectFileModel.OPCUAChannelConfig;
                        if (opcUAChannelConfig != null)
                        {
                            if (dataRowInfo.DataRow.Table.Columns.Contains("IgnoreBadQualityValues"))
                            {
                                opcUAChannelConfig.IgnoreBadQualityValues = (bool)dataRowInfo.GetValue("IgnoreBadQualityValues", this.opcUAChannelConfigDefaultValues.IgnoreBadQualityValues);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("SampleInactiveItems"))
                            {
                                opcUAChannelConfig.SampleInactiveOPCItems = (bool)dataRowInfo.GetValue("SampleInactiveItems", this.opcUAChannelConfigDefaultValues.SampleInactiveOPCItems);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("WriteSingleFieldElements"))
                            {
                                // The column shows the opposite of NoSingleStructureElements, so
                                // the value read is negated before it is stored.
                                opcUAChannelConfig.NoSingleStructureElements = !(bool)dataRowInfo.GetValue("WriteSingleFieldElements", this.opcUAChannelConfigDefaultValues.NoSingleStructureElements);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("ActivateItemsStatic"))
                            {
                                opcUAChannelConfig.StaticItems = (bool)dataRowInfo.GetValue("ActivateItemsStatic", this.opcUAChannelConfigDefaultValues.StaticItems);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("DontReadStartValuesSynchronous"))
                            {
                                opcUAChannelConfig.NoInitValues = (bool)dataRowInfo.GetValue("DontReadStartValuesSynchronous", this.opcUAChannelConfigDefaultValues.NoInitValues);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("RepeatReadingInCaseOfReadWriteConflict"))
                            {
                                opcUAChannelConfig.ReReadItems = (bool)dataRowInfo.GetValue("RepeatReadingInCaseOfReadWriteConflict", this.opcUAChannelConfigDefaultValues.ReReadItems);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("RetryConnectingAfterInitialization"))
                            {
                                opcUAChannelConfig.OPCRestart = (bool)dataRowInfo.GetValue("RetryConnectingAfterInitialization", this.opcUAChannelConfigDefaultValues.OPCRestart);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("ValueChangeByTimeStamp"))
                            {
                                opcUAChannelConfig.ValueChangeByTimeStamp = (bool)dataRowInfo.GetValue("ValueChangeByTimeStamp", this.opcUAChannelConfigDefaultValues.ValueChangeByTimeStamp);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("UseHalfScanTime"))
                            {
                                opcUAChannelConfig.UseHalfScanTime = (bool)dataRowInfo.GetValue("UseHalfScanTime", this.opcUAChannelConfigDefaultValues.UseHalfScanTime);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("StructureAccess"))
                            {
                                opcUAChannelConfig.StructureAccess = (OPCUAStructureAccess)dataRowInfo.GetValue("StructureAccess", this.opcUAChannelConfigDefaultValues.StructureAccess);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("SingleAccessFieldElementsWithIndexRange"))
                            {
                                opcUAChannelConfig.WriteSingleFieldElements = (bool)dataRowInfo.GetValue("SingleAccessFieldElementsWithIndexRange", this.opcUAChannelConfigDefaultValues.WriteSingleFieldElements);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("ServerCertificate"))
                            {
                                opcUAChannelConfig.ServerCertificate = (string)dataRowInfo.GetValue("ServerCertificate", this.opcUAChannelConfigDefaultValues.ServerCertificate);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("CertificateLifetimeInMonths"))
                            {
                                opcUAChannelConfig.CertificateLifetimeInMonths = (int)dataRowInfo.GetValue("CertificateLifetimeInMonths", this.opcUAChannelConfigDefaultValues.CertificateLifetimeInMonths);
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("UserName"))
                            {
                                opcUAChannelConfig.UserName = (string)dataRowInfo.GetValue("UserName", this.opcUAChannelConfigDefaultValues.UserName);
                                // An empty user name from the grid is replaced by the default
                                // config's user name.
                                if (string.IsNullOrEmpty(opcUAChannelConfig.UserName))
                                {
                                    opcUAChannelConfig.UserName = opcUAChannelConfigDefaultValues.UserName;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("Password")
                                && dataRowInfo.DataRow.Table.Columns.Contains("PasswordCrypt"))
                            {
                                // Password choice: a non-empty typed Password is passed through
                                // CryptoHelper.Encrypt and the result stored. Otherwise a
                                // non-empty PasswordCrypt is kept as it is, and if both are empty
                                // the default config's Password is used. Typing a new password
                                // replaces the stored one, and leaving the field blank keeps the
                                // current encrypted value.
                                string password = (string)dataRowInfo.GetValue("Password", null);
                                string passwordCrypt = (string)dataRowInfo.GetValue("PasswordCrypt", this.opcUAChannelConfigDefaultValues.Password);
                                opcUAChannelConfig.Password = !string.IsNullOrEmpty(password)
                                    ? RaldeRen.Runtime.Security.CryptoHelper.Encrypt(password) : string.IsNullOrEmpty(passwordCrypt)
                                    ? this.opcUAChannelConfigDefaultValues.Password : passwordCrypt;
                                if (string.IsNullOrEmpty(opcUAChannelConfig.Password)
                                    && opcUAChannelConfigDefaultValues.Password != opcUAChannelConfig.Password)
                                {
                                    opcUAChannelConfig.Password = opcUAChannelConfigDefaultValues.Password;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("SecurityAndEncryptionOptions"))
                            {
                                opcUAChannelConfig.SecurityAndEncryptionOption = (OpcUASecurityEncryptionOption)dataRowInfo.GetValue("SecurityAndEncryptionOptions", this.opcUAChannelConfigDefaultValues.SecurityAndEncryptionOption);
                            }

                            if (dataRowInfo.DataRow.Table.Columns.Contains("SecurityUnsafe"))
                            {
                                // Example: Security has Unsafe and Identifire set and the row
                                // unticks SecurityUnsafe. The &= ~Unsafe branch clears that flag
                                // and Identifire stays. Ticking the box again sets the flag with
                                // |=. The default config's flag is the fallback value for
                                // GetValue.
                                if ((bool)dataRowInfo.GetValue("SecurityUnsafe", (opcUAChannelConfigDefaultValues.Security & RaldeRen.ProjectFileModel.MessageSecurityMode.Unsafe) == RaldeRen.ProjectFileModel.MessageSecurityMode.Unsafe))
                                {
                                    opcUAChannelConfig.Security |= RaldeRen.ProjectFileModel.MessageSecurityMode.Unsafe;
                                }
                                else
                                {
                                    opcUAChannelConfig.Security &= ~RaldeRen.ProjectFileModel.MessageSecurityMode.Unsafe;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("SecurityIdentifire"))
                            {
                                if ((bool)dataRowInfo.GetValue("SecurityIdentifire", (opcUAChannelConfigDefaultValues.Security & RaldeRen.ProjectFileModel.MessageSecurityMode.Identifire) == RaldeRen.ProjectFileModel.MessageSecurityMode.Identifire))
                                {
                                    opcUAChannelConfig.Security |= RaldeRen.ProjectFileModel.MessageSecurityMode.Identifire;
                                }
                                else
                                {
                                    opcUAChannelConfig.Security &= ~RaldeRen.ProjectFileModel.MessageSecurityMode.Identifire;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("SecurityIdentifireAndCrypt"))
                            {
                                if ((bool)dataRowInfo.GetValue("SecurityIdentifireAndCrypt", (opcUAChannelConfigDefaultValues.Security & RaldeRen.ProjectFileModel.MessageSecurityMode.IdentifireAndCrypt) == RaldeRen.ProjectFileModel.MessageSecurityMode.IdentifireAndCrypt))
                                {
                                    opcUAChannelConfig.Security |= RaldeRen.ProjectFileModel.MessageSecurityMode.IdentifireAndCrypt;
                                }
                                else
                                {
                                    opcUAChannelConfig.Security &= ~RaldeRen.ProjectFileModel.MessageSecurityMode.IdentifireAndCrypt;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("SecurityTrustAll"))
                            {
                                opcUAChannelConfig.TrustAllCertificates = (bool)dataRowInfo.GetValue("SecurityTrustAll", false);
                            }

                            // Encryption flags follow the same set-or-clear pattern as Security.
                            // Each column touches only its own flag, so a table missing some
                            // columns leaves those flags as they were.
                            if (dataRowInfo.DataRow.Table.Columns.Contains("EncryptionNone"))
                            {
                                if ((bool)dataRowInfo.GetValue("EncryptionNone", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.None) == RaldeRen.ProjectFileModel.Encryption.None))
                                {
                                    opcUAChannelConfig.Encryption |= RaldeRen.ProjectFileModel.Encryption.None;
                                }
                                else
                                {
                                    opcUAChannelConfig.Encryption &= ~RaldeRen.ProjectFileModel.Encryption.None;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("EncryptionBasic128"))
                            {
                                if ((bool)dataRowInfo.GetValue("EncryptionBasic128", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic128) == RaldeRen.ProjectFileModel.Encryption.Basic128))
                                {
                                    opcUAChannelConfig.Encryption |= RaldeRen.ProjectFileModel.Encryption.Basic128;
                                }
                                else
                                {
                                    opcUAChannelConfig.Encryption &= ~RaldeRen.ProjectFileModel.Encryption.Basic128;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("EncryptionBasic128Rsa15"))
                            {
                                if ((bool)dataRowInfo.GetValue("EncryptionBasic128Rsa15", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic128Rsa15) == RaldeRen.ProjectFileModel.Encryption.Basic128Rsa15))
                                {
                                    opcUAChannelConfig.Encryption |= RaldeRen.ProjectFileModel.Encryption.Basic128Rsa15;
                                }
                                else
                                {
                                    opcUAChannelConfig.Encryption &= ~RaldeRen.ProjectFileModel.Encryption.Basic128Rsa15;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("EncryptionBasic192"))
                            {
                                if ((bool)dataRowInfo.GetValue("EncryptionBasic192", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic192) == RaldeRen.ProjectFileModel.Encryption.Basic192))
                                {
                                    opcUAChannelConfig.Encryption |= RaldeRen.ProjectFileModel.Encryption.Basic192;
                                }
                                else
                                {
                                    opcUAChannelConfig.Encryption &= ~RaldeRen.ProjectFileModel.Encryption.Basic192;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("EncryptionBasic192Rsa15"))
                            {
                                if ((bool)dataRowInfo.GetValue("EncryptionBasic192Rsa15", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic192Rsa15) == RaldeRen.ProjectFileModel.Encryption.Basic192Rsa15))
                                {
                                    opcUAChannelConfig.Encryption |= RaldeRen.ProjectFileModel.Encryption.Basic192Rsa15;
                                }
                                else
                                {
                                    opcUAChannelConfig.Encryption &= ~RaldeRen.ProjectFileModel.Encryption.Basic192Rsa15;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("EncryptionBasic256"))
                            {
                                if ((bool)dataRowInfo.GetValue("EncryptionBasic256", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic256) == RaldeRen.ProjectFileModel.Encryption.Basic256))
                                {
                                    opcUAChannelConfig.Encryption |= RaldeRen.ProjectFileModel.Encryption.Basic256;
                                }
                                else
                                {
                                    opcUAChannelConfig.Encryption &= ~RaldeRen.ProjectFileModel.Encryption.Basic256;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("EncryptionBasic256Rsa15"))
                            {
                                if ((bool)dataRowInfo.GetValue("EncryptionBasic256Rsa15", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic256Rsa15) == RaldeRen.ProjectFileModel.Encryption.Basic256Rsa15))
                                {
                                    opcUAChannelConfig.Encryption |= RaldeRen.ProjectFileModel.Encryption.Basic256Rsa15;
                                }
                                else
                                {
                                    opcUAChannelConfig.Encryption &= ~RaldeRen.ProjectFileModel.Encryption.Basic256Rsa15;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("EncryptionBasic256Sha256"))
                            {
                                if ((bool)dataRowInfo.GetValue("EncryptionBasic256Sha256", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Basic256Sha256) == RaldeRen.ProjectFileModel.Encryption.Basic256Sha256))
                                {
                                    opcUAChannelConfig.Encryption |= RaldeRen.ProjectFileModel.Encryption.Basic256Sha256;
                                }
                                else
                                {
                                    opcUAChannelConfig.Encryption &= ~RaldeRen.ProjectFileModel.Encryption.Basic256Sha256;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("EncryptionAes128Sha256RsaOaep"))
                            {
                                if ((bool)dataRowInfo.GetValue("EncryptionAes128Sha256RsaOaep", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Aes128Sha256RsaOaep) == RaldeRen.ProjectFileModel.Encryption.Aes128Sha256RsaOaep))
                                {
                                    opcUAChannelConfig.Encryption |= RaldeRen.ProjectFileModel.Encryption.Aes128Sha256RsaOaep;
                                }
                                else
                                {
                                    opcUAChannelConfig.Encryption &= ~RaldeRen.ProjectFileModel.Encryption.Aes128Sha256RsaOaep;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("EncryptionAes256Sha256RsaPss"))
                            {
                                if ((bool)dataRowInfo.GetValue("EncryptionAes256Sha256RsaPss", (opcUAChannelConfigDefaultValues.Encryption & RaldeRen.ProjectFileModel.Encryption.Aes256Sha256RsaPss) == RaldeRen.ProjectFileModel.Encryption.Aes256Sha256RsaPss))
                                {
                                    opcUAChannelConfig.Encryption |= RaldeRen.ProjectFileModel.Encryption.Aes256Sha256RsaPss;
                                }
                                else
                                {
                                    opcUAChannelConfig.Encryption &= ~RaldeRen.ProjectFileModel.Encryption.Aes256Sha256RsaPss;
                                }
                            }
                            if (dataRowInfo.DataRow.Table.Columns.Contains("DefaultAccesspath"))
                            {
                                opcUAChannelConfig.DefaultAccessPath = (string)dataRowInfo.GetValue("DefaultAccesspath", this.opcUAChannelConfigDefaultValues.DefaultAccessPath);
                            }
                            // Both columns must exist, otherwise NodesRegistrationMode is left
                            // unchanged. The pair maps back as (false, false) to NoNodes, (false,
                            // true) to Both, (true, false) to NoIDInReadME and (true, true) to
                            // InReadME. Each of these four modes written by SetOPCUADataRow is
                            // therefore read back as itself.
                            if (dataRowInfo.DataRow.Table.Columns.Contains("OnCreateMonitorItemsDoNotUseRegisterNodes")
                                && dataRowInfo.DataRow.Table.Columns.Contains("OnReadingWritingVariablesUseNodeId"))
                            {
                                if (((bool)dataRowInfo.GetValue("OnCreateMonitorItemsDoNotUseRegisterNodes", false)) == false
                                    && ((bool)dataRowInfo.GetValue("OnReadingWritingVariablesUseNodeId", false)) == false)
                                {
                                    opcUAChannelConfig.NodesRegistrationMode = RaldeRen.ProjectFileModel.OPCUANodesRegistrationMode.NoNodes;
                                }
                                else
                                {
                                    if (((bool)dataRowInfo.GetValue("OnCreateMonitorItemsDoNotUseRegisterNodes", false)) == false
                                        && ((bool)dataRowInfo.GetValue("OnReadingWritingVariablesUseNodeId", false)) == true)
                                    {
                                        opcUAChannelConfig.NodesRegistrationMode = RaldeRen.ProjectFileModel.OPCUANodesRegistrationMode.Both;
                                    }
                                    else
                                    {
                                        if (((bool)dataRowInfo.GetValue("OnCreateMonitorItemsDoNotUseRegisterNodes", false)) == true
                                            && ((bool)dataRowInfo.GetValue("OnReadingWritingVariablesUseNodeId", false)) == false)
                                        {
                                            opcUAChannelConfig.NodesRegistrationMode = RaldeRen.ProjectFileModel.OPCUANodesRegistrationMode.NoIDInReadME;
                                        }
                                        else
                                        {
                                            if (((bool)dataRowInfo.GetValue("OnCreateMonitorItemsDoNotUseRegisterNodes", false)) == true
                                                && ((bool)dataRowInfo.GetValue("OnReadingWritingVariablesUseNodeId", false)) == true)
                                            {
                                                opcUAChannelConfig.NodesRegistrationMode = RaldeRen.ProjectFileModel.OPCUANodesRegistrationMode.InReadME;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            #endregion /OPCUA

            #region RaldeRenDriver

            /// <summary>
            /// Driver tables get DriverName and Device, both defaulting to the Channel default
            /// DeviceId, an XML Configuration cell that starts null, and IgnoreBadQualityValues
            /// from the driver config defaults.
            /// </summary>
            private void AddRaldeRenDriverColumns(EditorTable editorTable)
            {
                editorTable.Columns.Add("DriverName", this.channelDefaultValues.DeviceId, false);
                editorTable.Columns.Add("Device", this.channelDefaultValues.DeviceId, false);
                editorTable.Columns.Add<System.Xml.XmlDocument>("Configuration", null, false);
                editorTable.Columns.Add("IgnoreBadQualityValues", this.raldeRenDriverChannelConfigDefaultValues.IgnoreBadQualityValues, false);
            }

            private void AddRaldeRenDriverConfiguration(MelveLor.PDB.Collections.ConfigurationDictionary configurationDictionary)
            {
                // All three driver entries are invisible. IgnoreBadQualityValues reuses the OPC
                // resource key.
                configurationDictionary.AddInvisibleConfigurationEntry("Device", "ChannelDRV.Parameter.Device");
                configurationDictionary.AddInvisibleConfigurationEntry("DriverName", "ChannelDRV.Parameter.DriverName");
                configurationDictionary.AddInvisibleConfigurationEntry("IgnoreBadQualityValues", "ChannelOPC.Parameter.IgnoreBadQualityValues");
            }

            /// <summary>
            /// Both OpcServerName and DriverName receive DeviceId, so either column carries the
            /// driver name. Driver configs are copied only when the table has a Configuration
            /// column. An empty configuration string becomes an empty XmlDocument; any other string
            /// is parsed with LoadXml, which throws XmlException on text that is not well-formed
            /// XML.
            /// </summary>
            private void SetRaldeRenDriverDataRow(DataRow dataRow, RaldeRen.ProjectFileModel.Channel channel)
            {
                if (channel != null && dataRow != null)
                {
                    if (dataRow.Table.Columns.Contains("OpcServerName"))
                    {
                        dataRow["OpcServerName"] = channel.DeviceId;
                    }
                    if (dataRow.Table.Columns.Contains("DriverName"))
                    {
                        dataRow["DriverName"] = channel.DeviceId;
                    }

                    foreach (RaldeRen.ProjectFileModel.ChannelConfigBase channelConfig in channel.ChannelConfigs)
                    {
                        RaldeRen.ProjectFileModel.RaldeRenDriverChannelConfig raldeRenDriverChannelConfig = channelConfig as RaldeRen.ProjectFileModel.RaldeRenDriverChannelConfig;
                        if (raldeRenDriverChannelConfig != null && dataRow.Table.Columns.Contains("Configuration"))
                        {
                            if (dataRow.Table.Columns.Contains("IgnoreBadQualityValues"))
                            {
                                dataRow["IgnoreBadQualityValues"] = raldeRenDriverChannelConfig.IgnoreBadQualityValues;
                            }
                            if (string.IsNullOrEmpty(raldeRenDriverChannelConfig.Configuration))
                            {
                                dataRow["Configuration"] = new System.Xml.XmlDocument();
                            }
                            else
                            {
                                // Umwandeln des Strings in ein XmlDocument
                                System.Xml.XmlDocument xmlDocumentConfiguration = new System.Xml.XmlDocument();
                                xmlDocumentConfiguration.LoadXml(raldeRenDriverChannelConfig.Configuration);
                                dataRow["Configuration"] = xmlDocumentConfiguration;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// DeviceId comes from DriverName if it is non-empty, else from OpcServerName, else it
            /// becomes empty. For example, an empty DriverName with OpcServerName X gives DeviceId
            /// X. The Configuration document is stored back as OuterXml, and an empty document
            /// yields an empty string, so an empty configuration survives a round trip through
            /// SetRaldeRenDriverDataRow.
            /// </summary>
            private void SetRaldeRenDriverProjectFile(RaldeRen.ProjectFileModel.Channel channel, DataRowInfo dataRowInfo)
            {
                if (channel != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    if (!string.IsNullOrEmpty((string)dataRowInfo.GetValue("DriverName", "")))
                    {
                        channel.DeviceId = (string)dataRowInfo.GetValue("DriverName", "");
                    }
                    else if (!string.IsNullOrEmpty((string)dataRowInfo.GetValue("OpcServerName", "")))
                    {
                        channel.DeviceId = (string)dataRowInfo.GetValue("OpcServerName", "");
                    }
                    else
                    {
                        channel.DeviceId = string.Empty;
                    }
                    foreach (RaldeRen.ProjectFileModel.ChannelConfigBase channelConfig in channel.ChannelConfigs)
                    {
                        RaldeRen.ProjectFileModel.RaldeRenDriverChannelConfig raldeRenDriverChannelConfig = channelConfig as RaldeRen.ProjectFileModel.RaldeRenDriverChannelConfig;
                        if (raldeRenDriverChannelConfig != null && dataRowInfo.DataRow.Table.Columns.Contains("Configuration"))
                        {
                            raldeRenDriverChannelConfig.IgnoreBadQualityValues = (bool)dataRowInfo.GetValue("IgnoreBadQualityValues", this.raldeRenDriverChannelConfigDefaultValues.IgnoreBadQualityValues);
                            raldeRenDriverChannelConfig.Configuration = ((System.Xml.XmlDocument)dataRowInfo.GetValue("Configuration", new System.Xml.XmlDocument())).OuterXml;
                        }
                    }
                }
            }

            #endregion RaldeRenDriver

            /// <summary>
            /// Builds the node text from the channel name and the second part of the DeviceId
            /// split. For a channel named Line1 whose second part is Srv, the text is Line1: Srv.
            /// When the second part is null or empty, the text is Line1: with the trailing colon
            /// and space kept.
            /// </summary>
            private string CreateChannelName(string strChannelName, string strProgID)
            {
                string strFormat = strChannelName + ": ";
                string strClass = null;
                string strServer = null;
                MelveLor.PDB.Helper.ProgIDHelper.SeperateProgID(strProgID, ref strClass, ref strServer);
                if (strServer != null && strServer != "")
                {
                    strFormat = strFormat + strServer;
                }
                return strFormat;
            }

            private string CreateChannelName(string strChannelName, DataRowInfo dataRowInfo)
            {
                string strProgID = "";
                if ((dataRowInfo.DataRow.RowState == DataRowState.Deleted) && (dataRowInfo.DataRow["OpcServerName", DataRowVersion.Original] != DBNull.Value))
                {
                    strProgID = dataRowInfo.DataRow["OpcServerName", DataRowVersion.Original].ToString();
                }
                else
                {
                    if ((dataRowInfo.DataRow.RowState != DataRowState.Deleted) && (dataRowInfo.DataRow["OpcServerName"] != DBNull.Value))
                    {
                        strProgID = dataRowInfo.DataRow["OpcServerName"].ToString();
                    }
                }
                return CreateChannelName(strChannelName, strProgID);
            }

            /// <summary>
            /// Records each variable's current LocalizableName, keyed by the Variable object
            /// itself, so the entry still matches after the rename changes the name. A null channel
            /// or a null variable map gives an empty dictionary, which leads to no renames later.
            /// </summary>
            private Dictionary<Variable, string> GetChannelOldVariableLocalizableNames(RaldeRen.ProjectFileModel.Channel definition)
            {
                Dictionary<RaldeRen.ProjectFileModel.Variable, string> oldVariableLocalizableNames = new Dictionary<Variable, string>();
                if (definition != null)
                {
                    IDictionary<string, Variable> variables = definition.Variables;
                    if (variables != null)
                    {
                        foreach (Variable variable in variables.Values)
                        {
                            oldVariableLocalizableNames.Add(variable, variable.LocalizableName);
                        }
                    }
                }
                return oldVariableLocalizableNames;
            }

            /// <summary>
            /// Renames the language keys for each variable found in the snapshot, from its recorded
            /// name to its current one, in every language. Variables missing from the snapshot are
            /// skipped, and a null snapshot, which means the name did not change, does nothing.
            /// </summary>
            private void SetChannelNewVariableLocalizableNames(RaldeRen.ProjectFileModel.Channel definition, Dictionary<RaldeRen.ProjectFileModel.Variable, string> oldVariableLocalizableNames)
            {
                if (definition != null && oldVariableLocalizableNames != null)
                {
                    IDictionary<string, Variable> variables = definition.Variables;
                    if (variables != null)
                    {
                        foreach (Variable variable in variables.Values)
                        {
                            if (oldVariableLocalizableNames.ContainsKey(variable))
                            {
                                GlobalFunctions.RenameLanguageKeys(dataAccessSystemHelper.NewPdbLanguageSystem.Languages, oldVariableLocalizableNames[variable], variable.LocalizableName);
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Collects the localizable names of all the channel's variables for RemoveDefinition.
            /// A null channel or a null variable map gives an empty list, so no texts are removed.
            /// </summary>
            private List<string> GetChannelVariableLocalizableNames(RaldeRen.ProjectFileModel.Channel definition)
            {
                List<string> localizableNames = new List<string>();
                if (definition != null)
                {
                    IDictionary<string, Variable> variables = definition.Variables;
                    if (variables != null)
                    {
                        foreach (Variable variable in variables.Values)
                        {
                            localizableNames.Add(variable.LocalizableName);
                        }
                    }
                }
                return localizableNames;
            }

        }

        #endregion

    }
}
