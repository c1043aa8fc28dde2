/*
 * Two hidden selection systems read alarm data from the project database through the shared script
 * engine. The first lists message classes as a flat, multi-selectable element table. The second
 * builds a tree of alarm groups from the groups' parent links. Both take their localized texts and
 * root node from the engine's project info at construction. Every query goes through the engine in
 * the same order: reset it, send a DATAREADER command that names the @Data output parameter, then
 * read that parameter back. Neither system supports adding or removing nodes or editing
 * parameters; those overrides return null or false, or do nothing.
 */
using System;
using System.Data.OleDb;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using MelveLor.Development.Services;

namespace MelveLor.PDB.Access
{
    #region class AlarmClassesSelectionSystem
    /// <summary>
    /// Read-only selection of message classes, served only as element tables; InitializeGroups does
    /// nothing, so no group nodes are added under the root.
    /// </summary>
    internal class AlarmClassesSelectionSystem : SystemBase, ISystem
    {
        #region Private Constants

        private const string ROOTNODE_KEY = "MainAlarmClassesSelection";

        #endregion

        #region Private Variables

        private ScriptEngineADONET _parentScriptEngine;

        #endregion

        #region Constructor
        
        public AlarmClassesSelectionSystem(ScriptEngineADONET parentScriptEngine)
        {
            this._parentScriptEngine = parentScriptEngine;

            // Texts are looked up in the alarm resource set using the project's LCID. SystemType
            // is read here, so the root node is tagged AlarmClassesSelection and keyed by
            // ROOTNODE_KEY.
            this._resTexts = new ResourceHelper("Resources.Alarm", this._parentScriptEngine.ProjectInfo.LCID);
            this._systemRoot = new RootNode(this.SystemType, "AlarmClassesSelectionSystem", ROOTNODE_KEY);
        }

        #endregion

        #region System methods
        public override SystemTypes SystemType
        {
            get { return SystemTypes.AlarmClassesSelection; }
        }

        public override bool IsVisible
        {
            get { return false; }
        }
        #endregion

        #region Public Methods

        public override void InitializeGroups()
        {
        }

        public override Node AddNode(string parentkey)
        {
            return null;
        }

        public override bool RemoveNode(string key)
        {
            return false;
        }

        protected override EditorTable GetParameter(Node node)
        {
            return null;
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
        }

        /// <summary>
        /// Describes the element table's columns. For a message class element, Name is shown with a
        /// localized header and UniqueDataRow is kept but hidden. For any other node type the
        /// dictionary stays empty.
        /// </summary>
        private ConfigurationDictionary GetElementsConfiguration(Node node)
        {
            ConfigurationDictionary dic = new ConfigurationDictionary(this._resTexts);

            if (node.NodeType == NodeTypes.AlarmClassElement)
            {
                dic.AddVisibleConfigurationEntry("Name", FieldType.String, "MessageClass.Column.Name");
                dic.AddInvisibleConfigurationEntry("UniqueDataRow");
            }

            return dic;
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            this._parentScriptEngine.Reset();

            NodeTypes nodeType = node.NodeType;

            return null;
        }

        protected override EditorTable GetElements(Node node)
        {
            this._parentScriptEngine.Reset();

            EditorTable transformedTable = null;

            // Only an AlarmClassElement node yields a table; every other node type gets null.
            if (node.NodeType == NodeTypes.AlarmClassElement)
            {
                string sSQL;
                string[] strCmd;

                // The engine command is one pipe-separated string holding the reader keyword, the
                // SQL and the parameter that receives the result table, which is read back from
                // @Data right after.
                sSQL = @"SELECT ID, Name FROM TalaMessageClasses";
                strCmd = new string[] { "DATAREADER | " + sSQL + " | @Data " }; ;
                this._parentScriptEngine.Command(strCmd);

                // Marking Name unique adds a DataTable constraint, so an edit or new row that
                // repeats an existing class name raises a ConstraintException. If the query
                // already returns two classes with the same name, setting it throws here.
                EditorTable table = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
                ((System.Data.DataTable)table).Columns["Name"].Unique = true;
                ConfigurationDictionary dic = this.GetElementsConfiguration(node);

                // The engine's own table is returned, with the column configuration and
                // MultiSelection attached, so several classes can be picked at once.
                transformedTable = table;
                transformedTable.Configuration = dic;
                transformedTable.Functions = EditFunctions.MultiSelection;
            }

            return transformedTable;
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            if (groups != null)
            {
                NodeTypes nType = node.NodeType;
            }
        }

        protected override void SetElements(Node node, EditorTable elements)
        {
        }
        #endregion
    }
    #endregion

    #region class AlarmGroupsSelectionSystem
    /// <summary>
    /// Selection tree of alarm groups. Unlike the class system, it fills the root in
    /// InitializeGroups and offers no element or sub-group tables.
    /// </summary>
    internal class AlarmGroupsSelectionSystem : SystemBase, ISystem
    {
        #region Private Constants

        private const string ROOTNODE_KEY = "MainAlarmGroupsSelection";

        #endregion

        #region Private Variables

        private ScriptEngineADONET _parentScriptEngine;

        #endregion

        #region Constructor
        
        public AlarmGroupsSelectionSystem(ScriptEngineADONET parentScriptEngine)
        {
            this._parentScriptEngine = parentScriptEngine;

            this._resTexts = new ResourceHelper("Resources.Alarm", this._parentScriptEngine.ProjectInfo.LCID);
            this._systemRoot = new RootNode(this.SystemType, "AlarmGroupsSelectionSystem", ROOTNODE_KEY);
        }

        #endregion

        #region System methods
        public override SystemTypes SystemType
        {
            get { return SystemTypes.AlarmGroupsSelection; }
        }

        public override bool IsVisible
        {
            get { return false; }
        }
        #endregion

        #region Public Methods

        public override void InitializeGroups()
        {
            // Rebuilds the tree from scratch. The root's flat list and children are emptied, and
            // the root is re-added as the first flat node before any group is inserted, so
            // repeated calls do not pile up nodes.
            this._parentScriptEngine.Reset();
            
            if (this._systemRoot != null)
            {
                this._systemRoot.FlatNodes.Clear();
                this._systemRoot.Children.Clear();

                this._systemRoot.FlatNodes.Add(this._systemRoot);
            }

            // ------
            string sSQL = "SELECT TalaGroups.Name, TalaGroups.ID, TalaGroups.ParentID "

                 + " FROM (((((((TalaGroups " 
                 + " LEFT JOIN TalaGroups AS TalaGroups_7 ON TalaGroups.ParentID = TalaGroups_7.ID) "
                 + " LEFT JOIN TalaGroups AS TalaGroups_6 ON TalaGroups_7.ParentID = TalaGroups_6.ID) " 
                 + " LEFT JOIN TalaGroups AS TalaGroups_5 ON TalaGroups_6.ParentID = TalaGroups_5.ID) "
                 + " LEFT JOIN TalaGroups AS TalaGroups_4 ON TalaGroups_5.ParentID = TalaGroups_4.ID) "
                 + " LEFT JOIN TalaGroups AS TalaGroups_3 ON TalaGroups_4.ParentID = TalaGroups_3.ID) "
                 + " LEFT JOIN TalaGroups AS TalaGroups_2 ON TalaGroups_3.ParentID = TalaGroups_2.ID) "
                 + " LEFT JOIN TalaGroups AS TalaGroups_1 ON TalaGroups_2.ParentID = TalaGroups_1.ID) "
                 + " LEFT JOIN TidxTexts ON TalaGroups.TextID = TidxTexts.ID "
                 + " ORDER BY TalaGroups_1.Name & IIf(TalaGroups_1.Name,'.','') & TalaGroups_2.Name & IIf(TalaGroups_2.Name,'.','') & TalaGroups_3.Name & IIf(TalaGroups_3.Name,'.','') & TalaGroups_4.Name & IIf(TalaGroups_4.Name,'.','') & TalaGroups_5.Name & IIf(TalaGroups_5.Name,'.','') & TalaGroups_6.Name & IIf(TalaGroups_6.Name,'.','') & TalaGroups_7.Name & IIf(TalaGroups_7.Name,'.','') & TalaGroups.Name";

            // The query follows ParentID through seven self-joins to reach up to seven ancestors.
            // It orders rows by those ancestors' names, from the farthest level down to the
            // parent, followed by the group's own name.
            string[] strCmd = new string[] { "DATAREADER | " + sSQL + " | @Data " };
            this._parentScriptEngine.Command(strCmd);

            // The result table is disposed once every row has been turned into a node.
            using (System.Data.DataTable table = (System.Data.DataTable)this._parentScriptEngine.GetParameterValue("@Data"))
            {
                foreach (System.Data.DataRow dataRow in table.Rows)
                {
                    // Every group node gets the same symbol and MultiSelection, so any group in
                    // the tree can be picked together with others.
                    string symbol = "AlarmGroup";
                    EditFunctions functions = EditFunctions.MultiSelection;

                    // Keys are the prefix plus the database ID. A ParentID of 0 hangs the group
                    // under the root. For example, ID 12 with ParentID 5 becomes
                    // AlarmGroupsSelection12 under AlarmGroupsSelection5, while ID 5 with ParentID
                    // 0 sits under MainAlarmGroupsSelection.
                    Node subNode = new Node(SystemType, NodeTypes.AlarmGroup, (string)dataRow["Name"], "AlarmGroupsSelection" + dataRow["ID"], ((int)dataRow["ParentID"] == 0 ? ROOTNODE_KEY : "AlarmGroupsSelection" + dataRow["ParentID"]));
                    subNode.Symbol = symbol;
                    subNode.Functions = functions;

                    this._systemRoot.AddSubNode(subNode);
                }
            }
        } // InitializeGroups

        public override Node AddNode(string parentkey)
        {
            return null;
        }

        public override bool RemoveNode(string key)
        {
            return false;
        }

        protected override EditorTable GetParameter(Node node)
        {
            return null;
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
        }


        protected override EditorTable GetSubGroups(Node node)
        {
            // This system has no sub-group or element tables; the engine is reset and null is
            // returned for any node.
            this._parentScriptEngine.Reset();

            NodeTypes nodeType = node.NodeType;

            return null;
        }

        protected override EditorTable GetElements(Node node)
        {
            this._parentScriptEngine.Reset();

            NodeTypes nodeType = node.NodeType;

            return null;
        }

        /// <summary>
        /// Incoming sub-group and element edits are accepted and discarded; nothing is written back
        /// to the database.
        /// </summary>
        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            if (groups != null)
            {
                NodeTypes nType = node.NodeType;
            }
        }

        protected override void SetElements(Node node, EditorTable elements)
        {
            if (elements != null)
            {
                NodeTypes nType = node.NodeType;
            }
        }
        #endregion
    }
    #endregion
}
