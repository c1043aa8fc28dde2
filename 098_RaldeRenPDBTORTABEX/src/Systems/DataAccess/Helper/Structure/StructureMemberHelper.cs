/*
 * Maps the members of a structure in the project model to the grid editor table that edits them,
 * and back again. GetItemsForView resolves the Structure behind a view node and has the nested
 * ItemDefinitionHelper build the table's columns and configuration, then write one row per member.
 * SetItemsFromView resolves the same Structure and applies the table's deleted, modified and added
 * rows to its Members dictionary, then accepts the changes. WriteInDataRow and WriteInObject are
 * the two directions of the column-to-property mapping, so a column added to one usually needs a
 * counterpart in the other. Rows are matched to members through the "TpdbStructMembers.Name"
 * column, and localized texts are keyed by each member's LocalizableName, so renames and deletions
 * also move or drop those texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper;
using RaldeRen.ProjectFileModel;
using MelveLor.PDB;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Structure
{
    /// <summary>
    /// Serves a structure's member list to the editor. The base class gets the same
    /// DataAccessSystemHelper that this class and its ItemDefinitionHelper keep.
    /// </summary>
    internal class StructureMemberHelper : ItemsHelper<DataAccessSystemHelper>
    {
        private DataAccessSystemHelper dataAccessSystemHelper;
        private ItemDefinitionHelper itemDefinitionHelper;

        internal StructureMemberHelper(DataAccessSystemHelper dataAccessSystemHelper) :
            base(dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;

            // One ItemDefinitionHelper is created per instance and is used for both loading and
            // saving. Its default-value member is therefore shared by all calls.
            this.itemDefinitionHelper = new ItemDefinitionHelper(this.dataAccessSystemHelper);
        }

        /// <summary>
        /// The `as` cast yields null when the view node resolves to something other than a
        /// Structure. GetDefinitions then still returns a table that has columns but no rows.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            EditorTable editorTable;

            RaldeRen.ProjectFileModel.Structure newPdbStructure = GlobalFunctions.GetHierarchicalItemFromViewNode(this.dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.Structure;
            editorTable = this.itemDefinitionHelper.GetDefinitions(viewNode, newPdbStructure);

            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // AcceptChanges marks every loaded row as unchanged, so the member rows written
                // while loading are not reported later as added rows. EndInit closes the BeginInit
                // that GetEditorTable left open.
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }

            return editorTable;
        }

        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            RaldeRen.ProjectFileModel.Structure newPdbStructure = GlobalFunctions.GetHierarchicalItemFromViewNode(this.dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.Structure;
            // The helper is given the name column, which is where the DataRowInfo names used by
            // the Remove, Modify and Add steps come from.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "TpdbStructMembers.Name");

            // The order matters. Deletions run first so a deleted member's name is free again
            // before added or renamed rows claim it. Additions run last, so an added row can also
            // claim a name that a rename freed.
            this.itemDefinitionHelper.RemoveDefinitions(viewNode, newPdbStructure, editorTableHelper);
            // A new parking dictionary is made for each save, so members parked under dummy names
            // are tracked only across the modified rows of this one call.
            this.itemDefinitionHelper.ModifyDefinitions(viewNode, newPdbStructure, editorTableHelper, new Dictionary<string, RaldeRen.ProjectFileModel.StructureMember>());
            this.itemDefinitionHelper.AddDefinitions(viewNode, newPdbStructure, editorTableHelper);
            // Accepting the changes clears the row states, so the next save sees only edits made
            // after this one.
            editorTable.AcceptChanges();
        }

        internal class ItemDefinitionHelper : RaldeRen.PDB.TORTABEX.ItemDefinitionHelper<DataAccessSystemHelper, StructureMember, RaldeRen.ProjectFileModel.Structure>
        {
            private DataAccessSystemHelper dataAccessSystemHelper;

            /// <summary>
            /// A newly constructed member supplies every column default and every fallback for a
            /// missing cell value, so new table rows and new members start from the same values.
            /// </summary>
            private StructureMember structureMemberDefaultValues = new StructureMember();

            internal ItemDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper) :
                base(dataAccessSystemHelper)
            {
                this.dataAccessSystemHelper = dataAccessSystemHelper;
            }

            /// <summary>
            /// Rows are written in the enumeration order of the Members dictionary. A null parent,
            /// or one with no Members dictionary, leaves the table with columns but no rows.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode, RaldeRen.ProjectFileModel.Structure definitionParent)
            {
                EditorTable structMemberEditorTable = this.GetEditorTable(viewNode);

                if (structMemberEditorTable != null)
                {
                    IDictionary<string, StructureMember> itemEditorTable = definitionParent?.Members;

                    if (itemEditorTable != null)
                    {
                        foreach (var item in itemEditorTable.Values)
                        {
                            CreateNewDataRow(structMemberEditorTable, item);
                        }
                    }
                }

                return structMemberEditorTable;
            }

            /// <summary>
            /// An added row whose name is already a key is skipped, so a duplicate name neither
            /// throws nor overwrites the existing member. Nothing happens when the parent is null.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.Structure definitionParent, EditorTableHelper editorTableHelper)
            {
                if (definitionParent != null)
                {
                    foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                    {
                        if (!definitionParent.Members.ContainsKey(dataRowInfo.Name))
                        {
                            StructureMember structureMemberItem = new StructureMember();

                            // The member goes into the collection before WriteInObject fills it,
                            // because WriteInObject compares its Key with the row name and may
                            // re-key it through definition.Parent.Members.
                            definitionParent.Members.Add((string)dataRowInfo.GetValue("TpdbStructMembers.Name", ""), structureMemberItem);
                            this.WriteInObject(structureMemberItem, dataRowInfo, null);
                        }
                    }
                }
            }

            /// <summary>
            /// Deleted rows are looked up by their row name, and names with no matching member are
            /// ignored. Both lists gain one entry for each member found, so the check after the
            /// loop is false only when no deleted row matched a member.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.Structure definitionParent, EditorTableHelper editorTableHelper)
            {
                if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
                {
                    StructureMember structureMemberItem = null;
                    List<string> itemKeys = new List<string>();
                    List<string> langKeys = new List<string>();

                    foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                    {
                        if (definitionParent.Members.ContainsKey(dataRowInfo.Name))
                        {
                            structureMemberItem = definitionParent.Members[dataRowInfo.Name];
                            itemKeys.Add(structureMemberItem.Key);
                            langKeys.Add(structureMemberItem.LocalizableName);
                        }
                    }

                    if (itemKeys.Count > 0 && langKeys.Count > 0)
                    {
                        // Members are removed in one batch after the loop, and the localized texts
                        // stored under their LocalizableNames are dropped from the languages as
                        // well.
                        definitionParent.Members.RemoveByKeys(itemKeys);
                        GlobalFunctions.RemoveLocalizedTexts(this.dataAccessSystemHelper.NewPdbLanguageSystem.Languages, langKeys);
                    }
                }
            }

            /// <summary>
            /// This does nothing when no rows were modified or the parent is null. The same parking
            /// dictionary is passed to every row, which lets a later row find a member that an
            /// earlier row parked.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.Structure definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, StructureMember> dummyNameDefintions)
            {
                if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
                {
                    foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                    {
                        this.ModifyDefinition(definitionParent, dataRowInfoModified, dummyNameDefintions);
                    }
                }
            }

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable structMemberEditorTable = new MelveLor.PDB.StructMemberEditorTable();

                // BeginInit stays open here. GetItemsForView calls EndInit once the member rows
                // are written.
                structMemberEditorTable.BeginInit();
                structMemberEditorTable.Configuration = this.GetConfiguration(viewNode);
                structMemberEditorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Duplicate | EditFunctions.Modify;
                structMemberEditorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessStrucMembersRowObject";
                structMemberEditorTable.Symbol = "ItemStructureElement";

                structMemberEditorTable.Caption = this.dataAccessSystemHelper.ResTexts.GetText("StructureElements.Caption");
                structMemberEditorTable.CaptionItems = this.dataAccessSystemHelper.ResTexts.GetText("StructureElement.Caption");

                structMemberEditorTable.CreateAddRowService(this.dataAccessSystemHelper.ResTexts.GetText("StructureElement.New"), "TpdbStructMembers.Name");

                // An auto-increment column is the primary key, so rows stay identifiable while
                // their name, which is the member key, is edited or duplicated.
                structMemberEditorTable.PrimaryKey = new System.Data.DataColumn[] { structMemberEditorTable.Columns.AddAutoIncrement("UniqueDataRow") };
                structMemberEditorTable.Columns.Add<string>("TpdbStructMembers.Name", this.structureMemberDefaultValues.Name, true);
                structMemberEditorTable.Columns.Add<double>("MaxVal", 0.0, false);
                structMemberEditorTable.Columns.Add<double>("MinVal", 0.0, false);
                // OrderNum holds a member's order number and bit number packed into one float.
                structMemberEditorTable.Columns.Add<float>("OrderNum", 0f, false);
                structMemberEditorTable.Columns.Add<int>("FieldSize", 0, false);
                structMemberEditorTable.Columns.Add<string>("Comment", this.structureMemberDefaultValues.Comment);

                this.dataAccessSystemHelper.DataAccessSystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntries(structMemberEditorTable, structMemberEditorTable.Configuration, null);

                // Each new row needs its own parameter list. The shared list set as DefaultValue
                // is the same instance for every row, so new rows get a list of their own.
                structMemberEditorTable.Columns.Add("ParamNames", typeof(List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>)).DefaultValue = new List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>();
                structMemberEditorTable.TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>(); };

                structMemberEditorTable.Columns.Add<string>("UnitClassIDDisplayDependent", this.structureMemberDefaultValues.UnitClassDisplayName);
                structMemberEditorTable.Columns.Add<string>("UnitClassIDItemDependent", this.structureMemberDefaultValues.UnitClassProcessName);
                // CalculatedDataType holds the value chosen in the data type list, which is a
                // per-structure code for structure-typed members. DataType holds the plain enum
                // value.
                structMemberEditorTable.Columns.Add<int>("CalculatedDataType", (int)this.structureMemberDefaultValues.DataType);
                structMemberEditorTable.Columns.Add<int>("DataType", (int)this.structureMemberDefaultValues.DataType);
                structMemberEditorTable.Columns.Add<int>("StructID", 0);
                structMemberEditorTable.Columns.Add<string>("DefaultVal", this.structureMemberDefaultValues.DefaultValue);
                structMemberEditorTable.Columns.Add<bool>("Logging", this.structureMemberDefaultValues.Logging);
                structMemberEditorTable.Columns.Add<bool>("PowerTags", this.structureMemberDefaultValues.SinglePowerTag);
                structMemberEditorTable.Columns.Add<bool>("ClientIntern", this.structureMemberDefaultValues.ClientIntern);

                // An empty MaxValItem or MinValItem is what WriteInObject reads as "use the
                // numeric MaxVal or MinVal instead".
                structMemberEditorTable.Columns.Add<string>("MaxValItem", string.Empty);
                structMemberEditorTable.Columns.Add<string>("MinValItem", string.Empty);

                structMemberEditorTable.Columns.Add<int>("StringLength", this.structureMemberDefaultValues.StringLength);

                return structMemberEditorTable;
            }

            internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                // Invisible entries keep a column out of view. Visible entries bind a column to a
                // field type and a text key.
                MelveLor.PDB.Collections.ConfigurationDictionary configuration = new MelveLor.PDB.Collections.ConfigurationDictionary(this.dataAccessSystemHelper.ResTexts);
                MelveLor.PDB.Collections.ConfigurationEntry configurationEntry;

                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                configuration.AddInvisibleConfigurationEntry("DataType");
                configuration.AddInvisibleConfigurationEntry("StructID");

                configurationEntry = configuration.AddVisibleConfigurationEntry("TpdbStructMembers.Name", MelveLor.PDB.Collections.FieldType.FirstColumn, "StructMember.Column.Name");
                // The name column is frozen first and OrderNum second. The name column also
                // rejects the inputs listed as invalid for struct member names in this view's
                // system and node type.
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.StructMember, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);

                configurationEntry = configuration.AddVisibleConfigurationEntry("OrderNum", MelveLor.PDB.Collections.FieldType.TreeNode, "StructMember.Column.OrderNum");
                configurationEntry.FrozenColumnIndex = 2;

                configuration.AddInvisibleConfigurationEntry("ParamNames", "StructMember.Column.TextParameters");
                configuration.AddVisibleConfigurationEntry("MaxVal", MelveLor.PDB.Collections.FieldType.Numeric, "StructMember.Column.MaxVal");
                configuration.AddVisibleConfigurationEntry("MinVal", MelveLor.PDB.Collections.FieldType.Numeric, "StructMember.Column.MinVal");
                configuration.AddVisibleConfigurationEntry("FieldSize", MelveLor.PDB.Collections.FieldType.Int, "StructMember.Column.FieldSize");
                configuration.AddVisibleConfigurationEntry("Comment", MelveLor.PDB.Collections.FieldType.FirstColumn, "StructMember.Column.Comment");

                configurationEntry = configuration.AddVisibleConfigurationEntry("UnitClassIDDisplayDependent", MelveLor.PDB.Collections.FieldType.EditEnum, "StructMember.Column.UnitClassIDDisplayDependent");
                // Both unit class lists begin with an empty value shown with a resource text, so a
                // member can have no unit class. The display list offers every unit class sorted
                // by name, while the item list offers only those whose SwitchType is Distance.
                configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue("", this.dataAccessSystemHelper.ResTexts.GetText("StructMember.Column.UnitClass.EnumValue.0")));
                foreach (RaldeRen.ProjectFileModel.UnitClass unitClass in this.dataAccessSystemHelper.NewPdbVariableSystem.UnitClasses.OrderBy(x => x.Name))
                {
                    configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue(unitClass.Name, unitClass.Name));
                }

                configurationEntry = configuration.AddVisibleConfigurationEntry("UnitClassIDItemDependent", MelveLor.PDB.Collections.FieldType.EditEnum, "StructMember.Column.UnitClassIDItemDependent");
                configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue("", this.dataAccessSystemHelper.ResTexts.GetText("StructMember.Column.UnitClass.EnumValue.0")));
                foreach (RaldeRen.ProjectFileModel.UnitClass unitClass in this.dataAccessSystemHelper.NewPdbVariableSystem.UnitClasses.OrderBy(x => x.Name))
                {
                    if (unitClass.SwitchType == UnitSwitchType.Distance)
                    {
                        configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue(unitClass.Name, unitClass.Name));
                    }
                }

                configurationEntry = configuration.AddVisibleConfigurationEntry("CalculatedDataType", MelveLor.PDB.Collections.FieldType.EditEnum, "StructMember.Column.DataType");
                // The data type list holds the VT types and then one entry per structure
                // definition, each valued by GetStructureDataType of its name. This is the same
                // value WriteInDataRow stores in CalculatedDataType for a structure-typed member,
                // so the grid shows that member's structure.
                configurationEntry.EnumerationValues.AddRange(MelveLor.PDB.VTTypeHelper.GetVTTypeEnumeration(true));
                foreach (var structure in this.dataAccessSystemHelper.NewPdbVariableSystem.StructureDefinitions)
                {
                    configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue(DataTypeHelper.GetStructureDataType(structure.Name), structure.Name));
                }

                configuration.AddVisibleConfigurationEntry("DefaultVal", MelveLor.PDB.Collections.FieldType.FirstColumn, "StructMember.Column.DefaultVal");

                configuration.AddInvisibleConfigurationEntry("OPCKernel");
                configuration.AddInvisibleConfigurationEntry("Logging", "Item.Column.Logging");
                configuration.AddInvisibleConfigurationEntry("PowerTags", "Item.Column.PowerTags");
                configuration.AddInvisibleConfigurationEntry("ClientIntern");

                configurationEntry = configuration.AddVisibleConfigurationEntry("MaxValItem", MelveLor.PDB.Collections.FieldType.ItemSelection, "StructMember.Column.MaxValItem");
                // The minimum and maximum item columns open an item selection dialog filtered to
                // variables for this project type and this view node.
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(this.dataAccessSystemHelper.DataAccessSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.Variable, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                configurationEntry = configuration.AddVisibleConfigurationEntry("MinValItem", MelveLor.PDB.Collections.FieldType.ItemSelection, "StructMember.Column.MinValItem");
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(this.dataAccessSystemHelper.DataAccessSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.Variable, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);

                configuration.AddVisibleConfigurationEntry("StringLength", MelveLor.PDB.Collections.FieldType.Int, "StructMember.Column.StringLength");

                return configuration;
            }

            internal override void CreateNewDataRow(MelveLor.PDB.EditorTable editorTable, StructureMember definition)
            {
                // NewRow raises TableNewRow, which sets a fresh ParamNames list. WriteInDataRow
                // then replaces it, and only after that is the filled row added to the table.
                System.Data.DataRow newDataRow = editorTable.NewRow();

                this.WriteInDataRow(definition, newDataRow);
                editorTable.Rows.Add(newDataRow);
            }

            internal override void WriteInDataRow(StructureMember definition, System.Data.DataRow dataRow)
            {
                // A null member or null row writes nothing. The name column receives the member's
                // Key.
                if (definition != null && dataRow != null)
                {
                    dataRow["TpdbStructMembers.Name"] = definition.Key;
                    // OrderBitNumberToFloat packs the order number and bit number into the one
                    // OrderNum value, and WriteInObject unpacks it with FloatToOrderBitNumber.
                    OrderBitNumberToFloat orderBitNumber = new OrderBitNumberToFloat(definition.OrderNumber, definition.BitNumber);
                    dataRow["OrderNum"] = orderBitNumber.Value;
                    // A structure-typed member gets its per-structure code in both
                    // CalculatedDataType and StructID. Any other member gets its enum value as an
                    // int and a StructID of 0.
                    dataRow["CalculatedDataType"] = definition.DataType == RaldeRen.ProjectFileModel.VariableDataType.Structure ? DataTypeHelper.GetStructureDataType(definition.VariableStructureName) : (int)definition.DataType;
                    dataRow["DataType"] = definition.DataType;
                    dataRow["StructID"] = definition.DataType == RaldeRen.ProjectFileModel.VariableDataType.Structure ? DataTypeHelper.GetStructureDataType(definition.VariableStructureName) : 0;
                    dataRow["Comment"] = definition.Comment;
                    // Only the first array dimension is shown. A member with no dimensions, or a
                    // null list of dimensions, shows a FieldSize of 0.
                    dataRow["FieldSize"] = definition.ArrayDimensions == null || definition.ArrayDimensions.Count == 0 ? 0 : definition.ArrayDimensions[0].Length;
                    dataRow["StringLength"] = definition.StringLength;
                    // A limit that parses as a number goes into the numeric column and leaves the
                    // item column at its empty default. For example, "100" gives MaxVal 100.0. Any
                    // other text goes into MaxValItem and leaves MaxVal at 0.0. The invariant
                    // culture makes "1.5" parse the same on every machine.
                    if (double.TryParse(definition.MaximumValue, System.Globalization.NumberStyles.Any,
                        System.Globalization.CultureInfo.InvariantCulture, out double maxVal))
                    {
                        dataRow["MaxVal"] = maxVal;
                    }
                    else
                    {
                        dataRow["MaxValItem"] = definition.MaximumValue;
                    }
                    if (double.TryParse(definition.MinimumValue, System.Globalization.NumberStyles.Any,
                        System.Globalization.CultureInfo.InvariantCulture, out double minVal))
                    {
                        dataRow["MinVal"] = minVal;
                    }
                    else
                    {
                        dataRow["MinValItem"] = definition.MinimumValue;
                    }

                    // Each text language's cell in the row is filled from the texts stored under
                    // the member's LocalizableName.
                    GlobalFunctions.SetDataRowTexts(dataRow, this.dataAccessSystemHelper.DataAccessSystem.DBConnect.TextsLanguages, this.dataAccessSystemHelper.DataAccessSystem.DBConnect.LocalizedTextsHelper, this.dataAccessSystemHelper.DataAccessSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName);
                    dataRow["ParamNames"] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);
                    dataRow["DefaultVal"] = definition.DefaultValue;
                    dataRow["UnitClassIDDisplayDependent"] = definition.UnitClassDisplayName;
                    dataRow["UnitClassIDItemDependent"] = definition.UnitClassProcessName;
                    dataRow["ClientIntern"] = definition.ClientIntern;
                    dataRow["Logging"] = definition.Logging;
                    dataRow["PowerTags"] = definition.SinglePowerTag;
                }
            }

            internal override void WriteInObject(StructureMember definition, DataRowInfo dataRowInfo, object dummyName)
            {
                // Nothing is written when the member, the row info or its DataRow is null. A dummy
                // name comes only from ModifyDefinition's parking step and replaces the member's
                // Name. Otherwise the member is re-keyed to the row name when its key is empty or
                // differs. Both paths record the old LocalizableName so the language keys can
                // follow it.
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    string oldLocalizableName = null;

                    if (dummyName != null)
                    {
                        oldLocalizableName = definition.LocalizableName;
                        definition.Name = (string)dummyName;
                    }
                    else if (string.IsNullOrEmpty(definition.Key) || definition.Key != dataRowInfo.Name)
                    {
                        oldLocalizableName = definition.LocalizableName;
                        definition.Parent.Members.ChangeItemKey(definition.Key, dataRowInfo.Name);
                    }

                    // This reverses the packing done in WriteInDataRow and splits OrderNum back
                    // into an order number and a bit number.
                    FloatToOrderBitNumber floatToOrderBitNumber = new FloatToOrderBitNumber((float)dataRowInfo.GetValue("OrderNum", 0));
                    definition.OrderNumber = floatToOrderBitNumber.OrderNumber;
                    definition.BitNumber = floatToOrderBitNumber.BitNumber;
                    // DataTypeHelper decodes the CalculatedDataType value against that column's
                    // enum entries into a VariableDataType and, for a structure, its structure
                    // name.
                    DataTypeHelper dataTypeHelper = new DataTypeHelper(dataRowInfo.EditorTableHelper.EditorTable.Configuration["CalculatedDataType"], (int)dataRowInfo.GetValue("CalculatedDataType", this.structureMemberDefaultValues.DataType), this.structureMemberDefaultValues.VariableStructureName);
                    definition.DataType = dataTypeHelper.VariableDataType;
                    definition.VariableStructureName = dataTypeHelper.StructureName;
                    definition.Comment = (string)dataRowInfo.GetValue("Comment", this.structureMemberDefaultValues.Comment);
                    GlobalFunctions.SetArrayValue(definition.ArrayDimensions, (int)dataRowInfo.GetValue("FieldSize", 0));
                    definition.StringLength = (int)dataRowInfo.GetValue("StringLength", this.structureMemberDefaultValues.StringLength);
                    // The item columns are read first, and an empty one falls back to the numeric
                    // column formatted with the invariant culture. For example, an empty
                    // MaxValItem with MaxVal 100.0 stores "100".
                    definition.MaximumValue = (string)dataRowInfo.GetValue("MaxValItem", this.structureMemberDefaultValues.MaximumValue);
                    definition.MinimumValue = (string)dataRowInfo.GetValue("MinValItem", this.structureMemberDefaultValues.MaximumValue);
                    if (string.IsNullOrEmpty(definition.MaximumValue))
                    {
                        definition.MaximumValue = Convert.ToString(dataRowInfo.GetValue("MaxVal", "0"), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (string.IsNullOrEmpty(definition.MinimumValue))
                    {
                        definition.MinimumValue = Convert.ToString(dataRowInfo.GetValue("MinVal", "0"), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    definition.UnitClassDisplayName = (string)dataRowInfo.GetValue("UnitClassIDDisplayDependent", this.structureMemberDefaultValues.UnitClassDisplayName);
                    definition.UnitClassProcessName = (string)dataRowInfo.GetValue("UnitClassIDItemDependent", this.structureMemberDefaultValues.UnitClassProcessName);
                    // GetDefaultValue receives the DataType written above, so this line must stay
                    // after that assignment.
                    definition.DefaultValue = this.dataAccessSystemHelper.GetDefaultValue(dataRowInfo, definition.DataType, this.structureMemberDefaultValues.DefaultValue);
                    definition.ClientIntern = (bool)dataRowInfo.GetValue("ClientIntern", (bool)this.structureMemberDefaultValues.ClientIntern);
                    definition.Logging = (bool)dataRowInfo.GetValue("Logging", (bool)this.structureMemberDefaultValues.Logging);
                    definition.SinglePowerTag = (bool)dataRowInfo.GetValue("PowerTags", (bool)this.structureMemberDefaultValues.SinglePowerTag);

                    // Language keys are renamed before SetDefinitionTexts runs, so the grid's
                    // texts are written under the new LocalizableName and the existing entries
                    // move with the member.
                    if (oldLocalizableName != null)
                    {
                        GlobalFunctions.RenameLanguageKeys(this.dataAccessSystemHelper.NewPdbLanguageSystem.Languages, oldLocalizableName, definition.LocalizableName);
                    }

                    GlobalFunctions.SetDefinitionTexts(this.dataAccessSystemHelper.DataAccessSystem.DBConnect.TextsLanguages, this.dataAccessSystemHelper.DataAccessSystem.DBConnect.LocalizedTextsHelper, this.dataAccessSystemHelper.DataAccessSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName, dataRowInfo.DataRow);
                    AttachedParameterHelper.SetTextAttachedParameters(dataRowInfo.GetValue("ParamNames", null) as List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>, definition.AttachedParameters);
                }
            }

            /// <summary>
            /// Only rows whose OldName is still a member key are applied. Take a swap of A and B as
            /// an example. Row A→B finds member B holding "B", parks it under "B" with a dummy
            /// name, then re-keys member A to "B". Row B→A then finds "B" in the parking dictionary
            /// and writes to member B, not to member A, and re-keys B from its dummy name to "A".
            /// </summary>
            private void ModifyDefinition(RaldeRen.ProjectFileModel.Structure newPdbStructure, DataRowInfoModified dataRowInfoModified, Dictionary<string, StructureMember> dummyNameDefintions)
            {
                if (newPdbStructure.Members.ContainsKey(dataRowInfoModified.OldName))
                {
                    StructureMember structureMemberItem = newPdbStructure.Members[dataRowInfoModified.OldName];
                    StructureMember structureMemberKeyItem = null;

                    if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                    {
                        // If this member was parked earlier under its old name, that parked
                        // instance is the one to write, and it is taken out of the dictionary so
                        // it is used only once.
                        if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                        {
                            structureMemberItem = dummyNameDefintions[dataRowInfoModified.OldName];
                            dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                        }
                        // When the new name is still held by another member, that member is parked
                        // under its Name and given a dummy name so the rename below does not
                        // collide. It also receives this row's values, which a later modified row
                        // with that name as OldName overwrites.
                        if (newPdbStructure.Members.ContainsKey(dataRowInfoModified.Name))
                        {
                            structureMemberKeyItem = newPdbStructure.Members[dataRowInfoModified.Name];
                            dummyNameDefintions.Add(structureMemberKeyItem.Name, structureMemberKeyItem);
                            this.WriteInObject(structureMemberKeyItem, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                        }
                    }

                    this.WriteInObject(structureMemberItem, dataRowInfoModified, null);
                }
            }
        }
    }
}
