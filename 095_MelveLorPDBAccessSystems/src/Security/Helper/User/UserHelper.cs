/*
 * Builds and saves the editor grid of users for a user-group view node, backed by the project's
 * TusrUsers table. GetItemsForView has the nested ItemDefinitionHelper create the columns and
 * display settings and add one grid row for each user row not in the Deleted state. It then marks
 * the grid unchanged. SetItemsFromView applies the grid's edits in a fixed order: plug-in flags,
 * then removals, additions and modifications, then AcceptChanges. Each saved user gets a checksum
 * built from its name, password, code and parent ID. An empty encrypted password is filled from
 * the plain one.
 */
using System;
using System.Collections.Generic;
using System.Data;

using MelveLor.PDB.Access.Systems.Security.Helper.UserGroup;
using MelveLor.PDB.Collections;

using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;

namespace MelveLor.PDB.Access.Systems.Security.Helper.User
{
    internal class UserHelper : ItemsHelper<SecuritySystemHelper>
    {
        readonly SecuritySystemHelper securitySystemHelper;
        readonly ItemDefinitionHelper definitionHelper;

        public UserHelper(SecuritySystemHelper systemHelper)
            : base(systemHelper)
        {
            this.securitySystemHelper = systemHelper;
            // The definition helper is built once here and looks up the TusrUsers table in its
            // constructor, so every later call works on that same table instance.
            this.definitionHelper = new ItemDefinitionHelper(this.securitySystemHelper);
        }

        internal override EditorTable GetItemsForView(Node viewNode)
        {
            // GetDefinitions calls GetEditorTable, which opens the table's init phase with
            // BeginInit; the EndInit below closes it.
            EditorTable editorTable = this.definitionHelper.GetDefinitions(viewNode);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // Accepting the freshly loaded rows makes them count as unchanged, so
                // SetItemsFromView later sees only what the user added, deleted or edited in the
                // grid.
                editorTable.AcceptChanges();
                editorTable.EndInit();
                return editorTable;
            }

            // Callers must handle a null result, which means no grid could be built for this node.
            return null;
        }

        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // Auszuführen um es den PlugIns zu erlauben die gesetzen Columns iof. zu modifizieren
            this.securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

            // The helper sorts the grid's rows into added, deleted and modified sets, using the
            // "Name" column that GetEditorTable declares unique.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // Removals run first, then additions, then modifications; each step reads its own row
            // set from the same helper.
            this.definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            // Resetting row states after the write-back means a later save does not apply the same
            // edits again.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Maps between TusrUsers rows and the grid's DataRows in both directions, and defines the
        /// grid's columns and how they are shown.
        /// </summary>
        class ItemDefinitionHelper : Access.Systems.ItemDefinitionHelper<SecuritySystemHelper, Row<TusrUsersColumns>>
        {
            readonly SecuritySystemHelper securitySystemHelper;
            /// <summary>
            /// Holds every user of the project, not just one group; GetEditorTable's row filter
            /// limits the visible rows to the current group.
            /// </summary>
            readonly TusrUsers tusrUsersAll;
            /// <summary>
            /// Finds the user-group row behind a view node; its ID becomes the ParentID of the
            /// group's users.
            /// </summary>
            readonly DefinitionViewNodeHelper<Row<TusrUserGroupsColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TusrUserGroupsColumns>>();
            /// <summary>
            /// Links each grid row to its TusrUsers row, so edits and deletions reach the right
            /// user.
            /// </summary>
            readonly DefinitionDataRowInfoHelper<Row<TusrUsersColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TusrUsersColumns>>();

            public ItemDefinitionHelper(SecuritySystemHelper systemHelper)
                : base(systemHelper)
            {
                this.securitySystemHelper = systemHelper;
                // The table is fetched once, when the helper is constructed.
                this.tusrUsersAll = this.securitySystemHelper.SecuritySystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TusrUsers>();
            }

            internal override EditorTable GetDefinitions(Node viewNode)
            {
                // Always a new UserEditorTable, still in its init phase.
                var editorTable = GetEditorTable(viewNode);

                if (editorTable != null)
                {
                    // Every user row is offered, whichever group it belongs to; CreateNewDataRow
                    // skips rows marked Deleted.
                    foreach (var user in this.tusrUsersAll.Rows)
                    {
                        CreateNewDataRow(viewNode, editorTable, user);
                    }

                    ((UserEditorTable)editorTable).Initialized = true;
                }

                // Direkten Zugriff auf die PlugIns regeln
                this.securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, true);

                // Check source projects or dependencies
                securitySystemHelper.SecuritySystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);

                // The plug-in flags and source-project data are added after the user rows have
                // been filled in.
                return editorTable;
            }

            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (var dataRowInfo in editorTableHelper.AddedRows)
                {
                    // CreateNewUser adds the row and links it to the group before
                    // WriteInModelDefinition runs, because that method casts ParentID to int when
                    // it builds the checksum.
                    WriteInModelDefinition(viewNode, CreateNewUser(viewNode, dataRowInfo), dataRowInfo);
                }
            }

            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                // All target rows are gathered before any deletion starts, so the deletions never
                // change the set being read.
                var usersToDelete = new List<Row<TusrUsersColumns>>();
                foreach (var dataRowInfo in editorTableHelper.DeletedRows)
                {
                    usersToDelete.Add(this.definitionDataRowInfoHelper.GetDefinition(dataRowInfo));
                }

                // DeleteUser returns once all deletions have finished, and exceptions from it
                // reach this caller.
                DeleteUser(usersToDelete);
            }

            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (var dataRowInfo in editorTableHelper.ModifiedRows)
                {
                    // Each edited grid row is written back to the TusrUsers row linked to it,
                    // which also recomputes that user's checksum.
                    WriteInModelDefinition(viewNode, this.definitionDataRowInfoHelper.GetDefinition(dataRowInfo), dataRowInfo);
                }
            }

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                UserEditorTable editorTable = new UserEditorTable();
                // Stays open until GetItemsForView calls EndInit, after the rows have been filled
                // in.
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.TemplateName = this.securitySystemHelper.ResTexts.GetText("User.New");
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserDataRowObject";
                editorTable.Symbol = "UserUser";
                editorTable.Caption = this.securitySystemHelper.ResTexts.GetText("Users.Caption");
                editorTable.CaptionItems = this.securitySystemHelper.ResTexts.GetText("User.Caption");
                // Grants adding, deleting, viewing and editing rows in the grid.
                editorTable.Functions = EditFunctions.AddDataRows | EditFunctions.DeleteDataRows | EditFunctions.ViewDataRows | EditFunctions.EditDataRows;

                // Add the required columns to our EditorTable
                this.definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);

                // Add specific columns
                editorTable.Columns.Add("Name", typeof(string)).Unique = true;
                // Only Name must be unique; two users may share a full name.
                editorTable.Columns.Add("FullName", typeof(string)).Unique = false;
                editorTable.Columns.Add<string>("Comment", string.Empty, false);
                editorTable.Columns.Add<int>("Checksum", 0, false);
                editorTable.Columns.Add<string>("Code", string.Empty, false);
                editorTable.Columns.Add("DeactivationTime", typeof(DateTime));
                editorTable.Columns.Add<bool>("Deleted", false, false);
                editorTable.Columns.Add<bool>("FailedLogOns", false, false);
                editorTable.Columns.Add("FirstLogOn", typeof(DateTime));
                editorTable.Columns.Add<string>("Password", string.Empty, false);
                // New grid rows default to UserState 3, one of the three values (0, 1, 3) offered
                // in GetConfiguration's enumeration.
                editorTable.Columns.Add<int>("UserState", 3, false);
                editorTable.Columns.Add<string>("PasswordCrypt", string.Empty, false);

                if (this.securitySystemHelper.SecurityConfigurationHelper.AdminSystem == AdminSystem.Remote)
                {
                    // Added only for the Remote admin system; GetConfiguration hides it under the
                    // same condition.
                    editorTable.Columns.Add<string>("RemoteUserGroupMapping", string.Empty, false);
                }

                editorTable.Columns.Add<int>("PlugInOptions", 0, false);
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

                // Beziehung zur Group - Definition muss gesetzt sein
                var definition = this.definitionViewNodeHelper.GetDefinition(viewNode);
                // A user added in the grid defaults to the current group's ID, so it belongs to
                // that group without the user entering one.
                editorTable.Columns.Add<int>("ParentID", (int)definition[TusrUserGroupsColumns.ID], false);
                // Shows only this group's users even though the table holds every user; for a
                // group with ID 5 the filter reads "ParentID = 5".
                editorTable.DefaultView.RowFilter = "ParentID = " + ((int)definition[TusrUserGroupsColumns.ID]).ToString();

                return editorTable;
            }

            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                // Hidden entries cover the internal columns; visible entries give the shown
                // columns an editor type and a resource key for the caption.
                ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(this.securitySystemHelper.ResTexts);

                // Make sure the ParentID column is not visible
                configurationDictionary.AddInvisibleConfigurationEntry("ParentID");
                // Checksum, FailedLogOns, FirstLogOn, Deleted and DeactivationTime are kept in the
                // grid but not shown.
                configurationDictionary.AddInvisibleConfigurationEntry("Checksum");
                configurationDictionary.AddInvisibleConfigurationEntry("FailedLogOns");
                configurationDictionary.AddInvisibleConfigurationEntry("FirstLogOn");

                configurationDictionary.AddInvisibleConfigurationEntry("Deleted");
                configurationDictionary.AddInvisibleConfigurationEntry("DeactivationTime");

                // Add specific columns
                ConfigurationEntry configurationEntry;
                // Name is pinned as a frozen column, and its input is checked against the name
                // rules for this node's system and node type.
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.Text, "User.Column.Name");
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Name,
                                                                                  viewNode.SystemType,
                                                                                  viewNode.NodeType,
                                                                                  true,
                                                                                  configurationEntry.ClipboardName,
                                                                                  -1);

                // Full Name
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("FullName", FieldType.Text, "User.Column.FullName");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Name,
                                                                                  viewNode.SystemType,
                                                                                  viewNode.NodeType,
                                                                                  true,
                                                                                  configurationEntry.ClipboardName,
                                                                                  -1);

                // Password
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Password", FieldType.Password, "User.Column.Password");

                // userstate
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("UserState", FieldType.Enumeration, "User.Column.UserState");
                // The enumeration lists only the values 0, 1 and 3; there is no entry for 2.
                configurationEntry.EnumerationValues.Add(0, this.securitySystemHelper.ResTexts.GetText("User.Column.UserState.EnumValue.0"));
                configurationEntry.EnumerationValues.Add(1, this.securitySystemHelper.ResTexts.GetText("User.Column.UserState.EnumValue.1"));
                configurationEntry.EnumerationValues.Add(3, this.securitySystemHelper.ResTexts.GetText("User.Column.UserState.EnumValue.3"));

                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.Text, "User.Column.Comment");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Name,
                                                                                  viewNode.SystemType,
                                                                                  viewNode.NodeType,
                                                                                  true,
                                                                                  configurationEntry.ClipboardName,
                                                                                  -1);

                // Code
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Code", FieldType.Text, "User.Column.Code");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Name,
                                                                                  viewNode.SystemType,
                                                                                  viewNode.NodeType,
                                                                                  true,
                                                                                  configurationEntry.ClipboardName,
                                                                                  -1);

                // Password-Crypt
                // Diese Spalte wird für ein AutoFill verwendet wenn das Passwort leer ist
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("PasswordCrypt", FieldType.Text, "User.Column.PasswordCrypt");
                // PasswordCrypt gets a configuration entry but stays hidden; it carries the stored
                // encrypted password alongside the Password field.
                configurationEntry.Visible = false;

                if (this.securitySystemHelper.SecurityConfigurationHelper.AdminSystem == AdminSystem.Remote)
                {
                    configurationDictionary.AddInvisibleConfigurationEntry("RemoteUserGroupMapping");
                }
                return configurationDictionary;
            }

            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TusrUsersColumns> user)
            {
                // Deleted user rows get no grid row, so they cannot be shown or edited.
                if (user.State != RowState.Deleted)
                {
                    var dataRow = this.definitionDataRowInfoHelper.NewDataRow(editorTable, user);

                    // The values are filled in before the row is added to the table.
                    WriteInDataRow(viewNode, user, dataRow);

                    editorTable.Rows.Add(dataRow);
                }
            }

            internal override void WriteInDataRow(Node viewNode, Row<TusrUsersColumns> user, DataRow dataRow)
            {
                // If either argument is null, nothing is copied.
                if ((user != null) && (dataRow != null))
                {
                    dataRow["ParentID"] = user[TusrUsersColumns.ParentID];
                    dataRow["Name"] = user[TusrUsersColumns.Name];
                    dataRow["FullName"] = user[TusrUsersColumns.FullName];
                    dataRow["UserState"] = user[TusrUsersColumns.UserState];
                    dataRow["Code"] = user[TusrUsersColumns.Code];
                    dataRow["Password"] = user[TusrUsersColumns.Password];
                    dataRow["Comment"] = user[TusrUsersColumns.Comment];
                    dataRow["Checksum"] = user[TusrUsersColumns.Checksum];
                    // Both Password and PasswordCrypt start with the stored Password value; on
                    // save GetCryptedPassword uses PasswordCrypt first if it is not empty.
                    dataRow["PasswordCrypt"] = user[TusrUsersColumns.Password];
                    dataRow["Deleted"] = user[TusrUsersColumns.Deleted];
                    dataRow["FailedLogOns"] = user[TusrUsersColumns.FailedLogOns];
                    dataRow["FirstLogOn"] = user[TusrUsersColumns.FirstLogOn];
                    dataRow["PlugInOptions"] = user[TusrUsersColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = user[TusrUsersColumns.PlugInSourceProjectID];
                }
            }

            internal override void WriteInModelDefinition(Node viewNode, Row<TusrUsersColumns> user, DataRowInfo dataRowInfo)
            {
                // Each value falls back to the grid column's default when the DataRowInfo has
                // none; for example, a missing UserState becomes 3.
                user[TusrUsersColumns.Name] = dataRowInfo.GetValue("Name", dataRowInfo.DataRow.Table.Columns["Name"].DefaultValue);
                user[TusrUsersColumns.FullName] = dataRowInfo.GetValue("FullName", dataRowInfo.DataRow.Table.Columns["FullName"].DefaultValue);
                user[TusrUsersColumns.UserState] = dataRowInfo.GetValue("UserState", dataRowInfo.DataRow.Table.Columns["UserState"].DefaultValue);
                user[TusrUsersColumns.Code] = dataRowInfo.GetValue("Code", dataRowInfo.DataRow.Table.Columns["Code"].DefaultValue);
                user[TusrUsersColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                // The stored Password is the encrypted form, taken from PasswordCrypt or encrypted
                // from Password by GetCryptedPassword.
                user[TusrUsersColumns.Password] = GetCryptedPassword(dataRowInfo);
                // Name, Password and Code must be strings and ParentID an int. For example,
                // "anna", "X1", "" and 5 give "annaX15", and that string is then encrypted.
                string checksum = (string)user[TusrUsersColumns.Name] + (string)user[TusrUsersColumns.Password] + (string)user[TusrUsersColumns.Code] + ((int)user[TusrUsersColumns.ParentID]).ToString();
                // The checksum uses the Password set just above, so it must come after
                // GetCryptedPassword.
                user[TusrUsersColumns.Checksum] = this.securitySystemHelper.CryptString(checksum);
                user[TusrUsersColumns.Deleted] = dataRowInfo.GetValue("Deleted", dataRowInfo.DataRow.Table.Columns["Deleted"].DefaultValue);
                user[TusrUsersColumns.FailedLogOns] = dataRowInfo.GetValue("FailedLogOns", dataRowInfo.DataRow.Table.Columns["FailedLogOns"].DefaultValue);
                user[TusrUsersColumns.FirstLogOn] = dataRowInfo.GetValue("FirstLogOn", dataRowInfo.DataRow.Table.Columns["FirstLogOn"].DefaultValue);

                user[TusrUsersColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                // The plug-in source project ID comes from the project engine for this grid row,
                // not from a grid column.
                user[TusrUsersColumns.PlugInSourceProjectID] = securitySystemHelper.SecuritySystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
            }

            Row<TusrUsersColumns> CreateNewUser(Node viewNode, DataRowInfo dataRowInfo)
            {
                // The new row starts with only PlugInOptions, Name and FullName set;
                // WriteInModelDefinition fills in the rest.
                Row<TusrUsersColumns> user = this.tusrUsersAll.NewRow();
                user[TusrUsersColumns.PlugInOptions] = 0; // Spalten in der EditorTable sind damit nie leer
                // Name comes from the DataRowInfo's Name property, not from GetValue like the
                // other columns.
                user[TusrUsersColumns.Name] = dataRowInfo.Name;
                user[TusrUsersColumns.FullName] = dataRowInfo.GetValue("FullName", dataRowInfo.DataRow.Table.Columns["FullName"].DefaultValue);
                this.tusrUsersAll.AddRow(user, false);

                var definition = this.definitionViewNodeHelper.GetDefinition(viewNode);

                // Relates the new user to the group row behind the view node.
                definition.Table.SetRelationShipToFirstMatch(definition, user);
                // Stores the link so later lookups through GetDefinition for this grid row return
                // the new user.
                this.definitionDataRowInfoHelper.SetDefinition(dataRowInfo, user);

                return user;
            }

            void DeleteUser(List<Row<TusrUsersColumns>> usersToDelete)
            {
                foreach (var user in usersToDelete)
                {
                    // Deletions run one at a time in list order; each one must finish before the
                    // next starts.
                    this.tusrUsersAll.DeleteRowAsync(user).GetAwaiter().GetResult();
                }
            }

            string GetCryptedPassword(DataRowInfo dataRowInfo)
            {
                // Stays empty when neither PasswordCrypt nor Password holds a non-empty value.
                string cryptedPassword = string.Empty;

                // A non-empty PasswordCrypt is used as it is, so an unchanged user keeps the
                // encrypted password it was loaded with.
                if (dataRowInfo.DataRow.Table.Columns.Contains("PasswordCrypt") &&
                    (dataRowInfo.DataRow["PasswordCrypt"] != DBNull.Value) && !string.IsNullOrEmpty((string)dataRowInfo.DataRow["PasswordCrypt", DataRowVersion.Current]))
                {
                    cryptedPassword = (string)dataRowInfo.DataRow["PasswordCrypt", DataRowVersion.Current];
                }
                else if (dataRowInfo.DataRow.Table.Columns.Contains("Password") &&
                        (dataRowInfo.DataRow["Password"] != DBNull.Value) && !string.IsNullOrEmpty((string)dataRowInfo.DataRow["Password", DataRowVersion.Current]))
                {
                    // Crypted password is empty but password is set, so autofill crypted password.
                    string password = (string)dataRowInfo.DataRow["Password", DataRowVersion.Current];
                    // Only a non-empty plain Password reaches this point, and it is encrypted
                    // here.
                    cryptedPassword = this.securitySystemHelper.CryptString(password).ToString();
                }

                return cryptedPassword;
            }
        }
    }
}
