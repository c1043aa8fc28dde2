/*
 * Keeps the unit classes in the variable system's UnitClasses collection in step with their tree
 * nodes and their editor tables. Classes switched by an enumeration variable belong under the
 * DVariableUnitsFolder, and those switched by a binary variable belong under the
 * DNVariableUnitsFolder, yet both kinds live in one collection. UnitClassHelper answers the view's
 * calls and hands each one to the nested GroupDefinitionHelper. That helper turns UnitClass
 * objects into EditorTable rows and writes added, deleted and modified rows back. Every write also
 * updates the matching Node's text and DBParameters, and passes renames or removals on to the
 * DataAccessSystem's reference methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using MelveLor.Development;

using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.UnitClass
{
    /// <summary>
    /// Each override forwards to groupDefinitionHelper together with the shared UnitClasses
    /// collection; the table-returning ones then set ParentNode, call AcceptChanges and call
    /// EndInit to close the BeginInit started in GetEditorTable.
    /// </summary>
    class UnitClassHelper : GroupsHelper<DataAccessSystemHelper>
    {
        #region Member

        private DataAccessSystemHelper dataAccessSystemHelper;

        private GroupDefinitionHelper groupDefinitionHelper;

        /// <summary>
        /// Static, so one counter serves every instance and both folders. CreateNewViewNode
        /// post-increments it, which gives keys such as UnitClassLD0, then UnitClassVD1, then
        /// UnitClassLD2. Keys are not reused after deletes, and a key stays fixed while the node's
        /// text follows renames.
        /// </summary>
        private static int keyIndexForViewNode = 0;

        #endregion Member

        #region Constructor

        internal UnitClassHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;
            groupDefinitionHelper = new GroupDefinitionHelper(this.dataAccessSystemHelper);
        }

        #endregion Constructor

        #region Public methods

        /// <summary>
        /// Builds tree nodes only for the classes that belong in the given folder:
        /// enumeration-switched ones under DVariableUnitsFolder and binary-switched ones under
        /// DNVariableUnitsFolder. Any other pairing of switch type and folder adds nothing, so a
        /// class appears only under the folder that matches its switch type.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            foreach (RaldeRen.ProjectFileModel.UnitClass pdbUnitClass in dataAccessSystemHelper.NewPdbVariableSystem.UnitClasses)
            {
                if (pdbUnitClass.SwitchType == UnitSwitchType.EnumerationVariable && viewNodeParent.NodeType == NodeTypes.DVariableUnitsFolder)
                {
                    // withEvent is false, so loading adds nodes without raising OnAfterNodeAdded.
                    groupDefinitionHelper.AddViewNode(viewNodeParent, pdbUnitClass, false);
                }
                else if (pdbUnitClass.SwitchType == UnitSwitchType.BinaryVariable && viewNodeParent.NodeType == NodeTypes.DNVariableUnitsFolder)
                {
                    groupDefinitionHelper.AddViewNode(viewNodeParent, pdbUnitClass, false);
                }
            }
        }

        #region ViewNodeConnect

        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            // Adds a blank UnitClass. AddDefinition sees the empty name, gives the class the
            // default name built from the "UnitClass.New" text and sets its switch type from the
            // folder; no OnAfterNodeAdded is raised here.
            return groupDefinitionHelper.AddDefinition(viewNodeParent, dataAccessSystemHelper.NewPdbVariableSystem.UnitClasses, new RaldeRen.ProjectFileModel.UnitClass(), false);
        }

        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            // Removes the class without raising OnBeforeNodeDeleted, but RemoveDefinition still
            // drops the node and clears references to the class's name. Returns false when no
            // class matches the node's text.
            return groupDefinitionHelper.RemoveDefinition(viewNodeDelete, dataAccessSystemHelper.NewPdbVariableSystem.UnitClasses, false);
        }

        #endregion ViewNodeConnect

        #region ViewConnect

        internal override EditorTable GetParameterForView(Node viewNode)
        {
            // The as-cast yields null when the node's item is not a UnitClass. GetDefinition then
            // still adds one row holding only column defaults, because WriteInDataRow skips a null
            // object.
            RaldeRen.ProjectFileModel.UnitClass pdbUnitClass = GlobalFunctions.GetHierarchicalItemFromViewNode(this.dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.UnitClass;
            EditorTable editorTable = groupDefinitionHelper.GetDefinition(viewNode, pdbUnitClass);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // Marks the freshly loaded row as unchanged, so SetParameterFromView later finds
                // only the user's edits among the modified rows.
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }
            return editorTable;
        }

        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, UnitClassConsts.Columns.Name);
            // Acts only when exactly one row was modified; with zero or several, nothing is
            // written back and the table keeps its pending changes.
            if (editorTableHelper != null && editorTableHelper.ModifiedRows.Count == 1)
            {
                // The parent folder is taken from FlatNodes by ParentKey because ModifyDefinition
                // finds nodes by name among that folder's children and picks the opposite folder
                // from the folder's type. A new dictionary means no dummy-named class from an
                // earlier call carries over.
                groupDefinitionHelper.ModifyDefinition(dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[viewNode.ParentKey], dataAccessSystemHelper.NewPdbVariableSystem.UnitClasses, editorTableHelper.ModifiedRows[0], new Dictionary<string, RaldeRen.ProjectFileModel.UnitClass>());
                editorTable.AcceptChanges();
            }
        }

        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            // Loads every unit class of both switch types; the RowFilter set in GetEditorTable
            // hides those belonging to the other folder, but they remain in the table.
            EditorTable groups = groupDefinitionHelper.GetDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.UnitClasses);
            if (groups != null)
            {
                groups.ParentNode = viewNode;
                groups.AcceptChanges();
                groups.EndInit();
            }
            return groups;
        }

        /// <summary>
        /// Removals run first, so a deleted name is free again before added or renamed rows claim
        /// it; renames run before additions, so an added row can claim a name a rename freed.
        /// </summary>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            // EditorTableHelper is given the Name column; the three passes below find tree nodes
            // and model objects through the names it reports for each row.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, UnitClassConsts.Columns.Name);
            groupDefinitionHelper.RemoveDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.UnitClasses, editorTableHelper);
            groupDefinitionHelper.ModifyDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.UnitClasses, editorTableHelper);
            groupDefinitionHelper.AddDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.UnitClasses, editorTableHelper);
            // Accepting only after all three passes makes the next save see just the edits made
            // after this one.
            editorTable.AcceptChanges();
        }

        #endregion ViewConnect

        #endregion Public methods

        #region Nested types

        /// <summary>
        /// Holds the model-side logic behind UnitClassHelper for one UnitClassCollection: building
        /// editor tables and rows, adding, removing and renaming UnitClass objects, and mirroring
        /// each change onto the tree node whose Text and Name parameter equal the object's name.
        /// </summary>
        internal class GroupDefinitionHelper : RaldeRen.PDB.TORTABEX.GroupDefinitionHelper<DataAccessSystemHelper, RaldeRen.ProjectFileModel.UnitClass, UnitClassCollection>
        {
            #region Member

            private DataAccessSystemHelper dataAccessSystemHelper;

            /// <summary>
            /// A blank UnitClass whose Name, Switch and Comment serve as column defaults in
            /// GetEditorTable and as fallbacks when WriteInObject reads a row cell.
            /// </summary>
            private RaldeRen.ProjectFileModel.UnitClass unitClassDefaultValues = new RaldeRen.ProjectFileModel.UnitClass();

            #endregion Member

            #region Constructor

            internal GroupDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
            {
                this.dataAccessSystemHelper = dataAccessSystemHelper;
            }

            #endregion Constructor

            #region Public methods

            #region Implementation of BaseGroupDefinitionHelper


            internal override EditorTable GetDefinitions(Node viewNode, UnitClassCollection definitionParent)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if (editorTable != null)
                {
                    foreach (RaldeRen.ProjectFileModel.UnitClass pdbUnitClass in definitionParent)
                    {
                        CreateNewDataRow(editorTable, pdbUnitClass);
                    }
                }
                return editorTable;
            }

            internal override EditorTable GetDefinition(Node viewNode, RaldeRen.ProjectFileModel.UnitClass definition)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if (editorTable != null)
                {
                    CreateNewDataRow(editorTable, definition);
                }
                return editorTable;
            }


            internal override void AddDefinitions(Node viewNodeParent, UnitClassCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // Each added row becomes a new UnitClass, and its switch type is set from the
                // folder before the row's cells are written into it. AddDefinition then gives it
                // the default name if the row's name is empty, stores it and raises
                // OnAfterNodeAdded.
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    RaldeRen.ProjectFileModel.UnitClass pdbUnitClass = new RaldeRen.ProjectFileModel.UnitClass();
                    if (viewNodeParent.NodeType == NodeTypes.DVariableUnitsFolder)
                    {
                        pdbUnitClass.SwitchType = UnitSwitchType.EnumerationVariable;
                    }
                    else if (viewNodeParent.NodeType == NodeTypes.DNVariableUnitsFolder)
                    {
                        pdbUnitClass.SwitchType = UnitSwitchType.BinaryVariable;
                    }
                    WriteInObject(pdbUnitClass, dataRowInfo, null);
                    AddDefinition(viewNodeParent, definitionParent, pdbUnitClass, true);
                }
            }


            /// <summary>
            /// Returns the new tree node, or null when definitionParent is null, in which case
            /// nothing is added. Only a definition with an empty name gets the default name and a
            /// switch type derived from the folder; a named one keeps the switch type it was given.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, UnitClassCollection definitionParent, RaldeRen.ProjectFileModel.UnitClass newDefinition, bool withEvent)
            {
                if (definitionParent != null)
                {
                    if (string.IsNullOrEmpty(newDefinition.Name))
                    {
                        newDefinition.Name = GetObjectDefaultName(definitionParent, dataAccessSystemHelper.ResTexts.GetText("UnitClass.New"));
                        if (viewNodeParent.NodeType == NodeTypes.DVariableUnitsFolder)
                        {
                            newDefinition.SwitchType = UnitSwitchType.EnumerationVariable;
                        }
                        else if (viewNodeParent.NodeType == NodeTypes.DNVariableUnitsFolder)
                        {
                            newDefinition.SwitchType = UnitSwitchType.BinaryVariable;
                        }
                    }
                    // The object enters the collection before its node is built, so the node
                    // mirrors an object that is already stored.
                    definitionParent.Add(newDefinition);
                    return AddViewNode(viewNodeParent, newDefinition, withEvent);
                }
                return null;
            }


            internal override void RemoveDefinitions(Node viewNodeParent, UnitClassCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                {
                    // Finds the node by the deleted row's name. If none matches, RemoveDefinition
                    // gets null and returns false, and the row is skipped.
                    RemoveDefinition(GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfo.Name, true), definitionParent, true);
                }
            }


            internal override bool RemoveDefinition(Node viewNodeDelete, UnitClassCollection definitionParent, bool withEvent)
            {
                if (viewNodeDelete != null && definitionParent != null)
                {
                    // The class is found by the node's text, which ModifyDefinition keeps equal to
                    // the class name.
                    RaldeRen.ProjectFileModel.UnitClass pdbUnitClass = definitionParent.GetNamedElement(viewNodeDelete.Text) as RaldeRen.ProjectFileModel.UnitClass;
                    if (pdbUnitClass != null)
                    {
                        definitionParent.Remove(pdbUnitClass);
                        if (withEvent)
                        {
                            // Raised while the node is still in SystemRoot, and only when
                            // withEvent is true.
                            dataAccessSystemHelper.DataAccessSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.VariableSystem, viewNodeDelete.Key));
                        }
                        dataAccessSystemHelper.DataAccessSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                        // References to the class's name are cleared after its node is removed.
                        dataAccessSystemHelper.DataAccessSystem.RemoveUnitClassReferences(pdbUnitClass.Name);
                        return true;
                    }
                }
                return false;
            }


            internal override void ModifyDefinitions(Node viewNodeParent, UnitClassCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // One dictionary serves the whole batch, so a class parked under a dummy name by
                // one row can be picked up by a later row. Example: rows rename A to B and B to A.
                // Row one parks the current B under a dummy name, records it under key B, then
                // renames A to B. Row two, whose old name is B, takes the parked class from the
                // dictionary rather than the renamed A, and renames it to A.
                Dictionary<string, RaldeRen.ProjectFileModel.UnitClass> dummyNameDefintions = new Dictionary<string, RaldeRen.ProjectFileModel.UnitClass>();
                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    ModifyDefinition(viewNodeParent, definitionParent, dataRowInfoModified, dummyNameDefintions);
                }
            }


            internal override void ModifyDefinition(Node viewNodeParent, UnitClassCollection definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, RaldeRen.ProjectFileModel.UnitClass> dummyNameDefintions)
            {
                // Returns silently when no node has the row's old name.
                Node viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true);
                if (viewNodeEdit == null)
                {
                    return;
                }
                // A name already used in the opposite folder is refused: RejectChanges rolls back
                // the row's edits and nothing is written.
                if (FindExtended(viewNodeParent, dataRowInfoModified.Name))
                {
                    dataRowInfoModified.DataRow.RejectChanges();
                    return;
                }
                Node viewNodeIsEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);
                // Stops without writing when GlobalFunctions.IsNameExisting reports a clash
                // between the node holding the new name and the edited node.
                if (GlobalFunctions.IsNameExisting(viewNodeIsEdit, viewNodeEdit, dataRowInfoModified))
                {
                    return;
                }
                RaldeRen.ProjectFileModel.UnitClass pdbUnitClass = null;
                RaldeRen.ProjectFileModel.UnitClass pdbUnitClassIsEdit = null;
                if (viewNodeEdit != null)
                {
                    pdbUnitClass = definitionParent.GetNamedElement(dataRowInfoModified.OldName) as RaldeRen.ProjectFileModel.UnitClass;
                }
                if (viewNodeIsEdit != null)
                {
                    pdbUnitClassIsEdit = definitionParent.GetNamedElement(dataRowInfoModified.Name) as RaldeRen.ProjectFileModel.UnitClass;
                }
                // Only a rename needs the dummy-name handling; a row that changed only Switch or
                // Comment goes straight to the final write.
                if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                {
                    // If an earlier row parked the class that carried this old name, that parked
                    // class and its node are edited instead, and the dictionary entry is consumed.
                    if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                    {
                        pdbUnitClass = dummyNameDefintions[dataRowInfoModified.OldName];
                        viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, pdbUnitClass.Name, true);
                        dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                    }
                    if (pdbUnitClassIsEdit != null)
                    {
                        // The class currently holding the target name is recorded under that name,
                        // then moved with its node to a fresh dummy name, so the edited class can
                        // take the name.
                        dummyNameDefintions.Add(pdbUnitClassIsEdit.Name, pdbUnitClassIsEdit);
                        ModifyDefinition(pdbUnitClassIsEdit, viewNodeIsEdit, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                    }
                }
                // Writes the row into the edited class, renaming it when the name changed, and
                // refreshes its node.
                ModifyDefinition(pdbUnitClass, viewNodeEdit, dataRowInfoModified, null);
            }

            #endregion Implementation of BaseGroupDefinitionHelper

            #endregion Public methods

            #region Protected methods

            /// <summary>
            /// Opens the table with BeginInit, and callers finish it with EndInit after loading
            /// rows. Both folder node types and single-unit node types are accepted, so a unit's
            /// own table has the same layout as its folder's table.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                // DN folder and DN unit nodes get the VD property object, and every other node
                // type gets the LD one; the captions below choose the same way.
                editorTable.PropertyObjectTypeName = viewNode.NodeType == NodeTypes.DNVariableUnitsFolder || viewNode.NodeType == NodeTypes.DNVariableUnit ? "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UnitClassVDNode" : "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UnitClassLDNode";
                editorTable.Functions = EditFunctions.Add | EditFunctions.Remove | EditFunctions.RemoveAll | EditFunctions.Copy | EditFunctions.Paste;
                editorTable.Symbol = "ItemUnitClass";
                editorTable.Caption = viewNode.NodeType == NodeTypes.DNVariableUnitsFolder || viewNode.NodeType == NodeTypes.DNVariableUnit ? dataAccessSystemHelper.ResTexts.GetText("UnitClassesVD.Caption") : dataAccessSystemHelper.ResTexts.GetText("UnitClassesLD.Caption");
                editorTable.CaptionItems = viewNode.NodeType == NodeTypes.DNVariableUnitsFolder || viewNode.NodeType == NodeTypes.DNVariableUnit ? dataAccessSystemHelper.ResTexts.GetText("UnitClassVD.Caption") : dataAccessSystemHelper.ResTexts.GetText("UnitClassLD.Caption");
                editorTable.CreateAddRowService(dataAccessSystemHelper.ResTexts.GetText("UnitClass.New"), UnitClassConsts.Columns.Name);

                DataColumn[] primaryKeys = new DataColumn[1];
                // An auto-increment UniqueDataRow column serves as the primary key, so a row's key
                // stays the same when its Name is edited.
                primaryKeys[0] = editorTable.Columns.AddAutoIncrement("UniqueDataRow");
                editorTable.PrimaryKey = primaryKeys;

                editorTable.Columns.Add(UnitClassConsts.Columns.Name, unitClassDefaultValues.Name, true);
                editorTable.Columns.Add(UnitClassConsts.Columns.Comment, unitClassDefaultValues.Comment, false);

                // Only these four node types get SwitchType and Switch columns and a row filter.
                // WriteInDataRow writes the SwitchType cell, so for any other node type that write
                // throws ArgumentException.
                if (viewNode.NodeType == NodeTypes.DVariableUnitsFolder || viewNode.NodeType == NodeTypes.DVariableUnit)
                {
                    editorTable.Columns.Add(UnitClassConsts.Columns.SwitchType, (int) UnitSwitchType.EnumerationVariable, false);
                    // In enumeration tables, Switch defaults to the developer language's Lcid, a
                    // number, while the binary branch defaults it to an empty string.
                    // WriteInDataRow checks the column's DataType, Int32 or String, before
                    // writing.
                    editorTable.Columns.Add(UnitClassConsts.Columns.Switch, dataAccessSystemHelper.DeveloperLanguage.Lcid, false);
                    // The filter compares the hidden SwitchType column with this folder's value,
                    // so rows of the other switch type are loaded but not shown.
                    editorTable.DefaultView.RowFilter = UnitClassConsts.Columns.SwitchType + " = " + ((int) UnitSwitchType.EnumerationVariable).ToString();
                }
                else if (viewNode.NodeType == NodeTypes.DNVariableUnitsFolder || viewNode.NodeType == NodeTypes.DNVariableUnit)
                {
                    editorTable.Columns.Add(UnitClassConsts.Columns.SwitchType, (int) UnitSwitchType.BinaryVariable, false);
                    editorTable.Columns.Add(UnitClassConsts.Columns.Switch, "", false);
                    editorTable.DefaultView.RowFilter = UnitClassConsts.Columns.SwitchType + " = " + ((int) UnitSwitchType.BinaryVariable).ToString();
                }
                return editorTable;
            }

            /// <summary>
            /// UniqueDataRow and SwitchType are configured as invisible, and Name and Comment are
            /// visible text boxes in both folders. Switch is edited through an item-selection
            /// dialog in DN tables and through a language selection in D tables.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configuration = new ConfigurationDictionary(dataAccessSystemHelper.ResTexts);
                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                configuration.AddInvisibleConfigurationEntry(UnitClassConsts.Columns.SwitchType);

                ConfigurationEntry configurationEntry = configuration.AddVisibleConfigurationEntry(UnitClassConsts.Columns.Name, FieldType.TextBox, "UnitClassVD.Parameter.Name");
                configurationEntry.FrozenColumnIndex = 1;
                // Name input is checked against the invalid-input rules for the variable system's
                // VariableUnitsFolder, and the same rules apply in both folders.
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.PDB, SystemTypes.VariableSystem, NodeTypes.VariableUnitsFolder, false, configurationEntry.ClipboardName, -1);

                configuration.AddVisibleConfigurationEntry(UnitClassConsts.Columns.Comment, FieldType.TextBox, "Structure.Parameter.Comment");

                if (viewNode.NodeType == NodeTypes.DNVariableUnitsFolder || viewNode.NodeType == NodeTypes.DNVariableUnit)
                {
                    configurationEntry = configuration.AddVisibleConfigurationEntry(UnitClassConsts.Columns.Switch, FieldType.ItemSelectionDialog, "UnitClassVD.Parameter.SwitchVariable");
                    configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(dataAccessSystemHelper.DataAccessSystem.DBConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.PDB, SystemTypes.VariableSystem, viewNode.NodeType, false, configurationEntry.ClipboardName);
                }
                else if (viewNode.NodeType == NodeTypes.DVariableUnitsFolder || viewNode.NodeType == NodeTypes.DVariableUnit)
                {
                    configurationEntry = configuration.AddVisibleConfigurationEntry(UnitClassConsts.Columns.Switch, FieldType.SelectionDialog, "UnitClassLD.Parameter.DefaultLanguage");
                    ConfigurationEntry configurationEntryLanguages = configuration.AddInvisibleConfigurationEntry("Languages");
                    // Offers only locales whose Lcid matches a language defined in the project's
                    // language system; when no languages are defined, the list is empty.
                    foreach (EnumerationValue locale in LanguageHelper.GetLocalesEnumeration())
                    {
                        if (dataAccessSystemHelper.NewPdbLanguageSystem.Languages.FirstOrDefault<RaldeRen.ProjectFileModel.Language>(x => x.Lcid == (int)locale.Value) != null)
                        {
                            configurationEntry.EnumerationValues.Add(locale);
                        }
                    }
                    // The invisible Languages entry gets the same filtered values as the visible
                    // Switch entry.
                    configurationEntryLanguages.EnumerationValues = configurationEntry.EnumerationValues;
                }
                return configuration;
            }

            #region Access GroupDefinitions

            internal override Node AddViewNode(Node viewNodeParent, RaldeRen.ProjectFileModel.UnitClass pdbUnitClass, bool withEvent)
            {
                Node viewNode = CreateNewViewNode(viewNodeParent, pdbUnitClass);
                dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(viewNode);
                if (withEvent)
                {
                    dataAccessSystemHelper.DataAccessSystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
                }
                return viewNode;
            }

            /// <summary>
            /// The parent must be a D or DN units folder; for any other type viewNode stays null
            /// and the Symbol assignment throws NullReferenceException.
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, RaldeRen.ProjectFileModel.UnitClass pdbUnitClass)
            {
                Node viewNode = null;
                if (viewNodeParent.NodeType == NodeTypes.DVariableUnitsFolder)
                {
                    viewNode = new Node(this.dataAccessSystemHelper.DataAccessSystem.SystemType, NodeTypes.DVariableUnit, pdbUnitClass.Name, "UnitClassLD" + UnitClassHelper.keyIndexForViewNode++.ToString(), viewNodeParent.Key);
                }
                else if (viewNodeParent.NodeType == NodeTypes.DNVariableUnitsFolder)
                {
                    viewNode = new Node(this.dataAccessSystemHelper.DataAccessSystem.SystemType, NodeTypes.DNVariableUnit, pdbUnitClass.Name, "UnitClassVD" + UnitClassHelper.keyIndexForViewNode++.ToString(), viewNodeParent.Key);
                }
                viewNode.Symbol = "ItemUnitClass";
                viewNode.SymbolSelected = "ItemUnitClass";
                viewNode.Functions = EditFunctions.Install | EditFunctions.Delete | EditFunctions.Copy;
                // The node stores the class name and the class's hierarchical item key as
                // DBParameters. The private ModifyDefinition rewrites both on every write, so they
                // track renames.
                viewNode.DBParameters.Add("Name", new DBParameter(pdbUnitClass.Name));
                viewNode.DBParameters.Add("HierarchicalItemKey", new DBParameter(pdbUnitClass.GetHierarchicalItemKey()));
                viewNode.ApplyChanges();
                return viewNode;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, RaldeRen.ProjectFileModel.UnitClass pdbUnitClass)
            {
                // NewRow fills each cell with its column default; WriteInDataRow then overwrites
                // the cells it can, and only afterwards is the row added.
                DataRow dataRow = editorTable.NewRow();
                WriteInDataRow(pdbUnitClass, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            internal override void WriteInDataRow(RaldeRen.ProjectFileModel.UnitClass pdbUnitClass, DataRow dataRow)
            {
                if (pdbUnitClass != null && dataRow != null)
                {
                    dataRow[UnitClassConsts.Columns.Name] = pdbUnitClass.Name;
                    dataRow[UnitClassConsts.Columns.SwitchType] = (int)pdbUnitClass.SwitchType;
                    // Switch is written only when the object's switch type, the SwitchType cell
                    // just written and the Switch column's DataType all agree; otherwise the cell
                    // keeps its default. Example: a binary-switched class in an enumeration table
                    // keeps the Switch default unless that column's DataType is String, and the
                    // row filter hides the row.
                    if (pdbUnitClass.SwitchType == UnitSwitchType.EnumerationVariable && (int) dataRow[UnitClassConsts.Columns.SwitchType] == 1 && dataRow.Table.Columns[UnitClassConsts.Columns.Switch].DataType == typeof(System.Int32))
                    {
                        // An empty Switch falls back to the developer language's Lcid. Text such
                        // as "42" becomes the integer 42, and non-numeric text makes
                        // Convert.ToInt32 throw FormatException.
                        dataRow[UnitClassConsts.Columns.Switch] = string.IsNullOrEmpty(pdbUnitClass.Switch) ? dataAccessSystemHelper.DeveloperLanguage.Lcid : Convert.ToInt32(pdbUnitClass.Switch);
                    }
                    else if (pdbUnitClass.SwitchType == UnitSwitchType.BinaryVariable && (int) dataRow[UnitClassConsts.Columns.SwitchType] == 0 && dataRow.Table.Columns[UnitClassConsts.Columns.Switch].DataType == typeof(System.String))
                    {
                        dataRow[UnitClassConsts.Columns.Switch] = pdbUnitClass.Switch;
                    }
                    dataRow[UnitClassConsts.Columns.Comment] = pdbUnitClass.Comment;
                }
            }

            internal override void WriteInObject(RaldeRen.ProjectFileModel.UnitClass pdbUnitClass, DataRowInfo dataRowInfo, object dummyName)
            {
                if (pdbUnitClass != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    string oldName = null;
                    string newName = null;
                    // With a dummy name, the class takes it unconditionally and the row's Name is
                    // ignored; the old and new names are passed on so that references follow.
                    if (dummyName != null)
                    {
                        oldName = pdbUnitClass.Name;
                        newName = (string) dummyName;
                        pdbUnitClass.Name = (string) dummyName;
                    }
                    else if (pdbUnitClass.Name != (string) dataRowInfo.GetValue(UnitClassConsts.Columns.Name,  unitClassDefaultValues.Name))
                    {
                        oldName = pdbUnitClass.Name;
                        newName = dataRowInfo.Name;
                        pdbUnitClass.Name = (string) dataRowInfo.GetValue(UnitClassConsts.Columns.Name, "");
                    }
                    // Switch is stored as text. The invariant culture keeps an Lcid written from
                    // the enumeration column in plain digits, which WriteInDataRow's
                    // Convert.ToInt32 expects when reading it back.
                    pdbUnitClass.Switch = Convert.ToString(dataRowInfo.GetValue(UnitClassConsts.Columns.Switch, unitClassDefaultValues.Switch), System.Globalization.CultureInfo.InvariantCulture);
                    pdbUnitClass.Comment = (string) dataRowInfo.GetValue(UnitClassConsts.Columns.Comment, unitClassDefaultValues.Comment);

                    // Called on every write, with both names null when the name did not change.
                    dataAccessSystemHelper.DataAccessSystem.ChangeUnitClassReferences(oldName, newName);
                }
            }

            #endregion Access GroupDefinitions

            internal override string GetObjectDefaultName(UnitClassCollection definitionParent, string defaultPrefix)
            {
                return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
            }

            #endregion Protected methods


            #region Private methods

            /// <summary>
            /// Copies the class's resulting name into the node's Text and DBParameters and raises
            /// OnAfterNodeUpdated, leaving the Key unchanged. Because of this, RemoveDefinition and
            /// later lookups, which find classes through node text, keep matching.
            /// </summary>
            private void ModifyDefinition(RaldeRen.ProjectFileModel.UnitClass newPdbUnitClass, Node viewNodeEdit, DataRowInfoModified dataRowInfoModified, object dummyName)
            {
                WriteInObject(newPdbUnitClass, dataRowInfoModified, dummyName);

                viewNodeEdit.Text = newPdbUnitClass.Name;
                viewNodeEdit.DBParameters[UnitClassConsts.Columns.Name] = new DBParameter(newPdbUnitClass.Name);
                viewNodeEdit.DBParameters["HierarchicalItemKey"] = new DBParameter(newPdbUnitClass.GetHierarchicalItemKey());
                viewNodeEdit.ApplyChanges();
                dataAccessSystemHelper.DataAccessSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.VariableSystem, viewNodeEdit.Key));
            }

            /// <summary>
            /// Returns true when the name is already taken in the opposite folder: a D folder
            /// checks the node under KeyProcesses, and a DN folder checks the one under
            /// KeyLanguages. Both folders share one collection searched by name, so a name may
            /// exist only once across them. Any other parent type returns false.
            /// </summary>
            private bool FindExtended(Node viewNodeParent, string newName)
            {
                Node viewNodeRsc = null;
                if (viewNodeParent.NodeType == NodeTypes.DVariableUnitsFolder)
                {
                    viewNodeRsc = this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[UnitClassConsts.Nodes.KeyProcesses];
                }
                else if (viewNodeParent.NodeType == NodeTypes.DNVariableUnitsFolder)
                {
                    viewNodeRsc = this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[UnitClassConsts.Nodes.KeyLanguages];
                }

                if (viewNodeRsc != null && GlobalFunctions.FindViewNodeByName(viewNodeRsc, newName, true) != null)
                {
                    return true;
                }
                return false;
            }

            #endregion Private methods
        }

        #endregion Nested types
    }
}
