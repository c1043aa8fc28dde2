/*
 * Lets the user edit font classes as one table: each row is a class name, and each column holds
 * the font type chosen for that class in one project language. GetItemsForView loads the table
 * from NewPdbLanguageSystem by grouping each language's LocalizedFonts by name. SetItemsFromView
 * writes the user's deleted, modified and added rows back into every language, in that order. A
 * font class is kept as separate LocalizedFont objects, one in each language's collection, tied
 * together only by their shared Name. The nested ItemDefinitionHelper does the row-to-model work,
 * and the BeginInit started in GetEditorTable is closed by EndInit in GetItemsForView.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.ProjectFileModel;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using Node = MelveLor.PDB.Node;

#pragma warning disable 659

namespace RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Font {
    using Language = RaldeRen.ProjectFileModel.Language;
    using LanguageSystem = RaldeRen.ProjectFileModel.LanguageSystem;

    class FontClassHelper : ItemsHelper<LanguageSystemHelper> {
        /// <summary>
        /// Kept as a typed field because every step reads NewPdbLanguageSystem and ResTexts from
        /// it.
        /// </summary>
        private readonly LanguageSystemHelper languageSystemHelper;
        private readonly ItemDefinitionHelper itemDefinitionHelper;

        /// <summary>Konstruktor</summary>
        /// <param name="systemHelper">Das LanguageSystemHelper.</param>
        public FontClassHelper(LanguageSystemHelper systemHelper)
            : base(systemHelper) {
            languageSystemHelper = systemHelper;
            itemDefinitionHelper = new ItemDefinitionHelper(systemHelper);
        }

        internal override EditorTable GetItemsForView(Node viewNode) {
            EditorTable editorTable = itemDefinitionHelper.GetDefinitions(viewNode, languageSystemHelper.NewPdbLanguageSystem);
            if(editorTable != null) {
                editorTable.ParentNode = viewNode;
                // Commits the loaded rows as the starting state, so they are not themselves taken
                // as user changes when the table is written back.
                editorTable.AcceptChanges();
                // Ends the initialisation that GetEditorTable began with BeginInit.
                editorTable.EndInit();
            }

            return editorTable;
        }

        /// <summary>Schreibt die geänderten Werte einer Viewnode in die Containerklasse zurück.</summary>
        /// <param name="viewNode">Die Viewnode.</param>
        /// <param name="editorTable">Die Editor.</param>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable) {
            // Rows are matched by the Name column, so Name and OldName on the row infos below are
            // font class names.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, FontClassConsts.Columns.Name);

            // Removals and renames run first so that a class deleted or renamed and re-added under
            // the same name is recreated rather than skipped.
            itemDefinitionHelper.RemoveDefinitions(viewNode, languageSystemHelper.NewPdbLanguageSystem, editorTableHelper);
            itemDefinitionHelper.ModifyDefinitions(viewNode, languageSystemHelper.NewPdbLanguageSystem, editorTableHelper, new Dictionary<string, LocalizedFont>());
            itemDefinitionHelper.AddDefinitions(viewNode, languageSystemHelper.NewPdbLanguageSystem, editorTableHelper);
            // Commits the written-back edits so that a following write-back does not apply them a
            // second time.
            editorTable.AcceptChanges();
        }

        /// <summary>Hilfsklasse zur Definitionenbehandlung.</summary>
        internal class ItemDefinitionHelper : ItemDefinitionHelper<LanguageSystemHelper, LocalizedFont, LanguageSystem> {
            private readonly LanguageSystemHelper languageSystemHelper;
            /// <summary>
            /// Supplies the fallback Name and FontTypeName that GetValue uses when a row has no
            /// value in the requested column.
            /// </summary>
            private readonly LocalizedFont localizedFontDefaultValues = new LocalizedFont();

            public ItemDefinitionHelper(LanguageSystemHelper systemHelper)
                : base(systemHelper) {
                languageSystemHelper = systemHelper;
            }

            /// <summary>
            /// Produces one row per distinct font class name across all languages. Example: if
            /// language 1031 has Title with font type Arial and 1033 has Title with Verdana, the
            /// row is Name=Title, L1031=Arial, L1033=Verdana; a language without that class leaves
            /// its cell empty. Without a language system the table is returned with no rows.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode, LanguageSystem definitionParent) {
                EditorTable editorTable = GetEditorTable(viewNode);
                if(editorTable != null && definitionParent != null) {
                    Dictionary<string, Dictionary<int, LocalizedFont>> localizedFonts = GetLocalizedFonts(definitionParent.Languages);

                    foreach(string key in localizedFonts.Keys) {
                        DataRow row = editorTable.NewRow();
                        row[FontClassConsts.Columns.Name] = key;


                        foreach(int lcid in localizedFonts[key].Keys) {
                            // The L<lcid> column exists because GetEditorTable created one for
                            // each language of the same NewPdbLanguageSystem.
                            row[FontClassConsts.Columns.GetLanguage(lcid)] = localizedFonts[key][lcid].FontTypeName;
                        }

                        editorTable.Rows.Add(row);
                    }
                }

                return editorTable;
            }

            /// <summary>
            /// Each new row becomes one LocalizedFont in every language, and each font takes its
            /// font type from that language's column. A language that already has a font of that
            /// name keeps it unchanged, so adding an existing name only fills the languages that
            /// lack it.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, LanguageSystem definitionParent, EditorTableHelper editorTableHelper) {
                if(definitionParent != null) {
                    foreach(DataRowInfo editorTableRow in editorTableHelper.AddedRows) {
                        foreach(Language language in definitionParent.Languages) {
                            if(!language.LocalizedFonts.Contains(editorTableRow.Name)) {
                                language.LocalizedFonts.Add(new LocalizedFont { Name = (string)editorTableRow.GetValue(FontClassConsts.Columns.Name, localizedFontDefaultValues.Name), FontTypeName = (string)editorTableRow.GetValue(FontClassConsts.Columns.GetLanguage(language.Lcid), localizedFontDefaultValues.FontTypeName) });
                            }
                        }
                    }
                }
            }

            internal override void RemoveDefinitions(Node viewNodeParent, LanguageSystem definitionParent, EditorTableHelper editorTableHelper) {
                if(definitionParent != null) {
                    foreach(Language language in definitionParent.Languages) {
                        // Collects only the deleted names that this language actually holds,
                        // because a class need not exist in every language; the names are then
                        // removed together.
                        List<string> localizedFontsToRemove = editorTableHelper.DeletedRows.Where(dataRowInfo => language.LocalizedFonts.Contains(dataRowInfo.Name)).Select(dataRowInfo => dataRowInfo.Name).ToList();
                        language.LocalizedFonts.RemoveByKeys(localizedFontsToRemove);
                    }
                }
            }

            /// <summary>
            /// Works per edited row and per language. If the language has the old name, that font
            /// is renamed and its font type is set from the language's column. If the language
            /// lacks the old name, a new font is added with the row's current values, which fills
            /// in languages that never had this class.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, LanguageSystem definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, LocalizedFont> dummyNameDefintions) {
                if(definitionParent != null) {
                    foreach(DataRowInfoModified editorTableRow in editorTableHelper.ModifiedRows) {
                        foreach(Language language in definitionParent.Languages) {
                            if(language.LocalizedFonts.Contains(editorTableRow.OldName)) {
                                LocalizedFont localizedFont = language.LocalizedFonts[editorTableRow.OldName];

                                // The rename is skipped when the new name is already taken in this
                                // language; the font keeps its old name but still gets the new
                                // font type. Example: renaming Title to Head where Head exists
                                // leaves Title in place with the edited font type.
                                if(editorTableRow.Name != editorTableRow.OldName && !language.LocalizedFonts.Contains(editorTableRow.Name)) {
                                    localizedFont.Name = editorTableRow.Name;
                                }

                                localizedFont.FontTypeName = (string)editorTableRow.GetValue(FontClassConsts.Columns.GetLanguage(language.Lcid), localizedFontDefaultValues.FontTypeName);
                            } else {
                                language.LocalizedFonts.Add(new LocalizedFont { Name = (string)editorTableRow.GetValue(FontClassConsts.Columns.Name, localizedFontDefaultValues.Name), FontTypeName = (string)editorTableRow.GetValue(FontClassConsts.Columns.GetLanguage(language.Lcid), localizedFontDefaultValues.FontTypeName) });
                            }
                        }
                    }
                }
            }

            internal override EditorTable GetEditorTable(Node viewNode) {
                EditorTable editorTable = new EditorTable();
                // The table stays in initialisation until GetItemsForView calls EndInit after the
                // rows are loaded.
                editorTable.BeginInit();

                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.Functions = EditFunctions.RowAdd | EditFunctions.RowDelete | EditFunctions.ColumnEdit | EditFunctions.Font;
                editorTable.Symbol = "LanguageFontClass";
                editorTable.Caption = languageSystemHelper.ResTexts.GetText("FontClasses.Caption");
                editorTable.CaptionItems = languageSystemHelper.ResTexts.GetText("FontClasses.Caption");
                editorTable.CreateAddRowService(languageSystemHelper.ResTexts.GetText("FontClass.New"), FontClassConsts.Columns.Name);

                // A hidden auto-increment key identifies each row, so the Name column can be
                // edited for a rename without changing the row's identity.
                editorTable.PrimaryKey = new[] {
                    editorTable.Columns.AddAutoIncrement("UniqueDataRow")
                };
                editorTable.Columns.Add<string>(FontClassConsts.Columns.Name, null, true);

                // Spalten für jede Sprache anlegen.
                foreach(Language language in languageSystemHelper.NewPdbLanguageSystem.Languages) {
                    // Column names follow GetLanguage, for example L1031, and must match the names
                    // that GetDefinitions, AddDefinitions and ModifyDefinitions read.
                    editorTable.Columns.Add(FontClassConsts.Columns.GetLanguage(language.Lcid), typeof (string));
                }

                return editorTable;
            }

            internal override ConfigurationDictionary GetConfiguration(Node viewNode) {
                ConfigurationDictionary configuration = new ConfigurationDictionary(languageSystemHelper.ResTexts);
                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");

                ConfigurationEntry configurationEntry = configuration.AddVisibleConfigurationEntry(FontClassConsts.Columns.Name,
                        FieldType.String, "FontClass.Column.Name");
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.VLM, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);

                // Every language column offers the same choice list, which is the names of all
                // font types of the language system, each used as both value and display text.
                EnumerationValueCollection fontEnumerationValues = new EnumerationValueCollection();
                foreach(FontType fontType in languageSystemHelper.NewPdbLanguageSystem.FontTypes) {
                    fontEnumerationValues.Add(new EnumerationValue(fontType.Name, fontType.Name));
                }
                foreach(Language language in languageSystemHelper.NewPdbLanguageSystem.Languages) {
                    configurationEntry = configuration.AddLanguageConfigurationEntry(FontClassConsts.Columns.GetLanguage(language.Lcid));
                    configurationEntry.FieldType = FieldType.Enum;
                    // All language columns share this one collection instance.
                    configurationEntry.EnumerationValues = fontEnumerationValues;
                }

                return configuration;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, LocalizedFont definition) {
            }

            internal void CreateNewDataRow(EditorTable editorTable, LocalizedFont definition, string name) {
            }

            internal override void WriteInDataRow(LocalizedFont definition, DataRow dataRow) {
            }

            internal override void WriteInObject(LocalizedFont definition, DataRowInfo dataRowInfo, object dummyName) {
            }

            /// <summary>
            /// Groups the fonts as name → (LCID → font), which is the shape GetDefinitions turns
            /// into rows.
            /// </summary>
            private Dictionary<string, Dictionary<int, LocalizedFont>> GetLocalizedFonts(LanguageCollection languages)
            {
                Dictionary<string, Dictionary<int, LocalizedFont>> localizedFonts = new Dictionary<string, Dictionary<int, LocalizedFont>>();

                foreach (Language language in languages) {
                    foreach (LocalizedFont localizedFont in language.LocalizedFonts) {
                        if (!localizedFonts.ContainsKey(localizedFont.Name)) {
                            localizedFonts.Add(localizedFont.Name, new Dictionary<int, LocalizedFont>());
                        }

                        // Dictionary.Add throws if the same LCID comes up twice for one name.
                        localizedFonts[localizedFont.Name].Add(language.Lcid, localizedFont);
                    }
                }

                return localizedFonts;
            }
        }
    }
}
