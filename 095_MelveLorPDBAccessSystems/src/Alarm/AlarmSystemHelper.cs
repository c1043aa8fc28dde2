/*
 * Routes every request from the database tree editor for the alarm system to a specialised helper,
 * chosen by the NodeType of the node involved. Initialize builds a fixed set of nodes under
 * SystemRoot: configuration, alarm classes, alarm types with numerical and bit-block children, and
 * alarm groups. It then lets the group and type helpers fill their branches. AddNode and
 * RemoveNode look the node up by key in FlatNodes and delegate to a helper, and the parameter,
 * subgroup and item get/set pairs dispatch editor tables the same way. Helpers are created on
 * first use and each receives this instance, through which they reach the shared AlarmSystem and
 * ResourceHelper.
 */
using MelveLor.Development.Services;
using MelveLor.PDB.Access.Systems.Alarm.Helper.Alarm;
using MelveLor.PDB.Access.Systems.Alarm.Helper.AlarmClass;
using MelveLor.PDB.Access.Systems.Alarm.Helper.AlarmGroup;
using MelveLor.PDB.Access.Systems.Alarm.Helper.Configuration;
using MelveLor.PDB.Access.Systems.Alarm.Helper.Types;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access.Systems.Alarm
{
    /// <summary>
    /// Der SystemHelper stellt alle Access-Methoden und notwendigen Hilfsmethoden zur Verfügung,
    /// um das Alarm-System in das Ralderen-Projekt zu implementieren.
    /// </summary>
    internal class AlarmSystemHelper : IDataConnectNode, IDataConnectParameter, IDataConnectSubGroup, IDataConnectItem
    {
        #region private fields

        /// <summary>
        /// The system whose SystemRoot holds the node tree and whose SystemType is stamped on every
        /// node created in Initialize.
        /// </summary>
        private AlarmSystem alarmSystem;
        private ResourceHelper resTexts;

        private AlarmConfigurationHelper alarmConfigurationHelper;

        private AlarmClassHelper alarmClassHelper;

        private AlarmGroupHelper alarmGroupHelper;

        private AlarmHelper alarmHelper;

        /// <summary>
        /// The bit-block and value families each get a type helper and a separate value helper, so
        /// each family keeps its own helper instances.
        /// </summary>
        private AlarmTypeHelper bitBlockAlarmTypeHelper;
        private AlarmTypeValueHelper bitBlockAlarmHelper;

        private AlarmTypeHelper valueAlarmTypeHelper;
        private AlarmTypeValueHelper valueAlarmHelper;
        #endregion private fields

        #region private properties

        /// <summary>
        /// Each helper property creates its helper on first read via the null-coalescing assignment
        /// and returns the cached instance afterwards, so no helper exists until a request needs
        /// it.
        /// </summary>
        private AlarmConfigurationHelper AlarmConfigurationHelper
        { get { return alarmConfigurationHelper ?? (alarmConfigurationHelper = new AlarmConfigurationHelper(this)); } }

        internal AlarmClassHelper AlarmClassHelper
        { get { return alarmClassHelper ?? (alarmClassHelper = new AlarmClassHelper(this)); } }

        private AlarmGroupHelper AlarmGroupHelper
        { get { return alarmGroupHelper ?? (alarmGroupHelper = new AlarmGroupHelper(this)); } }

        private AlarmHelper AlarmHelper
        { get { return alarmHelper ?? (alarmHelper = new AlarmHelper(this)); } }

        /// <summary>
        /// Both type helpers are the same class and differ only in the AlarmTypeMode passed here:
        /// BitBlock for this one, Numrical for ValueAlarmTypeHelper.
        /// </summary>
        internal AlarmTypeHelper BitBlockAlarmTypeHelper
        { get { return bitBlockAlarmTypeHelper ?? (bitBlockAlarmTypeHelper = new AlarmTypeHelper(this, AlarmTypeMode.BitBlock)); } }

        /// <summary>
        /// Created without a mode, like ValueAlarmHelper, so the two value helpers are told apart
        /// only by which node type the item methods route to them.
        /// </summary>
        private AlarmTypeValueHelper BitBlockAlarmHelper
        { get { return bitBlockAlarmHelper ?? (bitBlockAlarmHelper = new AlarmTypeValueHelper(this)); } }

        internal AlarmTypeHelper ValueAlarmTypeHelper
        { get { return valueAlarmTypeHelper ?? (valueAlarmTypeHelper = new AlarmTypeHelper(this, AlarmTypeMode.Numrical)); } }

        private AlarmTypeValueHelper ValueAlarmHelper
        { get { return valueAlarmHelper ?? (valueAlarmHelper = new AlarmTypeValueHelper(this)); } }
        #endregion private properties

        #region constructor
        /// <summary>
        /// Only stores the two references; no helper is built and no node is added until Initialize
        /// or another interface method runs.
        /// </summary>
        internal AlarmSystemHelper(AlarmSystem alarmSystem, ResourceHelper resTexts)
        {
            this.alarmSystem = alarmSystem;
            this.resTexts = resTexts;
        }

        #endregion constructor

        #region internal properties

        internal AlarmSystem AlarmSystem
        { get { return this.alarmSystem; } }


        internal ResourceHelper ResTexts
        { get { return this.resTexts; } }

        #endregion internal properties

        #region IDataConnectNode

        /// <summary>
        /// Die Initialize-Methode fügt dem Baum der Datenbank die benötigten Knoten hinzu.
        /// </summary>
        public void Initialize()
        {
            // The last constructor argument is the parent key: top-level nodes pass "MainAlarm",
            // while the numerical and bit-block nodes pass subNodeAlarmTypes.Key so they sit under
            // the alarm types node.
            Node subNodeAlarmConfiguration = new Node(this.AlarmSystem.SystemType,
                                                        NodeTypes.AlarmConfiguration,
                                                        this.ResTexts.GetText("DefinitionNode.Configuration"),
                                                        "AlarmSystemConfiguration",
                                                        "MainAlarm");

            subNodeAlarmConfiguration.Symbol = "AlarmConfiguration";
            // Edit is the only function offered here, and RemoveNode has no case for
            // AlarmConfiguration.
            subNodeAlarmConfiguration.Functions = EditFunctions.Edit;
            this.AlarmSystem.SystemRoot.AddSubNode(subNodeAlarmConfiguration);

            // The returned table is discarded; the call only runs the configuration helper once at
            // start-up, which also creates it.
            this.AlarmConfigurationHelper.GetParameterForView(subNodeAlarmConfiguration);

            var subNodeAlarmClasses = new Node(this.AlarmSystem.SystemType,
                                                NodeTypes.AlarmClassRootNode,
                                                this.ResTexts.GetText("DefinitionNode.AlarmClasses"),
                                                "AlarmClasses",
                                                "MainAlarm");

            subNodeAlarmClasses.Symbol = "AlarmClasses closed";
            subNodeAlarmClasses.SymbolSelected = "AlarmClasses open";
            this.AlarmSystem.SystemRoot.AddSubNode(subNodeAlarmClasses);

            // Must be built before the two type-family nodes, because their constructors read its
            // Key. It gets no Functions, and AddNode has no case for AlarmTypes, so nothing can be
            // added directly here.
            var subNodeAlarmTypes = new Node(this.AlarmSystem.SystemType,
                                              NodeTypes.AlarmTypes,
                                              this.ResTexts.GetText("DefinitionNode.AlarmTypes"),
                                              "AlarmTypes", "MainAlarm");

            subNodeAlarmTypes.Symbol = "AlarmTypes closed";
            subNodeAlarmTypes.SymbolSelected = "AlarmTypes open";
            this.AlarmSystem.SystemRoot.AddSubNode(subNodeAlarmTypes);

            var subNodeAlarmValueTypes = new Node(this.AlarmSystem.SystemType,
                                              NodeTypes.NumericalAlarmTypes,
                                              this.ResTexts.GetText("DefinitionNode.ValueAlarmTypes"),
                                              "ValueAlarmTypes", subNodeAlarmTypes.Key);

            // Add matches the NumericalAlarmTypes case in AddNode, which creates a new value alarm
            // type below this node.
            subNodeAlarmValueTypes.Functions = EditFunctions.Add;
            subNodeAlarmValueTypes.Symbol = "AlarmTypesValue closed";
            subNodeAlarmValueTypes.SymbolSelected = "AlarmTypesValue open";
            this.AlarmSystem.SystemRoot.AddSubNode(subNodeAlarmValueTypes);


            var subNodeAlarmBitBlockTypes = new Node(this.AlarmSystem.SystemType,
                                          NodeTypes.BitBlockAlarmTypes,
                                          this.ResTexts.GetText("DefinitionNode.BitBlockAlarmTypes"),
                                          "BitBlockAlarmTypes", subNodeAlarmTypes.Key);

            subNodeAlarmBitBlockTypes.Functions = EditFunctions.Add;
            subNodeAlarmBitBlockTypes.Symbol = "AlarmTypesBitBlock closed";
            subNodeAlarmBitBlockTypes.SymbolSelected = "AlarmTypesBitBlock open";
            this.AlarmSystem.SystemRoot.AddSubNode(subNodeAlarmBitBlockTypes);

            var subNodeAlarmGroups = new Node(this.AlarmSystem.SystemType,
                                                NodeTypes.AlarmGroupRootNode,
                                                this.ResTexts.GetText("DefinitionNode.AlarmGroups"),
                                                "AlarmGroups", "MainAlarm");

            subNodeAlarmGroups.Symbol = "AlarmGroups closed";
            subNodeAlarmGroups.SymbolSelected = "AlarmGroups open";
            subNodeAlarmGroups.Functions = EditFunctions.Add;
            this.AlarmSystem.SystemRoot.AddSubNode(subNodeAlarmGroups);

            // Runs only after every node has been added, so the helpers receive nodes that are
            // already registered under SystemRoot. The alarm class node gets no Initialize call;
            // its content is reached only through the item editor table methods.
            this.AlarmGroupHelper.Initialize(subNodeAlarmGroups);
            this.BitBlockAlarmTypeHelper.Initialize(subNodeAlarmBitBlockTypes);
            this.ValueAlarmTypeHelper.Initialize(subNodeAlarmValueTypes);
        }

        /// <summary>
        /// Example: a key whose node has NodeType NumericalAlarmTypes goes to
        /// ValueAlarmTypeHelper.CreateNewViewNode with that node as parent. The group root and an
        /// existing group node are both accepted as parents; any other type, such as
        /// AlarmConfiguration, returns null.
        /// </summary>
        public Node AddNode(string viewNodeParentkey)
        {
            Node viewNodeParent = this.alarmSystem.SystemRoot.FlatNodes[viewNodeParentkey];

            switch (viewNodeParent.NodeType)
            {
                case NodeTypes.AlarmGroupRootNode:
                case NodeTypes.AlarmGroups:
                    return this.AlarmGroupHelper.CreateNewViewNode(viewNodeParent);
                case NodeTypes.BitBlockAlarmTypes:
                    return this.BitBlockAlarmTypeHelper.CreateNewViewNode(viewNodeParent);
                case NodeTypes.NumericalAlarmTypes:
                    return this.ValueAlarmTypeHelper.CreateNewViewNode(viewNodeParent);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Matches the singular node types, which are the individual types created under the plural
        /// container nodes that AddNode handles. The group root and the container nodes fall to the
        /// default branch.
        /// </summary>
        public bool RemoveNode(string viewNodeKey)
        {
            Node viewNode = this.alarmSystem.SystemRoot.FlatNodes[viewNodeKey];

            switch (viewNode.NodeType)
            {
                case NodeTypes.AlarmGroups:
                    return this.AlarmGroupHelper.RemoveViewNode(viewNode);
                case NodeTypes.BitBlockAlarmType:
                    return this.BitBlockAlarmTypeHelper.RemoveViewNode(viewNode);
                case NodeTypes.NumericalAlarmType:
                    return this.ValueAlarmTypeHelper.RemoveViewNode(viewNode);
                default:
                    // Unlike AddNode, an unhandled type is written to the error log with the
                    // current method before false is returned.
                    string msg = string.Format("AlarmSystem.RemoveNode: Unknown NodeType --> NodeType = {0}",
                                                                               viewNode.NodeType.ToString());
                    MelveLor.Development.Services.ErrLog.Log(System.Reflection.MethodInfo.GetCurrentMethod(),
                                                                                           msg, ErrorType.Error);
                    return false;
            }
        }

        #endregion IDataConnectNode

        #region IDataConnectParameter

        /// <summary>
        /// Parameters belong to single entries: the configuration, one group, or one alarm type. A
        /// null node or any container type yields null.
        /// </summary>
        public EditorTable GetParameterEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case NodeTypes.AlarmConfiguration:
                        return this.AlarmConfigurationHelper.GetParameterForView(viewNode);
                    case NodeTypes.AlarmGroups:
                        return this.AlarmGroupHelper.GetParameterForView(viewNode);
                    case NodeTypes.BitBlockAlarmType:
                        return this.BitBlockAlarmTypeHelper.GetParameterForView(viewNode);
                    case NodeTypes.NumericalAlarmType:
                        return this.ValueAlarmTypeHelper.GetParameterForView(viewNode);
                    default:
                        return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Mirrors the get method's cases; a null node or an unhandled type is skipped without
        /// logging or feedback.
        /// </summary>
        public void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {

            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case NodeTypes.AlarmConfiguration:
                        this.AlarmConfigurationHelper.SetParameterFromView(viewNode, editorTable);
                        break;
                    case NodeTypes.AlarmGroups:
                        this.AlarmGroupHelper.SetParameterFromView(viewNode, editorTable);
                        break;
                    case NodeTypes.BitBlockAlarmType:
                        this.BitBlockAlarmTypeHelper.SetParameterFromView(viewNode, editorTable);
                        break;
                    case NodeTypes.NumericalAlarmType:
                        this.ValueAlarmTypeHelper.SetParameterFromView(viewNode, editorTable);
                        break;
                }
            }
        }

        #endregion IDataConnectParameter

        #region IDataConnectSubGroup

        /// <summary>
        /// Subgroup tables belong to container nodes: the group root or a group for groups, and the
        /// plural type nodes for the types of each family.
        /// </summary>
        public EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case NodeTypes.AlarmGroupRootNode:
                    case NodeTypes.AlarmGroups:
                        return this.AlarmGroupHelper.GetGroupsForView(viewNode);
                    case NodeTypes.BitBlockAlarmTypes:
                        return this.BitBlockAlarmTypeHelper.GetGroupsForView(viewNode);
                    case NodeTypes.NumericalAlarmTypes:
                        return this.ValueAlarmTypeHelper.GetGroupsForView(viewNode);
                    default:
                        return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same case set as the get method, so a table read from a node can be written
        /// back to the same helper; other types are ignored.
        /// </summary>
        public void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case NodeTypes.AlarmGroupRootNode:
                    case NodeTypes.AlarmGroups:
                        this.AlarmGroupHelper.SetGroupsFromView(viewNode, editorTable);
                        break;
                    case NodeTypes.BitBlockAlarmTypes:
                        this.BitBlockAlarmTypeHelper.SetGroupsFromView(viewNode, editorTable);
                        break;
                    case NodeTypes.NumericalAlarmTypes:
                        this.ValueAlarmTypeHelper.SetGroupsFromView(viewNode, editorTable);
                        break;
                }
            }
        }

        #endregion IDataConnectSubGroup

        #region IDataConnectItem

        /// <summary>
        /// Items are the entries inside a node: alarms of a group via AlarmHelper, values of one
        /// alarm type via the value helper of its family, and alarm classes as items of the class
        /// root node. AlarmClassRootNode is handled only by this method and its setter.
        /// </summary>
        public EditorTable GetItemEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case NodeTypes.AlarmGroups:
                        return this.AlarmHelper.GetItemsForView(viewNode);
                    case NodeTypes.BitBlockAlarmType:
                        return this.BitBlockAlarmHelper.GetItemsForView(viewNode);
                    case NodeTypes.NumericalAlarmType:
                        return this.ValueAlarmHelper.GetItemsForView(viewNode);
                    case NodeTypes.AlarmClassRootNode:
                        return this.AlarmClassHelper.GetItemsForView(viewNode);
                    default:
                        return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Mirrors the get method's cases so each table goes back to the helper that produced it; a
        /// null node or other types are ignored.
        /// </summary>
        public void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case NodeTypes.AlarmGroups:
                        this.AlarmHelper.SetItemsFromView(viewNode, editorTable);
                        break;
                    case NodeTypes.BitBlockAlarmType:
                        this.BitBlockAlarmHelper.SetItemsFromView(viewNode, editorTable);
                        break;
                    case NodeTypes.NumericalAlarmType:
                        this.ValueAlarmHelper.SetItemsFromView(viewNode, editorTable);
                        break;
                    case NodeTypes.AlarmClassRootNode:
                        this.AlarmClassHelper.SetItemsFromView(viewNode, editorTable);
                        break;
                }
            }
        }

        #endregion IDataConnectItem
    }
}
