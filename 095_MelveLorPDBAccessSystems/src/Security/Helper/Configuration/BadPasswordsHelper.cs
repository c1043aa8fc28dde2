/*
 * Lets the editor show and change the project's list of forbidden passwords. GetItemsForView turns
 * each non-deleted row of the TusrBadPasswords project table into an EditorTable row with
 * Password, PlugInOptions and PlugInSourceProjectID columns, then finalises the table with
 * AcceptChanges and EndInit. SetItemsFromView applies the user's edits back in order: plug-in
 * flags first, then deleted rows are removed, added rows become new project rows, and modified
 * rows overwrite their linked project rows. The nested ItemDefinitionHelper holds the project
 * table and links each editor row to its source row; the delete and modify steps depend on those
 * links.
 */
using System;
using System.Data;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Security.Helper.Configuration
{
    /// <summary>
    /// Plugs the forbidden-password list into the ItemsHelper editor framework and leaves all
    /// reading and writing of project rows to the nested ItemDefinitionHelper.
    /// </summary>
    internal class BadPasswordsHelper : ItemsHelper<SecuritySystemHelper>
    {
        #region Private members
        private readonly SecuritySystemHelper securitySystemHelper;
        /// <summary>
        /// Created once per helper and kept for its lifetime, because it holds the links between
        /// editor rows and project rows that SetItemsFromView needs.
        /// </summary>
        private readonly ItemDefinitionHelper definitionHelper;
        #endregion

        #region Constructor / Destructor
        public BadPasswordsHelper(SecuritySystemHelper systemHelper) : base(systemHelper)
        {
            securitySystemHelper = systemHelper;
            definitionHelper = new ItemDefinitionHelper(securitySystemHelper);
        }
        #endregion

        #region 'Internal' finctionality
        /// <summary>
        /// Returns the table that GetDefinitions builds, or null if that is null. The table is
        /// first bound to the node and its freshly loaded rows committed, so that later edits count
        /// as changes against them.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            // Get the items from the project file into an EditorTable
            EditorTable table = definitionHelper.GetDefinitions(viewNode);

            if (table != null)
            {
                // Bad password settings need information about the node hierarchy
                table.ParentNode = viewNode;

                // Accept Changes => When setting a definition, all rows must be 
                // valid. Unchanged rows will have no effect, except for
                // the "OldRowIndex" AutoNumber"
                table.AcceptChanges();

                // EndInit => Now the configuration can be used to set the
                // column types and create validator objects. This will
                // also stop logging of changes
                table.EndInit();

                return table;
            }

            return null;
        }

        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // Runs before any definition is written, so whatever it stores in the editor table is
            // already there when WriteInModelDefinition reads the PlugInOptions column.
            securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

            // Write in actual definition
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, BadPasswordsConsts.Columns.Password);
            // Deletions run first, then new rows are created, then existing rows are overwritten;
            // each step reads only its own row list from editorTableHelper.
            definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);

            // Accept Changes => The new data is entered into the table,
            // so that the setting has no effect for most of the rows
            editorTable.AcceptChanges();
        }
        #endregion

        #region ItemDefinitionHelper
        /// <summary>
        /// Maps between TusrBadPasswords rows in the project file and EditorTable rows: one editor
        /// row per non-deleted project row, each linked back to its source row through
        /// definitionDataRowInfoHelper.
        /// </summary>
        private class ItemDefinitionHelper : PDB.Access.Systems.ItemDefinitionHelper<SecuritySystemHelper, Row<TusrBadPasswordsColumns>>
        {
            #region Constants
            private const int SecuritySystemTextGroupType = -4;
            private const int RightTextGroupType = -41;
            #endregion

            #region Private members
            private readonly SecuritySystemHelper securitySystemHelper;
            /// <summary>
            /// Fetched once in the constructor and shared by every method; when it is null,
            /// GetDefinitions returns the table without any password rows.
            /// </summary>
            private readonly TusrBadPasswords tusrBadPasswordsAll;
            /// <summary>
            /// Keeps the link from each editor row to its project row. NewDataRow and SetDefinition
            /// store the link, and GetDefinition reads it back for deletes and modifies.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TusrBadPasswordsColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TusrBadPasswordsColumns>>();
            #endregion

            public ItemDefinitionHelper(SecuritySystemHelper systemHelper) : base(systemHelper)
            {
                this.securitySystemHelper = systemHelper;
                this.tusrBadPasswordsAll = securitySystemHelper.SecuritySystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TusrBadPasswords>();
            }

            #region 'Internal' finctionality
            /// <summary>
            /// Builds the empty table and adds a row for each project row. It then hands the table
            /// to the plug-in helper and the project engine; both calls run even when no password
            /// row was added.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if (editorTable != null && tusrBadPasswordsAll != null)
                {
                    // Rows in the Deleted state are visited too; CreateNewDataRow skips them.
                    foreach (Row<TusrBadPasswordsColumns> badPassword in tusrBadPasswordsAll.Rows)
                    {
                        CreateNewDataRow(viewNode, editorTable, badPassword);
                    }
                }

                securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, true);
                securitySystemHelper.SecuritySystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);

                return editorTable;
            }

            /// <summary>
            /// Each added editor row becomes a new project row: CreateNewBadPassword seeds and
            /// links it, then WriteInModelDefinition overwrites its fields with the editor values.
            /// </summary>
            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo addedDataRowInfo in editorTableHelper.AddedRows)
                {
                    WriteInModelDefinition(viewNode, CreateNewBadPassword(viewNode, addedDataRowInfo), addedDataRowInfo);
                }
            }

            /// <summary>
            /// All linked project rows are looked up before the first deletion, so each lookup runs
            /// against the table as it stood before this edit.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                System.Collections.Generic.List<Row<TusrBadPasswordsColumns>> badPasswordsForRightsInConfigurationToDelete = new System.Collections.Generic.List<Row<TusrBadPasswordsColumns>>();
                foreach (DataRowInfo deletedDataRowInfo in editorTableHelper.DeletedRows)
                {
                    badPasswordsForRightsInConfigurationToDelete.Add(definitionDataRowInfoHelper.GetDefinition(deletedDataRowInfo));
                }
                DeleteBadPasswords(badPasswordsForRightsInConfigurationToDelete);
            }

            /// <summary>
            /// Every field of a modified row is written back, whether or not the user changed it,
            /// into the project row that the editor row was loaded from.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfoModified modifiedDataRowInfo in editorTableHelper.ModifiedRows)
                {
                    WriteInModelDefinition(viewNode, definitionDataRowInfoHelper.GetDefinition(modifiedDataRowInfo), modifiedDataRowInfo);
                }
            }

            /// <summary>
            /// Calls BeginInit but not EndInit. GetItemsForView ends initialisation after the rows
            /// are loaded and accepted, so rows added in between are not logged as changes.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();

                // Every EditorTable must have a configuration
                editorTable.Configuration = GetConfiguration(viewNode);

                // Which function should be available at the editor
                editorTable.Functions = EditFunctions.CoupleAddDelete |
                    EditFunctions.CoupleCopyPaste |
                    EditFunctions.CoupleCopyPasteMulti;

                // Set Definition data
                editorTable.Symbol = "UserForbiddenPasswords";
                editorTable.Caption = this.securitySystemHelper.ResTexts.GetText("LockedPasswords.Caption");
                editorTable.CaptionItems = this.securitySystemHelper.ResTexts.GetText("LockedPassword.Caption");
                // The add-row service is tied to the Password column, the same column that
                // EditorTableHelper is given to name rows.
                editorTable.CreateAddRowService(this.securitySystemHelper.ResTexts.GetText("LockedPassword.New"), BadPasswordsConsts.Columns.Password);

                // In every ItemsEditorTable there must be the columns ItemName and RowState.
                this.definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);

                // Add special columns
                editorTable.Columns.Add<string>(BadPasswordsConsts.Columns.Password, string.Empty, true);
                // PlugInOptions defaults to 0, the same value that CreateNewBadPassword seeds and
                // that WriteInModelDefinition falls back to.
                editorTable.Columns.Add<int>("PlugInOptions", 0, false);
                // Added without a default value; on save, the project row's copy is not taken from
                // this column but recomputed by GetPlugInSourceProjectsProjectID.
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

                return editorTable;
            }

            /// <summary>
            /// Only the Password column gets a visible configuration entry; the plug-in columns get
            /// none here.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                // A ConfigurationDictionary with the translated texts is necessary to create the configuration
                ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(securitySystemHelper.ResTexts);

                // 1. Password
                ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(BadPasswordsConsts.Columns.Password, FieldType.Text, "BadPassword.Column.Password");
                configurationEntry.FrozenColumnIndex = 1;
                // Input validation for the password text is chosen by the node's system type and
                // node type, so different nodes can reject different inputs.
                configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.Value,
                                                                                                  viewNode.SystemType,
                                                                                                  viewNode.NodeType,
                                                                                                  true,
                                                                                                  configurationEntry.ClipboardName,
                                                                                                  -1);

                return configurationDictionary;
            }

            /// <summary>
            /// Rows already marked Deleted in the project table are left out so that they do not
            /// appear in the editor.
            /// </summary>
            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TusrBadPasswordsColumns> badPassword)
            {
                if (badPassword.State != RowState.Deleted)
                {
                    DataRow dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, badPassword);
                    WriteInDataRow(viewNode, badPassword, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Copies the three stored fields into the editor row; a null project row or a null
            /// editor row leaves everything unchanged.
            /// </summary>
            internal override void WriteInDataRow(Node viewNode, Row<TusrBadPasswordsColumns> badPassword, DataRow dataRow)
            {
                if (badPassword != null && dataRow != null)
                {
                    dataRow[BadPasswordsConsts.Columns.Password] = badPassword[TusrBadPasswordsColumns.Password];
                    dataRow["PlugInOptions"] = badPassword[TusrBadPasswordsColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = badPassword[TusrBadPasswordsColumns.PlugInSourceProjectID];
                }
            }

            /// <summary>
            /// Reverses WriteInDataRow, except that the source project ID comes from the project
            /// engine rather than from the editor row.
            /// </summary>
            internal override void WriteInModelDefinition(Node viewNode, Row<TusrBadPasswordsColumns> badPassword, DataRowInfo dataRowInfo)
            {
                badPassword[TusrBadPasswordsColumns.Password] = dataRowInfo.GetValue(BadPasswordsConsts.Columns.Password, string.Empty);
                // A missing PlugInOptions value falls back to the column default, which
                // GetEditorTable sets to 0.
                badPassword[TusrBadPasswordsColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                badPassword[TusrBadPasswordsColumns.PlugInSourceProjectID] = securitySystemHelper.SecuritySystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
            }
            #endregion

            #region 'Internal' helpers
            /// <summary>
            /// Seeds the new row with PlugInOptions 0 and the editor row's name as the password,
            /// adds it to the table and links it to the editor row, so it holds valid values before
            /// WriteInModelDefinition fills it.
            /// </summary>
            private Row<TusrBadPasswordsColumns> CreateNewBadPassword(Node viewNode, DataRowInfo dataRowInfo)
            {
                Row<TusrBadPasswordsColumns> badPassword = tusrBadPasswordsAll.NewRow();
                badPassword[TusrBadPasswordsColumns.PlugInOptions] = 0;
                badPassword[TusrBadPasswordsColumns.Password] = dataRowInfo.Name;
                tusrBadPasswordsAll.AddRow(badPassword, false);

                // Without this link, a later modify of the same editor row could not find its
                // project row through GetDefinition.
                definitionDataRowInfoHelper.SetDefinition(dataRowInfo, badPassword);

                return badPassword;
            }

            /// <summary>
            /// Returns once every row is deleted, so the later add and modify steps run after the
            /// deletions, and exceptions are passed back to the caller.
            /// </summary>
            private void DeleteBadPasswords(System.Collections.Generic.List<Row<TusrBadPasswordsColumns>> badPasswordsToDelete)
            {
                foreach (Row<TusrBadPasswordsColumns> badPasswordToDelete in badPasswordsToDelete)
                {
                    tusrBadPasswordsAll.DeleteRowAsync(badPasswordToDelete).GetAwaiter().GetResult();
                }
            }
            #endregion
        }
        #endregion
    }
}
