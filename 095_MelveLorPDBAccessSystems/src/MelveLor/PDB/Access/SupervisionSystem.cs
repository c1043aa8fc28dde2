/*
 * Defines the supervision branch of the project tree. The constructor creates the localized root
 * node keyed MainSupervision and a SupervisionSystemHelper. Unlike the sibling systems,
 * InitializeGroups here only sets the flag, AddNode returns null, and the table overrides return
 * null or do nothing. The private methods describe supervision groups: one builds a group node,
 * and two build the column configurations for the group parameter table and the element table.
 * These configurations pair expression columns with bit-number columns and attach item-selection
 * filters and invalid-input lists.
 */
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB.Access.Systems.Supervision;

namespace MelveLor.PDB.Access
{
    internal class SupervisionSystem : SystemBase, ISystem
    {
        #region Constants

        /// <summary>
        /// Private root key; CreateSupervisionGroup takes its parent key as an argument instead of
        /// using this constant.
        /// </summary>
        private const string ROOTNODE_KEY = "MainSupervision";

        #endregion

        #region Fields
        private ProjectEngine projectEngine;
        private MelveLor.PDB.Access.Systems.Supervision.SupervisionSystemHelper supervisionSystemHelper;
        #endregion

        #region Constructor
        /// <summary>
        /// initializes a new instance of the SupervisionSystem class
        /// </summary>
        /// <param name="projectEngine"></param>
        public SupervisionSystem(ProjectEngine projectEngine)
        {
            this.projectEngine = projectEngine;
            // Texts are loaded for the project's LCID; the root caption and both configuration
            // dictionaries read from _resTexts.
            _resTexts = new MelveLor.PDB.Helper.ResourceHelper(@"Resources.Supervision", this.projectEngine.ProjectInfo.LCID);

            // SystemType is safe to call in the constructor because the override returns a
            // constant.
            _systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            _systemRoot.Symbol = (string)@"SupervisionSystem closed";
            _systemRoot.SymbolSelected = (string)@"SupervisionSystem open";
            // Created after _resTexts is set, since the helper receives that reference.
            supervisionSystemHelper = new MelveLor.PDB.Access.Systems.Supervision.SupervisionSystemHelper(this, _resTexts);
        }
        #endregion

        #region Properties
        internal ProjectEngine ProjectEngine
        {
            get { return projectEngine; }
        }
        #endregion

        #region ISystem Members
        public override SystemTypes SystemType
        {
            get { return SystemTypes.Supervision; }
        }


        public override void InitializeGroups()
        {
            // Repeated calls return at once; the first call adds no child nodes, so the root keeps
            // no sub nodes here.
            if (_initialized)
                return;

            _initialized = true;

        } // InitializeGroups

        #region Node Add / Remove


        public override Node AddNode(string parentkey)
        {
            // Returns null for any parent key, so callers get no new node in this branch.
            return null;
        } // AddNode

        public override bool RemoveNode(string key)
        {
            bool blRemoveNode = false;
            // Returns false for every key.
            return blRemoveNode;
        } // RemoveNode

        /// <summary>
        /// Builds a supervision group node under the given parent key, with the given edit
        /// functions and a fixed symbol; it does not attach the node to any parent, which is left
        /// to the caller.
        /// </summary>
        private Node CreateSupervisionGroup(string name, string key, string parentKey, EditFunctions functions, MelveLor.PDB.Collections.ConfigurationDictionary parameterConfiguration)
        {

            // Arguments are system type, node type, caption, key and parent key, in the same order
            // the redundancy nodes use.
            Node supervisionGroupNode = new Node(SystemType, NodeTypes.SupervisionGroup, name, key, parentKey);
            supervisionGroupNode.Symbol = "SupervisionGroup";
            supervisionGroupNode.Functions = functions;
            return supervisionGroupNode;
        } // CreateSupervisionGroup
        #endregion

        #region Tables
        protected override EditorTable GetParameter(Node node)
        {
            return null;
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
        }

        /// <summary>
        /// Builds the column layout of the parameter table for a group node; only SupervisionGroup
        /// gets columns, and any other node type gets an empty dictionary.
        /// </summary>
        private MelveLor.PDB.Collections.ConfigurationDictionary GetGroupsConfiguration(
                                                        NodeTypes nodeType)
        {
            MelveLor.PDB.Collections.ConfigurationDictionary conDict = new MelveLor.PDB.Collections.ConfigurationDictionary(_resTexts);

            if (nodeType == NodeTypes.SupervisionGroup)
            {
                // Identity and row-tracking columns are kept in the data but not shown.
                conDict.AddInvisibleConfigurationEntry("UniqueDataRow");
                conDict.AddInvisibleConfigurationEntry("ID");
                conDict.AddInvisibleConfigurationEntry("ParentID");

                // The visible Name column gets the caption text found under
                // SupervisionGroup.Parameter.Name in the resources.
                MelveLor.PDB.Collections.ConfigurationEntry conEntry = conDict.AddVisibleConfigurationEntry("Name", MelveLor.PDB.Collections.FieldType.String,
                                                               "SupervisionGroup.Parameter.Name");
                #region OPC ADS Code

                conEntry.FrozenColumnIndex = 1;
                // Invalid names come from the ItemNamesFile list for this system and node type,
                // looked up with false and -1 and with this column's clipboard name.
                conEntry.InvalidInputs = SystemBase.InvalidInputs.GetInvalidInputs(SystemBase.InvalidInputs.InvalidInputFileType.ItemNamesFile,
                                                                               SystemTypes.Supervision, nodeType, false, conEntry.ClipboardName, -1);

                #endregion OPC ADS Code

                conDict.AddVisibleConfigurationEntry("Comment", MelveLor.PDB.Collections.FieldType.String, "SupervisionGroup.Parameter.Comment");
                conDict.AddVisibleConfigurationEntry("Enabled", MelveLor.PDB.Collections.FieldType.Bool, "SupervisionGroup.Parameter.Enabled");

                // An enumeration column whose value labels are filled in by the loop below.
                conEntry = conDict.AddVisibleConfigurationEntry("Type", MelveLor.PDB.Collections.FieldType.Enumeration,
                                                                    "SupervisionGroup.Parameter.Type");

                // Adds exactly three values, 0 to 2; for example, value 1 gets the text stored
                // under SupervisionGroup.Parameter.Type.EnumValue.1.
                for (int i = 0; (i < 3); i++)
                    conEntry.EnumerationValues.Add(i, _resTexts.GetText(@"SupervisionGroup.Parameter.Type.EnumValue." + i.ToString()));

                conEntry = conDict.AddVisibleConfigurationEntry("VarDisabled", MelveLor.PDB.Collections.FieldType.ItemIDBoolExpression, "SupervisionGroup.Parameter.VarDisabled");
                // Names the column that holds the bit number for VarDisabled; that column is added
                // just below, so the two names must stay the same.
                conEntry.BitNumberColumn = @"VarDisabledBitNo";
                // The item-selection filter depends on the project type and is built for table
                // rows of supervision groups, with the same false flag as the invalid-input
                // lookup.
                conEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(projectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.TableRow,
                                                       SystemTypes.Supervision, nodeType, false, conEntry.ClipboardName);
                conDict.AddVisibleConfigurationEntry("VarDisabledBitNo", MelveLor.PDB.Collections.FieldType.Number, "SupervisionGroup.Parameter.VarDisabledBitNo");
            } // if
            return conDict;
        } // GetGroupsConfiguration

        /// <summary>
        /// Builds the column layout of the element table for the given node; only SupervisionGroup
        /// gets columns, and Supervision, SupervisionGroupDiv and any other type give an empty
        /// dictionary.
        /// </summary>
        private MelveLor.PDB.Collections.ConfigurationDictionary GetElementsConfiguration(Node node)
        {
            MelveLor.PDB.Collections.ConfigurationDictionary conDict = new MelveLor.PDB.Collections.ConfigurationDictionary(_resTexts);
            switch (node.NodeType)
            {

                // These two cases add nothing, so they end up the same as the unlisted node types.
                case NodeTypes.Supervision:
                    break;

                case NodeTypes.SupervisionGroupDiv:
                    break;

                case NodeTypes.SupervisionGroup:
                    {
                        MelveLor.PDB.Collections.ConfigurationEntry conEntry = conDict.AddVisibleConfigurationEntry("Name",
                                MelveLor.PDB.Collections.FieldType.String, "Supervision.Column.Name");
                        conEntry.FrozenColumnIndex = 1;

                        #region ADS OPC

                        // Unlike the group layout, this lookup takes system and node type from the
                        // node itself and passes true instead of false.
                        conEntry.InvalidInputs = SystemBase.InvalidInputs.GetInvalidInputs(SystemBase.InvalidInputs.InvalidInputFileType.ItemNamesFile,
                            node.SystemType, node.NodeType, true, conEntry.ClipboardName, -1);

                        #endregion ADS OPC

                        // DefSupervise is an item-ID string expression whose selection dialog uses
                        // the same filter settings as the other expression columns of this table.
                        conEntry = conDict.AddVisibleConfigurationEntry("DefSupervise", MelveLor.PDB.Collections.FieldType.ItemIDStringExpression,
                                                        "Supervision.Column.DefSupervise");
                        conEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(projectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.TableRow,
                                                                node.SystemType, node.NodeType, true, conEntry.ClipboardName);

                        conEntry = conDict.AddVisibleConfigurationEntry("VarSet", MelveLor.PDB.Collections.FieldType.ItemIDStringExpression,
                                                                    "Supervision.Column.VarSet");
                        // VarSet is paired with the VarSetBitNo column added right after it;
                        // renaming one breaks the pairing.
                        conEntry.BitNumberColumn = @"VarSetBitNo";
                        conEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(projectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.TableRow,
                                                                node.SystemType, node.NodeType, true, conEntry.ClipboardName);
                        conDict.AddVisibleConfigurationEntry("VarSetBitNo", MelveLor.PDB.Collections.FieldType.Number, "Supervision.Column.VarSetBitNo");

                        // Parameter1 to Parameter7 are each added as an item-ID string expression
                        // with an identical item-selection filter.
                        conEntry = conDict.AddVisibleConfigurationEntry("Parameter1", MelveLor.PDB.Collections.FieldType.ItemIDStringExpression,
                                                                    "Supervision.Column.Parameter1");
                        conEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(projectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.TableRow,
                                                                node.SystemType, node.NodeType, true, conEntry.ClipboardName);

                        conEntry = conDict.AddVisibleConfigurationEntry("Parameter2", MelveLor.PDB.Collections.FieldType.ItemIDStringExpression,
                                                                    "Supervision.Column.Parameter2");
                        conEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(projectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.TableRow,
                                                                node.SystemType, node.NodeType, true, conEntry.ClipboardName);


                        conEntry = conDict.AddVisibleConfigurationEntry("Parameter3", MelveLor.PDB.Collections.FieldType.ItemIDStringExpression,
                                                                    "Supervision.Column.Parameter3");
                        conEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(projectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.TableRow,
                                                                node.SystemType, node.NodeType, true, conEntry.ClipboardName);


                        conEntry = conDict.AddVisibleConfigurationEntry("Parameter4", MelveLor.PDB.Collections.FieldType.ItemIDStringExpression,
                                                                    "Supervision.Column.Parameter4");
                        conEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(projectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.TableRow,
                                                                node.SystemType, node.NodeType, true, conEntry.ClipboardName);


                        conEntry = conDict.AddVisibleConfigurationEntry("Parameter5", MelveLor.PDB.Collections.FieldType.ItemIDStringExpression,
                                                                    "Supervision.Column.Parameter5");
                        conEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(projectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.TableRow,
                                                                node.SystemType, node.NodeType, true, conEntry.ClipboardName);


                        conEntry = conDict.AddVisibleConfigurationEntry("Parameter6", MelveLor.PDB.Collections.FieldType.ItemIDStringExpression,
                                                                    "Supervision.Column.Parameter6");
                        conEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(projectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.TableRow,
                                                                node.SystemType, node.NodeType, true, conEntry.ClipboardName);


                        conEntry = conDict.AddVisibleConfigurationEntry("Parameter7", MelveLor.PDB.Collections.FieldType.ItemIDStringExpression,
                                                                    "Supervision.Column.Parameter7");
                        conEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(projectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.TableRow,
                                                                node.SystemType, node.NodeType, true, conEntry.ClipboardName);

                        // Comment and Enabled come after the parameter columns.
                        conDict.AddVisibleConfigurationEntry("Comment", MelveLor.PDB.Collections.FieldType.String, "Supervision.Column.Comment");
                        conDict.AddVisibleConfigurationEntry("Enabled", MelveLor.PDB.Collections.FieldType.Bool,
                                                                "Supervision.Column.Enabled");

                        // UniqueDataRow, ID, ParentID and Parameter8 are kept hidden, so
                        // Parameter8 stays in the data without being shown.
                        conDict.AddInvisibleConfigurationEntry("UniqueDataRow");
                        conDict.AddInvisibleConfigurationEntry("ID");
                        conDict.AddInvisibleConfigurationEntry("ParentID");
                        conDict.AddInvisibleConfigurationEntry("Parameter8");
                    }
                    break;
            } // switch


            // The same dictionary instance is returned for every case, and it is empty unless the
            // node is a SupervisionGroup.
            return conDict;

        }

        protected override EditorTable GetSubGroups(Node node)
        {
            // Returns null, so no sub group table is offered for any node.
            return null;

        } // GetSubGroups


        protected override EditorTable GetElements(Node node)
        {
            // Returns null for every node, so no element table is offered either.
            return null;
        } // GetElements

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
        } // SetSubGroups


        private bool RemoveSupervisionGroup(Node supervisionNode, bool withEvent)
        {
            bool blResult = false;


            return blResult;
        } // RemoveSupervisionGroup


        protected override void SetElements(Node node, EditorTable elements)
        {
        } // SetElements
        #endregion

        #endregion
    }
}
