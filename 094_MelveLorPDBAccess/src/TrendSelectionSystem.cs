/*
 * Presents trend archives as a read-only selection tree and lists the trend names of a chosen
 * archive. InitializeGroups resets the shared script engine, queries TchrArchives and puts one
 * selectable node per row under a fresh root, copying every column of the row into that node's
 * DBParameters. GetElements later reads the "ID" parameter of such a node to query TchrTrends for
 * that archive, and returns the rows with a configuration that shows only Name. InitializeGroups
 * must therefore run before GetElements receives an archive node; adding, removing and editing do
 * nothing.
 */
using System.Data;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access
{
    internal class TrendSelectionSystem : SystemBase, ISystem
    {
        #region  Private Konstanten 
        private const string ROOTNODE_KEY = "MainTrendSelection";
        #endregion

        #region Private Variablen
        /// <summary>
        /// Engine that runs every query here; each querying method calls Reset first, sends a
        /// one-element command array and reads the result back by its parameter name.
        /// </summary>
        private ScriptEngineADONET _parentScriptEngine = null;
        #endregion


        #region  Konstruktoren

        public override SystemTypes SystemType
        {
            get { return SystemTypes.TRENDSELECTION; }
        }

        public override bool IsVisible
        {
            get { return false; }
        }

        public TrendSelectionSystem(ScriptEngineADONET parentScriptEngine)
        {
            _parentScriptEngine = parentScriptEngine;
            // Texts come from the "Resources.Trend" set in the project's LCID and are passed to
            // each ConfigurationDictionary built here.
            _resTexts = new ResourceHelper("Resources.Trend", _parentScriptEngine.ProjectInfo.LCID);
            _systemRoot = new RootNode(SystemType, "TrendSelectionSystem", ROOTNODE_KEY);
        }

        #endregion

        #region populate Tree
        public override void InitializeGroups()
        {
            _parentScriptEngine.Reset();

            // Repeated calls rebuild rather than append: the old root's flat list is emptied and a
            // new root replaces it, so no archive appears twice.
            if(_systemRoot != null) _systemRoot.FlatNodes.Clear();
            _systemRoot = new RootNode(SystemType, "TrendSelectionSystem", ROOTNODE_KEY);

            string command = "SELECT Name, ID FROM TchrArchives ";

            string[] commands = new string[1];
            // The command has three "|"-separated parts: a mode, the SQL text and the parameter
            // name under which the result is fetched just below.
            commands[0] = "DATAREADER | " + command + " | @Archives ";
            _parentScriptEngine.Command(commands);

            using (DataTable types = (DataTable)_parentScriptEngine.GetParameterValue("@Archives"))
            {
                foreach (DataRow row in types.Rows)
                {
                    // The key is "ArchiveSelection" plus the archive ID, so ID 7 gives
                    // "ArchiveSelection7"; a DBNull Name would make the string cast throw.
                    Node theNode = new Node(SystemType, NodeTypes.ARCHIVESELECTION_NODE, (string)row["Name"], "ArchiveSelection" + row["ID"]?.ToString(), ROOTNODE_KEY);
                    theNode.Symbol = "TrendTrend";
                    theNode.Functions = EditFunctions.SelectNode;

                    // Datenbankfelder als DBParameter an Node hängen
                    foreach (DataColumn col in types.Columns)
                        theNode.DBParameters.Add(col.ColumnName, new DBParameter(row[col.ColumnName]));

                    // Node in Tree einhängen
                    _systemRoot.AddSubNode(theNode);
                }
            }
        }
        #endregion

        #region Elementebene
        private ConfigurationDictionary GetElementsConfiguration(Node node)
        {
            ConfigurationDictionary theConfiguration = new ConfigurationDictionary(_resTexts);

            switch (node.NodeType)
            {
                case NodeTypes.ROOT_NODE:
                    break;

                case NodeTypes.ARCHIVESELECTION_NODE:
                    theConfiguration.AddVisibleConfigurationEntry("Name", FieldType.TEXT, "Trend.Column.Name");
                    theConfiguration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    break;

                default:
                    break;
            }
            return theConfiguration;
        }

        protected override EditorTable GetElements(Node node)
        {
            _parentScriptEngine.Reset();
            EditorTable theEditorTable = null;

            switch (node.NodeType)
            {
                case NodeTypes.ARCHIVESELECTION_NODE:
                    // The ID comes from the DBParameters copied from the TchrArchives row in
                    // InitializeGroups, so only nodes built there carry it.
                    string command = "SELECT Name FROM TchrTrends WHERE ArchiveID = " + node.DBParameters["ID"].Value?.ToString();
                    
                    string[] commands = new string[1];
                    commands[0] = "DATAREADER | " + command + " | @Data ";
                    _parentScriptEngine.Command(commands);

                    EditorTable data = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");
                    // Flags Name as unique in the returned table.
                    data.Columns["Name"].Unique = true;

                    ConfigurationDictionary elementsConfiguration = GetElementsConfiguration(node);

                    theEditorTable = data;
                    theEditorTable.Configuration = elementsConfiguration;
                    theEditorTable.Functions = EditFunctions.SelectNode;
                    break;

                default:
                    break;
            }
            // Stays null for every node type except an archive node, including the root.
            return theEditorTable;
        }

        /// <summary>
        /// The tree is fixed by the archive query, so no node can be added or removed.
        /// </summary>
        public override Node AddNode(string parentkey)
        {
            return null;
        }

        public override bool RemoveNode(string key)
        {
            return false;
        }
        #endregion

        #region Parameter
        /// <summary>
        /// Archive and root nodes expose no parameter table.
        /// </summary>
        protected override EditorTable GetParameter(Node node)
        {
            return null;
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
        }
        #endregion

        #region Untergruppenebene
        private ConfigurationDictionary GetGroupsConfiguration(Node node)
        {
            return null;
        }

        /// <summary>
        /// No subgroup level exists; the tree is only the root plus archive nodes.
        /// </summary>
        protected override EditorTable GetSubGroups(Node node)
        {
            return null;
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
        }
        #endregion

        #region Tabelle füllen/editieren

        protected override void SetElements(Node node, EditorTable elements)
        {
            // TrendSelectionSystem ist readonly
        }

        #endregion
    }
}
