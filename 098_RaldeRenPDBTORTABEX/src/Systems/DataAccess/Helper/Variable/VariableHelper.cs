/*
 * Connects the variables of project channels with the grid table shown for a view node.
 * GetItemsForView works out which channel the node refers to, has the nested ItemDefinitionHelper
 * build a configured table and fill it with one row per variable, then marks the loaded rows
 * unchanged. SetItemsFromView finds the channel the same way and writes the edited rows back as
 * removals, then modifications, then additions. WriteInDataRow and WriteInObject are the two
 * directions of one column mapping, and both take their defaults from a single blank Variable.
 * Renames move the language keys along, and a rename onto a name already in use moves the variable
 * holding that name to a dummy name, tracked in a dictionary that lasts for one save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.Development;
using MelveLor.Development.Helper;
using MelveLor.Development.Selection.Dialogs.Language;

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Variable
{
    /// <summary>
    /// Outer helper called by the view layer. It works out the channel for a node and passes all
    /// table work to the nested ItemDefinitionHelper, which is created once in the constructor and
    /// reused on every call.
    /// </summary>
    internal class VariableHelper : ItemsHelper<DataAccessSystemHelper>
    {
        /// <summary>
        /// Keeps its own reference to the system helper as well as passing it to the base class,
        /// because the channel lookups below reach the system root and the database connection
        /// through it.
        /// </summary>
        internal VariableHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;

            itemDefinitionHelper = new ItemDefinitionHelper(this.dataAccessSystemHelper);
        }

        #region Methods

        /// <summary>
        /// gets the items for a specific viewnode
        /// </summary>
        /// <param name="viewNode"></param>
        /// <returns></returns>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            #region ProofIfAttributeIsRequired
            #endregion

            #region Variables

            // Stays null for a VariableNode, which lists variables from several channels;
            // GetDefinitions then walks all channels instead of one.
            ProjectFileModel.Channel newPdbChannel = null;
            EditorTable editorTable = null;

            #endregion

            #region Initialize

            #endregion

            #region Main

            //item has no parent -> no search necessary
            //called only when a single item is selected in the list
            if (viewNode.NodeType == NodeTypes.VariableNode ||
                viewNode.NodeType == NodeTypes.SelectableVariableNode)
            {
                // A SelectableVariableNode's channel is found by searching the flat "Channels"
                // node for a node with the same text as this one, then converting that node to the
                // model item. If the item is not a Channel, the as-cast leaves the channel null.
                if (viewNode.NodeType == NodeTypes.SelectableVariableNode)
                {
                    //parent ist at root level, so the flach nodes can be accessed
                    Node channelNode = GlobalFunctions.FindViewNodeByName(dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes["Channels"], viewNode.Text, true);
                    newPdbChannel = GlobalFunctions.GetHierarchicalItemFromViewNode(dataAccessSystemHelper.DataAccessSystem.DBConnect, channelNode) as ProjectFileModel.Channel;
                }
            }
            else
            {
                // Any other node type is converted straight to its model item. When that item is
                // not a Channel, the channel stays null and the table comes back without rows.
                newPdbChannel = GlobalFunctions.GetHierarchicalItemFromViewNode(dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as ProjectFileModel.Channel;
            }

            // GetDefinitions creates the table, already inside BeginInit, and fills it.
            editorTable = itemDefinitionHelper.GetDefinitions(viewNode, newPdbChannel);

            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // Marks the freshly loaded rows as unchanged, so SetItemsFromView later sees only
                // the user's additions, edits and deletions, not every loaded row as an addition.
                editorTable.AcceptChanges();
                // Closes the BeginInit started in GetEditorTable, now that all rows are in.
                editorTable.EndInit();
            }

            #endregion

            return editorTable;
        }

        /// <summary>
        /// sets the items for a specific viewnode
        /// </summary>
        /// <param name="viewNode"></param>
        /// <param name="editorTable"></param>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            #region Variables

            ProjectFileModel.Channel newPdbChannel = null;
            // Names "TpdbItems.Name" as the name column. The helper's AddedRows, DeletedRows and
            // ModifiedRows, with their Name and OldName values, are what the three definition
            // calls below work through.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "TpdbItems.Name");

            #endregion

            #region Initialize

            #endregion

            #region Main

            // Finds the channel the same way as GetItemsForView, so the save writes to the channel
            // the rows were loaded from. A VariableNode again leaves the channel null.
            if (viewNode.NodeType == NodeTypes.VariableNode ||
                viewNode.NodeType == NodeTypes.SelectableVariableNode)
            {
                if (viewNode.NodeType == NodeTypes.SelectableVariableNode)
                {
                    //parent ist at root level, so the flach nodes can be accessed
                    Node channelNode = GlobalFunctions.FindViewNodeByName(dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes["Channels"], viewNode.Text, true);
                    newPdbChannel = GlobalFunctions.GetHierarchicalItemFromViewNode(dataAccessSystemHelper.DataAccessSystem.DBConnect, channelNode) as ProjectFileModel.Channel;
                }
            }
            else
            {
                newPdbChannel = GlobalFunctions.GetHierarchicalItemFromViewNode(dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as ProjectFileModel.Channel;
            }

            // Removals run first, so a deleted variable's name is already free when renames and
            // additions check for clashes.
            itemDefinitionHelper.RemoveDefinitions(viewNode, newPdbChannel, editorTableHelper);

            // Shared by every modified row in this save. A variable pushed aside by a rename is
            // stored here under the name it had, and a later row whose old name is that name edits
            // the stored variable instead. A new dictionary is created on each save, so nothing
            // carries over from one save to the next.
            Dictionary<string, ProjectFileModel.Variable> dummyNameDefintions = new Dictionary<string, ProjectFileModel.Variable>();
            itemDefinitionHelper.ModifyDefinitions(viewNode, newPdbChannel, editorTableHelper, dummyNameDefintions);

            // Adds run after modifications, so a name freed by a rename can be reused. When no
            // channel is resolved (VariableNode), both add and remove do nothing and only
            // modifications are written back.
            itemDefinitionHelper.AddDefinitions(viewNode, newPdbChannel, editorTableHelper);

            // Once the model holds the edits, the rows are marked unchanged so that saving again
            // does not apply the same additions, deletions and renames a second time.
            editorTable.AcceptChanges();

            #endregion

            return;
        }

        #endregion

        #region Members

        /// <summary>
        /// The same instance that was given to the base class; used here for the flat node lookups
        /// and the database connection.
        /// </summary>
        private DataAccessSystemHelper dataAccessSystemHelper;
        /// <summary>
        /// Holds the column mapping and the blank default Variable used by every get and set on
        /// this helper.
        /// </summary>
        private ItemDefinitionHelper itemDefinitionHelper;

        #endregion

        /// <summary>
        /// Does the mapping for variables. It builds the editor table and its column configuration,
        /// copies Variable objects into rows and back, and applies added, deleted and modified rows
        /// to a Channel's Variables collection.
        /// </summary>
        internal class ItemDefinitionHelper : ItemDefinitionHelper<DataAccessSystemHelper, ProjectFileModel.Variable, ProjectFileModel.Channel>
        {
            #region Constructor

            internal ItemDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
            {
                this.dataAccessSystemHelper = dataAccessSystemHelper;
            }

            #endregion

            #region Methods

            /// <summary>
            /// gets all items defined in <i>definitionParent</i>
            /// </summary>
            /// <param name="viewNode"></param>
            /// <param name="definitionParent"></param>
            /// <returns></returns>
            internal override EditorTable GetDefinitions(Node viewNode, ProjectFileModel.Channel definitionParent)
            {
                // A table is created on every call, even when there is no channel to read from.
                EditorTable editorTable = GetEditorTable(viewNode);

                //all variables of a single channel should be displayed
                if (editorTable != null && definitionParent != null)
                {
                    AddChannelVariables(viewNode, definitionParent, editorTable);
                }
                else //all variables should be displayed
                 if (viewNode.NodeType == NodeTypes.VariableNode)
                {
                    // A VariableNode has no channel of its own. Every channel except JapcExpert
                    // and Jms channels adds its variables whose group matches the node text, so
                    // one table can hold rows from several channels that share a variable name.
                    foreach (ProjectFileModel.Channel channel in dataAccessSystemHelper.NewPdbVariableSystem.Channels)
                    {
                        if (channel.ChannelType != ProjectFileModel.ChannelType.JapcExpert && channel.ChannelType != ProjectFileModel.ChannelType.Jms)
                        {
                            AddChannelVariables(viewNode, channel, editorTable);
                        }
                    }
                }

                // For a node type other than VariableNode with no channel, the table comes back
                // with its columns but no rows.
                return editorTable;
            }

            /// <summary>
            /// adds the variables of <i>definitionParent</i> to the editor table
            /// </summary>
            /// <param name="viewNode"></param>
            /// <param name="definitionParent"></param>
            /// <param name="editorTable"></param>
            private void AddChannelVariables(Node viewNode, ProjectFileModel.Channel definitionParent, EditorTable editorTable)
            {
                // A channel whose Variables is null adds no rows, but the separator below is still
                // set on the table.
                if (definitionParent.Variables != null)
                {
                    foreach (ProjectFileModel.Variable variableDefinition in definitionParent.Variables.Values)
                    {
                        // The filter depends on the node type. A VariableNode keeps variables
                        // whose GroupName equals its own text. A SelectableVariableNode keeps
                        // those whose GroupName equals the text of its parent flat node, looked up
                        // by ParentKey. Any other node keeps every variable of the channel.
                        if (viewNode.NodeType == NodeTypes.VariableNode)
                        {
                            if (variableDefinition.GroupName == viewNode.Text)
                            {
                                CreateNewDataRow(editorTable, variableDefinition);
                            }
                        }
                        else
                        {
                            if (viewNode.NodeType == NodeTypes.SelectableVariableNode)
                            {
                                if (variableDefinition.GroupName == dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[viewNode.ParentKey].Text)
                                {
                                    CreateNewDataRow(editorTable, variableDefinition);
                                }
                            }
                            else
                            {
                                CreateNewDataRow(editorTable, variableDefinition);
                            }
                        }
                    }
                }

                // The separator defaults to "." and is replaced by the node's database parameter
                // "HierarchBrowseSeparator" when that parameter is not null. For example, a
                // parameter of "/" makes "/" the separator.
                string hierarchBrowseSeparator = (".");
                if (GlobalFunctions.GetDBParameterFromViewNode(viewNode, "HierarchBrowseSeparator") != null)
                {
                    hierarchBrowseSeparator = (String)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "HierarchBrowseSeparator");
                }


                // A direct cast throws for any table type other than ItemEditorTable and lets null
                // through. ItemEditorTable is the only type GetEditorTable creates. In the
                // all-channels path this runs once per channel, with the same separator each time.
                ItemEditorTable myEditorTable = (ItemEditorTable)editorTable;
                if (myEditorTable != null)
                {
                    myEditorTable.SetSeparator(hierarchBrowseSeparator);
                }
            }

            /// <summary>
            /// Creates new definitions of the type of this definition helper in the specified parent based on
            /// the added data rows of the specified EditorTableHelper
            /// </summary>
            /// <param name="viewNodeParent">The parent of this definition</param>
            /// <param name="definitionParent"></param>
            /// <param name="editorTableHelper"></param>
            internal override void AddDefinitions(Node viewNodeParent, ProjectFileModel.Channel definitionParent, EditorTableHelper editorTableHelper)
            {
                // add 
                if (definitionParent != null)
                {
                    // Only rows whose name is not yet a key in the channel become new variables.
                    // An added row with a name that already exists is skipped without an error.
                    foreach (DataRowInfo addedDataRowInfo in editorTableHelper.AddedRows)
                    {
                        if (!definitionParent.Variables.ContainsKey(addedDataRowInfo.Name))
                        {
                            // A fresh Variable is inserted under the row's name, then
                            // WriteInObject copies the column values into it. If its Key is empty
                            // or differs from the row name, WriteInObject's key-change branch runs
                            // for it too.
                            ProjectFileModel.Variable definition = new ProjectFileModel.Variable();

                            definitionParent.Variables.Add((string)addedDataRowInfo.GetValue("TpdbItems.Name", ""), definition);
                            WriteInObject(definition, addedDataRowInfo, null);
                        }
                    }
                }
            }

            /// <summary>
            /// Removes definitions from the specified parent based on the deleted data rows of the specified EditorTableHelper
            /// </summary>
            /// <param name="viewNodeParent">The parent of this definition</param>
            /// <param name="definitionParent"></param>
            /// <param name="editorTableHelper"></param>
            internal override void RemoveDefinitions(Node viewNodeParent, ProjectFileModel.Channel definitionParent, EditorTableHelper editorTableHelper)
            {
                //remove
                if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
                {
                    ProjectFileModel.Variable deletedDefinition = null;
                    List<string> itemKeyList = new List<string>();
                    List<string> localizableNameList = new List<string>();

                    // Deleted rows are matched by name against the channel; a row with no matching
                    // variable is skipped.
                    foreach (DataRowInfo deletedDataRowInfo in editorTableHelper.DeletedRows)
                    {
                        // test, if definition exists 
                        if (definitionParent.Variables.ContainsKey(deletedDataRowInfo.Name))
                        {
                            deletedDefinition = definitionParent.Variables[deletedDataRowInfo.Name];
                            // The variable's Key is collected for removal and its LocalizableName
                            // for the language cleanup, so the two lists always grow together.
                            itemKeyList.Add(deletedDefinition.Key);
                            localizableNameList.Add(deletedDefinition.LocalizableName);
                        }
                    }

                    if (itemKeyList.Count > 0 && localizableNameList.Count > 0)
                    {
                        // Removal happens in one batch after the loop, so the lookups above still
                        // see the full collection. The language system's languages and the
                        // collected names are then passed to RemoveLocalizedTexts.
                        definitionParent.Variables.RemoveByKeys(itemKeyList);
                        GlobalFunctions.RemoveLocalizedTexts(dataAccessSystemHelper.NewPdbLanguageSystem.Languages, localizableNameList);
                    }
                }
            }

            /// <summary>
            /// Modifies definitions based on the modified data rows of the specified EditorTableHelper
            /// Since a definition can be modified as well as its parent can be modified, the parent of this definition
            /// has to be the parent after modification, which muste be available in the dummyNameDefintions dictionary
            /// </summary>
            /// <param name="viewNodeParent">The parent of this definition before modification (needed to test the NodeType in order to find the new parent)</param>
            /// <param name="definitionParent">The parent of this definition after modification</param>
            /// <param name="editorTableHelper"></param>
            /// <param name="dummyNameDefintions">Contains dummy named copies of the definitions, whose ItemDefinition will be modified. The key of this dictionary contains the new name</param>
            internal override void ModifyDefinitions(Node viewNodeParent, ProjectFileModel.Channel definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, ProjectFileModel.Variable> dummyNameDefintions)
            {
                // With a known channel, every modified row is applied to that channel.
                if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
                {
                    //modify
                    foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                    {
                        ModifyDefinition(definitionParent, dataRowInfoModified, dummyNameDefintions);
                    }
                }

                // variables of several channels are displayed:
                // the channel of each modified row has to be determined
                else if (editorTableHelper.ModifiedRows.Count > 0 && viewNodeParent.NodeType == NodeTypes.VariableNode && definitionParent == null)
                {
                    // With no channel, which is the VariableNode case, each row carries its own
                    // channel in "TpdbDevices.Name", filled by WriteInDataRow from the variable's
                    // parent. For example, a row showing channel "X" is applied to the channel
                    // named "X". Rows whose channel name matches no channel are skipped.
                    foreach (DataRowInfoModified modifiedDataRowInfo in editorTableHelper.ModifiedRows)
                    {
                        // get the changed channel
                        string channelName = (string)modifiedDataRowInfo.GetValue("TpdbDevices.Name", "");
                        // Reuses the parameter as the per-row channel; only the local copy
                        // changes.
                        definitionParent = dataAccessSystemHelper.NewPdbVariableSystem.Channels.GetNamedElement(channelName) as ProjectFileModel.Channel;

                        if (definitionParent != null)
                        {
                            ModifyDefinition(definitionParent, modifiedDataRowInfo, dummyNameDefintions);
                        }
                    }
                }
            }


            /// <summary>
            /// Builds the empty editor table for a node: which node types get a table, which edit
            /// functions apply, the columns with their defaults, and the name uniqueness rule. The
            /// table is returned inside BeginInit, and GetItemsForView ends that with EndInit once
            /// the rows are in.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                #region ProofIfAttributeIsRequired
                #endregion

                #region Variables

                ItemEditorTable table = null;

                #endregion

                #region Initialize

                #endregion

                #region Main

                switch (viewNode.NodeType)
                {
                    // A multiplexer table has AllowAutoWriteItemAccess switched off; the other
                    // listed types get a plain ItemEditorTable.
                    case NodeTypes.MultiplexerVariableNode:
                        table = new ItemEditorTable();
                        table.AllowAutoWriteItemAccess = false;
                        break;
                    case NodeTypes.AliasItemsNode:
                    case NodeTypes.AliasParameterNode:
                    case NodeTypes.VariableNode:
                    case NodeTypes.SelectableVariableNode:
                    case NodeTypes.ChannelsNode:
                        table = new ItemEditorTable();
                        break;
                    // RootAliasItemsNode and unlisted node types get no table from this switch.
                    case NodeTypes.RootAliasItemsNode: // no itemEditorTable
                    default:
                        break;
                }

                table.BeginInit();

                table.Configuration = GetConfiguration(viewNode);

                // Variable and selectable variable views, whose name column is locked in
                // GetConfiguration, only allow pasting rows. Other views also allow editing a
                // pasted row.
                table.Functions = (viewNode.NodeType == NodeTypes.VariableNode || viewNode.NodeType == NodeTypes.SelectableVariableNode)
                    ? EditFunctions.PasteRow : EditFunctions.PasteRowAndEdit;

                //overwrite the property object name for the context menu
                table.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessItemRowObject";

                table.Symbol = "ItemItem";
                table.Caption = dataAccessSystemHelper.ResTexts.GetText("Items.Caption");
                table.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("Item.Caption");
                table.CreateAddRowService(dataAccessSystemHelper.ResTexts.GetText("Item.New"), "TpdbItems.Name");

                // **************************
                // *** Columns ******
                // **************************
                table.PrimaryKey = new DataColumn[] { table.Columns.AddAutoIncrement("UniqueDataRow") };

                // Rows are keyed by the auto-increment "UniqueDataRow" column rather than by name,
                // so a row can still be identified where names repeat, as in a VariableNode table.
                // The name column's default is the Key of the blank default Variable.
                table.Columns.Add<string>("TpdbItems.Name", variableDefaultValues.Key, true);

                // The channel name of each row. WriteInDataRow fills it, and ModifyDefinitions
                // reads it back when a VariableNode table spans several channels.
                table.Columns.Add<string>("TpdbDevices.Name", "", false);

                // These numeric columns and the text columns MaxValItem and MinValItem further
                // down hold one limit between them. WriteInDataRow puts a limit that parses as a
                // number into the double column and anything else into the text column.
                table.Columns.Add<double>("MaxVal", 0, false);
                table.Columns.Add<double>("MinVal", 0, false);

                table.Columns.Add<string>("AccessPath", variableDefaultValues.AccessPath, false);
                table.Columns.Add<string>("ItemAccess", variableDefaultValues.PLCAddress, false);
                table.Columns.Add<ProjectFileModel.AccessRight>("AccessRights", variableDefaultValues.AccessRight, false);

                // Shows only the length of the first array dimension, or 0 when the variable has
                // none.
                table.Columns.Add<int>("FieldSize", 0, false);

                table.Columns.Add<bool>("WriteThru", variableDefaultValues.WriteThru, false);
                table.Columns.Add<string>("Comment", variableDefaultValues.Comment, false);
                table.Columns.Add<bool>("Enabled", variableDefaultValues.Enabled, false);

                dataAccessSystemHelper.DataAccessSystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntries(table, table.Configuration, null);

                System.Data.DataColumn dataColumn = table.Columns.Add("ParamNames", typeof(List<TextAttachedParameterBase>));
                // The default is a single list instance; each new row gets a list of its own.
                dataColumn.DefaultValue = new List<TextAttachedParameterBase>();
                table.TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<TextAttachedParameterBase>(); };

                table.Columns.Add<string>("GroupID", variableDefaultValues.GroupName, false);

                table.Columns.Add<string>("UnitClassIDDisplayDependent", variableDefaultValues.UnitClassDisplayName, false);
                table.Columns.Add<string>("UnitClassIDItemDependent", variableDefaultValues.UnitClassProcessName, false);

                // CalculatedDataType is the type the user picks and also encodes structure types.
                // DataType and StructID are hidden copies filled by WriteInDataRow.
                table.Columns.Add<int>("CalculatedDataType", (int)variableDefaultValues.DataType, false);
                table.Columns.Add<int>("DataType", (int)variableDefaultValues.DataType, false);

                table.Columns.Add<int>("StructID", 0, false);

                table.Columns.Add<string>("DefaultVal", variableDefaultValues.DefaultValue, false);
                table.Columns.Add<string>("Namespace", "", false);

                table.Columns.Add<bool>("InsertIntoItem", variableDefaultValues.InsertIntoVariable, false);
                table.Columns.Add<bool>("SendToOPCServer", variableDefaultValues.SendToDevice, false);
                table.Columns.Add<bool>("SendOnStartup", variableDefaultValues.SendOnStartup, false);
                table.Columns.Add<bool>("SendOnCancel", variableDefaultValues.SendOnCancel, false);
                table.Columns.Add<bool>("SendOnExit", variableDefaultValues.SendOnExit, false);

                table.Columns.Add<bool>("Logging", variableDefaultValues.Logging, false);
                table.Columns.Add<bool>("PowerTags", variableDefaultValues.SinglePowerTag, false);

                table.Columns.Add<bool>("ClientIntern", variableDefaultValues.ClientIntern, false);

                // Name uniqueness depends on the node type. It is enforced for alias, alias
                // parameter and channels tables, and turned off for a VariableNode table whose
                // rows come from several channels. SelectableVariableNode and
                // MultiplexerVariableNode tables keep the setting the column got when it was
                // added.
                if (viewNode.NodeType == NodeTypes.AliasItemsNode || viewNode.NodeType == NodeTypes.AliasParameterNode || viewNode.NodeType == NodeTypes.ChannelsNode)
                {
                    table.Columns["TpdbItems.Name"].Unique = true;
                }
                else
                {
                    if (viewNode.NodeType == NodeTypes.VariableNode)
                    {
                        table.Columns["TpdbItems.Name"].Unique = false;
                    }
                }

                // Empty by default, so an untouched row falls back to MaxVal and MinVal in
                // WriteInObject.
                table.Columns.Add<string>("MaxValItem", string.Empty, false);
                table.Columns.Add<string>("MinValItem", string.Empty, false);
                table.Columns.Add<int>("StringLength", variableDefaultValues.StringLength, false);

                // Adds the OPC UA access rights column; GetConfiguration adds its entry through
                // the matching AddToConfiguration call.
                OPCUAAccessRightsHelper.AddColumnToTable(table);

                #endregion

                return table;
            }

            /// <summary>
            /// Describes how each column is shown: visibility, captions from resource keys, frozen
            /// columns, locking and enumeration values. GetEditorTable assigns the result before
            /// adding the columns, and WriteInObject reads the "CalculatedDataType" entry back to
            /// decode the chosen type.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                #region Variables

                ConfigurationDictionary configuration = new ConfigurationDictionary(dataAccessSystemHelper.ResTexts);

                #endregion

                #region Initialize

                #endregion

                #region Main

                // The key and namespace columns, and the raw DataType and StructID, stay hidden;
                // the type is edited through CalculatedDataType.
                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");      // key
                configuration.AddInvisibleConfigurationEntry("Namespace");          // not visible
                configuration.AddInvisibleConfigurationEntry("DataType");           // vt type
                configuration.AddInvisibleConfigurationEntry("StructID");           // structure id

                ConfigurationEntry entry;

                // Alias tables show only the name, frozen at column 1 and given InvalidInputs of
                // type MySQL for this node's system and node type. The channel name stays hidden.
                if (viewNode.NodeType == NodeTypes.AliasItemsNode || viewNode.NodeType == NodeTypes.AliasParameterNode)
                {
                    entry = configuration.AddVisibleConfigurationEntry("TpdbItems.Name", FieldType.String, "Item.Column.Alias");
                    entry.FrozenColumnIndex = 1;
                    entry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.MySQL, viewNode.SystemType, viewNode.NodeType, true, entry.ClipboardName, -1);
                    configuration.AddInvisibleConfigurationEntry("TpdbDevices.Name");
                }
                else
                {
                    // Other tables freeze the name at column 1, or at column 2 when a VariableNode
                    // puts the locked channel name in front of it. For example, a VariableNode
                    // table shows channel then name, both frozen.
                    int frozenColumnIndex = 1;
                    if (viewNode.NodeType == NodeTypes.VariableNode)
                    {
                        entry = configuration.AddVisibleConfigurationEntry("TpdbDevices.Name", FieldType.String, "Item.Column.ChannelName");
                        entry.FrozenColumnIndex = 1;
                        entry.Locked = true;
                        frozenColumnIndex++;
                    }
                    else
                    {
                        configuration.AddInvisibleConfigurationEntry("TpdbDevices.Name");
                    }

                    entry = configuration.AddVisibleConfigurationEntry("TpdbItems.Name", FieldType.String, "Item.Column.Alias");
                    entry.FrozenColumnIndex = frozenColumnIndex;
                    // The name cannot be edited in variable and selectable variable views, in line
                    // with the paste-only edit functions set in GetEditorTable.
                    if (viewNode.NodeType == NodeTypes.VariableNode || viewNode.NodeType == NodeTypes.SelectableVariableNode)
                    {
                        entry.Locked = true;
                    }
                }

                //text paramaters
                configuration.AddInvisibleConfigurationEntry("ParamNames", "Item.Column.TextParameters");

                configuration.AddVisibleConfigurationEntry("MaxVal", FieldType.Double, "Item.Column.MaxVal");
                configuration.AddVisibleConfigurationEntry("MinVal", FieldType.Double, "Item.Column.MinVal");

                // AccessInformation
                entry = configuration.AddVisibleConfigurationEntry("AccessPath", FieldType.String, "Item.Column.AccessPath");
                // Multiplexer tables still configure the access path, OPC item access and access
                // rights columns, but hide them.
                if (viewNode.NodeType == NodeTypes.MultiplexerVariableNode)
                {
                    entry.Visible = false;      // no access path for multiplexer variable node
                }
                entry = configuration.AddVisibleConfigurationEntry("ItemAccess", FieldType.String, "Item.Column.ItemAccessOPC");
                if (viewNode.NodeType == NodeTypes.MultiplexerVariableNode)
                {
                    entry.Visible = false;      // no OPC item access for multiplexer variable node
                }
                entry = configuration.AddVisibleConfigurationEntry("AccessRights", FieldType.Enumeration, "Item.Column.AccessRights");
                // Access rights offer the values 1 to 4, each captioned by the resource key
                // "Item.Column.AccessRights.EnumValue." followed by its number.
                for (int i = 1; i <= 4; i++)
                {
                    entry.EnumerationValues.Add(new EnumerationValue(i, dataAccessSystemHelper.ResTexts.GetText($"Item.Column.AccessRights.EnumValue.{i}")));
                }
                if (viewNode.NodeType == NodeTypes.MultiplexerVariableNode)
                {
                    entry.Visible = false;      // no access rights for multiplexer variable node
                }
                configuration.AddVisibleConfigurationEntry("FieldSize", FieldType.Int32, "Item.Column.FieldSize");

                // Task-Information
                configuration.AddVisibleConfigurationEntry("WriteThru", FieldType.Boolean, "Item.Column.WriteThru");
                configuration.AddVisibleConfigurationEntry("Comment", FieldType.String, "Item.Column.Comment");
                configuration.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "Item.Column.Enabled");

                //groups
                entry = configuration.AddVisibleConfigurationEntry("GroupID", FieldType.Enumeration, "Item.Column.GroupID");

                // The group named "Standard", in any letter case, comes first; the loop stops at
                // the first match. All other groups follow, sorted by name. With groups "beta",
                // "STANDARD" and "alpha", the order is STANDARD, alpha, beta.
                foreach (ProjectFileModel.VariableGroup variableGroup in dataAccessSystemHelper.NewPdbVariableSystem.VariableGroups)
                {
                    if (String.Equals(variableGroup.Name, "Standard", StringComparison.InvariantCultureIgnoreCase))
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(variableGroup.Name, variableGroup.Name));
                        break;
                    }
                }

                foreach (ProjectFileModel.VariableGroup variableGroup in dataAccessSystemHelper.NewPdbVariableSystem.VariableGroups.OrderBy(x => x.Name))
                {
                    if (!String.Equals(variableGroup.Name, "Standard", StringComparison.InvariantCultureIgnoreCase))
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(variableGroup.Name, variableGroup.Name));
                    }
                }

                // Hidden only for multiplexer tables.
                entry.Visible = (viewNode.NodeType != NodeTypes.MultiplexerVariableNode);

                // unit classes
                entry = configuration.AddVisibleConfigurationEntry("UnitClassIDDisplayDependent", FieldType.Enumeration, "Item.Column.UnitClassIDDisplayDependent");
                // Both unit class lists start with an empty value, captioned by the resource
                // "Item.Column.UnitClass.EnumValue.0", so a variable can have no unit class. The
                // display list then offers every unit class sorted by name; the process list below
                // offers only the process-dependent ones.
                entry.EnumerationValues.Add(new EnumerationValue("", dataAccessSystemHelper.ResTexts.GetText("Item.Column.UnitClass.EnumValue.0")));
                foreach (ProjectFileModel.UnitClass unitClass in dataAccessSystemHelper.NewPdbVariableSystem.UnitClasses.OrderBy(x => x.Name))
                {
                    entry.EnumerationValues.Add(new EnumerationValue(unitClass.Name, unitClass.Name));
                }

                entry = configuration.AddVisibleConfigurationEntry("UnitClassIDItemDependent", FieldType.Enumeration, "Item.Column.UnitClassIDItemDependent");
                entry.EnumerationValues.Add(new EnumerationValue("", dataAccessSystemHelper.ResTexts.GetText("Item.Column.UnitClass.EnumValue.0")));
                foreach (ProjectFileModel.UnitClass unitClass in dataAccessSystemHelper.NewPdbVariableSystem.UnitClasses.OrderBy(x => x.Name))
                {
                    if (unitClass.SwitchType == ProjectFileModel.UnitSwitchType.ProcessDependent)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(unitClass.Name, unitClass.Name));
                    }
                }

                if (viewNode.NodeType == NodeTypes.MultiplexerVariableNode)
                {
                    entry.Visible = false;      // no unit class process dependent for multiplexer variable node
                }

                // variable type
                entry = configuration.AddVisibleConfigurationEntry("CalculatedDataType", FieldType.Enumeration, "Item.Column.DataType");
                // VT types come first, then one value per structure definition, numbered by
                // DataTypeHelper.GetStructureDataType. WriteInDataRow writes the same number for a
                // structure variable, so the stored choice always matches one of these entries.
                entry.EnumerationValues.AddRange(MelveLor.PDB.VTTypeHelper.GetVTTypeEnumeration(false));

                //item structures
                foreach (ProjectFileModel.Structure structureDefinition in dataAccessSystemHelper.NewPdbVariableSystem.StructureDefinitions)
                {
                    entry.EnumerationValues.Add(new EnumerationValue(DataTypeHelper.GetStructureDataType(structureDefinition.Name), structureDefinition.Name));
                }

                // type information: arrays...
                configuration.AddVisibleConfigurationEntry("DefaultVal", FieldType.String, "Item.Column.DefaultVal");

                // write/read-direction, access-mode
                configuration.AddInvisibleConfigurationEntry("InsertIntoItem", "Item.Column.InsertIntoItem");

                // The send flags are kept in the table and written back, but not shown.
                configuration.AddInvisibleConfigurationEntry("SendToOPCServer", "Item.Column.SendToOPCServer");
                configuration.AddInvisibleConfigurationEntry("SendOnStartup", "Item.Column.SendOnStartup");
                configuration.AddInvisibleConfigurationEntry("SendOnCancel", "Item.Column.SendOnCancel");
                configuration.AddInvisibleConfigurationEntry("SendOnExit", "Item.Column.SendOnExit");

                configuration.AddVisibleConfigurationEntry("Logging", FieldType.Boolean, "Item.Column.Logging");
                configuration.AddVisibleConfigurationEntry("PowerTags", FieldType.Boolean, "Item.Column.PowerTags");

                configuration.AddVisibleConfigurationEntry("ClientIntern", FieldType.Boolean, "Item.Column.ClientIntern");

                //minval, maxval -> variable or constant
                entry = configuration.AddVisibleConfigurationEntry("MaxValItem", FieldType.ItemX, "Item.Column.MaxValItem");
                // Both limit item columns use an item selection filter for variables, built for
                // the project type and this node.
                entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(dataAccessSystemHelper.DataAccessSystem.DBConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Variable, viewNode.SystemType, viewNode.NodeType, true, entry.ClipboardName);

                entry = configuration.AddVisibleConfigurationEntry("MinValItem", FieldType.ItemX, "Item.Column.MinValItem");
                entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(dataAccessSystemHelper.DataAccessSystem.DBConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Variable, viewNode.SystemType, viewNode.NodeType, true, entry.ClipboardName);

                configuration.AddVisibleConfigurationEntry("StringLength", FieldType.Int32, "Item.Column.StringLength");

                OPCUAAccessRightsHelper.AddToConfiguration(configuration, viewNode.NodeType, dataAccessSystemHelper.ResTexts);

                #endregion

                return configuration;
            }

            /// <summary>
            /// Creates a new datarow in the table based on the specified definition
            /// </summary>
            /// <param name="editorTable"></param>
            /// <param name="definition"></param>
            internal override void CreateNewDataRow(EditorTable editorTable, ProjectFileModel.Variable definition)
            {
                // NewRow gives the row the column defaults; WriteInDataRow then overwrites them
                // from the definition before the row is added.
                DataRow item = editorTable.NewRow();
                WriteInDataRow(definition, item);
                editorTable.Rows.Add(item);
            }

            /// <summary>
            /// Writes the values of the definition into the data row
            /// </summary>
            /// <param name="definition"></param>
            /// <param name="dataRow"></param>
            internal override void WriteInDataRow(ProjectFileModel.Variable definition, DataRow dataRow)
            {
                // A null definition or row is ignored without an error.
                if (definition != null && dataRow != null)
                {
                    // The row name is the variable's Key, which SetItemsFromView later matches
                    // against the collection keys. The channel column comes from the variable's
                    // parent.
                    dataRow["TpdbItems.Name"] = definition.Key;
                    dataRow["TpdbDevices.Name"] = definition.Parent.Name;
                    dataRow["ItemAccess"] = definition.PLCAddress;
                    dataRow["AccessPath"] = definition.AccessPath;

                    dataRow["AccessRights"] = definition.AccessRight;

                    // A structure variable is shown by its structure's number, derived from the
                    // structure name; any other type is shown by its enum value. StructID holds
                    // the same number for structures and 0 otherwise.
                    dataRow["CalculatedDataType"] = (definition.DataType == ProjectFileModel.VariableDataType.Structure) ?
                                                DataTypeHelper.GetStructureDataType(definition.VariableStructureName) : (int)definition.DataType;

                    dataRow["DataType"] = (int)definition.DataType;

                    dataRow["StructID"] = (definition.DataType == ProjectFileModel.VariableDataType.Structure) ?
                                                DataTypeHelper.GetStructureDataType(definition.VariableStructureName) : 0;

                    dataRow["GroupID"] = definition.GroupName;

                    dataRow["Comment"] = definition.Comment;
                    dataRow["Enabled"] = definition.Enabled;

                    dataRow["FieldSize"] = (definition.ArrayDimensions == null || definition.ArrayDimensions.Count == 0) ? 0 : definition.ArrayDimensions[0].Length;
                    dataRow["StringLength"] = definition.StringLength;

                    double maxVal;
                    // Limits are strings in the model. One that parses as an invariant-culture
                    // number goes into MaxVal; anything else goes into MaxValItem as item text.
                    // For example, "100.5" gives MaxVal 100.5 and leaves MaxValItem empty.
                    // NumberStyles.Any also accepts "1,000", which WriteInObject later writes back
                    // as "1000".
                    if (Double.TryParse(definition.MaximumValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out maxVal))
                    {
                        dataRow["MaxVal"] = maxVal;
                    }
                    else
                    {
                        dataRow["MaxValItem"] = definition.MaximumValue;
                    }

                    double minVal;
                    // The minimum is split between the numeric and item columns the same way as
                    // the maximum.
                    if (Double.TryParse(definition.MinimumValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out minVal))
                    {
                        dataRow["MinVal"] = minVal;
                    }
                    else
                    {
                        dataRow["MinValItem"] = definition.MinimumValue;
                    }

                    dataRow["InsertIntoItem"] = definition.InsertIntoVariable;
                    dataRow["SendOnCancel"] = definition.SendOnCancel;
                    dataRow["SendOnExit"] = definition.SendOnExit;
                    dataRow["SendOnStartup"] = definition.SendOnStartup;
                    dataRow["SendToOPCServer"] = definition.SendToDevice;
                    dataRow["DefaultVal"] = definition.DefaultValue;

                    dataRow["UnitClassIDDisplayDependent"] = definition.UnitClassDisplayName;
                    dataRow["UnitClassIDItemDependent"] = definition.UnitClassProcessName;

                    dataRow["ClientIntern"] = definition.ClientIntern;
                    dataRow["Logging"] = definition.Logging;
                    dataRow["PowerTags"] = definition.SinglePowerTag;
                    dataRow["WriteThru"] = definition.WriteThru;

                    // Copies the variable's localized texts into the row under its
                    // LocalizableName, for the text languages of the connection.
                    GlobalFunctions.SetDataRowTexts(dataRow, dataAccessSystemHelper.DataAccessSystem.DBConnect.TextsLanguages, dataAccessSystemHelper.DataAccessSystem.DBConnect.LocalizedTextsHelper, dataAccessSystemHelper.DataAccessSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName, -1);
                    // Replaces the row's default ParamNames list with one built from the
                    // variable's attached parameters.
                    dataRow["ParamNames"] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);

                    dataRow["OPCUAAccessRights"] = definition.OpcUaAccess;
                }
            }

            /// <summary>
            /// Writes the values of an editor data row into an definition
            /// </summary>
            /// <param name="definition"></param>
            /// <param name="dataRowInfo"></param>
            /// <param name="dummyName">Contains the current value of the item definition only the dummy name can be set. This can be used</param>
            internal override void WriteInObject(ProjectFileModel.Variable definition, DataRowInfo dataRowInfo, object dummyName)
            {
                // Nothing is written unless the definition, the row info and its DataRow are all
                // present.
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    #region VariableOnly

                    String LanguageSystemKeyToRename = null;
                    // With a dummy name, the definition only takes that name; this is the path for
                    // a variable pushed aside by a rename. Otherwise, a key that is empty or
                    // differs from the row name is moved to the row name in the parent's
                    // collection. In both cases the old LocalizableName is kept so the language
                    // keys can follow at the end.
                    if (dummyName != null)
                    {
                        // remember the old key;
                        LanguageSystemKeyToRename = definition.LocalizableName;
                        definition.Name = dummyName.ToString();
                    }
                    else
                    if (String.IsNullOrEmpty(definition.Key) || definition.Key != dataRowInfo.Name)
                    {
                        // remember the old key;
                        LanguageSystemKeyToRename = definition.LocalizableName;
                        definition.Parent.Variables.ChangeItemKey(definition.Key, dataRowInfo.Name);
                    }

                    // Each GetValue call is given the matching property of the blank default
                    // Variable as its fallback.
                    definition.PLCAddress = (string)dataRowInfo.GetValue("ItemAccess", variableDefaultValues.PLCAddress);
                    definition.AccessPath = (string)dataRowInfo.GetValue("AccessPath", variableDefaultValues.AccessPath);

                    definition.AccessRight = (ProjectFileModel.AccessRight)dataRowInfo.GetValue("AccessRights", variableDefaultValues.AccessRight);

                    // Decodes the chosen CalculatedDataType, using its configuration entry, into a
                    // data type and a structure name. This reverses the encoding in
                    // WriteInDataRow.
                    DataTypeHelper datatypeHelper = new DataTypeHelper(dataRowInfo.EditorTableHelper.EditorTable.Configuration["CalculatedDataType"], (int)dataRowInfo.GetValue("CalculatedDataType", variableDefaultValues.DataType), variableDefaultValues.VariableStructureName);
                    definition.DataType = datatypeHelper.VariableDataType;
                    definition.VariableStructureName = datatypeHelper.StructureName;

                    definition.UnitClassDisplayName = (string)dataRowInfo.GetValue("UnitClassIDDisplayDependent", variableDefaultValues.UnitClassDisplayName);
                    definition.UnitClassProcessName = (string)dataRowInfo.GetValue("UnitClassIDItemDependent", variableDefaultValues.UnitClassProcessName);

                    // An item reference in MaxValItem or MinValItem takes precedence. Only when it
                    // is empty is the numeric column written back as invariant-culture text:
                    // MaxVal 12.5 with an empty MaxValItem becomes "12.5", and a missing MaxVal
                    // becomes "0".
                    definition.MaximumValue = (string)dataRowInfo.GetValue("MaxValItem", variableDefaultValues.MaximumValue);
                    definition.MinimumValue = (string)dataRowInfo.GetValue("MinValItem", variableDefaultValues.MinimumValue);

                    if (String.IsNullOrEmpty(definition.MaximumValue)) // when nothing is set in MaxValItem, use MaxVal
                        definition.MaximumValue = Convert.ToString(dataRowInfo.GetValue("MaxVal", "0"), System.Globalization.CultureInfo.InvariantCulture);

                    if (String.IsNullOrEmpty(definition.MinimumValue)) // when nothing is set in MinValItem, use MinVal
                        definition.MinimumValue = Convert.ToString(dataRowInfo.GetValue("MinVal", "0"), System.Globalization.CultureInfo.InvariantCulture);

                    definition.GroupName = (string)dataRowInfo.GetValue("GroupID", variableDefaultValues.GroupName);
                    definition.Enabled = (bool)dataRowInfo.GetValue("Enabled", variableDefaultValues.Enabled);

                    // Sets the array dimensions from FieldSize, the counterpart of showing the
                    // first dimension's length in WriteInDataRow.
                    GlobalFunctions.SetArrayValue(definition.ArrayDimensions, (int)dataRowInfo.GetValue("FieldSize", 0));

                    definition.StringLength = (int)dataRowInfo.GetValue("StringLength", variableDefaultValues.StringLength);

                    definition.Comment = (string)dataRowInfo.GetValue("Comment", variableDefaultValues.Comment);
                    definition.ClientIntern = (bool)dataRowInfo.GetValue("ClientIntern", variableDefaultValues.ClientIntern);

                    definition.Logging = (bool)dataRowInfo.GetValue("Logging", variableDefaultValues.Logging);
                    definition.SinglePowerTag = (bool)dataRowInfo.GetValue("PowerTags", variableDefaultValues.SinglePowerTag);

                    definition.WriteThru = (bool)dataRowInfo.GetValue("WriteThru", variableDefaultValues.WriteThru);
                    definition.InsertIntoVariable = (bool)dataRowInfo.GetValue("InsertIntoItem", variableDefaultValues.InsertIntoVariable);

                    definition.SendOnCancel = (bool)dataRowInfo.GetValue("SendOnCancel", variableDefaultValues.SendOnCancel);
                    definition.SendOnExit = (bool)dataRowInfo.GetValue("SendOnExit", variableDefaultValues.SendOnExit);
                    definition.SendOnStartup = (bool)dataRowInfo.GetValue("SendOnStartup", variableDefaultValues.SendOnStartup);
                    definition.SendToDevice = (bool)dataRowInfo.GetValue("SendToOPCServer", variableDefaultValues.SendToDevice);

                    // Must run after DataType is set, because the data type passed in is the one
                    // just written from the row.
                    definition.DefaultValue = dataAccessSystemHelper.GetDefaultValue(dataRowInfo, definition.DataType, variableDefaultValues.DefaultValue);

                    // After a rename, the language keys move from the old LocalizableName to the
                    // current one, so existing translations stay with the variable.
                    if (LanguageSystemKeyToRename != null)
                    {
                        // rename the variable in all languages
                        GlobalFunctions.RenameLanguageKeys(dataAccessSystemHelper.NewPdbLanguageSystem.Languages, LanguageSystemKeyToRename, definition.LocalizableName);
                    }

                    #endregion

                    definition.OpcUaAccess = (ProjectFileModel.OpcUaAccessMode)dataRowInfo.GetValue("OPCUAAccessRights", variableDefaultValues.AccessRight);

                    // Texts are written under the LocalizableName as it stands after any rename,
                    // so they go to the new key.
                    GlobalFunctions.SetDefinitionTexts(dataAccessSystemHelper.DataAccessSystem.DBConnect.TextsLanguages, dataAccessSystemHelper.DataAccessSystem.DBConnect.LocalizedTextsHelper, dataAccessSystemHelper.DataAccessSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName, dataRowInfo.DataRow, -1);

                    // The row's ParamNames value is written into the variable's attached
                    // parameters; the as-cast passes null for any value that is not such a list.
                    AttachedParameterHelper.SetTextAttachedParameters(dataRowInfo.GetValue("ParamNames", null) as List<TextAttachedParameterBase>, definition.AttachedParameters);
                }
            }

            /// <summary>
            /// Modifies a single definition of <i>newPdbChannel</i> based on the specified modified data row.
            /// If the new name is already used, the existing definition gets a dummy name and is remembered in <i>dummyNameDefintions</i>
            /// </summary>
            /// <param name="newPdbChannel"></param>
            /// <param name="dataRowInfoModified"></param>
            /// <param name="dummyNameDefintions"></param>
            private void ModifyDefinition(ProjectFileModel.Channel newPdbChannel, DataRowInfoModified dataRowInfoModified, Dictionary<string, ProjectFileModel.Variable> dummyNameDefintions)
            {
                // A row whose old name is not in the channel is skipped.
                if (newPdbChannel.Variables.ContainsKey(dataRowInfoModified.OldName))
                {
                    ProjectFileModel.Variable modifiedDefinition = newPdbChannel.Variables[dataRowInfoModified.OldName];
                    ProjectFileModel.Variable existingDefinition = null;

                    // Only a rename can clash. If an earlier row in this save pushed aside the
                    // variable that had this old name, that stored variable is edited instead and
                    // removed from the dictionary.
                    if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                    {
                        if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                        {
                            modifiedDefinition = dummyNameDefintions[dataRowInfoModified.OldName];
                            dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                        }
                        // Example: renaming "A" to "B" while "B" exists stores B in the dictionary
                        // under its Name and writes this row's values into B along with a fresh
                        // dummy name. The row is then written into A, whose key differs from "B"
                        // and is moved to "B" by WriteInObject. Dictionary.Add throws if the same
                        // name is pushed aside twice in one save.
                        if (newPdbChannel.Variables.ContainsKey(dataRowInfoModified.Name))
                        {
                            // the new name is already used -> give the existing definition a dummy name
                            existingDefinition = newPdbChannel.Variables[dataRowInfoModified.Name];
                            dummyNameDefintions.Add(existingDefinition.Name, existingDefinition);
                            WriteInObject(existingDefinition, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                        }
                    }

                    WriteInObject(modifiedDefinition, dataRowInfoModified, null);
                }
            }

            #endregion

            #region Members

            /// <summary>
            /// The same system helper as the outer class; gives access to the variable, language
            /// and data access systems.
            /// </summary>
            private DataAccessSystemHelper dataAccessSystemHelper;
            /// <summary>
            /// A blank Variable that is never added to a channel here. It only supplies default
            /// values for new columns and for WriteInObject's fallbacks.
            /// </summary>
            private ProjectFileModel.Variable variableDefaultValues = new ProjectFileModel.Variable();

            #endregion
        }
    }
}
