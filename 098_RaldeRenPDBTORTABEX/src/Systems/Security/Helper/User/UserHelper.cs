/*
 * Connects the user editor table to the project's user list. UserHelper resolves the user group
 * behind a view node and hands the work to the nested ItemDefinitionHelper. That helper builds a
 * UserEditorTable holding the users of the group's parent user manager system, filtered to the
 * group, and on save applies deleted, modified and added rows back to that user list.
 * GetEditorTable leaves the table inside BeginInit, and GetItemsForView ends it after the rows are
 * loaded. A save runs remove, modify and add in that order, then accepts the table's changes.
 */
using System.Data;
using System.Collections.Generic;
using RaldeRen.PDB.TORTABEX.Systems.Security.Helper;
using RaldeRen.ProjectFileModel;
using Help = RaldeRen.PDB.TORTABEX.Systems.Security.Helper;
using MelveLor.PDB;
using RaldeRen.PDB.TORTABEX.Systems.Security.Helper.User;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.PDB.TORTABEX.Systems.Security.ExtensionMethods.UserExtensions;
using Collections = MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Security.Helper.User
{
    using Collections = MelveLor.PDB.Collections;
    /// <summary>
    /// A helper class for MelveLor.PDB.UserEditorTable.
    /// </summary>
    internal class UserHelper : ItemsHelper<SecuritySystemHelper>
    {
        #region Fields

        /// <summary>
        /// Same instance passed to the base constructor; kept here to reach
        /// SecuritySystem.DBConnect when resolving the group of a view node.
        /// </summary>
        private SecuritySystemHelper securitrySystemHelper;
        /// <summary>
        /// Created once per UserHelper and shared by loading and saving, so its userDefaultValues
        /// instance serves both directions.
        /// </summary>
        private ItemDefinitionHelper itemDefinitionHelper;

        #endregion

        #region Constructors
        
        internal UserHelper(SecuritySystemHelper securitySystemHelper)
            : base(securitySystemHelper)
        {
            securitrySystemHelper = securitySystemHelper;
            itemDefinitionHelper = new ItemDefinitionHelper(securitrySystemHelper);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Returns null when GetEditorTable yields null; a null group yields an empty but
        /// configured table.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            ProjectFileModel.UserGroup definitionParent = GlobalFunctions.GetHierarchicalItemFromViewNode(securitrySystemHelper.SecuritySystem.DBConnect, viewNode) as ProjectFileModel.UserGroup;
            EditorTable userEditorTable = itemDefinitionHelper.GetDefinitions(viewNode, definitionParent);

            if (userEditorTable != null)
            {
                userEditorTable.ParentNode = viewNode;
                // Accepting right after the load marks the loaded rows unchanged, so only later
                // edits show up as added, modified or deleted rows on save.
                userEditorTable.AcceptChanges();
                // Closes the BeginInit opened in GetEditorTable.
                userEditorTable.EndInit();

                UserEditorTable userTable = userEditorTable as UserEditorTable;

                if (userTable != null)
                {
                    userTable.Initialized = true;
                }
            }

            return userEditorTable;
        }

        /// <summary>
        /// A null group makes all three steps do nothing, but the table's changes are still
        /// accepted.
        /// </summary>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            ProjectFileModel.UserGroup newProjectItem = GlobalFunctions.GetHierarchicalItemFromViewNode(securitrySystemHelper.SecuritySystem.DBConnect, viewNode) as ProjectFileModel.UserGroup;
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // Removal runs first because AddDefinitions skips any name still in the user list, so
            // a new row reusing a deleted user's name would otherwise be dropped.
            itemDefinitionHelper.RemoveDefinitions(viewNode, newProjectItem, editorTableHelper);

            // Lives for one save only and is shared by every modified row, so a user moved aside
            // by one rename can be picked up again by a later row.
            Dictionary<string, ProjectFileModel.User> dummyNameDefintions = new Dictionary<string, ProjectFileModel.User>();
            itemDefinitionHelper.ModifyDefinitions(viewNode, newProjectItem, editorTableHelper, dummyNameDefintions);
            itemDefinitionHelper.AddDefinitions(viewNode, newProjectItem, editorTableHelper);

            // Clears change tracking so the next save sees only edits made after this one.
            editorTable.AcceptChanges();
        }
        #endregion

        #region Internals

        /// <summary>
        /// Maps ProjectFileModel.User objects to and from rows of a UserEditorTable for one user
        /// group.
        /// </summary>
        internal class ItemDefinitionHelper : ItemDefinitionHelper<SecuritySystemHelper, ProjectFileModel.User, ProjectFileModel.UserGroup>
        {
            #region Fields

            private SecuritySystemHelper securitySystemHelper;
            /// <summary>
            /// Fresh User whose property values act as column defaults and as fallbacks when a row
            /// lacks a value.
            /// </summary>
            private ProjectFileModel.User userDefaultValues = new ProjectFileModel.User();

            #endregion

            #region Constructors

            internal ItemDefinitionHelper(SecuritySystemHelper securitySystemHelper) : base(securitySystemHelper)
            {
                this.securitySystemHelper = securitySystemHelper;
            }

            #endregion

            #region Methods
            internal override EditorTable GetDefinitions(Node viewNode, ProjectFileModel.UserGroup definitionParent)
            {
                EditorTable editorTable = GetEditorTable(viewNode);

                if (editorTable != null && definitionParent != null)
                {
                    // Loads every user of the parent user manager system, not just this group; the
                    // row filter set in GetEditorTable hides other groups' users.
                    foreach (ProjectFileModel.User definition in definitionParent.Parent.Users)
                    {
                        CreateNewDataRow(editorTable, definition);
                    }
                }
                
                return editorTable;
            }

            internal override void AddDefinitions(Node viewNodeParent, ProjectFileModel.UserGroup definitionParent, EditorTableHelper editorTableHelper)
            {
                if (definitionParent != null)
                {
                    foreach (DataRowInfo addedLocalResourceToAdd in editorTableHelper.AddedRows)
                    {
                        // Checks the row's Name against the existing list; a row whose name
                        // already exists is skipped and no user is created for it.
                        if (!definitionParent.Parent.Users.Contains(addedLocalResourceToAdd.Name))
                        {
                            ProjectFileModel.User item = new ProjectFileModel.User();
                            item.Name = (string)addedLocalResourceToAdd.GetValue("Name", "");
                            // A new user always joins the group being saved, whatever the row's
                            // UserGroup column holds.
                            item.GroupName = definitionParent.Name;
                            definitionParent.Parent.Users.Add(item);

                            // Called after the user is in the list, with a null dummy name so the
                            // name comes from the row.
                            WriteInObject(item, addedLocalResourceToAdd, null);
                        }
                    }
                }
            }

            /// <summary>
            /// Users are removed by name from the whole user manager system, not only from this
            /// group; deleted rows whose name is not in the list are ignored.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, ProjectFileModel.UserGroup definitionParent, EditorTableHelper editorTableHelper)
            {
                if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
                {
                    ProjectFileModel.User foundActionDefinition = null;

                    UserManagerSystem UserManagerSystem = definitionParent.Parent;

                    foreach (DataRowInfo deletedUserToRemove in editorTableHelper.DeletedRows)
                    {
                        if (UserManagerSystem.Users.Contains(deletedUserToRemove.Name))
                        {
                            foundActionDefinition = UserManagerSystem.Users[deletedUserToRemove.Name];
                            UserManagerSystem.Users.Remove(foundActionDefinition);
                        }
                    }
                }
            }

            internal override void ModifyDefinitions(Node viewNodeParent, ProjectFileModel.UserGroup definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, ProjectFileModel.User> dummyNameDefintions)
            {
                if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
                {
                    foreach (DataRowInfoModified modifiedLocalSymbolToModify in editorTableHelper.ModifiedRows)
                    {
                        ModifyDefinition(definitionParent, modifiedLocalSymbolToModify, dummyNameDefintions);
                    }
                }
            }

            /// <summary>
            /// Leaves the table inside BeginInit; the caller must call EndInit once rows are
            /// loaded.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                UserEditorTable editorTable = new UserEditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.Functions = EditFunctions.NewRow | EditFunctions.Modify | EditFunctions.Delete | EditFunctions.SaveToFileView;
                editorTable.Symbol = "UserUser";
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserDataRowObject";
                editorTable.Caption = securitySystemHelper.ResTexts.GetText("Users.Caption");
                editorTable.CaptionItems = securitySystemHelper.ResTexts.GetText("User.Caption");

                editorTable.TemplateName = securitySystemHelper.ResTexts.GetText("User.New");

                // An auto-increment key identifies rows, since Name is editable and can change.
                editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };

                editorTable.Columns.Add<string>("Name", null, true);

                editorTable.Columns.Add<string>("FullName", "", true);

                editorTable.Columns.Add<string>("Comment", userDefaultValues.Comment, false);

                // New rows default to the current view's group, which keeps them visible under the
                // row filter below.
                editorTable.Columns.Add<string>("UserGroup", viewNode.Text, false);

                editorTable.Columns.Add<string>("Code", userDefaultValues.Code, false);

                editorTable.Columns.Add<int>("Checksum", userDefaultValues.Checksum, false);

                editorTable.Columns.Add<string>("Password", null, false);
                editorTable.Columns.Add<string>("PasswordCrypt", "", false);

                editorTable.Columns.Add<UserState>("UserState", userDefaultValues.State, false);

                editorTable.Columns.Add<string>("RemoteUserGroupMapping", "", false);

                // Single quotes are doubled as DataView filter syntax requires, so a group named
                // O'Neil gives UserGroup = 'O''Neil'; a null Text filters on the empty string.
                editorTable.DefaultView.RowFilter = "UserGroup = '" + (viewNode.Text ?? "").Replace("'", "''") + "'";

                return editorTable;
            }

            internal override Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                Collections.ConfigurationDictionary configurationDictionary = new Collections.ConfigurationDictionary(securitySystemHelper.ResTexts);
                // Helper columns hidden from the grid but still part of the table.
                configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
                configurationDictionary.AddInvisibleConfigurationEntry("RemoteUserGroupMapping");
                configurationDictionary.AddInvisibleConfigurationEntry("Checksum");
                configurationDictionary.AddInvisibleConfigurationEntry("UserGroup");

                Collections.ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", Collections.FieldType.String, "User.Column.Name");
                // Keeps the Name column fixed while the grid scrolls horizontally.
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Cpb, viewNode.SystemType, viewNode.NodeType, true,
                    configurationEntry.ClipboardName, -1);


                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("FullName", Collections.FieldType.String, "User.Column.FullName");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Cpb, viewNode.SystemType, viewNode.NodeType, true,
                    configurationEntry.ClipboardName, -1);

                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("PasswordCrypt", Collections.FieldType.String, "User.Column.PasswordCrypt");
                // Added through the visible path and then hidden, so it has a caption but is not
                // shown.
                configurationEntry.Visible = false;

                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Comment", Collections.FieldType.String, "User.Column.Comment");

                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Password", Collections.FieldType.PasswordString, "User.Column.Password");

                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Code", Collections.FieldType.String, "User.Column.Code");

                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("UserState", Collections.FieldType.Enumeration, "User.Column.UserState");
                // Only the values 0, 1 and 3 get localized texts; no other value is offered in the
                // list.
                configurationEntry.EnumerationValues.Add(0, securitySystemHelper.ResTexts.GetText("User.Column.UserState.EnumValue.0"));
                configurationEntry.EnumerationValues.Add(1, securitySystemHelper.ResTexts.GetText("User.Column.UserState.EnumValue.1"));
                configurationEntry.EnumerationValues.Add(3, securitySystemHelper.ResTexts.GetText("User.Column.UserState.EnumValue.3"));

                return configurationDictionary;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, ProjectFileModel.User definition)
            {
                DataRow newRow = editorTable.NewRow();
                WriteInDataRow(definition, newRow);

                // The row is filled before it is added, so the table receives it complete.
                editorTable.Rows.Add(newRow);
            }

            internal override void WriteInDataRow(ProjectFileModel.User definition, DataRow dataRow)
            {
                if (definition != null && dataRow != null)
                {
                    dataRow["Name"] = definition.Name;
                    dataRow["FullName"] = definition.FullName;
                    dataRow["UserGroup"] = definition.GroupName;
                    dataRow["Code"] = definition.Code;
                    dataRow["UserState"] = definition.State;
                    dataRow["Comment"] = definition.Comment;
                    dataRow["Checksum"] = definition.Checksum;

                    // The Password column holds the stored crypted integer, not clear text, and
                    // PasswordCrypt is emptied so WriteInObject will not read it back as a value
                    // to store.
                    dataRow["Password"] = definition.CryptedPassword;
                    dataRow["PasswordCrypt"] = "";
                }
            }

            /// <summary>
            /// A non-null dummyName overrides the row's name; otherwise the row's Name wins when
            /// the object has none or a different one.
            /// </summary>
            internal override void WriteInObject(ProjectFileModel.User definition, DataRowInfo dataRowInfo, object dummyName)
            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    if (dummyName != null)
                    {
                        definition.Name = (string)dummyName;
                    }
                    else if (string.IsNullOrEmpty(definition.Name) || definition.Name != dataRowInfo.Name)
                    {
                        definition.Name = dataRowInfo.Name;
                    }

                    definition.Comment = (string)dataRowInfo.GetValue("Comment", userDefaultValues.Comment);
                    definition.FullName = (string)dataRowInfo.GetValue("FullName", userDefaultValues.FullName);
                    definition.Code = (string)dataRowInfo.GetValue("Code", userDefaultValues.Code);
                    definition.State = (UserState)dataRowInfo.GetValue("UserState", userDefaultValues.State);

                    // A non-empty PasswordCrypt value is stored as the crypted password directly;
                    // "123" gives 123, and text that does not parse, such as "x1", gives 0.
                    if (!string.IsNullOrEmpty((string) dataRowInfo.GetValue("PasswordCrypt", "")))
                    {
                        int cryptedPassword = 0;
                        int.TryParse((string) dataRowInfo.GetValue("PasswordCrypt", "0"), out cryptedPassword);
                        definition.CryptedPassword = cryptedPassword;
                    }

                    else if (dataRowInfo.IsValueChanged("Password"))
                    {
                        System.Text.StringBuilder password = new System.Text.StringBuilder();
                        password.Append((string)dataRowInfo.GetValue("Password", null));
                        // A typed "abc" stores CryptString("abc"); an empty entry or "0" stores 0.
                        definition.CryptedPassword = !string.IsNullOrEmpty(password.ToString()) && password.ToString() != "0" ? HashExtension.CryptString(password.ToString()) : 0;
                    }

                    // Recomputed after the other assignments, so the checksum follows the values
                    // just written.
                    definition.Checksum = definition.CalculateCheckSum();
                }
            }

            /// <summary>
            /// Rows whose old name is not in the user list, or whose group is null, are ignored.
            /// </summary>
            private void ModifyDefinition(ProjectFileModel.UserGroup newPdbUserGroup, DataRowInfoModified dataRowInfoModified, Dictionary<string, ProjectFileModel.User> dummyNameDefintions)
            {
                UserManagerSystem userManagerSystem = newPdbUserGroup?.Parent;
                if (userManagerSystem?.Users.Contains(dataRowInfoModified.OldName) == true)
                {
                    ProjectFileModel.User foundUser = userManagerSystem.Users[dataRowInfoModified.OldName];

                    // A rename can collide with an existing user; the colliding user is moved
                    // aside under a dummy name instead of being overwritten.
                    if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                    {
                        if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                        {
                            // The user that should get this row is the one a previous rename moved
                            // aside under this old name. Swapping A and B shows this: the row A to
                            // B moves user B aside into the dictionary under B and renames A to B.
                            // Then the row B to A finds B in the dictionary and gives that user
                            // the name A.
                            foundUser = dummyNameDefintions[dataRowInfoModified.OldName];
                            dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                        }

                        if (userManagerSystem.Users.Contains(dataRowInfoModified.Name))
                        {
                            ProjectFileModel.User PdbUser = userManagerSystem.Users[dataRowInfoModified.Name];
                            // The key is the user's name before the dummy name is written, so a
                            // later row with that old name can find it.
                            dummyNameDefintions.Add(PdbUser.Name, PdbUser);
                            WriteInObject(PdbUser, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                        }
                    }

                    // Writes this row's values, including its new name, onto the resolved user.
                    WriteInObject(foundUser, dataRowInfoModified, null);
                }
            }
            #endregion
        }

        #endregion
    }
}
