/*
 * Shows the recipe system's global settings as a one-row editor table and writes edits back.
 * Initialize registers an editable configuration node under the system root. GetParameterForView
 * builds the table, fills its single row from the live recipe system Config and accepts it as
 * unchanged. SetParameterFromView copies that row back into the same Config object. Column
 * defaults and read fallbacks both come from a freshly built RecipeConfig, not from the current
 * settings.
 */
using System.Data;
using MelveLor.Development.Selection.Dialogs.Language;
using MelveLor.PDB.Collections;
using MelveLor.PDB;
using RaldeRen.ProjectFileModel;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.Configuration
{
    class RecipeConfigurationHelper
    {
        private RecipeSystemHelper recipeSystemHelper;

        /// <summary>
        /// A fresh model object used only as a source of default values: column defaults in
        /// GetEditorTable and fallbacks in WriteInObject.
        /// </summary>
        private RaldeRen.ProjectFileModel.RecipeConfig defaultRecipeConfig = new RaldeRen.ProjectFileModel.RecipeConfig();

        internal RecipeConfigurationHelper(RecipeSystemHelper recipeSystemHelper)
        {
            this.recipeSystemHelper = recipeSystemHelper;
        }

        internal void Initialize(Node viewNodeParent)
        {
            // The node takes KeyRoot as its own key and the view parent's key as its parent key,
            // and only the Edit function is set on it.
            Node node = new Node(SystemTypes.Recipe, NodeTypes.RecipeSystemConfiguration, this.recipeSystemHelper.ResTexts.GetText("DefinitionNode.Configuration"), RecipeConfigurationConsts.Nodes.KeyRoot, viewNodeParent.Key)
            {
                Symbol = "RecipeConfiguration",
                Functions = EditFunctions.Edit,
            };
            this.recipeSystemHelper.RecipeSystem.SystemRoot.AddSubNode(node);
        }

        internal EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable editorTable = this.GetEditorTable(viewNode);

            if (editorTable != null)
            {
                // Exactly one row is added; SetParameterFromView relies on that and ignores the
                // table when the row count is anything else.
                this.CreateNewDataRow(editorTable);
                editorTable.ParentNode = viewNode;
                // Änderungen verwerfen
                editorTable.AcceptChanges();
                // By this point the filled row has been accepted as Unchanged in ADO.NET row
                // state, so only values edited afterwards differ from it; EndInit then finishes
                // setting the table up.
                editorTable.EndInit();
            }

            return editorTable;
        }

        internal void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // Only a table with exactly one row is written back; null, or a table with zero or
            // several rows, leaves Config untouched, and AcceptChanges runs only after a copy.
            if (editorTable != null && editorTable.Rows.Count == 1)
            {
                this.WriteInObject(editorTable.Rows[0]);
                editorTable.AcceptChanges();
            }
        }

        private EditorTable GetEditorTable(Node viewNode)
        {
            EditorTable editorTable = new EditorTable();

            editorTable.Columns.Add(RecipeConfigurationConsts.Columns.FileMode, typeof(int)).DefaultValue = this.defaultRecipeConfig.DefaultFileFormat;
            // SortMode is cast to int to match the int type of its column.
            editorTable.Columns.Add(RecipeConfigurationConsts.Columns.SortMode, typeof(int)).DefaultValue = (int)this.defaultRecipeConfig.SortMode;
            editorTable.Configuration = this.GetConfiguration(viewNode);

            editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeSystemConfigurationNode";
            editorTable.Symbol = "RecipeConfiguration"; // Layout für Datensätze
            editorTable.Caption = this.recipeSystemHelper.ResTexts.GetText("Configuration.Caption");
            editorTable.CaptionItems = this.recipeSystemHelper.ResTexts.GetText("Configuration.Caption");

            // Änderungen verwerfen
            editorTable.AcceptChanges();

            return editorTable;
        }

        /// <summary>
        /// Both entries are enumerations of int codes with captions looked up in ResTexts, and both
        /// are then set not visible.
        /// </summary>
        private ConfigurationDictionary GetConfiguration(Node viewNode)
        {
            ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(this.recipeSystemHelper.ResTexts);

            ConfigurationEntry configurationEntry;

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(RecipeConfigurationConsts.Columns.FileMode, MelveLor.PDB.Collections.FieldType.Enumeration, "ConfigurationNode.Parameter.FileMode");
            // FileMode lists only codes 0 and 2, so the editor offers no choice for 1.
            configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue(0, this.recipeSystemHelper.ResTexts.GetText("ConfigurationNode.Parameter.FileMode.EnumValue.0")));
            configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue(2, this.recipeSystemHelper.ResTexts.GetText("ConfigurationNode.Parameter.FileMode.EnumValue.2")));
            configurationEntry.Visible = false;

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(RecipeConfigurationConsts.Columns.SortMode, MelveLor.PDB.Collections.FieldType.Enumeration, "ConfigurationNode.Parameter.SortMode");
            // Adds SortMode codes 0, 1 and 2, each captioned by the resource key ending in its
            // number, for example the key ending in EnumValue.1 for code 1.
            for (int i = 0; i <= 2; i++)
            {
                configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue(i, this.recipeSystemHelper.ResTexts.GetText("ConfigurationNode.Parameter.SortMode.EnumValue." + i)));
            }
            configurationEntry.Visible = false;

            return configurationDictionary;
        }

        private void CreateNewDataRow(EditorTable editorTable)
        {
            DataRow dataRow = editorTable.NewRow();
            // The row is filled before Rows.Add, so it enters the table already holding the
            // current settings.
            this.WriteInDataRow(dataRow);
            editorTable.Rows.Add(dataRow);
        }

        /// <summary>
        /// Reads straight from NewPdbRecipeSystem.Config, the same object WriteInObject updates, so
        /// a new view shows the values most recently written back.
        /// </summary>
        private void WriteInDataRow(DataRow dataRow)
        {
            if (dataRow != null)
            {
                //Ziele sind die EditorTabellen
                dataRow[RecipeConfigurationConsts.Columns.FileMode] = this.recipeSystemHelper.NewPdbRecipeSystem.Config.DefaultFileFormat;
                dataRow[RecipeConfigurationConsts.Columns.SortMode] = this.recipeSystemHelper.NewPdbRecipeSystem.Config.SortMode;
            }
        }

        private void WriteInObject(DataRow dataRow)
        {
            if (dataRow != null)
            {
                // Each cell is converted to its enum type by GetValueTyped, with the fresh default
                // config's value passed as the fallback.
                this.recipeSystemHelper.NewPdbRecipeSystem.Config.DefaultFileFormat = dataRow.GetValueTyped<RecipeFileFormat>(RecipeConfigurationConsts.Columns.FileMode, this.defaultRecipeConfig.DefaultFileFormat);
                this.recipeSystemHelper.NewPdbRecipeSystem.Config.SortMode = dataRow.GetValueTyped<RecipeSortMode>(RecipeConfigurationConsts.Columns.SortMode, this.defaultRecipeConfig.SortMode);
            }
        }
    }
}
