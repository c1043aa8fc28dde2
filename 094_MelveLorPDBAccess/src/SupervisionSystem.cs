/*
 * Maps the supervision groups in the TpsvGroups table, and the supervisions in TpsvSupervisions
 * that hang under them, onto a node tree and onto editor tables. All database work goes through
 * the shared script engine: a method calls Reset, sets @ parameters, runs pipe-separated script
 * lines with Command and reads results back with GetParameterValue. InitializeGroups loads the
 * whole group tree once and sets _initialized, and AddNode and RemoveNode run it first when
 * needed. The Get methods return tables with their changes accepted, and the Set methods write
 * edited rows back, adding, updating or recursively deleting groups and keeping the tree in step.
 */
using System;
using System.Data;
using System.Linq;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using MelveLor.Development;

namespace MelveLor.PDB.Access
{
    /// <summary>
    /// Supervision system in the node tree: a root keyed ROOTNODE_KEY, under it a definition node
    /// keyed "SupervisionGroups", and below that group nodes keyed "SVGroup" plus their database
    /// ID, with adding allowed only on groups above depth 8.
    /// </summary>
    internal class SupervisionSystem : SystemBase, ISystem
    {
        /// <summary>
        /// Key of the root node; the definition node built in InitializeGroups names it as its
        /// parent key.
        /// </summary>
        private const string ROOTNODE_KEY = "MainSupervision";

        /// <summary>
        /// Script engine that runs every query, insert, update and delete in this class; it also
        /// supplies the project info and the plug-in helper.
        /// </summary>
        private ScriptEngineADONET _parentScriptEngine;

        public override SystemTypes SystemType
        {
            get { return SystemTypes.Supervision; }
        }

        /// <summary>
        /// ctor
        /// </summary>
        public SupervisionSystem(ScriptEngineADONET parentScriptEngine)
        {
            this._parentScriptEngine = parentScriptEngine;

            // Localized texts come from the supervision resources for the project's LCID;
            // captions, node texts and new-item names below are all read from here.
            this._resTexts = new ResourceHelper("Resources.Supervision", this._parentScriptEngine.ProjectInfo.LCID);

            this._systemRoot = new RootNode(this.SystemType, this._resTexts.GetText("MainNode"), ROOTNODE_KEY);

            // The root shows the closed symbol and switches to the open one when selected.
            this._systemRoot.Symbol = "SupervisionSystem closed";
            this._systemRoot.SymbolSelected = "SupervisionSystem open";
        }

        public override void InitializeGroups()
        {
            // Loading runs once; later calls return at once while _initialized is set.
            if (this._initialized)
            {
                return;
            }

            // Each operation in this class starts with Reset before setting its own parameters and
            // running its script.
            this._parentScriptEngine.Reset();

            Node node;
            ConfigurationDictionary parameterConfiguration;

            #region Supervision groups

            // DefinitionNode "Supervision"
            node = new Node(SystemTypes.Supervision, NodeTypes.Supervision, this._resTexts.GetText("DefinitionNode.SupervisionGroups"), "SupervisionGroups", ROOTNODE_KEY);
            // Only AddServiceEnabled is set here, not DeleteServiceEnabled, so top-level groups
            // can be created under this node.
            node.Symbol = "SupervisionGroup";
            node.Functions = EditFunctions.AddServiceEnabled;
            this._systemRoot.AddSubNode(node);

            // get supervision groups
            string sqlSupervisionGroups = "SELECT TpsvGroups.Name & IIf(TpsvGroups.Name,'.','') & TpsvGroups_1.Name & IIf(TpsvGroups_1.Name,'.','') & TpsvGroups_2.Name & IIf(TpsvGroups_2.Name,'.','') & TpsvGroups_3.Name & IIf(TpsvGroups_3.Name,'.','') & TpsvGroups_4.Name & IIf(TpsvGroups_4.Name,'.','') & TpsvGroups_5.Name & IIf(TpsvGroups_5.Name,'.','') & TpsvGroups_6.Name & IIf(TpsvGroups_6.Name,'.','') & TpsvGroups_7.Name & IIf(TpsvGroups_7.Name,'.','') & TpsvGroups_8.Name AS FullName, TpsvGroups_8.* FROM TpsvGroups AS TpsvGroups_8 LEFT JOIN (TpsvGroups AS TpsvGroups_7 LEFT JOIN (TpsvGroups AS TpsvGroups_6 LEFT JOIN (TpsvGroups AS TpsvGroups_5 LEFT JOIN (TpsvGroups AS TpsvGroups_4 LEFT JOIN (TpsvGroups AS TpsvGroups_3 LEFT JOIN (TpsvGroups AS TpsvGroups_2 LEFT JOIN (TpsvGroups AS TpsvGroups_1 LEFT JOIN TpsvGroups ON TpsvGroups_1.ParentID = TpsvGroups.ID) ON TpsvGroups_2.ParentID = TpsvGroups_1.ID) ON TpsvGroups_3.ParentID = TpsvGroups_2.ID) ON TpsvGroups_4.ParentID = TpsvGroups_3.ID) ON TpsvGroups_5.ParentID = TpsvGroups_4.ID) ON TpsvGroups_6.ParentID = TpsvGroups_5.ID) ON TpsvGroups_7.ParentID = TpsvGroups_6.ID) ON TpsvGroups_8.ParentID = TpsvGroups_7.ID WHERE ((TpsvGroups.ParentID = 0) OR " +
                                        " (TpsvGroups_1.ParentID  = 0 ) OR " +
                                        " (TpsvGroups_2.ParentID  = 0 ) OR " +
                                        " (TpsvGroups_3.ParentID = 0 ) OR " +
                                        " (TpsvGroups_4.ParentID = 0 ) OR " +
                                        " (TpsvGroups_5.ParentID = 0 ) OR " +
                                        " (TpsvGroups_6.ParentID = 0 ) OR " +
                                        " (TpsvGroups_7.ParentID = 0 ) OR " +
                                        " (TpsvGroups_8.ParentID = 0 )) ORDER BY (TpsvGroups.Name & IIf(TpsvGroups.Name,'.','') & TpsvGroups_1.Name & IIf(TpsvGroups_1.Name,'.','') & TpsvGroups_2.Name & IIf(TpsvGroups_2.Name,'.','') & TpsvGroups_3.Name & IIf(TpsvGroups_3.Name,'.','') & TpsvGroups_4.Name & IIf(TpsvGroups_4.Name,'.','') & TpsvGroups_5.Name & IIf(TpsvGroups_5.Name,'.','') & TpsvGroups_6.Name & IIf(TpsvGroups_6.Name,'.','') & TpsvGroups_7.Name & IIf(TpsvGroups_7.Name,'.','') & TpsvGroups_8.Name)";

            // The query above joins TpsvGroups to itself nine times: TpsvGroups_8 is the row
            // returned and the others are its ancestors through ParentID. FullName strings the
            // present ancestor names and the row's own name together with '.'; the WHERE clause
            // keeps a row only if some link of that chain has ParentID 0, so groups deeper than
            // nine levels are not read. Ordering by FullName lists each ancestor before its
            // descendants, because its full name is a prefix of theirs. DATAREADER puts the result
            // into @Data.
            string[] scriptSupervisionGroups = { "DATAREADER | " + sqlSupervisionGroups + " | @Data | @DataStructure" };

            this._parentScriptEngine.Command(scriptSupervisionGroups);

            parameterConfiguration = GetGroupsConfiguration(NodeTypes.SupervisionGroup);

            // The using block disposes the result table once every row has been turned into a
            // node.
            using (DataTable groupsTable = (DataTable)this._parentScriptEngine.GetParameterValue("@Data"))
            {
                foreach (DataRow supervisionGroupRow in groupsTable.Rows)
                {
                    // Depth is the number of '.'-separated parts of FullName: "Plant.Hall.Line"
                    // gives 3. Groups below depth 8 may get children, while a group at depth 8 is
                    // only deletable, which caps the tree at eight levels.
                    int groupLevel = ((string)(supervisionGroupRow["FullName"])).Split(new char[] { '.' }).Length;
                    // A row with ParentID 0 hangs under the "SupervisionGroups" definition node,
                    // and any other row under "SVGroup" plus its ParentID: ID 12 with ParentID 5
                    // becomes "SVGroup12" under "SVGroup5".
                    Node groupNode = CreateSupervisionGroup((string)supervisionGroupRow["Name"], "SVGroup" + supervisionGroupRow["ID"], (int)(supervisionGroupRow["ParentID"]) == 0 ? "SupervisionGroups" : "SVGroup" + supervisionGroupRow["ParentID"], groupLevel < 8 ? EditFunctions.DeleteServiceEnabled | EditFunctions.AddServiceEnabled : EditFunctions.DeleteServiceEnabled, parameterConfiguration);

                    foreach (DataColumn paramColumn in groupsTable.Columns)
                    {
                        // Every column except the computed FullName is kept as a node parameter,
                        // so later code can read DBParameters["ID"] and ["Name"] without another
                        // query.
                        if (paramColumn.ColumnName != "FullName")
                        {
                            groupNode.DBParameters.Add(paramColumn.ColumnName, new DBParameter(supervisionGroupRow[paramColumn.ColumnName]));
                        }
                    }

                    // The plug-in helper adds its flags from the same row to the node's
                    // parameters.
                    this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(groupNode, supervisionGroupRow);

                    this._systemRoot.AddSubNode(groupNode);
                }
            }

            #endregion

            // Set only after every row has been added to the tree.
            this._initialized = true;
        }

        /// <summary>
        /// Inserts one new group in the database under the node keyed parentkey and adds it to the
        /// tree. Returns null and inserts nothing when the parent is neither the definition node
        /// nor a group, when it lacks AddServiceEnabled (a group at depth 8), or when the script
        /// fails.
        /// </summary>
        public override Node AddNode(string parentkey)
        {
            if (!this._initialized)
            {
                this.InitializeGroups();
            }

            // Reset comes after InitializeGroups, which runs its own script and leaves its own
            // parameters behind.
            this._parentScriptEngine.Reset();

            // Getting parent Node
            Node parentNode = this._systemRoot.FlatNodes[parentkey];

            // The new supervision group is at first only a node since it has got no parameters until now
            Node newGroupNode = null;

            if ((parentNode.NodeType == NodeTypes.Supervision || parentNode.NodeType == NodeTypes.SupervisionGroup) && (parentNode.Functions & EditFunctions.AddServiceEnabled) != 0)
            {
                // SQL string for getting all SV group names of the parent group
                string sqlSupervisionGroup = "SELECT Name " +
                                             "FROM TpsvGroups " +
                                             "WHERE ParentID = @ParentID";

                // Script for getting data for 'UPDATENODE' script
                string[] scriptUpdateNodeData = { "DATAREADER | " + sqlSupervisionGroup + " | @PSVGroupNames ",
                                                  "TEMPLATENAME | @PSVGroupNames | Name | " + this._resTexts.GetText("SupervisionGroup.New") + " | @NewName ",
                                                  "SQL | INSERT INTO TpsvGroups (Name, ParentID, Type) VALUES ( '@NewName' , @ParentID , 0 ) | @NewID ",
                                                  "READNODEPARAMETERS | SELECT * FROM TpsvGroups WHERE ID = @NewID  | @NewNodeParameters " };

                // parentNode.Text =/= "Supervision Groups" => newNode ist a child node of a supervision group => ID field != 0
                int newNodeParentID = ((parentNode.NodeType == NodeTypes.Supervision) ? 0 : ((int)(parentNode.DBParameters["ID"].Value)));

                // The four script lines run in order with this value: DATAREADER reads the sibling
                // names into @PSVGroupNames, TEMPLATENAME derives @NewName from those names and
                // the localized new-group text, SQL inserts the row with Type 0 and returns the
                // new ID in @NewID, and READNODEPARAMETERS reads that row back into
                // @NewNodeParameters. @ParentID is 0 for a top-level group and otherwise the
                // parent's ID.
                this._parentScriptEngine.SetParameterValue("@ParentID", newNodeParentID);

                // Only after a successful run are the result parameters read and a node built.
                if (this._parentScriptEngine.Command(scriptUpdateNodeData))
                {
                    string newGroupName = (string)this._parentScriptEngine.GetParameterValue("@NewName");

                    // Calculating new nodes fullname and hierarchical level
                    {
                        // The new node name has to be augmented with its ancestor names
                        Node currentNode = parentNode;

                        // Walks up through FlatNodes and prefixes each ancestor's Name until it
                        // reaches the definition node, so the name has the same shape as FullName
                        // in InitializeGroups: "New group" under "Hall" under "Plant" becomes
                        // "Plant.Hall.New group", which is depth 3 and still gets
                        // AddServiceEnabled.
                        while (currentNode.Key != "SupervisionGroups")
                        {
                            newGroupName = (string)currentNode.DBParameters["Name"].Value + "." + newGroupName;
                            currentNode = this._systemRoot.FlatNodes[currentNode.ParentKey];
                        }
                    }

                    int groupLevel = newGroupName.Split(new char[] { '.' }).Length;

                    // The node text is the plain @NewName, not the dotted path, and the key uses
                    // the inserted row's ID.
                    newGroupNode = CreateSupervisionGroup((string)this._parentScriptEngine.GetParameterValue("@NewName"), "SVGroup" + this._parentScriptEngine.GetParameterValue("@NewID"), parentkey, groupLevel < 8 ? EditFunctions.DeleteServiceEnabled | EditFunctions.AddServiceEnabled : EditFunctions.DeleteServiceEnabled, GetGroupsConfiguration(NodeTypes.SupervisionGroup));

                    // Getting parameters of new node
                    newGroupNode.DBParameters = (DBParameterDictionary)this._parentScriptEngine.GetParameterValue("@NewNodeParameters");

                    // Adding node to the root node
                    this._systemRoot.AddSubNode(newGroupNode);
                }
            }

            // null when no row was inserted; otherwise the new node, carrying the parameters read
            // back from its row.
            return newGroupNode;
        }

        /// <summary>
        /// Deletes a group together with its descendants and their supervisions, raising no node
        /// events. Returns false for any other node type, and also when the script deleting the
        /// group itself fails.
        /// </summary>
        public override bool RemoveNode(string key)
        {
            if (!this._initialized)
            {
                this.InitializeGroups();
            }

            this._parentScriptEngine.Reset();

            Node node = this._systemRoot.FlatNodes[key];

            if (node.NodeType == NodeTypes.SupervisionGroup)
            {
                return RemoveSupervisionGroup(node, false);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a bare group node with the group symbol and the given edit functions; the caller
        /// fills its DBParameters.
        /// </summary>
        private Node CreateSupervisionGroup(string name, string key, string parentKey, EditFunctions functions, ConfigurationDictionary parameterConfiguration)
        {
            Node n = new Node(this.SystemType, NodeTypes.SupervisionGroup, name, key, parentKey);

            n.Symbol = "SupervisionGroup";
            n.Functions = functions;

            return n;
        }

        /// <summary>
        /// Reads the single TpsvGroups row of a group node, found by the ID in its DBParameters,
        /// into an editor table with the group configuration and plug-in flags. Returns null for a
        /// null node, a non-group node or a failed read.
        /// </summary>
        protected override EditorTable GetParameter(Node node)
        {
            this._parentScriptEngine.Reset();

            EditorTable editorTable = null;

            if (node != null)
            {
                ConfigurationDictionary parameterConfiguration = GetGroupsConfiguration(node.NodeType);

                if (node.NodeType == NodeTypes.SupervisionGroup)
                {
                    // SQL string for getting the supervision group
                    string sqlSelect = "SELECT * " +
                                       "FROM TpsvGroups " +
                                       "WHERE ID = @GroupID";
                    // DataReader Command
                    string[] scriptCommand = { "DATAREADER | " + sqlSelect + " | @Data | @DataStructure" };

                    // set group id for select command
                    this._parentScriptEngine.SetParameterValue("@GroupID", node.DBParameters["ID"].Value);

                    // do select command
                    if (this._parentScriptEngine.Command(scriptCommand))
                    {
                        // get data => EditorTable
                        editorTable = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
                        editorTable.Configuration      = parameterConfiguration;

                        // adding PlugIn flags to the node table
                        this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, editorTable, false);

                        editorTable.PropertyObjectTypeName = @"MelveLor.PDB.Development.PropertyPages.PropertyObjects.SupervisionGroupNode";
                        editorTable.Symbol             = "SupervisionGroup";
                        editorTable.Caption            = this._resTexts.GetText("SupervisionGroups.Caption");
                        editorTable.CaptionItems       = this._resTexts.GetText("SupervisionGroup.Caption");
                    }
                }
            }

            if (editorTable != null)
            {
                editorTable.ParentNode = node;

                // Accepting changes marks the freshly read values as unchanged, so only later
                // edits count as changes.
                editorTable.AcceptChanges();
            }

            return editorTable;
        }

        /// <summary>
        /// Writes the first row of parameter back to the group's TpsvGroups row and, when the
        /// stored Name differs from the node text, renames the node and raises AfterNodeUpdated.
        /// Does nothing for null arguments or non-group nodes.
        /// </summary>
        protected override void SetParameter(Node node, EditorTable parameter)
        {
            this._parentScriptEngine.Reset();

            if (node != null && parameter != null)
            {
                if (node.NodeType == NodeTypes.SupervisionGroup)
                {
                    // The plug-in flags are moved into the table's options and the node's
                    // parameters before the row is written.
                    this._parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);

                    this._parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, parameter.Rows[0]);

                    // READSCHEMA runs a query filtered on ID = 0 to get the TpsvGroups column
                    // layout into @Schema; UPDATEPARAMETERROW then writes the @Parameters table
                    // into TpsvGroups using that schema, with ID = $ID as its row filter.
                    string[] scriptCommand = { "READSCHEMA | Select * FROM TpsvGroups WHERE ID = 0 | @Schema ",
                                               "UPDATEPARAMETERROW | @Parameters | TpsvGroups | @Schema | ID | | | ID = $ID "};

                    this._parentScriptEngine.SetParameterValue("@Parameters", parameter);

                    if (this._parentScriptEngine.Command(scriptCommand))
                    {
                        // Runs only after a successful write, so the node text follows the stored
                        // Name.
                        string newItemName = (string)parameter.Rows[0]["Name"];

                        // An unchanged name raises no event.
                        if (node.Text != newItemName)
                        {
                            node.Text = newItemName;

                            this.OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, node.Key));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get supervision group parameter configuration
        /// </summary>
        private ConfigurationDictionary GetGroupsConfiguration(NodeTypes nodeType)
        {
            // A new dictionary on each call; only SupervisionGroup gets entries, and other node
            // types get an empty configuration.
            ConfigurationDictionary parameterConfiguration = new ConfigurationDictionary(this._resTexts);

            if (nodeType == NodeTypes.SupervisionGroup)
            {
                // UniqueDataRow, ID and ParentID are hidden; SetSubGroups copies hidden entries
                // only when they carry a clipboard name, so otherwise these keep the values read
                // from the database.
                parameterConfiguration.AddInvisibleConfigurationEntry("UniqueDataRow");
                parameterConfiguration.AddInvisibleConfigurationEntry("ID");
                parameterConfiguration.AddInvisibleConfigurationEntry("ParentID");

                ConfigurationEntry entry = parameterConfiguration.AddVisibleConfigurationEntry("Name", FieldType.TextboxString, "SupervisionGroup.Parameter.Name");
                // Name is the frozen column, and its rejected inputs come from InvalidInputs for
                // supervision groups.
                entry.FrozenColumnIndex = 1;
                entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DBParameters, SystemTypes.Supervision, nodeType, false, entry.ClipboardName, -1);

                parameterConfiguration.AddVisibleConfigurationEntry("Comment", FieldType.TextboxString, "SupervisionGroup.Parameter.Comment");
                parameterConfiguration.AddVisibleConfigurationEntry("Enabled", FieldType.Checkbox, "SupervisionGroup.Parameter.Enabled");

                entry = parameterConfiguration.AddVisibleConfigurationEntry("Type", FieldType.Combobox, "SupervisionGroup.Parameter.Type");

                // Type is a combo with the values 0, 1 and 2, each labelled by the resource text
                // with the number appended; AddNode inserts new groups with Type 0.
                for (int i = 0; i < 3; i++)
                {
                    entry.EnumerationValues.Add(i, this._resTexts.GetText("SupervisionGroup.Parameter.Type.EnumValue." + i.ToString()));
                }

                // VarDisabled selects a variable as a bit mask, and its bit number is kept in the
                // VarDisabledBitNo column named here.
                entry = parameterConfiguration.AddVisibleConfigurationEntry("VarDisabled", FieldType.BitmaskVariableSelection, "SupervisionGroup.Parameter.VarDisabled");

                entry.BitNumberColumn = "VarDisabledBitNo";
                entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, SystemTypes.Supervision, nodeType, false, entry.ClipboardName);

                parameterConfiguration.AddVisibleConfigurationEntry("VarDisabledBitNo", FieldType.Numeric, "SupervisionGroup.Parameter.VarDisabledBitNo");
            }

            return parameterConfiguration;
        }

        /// <summary>
        /// Get supervision parameter configuration
        /// </summary>
        private ConfigurationDictionary GetElementsConfiguration(Node node)
        {
            // Only group nodes get columns; definition, Supervision and any other node types
            // return an empty configuration.
            ConfigurationDictionary parameterConfiguration = new ConfigurationDictionary(this._resTexts);

            NodeTypes nodeType = node.NodeType;

            switch (nodeType)
            {
                case NodeTypes.DefinitionNode:
                    break;
                case NodeTypes.Supervision:
                    break;
                case NodeTypes.SupervisionGroup:
                    {
                        ConfigurationEntry entry = parameterConfiguration.AddVisibleConfigurationEntry("Name", FieldType.TextboxString, "Supervision.Column.Name");
                        entry.FrozenColumnIndex = 1;
                        // The boolean argument is true here, while GetGroupsConfiguration passes
                        // false for the same lookups.
                        entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DBParameters, node.SystemType, node.NodeType, true, entry.ClipboardName, -1);

                        entry = parameterConfiguration.AddVisibleConfigurationEntry("DefSupervise", FieldType.VariableSelection16Bit, "Supervision.Column.DefSupervise");
                        entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, entry.ClipboardName);


                        entry = parameterConfiguration.AddVisibleConfigurationEntry("VarSet", FieldType.VariableSelection16Bit, "Supervision.Column.VarSet");
                        // VarSet stores its bit number in VarSetBitNo; the other variable columns
                        // have no bit number column.
                        entry.BitNumberColumn = "VarSetBitNo";
                        entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, entry.ClipboardName);

                        parameterConfiguration.AddVisibleConfigurationEntry("VarSetBitNo", FieldType.Numeric, "Supervision.Column.VarSetBitNo");

                        entry = parameterConfiguration.AddVisibleConfigurationEntry("Parameter1", FieldType.VariableSelection16Bit, "Supervision.Column.Parameter1");
                        entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, entry.ClipboardName);

                        entry = parameterConfiguration.AddVisibleConfigurationEntry("Parameter2", FieldType.VariableSelection16Bit, "Supervision.Column.Parameter2");
                        entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, entry.ClipboardName);

                        entry = parameterConfiguration.AddVisibleConfigurationEntry("Parameter3", FieldType.VariableSelection16Bit, "Supervision.Column.Parameter3");
                        entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, entry.ClipboardName);

                        entry = parameterConfiguration.AddVisibleConfigurationEntry("Parameter4", FieldType.VariableSelection16Bit, "Supervision.Column.Parameter4");
                        entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, entry.ClipboardName);

                        entry = parameterConfiguration.AddVisibleConfigurationEntry("Parameter5", FieldType.VariableSelection16Bit, "Supervision.Column.Parameter5");
                        entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, entry.ClipboardName);

                        entry = parameterConfiguration.AddVisibleConfigurationEntry("Parameter6", FieldType.VariableSelection16Bit, "Supervision.Column.Parameter6");
                        entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, entry.ClipboardName);

                        entry = parameterConfiguration.AddVisibleConfigurationEntry("Parameter7", FieldType.VariableSelection16Bit, "Supervision.Column.Parameter7");
                        entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, entry.ClipboardName);

                        parameterConfiguration.AddVisibleConfigurationEntry("Comment", FieldType.TextboxString, "Supervision.Column.Comment");
                        parameterConfiguration.AddVisibleConfigurationEntry("Enabled", FieldType.Checkbox, "Supervision.Column.Enabled");
                        // These columns, Parameter8 among them, stay in the table but are hidden.
                        parameterConfiguration.AddInvisibleConfigurationEntry("UniqueDataRow");
                        parameterConfiguration.AddInvisibleConfigurationEntry("ID");
                        parameterConfiguration.AddInvisibleConfigurationEntry("ParentID");
                        parameterConfiguration.AddInvisibleConfigurationEntry("Parameter8");
                        break;
                    }
                default:
                    break;
            }
            return parameterConfiguration;
        }

        /// <summary>
        /// Lists the direct child groups of the definition node (ParentID 0) or of a group as an
        /// editable table. Returns null when the node lacks AddServiceEnabled, which
        /// InitializeGroups and AddNode leave off at depth 8, and for other node types.
        /// </summary>
        protected override EditorTable GetSubGroups(Node node)
        {
            this._parentScriptEngine.Reset();

            if ((node.Functions & EditFunctions.AddServiceEnabled) == 0)
            {
                return null;
            }

            EditorTable editorTable = null;

            NodeTypes nodeType = node.NodeType;

            switch (nodeType)
            {
                case NodeTypes.Supervision:
                case NodeTypes.SupervisionGroup:
                    {
                        // The parent ID is an int and is concatenated straight into the SQL text;
                        // the rows come ordered by ID.
                        int parentId = (node.NodeType == NodeTypes.Supervision ? 0 : (int)(node.DBParameters["ID"].Value));
                        // SQL string for getting all supervision groups of designated parent
                        string sqlSelect = "SELECT * " +
                                           "FROM TpsvGroups " +
                                           "WHERE ParentID = " + parentId + " ORDER BY TpsvGroups.ID";
                        // Script for getting data
                        string[] scriptData = { "DATAREADER | " + sqlSelect + " | @Data |  @DataStructure"};

                        this._parentScriptEngine.Command(scriptData);

                        editorTable = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
                        // No two siblings may share a Name in the editor table.
                        editorTable.Columns["Name"].Unique = true;

                        // Defaults fill the rows a user adds: enabled, Type 0, no disable
                        // variable, bit 0.
                        editorTable.Columns["Comment"].DefaultValue = "";
                        editorTable.Columns["Enabled"].DefaultValue = true;
                        editorTable.Columns["Type"].DefaultValue = 0;
                        editorTable.Columns["VarDisabled"].DefaultValue = "";
                        editorTable.Columns["VarDisabledBitNo"].DefaultValue = 0;

                        editorTable.Configuration = GetGroupsConfiguration(NodeTypes.SupervisionGroup);

                        this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, editorTable, false);

                        editorTable.Functions              = EditFunctions.DeleteServiceEnabled | EditFunctions.AddServiceEnabled;
                        editorTable.PropertyObjectTypeName = @"MelveLor.PDB.Development.PropertyPages.PropertyObjects.SupervisionGroupNode";
                        editorTable.Symbol                 = "SupervisionGroup";
                        editorTable.Caption                = this._resTexts.GetText("SupervisionGroups.Caption");
                        editorTable.CaptionItems           = this._resTexts.GetText("SupervisionGroup.Caption");

                        // The add-row service names new rows from the localized new-group text,
                        // using the Name column.
                        editorTable.CreateAddRowService(this._resTexts.GetText("SupervisionGroup.New"), "Name");
                        break;
                    }
                default:
                    break;
            }

            if (editorTable != null)
            {
                editorTable.ParentNode = node;
                editorTable.AcceptChanges();
            }

            return editorTable;
        }

        /// <summary>
        /// Getting supervisions tables
        /// </summary>
        protected override EditorTable GetElements(Node node)
        {
            this._parentScriptEngine.Reset();

            EditorTable editorTable = null;

            NodeTypes nodeType = node.NodeType;

            switch (nodeType)
            {
                case NodeTypes.DefinitionNode:
                    break;
                case NodeTypes.Supervision:
                    break;
                case NodeTypes.SupervisionGroup:
                    {
                        // SQL string for getting all supervisions of the group
                        string sqlSelect = "SELECT * " +
                                           "FROM TpsvSupervisions " +
                                           "WHERE ParentID = " + node.DBParameters["ID"].Value + " ORDER BY TpsvSupervisions.ID";
                        // Script for getting data
                        string[] scriptData = { "DATAREADER | " + sqlSelect + " | @Data " };

                        // Reads every supervision whose ParentID is the group's ID, ordered by ID;
                        // definition, Supervision and other node types yield null.
                        this._parentScriptEngine.Command(scriptData);

                        editorTable = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
                        editorTable.Columns["Name"].Unique = true;

                        // New rows default to this group's ID as ParentID; SetElements also sets
                        // ParentID to @GroupID on insert and update.
                        editorTable.Columns["ParentID"].DefaultValue = node.DBParameters["ID"].Value;
                        editorTable.Columns["Enabled"].DefaultValue = true;
                        editorTable.Columns["VarSetBitNo"].DefaultValue = 0;

                        ConfigurationDictionary parameterConfiguration = GetElementsConfiguration(node);
                        editorTable.Configuration = parameterConfiguration;

                        // The boolean argument is true for this supervision table and false for
                        // the group tables.
                        this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, editorTable, true);

                        editorTable.Functions              = EditFunctions.DeleteServiceEnabled | EditFunctions.AddServiceEnabled;
                        editorTable.PropertyObjectTypeName = @"MelveLor.PDB.Development.PropertyPages.PropertyObjects.SupervisionDataRowObject";
                        editorTable.Symbol                 = "SupervisionLimits";
                        editorTable.Caption                = this._resTexts.GetText("Supervisions.Caption");
                        editorTable.CaptionItems           = this._resTexts.GetText("Supervision.Caption");

                        editorTable.CreateAddRowService(this._resTexts.GetText("Supervision.New"), "Name");
                        break;
                    }
                default:
                    break;
            }

            if (editorTable != null)
            {
                editorTable.ParentNode = node;
                editorTable.AcceptChanges();
            }

            return editorTable;
        }

        /// <summary>
        /// Applies the edits pending in groups for the definition node or a group node: deleted
        /// rows remove groups recursively with events, modified rows update the stored group, and
        /// added rows insert a new group and then write the entered values. Nothing happens for
        /// other node types or a null table.
        /// </summary>
        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            this._parentScriptEngine.Reset();

            if (groups != null)
            {
                switch (node.NodeType)
                {
                    case NodeTypes.Supervision:
                    case NodeTypes.SupervisionGroup:
                        {
                            // GetChanges returns a copy holding only the changed rows, or null
                            // when there are none, so values needed in groups are written back
                            // into it explicitly; groups.AcceptChanges at the end clears the
                            // pending states, so the same edits are not applied twice.
                            DataTable changes = groups.GetChanges();
                            // has editor any changes?
                            if (changes != null)
                            {
                                // process all changes
                                foreach (DataRow row in changes.Rows)
                                {
                                    switch (row.RowState)
                                    {
                                        case DataRowState.Deleted:
                                            {
                                                // The current values of a deleted row can't be read,
                                                // so the ID comes from its Original version.
                                                Node supervisionNode = this._systemRoot.FlatNodes["SVGroup" + row["ID", DataRowVersion.Original]];

                                                // With events on, BeforeNodeDeleted fires for each
                                                // removed group, deepest first.
                                                RemoveSupervisionGroup(supervisionNode, true);
                                                break;
                                            }
                                        case DataRowState.Modified:
                                            {
                                                Node groupNode = this._systemRoot.FlatNodes["SVGroup" + row["ID"]];

                                                // The stored row is read again, so that columns not
                                                // copied below keep their database values.
                                                EditorTable table = this.GetParameter(groupNode);

                                                DataRow updateRow = table.Rows[0];

                                                foreach (DataColumn dataColumn in changes.Columns)
                                                {
                                                    string columnName = dataColumn.ColumnName;
                                                    ConfigurationEntry configurationEntry = table.Configuration[columnName];

                                                    // Copied are columns without configuration, visible
                                                    // ones, those with a clipboard name, ParamNames and
                                                    // PlugInOptions; hidden entries without a clipboard
                                                    // name keep the values just read.
                                                    if (configurationEntry == null || configurationEntry.Visible || columnName == "ParamNames" || configurationEntry.ClipboardName != null || columnName == "PlugInOptions")
                                                    {
                                                        updateRow[columnName] = row[dataColumn];
                                                    }
                                                }

                                                // SetParameter writes the row and renames the node
                                                // if Name changed.
                                                this.SetParameter(groupNode, table);

                                                this.OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, groupNode.Key));

                                                break;
                                            }
                                        case DataRowState.Added:
                                            {
                                                // AddNode inserts a row under this node with a
                                                // generated template name and returns the new node;
                                                // the user's Name and other values are written over
                                                // it below.
                                                Node groupNode = this.AddNode(node.Key);

                                                EditorTable table = this.GetParameter(groupNode);

                                                DataRow updateRow = table.Rows[0];

                                                foreach (DataColumn dataColumn in changes.Columns)
                                                {
                                                    string columnName = dataColumn.ColumnName;

                                                    // The new database ID is written into the matching
                                                    // row of groups itself, found by its UniqueDataRow
                                                    // value; Rows.Find needs groups to have a primary
                                                    // key and throws without one.
                                                    if (columnName == "ID")
                                                    {
                                                        int uniqueDataRow = (int)(row["UniqueDataRow"]);
                                                        groups.Rows.Find(uniqueDataRow)["ID"] = updateRow["ID"];
                                                    }

                                                    ConfigurationEntry configurationEntry = table.Configuration[columnName];

                                                    if (configurationEntry == null || configurationEntry.Visible || columnName == "ParamNames" || configurationEntry.ClipboardName != null || columnName == "PlugInOptions")
                                                    {
                                                        updateRow[columnName] = row[dataColumn];
                                                    }
                                                }

                                                this.SetParameter(groupNode, table);

                                                // AfterNodeAdded fires only after the entered values
                                                // are stored.
                                                this.OnAfterNodeAdded(new NodeEventArgs(this.SystemType, groupNode.Key));
                                                break;
                                            }
                                    }
                                }
                            }

                            // accept changes
                            groups.AcceptChanges();
                        }
                        break;
                }
            }
        }

        private bool RemoveSupervisionGroup(Node supervisionNode, bool withEvent)
        {
            if (supervisionNode != null)
            {
                // Counting down keeps the remaining indices valid if removing a child shrinks
                // Children, and deletes the subtree depth-first.
                for (int i = supervisionNode.Children.Count - 1; i >= 0; i--)
                {
                    RemoveSupervisionGroup(supervisionNode.Children[i], withEvent);
                }

                // SQL string for deleting all supervisions from current SV gruop
                string sqlDeleteSupervisions = "DELETE * " +
                                               "FROM TpsvSupervisions " +
                                               "WHERE ParentID = @GroupID ";

                // SQL string for deleting current supervision group
                string sqlDeleteSupervisionGroup = "DELETE * " +
                                                   "FROM TpsvGroups " +
                                                   "WHERE ID = @GroupID ";


                // The group row is deleted first, then its supervisions; both statements read
                // @GroupID, which is set just below before Command runs them in order.
                string[] scriptData = { "SQL | " + sqlDeleteSupervisionGroup + " | NULL-Transact ", "SQL | " + sqlDeleteSupervisions + " | NULL-Transact " };

                this._parentScriptEngine.SetParameterValue("@GroupID", supervisionNode.DBParameters["ID"].Value);

                // Returns true only when this group's own script succeeds, and false for a null
                // node or a failed script.
                if (this._parentScriptEngine.Command(scriptData))
                {
                    if (withEvent)
                    {
                        // The event fires while the node is still in the tree, so it can still be
                        // found by its key.
                        this.OnBeforeNodeDeleted(new NodeEventArgs(this.SystemType, supervisionNode.Key));
                    }

                    this._systemRoot.RemoveSubNode(supervisionNode.Key);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Setting supervision
        /// </summary>
        protected override void SetElements(Node node, EditorTable elements)
        {
            this._parentScriptEngine.Reset();

            // Only group nodes have supervisions; other nodes and a null table are ignored.
            if (elements != null && node.NodeType == NodeTypes.SupervisionGroup)
            {
                this._parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);

                // The data page carries one script per row state: added rows are inserted with
                // ParentID set to @GroupID and get their new ID written back into the row,
                // modified rows are updated with the same ParentID, and deleted rows are removed
                // by ID.
                ScriptDataTable dataPage = new ScriptDataTable();

                dataPage.ScriptAddNew    = new string[] {"INSERTROW | TpsvSupervisions | @Schema | @ID | ID | ParentID | @GroupID ",
                                                          "SETROWVALUE | ID | @ID " };

                dataPage.ScriptUpdate = new string[] { "UPDATEROW | TpsvSupervisions | @Schema | ID | ParentID | @GroupID | ID = $ID"};

                dataPage.ScriptDelete = new string[] { "DELETEROW | TpsvSupervisions | ID = $ID " };

                dataPage.Table = elements;

                // adding a parameter
                this._parentScriptEngine.SetParameterValue("@DataPage", dataPage);

                // @DataPage and @GroupID must be set before Command, which reads the schema into
                // @Schema first and then runs the page scripts that use it.
                this._parentScriptEngine.SetParameterValue("@GroupID", node.DBParameters["ID"].Value);

                // schema script
                string[] scriptSchema = { "READSCHEMA | Select * FROM TpsvSupervisions WHERE ID = 0 | @Schema ",
                                          "DATAPAGESCRIPT | @DataPage" };

                this._parentScriptEngine.Command(scriptSchema);
            }
        }
    }
}
