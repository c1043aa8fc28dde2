/*
 * Builds the tree of language text groups from the tidxGroups table of the project file and shows
 * those groups in editor tables. TextGroupHelper passes every view request to one nested
 * GroupDefinitionHelper. That helper turns table rows into Node objects keyed "TextGroup" plus the
 * row ID, each placed under "MainLanguage" or under its parent group's key, and into EditorTable
 * rows. Editor changes come back through an EditorTableHelper and are applied in a fixed order:
 * deleted rows, then added rows, then modified rows. Each change updates the table row, the node
 * tree and the language system events. Each editor row and each node keeps its table row under
 * "ModelDefinition". Edit rights depend on the group type, the plug-in support option and how deep
 * the node sits in the tree.
 */
namespace MelveLor.PDB.Access.Systems.Language.Helper.TextGroup;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using MelveLor.PDB.Access.Systems;
using MelveLor.PDB.Collections;

using RaldeRen.DataAccessLayerMdb.Data;

using DataRow = RaldeRen.DataAccessLayerMdb.Data.Row<RaldeRen.DataAccessLayerMdb.Data.TidxGroupsColumns>;
using TidxGroupsTable = RaldeRen.DataAccessLayerMdb.TidxGroups;
using TidxTextsTable = RaldeRen.DataAccessLayerMdb.TidxTexts;

/// <summary>
/// LanguageSystemHelper für die Textgruppen
/// </summary>
internal class TextGroupHelper : GroupsHelper<LanguageSystemHelper>
{
    #region class GroupDefinitionHelper
    /// <summary>
    /// Enthält Hilfsmethoden für die Behandlung der Textgruppen-Sammlung,
    /// welche nicht direkt mit dem Tree zu tun haben.
    /// </summary>
    private class GroupDefinitionHelper : GroupDefinitionHelper<LanguageSystemHelper, DataRow>
    {
        #region fields
        /// <summary>
        /// Same object as the base class's system helper, kept typed so the language system,
        /// project engine and resource texts can be reached without casts.
        /// </summary>
        private readonly LanguageSystemHelper languageSystemHelper;
        /// <summary>
        /// Whole tidxGroups table of the project file; all reads, inserts and deletes of text
        /// groups in this class go through it.
        /// </summary>
        private readonly TidxGroupsTable tidxGroupsAll;
        private readonly TidxTextsTable tidxTextsAll;
        /// <summary>
        /// Resolves the tidxGroups row behind a view node and maps editor rows back to nodes;
        /// callers treat a null from GetDefinition as "no parent group", meaning the top level.
        /// </summary>
        private readonly DefinitionViewNodeHelper<DataRow> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TidxGroupsColumns>>();
        /// <summary>
        /// Creates editor rows linked to their tidxGroups row and adds the columns that this link
        /// needs, so later edits can find the table row again.
        /// </summary>
        private readonly DefinitionDataRowInfoHelper<DataRow> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TidxGroupsColumns>>();
        #endregion
        #region constructors
        /// <summary>
        /// Konstruktor der Klasse.
        /// </summary>
        /// <param name="systemHelper"></param>
        internal GroupDefinitionHelper(LanguageSystemHelper systemHelper) : base(systemHelper)
        {
            languageSystemHelper = systemHelper;
            // Both tables are fetched once here and reused for the lifetime of the helper, so the
            // project file must already be loaded when the helper is constructed.
            tidxGroupsAll = languageSystemHelper.LanguageSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroupsTable>();
            tidxTextsAll = languageSystemHelper.LanguageSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTextsTable>();
        }
        #endregion
        #region methods
        /// <summary>
        /// Initialisierung der TextGroups an Hand des tidxGroup-Datensatzeintrags, der unter parent einzufügen ist.
        /// </summary>
        /// <param name="viewNode"></param>
        internal override void Initialize(Node viewNode)
        {
            // Sorting by ParentID puts top-level rows (ParentID 0, parent key "MainLanguage")
            // first, before rows whose parent node CreateNewViewNode has to look up by key in
            // FlatNodes. The Fullname of a child is also built from its parent node's Fullname.
            // Nodes are added without events, because this builds the initial tree.
            foreach (var textGroup in tidxGroupsAll.Rows.OrderBy(x => x[TidxGroupsColumns.ParentID]))
            {
                AddViewNode(viewNode, textGroup, false);
            }
        }
        /// <summary>
        /// Ermittelt die EditorTable der Parameter der Textgruppe auf Basis des tidxGroup-Datensatzeintrags, der unter parent eingefügt ist.
        /// </summary>
        /// <param name="viewNode"></param>
        /// <returns>der EditorTable</returns>
        internal override EditorTable GetDefinitions(Node viewNode)
        {
            // Builds an empty, configured table and fills it with one editor row per direct child
            // group of the node.
            EditorTable? editorTable = GetEditorTable(viewNode);
            if (editorTable is not null && tidxGroupsAll is not null)
            {
                // A null result means the node has no tidxGroups row of its own, such as the
                // language root. In that case its children are the rows with ParentID 0.
                var textGroupParent = definitionViewNodeHelper.GetDefinition(viewNode);
                if (textGroupParent is null)
                {
                    Debug.Assert(tidxGroupsAll is not null);
                    // The cast to int assumes ParentID is never DBNull; a DBNull value would throw
                    // InvalidCastException here.
                    var defaultTextGroups = tidxGroupsAll.Rows.Where(def => (int)def[TidxGroupsColumns.ParentID] == 0).ToList();
                    foreach (var defaultTextGroup in defaultTextGroups)
                    {
                        CreateNewDataRow(editorTable, defaultTextGroup);
                    }
                }
                else
                {
                    // A row may have several child relations. Only the self-relation of tidxGroups
                    // to tidxGroups yields subgroups; FirstOrDefault returns a default pair with a
                    // null Value when that relation is absent, and the check below handles that
                    // case.
                    var kvp = textGroupParent.ChildRows.FirstOrDefault(kvp => kvp.Key is TidxGroupsTable.RelationshipTidxGroupsTidxGroups);
                    if (kvp.Value is not null)
                    {
                        foreach (var texGroups in kvp.Value.ToList())
                        {
                            // ToList takes a snapshot of the child collection before it is
                            // enumerated. Rows in the Deleted state are skipped inside
                            // CreateNewDataRow.
                            CreateNewDataRow(editorTable, texGroups as DataRow);
                        }
                    }
                }
            }
            // Plug-in flags and plug-in source projects are added after all rows exist, so these
            // calls see the complete table.
            languageSystemHelper.LanguageSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
            languageSystemHelper.LanguageSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
            return editorTable;
        }
        /// <summary>
        /// Ermittelt die EditorTable der Parameter der Textgruppe auf Basis des tidxGroup-Datensatzeintrags, der unter parent eingefügt ist.
        /// </summary>
        /// <param name="viewNode"></param>
        /// <returns>der EditorTable oder Null, falls die Textgruppe in einer anderen Datei definiert wird</returns>
        internal override EditorTable? GetDefinition(Node viewNode)
        {
            // Stays null when the node has no tidxGroups row. GetParameterForView then returns
            // null, so no parameter page is shown for that node.
            EditorTable? editorTable = null;
            var textGroup = definitionViewNodeHelper.GetDefinition(viewNode);
            if (textGroup is not null)
            {
                editorTable = GetEditorTable(viewNode);
                // Produces a table that holds exactly one row: the node's own group.
                CreateNewDataRow(editorTable, textGroup);
            }
            languageSystemHelper.LanguageSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
            languageSystemHelper.LanguageSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
            return editorTable;
        }
        /// <summary>
        /// Alle Definitionen hinzufügen.
        /// </summary>
        /// <param name="viewNodeParent"></param>
        /// <param name="editorTableHelper"></param>
        internal override void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
        {
            // Handles only rows the user added in the editor. Deleted and modified rows are
            // handled by the other two passes of SetGroupsFromView.
            foreach (var dataRowInfo in editorTableHelper.AddedRows)
            {
                // The new table row is created as a child of the parent node's group, or with no
                // relation at all when the parent has no group row.
                var newTextGroup = CreateNewTextGroup(
                    definitionViewNodeHelper.GetDefinition(viewNodeParent),
                    dataRowInfo.DataRow,
                    dataRowInfo.Name!);

                // Copies the edited values into the new table row before the node is created,
                // because CreateNewViewNode reads Name, Type and ParentID from that row.
                WriteInObject(newTextGroup, dataRowInfo, null);
                // Passes true, so listeners get an after-added event for each group created from
                // the editor.
                AddViewNode(viewNodeParent, newTextGroup, true);
            }
        }
        /// <summary>
        /// Fügt eine einzelne Definition hinzu.
        /// </summary>
        /// <param name="viewNodeParent"></param>
        /// <param name="withEvent"></param>
        /// <returns>den eingefügten Node</returns>
        internal override Node? AddDefinition(Node viewNodeParent, bool withEvent)
        {
            // The table exists only to create one row and is disposed when the method returns. It
            // is never shown to the user.
            using var editorTable = GetEditorTable(viewNodeParent);
            if (editorTable is not null)
            {
                // Picks the first free name in the form prefix plus number among the parent's
                // existing subgroups, for example the prefix followed by 3 when numbers 1 and 2
                // are taken.
                var textGroupName = GetObjectDefaultName(viewNodeParent, languageSystemHelper.GetNewNamePrefix(viewNodeParent, "TextGroup"));
                // Creates the editor row with only Name set. The other columns keep the defaults
                // defined in GetEditorTable.
                var dataRow = definitionDataRowInfoHelper.AddNewDataRow(editorTable, "Name", textGroupName);
                var newTextGroup = CreateNewTextGroup(
                    definitionViewNodeHelper.GetDefinition(viewNodeParent),
                    dataRow,
                    textGroupName);

                // Reads the row back through EditorTableHelper so it can be handled like a
                // user-added row. AddedRows[0] is the row created just above, because the table
                // holds no other row.
                EditorTableHelper editorTableHelper = new(editorTable, "Name");
                WriteInObject(newTextGroup, editorTableHelper.AddedRows[0], string.Empty);
                // Returns the new node. withEvent decides whether an after-added event is raised;
                // CreateNewViewNode in the outer class passes false.
                return AddViewNode(viewNodeParent, newTextGroup, withEvent);
            }
            return null;
        }
        /// <summary>
        /// Löscht alle Definitionen.
        /// </summary>
        /// <param name="viewNodeParent"></param>
        /// <param name="editorTableHelper"></param>
        internal override void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
        {
            // Maps each deleted editor row to its table row and the node that shows it. Rows
            // without a matching node do not appear in the map.
            var nodesToRemove = definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.DeletedRows);
            foreach (var textGroupDelete in nodesToRemove.Keys)
            {
                // Deletion is always raised with an event here, unlike RemoveViewNode in the outer
                // class.
                RemoveTextGroup(nodesToRemove[textGroupDelete], textGroupDelete, true);
            }
        }
        /// <summary>
        /// Löscht eine einzelne Defintion.
        /// </summary>
        /// <param name="viewNodeDelete"></param>
        /// <param name="withEvent"></param>
        /// <returns>Erfolgsstatus</returns>
        internal override bool RemoveDefinition(Node viewNodeDelete, bool withEvent)
        {
            var textGroupDelete = definitionViewNodeHelper.GetDefinition(viewNodeDelete);
            // Returns false only when the node has no tidxGroups row. Otherwise the removal always
            // reports true.
            return textGroupDelete is not null && RemoveTextGroup(viewNodeDelete, textGroupDelete, withEvent);
        }
        /// <summary>
        /// Aktualisiert alle Definitionen.
        /// </summary>
        /// <param name="viewNodeParent"></param>
        /// <param name="editorTableHelper"></param>
        /// <exception cref="InvalidOperationException"></exception>
        internal override void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
        {
            // ConvertAll only turns the list of modified rows into the DataRowInfo type that
            // GetDefinitionToNodeList expects. The row contents are unchanged.
            var nodeList = definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.ModifiedRows.ConvertAll<DataRowInfo>((x) => x));
            foreach (var dataRowInfoModified in editorTableHelper.ModifiedRows)
            {
                // The ModelDefinition column holds the tidxGroups row the editor row was built
                // from. If it is null, the private ModifyDefinition does nothing.
                var textGroup = (DataRow?)dataRowInfoModified?.DataRow["ModelDefinition"];
                // Passes null as the node when the table row has no node in the map. Only the
                // table row is then updated, and no node text or event changes.
                ModifyDefinition(dataRowInfoModified, textGroup, (textGroup is not null && nodeList.ContainsKey(textGroup)) ? nodeList[textGroup] : null);
            }
        }
        /// <summary>
        /// Aktualiseirt eine einzelne Definition.
        /// </summary>
        /// <param name="viewNodeParent"></param>
        /// <param name="dataRowInfoModified"></param>
        internal override void ModifyDefinition(Node viewNodeParent, DataRowInfoModified? dataRowInfoModified)
        {
            // Unlike ModifyDefinitions, this finds the node by searching below the given parent
            // instead of using a prebuilt map.
            var textGroup = (DataRow?)dataRowInfoModified?.DataRow["ModelDefinition"];
            ModifyDefinition(
                dataRowInfoModified,
                textGroup,
                definitionViewNodeHelper.FindViewNode(viewNodeParent, textGroup));

        }
        /// <summary>
        /// EditorTable erstellen
        /// </summary>
        /// <param name="viewNode"></param>
        /// <returns>EditorTable</returns>
        internal override EditorTable GetEditorTable(Node viewNode)
        {
            EditorTable editorTable = new();
            // BeginInit is matched by EndInit in GetParameterForView and GetGroupsForView of the
            // outer class, once the table has been filled.
            editorTable.BeginInit();

            editorTable.Configuration = GetConfiguration(viewNode);
            editorTable.Functions = 0;
            // Adding and editing are enabled only for user language text groups or when
            // QuadatoFlag is set. Otherwise the editor stays read-only (Functions = 0).
            if (languageSystemHelper.IsUserLanguageTextGroup(viewNode) || languageSystemHelper.LanguageSystem.ProjectEngine.QuadatoFlag)
            {
                editorTable.Functions = EditFunctions.Add | EditFunctions.Cancel | EditFunctions.Edit | EditFunctions.Accept;
            }

            // Bei zu großen Rekursionstiefen, das Umbenennen verhindern, da ansonsten der GroupSatelliteStackoverflow-Develop-Fehler auftritt.
            if (editorTable.Functions != 0 && GetRecursionDepth(viewNode) > 8)
            {
                // Only Edit is cleared, so groups deep in the tree can still be added, cancelled
                // and accepted. For example, a node six levels below a root that has no parent key
                // has depth 6 and keeps Edit; a node nine levels below has depth 9 and loses it.
                editorTable.Functions &= ~EditFunctions.Edit;
            }

            // Type name that the editor uses for the property object of a text group node.
            editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.TextGroupNode";
            editorTable.Symbol = "LanguageTextGroup";
            // editorTable.Caption wird laufend im Editor-View überschrieben
            editorTable.Caption = languageSystemHelper.ResTexts.GetText("TextGroups.Caption");
            editorTable.CaptionItems = languageSystemHelper.ResTexts.GetText("TextGroup.Caption");
            // The editor's add-row service uses the same name prefix as AddDefinition and writes
            // the new name into the Name column.
            editorTable.CreateAddRowService(languageSystemHelper.GetNewNamePrefix(viewNode, "TextGroup"), "Name");

            // Adds the columns needed to link editor rows to table rows, such as the column read
            // as "ModelDefinition", before the group columns are added.
            definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);

            // These column names must match the keys used in WriteInDataRow, WriteInObject and
            // GetConfiguration; the second argument of each Add is the default value that
            // WriteInObject falls back on.
            editorTable.Columns.Add("Name", "", true);
            editorTable.Columns.Add("Type", 0, false);
            editorTable.Columns.Add("Delete", true, false);
            editorTable.Columns.Add("Rename", true, false);
            editorTable.Columns.Add("Parameter", 0, false);
            editorTable.Columns.Add("PlugInOptions", 0, false);
            editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

            return editorTable;
        }
        /// <summary>
        /// Konfiguration des EditorTable
        /// </summary>
        /// <param name="viewNode"></param>
        /// <returns>ConfigurationDictionary</returns>
        internal override ConfigurationDictionary GetConfiguration(Node viewNode)
        {
            // Only Name is a visible column. Type, Rename, Delete and Parameter are hidden but
            // still carried in each row, so they survive a round trip through the editor.
            ConfigurationDictionary configurationDictionary = new(languageSystemHelper.ResTexts);
            configurationDictionary.AddInvisibleConfigurationEntry("Type");
            configurationDictionary.AddInvisibleConfigurationEntry("Rename");
            configurationDictionary.AddInvisibleConfigurationEntry("Delete");
            configurationDictionary.AddInvisibleConfigurationEntry("Parameter");
            var ce = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.STRING, "Text.Column.Name");
            // Freezes the Name column at index 1, so it stays in view while the other columns
            // scroll.
            ce.FrozenColumnIndex = 1;
            // Invalid-input rules for names come from the definition rules of the language system
            // for this node type.
            ce.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DEFINITION, 
                SystemTypes.Language, viewNode.NodeType, false, ce.ClipboardName, -1 );
            // The Name column is locked when the node allows no edit functions at all.
            ce.Locked = viewNode.Functions == EditFunctions.None;
            return configurationDictionary;
        }
        /// <summary>
        /// Einfügen der Textgruppe für language.ttx als neuer MelveLor.PDB.Access.Systems.Node
        /// </summary>
        /// <param name="viewNodeParent"></param>
        /// <param name="textGroup"></param>
        /// <param name="withEvent"></param>
        /// <returns>view-Node</returns>
        internal override Node AddViewNode(Node viewNodeParent, DataRow textGroup, bool withEvent)
        {
            // The parent is resolved inside CreateNewViewNode, so the node is added to the system
            // root rather than directly under viewNodeParent.
            var viewNode = CreateNewViewNode(viewNodeParent, textGroup);
            languageSystemHelper.LanguageSystem.SystemRoot.AddSubNode(viewNode);
            if (withEvent)
            {
                // The event carries only the system type and the node key; listeners look the node
                // up by that key.
                languageSystemHelper.LanguageSystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
            }
            return viewNode;
        }
        /// <summary>
        /// Erstellen der Textgruppe für language.ttx als neuer MelveLor.PDB.Access.Systems.Node
        /// 
        /// </summary>
        /// <param name="viewNodeParent"></param>
        /// <param name="textGroup"></param>
        /// <returns></returns>
        internal override Node CreateNewViewNode(Node viewNodeParent, DataRow textGroup)
        {
            // These casts assume ID, ParentID and Type hold int values and Name holds a string; a
            // DBNull value in any of them would throw.
            int id = (int)textGroup[TidxGroupsColumns.ID];
            int iParentID = (int)textGroup[TidxGroupsColumns.ParentID];
            int itype = (int)textGroup[TidxGroupsColumns.Type];
            string name = (string)textGroup[TidxGroupsColumns.Name];

            // Builds the parent node's key from the row. A row with ID 12 and ParentID 5 becomes
            // node "TextGroup12" under "TextGroup5"; with ParentID 0 its parent is "MainLanguage".
            string parentKey =
                iParentID == 0 ?
                    "MainLanguage" : "TextGroup" + iParentID.ToString();

            Node viewNodeParentNode;
            // When the tree is built from the root, the real parent must already be in FlatNodes
            // under parentKey. When a node is added from a group editor, the given parent is used
            // as is.
            if (viewNodeParent is RootNode)
            {
                viewNodeParentNode = languageSystemHelper.LanguageSystem.SystemRoot.FlatNodes[parentKey];
            }
            else
            {
                viewNodeParentNode = viewNodeParent;
            }

            // The symbol depends only on Type. Edit rights depend on Type, on whether the group is
            // top level, and on the project settings.
            string symbol = GetSymbol(itype);
            var editFunctions = GetEditFunctions(iParentID, itype);
            // Rekursiontiefe auf 7 setzen, da sonst in RaldeRen.Development durch Überschreitung des Ebenenlimits in der GroupSattelite ein Stackoverflow verursacht wird.
            if (GetRecursionDepth(viewNodeParentNode) > 7)
            {
                editFunctions &= ~EditFunctions.Edit;
            }

            Node newTextGroup = CreateTextGroupNode(name, "TextGroup" + id.ToString(), parentKey, symbol, editFunctions);
            // DB parameters must be set before the translation below, because it reads the
            // Fullname parameter built there.
            SetNodeDBParameters(viewNodeParentNode, newTextGroup, textGroup);

            //getranslateGroupnameFromDBToExplorer
            var myText = name;

            // Fixed system groups get a localized display text and a sort number. All other groups
            // keep their stored name and OrderNum 0.
            TranslateGroupNameFromDBToExplorer(newTextGroup.DBParameters["Fullname"].Value.ToString(), ref myText, out int myOrderString);
            newTextGroup.OrderNum = myOrderString;
            newTextGroup.Text = myText;

            return newTextGroup;
        }

        /// <summary>
        /// Erstellt eine neue Zeile in einer EditorTable.
        /// </summary>
        /// <param name="editorTable"></param>
        /// <param name="textGroup"></param>
        internal override void CreateNewDataRow(EditorTable editorTable, DataRow textGroup)
        {
            // Rows already marked deleted in the table are left out, so pending deletions do not
            // appear again in the editor.
            if (textGroup.State != RowState.Deleted)
            {
                // NewDataRow links the editor row to its table row before the values are copied
                // and the row is added.
                var dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, textGroup);
                WriteInDataRow(textGroup, dataRow);
                editorTable.Rows.Add(dataRow);
            }
        }
        /// <summary>
        /// Auslesen des TTX DataSet und schreiben in EditorTable.
        /// </summary>
        /// <param name="textGroup"></param>
        /// <param name="dataRow"></param>
        internal override void WriteInDataRow(DataRow textGroup, System.Data.DataRow dataRow)
        {
            // Copies the seven group columns from the table row into the editor row; WriteInObject
            // copies them back the other way.
            if (textGroup is not null && dataRow is not null)
            {
                dataRow["Name"] = textGroup[TidxGroupsColumns.Name];
                dataRow["Type"] = textGroup[TidxGroupsColumns.Type];
                dataRow["Delete"] = textGroup[TidxGroupsColumns.Delete];
                dataRow["Rename"] = textGroup[TidxGroupsColumns.Rename];
                dataRow["Parameter"] = textGroup[TidxGroupsColumns.Parameter];
                dataRow["PlugInOptions"] = textGroup[TidxGroupsColumns.PlugInOptions];
                dataRow["PlugInSourceProjectID"] = textGroup[TidxGroupsColumns.PlugInSourceProjectID];
            }
        }
        /// <summary>
        /// In die DataSet-Tabelle schreiben und DataRow tauschen.
        /// </summary>
        /// <param name="textGroup"></param>
        /// <param name="dataRowInfo"></param>
        /// <param name="dummyName"></param>
        internal override void WriteInObject(DataRow textGroup, DataRowInfo dataRowInfo, object? dummyName)
        {
            // Each value falls back to the editor column's default when the row does not provide
            // one, for example "" for Name and true for Delete and Rename.
            textGroup[TidxGroupsColumns.Name] = dataRowInfo.GetValue("Name", dataRowInfo.DataRow.Table.Columns["Name"].DefaultValue);
            textGroup[TidxGroupsColumns.Type] = dataRowInfo.GetValue("Type", dataRowInfo.DataRow.Table.Columns["Type"].DefaultValue);
            textGroup[TidxGroupsColumns.Delete] = dataRowInfo.GetValue("Delete", dataRowInfo.DataRow.Table.Columns["Delete"].DefaultValue);
            textGroup[TidxGroupsColumns.Rename] = dataRowInfo.GetValue("Rename", dataRowInfo.DataRow.Table.Columns["Rename"].DefaultValue);
            textGroup[TidxGroupsColumns.Parameter] = dataRowInfo.GetValue("Parameter", dataRowInfo.DataRow.Table.Columns["Parameter"].DefaultValue);
            textGroup[TidxGroupsColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
            // PlugInSourceProjectID is not copied from the row but worked out by the project
            // engine from the whole editor row.
            textGroup[TidxGroupsColumns.PlugInSourceProjectID] = languageSystemHelper.LanguageSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
        }

        /// <summary>
        /// Ermittelt den StandardNamen eines Objekts.
        /// </summary>
        /// <param name="viewNodeParent"></param>
        /// <param name="defaultPrefix"></param>
        /// <returns>StandardName</returns>
        internal override string GetObjectDefaultName(Node viewNodeParent, string defaultPrefix)
        {
            // Existing names are stored in lower case, so the check below ignores case. The prefix
            // keeps its own case in the result.
            var textGroupNames = GetExistingTextGroupNames(viewNodeParent);
            string ret;
            var i = 1;
            do
            {
                // The counter starts at 1 and grows until a free name is found. With "x1" and "x2"
                // taken and prefix "X", the loop tries X1 and X2, then returns X3.
                ret = defaultPrefix + i++.ToString();
            }
            while (textGroupNames.Contains(ret.ToLowerInvariant()));
            return ret;
        }
        /// <summary>
        /// Setzen des Updaten einer Text-Definition (DataBase).
        /// </summary>
        /// <param name="dataRowInfoModified"></param>
        /// <param name="textGroupModify"> the DataRow, in which the Text is defined.</param>
        /// <param name="nodeUpdated"></param>
        private void ModifyDefinition(DataRowInfoModified? dataRowInfoModified, DataRow? textGroupModify, Node? nodeUpdated)
        {
            if (textGroupModify is not null)
            {
                // The target row is read again from the editor row's ModelDefinition column, which
                // is the same row as textGroupModify.
                WriteInObject((DataRow)dataRowInfoModified!.DataRow["ModelDefinition"], dataRowInfoModified, null);
                if (nodeUpdated is not null)
                {
                    // The node shows the raw stored name, not the translated display text that
                    // CreateNewViewNode uses for fixed system groups.
                    nodeUpdated.Text = (string)textGroupModify[TidxGroupsColumns.Name];
                    languageSystemHelper.LanguageSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(nodeUpdated, dataRowInfoModified!.DataRow);
                    // The update event is raised only when a node was found, after the table row
                    // and the node's plug-in flags have been updated.
                    languageSystemHelper.LanguageSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.Language, nodeUpdated.Key));
                }
            }
        }
        /// <summary>
        /// Setzt die DB-Parameter eines Textgruppen-Nodes.
        /// </summary>
        /// <param name="parentTextGroupNode"></param>
        /// <param name="textGroupNode"></param>
        /// <param name="tidxGroup"></param>
        private void SetNodeDBParameters(Node? parentTextGroupNode, Node textGroupNode, DataRow tidxGroup)
        {
            // A missing PlugInOptions value, whether null or DBNull, counts as 0 flags.
            int iPlugInFlags = tidxGroup[TidxGroupsColumns.PlugInOptions] == null || tidxGroup[TidxGroupsColumns.PlugInOptions] == DBNull.Value
                ? 0 : (int)tidxGroup[TidxGroupsColumns.PlugInOptions];
            // Stores the table row itself under "ModelDefinition", so later lookups from the node
            // lead back to the row.
            languageSystemHelper.LanguageSystem.ProjectEngine.SetNodeDBParameters(textGroupNode.DBParameters, "ModelDefinition", tidxGroup);
            languageSystemHelper.LanguageSystem.ProjectEngine.SetNodeDBParameters(textGroupNode.DBParameters, "ID", tidxGroup[TidxGroupsColumns.ID]);
            languageSystemHelper.LanguageSystem.ProjectEngine.SetNodeDBParameters(textGroupNode.DBParameters, "Name", tidxGroup[TidxGroupsColumns.Name]);
            languageSystemHelper.LanguageSystem.ProjectEngine.SetNodeDBParameters(textGroupNode.DBParameters, "Type", tidxGroup[TidxGroupsColumns.Type]);
            languageSystemHelper.LanguageSystem.ProjectEngine.SetNodeDBParameters(textGroupNode.DBParameters, "Delete", tidxGroup[TidxGroupsColumns.Delete]);
            languageSystemHelper.LanguageSystem.ProjectEngine.SetNodeDBParameters(textGroupNode.DBParameters, "Rename", tidxGroup[TidxGroupsColumns.Rename]);
            languageSystemHelper.LanguageSystem.ProjectEngine.SetNodeDBParameters(textGroupNode.DBParameters, "Parameter", tidxGroup[TidxGroupsColumns.Parameter]);
            // Fullname-Parameter berechnen
            if (parentTextGroupNode is not null && parentTextGroupNode.DBParameters.Contains("Fullname"))
            {
                // Fullname is the dot-joined path of group names. A group "Types" under a parent
                // whose Fullname is "AlarmSystem" gets "AlarmSystem.Types", which
                // TranslateGroupNameFromDBToExplorer recognizes.
                languageSystemHelper.LanguageSystem.ProjectEngine.SetNodeDBParameters(textGroupNode.DBParameters,
                    "Fullname", parentTextGroupNode.DBParameters["Fullname"].Value?.ToString() + "." + tidxGroup[TidxGroupsColumns.Name]?.ToString());
            }
            else
            {
                // Without a parent Fullname, the group's own name becomes the start of the path.
                languageSystemHelper.LanguageSystem.ProjectEngine.SetNodeDBParameters(textGroupNode.DBParameters, "Fullname", tidxGroup[TidxGroupsColumns.Name]);
            }
            // Plug-in flags are added last, after all the DB parameters have been set.
            languageSystemHelper.LanguageSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(textGroupNode, iPlugInFlags);
        }

        /// <summary>
        /// Erstellt einen NEUEN DATENSATZ ("creates NEW-Datarow")
        /// in der Tabelle namens tidxGroup
        /// in der Datei namens language.ttx
        /// </summary>
        /// <param name="textGroupParent">übergeordnete Textgruppe</param>
        /// <param name="dataRow">zu bearbeitende Datensatzstruktur</param>
        /// <param name="name">Name der TextGruppe</param>
        /// <returns>die Textgruppe</returns>
        private Row<TidxGroupsColumns> CreateNewTextGroup(Row<TidxGroupsColumns>? textGroupParent, System.Data.DataRow dataRow, string name)
        {
            // New groups start with no plug-in options. Their other values are written later by
            // WriteInObject.
            var textGroup = tidxGroupsAll.NewRow();
            textGroup[TidxGroupsColumns.PlugInOptions] = 0;
            // Für das Neu-Anlegen muss der Key definiert werden.
            tidxGroupsAll.AddRow(textGroup, false);
            // Für den Parent-ChildRow wird die ID benötigt. Die ID wird im NewTextGroup zugewiesen.
            if (textGroupParent is not null)
            {
                // Links the new row to its parent group through the first matching relationship.
                // This needs the ID assigned by AddRow above.
                textGroup.Table.SetRelationShipToFirstMatch(textGroupParent, textGroup);
            }
            // Links the editor row to the new table row, so the editor row's ModelDefinition
            // points to it.
            definitionDataRowInfoHelper.SetDefinition(dataRow, textGroup);
            return textGroup;
        }
        /// <summary>
        /// Gibt Symbol einer Gruppe zurück. Der Wert in der Datenbank gibt die EbenenNr an.
        /// </summary>
        /// <param name="itype"></param>
        /// <returns>Symbol einer Gruppe</returns>
        private string GetSymbol(int itype)
        {
            // Any Type not matched below, including 0 and all positive values, keeps the symbol
            // "LanguageApplication".
            string symbol = "LanguageApplication";
            // The range check includes both ends, so every value from -500 to -100 maps to the
            // components symbol; for example -250 gives "LanguageComponents".
            if (-500 <= itype && itype <= -100)
            {
                symbol = "LanguageComponents";
            }
            else if (itype == -1 || itype == -10 || itype == -11 || itype == -12)
            {
                symbol = "LanguageAlarmGroup";
            }
            else if (itype == -2)
            {
                symbol = "LanguageTrend";
            }
            else if (itype == -3)
            {
                symbol = "LanguageItems";
            }
            else if (itype == -4)
            {
                symbol = "LanguageUser";
            }
            else if (itype == -40)
            {
                symbol = "LanguageUserGroups";
            }
            else if (itype == -41)
            {
                symbol = "LanguageUserRights";
            }
            else if (itype == -5)
            {
                symbol = "LanguageLogging";
            }
            else if (itype == -6)
            {
                symbol = "LanguageRecipe";
            }
            return symbol;
        }
        private EditFunctions GetEditFunctions(int parentID, int itype)
        {
            // The starting rights come from QuadatoFlag alone: the full set when it is set,
            // otherwise none.
            EditFunctions ef = (languageSystemHelper.LanguageSystem.ProjectEngine.QuadatoFlag)
                ? EditFunctions.Add | EditFunctions.Accept | EditFunctions.Edit | EditFunctions.Cancel
                : EditFunctions.None;

            // Only Type 0 and Type -1000 can override the starting rights; every other type keeps
            // them.
            if (itype == 0 || itype == -1000)
            {
                // Type 0 always overrides. Type -1000 overrides only when the plug-in support
                // option is neither None nor Writable.
                if (itype != -1000 ||
                    (languageSystemHelper.LanguageSystem.ProjectEngine.ProjectInfo.PlugInSupportOption != SybeRen.PDB.PlugInSupportOptions.None &&
                     languageSystemHelper.LanguageSystem.ProjectEngine.ProjectInfo.PlugInSupportOption != SybeRen.PDB.PlugInSupportOptions.Writable))
                {
                    // A top-level group (ParentID 0) can only be edited. Nested groups can also be
                    // added to, accepted and cancelled.
                    ef = (parentID == 0) ? EditFunctions.Edit : EditFunctions.Add | EditFunctions.Accept | EditFunctions.Edit | EditFunctions.Cancel;
                }
            }
            return ef;
        }
        /// <summary>
        /// Eine Funktion, die benannte Systemgruppen, in Windows-Anzeigbaren Text übersetzt.
        /// </summary>
        /// <param name="FullName"></param>
        /// <param name="GroupName"></param>
        /// <param name="orderNum"></param>
        /// <returns></returns>
        private void TranslateGroupNameFromDBToExplorer(string FullName, ref string GroupName, out int orderNum)
        {
            // Names that are not in the list keep order 0 and their name unchanged.
            orderNum = 0;
            // The check compares the full dot path, so a user group named "Items" under
            // "ItemSystem" does not match "ItemSystem" itself.
            if (FullName == "Application" || FullName == "ApplicationServer" || FullName == "ArchiveSystem" ||
                 FullName == "UserSystem" || FullName == "UserSystem.UserGroups" || FullName == "UserSystem.Rights" ||
                 FullName == "Dialogs" || FullName == "Components" || FullName == "AlarmSystem" ||
                 FullName == "AlarmSystem.Types" || FullName == "AlarmSystem.Types.ValueAlarms" ||
                 FullName == "AlarmSystem.Types.BitBlockAlarms" || FullName == "AlarmSystem.Groups" || FullName == "AlarmSystem.Classes" ||
                 FullName == "LoggingSystem" || FullName == "ItemSystem" || FullName == "RecipeSystem")
            {

                // Sort numbers only order siblings. For example, "AlarmSystem.Types" gets 100 and
                // sorts after "AlarmSystem.Classes" at 0 among the children of AlarmSystem.
                switch (FullName)
                {
                    case "Application":
                        orderNum = 0;
                        break;
                    case "ApplicationServer":
                        orderNum = 0;
                        break;
                    case "Components":
                        orderNum = 100;
                        break;
                    case "Dialogs":
                        orderNum = 200;
                        break;
                    case "ItemSystem":
                        orderNum = 300;
                        break;
                    case "AlarmSystem":
                        orderNum = 400;
                        break;
                    case "AlarmSystem.Classes":
                        orderNum = 0;
                        break;
                    case "AlarmSystem.Types":
                        orderNum = 100;
                        break;
                    case "AlarmSystem.Types.BitBlockAlarms":
                        orderNum = 0;
                        break;
                    case "AlarmSystem.Types.ValueAlarms":
                        orderNum = 100;
                        break;
                    case "AlarmSystem.Groups":
                        orderNum = 200;
                        break;
                    case "ArchiveSystem":
                        orderNum = 500;
                        break;
                    case "UserSystem":
                        orderNum = 600;
                        break;
                    case "UserSystem.UserGroups":
                        orderNum = 0;
                        break;
                    case "UserSystem.Rights":
                        orderNum = 100;
                        break;
                    case "LoggingSystem":
                        orderNum = 700;
                        break;

                    case "RecipeSystem":
                        orderNum = 800;
                        break;
                }
                // The display text comes from the resource key "MainGroup." plus the full path,
                // for example "MainGroup.UserSystem.Rights".
                GroupName = languageSystemHelper.ResTexts.GetText("MainGroup." + FullName);
            }
        }

        /// <summary>
        /// Berechnet die maximale Rekursionstiefe für einen Node.
        /// </summary>
        /// <param name="viewNode"></param>
        /// <returns></returns>
        private int GetRecursionDepth(Node viewNode)
        {
            int recursionDepth;
            recursionDepth = 0;
            // Counts the steps up the ParentKey chain until a node has a null or empty parent key.
            // A node whose parent key is "TextGroup5", whose parent's key is "MainLanguage", which
            // itself has no parent key, has depth 2.
            while (viewNode is not null && viewNode.ParentKey != null && viewNode.ParentKey != "")
            {
                // Each step looks up the parent key in FlatNodes, so every ancestor must already
                // be registered there.
                viewNode = languageSystemHelper.LanguageSystem.SystemRoot.FlatNodes[viewNode.ParentKey];
                recursionDepth++;
            }
            return recursionDepth;
        }
        /// <summary>
        /// Erstellt ein Textgruppen-Node.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="key"></param>
        /// <param name="parentKey"></param>
        /// <param name="symbol"></param>
        /// <param name="functions"></param>
        /// <returns></returns>
        private Node CreateTextGroupNode(string name, string key, string parentKey, string symbol, EditFunctions functions)
        {
            // Every text group is created as a Zone node of the language system, with its symbol
            // and edit functions set when it is created.
            var newNode =
                new Node(
                    languageSystemHelper.LanguageSystem.SystemType,
                    NodeTypes.Zone,
                    name,
                    key,
                    parentKey)
                    {
                        Symbol = symbol,
                        Functions = functions
                    };
            return newNode;
        }
        /// <summary>
        /// Gets the text group names.
        /// </summary>
        /// <param name="viewNodeParent">The view node parent.</param>
        /// <returns></returns>
        private List<string> GetExistingTextGroupNames(Node viewNodeParent)
        {
            var textGroupNames = new List<string>();
            var textGroupParent = definitionViewNodeHelper.GetDefinition(viewNodeParent);
            // Same choice between top-level rows and self-relation children as in GetDefinitions,
            // so names are compared only among siblings.
            if (textGroupParent is null)
            {
                Debug.Assert(tidxGroupsAll is not null);
                var defaultTextGroups = tidxGroupsAll.Rows.Where(def => (int)def[TidxGroupsColumns.ParentID] == 0).ToList();
                foreach (var defaultTextGroup in defaultTextGroups)
                {
                    textGroupNames.Add(defaultTextGroup[TidxGroupsColumns.Name]!.ToString().ToLowerInvariant());
                }
            }
            else
            {
                var kvp = textGroupParent.ChildRows.FirstOrDefault(kvp => kvp.Key is TidxGroupsTable.RelationshipTidxGroupsTidxGroups);
                if (kvp.Value is not null)
                {
                    foreach (var textGroups in kvp.Value.ToList())
                    {
                        // Child entries that are not tidxGroups rows are skipped rather than cast.
                        if (textGroups is DataRow textGroupRow)
                        {
                            textGroupNames.Add(textGroupRow[TidxGroupsColumns.Name]!.ToString().ToLowerInvariant());
                        }
                    }
                }
            }
            return textGroupNames;
        }
        /// <summary>
        /// Textabhängigkeiten auflösen und gruppe aus der Tabelle des TTX entfernen.
        /// </summary>
        /// <param name="viewNodeDelete"></param>
        /// <param name="textGroupDelete"></param>
        /// <param name="withEvent"></param>
        private bool RemoveTextGroup(Node viewNodeDelete, DataRow textGroupDelete, bool withEvent)
        {
            // The table row is deleted first. The before-deleted event is raised afterwards, while
            // the node is still in the tree, so listeners can still find it by key.
            RemoveTextGroup(textGroupDelete);
            if (withEvent)
            {
                languageSystemHelper.LanguageSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Language, viewNodeDelete.Key));
            }

            // Removing the node is the last step, and the method then reports success.
            languageSystemHelper.LanguageSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
            return true;
        }

        /// <summary>
        /// Löscht die Textgruppe.
        /// </summary>
        /// <param name="textGroupToDelete"></param>
        [SuppressMessage("Usage", "VSTHRD110:Mindestens einen Methodenaufruf im Grafen beachten", Justification = "---")]
        private void RemoveTextGroup(Row<TidxGroupsColumns> textGroupToDelete)
        {
            // Waits synchronously for the asynchronous delete, so the row is gone when the method
            // returns. Any error from the delete is thrown here.
            tidxGroupsAll.DeleteRowAsync(textGroupToDelete).GetAwaiter().GetResult();
        }
        #endregion
    }
    #endregion
    #region fields
    private readonly LanguageSystemHelper languageSystemHelper;
    /// <summary>
    /// One definition helper per instance; every view method of this class delegates to it.
    /// </summary>
    private readonly GroupDefinitionHelper definitionHelper;
    #endregion
    #region constructors
    /// <summary>
    /// Konstruktor der Klasse.
    /// </summary>
    /// <param name="systemHelper"></param>
    public TextGroupHelper(LanguageSystemHelper systemHelper)
      : base(systemHelper)
    {
        this.languageSystemHelper = systemHelper;
        // The nested helper fetches its tables when it is constructed, so they are read once per
        // TextGroupHelper.
        this.definitionHelper = new GroupDefinitionHelper(this.languageSystemHelper);
    }
    #endregion
    #region methods
    /// <summary>
    /// Initialisierung.
    /// </summary>
    /// <param name="viewNodeParent"></param>
    internal override void Initialize(Node viewNodeParent)
    {
        // Builds the whole text group subtree below the given node without raising events.
        definitionHelper.Initialize(viewNodeParent);
    }
    /// <summary>
    /// Erstellt einen neuen Node im view.
    /// </summary>
    /// <param name="viewNodeParent"></param>
    /// <returns>Node</returns>
    internal override Node? CreateNewViewNode(Node viewNodeParent)
    {
        // Adds a group with a generated name and raises no after-added event.
        return definitionHelper.AddDefinition(viewNodeParent, false);
    }
    /// <summary>
    /// Entfernt einen Node im view.
    /// </summary>
    /// <param name="viewNodeDelete"></param>
    /// <returns>Erfolgsstatus</returns>
    internal override bool RemoveViewNode(Node viewNodeDelete)
    {
        // Removes the group's row and node without raising a before-deleted event.
        return definitionHelper.RemoveDefinition(viewNodeDelete, false);
    }
    /// <summary>
    /// Erstellt die EditorTable mit Parametern.
    /// </summary>
    /// <param name="viewNode"></param>
    /// <returns>EditorTable</returns>
    internal override EditorTable? GetParameterForView(Node viewNode)
    {
        EditorTable? editorTable = definitionHelper.GetDefinition(viewNode);
        if (editorTable is not null)
        {
            editorTable.ParentNode = viewNode;
            // AcceptChanges marks the rows added while filling the table as unchanged, so only
            // later user edits count as modified.
            editorTable.AcceptChanges();
            // Ends the initialization started with BeginInit in GetEditorTable.
            editorTable.EndInit();
            return editorTable;
        }
        return null;
    }
    /// <summary>
    /// Setzt die Parameter ins view.
    /// </summary>
    /// <param name="viewNode"></param>
    /// <param name="editorTable"></param>
    internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
    {
        // Plug-in flags are copied into the options before the changes are read, so the modified
        // row already carries them.
        languageSystemHelper.LanguageSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
        var editorTableHelper = new EditorTableHelper(editorTable, "Name");
        // ModifiedRows[0] assumes the single-group table has exactly one modified row. The node's
        // parent is found through its ParentKey in FlatNodes.
        definitionHelper.ModifyDefinition(languageSystemHelper.LanguageSystem.SystemRoot.FlatNodes[viewNode.ParentKey], editorTableHelper.ModifiedRows[0]);
        // Resets the change tracking, so the same edit is not applied again next time.
        editorTable.AcceptChanges();
    }
    /// <summary>
    /// Erstellt die EditorTable mit Parametern.
    /// </summary>
    /// <param name="viewNode"></param>
    /// <returns>EditorTable</returns>
    internal override EditorTable? GetGroupsForView(Node viewNode)
    {
        // Same finishing steps as GetParameterForView, but the table lists all direct subgroups of
        // the node.
        EditorTable? editorTable = definitionHelper.GetDefinitions(viewNode);
        if (editorTable is not null)
        {
            editorTable.ParentNode = viewNode;
            editorTable.AcceptChanges();
            editorTable.EndInit();
            return editorTable;
        }
        return null;
    }
    /// <summary>
    /// Setzt die Parameter ins view.
    /// </summary>
    /// <param name="viewNode"></param>
    /// <param name="editorTable"></param>
    internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
    {
        languageSystemHelper.LanguageSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
        var editorTableHelper = new EditorTableHelper(editorTable, "Name");
        // Deletions run first, so a row that was removed and a new row with the same name do not
        // clash. Added and modified rows are handled afterwards.
        definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
        definitionHelper.AddDefinitions(viewNode, editorTableHelper);
        definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
        // AcceptChanges after all three passes ensures each edited row is applied only once.
        editorTable.AcceptChanges();
    }
    #endregion
}
