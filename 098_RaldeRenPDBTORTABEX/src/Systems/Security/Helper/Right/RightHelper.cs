/*
 * Builds an editor table of security rights from the UserManagerSystem in
 * SecuritySystemHelper.NewPdbSecuritySystem, and writes the user's edits back to it.
 * GetItemsForView asks the nested ItemDefinitionHelper for a configured table with one row per
 * right, then marks the table unchanged and initialized. SetItemsFromView passes the table's
 * deleted, modified and added rows through that helper. Each write keeps user groups in step:
 * group RightNames lists follow renames, removals and edits to the Groups column, group checksums
 * are recomputed, and localized texts are renamed or removed along with the right.
 */
using System.Collections.Generic;
using System.Data;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Security.Helper.Right
{
    /// <summary>
    /// Holds key names for the rights node and its columns; the table code below uses literal
    /// strings with the same values.
    /// </summary>
    class RightConsts
    {
        internal class Nodes
        {
            internal const string KeyRoot = "Rights";
        }

        internal class Columns
        {
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string Enabled = "Enabled";
            internal const string LanguageText = "LanguageText";
            internal const string ParamNames = "ParamNames";
            internal const string Comment = "Comment";
            internal const string Groups = "Groups";
        }
    }

    class RightHelper : ItemsHelper<SecuritySystemHelper>
    {
        internal RightHelper(SecuritySystemHelper securitySystemHelper) : base(securitySystemHelper)
        {
            securitrySystemHelper = securitySystemHelper;
            itemDefinitionHelper = new ItemDefinitionHelper(securitrySystemHelper);
        }

        /// <summary>
        /// Both fields are set in the constructor from the same SecuritySystemHelper, so the view
        /// and the definition helper read and write one NewPdbSecuritySystem.
        /// </summary>
        private SecuritySystemHelper securitrySystemHelper;
        private ItemDefinitionHelper itemDefinitionHelper;

        /// <summary>
        /// If GetDefinitions returns null, this returns null and skips all initialization.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            var editorTable = itemDefinitionHelper.GetDefinitions(viewNode,
                securitrySystemHelper.NewPdbSecuritySystem);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // Accepting the freshly loaded rows marks them unchanged, so a later
                // SetItemsFromView sees only the user's own edits as added, modified or deleted
                // rows.
                editorTable.AcceptChanges();
                // Closes the BeginInit that GetEditorTable opened before adding columns and rows.
                editorTable.EndInit();

                // The Initialized flag is set only when the table is a UserEditorTable.
                UserEditorTable userEditorTable = editorTable as UserEditorTable;
                if (userEditorTable != null)
                    userEditorTable.Initialized = true;
            }

            return editorTable;
        }

        /// <summary>
        /// Order matters: deletions and renames run first so that a deleted or renamed name is free
        /// again before an added row with the same name is checked.
        /// </summary>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            UserManagerSystem newPdbUserManagerSystem = securitrySystemHelper.NewPdbSecuritySystem;
            // Rows are matched to rights through the "Name" column.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            itemDefinitionHelper.RemoveDefinitions(viewNode, newPdbUserManagerSystem, editorTableHelper);
            // A new dictionary on each call collects rights that are parked under temporary names
            // while the modified rows are processed in this call.
            itemDefinitionHelper.ModifyDefinitions(viewNode, newPdbUserManagerSystem, editorTableHelper,
                new Dictionary<string, RaldeRen.ProjectFileModel.Right>());
            itemDefinitionHelper.AddDefinitions(viewNode, newPdbUserManagerSystem, editorTableHelper);
            // Accepting the changes after writing stops the same edits from being applied again on
            // the next save.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Converts between Right objects and editor rows, and updates user-group membership,
        /// checksums and localized texts whenever a right changes.
        /// </summary>
        internal class ItemDefinitionHelper : RaldeRen.PDB.TORTABEX.ItemDefinitionHelper<SecuritySystemHelper, RaldeRen.ProjectFileModel.Right, UserManagerSystem>
        {
            #region Defaultvalues
            /// <summary>
            /// A default-constructed Right supplies the column defaults, and the fallback Comment
            /// and Enabled values when a row lacks them.
            /// </summary>
            private RaldeRen.ProjectFileModel.Right rightDefaultValues = new RaldeRen.ProjectFileModel.Right();
            #endregion

            private SecuritySystemHelper securitySystemHelper;

            internal ItemDefinitionHelper(SecuritySystemHelper securitySystemHelper) : base(securitySystemHelper)
            {
                this.securitySystemHelper = securitySystemHelper;
            }

            #region Parent-defintions
            /// <summary>
            /// A null definitionParent still returns a configured table, just with no rows.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode, UserManagerSystem definitionParent)
            {
                EditorTable editorTable = GetEditorTable(viewNode);

                if (editorTable != null && definitionParent != null)
                    foreach (RaldeRen.ProjectFileModel.Right definition in definitionParent.Rights)
                        CreateNewDataRow(editorTable, definition);

                return editorTable;
            }

            /// <summary>
            /// Added rows whose name already exists among the rights are skipped without notice.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, UserManagerSystem definitionParent, EditorTableHelper editorTableHelper)
            {
                if (definitionParent != null)
                {
                    foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                    {
                        if (!definitionParent.Rights.Contains(dataRowInfo.Name))
                        {
                            // The name is set from the Name column, with "" as fallback, before
                            // WriteInObject runs. When it equals dataRowInfo.Name and is not
                            // empty, WriteInObject takes no rename branch and renames no language
                            // keys.
                            RaldeRen.ProjectFileModel.Right definition = new RaldeRen.ProjectFileModel.Right();
                            definition.Name = (string)dataRowInfo.GetValue(RightConsts.Columns.Name, "");
                            definitionParent.Rights.Add(definition);
                            WriteInObject(definition, dataRowInfo, null);
                        }
                    }
                }
            }

            /// <summary>
            /// Handles each deleted row whose name still exists as a right. The right's name is
            /// first taken out of every group, then its localized texts are removed, then the right
            /// itself, and finally checksums are recomputed against the updated group lists. Names
            /// that are not found are ignored.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, UserManagerSystem definitionParent, EditorTableHelper editorTableHelper)
            {
                if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
                {
                    RaldeRen.ProjectFileModel.Right definition;

                    foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                    {
                        if (definitionParent.Rights.Contains(dataRowInfo.Name))
                        {
                            definition = definitionParent.Rights[dataRowInfo.Name];

                            RemoveRightInGroups(definition.Name);

                            GlobalFunctions.RemoveLocalizedText(securitySystemHelper.NewPdbLanguageSystem.Languages,
                               definition.LocalizableName);

                            definitionParent.Rights.Remove(definition);

                            CalculateUserGroupCheckSums();

                        }
                    }
                }
            }

            /// <summary>
            /// One dummyNameDefintions dictionary is passed to every modified row, so a right
            /// parked by one row can be picked up again by a later row in the same pass.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, UserManagerSystem definitionParent,
                EditorTableHelper editorTableHelper, Dictionary<string, RaldeRen.ProjectFileModel.Right> dummyNameDefintions)
            {
                if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
                {
                    foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                        ModifyDefinition(definitionParent, dataRowInfoModified, dummyNameDefintions);
                }
            }
            #endregion

            /// <summary>
            /// Opens initialization with BeginInit; GetItemsForView ends it with EndInit after the
            /// rows are filled.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                RightsEditorTable editorTable = new RightsEditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.Functions = EditFunctions.All;
                editorTable.Symbol = "UserRight";
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RightsDataRowObject";
                editorTable.Caption = securitySystemHelper.ResTexts.GetText("Rights.Caption");
                editorTable.CaptionItems = securitySystemHelper.ResTexts.GetText("Right.Caption");
                editorTable.CreateAddRowService(securitySystemHelper.ResTexts.GetText("Right.New"), "Name");

                // The primary key is an auto-increment UniqueDataRow column rather than Name, so
                // two rows can share a name while the user is still editing.
                editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };

                editorTable.Columns.Add<string>("Name", null, true);
                editorTable.Columns.Add<string>("Comment", rightDefaultValues.Comment);
                editorTable.Columns.Add<bool>("Enabled", rightDefaultValues.Enabled);

                securitySystemHelper.SecuritySystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntries(editorTable, editorTable.Configuration);

                // A DataColumn DefaultValue would give every new row the same List instance. The
                // TableNewRow handler on the next line therefore assigns each new row its own
                // list.
                editorTable.Columns.Add("ParamNames", typeof(List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>)).DefaultValue = new List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>();
                editorTable.TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>(); };

                return editorTable;
            }

            /// <summary>
            /// The configuration is rebuilt on each call, so the Groups enumeration reflects the
            /// user groups at the time the table is opened.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configuration = new ConfigurationDictionary(securitySystemHelper.ResTexts);
                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");

                configuration.AddInvisibleConfigurationEntry("ParamNames", "Right.Column.TextParameters");

                ConfigurationEntry configurationEntry = configuration.AddVisibleConfigurationEntry("Name",
                    FieldType.VMLName, "Right.Column.Name");
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(securitySystemHelper.SecuritySystem.DBConnect.ProjectInfo.ProjectType,
                    MelveLor.Development.ItemSelectionDialogFilter.ProviderType.Caption, viewNode.SystemType,
                    viewNode.NodeType, true, configurationEntry.ClipboardName);
                configuration.AddVisibleConfigurationEntry("Comment", FieldType.VMLName, "Right.Column.Comment");
                configuration.AddVisibleConfigurationEntry("Enabled", FieldType.CheckBox, "Right.Column.Enabled");

                // Each user group gets an enumeration index in collection order; for groups Admin
                // then Operator, the values are (0, Admin) and (1, Operator).
                configurationEntry = configuration.AddInvisibleConfigurationEntry("Groups", "Right.Column.UserGroups");
                int i = 0;
                foreach (RaldeRen.ProjectFileModel.UserGroup userGroup in securitySystemHelper.NewPdbSecuritySystem.UserGroups)
                {
                    configurationEntry.EnumerationValues.Add(new EnumerationValue(i, userGroup.Name));
                    i++;
                }

                return configuration;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, RaldeRen.ProjectFileModel.Right definition)
            {
                DataRow dataRow = editorTable.NewRow();
                // WriteInDataRow casts dataRow["Groups"] to GroupToElementsConnections and adds to
                // it, so an empty instance must be in place first.
                dataRow["Groups"] = new GroupToElementsConnections();
                WriteInDataRow(definition, dataRow);

                editorTable.Rows.Add(dataRow);
            }

            internal override void WriteInDataRow(RaldeRen.ProjectFileModel.Right definition, DataRow dataRow)
            {
                // Does nothing when either the definition or the row is null.
                if (definition != null && dataRow != null)
                {
                    dataRow["Name"] = definition.Name;
                    dataRow["Comment"] = definition.Comment;
                    dataRow["Enabled"] = definition.Enabled;

                    GlobalFunctions.SetDataRowTexts(dataRow,
                       securitySystemHelper.SecuritySystem.DBConnect.TextsLanguages,
                       securitySystemHelper.SecuritySystem.DBConnect.LocalizedTextsHelper,
                       securitySystemHelper.SecuritySystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem,
                       definition.LocalizableName);

                    dataRow["ParamNames"] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);

                    GroupToElementsConnections groupToElementConnections = (GroupToElementsConnections)dataRow["Groups"];
                    // Adds one connection per user group, each with index 0, marked connected when
                    // that group's RightNames already contain this right's name.
                    foreach (RaldeRen.ProjectFileModel.UserGroup userGroup in securitySystemHelper.NewPdbSecuritySystem.UserGroups)
                        groupToElementConnections.AddConnection(userGroup.Name, 0, userGroup.RightNames.Contains(definition.Name));
                }
            }

            /// <summary>
            /// A non-null dummyName parks the right under that temporary name. Otherwise the right
            /// is renamed when its name is empty or differs from the row's Name. Group lists are
            /// updated before definition.Name changes, because ModifyRightInGroups searches for the
            /// old name. oldLangName is captured before the rename so RenameLanguageKeys can move
            /// texts from the old key to the new one.
            /// </summary>
            internal override void WriteInObject(RaldeRen.ProjectFileModel.Right definition, DataRowInfo dataRowInfo, object dummyName)
            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    string oldLangName = null;

                    if (dummyName != null)
                    {
                        ModifyRightInGroups(definition.Name, dummyName.ToString());
                        oldLangName = definition.LocalizableName;
                        definition.Name = (string)dummyName;
                    }

                    else if (string.IsNullOrEmpty(definition.Name) || definition.Name != dataRowInfo.Name)
                    {
                        ModifyRightInGroups(definition.Name, dataRowInfo.Name);
                        oldLangName = definition.LocalizableName;
                        definition.Name = dataRowInfo.Name;
                    }

                    definition.Comment = (string)dataRowInfo.GetValue("Comment", rightDefaultValues.Comment);
                    definition.Enabled = (bool)dataRowInfo.GetValue("Enabled", rightDefaultValues.Enabled);

                    // Group edits run after any rename, so memberships are recorded under the
                    // right's current name.
                    GroupToElementsConnections groupToElementsConnections = (GroupToElementsConnections)dataRowInfo.GetValue("Groups");
                    CheckRightInUserGroups(groupToElementsConnections, definition.Name);

                    // Language keys are renamed only when a rename happened and the right has a
                    // Parent.
                    if (definition.Parent != null && oldLangName != null)
                        GlobalFunctions.RenameLanguageKeys(securitySystemHelper.NewPdbLanguageSystem.Languages,
                            oldLangName, definition.LocalizableName);

                    GlobalFunctions.SetDefinitionTexts(securitySystemHelper.SecuritySystem.DBConnect.TextsLanguages,
                       securitySystemHelper.SecuritySystem.DBConnect.LocalizedTextsHelper,
                       securitySystemHelper.SecuritySystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem,
                       definition.LocalizableName, dataRowInfo.DataRow);

                    AttachedParameterHelper.SetTextAttachedParameters(
                        dataRowInfo.GetValue("ParamNames") as List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>,
                        definition.AttachedParameters);

                    // Recomputed last, after all edits to group RightNames for this right.
                    CalculateUserGroupCheckSums();
                }
            }

            private void CalculateUserGroupCheckSums()
            {
                foreach (RaldeRen.ProjectFileModel.UserGroup definition in securitySystemHelper.NewPdbSecuritySystem.UserGroups)
                    definition.Checksum = definition.CalculateCheckSum();
            }

            private void ModifyRightInGroups(string oldRightName, string newRightName)
            {
                foreach (RaldeRen.ProjectFileModel.UserGroup definition in securitySystemHelper.NewPdbSecuritySystem.UserGroups)
                {
                    // Only groups that held the old name receive the new one. AddOnce avoids a
                    // duplicate entry if the group already lists the new name.
                    if (definition.RightNames.Contains(oldRightName))
                    {
                        definition.RightNames.Remove(oldRightName);
                        definition.RightNames.AddOnce(newRightName);
                    }
                }
            }

            private void RemoveRightInGroups(string rightName)
            {
                foreach (RaldeRen.ProjectFileModel.UserGroup definition in securitySystemHelper.NewPdbSecuritySystem.UserGroups)
                {
                    if (definition.RightNames.Contains(rightName))
                        definition.RightNames.Remove(rightName);
                }
            }

            /// <summary>
            /// Handles renames that may collide with an existing name, including swaps. For
            /// example, with rights A and B in one pass: the first row (OldName A, Name B) finds B
            /// occupied, parks B under a dummy name D and records it under key "B", then renames A
            /// to B. The second row (OldName B, Name A) finds key "B" in the dictionary and takes
            /// the parked right back out; A is no longer taken, so it renames D to A. The outcome
            /// is the two rights swapped.
            /// </summary>
            private void ModifyDefinition(UserManagerSystem newPdbUserManagerSystem, DataRowInfoModified dataRowInfoModified,
               Dictionary<string, RaldeRen.ProjectFileModel.Right> dummyNameDefintions)
            {
                RaldeRen.ProjectFileModel.Right definition;
                if (newPdbUserManagerSystem.Rights.Contains(dataRowInfoModified.OldName))
                {
                    definition = newPdbUserManagerSystem.Rights[dataRowInfoModified.OldName];
                    RaldeRen.ProjectFileModel.Right doppDefintion = null;

                    if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                    {
                        if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                        {
                            definition = dummyNameDefintions[dataRowInfoModified.OldName];
                            dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                        }

                        if (newPdbUserManagerSystem.Rights.Contains(dataRowInfoModified.Name))
                        {
                            doppDefintion = newPdbUserManagerSystem.Rights[dataRowInfoModified.Name];
                            dummyNameDefintions.Add(doppDefintion.Name,
                                doppDefintion);
                            // Parking also writes this row's Comment, Enabled, group and text
                            // values into the displaced right; the row that later claims it
                            // overwrites them.
                            WriteInObject(doppDefintion, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                        }
                    }

                    WriteInObject(definition, dataRowInfoModified, null);
                }
            }

            private void CheckRightInUserGroups(GroupToElementsConnections groupToElementsConnections, string rightName)
            {
                // Applies nothing unless the connections report a change, and then applies only
                // the connections marked Changed. Connecting uses AddOnce, so the right is listed
                // at most once; disconnecting removes the name only if it is present.
                if (groupToElementsConnections != null && groupToElementsConnections.CollectionChanged())
                {
                    foreach (MelveLor.PDB.Collections.GroupToElementConnection grpToConnection in
                        groupToElementsConnections)
                    {
                        if (grpToConnection.Changed)
                        {
                            RaldeRen.ProjectFileModel.UserGroup definition = securitySystemHelper.NewPdbSecuritySystem.UserGroups[grpToConnection.Name];

                            if (grpToConnection.Connected)
                                definition.RightNames.AddOnce(rightName);
                            else if (definition.RightNames.Contains(rightName))
                                definition.RightNames.Remove(rightName);
                        }
                    }
                }
            }
        }
    }
}
