/*
 * Connects the alarm system's value alarm types (NewPdAlarmSystem.ValueAlarmTypes) to a tree of
 * view nodes and to editor tables in which they are listed and edited. The outer class forwards
 * each GroupsHelper operation to the nested GroupDefinitionHelper and always passes that same
 * collection as the definition parent. Read paths build a table through GetEditorTable, fill one
 * row per type, then accept changes and end initialization. Write paths wrap the edited table in
 * an EditorTableHelper keyed on "Name" and push its deleted, modified and added rows back into the
 * objects, view nodes, localized texts and alarm type references. A rename is carried through to
 * the language keys and to the language system's view node, and view node keys come from a static
 * counter shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using RaldeRen.PDB.TORTABEX;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Types
{
    /// <summary>
    /// Every override here delegates to the nested GroupDefinitionHelper, so changes to how value
    /// alarm types are stored, shown or edited belong in that nested class.
    /// </summary>
    internal class ValueAlarmTypeHelper : GroupsHelper<AlarmSystemHelper>
    {
        // ========================================================================================================================
        //  Members
        // ========================================================================================================================
        private static int keyIndexForViewNode;
        /// <summary>
        /// Owning alarm system helper; it gives access to the project model collections, the
        /// resource texts and the alarm system whose tree and events are used.
        /// </summary>
        private AlarmSystemHelper alarmSystemHelper;
        /// <summary>
        /// Single nested helper created in the constructor and used for every read and write this
        /// class performs.
        /// </summary>
        private GroupDefinitionHelper groupDefinitionHelper;

        // ========================================================================================================================
        //  Constructors and Destructor
        // ========================================================================================================================
        /// <summary>
        /// Initializes a new instance of the ValueAlarmTypeHelper class.
        /// </summary>
        /// <param name="alarmSystemHelper"></param>
        internal ValueAlarmTypeHelper(AlarmSystemHelper alarmSystemHelper)
            : base(alarmSystemHelper)
        {
            // Must be assigned before the next line, because the nested helper is built from this
            // field; swapping the two lines would hand it null.
            this.alarmSystemHelper = alarmSystemHelper;
            this.groupDefinitionHelper = new GroupDefinitionHelper(this.alarmSystemHelper);
        }

        // ========================================================================================================================
        //  Methods
        // ========================================================================================================================
        internal override void Initialize(Node viewNodeParent)
        {
            // Builds one view node per existing value alarm type, in collection order, with
            // withEvent false so that loading raises no OnAfterNodeAdded events.
            foreach (ValueAlarmType pdbValueAlarmType in this.alarmSystemHelper.NewPdAlarmSystem.ValueAlarmTypes)
            {
                this.groupDefinitionHelper.AddViewNode(viewNodeParent, pdbValueAlarmType, false);
            }
        }

        /// <summary>
        /// Adds a new value alarm type under a generated default name (its name is empty or null
        /// when it reaches AddDefinition) and returns its view node, or null when the collection is
        /// null.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            return this.groupDefinitionHelper.AddDefinition(viewNodeParent, this.alarmSystemHelper.NewPdAlarmSystem.ValueAlarmTypes, new ValueAlarmType(), false);
        }

        /// <summary>
        /// Passes withEvent false, so no OnBeforeNodeDeleted event is raised; the result is false
        /// when the node is null or no type carries the node's text as its name.
        /// </summary>
        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            return this.groupDefinitionHelper.RemoveDefinition(viewNodeDelete, this.alarmSystemHelper.NewPdAlarmSystem.ValueAlarmTypes, false);
        }

        internal override EditorTable GetParameterForView(Node viewNode)
        {
            // The cast yields null when the resolved item is not a ValueAlarmType; WriteInDataRow
            // then writes nothing, and the table gets one row holding only the column defaults.
            ValueAlarmType valueAlarmType = GlobalFunctions.GetHierarchicalItemFromViewNode(this.alarmSystemHelper.AlarmSystem.DBConnect, viewNode) as ValueAlarmType;
            EditorTable editorTable = this.groupDefinitionHelper.GetDefinition(viewNode, valueAlarmType);
            if (editorTable != null)
            {
                // AcceptChanges marks the freshly filled row as unchanged, so later only the
                // user's edits show up as modified rows; EndInit closes the BeginInit opened in
                // GetEditorTable.
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }
            return editorTable;
        }

        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // Rows are identified by their "Name" column, which gives ModifiedRows the old and new
            // name of each edited row.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // This single-item view only writes back when exactly one row was modified; with zero
            // or several modified rows nothing is written and the table keeps its pending changes.
            if ((editorTableHelper != null) && (editorTableHelper.ModifiedRows.Count == 1))
            {
                // The name lookups in ModifyDefinition search below the node passed in, so the
                // item's parent node is fetched from FlatNodes by ParentKey. A fresh dictionary is
                // enough because a single row cannot take part in a name swap.
                this.groupDefinitionHelper.ModifyDefinition(this.alarmSystemHelper.AlarmSystem.SystemRoot.FlatNodes[viewNode.ParentKey], this.alarmSystemHelper.NewPdAlarmSystem.ValueAlarmTypes, editorTableHelper.ModifiedRows[0], new Dictionary<string, ValueAlarmType>());
                // set the old values
                editorTable.AcceptChanges();
            }
        }

        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            // One row per type in the collection, in enumeration order; an empty collection gives
            // a table with all columns and no rows.
            EditorTable editorTable = this.groupDefinitionHelper.GetDefinitions(viewNode, this.alarmSystemHelper.NewPdAlarmSystem.ValueAlarmTypes);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }
            return editorTable;
        }

        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            // Deletions run first, then modifications, then additions. Deleted rows are matched to
            // view nodes by name, so running them first keeps those lookups from hitting nodes
            // that added or renamed rows would create with the same names; additions run last so
            // an added row can take a name that a rename freed.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            this.groupDefinitionHelper.RemoveDefinitions(viewNode, this.alarmSystemHelper.NewPdAlarmSystem.ValueAlarmTypes, editorTableHelper);
            this.groupDefinitionHelper.ModifyDefinitions(viewNode, this.alarmSystemHelper.NewPdAlarmSystem.ValueAlarmTypes, editorTableHelper);
            this.groupDefinitionHelper.AddDefinitions(viewNode, this.alarmSystemHelper.NewPdAlarmSystem.ValueAlarmTypes, editorTableHelper);
            // Marks every row as unchanged after the writes, so a second commit of the same table
            // does not apply them again.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Implements a group definition helper for value alarm types.
        /// </summary>
        internal class GroupDefinitionHelper : GroupDefinitionHelper<AlarmSystemHelper, ValueAlarmType, ValueAlarmTypeCollection>
        {
            // ========================================================================================================================
            //  Members
            // ========================================================================================================================
            private AlarmSystemHelper alarmSystemHelper;
            /// <summary>
            /// Maps the mode properties to and from row values and supplies the enumeration value
            /// lists that the table configuration offers.
            /// </summary>
            private ModeHelper modeHelper;
            /// <summary>
            /// Fresh instance that is only read here; its property values serve as column defaults
            /// and as fallbacks whenever a row lacks a value.
            /// </summary>
            private ValueAlarmType valueAlarmTypeDefaultValues = new ValueAlarmType();

            // ========================================================================================================================
            //  Constructors and Destructor
            // ========================================================================================================================
            /// <summary>
            /// Initializes a new instance of the GroupDefinitionHelper class.
            /// </summary>
            /// <param name="alarmSystemHelper"></param>
            internal GroupDefinitionHelper(AlarmSystemHelper alarmSystemHelper)
                : base(alarmSystemHelper)
            {
                this.alarmSystemHelper = alarmSystemHelper;
                this.modeHelper = new ModeHelper(alarmSystemHelper);
            }

            // ========================================================================================================================
            //  Methods
            // ========================================================================================================================
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
            internal override EditorTable GetDefinitions(Node viewNode, ValueAlarmTypeCollection definitionParent)
            {
                // Each call builds a new table with its schema and configuration, so rows never
                // pile up across calls.
                EditorTable editorTable = this.GetEditorTable(viewNode);
                if (editorTable != null)
                {
                    foreach (ValueAlarmType pdbValueAlarmType in definitionParent)
                    {
                        this.CreateNewDataRow(editorTable, pdbValueAlarmType);
                    }
                }
                return editorTable;
            }

            internal override EditorTable GetDefinition(Node viewNode, ValueAlarmType definition)
            {
                EditorTable editorTable = this.GetEditorTable(viewNode);
                if (editorTable != null)
                {
                    this.CreateNewDataRow(editorTable, definition);
                }
                return editorTable;
            }

            internal override void AddDefinitions(Node viewNodeParent, ValueAlarmTypeCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // Each added row becomes a new object filled from the row before it is inserted;
                // withEvent true raises OnAfterNodeAdded for every new node.
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    ValueAlarmType pdbValueAlarmType = new ValueAlarmType();
                    this.WriteInObject(pdbValueAlarmType, dataRowInfo, null);
                    this.AddDefinition(viewNodeParent, definitionParent, pdbValueAlarmType, true);
                }
            }

            internal override Node AddDefinition(Node viewNodeParent, ValueAlarmTypeCollection definitionParent, ValueAlarmType definition, bool withEvent)
            {
                if (definitionParent != null)
                {
                    // A missing name is replaced by GetObjectDefaultName, which uses the
                    // collection and the localized "ValueAlarmType.New" prefix.
                    if (string.IsNullOrEmpty(definition.Name))
                    {
                        definition.Name = this.GetObjectDefaultName(definitionParent, this.alarmSystemHelper.ResTexts.GetText("ValueAlarmType.New"));
                    }
                    // The object joins the collection first, then its text node is created, then
                    // its view node, so the view node always refers to an object that is already
                    // stored.
                    definitionParent.Add(definition);
                    this.alarmSystemHelper.AddValueAlarmTextNode(definition, true);
                    return this.AddViewNode(viewNodeParent, definition, withEvent);
                }
                // A null collection adds nothing and returns null instead of a node.
                return null;
            }

            internal override void RemoveDefinitions(Node viewNodeParent, ValueAlarmTypeCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                {
                    // The node is found by the deleted row's name; when no node matches,
                    // RemoveDefinition receives null and returns false, so that row is skipped.
                    this.RemoveDefinition(GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfo.Name, true), definitionParent, true);
                }
            }

            internal override bool RemoveDefinition(Node viewNodeDelete, ValueAlarmTypeCollection definitionParent, bool withEvent)
            {
                if ((viewNodeDelete != null) && (definitionParent != null))
                {
                    // The object is looked up by the node's Text, which ModifyDefinition keeps
                    // equal to the object's name.
                    ValueAlarmType pdbValueAlarmType = definitionParent.GetNamedElement(viewNodeDelete.Text) as ValueAlarmType;
                    if (pdbValueAlarmType != null)
                    {
                        // The text node and the localized texts of every ValueAlarm in the type
                        // are removed from all languages before the object leaves the collection;
                        // the keys come from the object, so this order matters.
                        this.alarmSystemHelper.RemoveValueAlarmTypeTextNode(pdbValueAlarmType);
                        GlobalFunctions.RemoveLocalizedTexts(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, this.GetValueAlarmTypeValueAlarmLocalizableTexts(pdbValueAlarmType));
                        definitionParent.Remove(pdbValueAlarmType);

                        if (withEvent)
                        {
                            // The event is raised while the node is still in the tree, and the
                            // node is removed only afterwards.
                            this.alarmSystemHelper.AlarmSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Alarm, viewNodeDelete.Key));
                        }
                        this.alarmSystemHelper.AlarmSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                        // References to the type are cleared by its name after the object and node
                        // are gone; the object keeps its name after removal from the collection.
                        this.alarmSystemHelper.AlarmSystem.RemoveAlarmTypeReferences(pdbValueAlarmType.Name);
                        return true;
                    }
                }
                return false;
            }

            internal override void ModifyDefinitions(Node viewNodeParent, ValueAlarmTypeCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // Shared by every modified row of one commit, so an object parked under a dummy
                // name on one row can be found again on a later row.
                Dictionary<string, ValueAlarmType> dummyNameDefintions = new Dictionary<string, ValueAlarmType>();

                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    this.ModifyDefinition(viewNodeParent, definitionParent, dataRowInfoModified, dummyNameDefintions);
                }
            }

            internal override void ModifyDefinition(Node viewNodeParent, ValueAlarmTypeCollection definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, ValueAlarmType> dummyNameDefintions)
            {
                // Rows whose old name matches no node are skipped without any change.
                Node viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true );
                if (viewNodeEdit == null)
                {
                    return;
                }
                // Looks up the node that already holds the new name. When
                // GlobalFunctions.IsNameExisting reports a clash between that node and the edited
                // one, the row is skipped.
                Node viewNode2 = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);
                if (GlobalFunctions.IsNameExisting(viewNode2, viewNodeEdit, dataRowInfoModified))
                {
                    return;
                }
                ValueAlarmType pdbValueAlarmType = null;
                ValueAlarmType pdbValueAlarmType2 = null;
                if (viewNodeEdit != null)
                {
                    pdbValueAlarmType = definitionParent.GetNamedElement(dataRowInfoModified.OldName) as ValueAlarmType;
                }
                if (viewNode2 != null)
                {
                    pdbValueAlarmType2 = definitionParent.GetNamedElement(dataRowInfoModified.Name) as ValueAlarmType;
                }
                // Renames can swap names within one table commit, for example A->B and B->A. On
                // the first row, B still exists, so B is parked under a dummy name and stored in
                // dummyNameDefintions under its original name "B". A then becomes B. On the second
                // row the old name "B" now finds the renamed A in the tree, so the parked object is
                // taken from the dictionary instead, its node is found by the dummy name, and it is
                // renamed to A.
                if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                {
                    if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                    {
                        pdbValueAlarmType = dummyNameDefintions[dataRowInfoModified.OldName];
                        viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, pdbValueAlarmType.Name, true);
                        dummyNameDefintions.Remove(dataRowInfoModified.OldName );
                    }
                    // Another type already holds the target name: it is stored under that name in
                    // the dictionary and renamed to a freshly generated dummy name through the
                    // private overload, which frees the name for the edited type.
                    if (pdbValueAlarmType2 != null)
                    {
                        dummyNameDefintions.Add(pdbValueAlarmType2.Name, pdbValueAlarmType2);
                        this.ModifyDefinition(pdbValueAlarmType2, viewNode2, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                    }
                }
                // With a null dummy name, WriteInObject takes the new name and all other column
                // values from the row.
                this.ModifyDefinition(pdbValueAlarmType, viewNodeEdit, dataRowInfoModified, null);
            }

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                // BeginInit is left open here; GetParameterForView and GetGroupsForView close it
                // with EndInit after filling the rows.
                editorTable.BeginInit();
                editorTable.Configuration = this.GetConfiguration(viewNode);
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ValueAlarmTypeNode";
                editorTable.Functions = EditFunctions.Insert | EditFunctions.View | EditFunctions.Edit | EditFunctions.Remove;
                editorTable.Symbol = "AlarmTypeValue";
                editorTable.Caption = this.alarmSystemHelper.ResTexts.GetText("ValueAlarmTypes.Caption");
                editorTable.CaptionItems = this.alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Caption");
                editorTable.CreateAddRowService(this.alarmSystemHelper.ResTexts.GetText("ValueAlarmType.New"), "Name");
                // The auto-increment column gives each row a key that does not depend on Name,
                // which the user may edit.
                editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };
                // Column defaults come from the default instance, so a row added in the editor
                // starts with the same values as a new ValueAlarmType.
                editorTable.Columns.Add<string>("Name", this.valueAlarmTypeDefaultValues.Name, true);
                editorTable.Columns.Add<string>("Comment", this.valueAlarmTypeDefaultValues.Comment, false);
                editorTable.Columns.Add<AlarmClassMode>("AlarmClassMode", this.valueAlarmTypeDefaultValues.AlarmClassMode, false);
                editorTable.Columns.Add<ResetMode>("ResetMode", this.valueAlarmTypeDefaultValues.ResetMode, false);
                editorTable.Columns.Add<AlarmTypeStringParameterMode>("TextMode", this.valueAlarmTypeDefaultValues.TextMode, false);
                editorTable.Columns.Add<AlarmTypeValueParameterMode>("PriorityMode", this.valueAlarmTypeDefaultValues.PriorityMode, false);
                editorTable.Columns.Add<AlarmTypeStringParameterMode>("AckVarMode", this.valueAlarmTypeDefaultValues.AcknowledgeVariableMode, false);
                editorTable.Columns.Add<AlarmTypeStringParameterMode>("StateVarMode", this.valueAlarmTypeDefaultValues.StateVariableMode, false);
                // The parameter mode columns hold ints, and their defaults are whatever modeHelper
                // returns for the Undefined modes.
                editorTable.Columns.Add<int>("Param1Mode", this.modeHelper.GetParameter1Mode(AlarmTypeStringParameterMode.Undefined, 0), false);
                editorTable.Columns.Add<int>("Param2Mode", this.modeHelper.GetParameter2Mode(AlarmTypeValueParameterMode.Undefined, 0), false);
                editorTable.Columns.Add<string>("DefaultValue", this.valueAlarmTypeDefaultValues.DefaultAssignment, false);
                return editorTable;
            }

            /// <summary>
            /// Entries mirror the columns built in GetEditorTable; UniqueDataRow is hidden, and the
            /// name strings are resource keys for the captions.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(this.alarmSystemHelper.ResTexts);
                configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
                ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.String, "ValueAlarmType.Parameter.Name");
                // Freezes the grid up to the Name column, so the name stays in view while the user
                // scrolls horizontally.
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Standard, SystemTypes.Alarm, NodeTypes.ValueAlarmTypeNode, false, configurationEntry.ClipboardName, -1);
                configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.String, "ValueAlarmType.Parameter.Comment");
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("AlarmClassMode", FieldType.Enumeration, "ValueAlarmType.Parameter.AlarmClassMode");
                configurationEntry.EnumerationValues = this.modeHelper.AlarmClassModes;
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("ResetMode", FieldType.Enumeration, "ValueAlarmType.Parameter.ResetMode");
                configurationEntry.EnumerationValues = this.modeHelper.ResetModes;
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("PriorityMode", FieldType.Enumeration, "ValueAlarmType.Parameter.PriorityMode");
                configurationEntry.EnumerationValues = this.modeHelper.PriorityModes;
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("TextMode", FieldType.Enumeration, "ValueAlarmType.Parameter.TextMode");
                configurationEntry.EnumerationValues = this.modeHelper.TextModes;
                // AckVarMode and StateVarMode share one list of item modes, just as WriteInDataRow
                // converts both through GetItemMode.
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("AckVarMode", FieldType.Enumeration, "ValueAlarmType.Parameter.AcknowledgeItemMode");
                configurationEntry.EnumerationValues = this.modeHelper.ItemModes;
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("StateVarMode", FieldType.Enumeration, "ValueAlarmType.Parameter.StateItemMode");
                configurationEntry.EnumerationValues = this.modeHelper.ItemModes;
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Param1Mode", FieldType.Enumeration, "ValueAlarmType.Parameter.Parameter1Mode");
                configurationEntry.EnumerationValues = this.modeHelper.Parameter1Modes;
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Param2Mode", FieldType.Enumeration, "ValueAlarmType.Parameter.Parameter2Mode");
                configurationEntry.EnumerationValues = this.modeHelper.Parameter2Modes;
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("DefaultValue", FieldType.String, "ValueAlarmType.Parameter.DefaultValue");
                // The clipboard name matches the object property DefaultAssignment rather than the
                // column name DefaultValue.
                configurationEntry.ClipboardName = "DefaultAssignment";
                return configurationDictionary;
            }

            internal override Node AddViewNode(Node viewNodeParent, ValueAlarmType definition, bool withEvent)
            {
                // The node is created and then registered in SystemRoot, and OnAfterNodeAdded
                // fires only after registration, so listeners can find the node by its key.
                Node viewNode = this.CreateNewViewNode(viewNodeParent, definition);
                this.alarmSystemHelper.AlarmSystem.SystemRoot.AddSubNode(viewNode);
                if (withEvent)
                {
                    this.alarmSystemHelper.AlarmSystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
                }
                return viewNode;
            }

            internal override Node CreateNewViewNode(Node viewNodeParent, ValueAlarmType definition)
            {
                // Keys use a static counter that is incremented after each use: the first node
                // gets "ValueAlarmType0", the next "ValueAlarmType1", and so on, distinct across
                // all instances. The counter is never reset here, and the node text is the type's
                // name.
                Node node = new Node(alarmSystemHelper.AlarmSystem.SystemType, NodeTypes.ValueAlarmTypeNode, definition.Name, "ValueAlarmType" + ValueAlarmTypeHelper.keyIndexForViewNode++.ToString(CultureInfo.InvariantCulture), viewNodeParent.Key);
                node.Symbol = "AlarmTypeValue";
                node.SymbolSelected = "AlarmTypeValue";
                node.Functions = EditFunctions.Remove | EditFunctions.View;
                // The name and hierarchical item key stored here are overwritten by
                // ModifyDefinition after a rename, so the node keeps pointing at the renamed
                // object.
                node.DBParameters.Add("Name", new DBParameter(definition.Name));
                node.DBParameters.Add("HierarchicalItemKey", new DBParameter(definition.GetHierarchicalItemKey()));
                node.ApplyChanges();
                return node;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, ValueAlarmType definition)
            {
                // The row is filled before it joins the table; when WriteInDataRow skips a null
                // definition, the row keeps the column defaults.
                DataRow dataRow = editorTable.NewRow();
                this.WriteInDataRow(definition, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            internal override void WriteInDataRow(ValueAlarmType definition, DataRow dataRow)
            {
                if ((definition != null) && (dataRow != null))
                {
                    dataRow["Name"] = definition.Name;
                    dataRow["Comment"] = definition.Comment;
                    // The mode properties go through modeHelper conversions instead of being
                    // stored directly, and both item mode columns use GetItemMode.
                    dataRow["AlarmClassMode"] = this.modeHelper.GetAlarmClassMode(definition.AlarmClassMode, 0);
                    dataRow["ResetMode"] = this.modeHelper.GetResetMode(definition.ResetMode, 0);
                    dataRow["TextMode"] = this.modeHelper.GetTextMode(definition.TextMode, 0);
                    dataRow["PriorityMode"] = this.modeHelper.GetPriorityMode(definition.PriorityMode, 0);
                    dataRow["AckVarMode"] = this.modeHelper.GetItemMode(definition.AcknowledgeVariableMode, 0);
                    dataRow["StateVarMode"] = this.modeHelper.GetItemMode(definition.StateVariableMode, 0);
                    // The two parameter columns are written by modeHelper from the definition, not
                    // read from a single property.
                    this.modeHelper.WriteParameter1InDataRow(definition, dataRow );
                    this.modeHelper.WriteParameter2InDataRow(definition, dataRow);
                    dataRow["DefaultValue"] = definition.DefaultAssignment;
                }
            }

            internal override void WriteInObject(ValueAlarmType definition, DataRowInfo dataRowInfo, object dummyName)
            {
                // With a null definition, a null row info or a row info without a DataRow, the
                // method does nothing: no name change and no reference update.
                if ((definition != null) && (dataRowInfo != null) && (dataRowInfo.DataRow != null))
                {
                    Dictionary<ValueAlarm, string> oldValueAlarmLocalizableTexts = null;
                    string oldName = null;
                    string newName = null;

                    // Dummy-name branch used while parking a type during a swap: the name comes
                    // from dummyName instead of the row, and the localized texts are captured
                    // first so their keys can be renamed afterwards.
                    if (dummyName != null)
                    {
                        oldName = definition.Name;
                        newName = (string) dummyName;
                        oldValueAlarmLocalizableTexts = this.GetValueAlarmTypeOldValueAlarmLocalizableTexts(definition);
                        definition.Name = (string) dummyName;
                    }
                    else
                    if (definition.Name != (string) dataRowInfo.GetValue("Name", this.valueAlarmTypeDefaultValues.Name))
                    {
                        // Rename branch: it runs only when the row's name differs from the current
                        // one. Otherwise oldName, newName and the text snapshot stay null.
                        oldName = definition.Name;
                        newName = dataRowInfo.Name;
                        oldValueAlarmLocalizableTexts = this.GetValueAlarmTypeOldValueAlarmLocalizableTexts(definition);
                        definition.Name = (string) dataRowInfo.GetValue("Name", "");
                    }

                    // All remaining columns are copied from the row in both branches; a missing
                    // value falls back to the default instance.
                    definition.Comment = (string) dataRowInfo.GetValue("Comment", this.valueAlarmTypeDefaultValues.Comment);
                    definition.AlarmClassMode = (RaldeRen.ProjectFileModel.AlarmClassMode) dataRowInfo.GetValue("AlarmClassMode", this.valueAlarmTypeDefaultValues.AlarmClassMode);
                    definition.ResetMode = (RaldeRen.ProjectFileModel.ResetMode) dataRowInfo.GetValue("ResetMode", this.valueAlarmTypeDefaultValues.ResetMode);
                    definition.TextMode = (RaldeRen.ProjectFileModel.AlarmTypeStringParameterMode) dataRowInfo.GetValue("TextMode", this.valueAlarmTypeDefaultValues.TextMode);
                    definition.PriorityMode = (RaldeRen.ProjectFileModel.AlarmTypeValueParameterMode) dataRowInfo.GetValue("PriorityMode", this.valueAlarmTypeDefaultValues.PriorityMode);
                    definition.AcknowledgeVariableMode = (RaldeRen.ProjectFileModel.AlarmTypeStringParameterMode) dataRowInfo.GetValue("AckVarMode", this.valueAlarmTypeDefaultValues.AcknowledgeVariableMode);
                    definition.StateVariableMode = (RaldeRen.ProjectFileModel.AlarmTypeStringParameterMode) dataRowInfo.GetValue("StateVarMode", this.valueAlarmTypeDefaultValues.StateVariableMode);
                    this.modeHelper.WriteParameter1ModeInObject(definition, dataRowInfo);
                    this.modeHelper.WriteParameter2ModeInObject(definition, dataRowInfo);
                    definition.DefaultAssignment = (string) dataRowInfo.GetValue("DefaultValue", this.valueAlarmTypeDefaultValues.DefaultAssignment);

                    // For each ValueAlarm captured before the rename, its old text key is renamed
                    // to its current LocalizableText; with no rename the snapshot is null and the
                    // call does nothing.
                    this.SetValueAlarmTypeNewValueAlarmLocalizableTexts(definition, oldValueAlarmLocalizableTexts);
                    // Gets the old and new type name, or two nulls when the name did not change;
                    // in the dummy branch the new name is the dummy name.
                    this.alarmSystemHelper.AlarmSystem.ChangeAlarmTypeReferences(oldName, newName);
                }
            }

            internal override string GetObjectDefaultName(ValueAlarmTypeCollection definitionParent, string defaultPrefix)
            {
                return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
            }

            /// <summary>
            /// Writes a row into an existing type and brings its view node and language view node
            /// up to date; the public overload uses it both for the edited type and for a parked
            /// type.
            /// </summary>
            private void ModifyDefinition(ValueAlarmType newPdbValueAlarmType, Node viewNodeEdit, DataRowInfoModified dataRowInfoModified, object dummyName)
            {
                // to update the language keys
                string previousLangugeKey = newPdbValueAlarmType.GetHierarchicalItemKey();
                GlobalFunctions.FindViewNodeByHierarchicalItemKey(this.alarmSystemHelper.AlarmSystem.DBConnect.Systems[SystemTypes.Language].SystemRoot, newPdbValueAlarmType.GetHierarchicalItemKey());

                this.WriteInObject(newPdbValueAlarmType, dataRowInfoModified, dummyName);
                // Keeps the node text equal to the object's name, which the name lookups in
                // RemoveDefinition and ModifyDefinition rely on.
                viewNodeEdit.Text = newPdbValueAlarmType.Name;
                viewNodeEdit.DBParameters["Name"] = new DBParameter(newPdbValueAlarmType.Name);
                viewNodeEdit.DBParameters["HierarchicalItemKey"] = new DBParameter(newPdbValueAlarmType.GetHierarchicalItemKey());
                viewNodeEdit.ApplyChanges();
                // Renames the matching language system view node from the old key to the new one,
                // using the type's new name for both name arguments.
                this.alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().TextGroupHelper.groupDefinitionHelper.RenameSystemViewNode(previousLangugeKey, newPdbValueAlarmType.GetHierarchicalItemKey(), newPdbValueAlarmType.Name, newPdbValueAlarmType.Name);
                // The update event is raised last, after the object, node parameters and language
                // node all carry the new name.
                this.alarmSystemHelper.AlarmSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.Alarm, viewNodeEdit.Key));
            }

            /// <summary>
            /// Maps each ValueAlarm to its current LocalizableName; Dictionary.Add would throw if
            /// the same ValueAlarm instance appeared twice in Values.
            /// </summary>
            private Dictionary<ValueAlarm, string> GetValueAlarmTypeOldValueAlarmLocalizableNames(ValueAlarmType definition)
            {
                Dictionary<ValueAlarm, string> oldValueAlarmLocalizableNames = new Dictionary<ValueAlarm, string>();
                if (definition != null)
                {
                    foreach (ValueAlarm valueAlarm in definition.Values)
                    {
                        oldValueAlarmLocalizableNames.Add(valueAlarm, valueAlarm.LocalizableName);
                    }
                }
                return oldValueAlarmLocalizableNames;
            }

            /// <summary>
            /// Snapshot taken before a rename, mapping each ValueAlarm to its current
            /// LocalizableText, which is the old key read back after the rename.
            /// </summary>
            private Dictionary<ValueAlarm, string> GetValueAlarmTypeOldValueAlarmLocalizableTexts(ValueAlarmType definition)
            {
                Dictionary<ValueAlarm, string> oldValueAlarmLocalizableTexts = new Dictionary<ValueAlarm, string>();
                if (definition != null)
                {
                    foreach (ValueAlarm valueAlarm in definition.Values)
                    {
                        oldValueAlarmLocalizableTexts.Add(valueAlarm, valueAlarm.LocalizableText);
                    }
                }
                return oldValueAlarmLocalizableTexts;
            }

            /// <summary>
            /// Only alarms present in the snapshot are renamed; alarms added after the snapshot
            /// have no old key and are skipped.
            /// </summary>
            private void SetValueAlarmTypeNewValueAlarmLocalizableNames(ValueAlarmType definition, Dictionary<ValueAlarm, string> oldValueAlarmLocalizableNames)
            {
                if ((definition != null) && (oldValueAlarmLocalizableNames != null))
                {
                    foreach (ValueAlarm valueAlarm in definition.Values)
                    {
                        if (oldValueAlarmLocalizableNames.ContainsKey(valueAlarm))
                        {
                            GlobalFunctions.RenameLanguageKeys(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, oldValueAlarmLocalizableNames[valueAlarm], valueAlarm.LocalizableName);
                        }
                    }
                }
            }

            /// <summary>
            /// Companion of the snapshot in GetValueAlarmTypeOldValueAlarmLocalizableTexts: each
            /// language key is renamed from the recorded text to the alarm's current
            /// LocalizableText.
            /// </summary>
            private void SetValueAlarmTypeNewValueAlarmLocalizableTexts(ValueAlarmType definition, Dictionary<ValueAlarm, string> oldValueAlarmLocalizableTexts)
            {
                if ((definition != null) && (oldValueAlarmLocalizableTexts != null))
                {
                    foreach (ValueAlarm valueAlarm in definition.Values)
                    {
                        if (oldValueAlarmLocalizableTexts.ContainsKey(valueAlarm))
                        {
                            GlobalFunctions.RenameLanguageKeys(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, oldValueAlarmLocalizableTexts[valueAlarm], valueAlarm.LocalizableText);
                        }
                    }
                }
            }

            /// <summary>
            /// Returns the LocalizableName of every ValueAlarm in order; a null definition yields
            /// an empty list.
            /// </summary>
            private List<string> GetValueAlarmTypeValueAlarmLocalizableNames(ValueAlarmType definition)
            {
                List<string> valueAlarmTypeValueAlarmLocalizableNames = new List<string>();
                if (definition != null)
                {
                    foreach (ValueAlarm valueAlarm in definition.Values)
                    {
                        valueAlarmTypeValueAlarmLocalizableNames.Add(valueAlarm.LocalizableName);
                    }
                }
                return valueAlarmTypeValueAlarmLocalizableNames;
            }

            /// <summary>
            /// Returns every ValueAlarm's LocalizableText; RemoveDefinition passes this list to
            /// drop those texts from all languages, and a null definition yields an empty list.
            /// </summary>
            private List<string> GetValueAlarmTypeValueAlarmLocalizableTexts(ValueAlarmType definition)
            {
                List<string> valueAlarmTypeValueAlarmLocalizableTexts = new List<string>();
                if (definition != null)
                {
                    foreach (ValueAlarm valueAlarm in definition.Values)
                    {
                        valueAlarmTypeValueAlarmLocalizableTexts.Add(valueAlarm.LocalizableText);
                    }
                }
                return valueAlarmTypeValueAlarmLocalizableTexts;
            }

        }

    }

}
