/*
 * Moves the trend definitions of one trend archive between the project model and an editable
 * table. TrendHelper resolves a view node to its TrendArchive and hands both loading and saving to
 * the nested ItemDefinitionHelper. Loading builds the column schema and configuration, then fills
 * one row per trend. Saving applies the table's deleted, modified and added rows in that order and
 * then accepts the changes. Localized texts follow each trend by its localizable name: they are
 * removed with deleted trends, and their keys are renamed when a trend's name changes. Hysteresis
 * modes are stored in the table as integer indexes 0 to 3, mapped to and from the model enum by a
 * pair of overloads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor.Development;
using MelveLor.Development.Selection.Dialogs.Language;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Trend.Helper.Trend
{
    using Trend = RaldeRen.ProjectFileModel.Trend;

    /// <summary>
    /// Entry point for the trend view: it owns one ItemDefinitionHelper built from the same system
    /// helper and routes both loading and saving through it.
    /// </summary>
    internal class TrendHelper : ItemsHelper<TrendSystemHelper>
    {

        private readonly TrendSystemHelper trendSystemHelper;

        /// <summary>
        /// Created once in the constructor and reused for every load and save done by this helper.
        /// </summary>
        private readonly ItemDefinitionHelper itemDefinitionHelper;



        internal TrendHelper(TrendSystemHelper trendSystemHelper)
            : base(trendSystemHelper)
        {
            this.trendSystemHelper = trendSystemHelper;
            this.itemDefinitionHelper = new ItemDefinitionHelper(this.trendSystemHelper);
        }



        /// <summary>
        /// Returns the table for a view node, or null when GetEditorTable yields none. If the node
        /// does not resolve to a TrendArchive, the cast gives null and the table keeps its columns
        /// but has no rows.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            TrendArchive definitionParent = GlobalFunctions.GetHierarchicalItemFromViewNode(trendSystemHelper.TrendSystem.DBConnect, viewNode) as TrendArchive;

            EditorTable editorTable = itemDefinitionHelper.GetDefinitions(viewNode, definitionParent);
            if (editorTable != null)
            {
                // AcceptChanges marks the loaded rows as unchanged, so a later save sees only the
                // user's edits as added, modified or deleted rows. EndInit closes the BeginInit
                // opened in GetEditorTable.
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }
            return editorTable;
        }



        /// <summary>
        /// Writes the user's edits back into the archive the view node resolves to. Rows are
        /// matched to trends by their Name column through EditorTableHelper.
        /// </summary>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            TrendArchive definitionParent = GlobalFunctions.GetHierarchicalItemFromViewNode(trendSystemHelper.TrendSystem.DBConnect, viewNode) as TrendArchive;

            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

            // Deletions and renames run before additions so a row deleted or renamed and re-added
            // under the same name in one edit frees the name before the add checks Trends.Contains.
            itemDefinitionHelper.RemoveDefinitions(viewNode, definitionParent, editorTableHelper);
            // A fresh dictionary per save collects trends parked under dummy names during renames,
            // so parking spans only the modified rows of this one call.
            itemDefinitionHelper.ModifyDefinitions(viewNode, definitionParent, editorTableHelper, new Dictionary<string, Trend>());
            itemDefinitionHelper.AddDefinitions(viewNode, definitionParent, editorTableHelper);

            // Accepting afterwards resets every row state, so the same edits are not applied again
            // on the next save.
            editorTable.AcceptChanges();
        }



        /// <summary>
        /// Does the per-trend work: it builds the table and its configuration, copies values
        /// between a Trend and a DataRow, and applies added, removed and modified rows to the
        /// archive's Trends collection.
        /// </summary>
        internal class ItemDefinitionHelper : ItemDefinitionHelper<TrendSystemHelper, Trend, TrendArchive>
        {

            private readonly TrendSystemHelper trendSystemHelper;

            /// <summary>
            /// These freshly constructed model objects serve only as sources of default values, for
            /// column defaults and for GetValue fallbacks. They are shared by all instances and are
            /// not added to any archive here.
            /// </summary>
            private static readonly Trend trendDefaultValues = new Trend();

            private static readonly TrendValueFilterConfiguration trendValueFilterDefaultValues = new TrendValueFilterConfiguration();

            private static readonly TrendHysteresisConfiguration trendHysteresisDefaultValues = new TrendHysteresisConfiguration();



            internal ItemDefinitionHelper(TrendSystemHelper trendSystemHelper)
                : base(trendSystemHelper)
            {
                this.trendSystemHelper = trendSystemHelper;
            }



            /// <summary>
            /// With no table or no archive, the table is returned without rows; otherwise one row
            /// is added per trend in collection order. The table is still in its BeginInit state at
            /// this point.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode, TrendArchive definitionParent)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if (editorTable != null && definitionParent != null)
                {
                    foreach (Trend trend in definitionParent.Trends)
                    {
                        CreateNewDataRow(editorTable, trend);
                    }
                }
                return editorTable;
            }

            /// <summary>
            /// A row whose name already exists in Trends is skipped silently, so with a trend Alpha
            /// present, an added row named Alpha leaves the collection unchanged. The trend is put
            /// into the collection before WriteInObject fills its values and texts.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, TrendArchive definitionParent, EditorTableHelper editorTableHelper)
            {
                if (definitionParent != null)
                {
                    foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                    {
                        if (!definitionParent.Trends.Contains(dataRowInfo.Name))
                        {
                            Trend trend = new Trend();
                            trend.Name = (string)dataRowInfo.GetValue("Name", "");
                            definitionParent.Trends.Add(trend);
                            WriteInObject(trend, dataRowInfo, null);
                        }
                    }
                }
            }

            /// <summary>
            /// Removes each trend named by a deleted row and ignores names that are not present. It
            /// gathers the removed trends' LocalizableName values so their localized texts are
            /// dropped in one call after the loop.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, TrendArchive definitionParent, EditorTableHelper editorTableHelper)
            {
                if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
                {
                    Trend trend = null;
                    List<string> textRelNames = new List<string>();

                    foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                    {
                        if (definitionParent.Trends.Contains(dataRowInfo.Name))
                        {
                            trend = definitionParent.Trends[dataRowInfo.Name];
                            textRelNames.Add(trend.LocalizableName);
                            definitionParent.Trends.Remove(trend);
                        }
                    }

                    // Runs once for the whole batch. The list is empty if no deleted name matched
                    // a trend.
                    GlobalFunctions.RemoveLocalizedTexts(trendSystemHelper.NewPdbLanguageSystem.Languages, textRelNames);
                }
            }

            /// <summary>
            /// Applies each modified row in table order with the one shared dictionary, so a trend
            /// parked by one row's rename can be claimed by a later row.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, TrendArchive definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, Trend> dummyNameDefintions)
            {
                if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
                {
                    foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                    {
                        ModifyDefinition(definitionParent, dataRowInfoModified, dummyNameDefintions);
                    }
                }
            }

            /// <summary>
            /// Builds an empty table with its schema. BeginInit is left open, and GetItemsForView
            /// calls EndInit once rows are loaded.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();

                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.Functions = EditFunctions.AddRow | EditFunctions.ModifyRow | EditFunctions.RemoveRow | EditFunctions.PrintRow;
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.TrendDataRowObject";
                editorTable.Symbol = "TrendTrend";
                editorTable.Caption = trendSystemHelper.ResTexts.GetText("Trends.Caption");
                editorTable.CaptionItems = trendSystemHelper.ResTexts.GetText("Trend.Caption");
                // New rows created by the add-row service get the resource text as their Name
                // value.
                editorTable.CreateAddRowService(trendSystemHelper.ResTexts.GetText("Trend.New"), "Name");
                // An auto-increment key identifies rows independently of Name, which users may
                // change.
                editorTable.PrimaryKey = new[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };
                editorTable.Columns.Add<string>("Name", null, true);
                editorTable.Columns.Add("Comment", trendDefaultValues.Comment);
                editorTable.Columns.Add("Enabled", trendDefaultValues.Enabled);
                trendSystemHelper.TrendSystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntries(editorTable, editorTable.Configuration, null);
                editorTable.Columns.Add("ParamNames", typeof(List<TextAttachedParameterBase>)).DefaultValue = new List<TextAttachedParameterBase>();
                // The column default is a single list object. The TableNewRow handler gives each
                // new row its own list, so rows do not share and mutate the same instance.
                editorTable.TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<TextAttachedParameterBase>(); };
                // A null default variable name is stored as an empty string, so the default cell
                // holds text rather than null.
                editorTable.Columns.Add("TrendVar", trendDefaultValues.TrendVariableFullName == null ? "" : trendDefaultValues.TrendVariableFullName);
                editorTable.Columns.Add("Filter", trendValueFilterDefaultValues.Mode);
                editorTable.Columns.Add("FilterDepth", Convert.ToInt32(trendValueFilterDefaultValues.Depth));
                // The column holds the integer index, not the enum; for example, None would be
                // stored as 3.
                editorTable.Columns.Add("HysteresisMode", GetHystereseModeValue(trendHysteresisDefaultValues.Mode));
                editorTable.Columns.Add("Hysteresis", "");
                editorTable.Columns.Add("Maximum", "");
                editorTable.Columns.Add("Minimum", "");

                return editorTable;
            }

            /// <summary>
            /// Describes how each column is shown and edited. The visible entries follow the column
            /// order of GetEditorTable, and UniqueDataRow and ParamNames stay hidden.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configuration = new ConfigurationDictionary(trendSystemHelper.ResTexts);
                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                configuration.AddInvisibleConfigurationEntry("ParamNames", "Trend.Column.TextParameters");
                ConfigurationEntry cfgEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.Text, "Trend.Column.Name");
                cfgEntry.FrozenColumnIndex = 1;
                cfgEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Trend, viewNode.SystemType, viewNode.NodeType, true, cfgEntry.ClipboardName, -1);
                cfgEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.DBConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.PDB, viewNode.SystemType, viewNode.NodeType, true, cfgEntry.ClipboardName);
                configuration.AddVisibleConfigurationEntry("Comment", FieldType.Text, "Trend.Column.Comment");
                configuration.AddVisibleConfigurationEntry("Enabled", FieldType.Binary, "Trend.Column.On");
                cfgEntry = configuration.AddVisibleConfigurationEntry("TrendVar", FieldType.StructTag, "Trend.Column.TrendVar");
                cfgEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.DBConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.PDB, viewNode.SystemType, viewNode.NodeType, true, cfgEntry.ClipboardName);
                cfgEntry = configuration.AddVisibleConfigurationEntry("Filter", FieldType.Enumeration, "Trend.Column.Filter");
                // Filter offers five choices, 0 to 4, each labelled by a resource text whose key
                // ends in that index.
                for (int i = 0; i < 5; i++)
                {
                    cfgEntry.EnumerationValues.Add(i, trendSystemHelper.ResTexts.GetText("Trend.Column.Filter.EnumValue." + i));
                }
                configuration.AddVisibleConfigurationEntry("FilterDepth", FieldType.Integer, "Trend.Column.FilterDepth");
                cfgEntry = configuration.AddVisibleConfigurationEntry("HysteresisMode", FieldType.Enumeration, "Trend.Column.HysteresisMode");
                // The four indexes 0 to 3 are the same ones GetHystereseModeValue produces and
                // accepts, so 0 is Absolute and 3 is None.
                for (int i = 0; i < 4; i++)
                {
                    cfgEntry.EnumerationValues.Add(i, trendSystemHelper.ResTexts.GetText("Trend.Column.HysteresisMode.EnumValue." + i));
                }
                cfgEntry = configuration.AddVisibleConfigurationEntry("Hysteresis", FieldType.StructTag, "Trend.Column.Hysteresis");
                // Hysteresis, Maximum and Minimum are structure tag columns that set
                // ItemAliasCanBeDoubleValue, which TrendVar does not.
                cfgEntry.ItemAliasCanBeDoubleValue = true;
                cfgEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.DBConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.PDB, viewNode.SystemType, viewNode.NodeType, true, cfgEntry.ClipboardName);
                cfgEntry = configuration.AddVisibleConfigurationEntry("Maximum", FieldType.StructTag, "Trend.Column.Maximum");
                cfgEntry.ItemAliasCanBeDoubleValue = true;
                cfgEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.DBConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.PDB, viewNode.SystemType, viewNode.NodeType, true, cfgEntry.ClipboardName);
                cfgEntry = configuration.AddVisibleConfigurationEntry("Minimum", FieldType.StructTag, "Trend.Column.Minimum");
                cfgEntry.ItemAliasCanBeDoubleValue = true;
                cfgEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.DBConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.PDB, viewNode.SystemType, viewNode.NodeType, true, cfgEntry.ClipboardName);

                return configuration;
            }

            /// <summary>
            /// NewRow raises TableNewRow, so the row first gets its own ParamNames list, which
            /// WriteInDataRow then replaces with the trend's parameters. The row is added to the
            /// table only after it is filled.
            /// </summary>
            internal override void CreateNewDataRow(EditorTable editorTable, Trend definition)
            {
                DataRow dataRow = editorTable.NewRow();
                WriteInDataRow(definition, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            /// <summary>
            /// Copies one trend into a row. A null trend or a null row leaves everything untouched.
            /// </summary>
            internal override void WriteInDataRow(Trend definition, DataRow dataRow)
            {
                if (definition != null && dataRow != null)
                {
                    dataRow["Name"] = definition.Name;
                    dataRow["Comment"] = definition.Comment;
                    dataRow["Enabled"] = definition.Enabled;
                    dataRow["TrendVar"] = definition.TrendVariableFullName == null ? "" : definition.TrendVariableFullName;
                    // Daten aus gewünschter Filterkonfiguration extrahieren und in DataRow schreiben
                    TrendValueFilterConfiguration currentFilterConfig;
                    // Filter and hysteresis cells are written only when the trend carries that
                    // configuration; otherwise the column defaults set in GetEditorTable stay in
                    // place.
                    if (definition.DataFilters.TryGetConfig(out currentFilterConfig))
                    {
                        dataRow["Filter"] = currentFilterConfig.Mode;
                        dataRow["FilterDepth"] = currentFilterConfig.Depth;
                    }
                    TrendHysteresisConfiguration currentHysteresisConfig;
                    if (definition.DataFilters.TryGetConfig(out currentHysteresisConfig))
                    {
                        // The model mode becomes the 0 to 3 index the enumeration column expects;
                        // for example, PercentFromMax becomes 2.
                        dataRow["HysteresisMode"] = GetHystereseModeValue(currentHysteresisConfig.Mode);
                        dataRow["Hysteresis"] = currentHysteresisConfig.Value;
                        dataRow["Maximum"] = currentHysteresisConfig.Maximum;
                        dataRow["Minimum"] = currentHysteresisConfig.Minimum;
                    }
                    // Fills the localized text cells from the language system under the trend's
                    // LocalizableName.
                    GlobalFunctions.SetDataRowTexts(dataRow, trendSystemHelper.TrendSystem.DBConnect.TextsLanguages, trendSystemHelper.TrendSystem.DBConnect.LocalizedTextsHelper, trendSystemHelper.TrendSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName, -1);
                    dataRow["ParamNames"] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);
                }
            }

            /// <summary>
            /// Copies one row into a trend. A non-null dummyName renames the trend to that
            /// placeholder and ignores the row's name; otherwise the trend takes the row's name
            /// when its own name is empty or different. In both renaming cases the previous
            /// LocalizableName is kept, so its language keys can be moved afterwards.
            /// </summary>
            internal override void WriteInObject(Trend definition, DataRowInfo dataRowInfo, object dummyName)
            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    string oldLanguageKey = null;
                    if (dummyName != null)
                    {
                        oldLanguageKey = definition.LocalizableName;
                        definition.Name = (string)dummyName;
                    }
                    else if (string.IsNullOrEmpty(definition.Name) || definition.Name != dataRowInfo.Name)
                    {
                        oldLanguageKey = definition.LocalizableName;
                        definition.Name = dataRowInfo.Name;
                    }
                    definition.Comment = (string)dataRowInfo.GetValue("Comment", trendDefaultValues.Comment);
                    definition.Enabled = (bool)dataRowInfo.GetValue("Enabled", trendDefaultValues.Enabled);
                    definition.TrendVariableFullName = (string)dataRowInfo.GetValue("TrendVar", trendDefaultValues.TrendVariableFullName);
                    // Each SetConfig call passes a delegate that fills the filter configuration
                    // from the row, with the static default objects as the GetValue fallbacks.
                    definition.DataFilters.SetConfig<TrendValueFilterConfiguration>(filter =>
                    {
                        filter.Mode = (TrendValueFilterMode)dataRowInfo.GetValue("Filter", trendValueFilterDefaultValues.Mode);
                        // A negative depth entered in the table falls back to the default depth.
                        long depth = Convert.ToInt64(dataRowInfo.GetValue("FilterDepth", trendValueFilterDefaultValues.Depth));
                        // Reading through Int64 lets the sign be tested before Convert.ToUInt32,
                        // which would throw on a negative value. For example, -5 yields the
                        // default depth and 12 yields 12.
                        filter.Depth = depth < 0 ? trendValueFilterDefaultValues.Depth : Convert.ToUInt32(depth);
                    });
                    definition.DataFilters.SetConfig<TrendHysteresisConfiguration>(filter =>
                    {
                        // The row holds the integer index, which is converted back to the enum; an
                        // index outside 0 to 3 throws ArgumentOutOfRangeException.
                        filter.Mode = GetHystereseModeValue((int)dataRowInfo.GetValue("HysteresisMode", trendHysteresisDefaultValues.Mode));
                        filter.Value = (string)dataRowInfo.GetValue("Hysteresis", "");
                        filter.Maximum = (string)dataRowInfo.GetValue("Maximum", "");
                        filter.Minimum = (string)dataRowInfo.GetValue("Minimum", "");

                    });
                    // Keys are renamed before SetDefinitionTexts, so existing translations move to
                    // the new LocalizableName and the row's texts are then written under that same
                    // key.
                    if (oldLanguageKey != null)
                    {
                        GlobalFunctions.RenameLanguageKeys(trendSystemHelper.NewPdbLanguageSystem.Languages, oldLanguageKey, definition.LocalizableName);
                    }
                    GlobalFunctions.SetDefinitionTexts(trendSystemHelper.TrendSystem.DBConnect.TextsLanguages, trendSystemHelper.TrendSystem.DBConnect.LocalizedTextsHelper, trendSystemHelper.TrendSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName, dataRowInfo.DataRow, -1);
                    // A cell that is not a List of TextAttachedParameterBase is passed on as null.
                    AttachedParameterHelper.SetTextAttachedParameters(dataRowInfo.GetValue("ParamNames", null) as List<TextAttachedParameterBase>, definition.AttachedParameters);
                }
            }


            /// <summary>
            /// Finds the trend by the row's old name and skips rows whose old name is absent. On a
            /// rename, an object parked in the dictionary under the old name is used instead of the
            /// lookup result. A trend already holding the new name is parked under its current name
            /// and moved to a dummy name. Swapping A and B: row A→B parks B and renames A to B; row
            /// B→A then takes the parked B, finds no A, and renames it to A.
            /// </summary>
            private void ModifyDefinition(TrendArchive newPdbRecipe, DataRowInfoModified dataRowInfoModified, Dictionary<string, Trend> dummyNameDefintions)
            {
                if (newPdbRecipe.Trends.Contains(dataRowInfoModified.OldName))
                {
                    Trend trend = newPdbRecipe.Trends[dataRowInfoModified.OldName];
                    Trend existingDummyNameObject = null;
                    if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                    {
                        if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                        {
                            trend = dummyNameDefintions[dataRowInfoModified.OldName];
                            dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                        }
                        if (newPdbRecipe.Trends.Contains(dataRowInfoModified.Name))
                        {
                            existingDummyNameObject = newPdbRecipe.Trends[dataRowInfoModified.Name];
                            dummyNameDefintions.Add(existingDummyNameObject.Name, existingDummyNameObject);
                            WriteInObject(existingDummyNameObject, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                        }
                    }
                    WriteInObject(trend, dataRowInfoModified, null);
                }
            }

            /// <summary>
            /// Maps the model enum to the table's enumeration index: Absolute 0, PercentFromMin 1,
            /// PercentFromMax 2, None 3. Any other value throws ArgumentOutOfRangeException.
            /// </summary>
            private int GetHystereseModeValue(TrendHysteresisMode value)
            {
                switch (value)
                {
                    case TrendHysteresisMode.None:
                        return 3;

                    case TrendHysteresisMode.Absolute:
                        return 0;

                    case TrendHysteresisMode.PercentFromMin:
                        return 1;

                    case TrendHysteresisMode.PercentFromMax:
                        return 2;

                    default:
                        throw new System.ArgumentOutOfRangeException("value", value, null);
                }
            }
            /// <summary>
            /// Inverse of the overload above, used when reading a row back. Both must stay in step
            /// with the four labels built in GetConfiguration.
            /// </summary>
            private TrendHysteresisMode GetHystereseModeValue(int value)
            {
                switch (value)
                {
                    case 0:
                        return TrendHysteresisMode.Absolute;

                    case 1:
                        return TrendHysteresisMode.PercentFromMin;

                    case 2:
                        return TrendHysteresisMode.PercentFromMax;

                    case 3:
                        return TrendHysteresisMode.None;

                    default:
                        throw new System.ArgumentOutOfRangeException("value", value, null);
                }
            }
        }
    }
}
