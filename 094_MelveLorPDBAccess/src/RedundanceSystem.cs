/*
 * Builds a two-branch navigation tree for redundancy settings and moves their data between editor
 * tables and the store through the parent script engine's command scripts. InitializeGroups hangs
 * a configuration node (NodeTypes.Any) and a replication-items node (NodeTypes.Detail) under the
 * root, and the node type then decides which data method acts. GetParameter and SetParameter read
 * and write one configuration table against Red_Server, while GetElements and SetElements load and
 * save rows of the TredReplication table. Each data method resets the engine, binds its tables
 * under named parameters and only then calls Command. Nodes cannot be added or removed, and
 * subgroups are not offered.
 */
using MelveLor.PDB.Helper;
using MelveLor.Development;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access
{
    internal class RedundanceSystem : SystemBase
    {
        #region Constants

        /// <summary>
        /// Name of the replication table, used both by the read query and by the insert, update and
        /// delete scripts in SetElements.
        /// </summary>
        internal const string TredReplication = "TredReplication";
        /// <summary>
        /// Root key, also passed as the parent key of both child nodes.
        /// </summary>
        private const string ROOTNODE_KEY = "MainRedundance";
        #endregion

        #region Specific Members
        /// <summary>
        /// Runs every read and write; its named parameters are shared between calls, which is why
        /// each data method starts with Reset.
        /// </summary>
        private ScriptEngineADONET _parentScriptEngine;
        #endregion

        public RedundanceSystem(ScriptEngineADONET parentScriptEngine)
        {
            _parentScriptEngine = parentScriptEngine;
            // Texts are chosen by the project's LCID and feed node captions and the table layout
            // dictionaries.
            _resTexts = new ResourceHelper("Resources.Redundance", _parentScriptEngine.ProjectInfo.LCID);
            _systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            _systemRoot.Symbol = "RedundancySystem closed";
            _systemRoot.SymbolSelected = "RedundancySystem open";
        }

        public override SystemTypes SystemType => SystemTypes.Redundance;

        public override void InitializeGroups()
        {
            // Stops repeated calls from adding the two child nodes twice; the flag is set only
            // after both are added.
            if (_initialized)
            {
                return;
            }


            // NodeTypes.Any is what routes this node to GetParameter and SetParameter.
            Node configuration = new Node(this.SystemType, NodeTypes.Any, _resTexts.GetText("DefinitionNode.Configuration"), "RedundanceConfiguration", ROOTNODE_KEY);
            configuration.Symbol = "RedundancyConfiguration";
            configuration.Functions = EditFunctions.NoEditing;
            _systemRoot.AddSubNode(configuration);

            // NodeTypes.Detail routes this node to GetElements and SetElements.
            Node replicationItems = new Node(this.SystemType, NodeTypes.Detail, _resTexts.GetText("DefinitionNode.Items"), "RedundanceReplicationItems", ROOTNODE_KEY);
            replicationItems.Symbol = "RedundanceReplicationItems closed";
            replicationItems.SymbolSelected = "RedundanceReplicationItems open";
            // The node itself is not editable; row editing is granted on the table that
            // GetElements returns.
            replicationItems.Functions = EditFunctions.NoEditing;
            _systemRoot.AddSubNode(replicationItems);

            _initialized = true;
        }
        public override Node AddNode(string parentkey)
        {
            return null;
        }

        protected override EditorTable GetParameter(Node node)
        {
            EditorTable parameter = null;
            _parentScriptEngine.Reset();
            if (node.NodeType == NodeTypes.Any)
            {
                // The typed columns and defaults are created before the read, and this same table
                // object is bound as @Parameters and later returned.
                parameter = new EditorTable();
                parameter.Columns.Add("master", typeof(string)).DefaultValue = "";
                parameter.Columns.Add("masterport", typeof(int)).DefaultValue = 4004;
                parameter.Columns.Add("slave", typeof(string)).DefaultValue = "";
                parameter.Columns.Add("slaveport", typeof(int)).DefaultValue = 4004;
                parameter.Columns.Add("idletime", typeof(int)).DefaultValue = 1;
                parameter.Columns.Add("cycletime", typeof(int)).DefaultValue = 100;
                parameter.Columns.Add("masterrequesttimeout", typeof(int)).DefaultValue = 2000;
                parameter.Columns.Add("statetimeout", typeof(int)).DefaultValue = 4000;
                parameter.Columns.Add("noktimeout", typeof(int)).DefaultValue = 1000;
                parameter.Columns.Add("transfertimeout", typeof(int)).DefaultValue = 500;
                parameter.Columns.Add("switchtimeout", typeof(int)).DefaultValue = 10000;
                _parentScriptEngine.SetParameterValue("@Parameters", parameter);
                // If the command fails, the table is still returned, but without Configuration,
                // Symbol, caption or property object type.
                if (_parentScriptEngine.Command(new string[] { "READCONFIGURATIONPARAMETERS | Red_Server | @Parameters " }))
                {
                    parameter.Configuration = new ConfigurationDictionary(_resTexts);
                    parameter.Symbol = "RedundancyConfiguration";
                    parameter.CaptionItems = _resTexts.GetText("DefinitionNode.Configuration.Caption");
                    // Given as a string, so the compiler does not check it against the named
                    // class.
                    parameter.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RedundanceConfigurationNode";
                }
            }
            // Nodes other than the configuration node leave the table null, so null is returned.
            if (parameter != null)
            {
                parameter.ParentNode = node;
            }
            return parameter;
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
            _parentScriptEngine.Reset();
            // A null node or table leaves only the reset done.
            if (node != null && parameter != null)
            {
                _parentScriptEngine.Reset();
                string[] script = null;
                // Only the configuration node has a write script; for other node types script
                // stays null and nothing is sent.
                if (node.NodeType == NodeTypes.Any)
                {
                    script = new string[1] { "WRITECONFIGURATIONPARAMETERS | Red_Server | @Parameters " };
                }
                if (script != null)
                {
                    // The write command refers to the table by this name, so it must be bound
                    // first; the command's result is not checked.
                    _parentScriptEngine.SetParameterValue("@Parameters", parameter);
                    _parentScriptEngine.Command(script);
                }
            }
        }

        protected override EditorTable GetElements(Node node)
        {
            EditorTable table = null;
            _parentScriptEngine.Reset();

            if (node.NodeType == NodeTypes.Detail)
            {
                // Gives "SELECT * FROM TredReplication".
                string script = string.Format("SELECT * FROM {0}", TredReplication);
                string[] parameter = new string[] {
                    "DATAREADER | " + script + " | @Data",
                    };
                // On a failed read null is returned and no parent node is set.
                if (!_parentScriptEngine.Command(parameter))
                {
                    return null;
                }
                // The cast assumes the reader filled @Data, which a successful command does.
                table = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");

                // Two rows cannot share an item name.
                table.Columns["ItemName"].Unique = true;
                ConfigurationDictionary tableLayout = new ConfigurationDictionary(_resTexts);
                // ID stays hidden but must stay in the table, since the update and delete scripts
                // in SetElements match rows on ID = $ID.
                tableLayout.AddInvisibleConfigurationEntry("ID");
                tableLayout.AddInvisibleConfigurationEntry("UniqueDataRow");
                var item = tableLayout.AddVisibleConfigurationEntry("ItemName", FieldType.Text, "Redundance.Column.ItemName");
                item.FrozenColumnIndex = 1;
                // The invalid inputs and the selection filter are looked up by the node's system
                // type, node type and the entry's clipboard name.
                item.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.ClientTag, node.SystemType, node.NodeType, true, item.ClipboardName);
                item.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Intern, node.SystemType, node.NodeType, true, item.ClipboardName );
                table.Configuration = tableLayout;
                // Unlike the NoEditing node, the table allows all edits.
                table.Functions = EditFunctions.All;
                table.Symbol = "RedundanceReplicationItems closed";
                table.Caption = _resTexts.GetText("Item.Caption");
                table.CaptionItems = _resTexts.GetText("Column.ItemName");
                table.CreateAddRowService(_resTexts.GetText("Variable.New"), "ItemName");
            }
            if (table != null)
            {
                table.ParentNode = node;
            }

            return table;
        }
        protected override void SetElements(Node node, EditorTable elements)
        {
            _parentScriptEngine.Reset();
            if (elements != null && node.NodeType == NodeTypes.Detail)
            {

                // New rows are inserted and the returned @ID is written back into the row's ID
                // column; changed and deleted rows are matched on their ID.
                ScriptDataTable one = new ScriptDataTable();
                one.ScriptAddNew = new string[] { $"INSERTROW | {TredReplication} | @Schema | @ID | ID | | ", $"SETROWVALUE | ID | @ID " };
                one.ScriptUpdate = new string[] { $"UPDATEROW | {TredReplication} | @Schema | ID | | | ID = $ID" };
                one.ScriptDelete = new string[] { $"DELETEROW | {TredReplication} | ID = $ID " };
                one.Table = elements;
                _parentScriptEngine.SetParameterValue("@DataPage", one);
                // READSCHEMA fills @Schema, which INSERTROW and UPDATEROW use, so it runs before
                // DATAPAGESCRIPT in the same command list.
                _parentScriptEngine.Command(new string[] {$"READSCHEMA | Select * FROM {TredReplication} WHERE ID = 0 | @Schema ",
                                                      "DATAPAGESCRIPT | @DataPage"});

            }
        }
        protected override EditorTable GetSubGroups(Node node)
        {
            return null;
        }

        /// <summary>
        /// Only the engine reset happens here.
        /// </summary>
        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            _parentScriptEngine.Reset();
        }
        public override bool RemoveNode(string key)
        {
            return false;
        }
    }
}
