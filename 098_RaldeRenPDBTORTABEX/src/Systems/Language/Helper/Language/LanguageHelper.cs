/*
 * Edits the project's list of languages as a table with one LCID column and one row per language.
 * GetItemsForView fills the table from NewPdbLanguageSystem.Languages and adds any LCID missing
 * from the locale list to the column's choices. SetItemsFromView writes deletions, LCID changes
 * and additions back into that same collection, in that order. Each removal, and every write
 * through WriteInObject, also calls DBConnect.LanguageChanged(true) on LanguageSystem.
 * EditorTableHelper is keyed on the LCID column, so each row's ID and OldID are LCIDs.
 */
using System.Collections.Generic;
using System.Data;
using RaldeRen.ProjectFileModel;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Language {
    using Language = RaldeRen.ProjectFileModel.Language;

    class LanguageHelper : ItemsHelper<LanguageSystemHelper> {
        private LanguageSystemHelper languageSystemHelper;

        private ItemDefinitionHelper itemDefinitionHelper;

        internal LanguageHelper(LanguageSystemHelper languageSystemHelper)
            : base(languageSystemHelper) {
            this.languageSystemHelper = languageSystemHelper;
            itemDefinitionHelper = new ItemDefinitionHelper(this.languageSystemHelper);
        }

        internal override EditorTable GetItemsForView(Node viewNode) {
            EditorTable editorTable = itemDefinitionHelper.GetDefinitions(viewNode, languageSystemHelper.NewPdbLanguageSystem.Languages);
            if(editorTable != null) {
                editorTable.ParentNode = viewNode;
                // Commits the loaded rows as the starting state and then ends the initialisation
                // begun in GetEditorTable.
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }

            return editorTable;
        }

        /// <summary>
        /// Removals and LCID changes run first so that their LCIDs are free again. Otherwise
        /// AddDefinitions would skip a re-added LCID, because Contains would still find it.
        /// </summary>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable) {
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, LanguageConsts.Columns.LCID);

            itemDefinitionHelper.RemoveDefinitions(viewNode, languageSystemHelper.NewPdbLanguageSystem.Languages, editorTableHelper);
            itemDefinitionHelper.ModifyDefinitions(viewNode, languageSystemHelper.NewPdbLanguageSystem.Languages, editorTableHelper, new Dictionary<string, Language>());
            itemDefinitionHelper.AddDefinitions(viewNode, languageSystemHelper.NewPdbLanguageSystem.Languages, editorTableHelper);
            // Commits the edits so that a later write-back does not apply them again.
            editorTable.AcceptChanges();
        }

        internal class ItemDefinitionHelper : ItemDefinitionHelper<LanguageSystemHelper, Language, LanguageCollection> {
            private readonly LanguageSystemHelper languageSystemHelper;
            private readonly Language languageDefaultValues = new Language();

            internal ItemDefinitionHelper(LanguageSystemHelper languageSystemHelper)
                : base(languageSystemHelper) {
                this.languageSystemHelper = languageSystemHelper;
            }

            /// <summary>
            /// definitionParent is used without a null check. After the rows are added,
            /// InsertCustomerLanguages makes every LCID present in the table selectable.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode, LanguageCollection definitionParent) {
                EditorTable editorTable = GetEditorTable(viewNode);

                if(editorTable != null) {
                    foreach(Language language in definitionParent) {
                        CreateNewDataRow(editorTable, language);
                    }

                    InsertCustomerLanguages(editorTable);
                }

                return editorTable;
            }

            /// <summary>
            /// Creates a Language for each added row whose LCID is not present yet; WriteInObject
            /// sets its LCID from the row and flags the language change before the language is
            /// added.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, LanguageCollection definitionParent, EditorTableHelper editorTableHelper) {
                foreach(DataRowInfo editorTableRow in editorTableHelper.AddedRows) {
                    if(!definitionParent.Contains(editorTableRow.ID)) {
                        Language language = new Language();
                        WriteInObject(language, editorTableRow, null);
                        definitionParent.Add(language);
                    }
                }
            }

            internal override void RemoveDefinitions(Node viewNodeParent, LanguageCollection definitionParent, EditorTableHelper editorTableHelper) {
                if(editorTableHelper.DeletedRows.Count > 0) {
                    foreach(DataRowInfo editorTableRow in editorTableHelper.DeletedRows) {
                        // The language is looked up by the deleted row's LCID, and the change flag
                        // is raised only when a language is actually removed.
                        Language language = FindLanguageByLcid(editorTableRow.ID);
                        if(language != null) {
                            languageSystemHelper.LanguageSystem.DBConnect.LanguageChanged(true);
                            definitionParent.Remove(language);
                        }
                    }
                }
            }

            /// <summary>
            /// Lets rows swap or shift LCIDs without two languages ever sharing one. Example swap,
            /// 1031→1033 and 1033→1031: the first row parks language 1033 as 1000001 and sets
            /// language 1031 to 1033. The second row finds 1033 in oldIdsByLcid and takes the
            /// parked language, finds no language left on 1031, and sets that language to 1031, so
            /// nothing stays parked.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, LanguageCollection definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, Language> dummyNameDefintions) {
                // Parked languages get temporary LCIDs counting up from 1000001 within this call.
                int lcidDummyLcidStartWert = 1000000;
                Dictionary<int, Language> oldIdsByLcid = new Dictionary<int, Language>();

                foreach(DataRowInfoModified editorTableRow in editorTableHelper.ModifiedRows) {
                    Language language = FindLanguageByLcid(editorTableRow.OldID);
                    if(language != null) {
                        if(editorTableRow.OldID != editorTableRow.ID) {
                            // If another row earlier in this loop took over the old LCID, the
                            // lookup above found that other language; the language parked under
                            // this LCID is the one this row describes.
                            if(oldIdsByLcid.ContainsKey(editorTableRow.OldID)) {
                                language = oldIdsByLcid[editorTableRow.OldID];
                                oldIdsByLcid.Remove(editorTableRow.OldID);
                            }

                            // A language still holding the target LCID is parked: it is remembered
                            // by that LCID and given a temporary one.
                            Language changeLanguage = FindLanguageByLcid(editorTableRow.ID);
                            if(changeLanguage != null) {
                                oldIdsByLcid.Add(changeLanguage.Lcid, changeLanguage);
                                changeLanguage.Lcid = ++lcidDummyLcidStartWert;
                            }
                        }

                        WriteInObject(language, editorTableRow, null);
                    }
                }

                // Languages still parked lost their LCID to another row and were never claimed
                // back, so they are removed.
                foreach(Language changeLanguage in oldIdsByLcid.Values) {
                    definitionParent.Remove(changeLanguage);
                }
            }

            internal override EditorTable GetEditorTable(Node viewNode) {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.Functions = EditFunctions.RowAdd | EditFunctions.ColumnEdit | EditFunctions.Font | EditFunctions.RowDelete;
                editorTable.Caption = languageSystemHelper.ResTexts.GetText("Languages.Caption");
                editorTable.Symbol = "LanguageLanguage";
                editorTable.CreateAddRowService("", LanguageConsts.Columns.LCID);

                editorTable.PrimaryKey = new[] {
                    editorTable.Columns.AddAutoIncrement("UniqueDataRow")
                };
                // Unique rejects two rows with the same LCID, so the new LCIDs of the modified
                // rows are distinct from each other.
                editorTable.Columns.Add(LanguageConsts.Columns.LCID, typeof (int)).Unique = true;

                return editorTable;
            }

            internal override ConfigurationDictionary GetConfiguration(Node viewNode) {
                ConfigurationDictionary configuration = new ConfigurationDictionary(languageSystemHelper.ResTexts);
                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");

                ConfigurationEntry configurationEntry = configuration.AddVisibleConfigurationEntry(LanguageConsts.Columns.LCID,
                        FieldType.Enum, "Language.Column.LCID");
                configurationEntry.FrozenColumnIndex = 1;
                // The choices come from the locale list; InsertCustomerLanguages adds any LCIDs
                // the list lacks.
                configurationEntry.EnumerationValues = MelveLor.PDB.Helper.LanguageHelper.GetLocalesEnumeration();
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.VLM, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);

                return configuration;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, Language definition) {
                DataRow dataRow = editorTable.NewRow();
                WriteInDataRow(definition, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            internal override void WriteInDataRow(Language definition, DataRow dataRow) {
                if(definition != null && dataRow != null) {
                    dataRow[LanguageConsts.Columns.LCID] = definition.Lcid;
                }
            }

            /// <summary>Schreibt die Werte aus der DataRow in das Objekt.</summary>
            /// <param name="definition">Das zu bearbeitende Objekt.</param>
            /// <param name="dataRowInfo">Die DataRow mit den Werten.</param>
            /// <param name="dummyName"> Dummy name other than null if name must be changed.</param>
            internal override void WriteInObject(Language definition, DataRowInfo dataRowInfo, object dummyName) {
                // Does nothing unless the object, the row info and its DataRow are all present.
                // Otherwise it flags the language change on every write, even when the LCID stays
                // the same.
                if(definition != null && dataRowInfo != null && dataRowInfo.DataRow != null) {
                    languageSystemHelper.LanguageSystem.DBConnect.LanguageChanged(true);

                    // A non-null dummyName must be a boxed int and replaces the LCID; the callers
                    // here pass null, so the row's ID is used.
                    if(dummyName != null)  {
                        definition.Lcid = (int) dummyName;
                    } else {
                        if(definition.Lcid == 0 || definition.Lcid != dataRowInfo.ID)
                            definition.Lcid = dataRowInfo.ID;
                    }
                }
            }

            /// <summary>
            /// Searches NewPdbLanguageSystem.Languages linearly and returns the first match, or
            /// null when there is none. Because it reads the current Lcid values, ModifyDefinitions
            /// sees the LCIDs it has just changed.
            /// </summary>
            private Language FindLanguageByLcid(int lcid) {
                foreach(Language item in languageSystemHelper.NewPdbLanguageSystem.Languages) {
                    if(item.Lcid == lcid) {
                        return item;
                    }
                }

                return null;
            }
            /// <summary>  Sprachen, die nicht im Enumeration Value vorhanden sind, sind Kundensprachen.
            /// Diese werden nachträglich in das Enumeration Value eingefügt, damit sie im Anzeigetext vorhanden und anwählbar im Text sind.  
            /// Werden sie nicht eingefügt, dann entsteht beim Selektieren des Controls eine Exception.</summary>
            /// <param name="editorTable"></param>
            private void InsertCustomerLanguages(EditorTable editorTable) {
                if(editorTable.Configuration[LanguageConsts.Columns.LCID].EnumerationValues != null) {
                    foreach(DataRow dataRow in editorTable.Rows) {
                        bool isValuePresent = false;
                        foreach(EnumerationValue enumerationValue in editorTable.Configuration[LanguageConsts.Columns.LCID].EnumerationValues) {
                            // Both values are unboxed as int, so the LCID cell and every
                            // enumeration value must hold ints. Example: a row with LCID 5000 that
                            // is not in the locale list gets an entry whose value and text are
                            // both 5000.
                            if((int)dataRow[LanguageConsts.Columns.LCID] == (int)enumerationValue.Value) {
                                isValuePresent = true;
                                break;
                            }
                        }

                        if(!isValuePresent) {
                            editorTable.Configuration[LanguageConsts.Columns.LCID].EnumerationValues.Add(new EnumerationValue(dataRow[LanguageConsts.Columns.LCID], dataRow[LanguageConsts.Columns.LCID]));
                        }
                    }
                }
            }
        }
    }
}
