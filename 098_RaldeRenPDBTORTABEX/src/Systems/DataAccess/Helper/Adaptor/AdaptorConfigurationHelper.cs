/*
 * Builds and applies the editor view for the item adaptor configuration of the data access system.
 * Initialize adds one configuration node to the system root and makes the given view node its
 * parent. GetParameterForView copies every variable adaptor of NewPdbVariableSystem into a
 * single-row EditorTable, as an array of ConfigStateEntry values holding the adaptor name, its
 * state names and its active state. SetParameterFromView reads that row back and sets each
 * adaptor's active state by name. Both methods depend on the shared DataAccessSystemHelper for
 * resource texts and the variable system. They also depend on using the same column name,
 * "ItemAdaptorStateEntries".
 */
using System.Collections.Generic;
using System.Linq;

using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;

using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Adaptor
{
    #region ItemAdaptorConfigurationHelper
    internal class AdaptorConfigurationHelper
    {
        #region Constructor
        #region Constructor
        /// <summary>
        /// This shared helper gives access to the resource texts, the data access system root and
        /// the variable system, and is set once by the constructor.
        /// </summary>
        DataAccessSystemHelper dataAccessSystemHelper;
        internal AdaptorConfigurationHelper(DataAccessSystemHelper dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;
        }
        #endregion Constructor
        #endregion // Constructor

        #region Methods
        #region Methods
        #region Initialize
        internal void Initialize(Node viewNodeParent)
        {
            // viewNodeParent must not be null, because its Key becomes the parent key of the new
            // node.
            Node itemAdaptorConfigurationNode = new Node(SystemTypes.DataAccessSystem, NodeTypes.ItemAdaptorConfiguration, this.dataAccessSystemHelper.ResTexts.GetText("DefinitionNode.ItemadaptorConfiguration"), AdaptorConfigurationConsts.Nodes.KeyRoot, viewNodeParent.Key);
            itemAdaptorConfigurationNode.Symbol = "ItemAdapterConfiguration";
            this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(itemAdaptorConfigurationNode);
        }
        #endregion Initialize

        #region GetParameterForView
        internal EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable editorTable = new EditorTable();
            editorTable.Configuration = new ConfigurationDictionary(this.dataAccessSystemHelper.ResTexts);

            // Settings for user control:
            editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ItemAdaptorConfigurationNode";
            editorTable.Symbol = "ItemAdapterConfiguration";
            editorTable.Caption = this.dataAccessSystemHelper.ResTexts.GetText("ItemAdaptorConfiguration.Caption");
            editorTable.CaptionItems = this.dataAccessSystemHelper.ResTexts.GetText("ItemAdaptorConfiguration.Caption");

            // Neue Einträge
            editorTable.Columns.Add("ItemAdaptorStateEntries", typeof(ConfigStateEntry[]));
            // One entry is made per variable adaptor, in the order in which VariableAdaptors
            // enumerates them.
            List<ConfigStateEntry> itemAdaptorConfigStateEntries = new List<ConfigStateEntry>();
            foreach (VariableAdaptor variableAdaptor in this.dataAccessSystemHelper.NewPdbVariableSystem.VariableAdaptors)
            {
                // This stays empty when ActiveStateName matches none of the adaptor's states. For
                // example, states A and B with active name C give the entry (name, [A, B], "").
                string activeStateName = "";
                List<string> states = new List<string>();
                foreach (VariableAdaptorState variableAdaptorState in variableAdaptor.States)
                {
                    if (variableAdaptor.ActiveStateName == variableAdaptorState.Name)
                    {
                        activeStateName = variableAdaptor.ActiveStateName;
                    }
                    states.Add(variableAdaptorState.Name);
                }
                // The entry carries the adaptor name, all its state names, and the active state
                // name found above (or "").
                itemAdaptorConfigStateEntries.Add(new ConfigStateEntry(variableAdaptor.Name, states.ToArray(), activeStateName));
            }
            // The whole list goes into one row, because SetParameterFromView acts only when the
            // table has exactly one row.
            var dataRow = editorTable.NewRow();
            dataRow["ItemAdaptorStateEntries"] = itemAdaptorConfigStateEntries.ToArray();
            editorTable.Rows.Add(dataRow);

            #region End

            // Accepts the newly added row, so that it is the unchanged starting state before the
            // table goes to the view.
            editorTable.AcceptChanges();

            #endregion End

            return editorTable;
        }
        #endregion GetParameterForView

        #region SetParameterFromView
        internal void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            #region ItemAdapterConfiguration

            // A null table, or a table with any row count other than one, leaves every adaptor
            // unchanged.
            if (editorTable != null)
            {
                if (editorTable.Rows.Count == 1)
                {
                    // Item adapter states
                    foreach (ConfigStateEntry itemAdaptorStateEntry in (ConfigStateEntry[])editorTable.Rows[0]["ItemAdaptorStateEntries"])
                    {
                        // Each adaptor is looked up by entry name, so the names must still match
                        // the adaptor names that GetParameterForView wrote.
                        VariableAdaptor variableAdaptor = this.dataAccessSystemHelper.NewPdbVariableSystem.VariableAdaptors[itemAdaptorStateEntry.Name];
                        // An empty ActiveState, as produced when no state matched, is written back
                        // as it is.
                        variableAdaptor.ActiveStateName = itemAdaptorStateEntry.ActiveState;
                    }
                    editorTable.AcceptChanges();
                }
            }

            #endregion ItemAdapterConfiguration
        }
        #endregion SetParameterFromView
        #endregion // Methods
        #endregion // ItemAdaptorConfigurationHelper
    }
    #endregion // ItemAdaptorConfigurationHelper
}
