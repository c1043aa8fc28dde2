/*
 * Lets the font types of the new language system be edited as a table and writes the edits back.
 * GetItemsForView has the nested ItemDefinitionHelper build a table from GetEditorTable and
 * GetConfiguration, add one row per FontType, then accept those rows as the baseline.
 * SetItemsFromView reads the edited rows through an EditorTableHelper and applies them to
 * NewPdbLanguageSystem. Deleting or renaming a font type also updates the FontTypeName of matching
 * localized fonts in each language. Renames onto a name already taken go through a dictionary
 * shared for one save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Text;
using System.Linq;
using RaldeRen.ProjectFileModel;
using MelveLor.PDB;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Font
{
    /// <summary>
    /// Contains all Methods related to <see cref="RaldeRen.ProjectFileModel.FontType"/>
    /// which are declared in <see cref="LanguageSystemHelper"/>
    /// </summary>
    /// <inheritdoc/>
    internal class FontTypeHelper : ItemsHelper<LanguageSystemHelper>
    {
        /// <summary>
        /// The <see cref="LanguageSystemHelper"/> from the constructor.
        /// </summary>
        private readonly LanguageSystemHelper languageSystemHelper;


        /// <summary>
        /// Helper to get/set the <see cref="FontType"/> Definitions.
        /// </summary>
        private readonly ItemDefinitionHelper itemDefinitionHelper;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="systemHelper"></param>
        public FontTypeHelper(LanguageSystemHelper systemHelper) :
            base(systemHelper)
        {
            this.languageSystemHelper = systemHelper;

            // The same system helper goes to the nested ItemDefinitionHelper, so reading and
            // writing both act on that helper's NewPdbLanguageSystem.
            this.itemDefinitionHelper = new ItemDefinitionHelper(systemHelper);
        }

        /// <summary>
        /// looks for an EditorTable and create one,
        /// if none has been found.
        /// </summary>
        /// <param name="viewNode">The <see cref="Node"/> of a RaldeRen.ProjectFileModel.LanguageSystem</param>
        /// <returns>An <see cref="EditorTable"/> with all defined <see cref="FontType"/></returns>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            // Builds a fresh table on each call: columns and configuration first, then one row per
            // font type of NewPdbLanguageSystem, or no rows when that system is null.
            var editTable = this.itemDefinitionHelper.GetDefinitions(viewNode, this.languageSystemHelper.NewPdbLanguageSystem);

            if (editTable != null)
            {
                // Links the table to the view node and marks the just-loaded rows as accepted, so
                // only later user edits count as added, modified or deleted. It then ends the
                // initialization begun in GetEditorTable.
                editTable.ParentNode = viewNode;
                editTable.AcceptChanges();
                editTable.EndInit();
            }

            return editTable;
        }

        /// <summary>
        /// Any changes will just lead to changes in the <see cref="FontType"/> Definitions
        /// of the <see cref="LanguageSystemHelper.NewPdbLanguageSystem"/>.
        /// </summary>
        /// <param name="viewNode">The <see cref="Node"/> of a  RaldeRen.ProjectFileModel.LanguageSystem</param>
        /// <param name="editorTable">The <see cref="EditorTable"/> containing all Changes</param>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // Wraps the edited table so the three steps below can read its AddedRows, ModifiedRows
            // and DeletedRows. The Name column is given by nameof so it matches the column created
            // in GetEditorTable.
            var editorTableHelper = new EditorTableHelper(editorTable, nameof(FontType.Name));

            // ModifyDefinitions fills this when a rename lands on a name already taken: the
            // displaced definition is stored under that name while it carries a dummy name. A new
            // dictionary per save means nothing parked carries over to the next save.
            var dummyDefinitionNames = new Dictionary<string, FontType>();

            // Deletions run first, then modifications, then additions, so a name freed by a deleted
            // or renamed row can be reused by an added or renamed row in the same save.
            this.itemDefinitionHelper.RemoveDefinitions(viewNode, this.languageSystemHelper.NewPdbLanguageSystem, editorTableHelper);
            this.itemDefinitionHelper.ModifyDefinitions(viewNode, this.languageSystemHelper.NewPdbLanguageSystem, editorTableHelper, dummyDefinitionNames);
            this.itemDefinitionHelper.AddDefinitions(viewNode, this.languageSystemHelper.NewPdbLanguageSystem, editorTableHelper);

            // Marks the table's current rows as unchanged once they have been written back to the
            // language system.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Does the row-by-row work for FontType. It builds the table schema, copies definitions
        /// into rows, and turns added, modified and deleted rows back into changes on a
        /// LanguageSystem.
        /// </summary>
        internal class ItemDefinitionHelper :
            ItemDefinitionHelper<LanguageSystemHelper, FontType, RaldeRen.ProjectFileModel.LanguageSystem>
        {
            /// <summary>
            /// The <see cref="LanguageSystemHelper"/> from the constructor.
            /// </summary>
            private readonly LanguageSystemHelper languageSystemHelper;

            /// <summary>
            /// Default values of the <see cref="FontType"/> properties.
            /// </summary>
            private readonly FontType fontTypeDefaultValues = new FontType();

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="systemHelper"></param>
            public ItemDefinitionHelper(LanguageSystemHelper systemHelper) : base(systemHelper)
            {
                this.languageSystemHelper = systemHelper;
            }

            /// <inheritdoc/>
            internal override EditorTable GetDefinitions(Node viewNode, RaldeRen.ProjectFileModel.LanguageSystem definitionParent)
            {
                // The table always comes back with its columns; a null definitionParent only means
                // it has no rows.
                var editorTable = GetEditorTable(viewNode);

                if (editorTable != null && definitionParent != null)
                {
                    foreach (var definition in definitionParent.FontTypes)
                    {
                        CreateNewDataRow(editorTable, definition);
                    }
                }

                return editorTable;
            }

            /// <inheritdoc/>
            internal override void AddDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.LanguageSystem definitionParent, EditorTableHelper editorTableHelper)
            {
                // Nothing is added when the system is null.
                if (definitionParent != null)
                {
                    foreach (var addedRow in editorTableHelper.AddedRows)
                    {
                        // An added row whose name is already a font type is skipped, so a
                        // duplicate never creates a second definition. For example, adding "Title"
                        // when "Title" exists leaves the existing definition as it is.
                        if (!definitionParent.FontTypes.Contains(addedRow.Name))
                        {
                            // The name comes from the Name column, falling back to the default
                            // FontType's name. WriteInObject then fills the other fields and
                            // resets Name only if it is empty or differs from the row's name.
                            var newFont = new FontType
                            {
                                Name = (string)addedRow.GetValue(nameof(FontType.Name), this.fontTypeDefaultValues.Name)
                            };
                            definitionParent.FontTypes.Add(newFont);
                            this.WriteInObject(newFont, addedRow, null);
                        }
                    }
                }
            }

            /// <inheritdoc/>
            internal override void RemoveDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.LanguageSystem definitionParent, EditorTableHelper editorTableHelper)
            {
                // Only rows whose name still matches a font type are removed; deleted rows for
                // unknown names are ignored.
                if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
                {
                    foreach (var deletedRow in editorTableHelper.DeletedRows)
                    {
                        if (definitionParent.FontTypes.Contains(deletedRow.Name))
                        {
                            // The definition is looked up by name and removed from the collection;
                            // the returned bool is discarded.
                            _ = definitionParent.FontTypes.Remove(definitionParent.FontTypes[deletedRow.Name]);

                            // Localized fonts in each language that pointed to the removed name
                            // get a null FontTypeName, so none keeps referring to a font type that
                            // is gone. This walks NewPdbLanguageSystem, which is the
                            // definitionParent passed in by SetItemsFromView.
                            foreach (var language in this.languageSystemHelper.NewPdbLanguageSystem.Languages)
                            {
                                foreach (var localizedFont in language.LocalizedFonts.Where(x => x.FontTypeName == deletedRow.Name))
                                {
                                    localizedFont.FontTypeName = null;
                                }
                            }
                        }
                    }
                }
            }

            /// <inheritdoc/>
            internal override void ModifyDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.LanguageSystem definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, FontType> dummyNameDefintions)
            {
                // Rows are handled one at a time in ModifiedRows order with one shared dummy-name
                // dictionary, so an earlier rename can change how a later row is resolved.
                if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
                {
                    foreach (var modifiedRow in editorTableHelper.ModifiedRows)
                    {
                        ModifyDefinition(definitionParent, modifiedRow, dummyNameDefintions);
                    }
                }
            }

            /// <inheritdoc/>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                // BeginInit here is matched by EndInit in GetItemsForView after the rows are
                // loaded.
                var editTable = new EditorTable();
                editTable.BeginInit();
                editTable.Configuration = GetConfiguration(viewNode);
                // Users may add, delete, modify and find rows.
                editTable.Functions = EditFunctions.AddRow | EditFunctions.DeleteRow | EditFunctions.ModifyRow | EditFunctions.Find;
                editTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.FontDataRowObject";
                editTable.Symbol = "LanguageFont";
                editTable.Caption = this.languageSystemHelper.ResTexts.GetText("Font.Caption");
                editTable.CaptionItems = this.languageSystemHelper.ResTexts.GetText("Font.Caption");

                editTable.CreateAddRowService(
                    this.languageSystemHelper.ResTexts.GetText("Font.New"), nameof(FontType.Name));

                // An auto-increment column serves as primary key rather than Name, so a row keeps
                // its key when its name is edited. GetConfiguration registers this column as
                // invisible.
                editTable.PrimaryKey = new[] { editTable.Columns.AddAutoIncrement("UniqueDataRow") };
                // Each column's default comes from a freshly constructed FontType. WriteInObject
                // and AddDefinitions use the same object as their fallback, so new rows and
                // missing values agree.
                _ = editTable.Columns.Add(nameof(FontType.Name), this.fontTypeDefaultValues.Name, true);
                _ = editTable.Columns.Add(nameof(FontType.FontName), this.fontTypeDefaultValues.FontName, false);
                _ = editTable.Columns.Add(nameof(FontType.Size), this.fontTypeDefaultValues.Size, false);
                _ = editTable.Columns.Add(nameof(FontType.Bold), this.fontTypeDefaultValues.Bold, false);
                _ = editTable.Columns.Add(nameof(FontType.Italic), this.fontTypeDefaultValues.Italic, false);
                // The column is named Strikethrough while the property is Strikeout. The same
                // literal appears in GetConfiguration, WriteInDataRow and WriteInObject, and all
                // four must change together.
                _ = editTable.Columns.Add("Strikethrough", this.fontTypeDefaultValues.Strikeout, false);
                _ = editTable.Columns.Add(nameof(FontType.Underline), this.fontTypeDefaultValues.Underline, false);

                return editTable;
            }

            /// <inheritdoc/>
            internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                var configurationDictionary = new MelveLor.PDB.Collections.ConfigurationDictionary(this.languageSystemHelper.ResTexts);

                _ = configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");

                // Entry names must match the column names created in GetEditorTable.
                var configEntryName = configurationDictionary.AddVisibleConfigurationEntry(
                    nameof(FontType.Name), MelveLor.PDB.Collections.FieldType.Text, "Font.Column.Name");
                configEntryName.FrozenColumnIndex = 1;
                configEntryName.InvalidInputs = InvalidInputs.GetInvalidInputs(
                    InvalidInputs.InvalidInputFileType.Ini,
                    SystemTypes.Language,
                    NodeTypes.Group,
                    true,
                    configEntryName.ClipboardName,
                    -1);

                var configEntryFontName = configurationDictionary.AddVisibleConfigurationEntry(
                    nameof(FontType.FontName), MelveLor.PDB.Collections.FieldType.TextDB, "Font.Column.FontName");
                // The font-name choices are the families installed on the machine running this
                // code, so the list can differ between machines. Both arguments of each value are
                // the family name, and the collection is disposed when the loop ends.
                using (var fontCollection = new InstalledFontCollection())
                {
                    foreach (var fontFamily in fontCollection.Families)
                    {
                        configEntryFontName.EnumerationValues.Add(
                            new MelveLor.PDB.Collections.EnumerationValue(fontFamily.Name, fontFamily.Name));
                    }
                }

                _ = configurationDictionary.AddVisibleConfigurationEntry(
                    nameof(FontType.Size), MelveLor.PDB.Collections.FieldType.Single, "Font.Column.Size");

                _ = configurationDictionary.AddVisibleConfigurationEntry(
                    nameof(FontType.Bold), MelveLor.PDB.Collections.FieldType.Bool, "Font.Column.Bold");

                _ = configurationDictionary.AddVisibleConfigurationEntry(
                    nameof(FontType.Italic), MelveLor.PDB.Collections.FieldType.Bool, "Font.Column.Italic");

                _ = configurationDictionary.AddVisibleConfigurationEntry(
                    "Strikethrough", MelveLor.PDB.Collections.FieldType.Bool, "Font.Column.Strikethrough");

                _ = configurationDictionary.AddVisibleConfigurationEntry(
                    nameof(FontType.Underline), MelveLor.PDB.Collections.FieldType.Bool, "Font.Column.Underline");

                return configurationDictionary;
            }

            /// <inheritdoc/>
            internal override void CreateNewDataRow(EditorTable editorTable, FontType definition)
            {
                // NewRow gives a row with the table's columns; it is filled before being added, so
                // the added row already holds the definition's values.
                var fontDataRow = editorTable.NewRow();
                this.WriteInDataRow(definition, fontDataRow);
                editorTable.Rows.Add(fontDataRow);
            }

            /// <inheritdoc/>
            internal override void WriteInDataRow(FontType definition, DataRow dataRow)
            {
                // A null definition or null row writes nothing.
                if (definition != null && dataRow != null)
                {
                    dataRow[nameof(FontType.Name)] = definition.Name;
                    dataRow[nameof(FontType.FontName)] = definition.FontName;
                    dataRow[nameof(FontType.Size)] = definition.Size;
                    dataRow[nameof(FontType.Bold)] = definition.Bold;
                    dataRow[nameof(FontType.Italic)] = definition.Italic;
                    dataRow["Strikethrough"] = definition.Strikeout;
                    dataRow[nameof(FontType.Underline)] = definition.Underline;
                }
            }

            /// <inheritdoc/>
            internal override void WriteInObject(FontType definition, DataRowInfo dataRowInfo, object dummyName)
            {
                // Writes nothing unless both the definition and the row info's DataRow exist.
                if (definition != null)
                {
                    if (dataRowInfo?.DataRow != null)
                    {
                        // Name precedence: a dummy name always wins; otherwise the row's name
                        // replaces an empty or different name. For example, definition "Title"
                        // with row name "Heading" and no dummy name becomes "Heading".
                        if (dummyName != null)
                        {
                            definition.Name = (string)dummyName;
                        }
                        else if ((string.IsNullOrEmpty(definition.Name)) ||
                            (definition.Name != dataRowInfo.Name))
                        {
                            definition.Name = dataRowInfo.Name;
                        }
                        // Each remaining field falls back to the matching value of the default
                        // FontType.
                        definition.FontName = (string)dataRowInfo.GetValue(nameof(FontType.FontName), this.fontTypeDefaultValues.FontName);
                        definition.Size = (float)dataRowInfo.GetValue(nameof(FontType.Size), this.fontTypeDefaultValues.Size);
                        definition.Bold = (bool)dataRowInfo.GetValue(nameof(FontType.Bold), this.fontTypeDefaultValues.Bold);
                        definition.Italic = (bool)dataRowInfo.GetValue(nameof(FontType.Italic), this.fontTypeDefaultValues.Italic);
                        definition.Strikeout = (bool)dataRowInfo.GetValue("Strikethrough", this.fontTypeDefaultValues.Strikeout);
                        definition.Underline = (bool)dataRowInfo.GetValue(nameof(FontType.Underline), this.fontTypeDefaultValues.Underline);
                    }
                }
            }

            /// <summary>
            /// modify (update) an existing <see cref="FontType"/> till <paramref name="dataRowInfoModified"/>
            /// in a <see cref="RaldeRen.ProjectFileModel.LanguageSystem"/>.
            /// </summary>
            /// <param name="languageSystem">the <see cref="RaldeRen.ProjectFileModel.LanguageSystem"/> that gets the changed Definitions</param>
            /// <param name="dataRowInfoModified"><see cref="DataRowInfo"/> of the corresponding <see cref="DataRow"/></param>
            /// <param name="dummyNameDefintions"><inheritdoc cref="WriteInObject(FontType, DataRowInfo, object)"/></param>
            private void ModifyDefinition(RaldeRen.ProjectFileModel.LanguageSystem languageSystem,
                DataRowInfoModified dataRowInfoModified, Dictionary<string, FontType> dummyNameDefintions)
            {
                // in case the edited name already exists,
                // (deleted rows were processed before this method was called)
                // we need a (simple) handling to sustain changed (but still available) definitions
                if (languageSystem.FontTypes.Contains(dataRowInfoModified.OldName))
                {
                    // Rows whose old name matches no font type change nothing. Otherwise the
                    // definition found under the old name is the default target for the row's
                    // values.
                    var fontType = languageSystem.FontTypes[dataRowInfoModified.OldName];

                    // When the name is unchanged, all renaming is skipped and only the values are
                    // written at the end.
                    if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                    {
                        // A definition parked earlier under the old name, if any, is the one that
                        // takes the new name.
                        if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                        {
                            // For example, after a row renamed A to B parked the former B under a
                            // dummy name, a later row with old name B picks up that parked
                            // definition. It does not use whatever now answers to B, and it drops
                            // the entry from the dictionary.
                            fontType = dummyNameDefintions[dataRowInfoModified.OldName];
                            _ = dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                        }
                        // If the new name is already taken, that definition is recorded in the
                        // dictionary under its current name. WriteInObject then gives it a fresh
                        // dummy name, freeing the name for fontType.
                        if (languageSystem.FontTypes.Contains(dataRowInfoModified.Name))
                        {
                            var exceedenceFeature = languageSystem.FontTypes[dataRowInfoModified.Name];
                            dummyNameDefintions.Add(exceedenceFeature.Name, exceedenceFeature);
                            this.WriteInObject(exceedenceFeature, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                        }

                        // Localized fonts in every language that referenced the old name are
                        // pointed to the new one.
                        foreach (var language in languageSystem.Languages)
                        {
                            foreach (var localizedFont in language.LocalizedFonts.Where(x => x.FontTypeName == dataRowInfoModified.OldName))
                            {
                                localizedFont.FontTypeName = dataRowInfoModified.Name;
                            }
                        }
                    }
                    // Writes the row's values into the chosen definition; with no dummy name, a
                    // renamed definition takes the row's new name here.
                    this.WriteInObject(fontType, dataRowInfoModified, null);
                }
            }
        }
    }
}
