/*
 * Shows the default state of every project multiplexer as one editor-table row and writes edited
 * defaults back. Initialize adds the configuration folder node under the given parent.
 * GetParameterForView reads NewPdbVariableSystem.Multiplexers into an array of ConfigStateEntry
 * values stored in a single cell of a single row. SetParameterFromView reads that array back from
 * the same cell and sets each named multiplexer's DefaultStateName. Both directions use the one
 * column name, so they must stay in step.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.ProjectFileModel;
using MelveLor.Development;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Multiplexer
{
    class MultiplexerConfigurationHelper
    {
        #region Local Variables

        DataAccessSystemHelper dataAccessSystemHelper;

        #endregion

        #region constructor / destructor

        internal MultiplexerConfigurationHelper(DataAccessSystemHelper dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;

        }
        #endregion

        #region intern methodes

        /// <summary>
        /// Initialize view (only first call for each project).
        /// </summary>
        /// <param name="viewNodeParent"></param>
        internal void Initialize(Node viewNodeParent)
        {
            // The node is keyed by MultiplexerConfigurationConsts.Nodes.KeyRoot and carries
            // viewNodeParent's key as its parent key, so it becomes that node's child once added
            // to SystemRoot.
            Node nodeFolderConfig = new Node(
                SystemTypes.PDBVariableSystem,
                NodeTypes.DefinitionFolderConfiguration,
                this.dataAccessSystemHelper.ResTexts.GetText("DefinitionNode.MultiplexerConfiguration"),
                MultiplexerConfigurationConsts.Nodes.KeyRoot,
                viewNodeParent.Key)
            {
                Symbol = "ItemMultiplexerConfiguration",
            };

            this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(nodeFolderConfig);
        }
        /// <summary>
        /// Gets the parameter for view.
        /// </summary>
        /// <param name="viewNode">The view node.</param>
        /// <returns></returns>
        internal EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable editorTable = new EditorTable();
            editorTable.Configuration = new ConfigurationDictionary(this.dataAccessSystemHelper.ResTexts);

            // for Details Editor
            editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.MultiplexerConfigurationNode";
            editorTable.Symbol = "ItemMultiplexerConfiguration";
            editorTable.Caption = this.dataAccessSystemHelper.ResTexts.GetText("MultiplexerConfiguration.Caption");
            editorTable.CaptionItems = this.dataAccessSystemHelper.ResTexts.GetText("MultiplexerConfiguration.Caption");

            // The single column holds a whole ConfigStateEntry array, one entry per multiplexer,
            // so the table never needs more than the one row built below.
            editorTable.Columns.Add("MultiplexerStateEntries", typeof(ConfigStateEntry[]));

            List<ConfigStateEntry> configStateEntries = new List<ConfigStateEntry>();
            foreach (RaldeRen.ProjectFileModel.Multiplexer definition in this.dataAccessSystemHelper.NewPdbVariableSystem.Multiplexers)
            {
                // Stays empty when no state has the multiplexer's DefaultStateName as its name.
                // For example, states A and B with default X give an empty active state, while
                // default B gives B.
                string configActiveState = "";
                List<string> configAllStates = new List<string>();
                foreach (RaldeRen.ProjectFileModel.MultiplexerState state in definition.States)
                {
                    if (definition.DefaultStateName == state.Name)
                    {
                        configActiveState = definition.DefaultStateName;
                    }

                    // Every state name is collected in collection order, whether or not it is the
                    // default.
                    configAllStates.Add(state.Name);
                }
                configStateEntries.Add(new ConfigStateEntry(definition.Name, configAllStates.ToArray(), configActiveState));
            }

            DataRow dataRow = editorTable.NewRow();
            dataRow["MultiplexerStateEntries"] = configStateEntries.ToArray();

            editorTable.Rows.Add(dataRow);
            // Marks the single row unchanged, so the editor starts from a clean baseline.
            editorTable.AcceptChanges();


            return editorTable;
        }


        /// <summary>
        /// Sets the parameter from view.
        /// </summary>
        /// <param name="viewNode">The view node.</param>
        /// <param name="editorTable">The editor table. </param>
        internal void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // Reads back only when the table has exactly the one row GetParameterForView built; a
            // null table or any other row count leaves the model untouched.
            if (editorTable != null && editorTable.Rows.Count == 1)
            {
                ConfigStateEntry[] configStateEntries = (ConfigStateEntry[])editorTable.Rows[0]["MultiplexerStateEntries"];
                foreach (ConfigStateEntry configStateEntry in configStateEntries)
                {
                    // Each entry is looked up by its multiplexer name, and its active state, even
                    // an empty one, becomes that multiplexer's default.
                    this.dataAccessSystemHelper.NewPdbVariableSystem.Multiplexers[configStateEntry.Name].DefaultStateName = configStateEntry.ActiveState;
                }

                editorTable.AcceptChanges();
            }
        }


        #endregion
    }
}
