/*
 * Connects the user group editor tables to the security system's UserGroups collection and its
 * view-node tree. The outer helper handles page-level calls: Initialize builds one node per
 * existing group, GetGroupsForView and GetParameterForView fill tables, and SetGroupsFromView and
 * SetParameterFromView write edits back. The nested GroupDefinitionHelper does the real work. It
 * builds the table schema, converts between rows and UserGroup objects, and keeps users' group
 * names, localized texts, checksums and view nodes in step. It also raises the node events. All
 * helpers share one security system helper and one static key counter.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Security.Helper.UserGroup
{
    using RaldeRen.ProjectFileModel;
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Data;
    using RaldeRen.ProjectFileModel.Internals;
    using MelveLor.PDB;
    using MelveLor.PDB.Collections;
    using MelveLor.Development.Selection.Dialogs.Language;
    using Node = MelveLor.PDB.Node;

    /// <summary>
    /// Helper to access the user groups of the system manager class SecuritySystemHelper.cs.
    /// </summary>
    internal class UserGroupHelper : GroupsHelper<SecuritySystemHelper>
    {
        /// <summary>
        /// Starts at zero and is only incremented in CreateNewViewNode. It is never reset, so keys
        /// keep growing even when the tree is rebuilt.
        /// </summary>
        private static int keyIndexForViewNode;    // counter to build a unique key in the PDB/TORTABEX nodes
        private SecuritySystemHelper securitySystemHelper; // The system member.
        /// <summary>
        /// Created once per outer helper and used for every group operation below.
        /// </summary>
        private GroupDefinitionHelper groupDefinitionHelper; // Helper instance for the user group definitions

        /// <summary>
        /// Initializes a new instance of the <see cref="UserGroupHelper" /> class.
        /// </summary>
        internal UserGroupHelper(SecuritySystemHelper securitySystemHelper) : base(securitySystemHelper)
        {
            this.securitySystemHelper = securitySystemHelper;
            this.groupDefinitionHelper = new GroupDefinitionHelper(this.securitySystemHelper);
        }

        /// <summary>
        /// withEvent is false, so loading existing groups adds nodes to the system tree without
        /// raising node-added events.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            // Nodes for all existing user group definitions set in the declaration, the initializing.
            foreach (UserGroup group in this.securitySystemHelper.NewPdbSecuritySystem.UserGroups)
            {
                // Each call builds a leaf node under viewNodeParent and adds it to SystemRoot.
                this.groupDefinitionHelper.AddViewNode(viewNodeParent, group, false);
            }
        }

        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            // The new UserGroup has no name, so AddDefinition gives it a generated default name.
            // Because withEvent is false, it also sets the developer-language text and raises no
            // event. Returns null when the UserGroups collection is null.
            return this.groupDefinitionHelper.AddDefinition(viewNodeParent, this.securitySystemHelper.NewPdbSecuritySystem.UserGroups, new UserGroup(), false);
        }

        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            // The group is found by the node's text. withEvent is false, so no before-delete event
            // is raised for a tree-side delete.
            return this.groupDefinitionHelper.RemoveDefinition(viewNodeDelete, this.securitySystemHelper.NewPdbSecuritySystem.UserGroups, false);
        }

        internal override EditorTable GetParameterForView(Node viewNode)
        {
            // If the node does not resolve to a UserGroup, definition is null. The table then gets
            // a row holding only the column defaults.
            UserGroup definition = GlobalFunctions.GetHierarchicalItemFromViewNode(this.securitySystemHelper.SecuritySystem.DBConnect, viewNode) as UserGroup;
            EditorTable editorTableForView = this.groupDefinitionHelper.GetDefinition(viewNode, definition);
            if (editorTableForView != null)
            {
                // Links the table to the node it edits.
                editorTableForView.ParentNode = viewNode;
                // Accepting the freshly filled rows makes them count as unchanged. Only the user's
                // later edits then show up as added, deleted or modified rows in
                // EditorTableHelper.
                editorTableForView.AcceptChanges();
                // Closes the BeginInit that GetEditorTable opened.
                editorTableForView.EndInit();
            }

            return editorTableForView;
        }

        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // Splits the table's pending changes into added, deleted and modified row lists, with
            // the Name column as the row's name.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // Only a table with exactly one modified row is written back. Added and deleted rows
            // are ignored on this single-group page.
            if (editorTableHelper != null && editorTableHelper.ModifiedRows.Count == 1)
            {
                // A fresh dictionary is passed because a single edited row cannot be part of a
                // rename chain with other rows.
                this.groupDefinitionHelper.ModifyDefinition(this.securitySystemHelper.SecuritySystem.SystemRoot.FlatNodes[viewNode.ParentKey], this.securitySystemHelper.NewPdbSecuritySystem.UserGroups, editorTableHelper.ModifiedRows[0], new Dictionary<string, UserGroup>());
                // Accepting only inside this branch leaves any other pending changes, such as
                // added or deleted rows or several modified rows, still marked as changed.
                editorTable.AcceptChanges();
            }
        }

        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            // One row per group, in collection order.
            EditorTable editorTableForView = this.groupDefinitionHelper.GetDefinitions(viewNode, this.securitySystemHelper.NewPdbSecuritySystem.UserGroups);
            if (editorTableForView != null)
            {
                editorTableForView.ParentNode = viewNode;
                editorTableForView.AcceptChanges();
                // Closes the BeginInit from GetEditorTable.
                editorTableForView.EndInit();
            }

            return editorTableForView;
        }

        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            // Reads the added, deleted and modified rows that the three calls below consume.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // Order matters: deletions free their names first, renames run next, and additions run
            // last, so added rows may reuse names freed by either.
            this.groupDefinitionHelper.RemoveDefinitions(viewNode, this.securitySystemHelper.NewPdbSecuritySystem.UserGroups, editorTableHelper);
            // One dummy-name dictionary is shared by all modified rows of this save, which lets
            // swaps between rows resolve.
            this.groupDefinitionHelper.ModifyDefinitions(viewNode, this.securitySystemHelper.NewPdbSecuritySystem.UserGroups, editorTableHelper);
            // Added rows raise node-added events because AddDefinitions passes withEvent true.
            this.groupDefinitionHelper.AddDefinitions(viewNode, this.securitySystemHelper.NewPdbSecuritySystem.UserGroups, editorTableHelper);
            // Marks all rows unchanged so the next save only sees edits made after this one.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Does the per-group conversion between table rows, UserGroup objects and view nodes for
        /// the outer helper.
        /// </summary>
        internal class GroupDefinitionHelper : GroupDefinitionHelper<SecuritySystemHelper, UserGroup, UserGroupCollection>
        {
            private SecuritySystemHelper securitySystemHelper; // The system member.
            /// <summary>
            /// A fresh, never-stored UserGroup that supplies column defaults and fallback values
            /// for missing cells.
            /// </summary>
            private UserGroup userGroupDefaultValues = new UserGroup();

            internal GroupDefinitionHelper(SecuritySystemHelper securitySystemHelper) : base(securitySystemHelper)
            {
                this.securitySystemHelper = securitySystemHelper;
            }

            internal override EditorTable GetDefinitions(Node viewNode, UserGroupCollection definitionParent)
            {
                // The table comes back already in BeginInit state. The caller must call EndInit.
                EditorTable editorTable = this.GetEditorTable(viewNode);
                if (editorTable != null)
                {
                    // WriteInDataRow fills each row before it is added, so every group becomes
                    // exactly one row.
                    foreach (UserGroup group in definitionParent)
                    {
                        this.CreateNewDataRow(editorTable, group);
                    }
                }

                return editorTable;
            }

            internal override EditorTable GetDefinition(Node viewNode, UserGroup definition)
            {
                EditorTable editorTable = this.GetEditorTable(viewNode);
                if (editorTable != null)
                {
                    // Builds a single-row table for the one group shown on a parameter page.
                    this.CreateNewDataRow(editorTable, definition);
                }

                return editorTable;
            }

            internal override void AddDefinitions(Node viewNodeParent, UserGroupCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // A fresh group has no Parent, so WriteInObject finds no users to rename, moves no
                // language keys and sets no checksum. AddDefinition sets the checksum after the
                // group joins the collection.
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    UserGroup newUserGroup = new UserGroup();
                    this.WriteInObject(newUserGroup, dataRowInfo, null);
                    // withEvent true raises the node-added event. The row's hidden text columns
                    // already supplied the texts, so the developer-language text is not set here.
                    this.AddDefinition(viewNodeParent, definitionParent, newUserGroup, true);
                }
            }

            /// <summary>
            /// Adds the group to the collection and builds its view node. When the collection is
            /// null, nothing changes and null is returned.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, UserGroupCollection definitionParent, UserGroup definition, bool withEvent)
            {
                if (definitionParent != null)
                {
                    // An empty name gets a generated default based on the "UserGroup.New" text, so
                    // the group is always addressable by name.
                    if (string.IsNullOrEmpty(definition.Name))
                    {
                        // The name is derived from the prefix and the names already in
                        // definitionParent.
                        definition.Name = this.GetObjectDefaultName(definitionParent, this.securitySystemHelper.ResTexts.GetText("UserGroup.New"));
                    }

                    // Add must come before the text and checksum steps, because both depend on the
                    // group belonging to the collection.
                    definitionParent.Add(definition);

                    // Do not set the developer language again having localized texts of the selected or default database language.
                    if (!withEvent && definition.Parent != null)
                    {
                        // Only tree-side creates with a Parent reach this step. Table adds get
                        // their texts from the row in WriteInObject.
                        GlobalFunctions.SetLocalizedText(this.securitySystemHelper.DeveloperLanguage, definition.LocalizableName, definition.Name, true);
                    }

                    // The checksum is computed after Add, once the group belongs to the
                    // collection, and after the name is final.
                    definition.Checksum = definition.CalculateCheckSum();

                    // The returned node is the one added under SystemRoot.
                    return this.AddViewNode(viewNodeParent, definition, withEvent);
                }

                // No group is added and no node is created.
                return null;
            }

            internal override void RemoveDefinitions(Node viewNodeParent, UserGroupCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                {
                    // Deleted rows are matched to view nodes by the name they had in the table. If
                    // no node is found, RemoveDefinition does nothing.
                    Node viewNodeDelete = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfo.Name, true);
                    // withEvent true raises the before-delete event for each removed row.
                    this.RemoveDefinition(viewNodeDelete, definitionParent, true);
                }
            }

            /// <summary>
            /// Returns true only when both the node and a group with the node's text exist.
            /// Otherwise nothing is changed and false is returned.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, UserGroupCollection definitionParent, bool withEvent)
            {
                if (viewNodeDelete != null && definitionParent != null)
                {
                    // The lookup uses the node's displayed text, which ModifyDefinition keeps
                    // equal to the group name.
                    UserGroup definition = definitionParent.GetNamedElement(viewNodeDelete.Text) as UserGroup;
                    if (definition != null)
                    {
                        // Users are found through definition.Parent and the current group name, so
                        // they are deleted before the group leaves the collection.
                        this.DeleteUsers(definition);

                        // Removal comes after DeleteUsers, which still needs Parent to reach the
                        // user collection.
                        definitionParent.Remove(definition);
                        if (withEvent)
                        {
                            // The delete event carries the node key and is raised before the node
                            // is taken out of the system tree.
                            this.securitySystemHelper.SecuritySystem.OnBeforeNodeDeleted(new NodeEventArgs(viewNodeDelete.SystemType, viewNodeDelete.Key));
                        }

                        // Drops the group's translated name from every language so no orphaned
                        // text keys remain.
                        GlobalFunctions.RemoveLocalizedText(this.securitySystemHelper.NewPdbLanguageSystem.Languages, definition.LocalizableName);

                        // The node leaves the tree last, after the event has been raised with its
                        // key.
                        this.securitySystemHelper.SecuritySystem.SystemRoot.RemoveSubNode(viewNodeDelete);

                        // Both the group and its node were found and removed.
                        return true;
                    }
                }

                return false;
            }

            internal override void ModifyDefinitions(Node viewNodeParent, UserGroupCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // Keyed by the name a group had before it was parked under a dummy name. A later
                // row renaming that old name takes the parked group back out.
                Dictionary<string, UserGroup> dummyNameDefintions = new Dictionary<string, UserGroup>();
                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    // Rows run in list order. A later row sees the renames and parkings made by
                    // earlier rows.
                    this.ModifyDefinition(viewNodeParent, definitionParent, dataRowInfoModified, dummyNameDefintions);
                }
            }

            internal override void ModifyDefinition(Node viewNodeParent, UserGroupCollection definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, UserGroup> dummyNameDefintions)
            {
                // Search definition to edit.
                Node viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true);
                // A row whose old name has no view node is skipped without changes.
                if (viewNodeEdit == null)
                {
                    // No group is renamed and no event is raised.
                    return;
                }

                // Search definition with new name.
                Node otherViewNode = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);

                // Do not rename to a name that is already in use.
                if (GlobalFunctions.IsNameExisting(otherViewNode, viewNodeEdit, dataRowInfoModified))
                {
                    // When IsNameExisting reports a clash, the row is skipped and nothing changes.
                    return;
                }

                // Search definition to edit.
                UserGroup newUserGroup = null;
                if (viewNodeEdit != null)
                {
                    // The group is looked up by the old name from the row.
                    newUserGroup = definitionParent.GetNamedElement(dataRowInfoModified.OldName) as UserGroup;
                }

                // Serch other definition to replace with dummy name.
                UserGroup otherUserGroup = null;
                if (otherViewNode != null)
                {
                    // The group that currently holds the target name, if any.
                    otherUserGroup = definitionParent.GetNamedElement(dataRowInfoModified.Name) as UserGroup;
                }

                // Rename existing.
                if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                {
                    // The old name may belong to a group parked earlier under a dummy name. The
                    // parked object and its view node (found by the dummy name) then replace the
                    // ones found by name, because the node now carrying the old name belongs to a
                    // different group.
                    if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                    {
                        // Example: a parked group B (stored under key "B") is picked up here when
                        // a row renames old name B. The node is found again by the group's current
                        // dummy name.
                        newUserGroup = dummyNameDefintions[dataRowInfoModified.OldName];
                        viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, newUserGroup.Name, true);
                        // Each parked group is taken back only once.
                        dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                    }
                    // Worked swap, A→B then B→A. Row one finds B held by group B, stores it under
                    // "B", renames it to a dummy name D, then renames A to B. Row two finds old
                    // name B in the dictionary, takes group B and its node named D, and renames
                    // them to A.
                    if (otherUserGroup != null)
                    {
                        // Set other definitions to dummy name first if the new name is used by another definition.
                        dummyNameDefintions.Add(otherUserGroup.Name, otherUserGroup);
                        // Swap handling. The group that already holds the target name moves to a
                        // temporary dummy name first and is stored in the dictionary under its old
                        // name. When a later row of the same batch renames that old name, lines
                        // 251-255 take the parked group back out of the dictionary. With this, A→B
                        // and B→A in one save works without a name collision.
                        this.ModifyDefinition(otherUserGroup, otherViewNode, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                    }
                }

                // Set the existing definition with the original name to the new name.
                this.ModifyDefinition(newUserGroup, viewNodeEdit, dataRowInfoModified, null);
            }

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                // A new table is built on every call, so rows never carry over between views.
                EditorTable editorTable = new EditorTable();
                // Pairs with the EndInit that the outer helper calls after filling the rows.
                editorTable.BeginInit();
                editorTable.Configuration = this.GetConfiguration(viewNode);
                // The property page type follows the authorization mode: rights-based projects
                // edit rights, all others edit levels.
                editorTable.PropertyObjectTypeName = this.securitySystemHelper.NewPdbSecuritySystem.Config.AuthorizationMode == ServerAuthorization.RightBased ? "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserGroupRightNode" : "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserGroupLevelNode";
                // Add is not listed here. New rows come from the add-row service below.
                editorTable.Functions = EditFunctions.Copy | EditFunctions.Delete | EditFunctions.Paste | EditFunctions.Rename;
                editorTable.Symbol = "UserGroup";
                editorTable.Caption = this.securitySystemHelper.ResTexts.GetText("UserGroups.Caption");
                editorTable.CaptionItems = this.securitySystemHelper.ResTexts.GetText("UserGroup.Caption");

                // The add-row service writes the "UserGroup.New" text into the Name column of new
                // rows.
                editorTable.CreateAddRowService(this.securitySystemHelper.ResTexts.GetText("UserGroup.New"), "Name");

                // An auto-increment column is the primary key because names can be edited and may
                // briefly repeat while rows are being renamed.
                editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };
                editorTable.Columns.Add<string>("Name", "", true);
                // Defaults are taken from a fresh UserGroup so new table rows match a newly
                // created group object.
                editorTable.Columns.Add<string>("Comment", this.userGroupDefaultValues.Comment, false);

                // Add hidden columns for texts.
                this.securitySystemHelper.SecuritySystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntries(editorTable, editorTable.Configuration, null);

                // Add hidden columns for text attacheded parameters.
                editorTable.Columns.Add("ParamNames", typeof(List<TextAttachedParameterBase>)).DefaultValue = new List<TextAttachedParameterBase>();
                // DataColumn.DefaultValue would give every row the same list instance. The handler
                // gives each new row its own list.
                editorTable.TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<TextAttachedParameterBase>(); };

                // Add hidden columns for required levels and rights.
                editorTable.Columns.Add<int>("Level", this.userGroupDefaultValues.Level, false);
                // Rights has no default. WriteInDataRow fills it from the system's current rights
                // list.
                editorTable.Columns.Add<GroupToElementsConnections>("Rights", null, false);

                // These defaults all come from the fresh UserGroup, so an unfilled row matches a
                // new group object.
                editorTable.Columns.Add<bool>("PermitDelete", this.userGroupDefaultValues.PermitDelete, false);
                editorTable.Columns.Add<int>("RenewPassword", this.userGroupDefaultValues.RenewPassword, false);
                editorTable.Columns.Add<int>("InvalidateAfterFailedLogOns", this.userGroupDefaultValues.InvalidateAfterFailedLogOns, false);
                editorTable.Columns.Add<int>("AutoLogOffTime", this.userGroupDefaultValues.AutoLogOffTime, false);
                // Checksum is shown to no one and never read back. WriteInObject recalculates it
                // from the object.
                editorTable.Columns.Add<int>("Checksum", this.userGroupDefaultValues.Checksum, false);
                return editorTable;
            }

            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                // The ResTexts passed here supply the captions for the text keys given to each
                // entry.
                ConfigurationDictionary configuration = new ConfigurationDictionary(this.securitySystemHelper.ResTexts);
                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                // UniqueDataRow and Checksum stay in the table but are never displayed.
                configuration.AddInvisibleConfigurationEntry("Checksum");
                configuration.AddInvisibleConfigurationEntry("ParamNames", "UserGroup.Parameter.TextParameters");

                ConfigurationEntry configurationEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.ttString, "UserGroup.Parameter.Name");
                // Keeps the Name column fixed in place while the other columns scroll.
                configurationEntry.FrozenColumnIndex = 1;
                // Names are checked against the invalid C# name list for this node's system and
                // node type.
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.InvalidNamesCSharp, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);
                // Entries are added in display order after the frozen Name column.
                configuration.AddVisibleConfigurationEntry("Comment", FieldType.ttString, "UserGroup.Parameter.Comment");

                configurationEntry = configuration.AddVisibleConfigurationEntry("Level", FieldType.ttInteger, "UserGroup.Parameter.Level");
                // Level is hidden here but still stored and written back in WriteInObject.
                configurationEntry.Visible = false;

                // These four settings are visible and are written back by WriteInObject.
                configuration.AddVisibleConfigurationEntry("AutoLogOffTime", FieldType.ttInteger, "UserGroup.Parameter.AutoLogOffTime");
                configuration.AddVisibleConfigurationEntry("InvalidateAfterFailedLogOns", FieldType.ttInteger, "UserGroup.Parameter.InvalidateAfterFailedLogOns");
                configuration.AddVisibleConfigurationEntry("PermitDelete", FieldType.ttBoolean, "UserGroup.Parameter.PermitDelete");
                configuration.AddVisibleConfigurationEntry("RenewPassword", FieldType.ttInteger, "UserGroup.Parameter.RenewPassword");

                // Invisible left for later use.
                configurationEntry = configuration.AddVisibleConfigurationEntry("Rights", FieldType.ttString, "UserGroup.Parameter.Rights");
                // The Rights column stays in the table, and WriteInObject still rebuilds
                // RightNames from it.
                configurationEntry.Visible = false;

                // GetEditorTable assigns the returned configuration to the table before adding its
                // columns.
                return configuration;
            }

            internal override Node AddViewNode(Node viewNodeParent, UserGroup definition, bool withEvent)
            {
                Node viewNode = this.CreateNewViewNode(viewNodeParent, definition);
                // The node is added to SystemRoot. Its parent link comes from the ParentKey given
                // in CreateNewViewNode.
                this.securitySystemHelper.SecuritySystem.SystemRoot.AddSubNode(viewNode);

                // The add event is raised only after the node is part of the system tree.
                if (withEvent)
                {
                    // Carries the node's system type and key, so listeners can find the new node
                    // in the tree.
                    this.securitySystemHelper.SecuritySystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
                }

                // The caller gets the node that is now in the tree.
                return viewNode;
            }

            internal override Node CreateNewViewNode(Node viewNodeParent, UserGroup definition)
            {
                Node viewNode;

                // The leaf node type follows the authorization mode, matching the property page
                // chosen in GetEditorTable.
                if (this.securitySystemHelper.NewPdbSecuritySystem.Config.AuthorizationMode == ServerAuthorization.RightBased)
                {
                    // Keys are built like "UserGroup0", "UserGroup1", and so on. The counter is
                    // static, so keys stay distinct across all helper instances in the process.
                    viewNode = new Node(this.securitySystemHelper.SecuritySystem.SystemType, NodeTypes.VariablesLeaf, definition.Name, "UserGroup" + (keyIndexForViewNode++).ToString(), viewNodeParent.Key);
                }
                else
                {
                    // Both node types draw keys from the same counter, so keys never repeat
                    // between the two modes.
                    viewNode = new Node(this.securitySystemHelper.SecuritySystem.SystemType, NodeTypes.VariablesLevelLeaf, definition.Name, "UserGroup" + (keyIndexForViewNode++).ToString(), viewNodeParent.Key);
                }

                viewNode.Symbol = "UserGroup";
                viewNode.SymbolSelected = "UserGroup";
                // Only rename and delete are offered on the group's own node.
                viewNode.Functions = EditFunctions.Rename | EditFunctions.Delete;

                // To check existing users if delete
                viewNode.DBParameters.Add("Name", new DBParameter(definition.Name));

                // Hyerarchical viewnode key adding hiarchical item key if hyerarchical node.
                viewNode.DBParameters.Add("HierarchicalItemKey", new DBParameter(definition.GetHierarchicalItemKey()));

                // Applies the node's text and parameters before the node is added to the tree.
                viewNode.ApplyChanges();

                // Returned without being added to the tree. AddViewNode adds it.
                return viewNode;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, UserGroup definition)
            {
                // NewRow fires TableNewRow, which gives the row its own ParamNames list before
                // WriteInDataRow replaces it.
                DataRow dataRow = editorTable.NewRow();
                this.WriteInDataRow(definition, dataRow);
                // The row is filled before Rows.Add, so its values are present when it joins the
                // table.
                editorTable.Rows.Add(dataRow);
            }

            internal override void WriteInDataRow(UserGroup definition, DataRow dataRow)
            {
                if (definition != null && dataRow != null)
                {
                    // Columns this method does not set, such as UniqueDataRow, keep the table's
                    // defaults.
                    dataRow["Name"] = definition.Name;
                    dataRow["Comment"] = definition.Comment;

                    // Set texts of the default database language
                    GlobalFunctions.SetDataRowTexts(dataRow, this.securitySystemHelper.SecuritySystem.DBConnect.TextsLanguages, this.securitySystemHelper.SecuritySystem.DBConnect.LocalizedTextsHelper, this.securitySystemHelper.SecuritySystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName, -1);

                    // Set text arguments.
                    dataRow["ParamNames"] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);

                    dataRow["Level"] = definition.Level;
                    // Rights is rebuilt each time from the system's current right list, not stored
                    // on the row.
                    dataRow["Rights"] = this.GetGroupToElementsConnections(definition);
                    dataRow["PermitDelete"] = definition.PermitDelete;
                    dataRow["RenewPassword"] = definition.RenewPassword;
                    dataRow["InvalidateAfterFailedLogOns"] = definition.InvalidateAfterFailedLogOns;
                    dataRow["AutoLogOffTime"] = definition.AutoLogOffTime;
                    // The stored checksum is shown as loaded. It is not recalculated here.
                    dataRow["Checksum"] = definition.Checksum;
                }
            }

            internal override void WriteInObject(UserGroup definition, DataRowInfo dataRowInfo, object dummyName)
            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    // Set new level name in users and the texts table. Copy is used at copy and paste.
                    string copyLocalizableString = null;
                    // A dummy name takes priority over the row's name. It is used to park a group
                    // during a swap.
                    if (dummyName != null)
                    {
                        // ChangeUsers matches users by the group's current name, so it must run
                        // before definition.Name is overwritten.
                        this.ChangeUsers(definition, dummyName as string);
                        // The old localizable key is captured before the rename so the language
                        // entries can be moved to the new key at line 448.
                        copyLocalizableString = definition.LocalizableName;
                        // A non-string dummyName gives a null name.
                        definition.Name = dummyName as string;
                    }
                    else if (definition.Name != (string)dataRowInfo.GetValue("Name", this.userGroupDefaultValues.Name))
                    {
                        // Example: a row renamed from "Ops" to "Admins" moves every user whose
                        // GroupName is "Ops" to "Admins" before the group's name changes.
                        this.ChangeUsers(definition, dataRowInfo.GetValue("Name", "") as string);
                        copyLocalizableString = definition.LocalizableName;
                        definition.Name = dataRowInfo.GetValue("Name", "") as string;
                    }

                    // A missing Comment cell falls back to the fresh group's default comment.
                    definition.Comment = dataRowInfo.GetValue("Comment", this.userGroupDefaultValues.Comment) as string;
                    // Missing cells fall back to the values of a fresh UserGroup, so the casts
                    // receive boxed int and bool values of the right type.
                    definition.Level = (int)dataRowInfo.GetValue("Level", this.userGroupDefaultValues.Level);
                    definition.PermitDelete = (bool)dataRowInfo.GetValue("PermitDelete", this.userGroupDefaultValues.PermitDelete);
                    definition.RenewPassword = (int)dataRowInfo.GetValue("RenewPassword", this.userGroupDefaultValues.RenewPassword);
                    definition.InvalidateAfterFailedLogOns = (int)dataRowInfo.GetValue("InvalidateAfterFailedLogOns", this.userGroupDefaultValues.InvalidateAfterFailedLogOns);
                    definition.AutoLogOffTime = (int)dataRowInfo.GetValue("AutoLogOffTime", this.userGroupDefaultValues.AutoLogOffTime);

                    // The rights list is rebuilt from scratch. Only connections marked Connected
                    // are kept, and a null Rights cell leaves the group with no rights.
                    definition.RightNames.Clear();
                    // A cell that does not hold a GroupToElementsConnections counts as no rights.
                    GroupToElementsConnections groupToElementsConnections = dataRowInfo.GetValue("Rights", null) as GroupToElementsConnections;
                    if (groupToElementsConnections != null)
                    {
                        foreach (GroupToElementConnection groupToElementConnection in groupToElementsConnections)
                        {
                            if (groupToElementConnection.Connected)
                            {
                                // AddOnce keeps a right name from being stored twice if it appears
                                // in several connections.
                                definition.RightNames.AddOnce(groupToElementConnection.Name);
                            }
                        }
                    }

                    // Do not set Checksum for fictional definitions existing only on the users pages (level or right combination).
                    if (definition.Parent != null)
                    {
                        // Groups without a Parent exist only on the user pages and get no
                        // checksum. For real groups the checksum is taken after every field has
                        // been written.
                        definition.Checksum = definition.CalculateCheckSum();
                        // Set only when the name changed. Unrenamed groups keep their language
                        // keys and user checksums.
                        if (copyLocalizableString != null)
                        {
                            // Moves each language's text from the old localizable key to the new
                            // one.
                            GlobalFunctions.RenameLanguageKeys(this.securitySystemHelper.NewPdbLanguageSystem.Languages, copyLocalizableString, definition.LocalizableName);
                            // Set checksumm of the users.
                            foreach (User user in definition.Users)
                            {
                                // Renaming changed each user's GroupName, so their checksums are
                                // recalculated too.
                                user.Checksum = user.CalculateCheckSum();
                            }
                        }
                    }

                    // Set texts of the default database language
                    GlobalFunctions.SetDefinitionTexts(this.securitySystemHelper.SecuritySystem.DBConnect.TextsLanguages, this.securitySystemHelper.SecuritySystem.DBConnect.LocalizedTextsHelper, this.securitySystemHelper.SecuritySystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName, dataRowInfo.DataRow, -1);

                    // Set text attached parameters.
                    AttachedParameterHelper.SetTextAttachedParameters(dataRowInfo.GetValue("ParamNames", null) as List<TextAttachedParameterBase>, definition.AttachedParameters);
                }
            }

            internal override string GetObjectDefaultName(UserGroupCollection definitionParent, string defaultPrefix)
            {
                // Delegates to the shared GlobalFunctions naming rule.
                return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
            }

            private void DeleteUsers(UserGroup userGroupToDelete)
            {
                // Null when the group has no Parent or the Parent has no Users collection. Nothing
                // is deleted then.
                List<User> users = this.GetUserGroupUsers(userGroupToDelete);
                if (users != null)
                {
                    // Remove users from user collection
                    foreach (User user in users)
                    {
                        // Users are checked by name before removal, so a user missing from the
                        // collection is skipped.
                        if (userGroupToDelete.Parent.Users.Contains(user.Name))
                        {
                            // Removes by object after checking by name, so users that the
                            // collection does not hold by name stay untouched.
                            userGroupToDelete.Parent.Users.Remove(user);
                        }
                    }
                }
            }

            private void ChangeUsers(UserGroup userGroupToRename, string newUserGroupName)
            {
                // Users are matched to the group by its current name, which WriteInObject has not
                // yet overwritten.
                List<User> users = this.GetUserGroupUsers(userGroupToRename);
                if (users != null)
                {
                    // Assign the users to the new group name
                    foreach (User user in users)
                    {
                        // Only GroupName changes here. User checksums are updated later in
                        // WriteInObject, once the group has a Parent.
                        user.GroupName = newUserGroupName;
                    }
                }
            }

            /// <summary>
            /// ToList takes a snapshot, so callers can remove users from the collection while
            /// looping.
            /// </summary>
            private List<User> GetUserGroupUsers(UserGroup userGroup)
            {
                // Returns null when the group, its Parent or the Users collection is null. Group
                // names are compared exactly, with case sensitivity.
                return userGroup?.Parent?.Users?.Where(x => string.Equals(x.GroupName, userGroup.Name)).ToList();
            }

            private void ModifyDefinition(UserGroup newPdbUserGroup, Node viewNodeEdit, DataRowInfoModified dataRowInfoModified, object dummyName)
            {
                // The object is written first. The node's text and parameters then copy the
                // resulting name, which may be a dummy name during a swap.
                this.WriteInObject(newPdbUserGroup, dataRowInfoModified, dummyName);
                // Text, the Name parameter and the hierarchical key all follow the name written
                // above, so lookups by name keep finding this node.
                viewNodeEdit.Text = newPdbUserGroup.Name;
                viewNodeEdit.DBParameters["Name"] = new DBParameter(newPdbUserGroup.Name);
                viewNodeEdit.DBParameters["HierarchicalItemKey"] = new DBParameter(newPdbUserGroup.GetHierarchicalItemKey());
                viewNodeEdit.ApplyChanges();
                // The update event is raised only after ApplyChanges, so listeners see the new
                // name and key.
                this.securitySystemHelper.SecuritySystem.OnAfterNodeUpdated(new NodeEventArgs(viewNodeEdit.SystemType, viewNodeEdit.Key));
            }

            private GroupToElementsConnections GetGroupToElementsConnections(UserGroup userGroup)
            {
                // Example: with system rights R1, R2 and R3 and a group holding R2 and Rx, this
                // yields R1 off, R2 on and R3 off. Rx is left out, so saving drops Rx from the
                // group.
                GroupToElementsConnections groupToElementsConnections = new GroupToElementsConnections();
                foreach (Right right in this.securitySystemHelper.NewPdbSecuritySystem.Rights)
                {
                    // Every right defined in the system gets one entry, marked connected when the
                    // group holds a right of that name. Stored right names that no longer exist in
                    // the system produce no entry.
                    groupToElementsConnections.AddConnection(right.Name, 0, userGroup.RightNames.Contains(right.Name));
                }

                // A new collection is built on every call, so the row does not share it with other
                // rows.
                return groupToElementsConnections;
            }
        }
    }
}
