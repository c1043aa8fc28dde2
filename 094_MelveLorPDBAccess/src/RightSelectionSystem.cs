/*
 * Supplies a hidden list of right names that can be selected but not edited. Only GetElements does
 * work: for a Group node it reads the Name column of TusrRights into @Data through the script
 * engine, marks names unique and attaches a layout with a visible Name entry and a hidden
 * UniqueDataRow. InitializeGroups adds no nodes, and the other node and save methods return null
 * or false or do nothing.
 */
using MelveLor.PDB.Helper;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access
{
	internal class RightSelectionSystem: SystemBase, ISystem
	{
        #region ISystem Members
        public override SystemTypes SystemType => SystemTypes.TaskScheduler;
        public override bool IsVisible => false;

        #region Constants

        private const string ROOTNODE_KEY = "MainRightSelection";
        #endregion
        #endregion

        #region Specific Members
        /// <summary>
        /// Each query is bound through this engine's named parameters, so GetElements and
        /// GetSubGroups reset it first.
        /// </summary>
        private ScriptEngineADONET _parentScriptEngine;
        #endregion

        public RightSelectionSystem(ScriptEngineADONET parentScriptEngine)
        {
            _parentScriptEngine = parentScriptEngine;
            // The security resources give the caption text for the Name column.
            _resTexts = new ResourceHelper("Resources.Security", _parentScriptEngine.ProjectInfo.LCID);
            // The root caption is a fixed string, not a resource text.
            _systemRoot = new RootNode(this.SystemType, "RightSelectionSystem", ROOTNODE_KEY);
        }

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

        protected override void SetParameter(Node node,EditorTable parameter)
        {
        }

        /// <summary>
        /// Only Group nodes get entries; for any other node type the dictionary stays empty.
        /// </summary>
        private ConfigurationDictionary GetElementsConfiguration(Node node)
        {
            ConfigurationDictionary tableLayout = new ConfigurationDictionary(_resTexts);
            if (node.NodeType == NodeTypes.Group)
            {
                tableLayout.AddVisibleConfigurationEntry("Name", FieldType.Identifier, "Right.Column.Name");
                tableLayout.AddInvisibleConfigurationEntry("UniqueDataRow");
            }
            return tableLayout;
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            _parentScriptEngine.Reset();
            return null;
        }

        protected override EditorTable GetElements(Node node)
        {
            _parentScriptEngine.Reset();
            EditorTable table = null;

            if (node.NodeType == NodeTypes.Group)
            {
                string script = "SELECT Name FROM TusrRights";
                string[] parameter = new string[] {
                    "DATAREADER | " + script + " | @Data ",
                    };
                _parentScriptEngine.Command(parameter);
                //Anzeigetabelle holen
                EditorTable sourceTable = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");

                // Two rows cannot share a right name.
                sourceTable.Columns["Name"].Unique = true;
                var tableLayout = GetElementsConfiguration(node);

                table = sourceTable;
                table.Configuration = tableLayout;
                // Select lets rows be picked, not changed.
                table.Functions = EditFunctions.Select;
            }

            // Null for every node type other than Group.
            return table;
        }

        protected override void SetSubGroups(Node node,EditorTable groups)
        {
        }

        protected override void SetElements(Node node,EditorTable elements)
        {
        }
    }
}
