/*
 * Builds the grid table shown for a selected node of the data access tree, choosing by node type
 * what to load and how to present it. Each branch writes an SQL text, runs it through the shared
 * script engine as a DATAREADER command that fills the @Data parameter, then attaches a
 * ConfigurationDictionary. That dictionary sets visible and hidden columns, defaults for new rows,
 * uniqueness, frozen column order, enumerations and input checks. Struct member and item tables
 * also get in-memory boolean columns, unpacked per row from the stored Options and DefaultMode
 * integers. Multiplexer nodes are handed to helper builders, some node types produce no table, and
 * any table that is built is linked to its node and has its changes accepted before it is
 * returned.
 */
using System;
using System.Data;
using MelveLor.PDB.Collections;
using MelveLor.Development;
using MelveLor.Development.Helper;

namespace MelveLor.PDB.Access
{
    internal partial class DataAccessSystem: SystemBase, ISystem
    {

        /// <summary>
        /// Returns an EditorTable loaded and configured for the node's type, or null when no branch
        /// produces one. Values are read from node.DBParameters by key, so a key missing for the
        /// chosen type throws before any query runs. Because AcceptChanges is called at the end,
        /// the caller receives every loaded row, and every flag value derived in the loops below,
        /// as unchanged data.
        /// </summary>
        protected override EditorTable GetElements(Node node)
        {
            // The script engine is shared with the rest of the class and is reset before any
            // command runs here. Every branch below exchanges its result with the engine through
            // the @Data parameter.
            _parentScriptEngine.Reset();

            // Stays null for node types that have no branch or an empty branch. The check at the
            // end then skips the node link and AcceptChanges, and the method returns null.
            EditorTable Data = null;
            switch (node.NodeType)
            {
                // Both views list items read-only with locked columns. They share one query shape
                // and differ only in the parameters that select the rows and in whether a device
                // name column appears.
                case NodeTypes.GroupView:
                case NodeTypes.DeviceView:
                    {
                    string commandText = "";
                    string parameterText = "";
                    string groupID = "";

                    // This inner switch only supplies the SQL and the group ID. The configuration
                    // further down branches on the node type a second time.
                    switch (node.NodeType)
                    {
                        case NodeTypes.GroupView:
                            // The parameter value is turned into text and spliced into the SQL as
                            // a number, so it must render as a numeric literal. A null Value
                            // throws NullReferenceException on ToString.
                            groupID = (node.DBParameters["ID"].Value).ToString();
                            // Lists the group's items together with their device names, sorted by
                            // item ID. The WHERE filters on TpdbConnections.GroupID, so only items
                            // that have a connection row for this group come back, even though the
                            // join to connections is a LEFT JOIN.
                            commandText = "SELECT TpdbDevices.Name AS DeviceName, TpdbItems.Name AS ItemName, TpdbItems.ItemAccess " +
                                          "FROM (TpdbItems LEFT JOIN TpdbConnections ON TpdbItems.ID = TpdbConnections.ItemID) " +
                                          "INNER JOIN TpdbDevices ON TpdbItems.DeviceID = TpdbDevices.ID " +
                                          "WHERE TpdbConnections.GroupID = " + groupID + " " +
                                          "ORDER BY TpdbItems.ID";
                            break;
                        case NodeTypes.DeviceView:
                            // The device view needs both the group ID and the device ID. For
                            // example, group 4 and device 7 produce the filter
                            // "(TpdbConnections.GroupID = 4) AND (TpdbItems.DeviceID = 7)", which
                            // lists that device's items in that group.
                            groupID = (node.DBParameters["GroupID"].Value).ToString();
                            parameterText = (node.DBParameters["DeviceID"].Value).ToString();
                            commandText = "SELECT TpdbItems.Name AS ItemName, TpdbItems.ItemAccess " +
                                          "FROM TpdbItems LEFT JOIN TpdbConnections ON TpdbItems.ID = TpdbConnections.ItemID " +
                                          "WHERE (TpdbConnections.GroupID = " + groupID + ") AND (TpdbItems.DeviceID = " + parameterText + ") " +
                                          "ORDER BY TpdbItems.ID";
                            break;
                    }

                    // An engine command is one string with three fields separated by " | ": the
                    // verb, the SQL text, and the name of the parameter that receives the result.
                    string[] groupViewCommands = {
                            "DATAREADER | "+commandText+" | @Data "
                            };

                    // No table is placed in @Data before this command, so the table comes from
                    // whatever the engine stores there. The cast on the next line relies on that
                    // object being an EditorTable.
                    _parentScriptEngine.Command(groupViewCommands);
                    Data = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");
                    // Each visible entry added to this dictionary pairs a result column with a
                    // field type and a resource text key. Each invisible entry only names a column
                    // that stays out of the grid.
                    ConfigurationDictionary groupViewConfiguration = new ConfigurationDictionary(_resTexts);
                    // UniqueDataRow is registered as hidden in every branch of this method that
                    // builds its own configuration.
                    groupViewConfiguration.AddInvisibleConfigurationEntry("UniqueDataRow");

                    // Tracks the frozen position of the item name column. In GroupView, DeviceName
                    // takes position 1 and this counter rises to 2; in DeviceView the item name
                    // stays at position 1.
                    int freezeColIdx = 1;
                    if (node.NodeType == NodeTypes.GroupView)
                    {
                        // Only the GroupView query selects DeviceName, so this column is added
                        // only there. Like every column in these views, it is locked.
                        ConfigurationEntry actionDeviceViewName = groupViewConfiguration.AddVisibleConfigurationEntry("DeviceName", FieldType.String, "Item.Column.ChannelName");
                        actionDeviceViewName.FrozenColumnIndex = 1;
                        actionDeviceViewName.Locked = true;
                        freezeColIdx++;
                    }

                    ConfigurationEntry actionGroupViewName = groupViewConfiguration.AddVisibleConfigurationEntry("ItemName", FieldType.String, "Item.Column.Alias");
                    actionGroupViewName.FrozenColumnIndex = freezeColIdx;
                    actionGroupViewName.Locked = true;

                    if (node.NodeType == NodeTypes.DeviceView)
                    {
                        // Only the single-device view requires unique item names. The group view
                        // mixes items from several devices, where two devices may use the same
                        // item name.
                        Data.Columns["ItemName"].Unique = true;
                    }

                    // Item access is shown locked under the OPC access caption. Its empty-string
                    // default applies only to rows created later, as a DataColumn DefaultValue
                    // does not change rows that were already loaded.
                    ConfigurationEntry itemAccessGroupViewName = groupViewConfiguration.AddVisibleConfigurationEntry("ItemAccess", FieldType.String, "Item.Column.ItemAccessOPC");
                    itemAccessGroupViewName.Locked = true;
                    Data.Columns["ItemAccess"].DefaultValue = "";

                    Data.Configuration = groupViewConfiguration;
                    // With no edit functions and all columns locked, the user cannot add, delete,
                    // search or open property pages in these views.
                    Data.Functions = EditFunctions.None;
                    // Uses the same symbol and captions as the editable item tables further down,
                    // so both kinds of item table look alike.
                    Data.Symbol = "ItemItem";
                    Data.Caption = _resTexts.GetText("Items.Caption");
                    Data.CaptionItems = _resTexts.GetText("Item.Caption");
                    break;
                    }

                // Loads the members of one struct, selected by the node's ID as ParentID, into an
                // editable StructMemberEditorTable.
                case NodeTypes.StructMemberManager:
                    {
                    // The helper adds extra localized text columns to the SELECT through
                    // GetSQLGet, and registers matching configuration entries later through
                    // SetConfigurationEntries. Both calls go through this same instance, which
                    // keeps the query and the configuration in step.
                    LocalizedTextsSQL_Helper structMember_sqlHelper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
                    string parentID_StructMember = (node.DBParameters["ID"].Value).ToString();
                    // iif is evaluated by the database and folds two columns into
                    // CalculatedDataType. With StructID 0 it returns DataType; otherwise it
                    // returns StructID + 65536. For example, StructID 3 yields 65539, while
                    // StructID 0 with DataType 5 yields 5. Both kinds of value stay apart as long
                    // as DataType is below 65536.
                    string commandText_StructMember = "SELECT TpdbStructMembers.*, iif(StructID=0, TpdbStructMembers.DataType, TpdbStructMembers.StructID + 65536) AS CalculatedDataType, TidxTexts.Name, TidxTexts.ParamNames, " + structMember_sqlHelper.GetSQLGet()
                                        + " FROM TpdbStructMembers LEFT JOIN TidxTexts ON TpdbStructMembers.TextID = TidxTexts.ID"
                                        + " WHERE TpdbStructMembers.ParentID = " + parentID_StructMember
                                        + " ORDER BY TpdbStructMembers.ID";

                    // Same three-field DATAREADER form as the view branch, this time targeting the
                    // table that is placed in @Data just below.
                    string[] commands_StructMember = {
                            "DATAREADER | "+commandText_StructMember+" | @Data "
                           };
                    // @Data is set twice before the command runs; the second assignment, which
                    // uses the StructMemberEditorTable, is the one in place when the reader
                    // executes.
                    _parentScriptEngine.SetParameterValue("@Data", new EditorTable());
                    EditorTable editorTable_StructMember = new StructMemberEditorTable();

                    // The code below reads columns from this same instance and never reads @Data
                    // back, so it relies on the reader filling the table it was handed.
                    _parentScriptEngine.SetParameterValue("@Data", editorTable_StructMember);
                    _parentScriptEngine.Command(commands_StructMember);
                    ConfigurationDictionary configuration_StructMember = new ConfigurationDictionary(_resTexts);
                    configuration_StructMember.AddInvisibleConfigurationEntry("ID");
                    configuration_StructMember.AddInvisibleConfigurationEntry("ParentID");
                    configuration_StructMember.AddInvisibleConfigurationEntry("StructID");
                    // New members get StructID 0, which under the iif rule means a plain data type
                    // rather than a struct reference.
                    editorTable_StructMember.Columns["StructID"].DefaultValue = 0;
                    configuration_StructMember.AddInvisibleConfigurationEntry("DataType");
                    // DataType defaults to 2, the same as the CalculatedDataType default below.
                    // Under the StructID 0 rule, a new row's stored and calculated types therefore
                    // agree.
                    editorTable_StructMember.Columns["DataType"].DefaultValue = 2;

                    // Registered as hidden, as in the other branches.
                    configuration_StructMember.AddInvisibleConfigurationEntry("UniqueDataRow");

                    // The query returns both TpdbStructMembers.* and TidxTexts.Name, so both Name
                    // columns are addressed by table-qualified names. The text name stays hidden.
                    configuration_StructMember.AddInvisibleConfigurationEntry("TidxTexts.Name");

                    // ParamNames is added as a visible entry with a caption and is then hidden
                    // through Visible, unlike the plain invisible entries around it.
                    ConfigurationEntry actionActionParamN_StructMember = configuration_StructMember.AddVisibleConfigurationEntry("ParamNames", FieldType.String, "StructMember.Column.ParamNames");
                    actionActionParamN_StructMember.Visible = false;
                    editorTable_StructMember.Columns["ParamNames"].DefaultValue = "";

                    configuration_StructMember.AddInvisibleConfigurationEntry("TextID");
                    editorTable_StructMember.Columns["TextID"].DefaultValue = 0;

                    // Member names must be distinct within the loaded parent. The name column is
                    // also the key of the add-row service set up further down.
                    editorTable_StructMember.Columns["TpdbStructMembers.Name"].Unique = true;
                    ConfigurationEntry actionUsage_StructMember = configuration_StructMember.AddVisibleConfigurationEntry("TpdbStructMembers.Name", FieldType.String, "StructMember.Column.Name");
                    // The name is frozen first and OrderNum second, so these two stay in place
                    // when the grid scrolls sideways.
                    actionUsage_StructMember.FrozenColumnIndex = 1;
                    // Each input check is looked up from the default invalid-input file by system
                    // type, node type and the entry's ClipboardName. The true flag is passed the
                    // same way for every column in this method.
                    actionUsage_StructMember.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                            node.SystemType,
                                                                                            node.NodeType,
                                                                                            true,
                                                                                            actionUsage_StructMember.ClipboardName);

                    // OrderNum is an unsigned field, starts at 0 for new rows, and is frozen right
                    // after the name.
                    ConfigurationEntry actionOrderNum_StructMember = configuration_StructMember.AddVisibleConfigurationEntry("OrderNum", FieldType.UInt, "StructMember.Column.OrderNum");
                    editorTable_StructMember.Columns["OrderNum"].DefaultValue = 0;
                    actionOrderNum_StructMember.FrozenColumnIndex = 2;

                    // Here MaxVal and MinVal are String fields with a numeric default of 0, while
                    // the item branch declares the same columns as Double.
                    configuration_StructMember.AddVisibleConfigurationEntry("MaxVal", FieldType.String, "StructMember.Column.MaxVal");
                    editorTable_StructMember.Columns["MaxVal"].DefaultValue = 0;
                    configuration_StructMember.AddVisibleConfigurationEntry("MinVal", FieldType.String, "StructMember.Column.MinVal");
                    editorTable_StructMember.Columns["MinVal"].DefaultValue = 0;

                    // Runs before the next lines index the MaxValItem and MinValItem columns.
                    // DataColumnCollection's indexer returns null for an unknown name, so a
                    // missing column would make the DefaultValue assignment throw
                    // NullReferenceException.
                    CheckColumnsInEditorTable(editorTable_StructMember, "TpdbStructMembers", new object[] {
                        "MaxValItem", "MinValItem" });

                    // An item reference field whose selection dialog is filtered by project type,
                    // the DataAccess provider, the node's types and the entry's ClipboardName.
                    ConfigurationEntry actionMaxValItem_StructMember = configuration_StructMember.AddVisibleConfigurationEntry("MaxValItem", FieldType.ItemReference, "StructMember.Column.MaxValItem");
                    editorTable_StructMember.Columns["MaxValItem"].DefaultValue = "";
                    actionMaxValItem_StructMember.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType,
                                                                                                                    ItemSelectionDialogFilter.ProviderType.DataAccess,
                                                                                                                    node.SystemType,
                                                                                                                    node.NodeType,
                                                                                                                    true,
                                                                                                                    actionMaxValItem_StructMember.ClipboardName);
                    // The reference gets its own input check, built with the same arguments as the
                    // other columns.
                    actionMaxValItem_StructMember.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                              node.SystemType,
                                                                                              node.NodeType,
                                                                                              true,
                                                                                              actionMaxValItem_StructMember.ClipboardName);
                    // Visibility is decided separately for each reference column by
                    // IsMaxMinValItemVisible, so Max and Min can change together when that result
                    // changes.
                    actionMaxValItem_StructMember.Visible = IsMaxMinValItemVisible();

                    ConfigurationEntry actionMinValItem_StructMember = configuration_StructMember.AddVisibleConfigurationEntry("MinValItem", FieldType.ItemReference, "StructMember.Column.MinValItem");
                    editorTable_StructMember.Columns["MinValItem"].DefaultValue = "";
                    actionMinValItem_StructMember.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType,
                                                                                                                    ItemSelectionDialogFilter.ProviderType.DataAccess,
                                                                                                                    node.SystemType,
                                                                                                                    node.NodeType,
                                                                                                                    true,
                                                                                                                    actionMinValItem_StructMember.ClipboardName);
                    actionMinValItem_StructMember.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                              node.SystemType,
                                                                                              node.NodeType,
                                                                                              true,
                                                                                              actionMinValItem_StructMember.ClipboardName);
                    actionMinValItem_StructMember.Visible = IsMaxMinValItemVisible();
                    // Field size is an integer column that starts at 0 for new rows.
                    configuration_StructMember.AddVisibleConfigurationEntry("FieldSize", FieldType.Int, "StructMember.Column.FieldSize");
                    editorTable_StructMember.Columns["FieldSize"].DefaultValue = 0;

                    // Comments get an input check and start empty for new rows.
                    ConfigurationEntry actionComment_StructMember = configuration_StructMember.AddVisibleConfigurationEntry("Comment", FieldType.String, "StructMember.Column.Comment");
                    actionComment_StructMember.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                              node.SystemType,
                                                                                              node.NodeType,
                                                                                              true,
                                                                                              actionComment_StructMember.ClipboardName);
                    editorTable_StructMember.Columns["Comment"].DefaultValue = "";

                    // Adds configuration entries for the localized text columns that GetSQLGet put
                    // into the query. It receives the already filled table, so it has to run after
                    // the reader command.
                    structMember_sqlHelper.SetConfigurationEntries(editorTable_StructMember,
                                                                   configuration_StructMember,
                                                                   _parentScriptEngine.GetTextMaxlengthInvalidInputs(),
                                                                   "StructMember.Column.Text");

                    // The default value column is a checked free-text field that starts empty for
                    // new rows.
                    ConfigurationEntry defaultVal_StructMember = configuration_StructMember.AddVisibleConfigurationEntry("DefaultVal", FieldType.String, "StructMember.Column.DefaultVal");
                    defaultVal_StructMember.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                            node.SystemType,
                                                                                            node.NodeType,
                                                                                            true,
                                                                                            defaultVal_StructMember.ClipboardName);
                    editorTable_StructMember.Columns["DefaultVal"].DefaultValue = "";

                    // Combobox
                    ConfigurationEntry actionEngineeringUnitIDPD_StructMember = configuration_StructMember.AddVisibleConfigurationEntry("UnitClassIDDisplayDependent", FieldType.Enumeration, "StructMember.Column.UnitClassIDDisplayDependent");
                    // Both unit class columns are comboboxes filled from separate enumerations,
                    // one for display units and one for process units. Both start at 0 for new
                    // rows.
                    actionEngineeringUnitIDPD_StructMember.EnumerationValues = GetUnitClassesDisplayEnumeration();
                    editorTable_StructMember.Columns["UnitClassIDDisplayDependent"].DefaultValue = 0;

                    ConfigurationEntry actionEngineeringUnitIDPV_StructMember = configuration_StructMember.AddVisibleConfigurationEntry("UnitClassIDItemDependent", FieldType.Enumeration, "StructMember.Column.UnitClassIDItemDependent");
                    actionEngineeringUnitIDPV_StructMember.EnumerationValues = GetUnitClassesProcessEnumeration();
                    editorTable_StructMember.Columns["UnitClassIDItemDependent"].DefaultValue = 0;

                    // The combobox edits the derived CalculatedDataType column rather than
                    // DataType or StructID, so its choices must cover both plain types and shifted
                    // struct IDs.
                    ConfigurationEntry actionDataTypePV_StructMember = configuration_StructMember.AddVisibleConfigurationEntry("CalculatedDataType", FieldType.Enumeration, "StructMember.Column.DataType");
                    // The true flag is the only difference from the item branch's call, which
                    // passes false.
                    actionDataTypePV_StructMember.EnumerationValues = GetDataTypesEnumeration(node, true);
                    editorTable_StructMember.Columns["CalculatedDataType"].DefaultValue = 2;
                    // Options stays hidden; the loop below unpacks the four struct member flags
                    // from it.
                    configuration_StructMember.AddInvisibleConfigurationEntry("Options");
                    editorTable_StructMember.Columns["Options"].DefaultValue = 0;

                    // The struct table becomes the result only at this point. Its configuration is
                    // attached before the plug-in helpers receive it.
                    Data = editorTable_StructMember;
                    Data.Configuration = configuration_StructMember;
                    // Adds plug-in flags with true here, as in the unit branch; the item branch
                    // passes false.
                    _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, Data, true);
                    _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(),
                                                                                              Data);

                    // Unlike the views, struct members can be added, deleted, searched and opened
                    // in a property page.
                    Data.Functions = EditFunctions.NewRow | EditFunctions.DeleteRow | EditFunctions.Search | EditFunctions.Property;
                    // The property object type is given as a full type name string, so the
                    // compiler does not check it.
                    Data.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessStrucMembersRowObject";
                    Data.Symbol = "ItemStructureElement";
                    Data.Caption = _resTexts.GetText("StructureElements.Caption");
                    Data.CaptionItems = _resTexts.GetText("StructureElement.Caption");
                    // New rows are created through this service, keyed on the member name column
                    // and labelled with the localized "new" text.
                    Data.CreateAddRowService(_resTexts.GetText("StructureElement.New"), "TpdbStructMembers.Name");

                    // Nicht persistente Spalten  der Kapselung wegen ausserhalb der Persistenzklasse
                    DataColumn ObjectAsProcessElement = ((DataTable)Data).Columns.Add("OPCKernel", typeof(bool));
                    // These four boolean columns exist only in memory. Each defaults to false, so
                    // new rows start with every flag cleared.
                    ObjectAsProcessElement.DefaultValue = false;
                    DataColumn ArchiveElement = ((DataTable)Data).Columns.Add("Logging", typeof(bool));
                    ArchiveElement.DefaultValue = false;
                    DataColumn PowerTagTrend = ((DataTable)Data).Columns.Add("PowerTags", typeof(bool));
                    PowerTagTrend.DefaultValue = false;
                    DataColumn ClientIntern = ((DataTable)Data).Columns.Add("ClientIntern", typeof(bool));
                    ClientIntern.DefaultValue = false;

                    // The flag columns stay hidden. Logging and PowerTags get caption keys, while
                    // OPCKernel and ClientIntern do not.
                    Data.Configuration.AddInvisibleConfigurationEntry("OPCKernel");
                    Data.Configuration.AddInvisibleConfigurationEntry("Logging", "Item.Column.Logging");
                    Data.Configuration.AddInvisibleConfigurationEntry("PowerTags", "Item.Column.PowerTags");
                    Data.Configuration.AddInvisibleConfigurationEntry("ClientIntern");

                    // Bitwiser Options in Einzelzeilenwerten verabeiten
                    foreach (DataRow row in Data.Rows)
                    {
                        // Every loaded row must hold a boxed int in Options. Unboxing DBNull, or a
                        // value of another numeric type, throws InvalidCastException.
                        int options = (int)row["Options"];
                        // OPCKernel, Logging, PowerTags and ClientIntern come from positions 0 to
                        // 3 of Options. The item branch reads the same four positions from its own
                        // Options column, plus position 4 for AutoBlockOptimization.
                        row["OPCKernel"]    = BlobModeHelper.GetBlobModeBit(options, 0);
                        row["Logging"]      = BlobModeHelper.GetBlobModeBit(options, 1);
                        row["PowerTags"]    = BlobModeHelper.GetBlobModeBit(options, 2);
                        row["ClientIntern"] = BlobModeHelper.GetBlobModeBit(options, 3);
                    }
                    break;
                    }
                // Adaptor and device unit managers share one query and one set of columns. They
                // differ in how SwitchID is edited and in which property object type is used.
                case NodeTypes.AdaptorUnitManager:
                case NodeTypes.DeviceUnitManager:
                    {
                        // The parent ID is spliced into the SQL as text, just as in the other
                        // branches.
                        string parentID_Unit = (node.DBParameters["ID"].Value).ToString();
                        // Selects every unit of the parent by ParentID. There is no ORDER BY, so
                        // row order is whatever the database returns.
                        string commandText_Unit = "SELECT * FROM TpdbUnits WHERE ParentID =" + parentID_Unit;

                        string[] commands_Unit = {
                            "DATAREADER | "+commandText_Unit+" | @Data "
                            };

                        // As in the view branch, no table is prepared in @Data, so the table is
                        // taken from whatever the engine puts there.
                        _parentScriptEngine.Command(commands_Unit);
                        EditorTable editorTable_Unit = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");
                        ConfigurationDictionary configuration_Unit = new ConfigurationDictionary(_resTexts);
                        configuration_Unit.AddInvisibleConfigurationEntry("ID");
                        configuration_Unit.AddInvisibleConfigurationEntry("ParentID");
                        configuration_Unit.AddInvisibleConfigurationEntry("PhysicalUnitDim");
                        configuration_Unit.AddInvisibleConfigurationEntry("UniqueDataRow");

                        // SwitchID must be unique among the parent's loaded units. It is also the
                        // key passed to CreateAddRowService below.
                        editorTable_Unit.Columns["SwitchID"].Unique = true;
                        ConfigurationEntry actionID = null;
                        // Adaptor units edit SwitchID as a checked integer. Device units pick it
                        // from the engine's language collection, so their switch IDs are limited
                        // to that enumeration.
                        if (node.NodeType == NodeTypes.AdaptorUnitManager)
                        {
                            actionID = configuration_Unit.AddVisibleConfigurationEntry("SwitchID", FieldType.Int, "Unit.Column.SwitchID");
                            actionID.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                    node.SystemType,
                                                                                    node.NodeType,
                                                                                    true,
                                                                                    actionID.ClipboardName);
                        }
                        else
                        {
                            actionID = configuration_Unit.AddVisibleConfigurationEntry("SwitchID", FieldType.Enumeration, "Unit.Column.SwitchID");
                            actionID.EnumerationValues = _parentScriptEngine.GetLanguageCollection();
                        }
                        // In both kinds of unit manager, SwitchID is frozen as the first column.
                        actionID.FrozenColumnIndex = 1;
                        // Decimal places for display are an integer that starts at 0.
                        configuration_Unit.AddVisibleConfigurationEntry("DecPointDisp", FieldType.Int, "Unit.Column.DecPointDisp");
                        editorTable_Unit.Columns["DecPointDisp"].DefaultValue = 0;

                        // The physical unit text is a checked text field that starts empty.
                        ConfigurationEntry actionPhyUnit = configuration_Unit.AddVisibleConfigurationEntry("PhysicalUnitText", FieldType.Text, "Unit.Column.PhysicalUnitText");
                        actionPhyUnit.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                     node.SystemType,
                                                                                     node.NodeType,
                                                                                     true,
                                                                                     actionPhyUnit.ClipboardName);
                        editorTable_Unit.Columns["PhysicalUnitText"].DefaultValue = "";
                        configuration_Unit.AddVisibleConfigurationEntry("x1", FieldType.String, "Unit.Column.x1");
                        // New unit rows start with x1, y1 at "0.0" and x2, y2 at "1.0". All four
                        // are stored as strings.
                        editorTable_Unit.Columns["x1"].DefaultValue = "0.0";
                        configuration_Unit.AddVisibleConfigurationEntry("y1", FieldType.String, "Unit.Column.y1");
                        editorTable_Unit.Columns["y1"].DefaultValue = "0.0";
                        configuration_Unit.AddVisibleConfigurationEntry("x2", FieldType.String, "Unit.Column.x2");
                        editorTable_Unit.Columns["x2"].DefaultValue = "1.0";
                        configuration_Unit.AddVisibleConfigurationEntry("y2", FieldType.String, "Unit.Column.y2");
                        editorTable_Unit.Columns["y2"].DefaultValue = "1.0";

                        // The unit table becomes the result. Its configuration is attached before
                        // the plug-in helpers receive it.
                        Data = editorTable_Unit;
                        Data.Configuration = configuration_Unit;
                        _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, Data, true);
                        _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(),
                                                                                              Data);
                        Data.Functions = EditFunctions.NewRow | EditFunctions.DeleteRow | EditFunctions.Search | EditFunctions.Property;
                        // The property page object is chosen by node type: DataAccessUnitVD for
                        // adaptor units and DataAccessUnitLD for device units.
                        Data.PropertyObjectTypeName = (node.NodeType == NodeTypes.AdaptorUnitManager) ? "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessUnitVD" : "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessUnitLD";
                        Data.Symbol = "ItemUnit";
                        Data.Caption = _resTexts.GetText("Units.Caption");
                        Data.CaptionItems = _resTexts.GetText("Unit.Caption");
                        // New unit rows are created through this service and keyed on the SwitchID
                        // column.
                        Data.CreateAddRowService("", "SwitchID");
                        break;
                    }
                // Multiplexer nodes are built by separate helpers. Data is still null when it is
                // passed to them, and their return value becomes the result.
                case NodeTypes.MultiplexerItemsNode:
                    Data = GetAdaptorItemsEditorTable(node, Data);
                    break;
                case NodeTypes.MultiplexerItemsView:
                    Data = GetMultiplexerItemsEditorTable(node, Data);
                    break;
                // These two node types produce no table. Data stays null, the final block is
                // skipped, and null is returned.
                case NodeTypes.MultiplexerItemStructMemberManager:
                case NodeTypes.MultiplexerItemUnitManager:

                    break;
                // Four item node types share one query shape, one configuration and one set of
                // flag columns. The differences are in the WHERE value, the table class and what
                // is hidden for adaptor items.
                case NodeTypes.DeviceItemsNode:
                case NodeTypes.ItemsNode:
                case NodeTypes.AdaptorItemsNode:
                case NodeTypes.DevicesNode:
                    {
                    // Used twice, as in the struct branch: GetSQLGet adds text columns to the
                    // query, and SetConfigurationEntries registers them later.
                    LocalizedTextsSQL_Helper sqlHelper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
                    string parentID = "";
                    string commandText = "";
                    string groupID = "";
                    // Chosen per node type below. It is passed into @Data before the command, so
                    // the reader fills this instance.
                    EditorTable dataItem = null; ;
                    switch (node.NodeType)
                    {
                        case NodeTypes.AdaptorItemsNode:
                            // Adaptor items ignore node parameters, and the filter is fixed to
                            // DeviceID = 0.
                            groupID = "0";
                            // All four cases use the same SELECT apart from the WHERE value.
                            // CalculatedDataType follows the same iif rule as for struct members.
                            // The LEFT JOINs keep items that have no connection, simulation or
                            // text row, and leave those joined columns DBNull.
                            commandText = "SELECT TpdbItems.*, iif(StructID=0, TpdbItems.DataType, TpdbItems.StructID + 65536) AS CalculatedDataType, " +
                                                                "TpdbConnections.GroupID, TpdbSimulation.SimulationFunction, TpdbSimulation.SimulationParameters, TidxTexts.Name, TidxTexts.ParamNames, " + sqlHelper.GetSQLGet() +
                                          " FROM ((TpdbItems LEFT JOIN TpdbConnections ON TpdbItems.ID = TpdbConnections.ItemID)" +
                                          " LEFT JOIN TpdbSimulation ON TpdbItems.ID = TpdbSimulation.ItemID)" +
                                          " LEFT JOIN TidxTexts ON TpdbItems.TextID = TidxTexts.ID" +
                                          " WHERE DeviceID = " + groupID + " ORDER BY TpdbItems.ID";
                            // Adaptor items turn off AllowAutoWriteItemAccess; the other item
                            // types keep the table's own setting.
                            dataItem = new ItemEditorTable() { AllowAutoWriteItemAccess = false}; 
                            break;
                        case NodeTypes.ItemsNode:
                            // For the other three types, the node's ID is used as the DeviceID
                            // filter.
                            parentID = (node.DBParameters["ID"].Value).ToString();
                            commandText = "SELECT TpdbItems.*, iif(StructID=0, TpdbItems.DataType, TpdbItems.StructID + 65536) AS CalculatedDataType, " +
                                                                 "TpdbConnections.GroupID, TpdbSimulation.SimulationFunction, TpdbSimulation.SimulationParameters, TidxTexts.Name, TidxTexts.ParamNames, " + sqlHelper.GetSQLGet() +
                                          " FROM ((TpdbItems LEFT JOIN TpdbConnections ON TpdbItems.ID = TpdbConnections.ItemID)" +
                                          " LEFT JOIN TpdbSimulation ON TpdbItems.ID = TpdbSimulation.ItemID)" +
                                          " LEFT JOIN TidxTexts ON TpdbItems.TextID = TidxTexts.ID" +
                                          " WHERE DeviceID = " + parentID + " ORDER BY TpdbItems.ID";
                            // ItemsNode loads into a DRVItemEditorTable. DeviceItemsNode and
                            // DevicesNode use ItemEditorTable.
                            dataItem = new DRVItemEditorTable();
                            break;
                        case NodeTypes.DeviceItemsNode:
                            parentID = (node.DBParameters["ID"].Value).ToString();
                            commandText = "SELECT TpdbItems.*, iif(StructID=0, TpdbItems.DataType, TpdbItems.StructID + 65536) AS CalculatedDataType, " +
                                                                 "TpdbConnections.GroupID, TpdbSimulation.SimulationFunction, TpdbSimulation.SimulationParameters, TidxTexts.Name, TidxTexts.ParamNames, " + sqlHelper.GetSQLGet() +
                                          " FROM ((TpdbItems LEFT JOIN TpdbConnections ON TpdbItems.ID = TpdbConnections.ItemID)" +
                                          " LEFT JOIN TpdbSimulation ON TpdbItems.ID = TpdbSimulation.ItemID)" +
                                          " LEFT JOIN TidxTexts ON TpdbItems.TextID = TidxTexts.ID" +
                                          " WHERE DeviceID = " + parentID + " ORDER BY TpdbItems.ID";
                            // Same query and table class as DevicesNode below.
                            dataItem = new ItemEditorTable();
                            break;
                        case NodeTypes.DevicesNode:
                            parentID = (node.DBParameters["ID"].Value).ToString();
                            commandText = "SELECT TpdbItems.*, iif(StructID=0, TpdbItems.DataType, TpdbItems.StructID + 65536) AS CalculatedDataType, " +
                                                                "TpdbConnections.GroupID, TpdbSimulation.SimulationFunction, TpdbSimulation.SimulationParameters, TidxTexts.Name, TidxTexts.ParamNames, " + sqlHelper.GetSQLGet() +
                                          " FROM ((TpdbItems LEFT JOIN TpdbConnections ON TpdbItems.ID = TpdbConnections.ItemID)" +
                                          " LEFT JOIN TpdbSimulation ON TpdbItems.ID = TpdbSimulation.ItemID)" +
                                          " LEFT JOIN TidxTexts ON TpdbItems.TextID = TidxTexts.ID" +
                                          " WHERE DeviceID = " + parentID + " ORDER BY TpdbItems.ID";
                            dataItem = new ItemEditorTable();
                            break;
                    }


                    // Same three-field DATAREADER command, which fills the table set into @Data
                    // just below.
                    string[] commands = {
                            "DATAREADER | "+commandText+" | @Data "
                            };
                    // Falls back to a plain EditorTable when no case chose a table class.
                    if (dataItem == null)
                        dataItem = new EditorTable();
                    // The table is handed to the engine before the command, and the rest of this
                    // branch configures this same instance.
                    _parentScriptEngine.SetParameterValue("@Data", dataItem);
                    _parentScriptEngine.Command(commands);
                    ConfigurationDictionary configuration = new ConfigurationDictionary(_resTexts);
                    // ID and DeviceID stay hidden, so the grid never shows the keys that link an
                    // item to its device.
                    configuration.AddInvisibleConfigurationEntry("ID");
                    configuration.AddInvisibleConfigurationEntry("DeviceID");
                    configuration.AddInvisibleConfigurationEntry("StructID");
                    // StructID 0 and DataType 2 agree with the CalculatedDataType default of 2 set
                    // further down.
                    dataItem.Columns["StructID"].DefaultValue = 0;
                    configuration.AddInvisibleConfigurationEntry("DataType");
                    // New items get DataType 2, which under the iif rule becomes their calculated
                    // type because StructID is 0.
                    dataItem.Columns["DataType"].DefaultValue = 2;
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configuration.AddInvisibleConfigurationEntry("TidxTexts.Name");
                    ConfigurationEntry actionActionParamN = null;
                    actionActionParamN = configuration.AddVisibleConfigurationEntry("ParamNames", FieldType.String, "Item.Column.ParamNames");
                    actionActionParamN.Visible = false;
                    dataItem.Columns["ParamNames"].DefaultValue = "";
                    configuration.AddInvisibleConfigurationEntry("TextID");
                    dataItem.Columns["TextID"].DefaultValue = 0;

                    // Device items and items make the alias unique, freeze it first, and check its
                    // length against VariableNameMaxLength.
                    if ((node.NodeType == NodeTypes.DeviceItemsNode) || 
                        (node.NodeType == NodeTypes.ItemsNode))
                    {
                        // The table-qualified name is needed because the query also returns
                        // TidxTexts.Name.
                        dataItem.Columns["TpdbItems.Name"].Unique = true;
                        actionActionParamN = configuration.AddVisibleConfigurationEntry("TpdbItems.Name", FieldType.String, "Item.Column.Alias");
                        actionActionParamN.FrozenColumnIndex = 1;
                        // Besides the usual arguments, this check passes the engine's limit for
                        // variable name length.
                        actionActionParamN.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                      node.SystemType,
                                                                                      node.NodeType,
                                                                                      true,
                                                                                      actionActionParamN.ClipboardName,
                                                                                      ScriptEngineADONET.VariableNameMaxLength);
                    }
                    else
                    {
                        int freezeColIdx = 1;
                        if (node.NodeType == NodeTypes.GroupView)
                        {
                            actionActionParamN = configuration.AddVisibleConfigurationEntry("TpdbDevices.Name", FieldType.String, "Item.Column.ChannelName");
                            actionActionParamN.FrozenColumnIndex = 1;
                            actionActionParamN.Locked = true;
                            freezeColIdx++;
                        }
                        // Adds the alias entry for the remaining item types, frozen at
                        // freezeColIdx and checked against the same name length limit.
                        actionActionParamN = configuration.AddVisibleConfigurationEntry("TpdbItems.Name", FieldType.String, "Item.Column.Alias");
                        actionActionParamN.FrozenColumnIndex = freezeColIdx;
                        actionActionParamN.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                      node.SystemType,
                                                                                      node.NodeType,
                                                                                      true,
                                                                                      actionActionParamN.ClipboardName,
                                                                                      ScriptEngineADONET.VariableNameMaxLength);
                        if (node.NodeType == NodeTypes.GroupView)
                            actionActionParamN.Locked = true;
                        else
                            dataItem.Columns["TpdbItems.Name"].Unique = true;
                    }
                    // MaxVal and MinVal are Double fields for items, unlike the String fields used
                    // for struct members. New rows default to 0.
                    configuration.AddVisibleConfigurationEntry("MaxVal", FieldType.Double, "Item.Column.MaxVal");
                    dataItem.Columns["MaxVal"].DefaultValue = 0;
                    configuration.AddVisibleConfigurationEntry("MinVal", FieldType.Double, "Item.Column.MinVal");
                    dataItem.Columns["MinVal"].DefaultValue = 0;

                    // Runs before MaxValItem and MinValItem are indexed, because a missing column
                    // would return null there and the DefaultValue assignment would then throw.
                    CheckColumnsInEditorTable(dataItem, "TpdbItems", new object[] { 
                        "MaxValItem", "MinValItem" });

                    // Both reference columns repeat the struct member setup: a filtered selection
                    // dialog, an input check, an empty default, and visibility from
                    // IsMaxMinValItemVisible.
                    ConfigurationEntry actionMaxValItem = configuration.AddVisibleConfigurationEntry("MaxValItem", FieldType.ItemReference, "Item.Column.MaxValItem");
                    dataItem.Columns["MaxValItem"].DefaultValue = "";
                    actionMaxValItem.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType,
                                                                                                     ItemSelectionDialogFilter.ProviderType.DataAccess,
                                                                                                     node.SystemType,
                                                                                                     node.NodeType,
                                                                                                     true,
                                                                                                     actionMaxValItem.ClipboardName);
                    actionMaxValItem.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                              node.SystemType,
                                                                                              node.NodeType,
                                                                                              true,
                                                                                              actionMaxValItem.ClipboardName);
                    // Visibility of the maximum reference column is set separately from the
                    // minimum reference column.
                    actionMaxValItem.Visible = IsMaxMinValItemVisible();

                    ConfigurationEntry actionMinValItem = configuration.AddVisibleConfigurationEntry("MinValItem", FieldType.ItemReference, "Item.Column.MinValItem");
                    dataItem.Columns["MinValItem"].DefaultValue = "";
                    actionMinValItem.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType,
                                                                                                     ItemSelectionDialogFilter.ProviderType.DataAccess,
                                                                                                     node.SystemType,
                                                                                                     node.NodeType,
                                                                                                     true,
                                                                                                     actionMinValItem.ClipboardName);
                    actionMinValItem.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                              node.SystemType,
                                                                                              node.NodeType,
                                                                                              true,
                                                                                              actionMinValItem.ClipboardName);
                    actionMinValItem.Visible = IsMaxMinValItemVisible();
                    // The same local variable is reused for each entry added in turn, so every
                    // following setting applies to the entry that was just added. AccessPath is
                    // hidden for adaptor items.
                    actionActionParamN = configuration.AddVisibleConfigurationEntry("AccessPath", FieldType.String, "Item.Column.AccessPath");
                    if (node.NodeType == NodeTypes.AdaptorItemsNode)
                        actionActionParamN.Visible = false;
                    actionActionParamN.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                      node.SystemType,
                                                                                      node.NodeType,
                                                                                      true,
                                                                                      actionActionParamN.ClipboardName);

                    // Item access is checked against the engine's item ID length limit and is
                    // hidden for adaptor items.
                    actionActionParamN = configuration.AddVisibleConfigurationEntry("ItemAccess", FieldType.String, "Item.Column.ItemAccessOPC");
                    actionActionParamN.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                      node.SystemType,
                                                                                      node.NodeType,
                                                                                      true,
                                                                                      actionActionParamN.ClipboardName,
                                                                                      ScriptEngineADONET.VariableItemIDMaxLength);
                    if (node.NodeType == NodeTypes.AdaptorItemsNode)
                        actionActionParamN.Visible = false;

                    // Access rights are an enumeration. The entry is hidden for adaptor items, and
                    // its values are filled in after the defaults are set.
                    ConfigurationEntry itemAccessRightNameActione
                        = configuration.AddVisibleConfigurationEntry("AccessRights", FieldType.Enumeration, "Item.Column.AccessRights");
                    if (node.NodeType == NodeTypes.AdaptorItemsNode)
                        itemAccessRightNameActione.Visible = false;
                    dataItem.Columns["AccessPath"].DefaultValue = "";
                    dataItem.Columns["ItemAccess"].DefaultValue = "";
                    // New items get access rights 3, one of the four values from 1 to 4 added
                    // below.
                    dataItem.Columns["AccessRights"].DefaultValue = 3;

                    // The entry is fetched again by column name from the configuration before its
                    // enumeration values are filled in.
                    itemAccessRightNameActione = configuration["AccessRights"];
                    // Adds values 1 to 4, each captioned from a resource key that ends in the
                    // number. For example, i = 2 reads the text for
                    // "Item.Column.AccessRights.EnumValue.2".
                    for (int i = 1; i <= 4; i++)
                    {
                        itemAccessRightNameActione.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("Item.Column.AccessRights.EnumValue." + i)));
                    }
                    // Adds the OPC UA access rights entries for this node type. The matching
                    // column is added to the table by AddColumnToTable and is filled for each row
                    // from Options in the loop at the end.
                    OPCUAAccessRightsHelper.AddToConfiguration(configuration, node.NodeType, _resTexts);

                    // Field size starts at 0. WriteThru starts as true for new rows.
                    configuration.AddVisibleConfigurationEntry("FieldSize", FieldType.Int, "Item.Column.FieldSize");
                    dataItem.Columns["FieldSize"].DefaultValue = 0;
                    configuration.AddVisibleConfigurationEntry("WriteThru", FieldType.Boolean, "Item.Column.WriteThru");
                    // New items write through by default.
                    dataItem.Columns["WriteThru"].DefaultValue = true;

                    ConfigurationEntry actionComment = configuration.AddVisibleConfigurationEntry("Comment", FieldType.String, "Item.Column.Comment");
                    actionComment.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                      node.SystemType,
                                                                                      node.NodeType,
                                                                                      true,
                                                                                      actionComment.ClipboardName);
                    dataItem.Columns["Comment"].DefaultValue = "";
                    configuration.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "Item.Column.Enabled");
                    dataItem.Columns["Enabled"].DefaultValue = true;
                    // Registers the localized text entries that match the columns GetSQLGet added
                    // to this branch's query.
                    sqlHelper.SetConfigurationEntries(dataItem,
                                                      configuration,
                                                      _parentScriptEngine.GetTextMaxlengthInvalidInputs(),
                                                      "Item.Column.Text");

                    // Combobox
                    ConfigurationEntry actionGroupID = configuration.AddVisibleConfigurationEntry("GroupID", FieldType.Enumeration, "Item.Column.GroupID");
                    // The variable group combobox is hidden for adaptor items. New rows start in
                    // group 1.
                    actionGroupID.EnumerationValues = GetVariableGroupsEnumeration();
                    if (node.NodeType == NodeTypes.AdaptorItemsNode)
                        actionGroupID.Visible = false;
                    // This default only affects rows added later. Loaded rows keep the GroupID
                    // from the LEFT JOIN, which is DBNull when an item has no connection.
                    dataItem.Columns["GroupID"].DefaultValue = 1;

                    // The display unit class is visible for every item type, while the process
                    // unit class below is hidden for adaptor items.
                    ConfigurationEntry actionEngineeringUnitIDPD = configuration.AddVisibleConfigurationEntry("UnitClassIDDisplayDependent", FieldType.Enumeration, "Item.Column.UnitClassIDDisplayDependent");
                    actionEngineeringUnitIDPD.EnumerationValues = GetUnitClassesDisplayEnumeration();
                    dataItem.Columns["UnitClassIDDisplayDependent"].DefaultValue = 0;

                    ConfigurationEntry actionEngineeringUnitIDPV = configuration.AddVisibleConfigurationEntry("UnitClassIDItemDependent", FieldType.Enumeration, "Item.Column.UnitClassIDItemDependent");
                    if (node.NodeType == NodeTypes.AdaptorItemsNode)
                        actionEngineeringUnitIDPV.Visible = false;
                    // The enumeration values are set after the visibility, and both come from the
                    // same unit-class helpers used for struct members.
                    actionEngineeringUnitIDPV.EnumerationValues = GetUnitClassesProcessEnumeration();
                    dataItem.Columns["UnitClassIDItemDependent"].DefaultValue = 0;

                    // The data type combobox edits CalculatedDataType and passes false to
                    // GetDataTypesEnumeration, where the struct member branch passes true.
                    ConfigurationEntry actionDataTypePV = configuration.AddVisibleConfigurationEntry("CalculatedDataType", FieldType.Enumeration, "Item.Column.DataType");
                    actionDataTypePV.EnumerationValues = GetDataTypesEnumeration(node, false);
                    dataItem.Columns["CalculatedDataType"].DefaultValue = 2;

                    // Simulation function and parameters come from the LEFT JOIN and stay hidden.
                    // Both start empty for new rows.
                    configuration.AddInvisibleConfigurationEntry("SimulationFunction");
                    dataItem.Columns["SimulationFunction"].DefaultValue = "";
                    configuration.AddInvisibleConfigurationEntry("SimulationParameters");
                    dataItem.Columns["SimulationParameters"].DefaultValue = "";

                    // The default value column is a checked string that starts empty.
                    ConfigurationEntry defaultVal = configuration.AddVisibleConfigurationEntry("DefaultVal", FieldType.String, "Item.Column.DefaultVal");
                    defaultVal.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Default,
                                                                                            node.SystemType,
                                                                                            node.NodeType,
                                                                                            true,
                                                                                            defaultVal.ClipboardName);
                    dataItem.Columns["DefaultVal"].DefaultValue = "";

                    // Combobox
                    ConfigurationEntry actionDefaultMode = configuration.AddVisibleConfigurationEntry("DefaultMode", FieldType.DefaultMode, "Item.Column.DefaultMode");
                    // DefaultMode is registered with its own field type but hidden. The loop below
                    // unpacks five flags from it.
                    actionDefaultMode.Visible = false;
                    dataItem.Columns["DefaultMode"].DefaultValue = 0;

                    // Options stays hidden and is the source of five flags as well as the OPC UA
                    // access rights.
                    configuration.AddInvisibleConfigurationEntry("Options");
                    dataItem.Columns["Options"].DefaultValue = 0;

                    // Namespace is an in-memory string column with no DefaultValue set here, so
                    // its values are DBNull unless something assigns them.
                    dataItem.Columns.Add(new DataColumn("Namespace", System.Type.GetType("System.String")));
                    configuration.AddInvisibleConfigurationEntry("Namespace");

                    // The separator is passed to SetSeparator below. Adaptor items always use ".",
                    // and the other item types take it from the node.
                    string separator = "";
                    if (node.NodeType == NodeTypes.AdaptorItemsNode)
                    {
                        // Adaptor items do not read HierarchBrowseSeparator, so that node
                        // parameter is only required by the other three types.
                        separator = ".";
                    }
                    else
                    {
                        // The parameter value must be a string. If it is null, the ToString call
                        // on the next line throws NullReferenceException.
                        separator = (String)node.DBParameters["HierarchBrowseSeparator"].Value;
                    }
                    ((ItemEditorTable)dataItem).SetSeparator(separator.ToString());

                    // The item table becomes the result. Its configuration is attached before the
                    // plug-in helpers receive it.
                    Data = dataItem;
                    Data.Configuration = configuration;
                    // Item tables pass false to AddPlugInFlagsToEditorTable, where the struct
                    // member and unit tables pass true.
                    _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, Data, false);
                    _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(),
                                                                                              Data);
                    // Items are editable and get the DataAccessItemRowObject property page, named
                    // by its full type name string.
                    Data.Functions = EditFunctions.NewRow | EditFunctions.DeleteRow | EditFunctions.Search | EditFunctions.Property;
                    // Because this is a string, the compiler does not check it against any type.
                    Data.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessItemRowObject";
                    Data.Symbol = "ItemItem";
                    Data.Caption = _resTexts.GetText("Items.Caption");
                    Data.CaptionItems = _resTexts.GetText("Item.Caption");
                    // New items are created through this service, keyed on the qualified alias
                    // column and labelled with the localized "new item" text.
                    Data.CreateAddRowService(_resTexts.GetText("Item.New"), "TpdbItems.Name");

                    // Nicht persistente Spalten  der Kapselung wegen ausserhalb der Persistenzklasse
                    DataColumn InsertIntoItem = ((DataTable)Data).Columns.Add("InsertIntoItem", typeof(bool));
                    // Ten in-memory boolean columns follow: InsertIntoItem, SendToOPCServer,
                    // SendOnStartup, SendOnCancel, SendOnExit, OPCKernel, Logging, PowerTags,
                    // ClientIntern and AutoBlockOptimization. Each defaults to false for new rows
                    // and is filled for loaded rows in the loop below.
                    InsertIntoItem.DefaultValue = false;
                    DataColumn SendToOPCServer = ((DataTable)Data).Columns.Add("SendToOPCServer", typeof(bool));
                    SendToOPCServer.DefaultValue = false;
                    DataColumn SendOnStartup = ((DataTable)Data).Columns.Add("SendOnStartup", typeof(bool));
                    SendOnStartup.DefaultValue = false;
                    DataColumn SendOnCancel = ((DataTable)Data).Columns.Add("SendOnCancel", typeof(bool));
                    SendOnCancel.DefaultValue = false;
                    DataColumn SendOnExit = ((DataTable)Data).Columns.Add("SendOnExit", typeof(bool));
                    SendOnExit.DefaultValue = false;
                    DataColumn ObjectAsProcessElement = ((DataTable)Data).Columns.Add("OPCKernel", typeof(bool));
                    ObjectAsProcessElement.DefaultValue = false;
                    DataColumn ArchiveElement = ((DataTable)Data).Columns.Add("Logging", typeof(bool));
                    ArchiveElement.DefaultValue = false;
                    DataColumn PowerTagTrend = ((DataTable)Data).Columns.Add("PowerTags", typeof(bool));
                    PowerTagTrend.DefaultValue = false;
                    DataColumn ClientIntern = ((DataTable)Data).Columns.Add("ClientIntern", typeof(bool));
                    ClientIntern.DefaultValue = false;
                    DataColumn AutoBlockOptimization = ((DataTable)Data).Columns.Add("AutoBlockOptimization", typeof(bool));
                    AutoBlockOptimization.DefaultValue = false;

                    // The OPC UA access rights column is added before the loop, so
                    // GetOPCUAAccessRights can write to it for each row.
                    OPCUAAccessRightsHelper.AddColumnToTable(Data);

                    // All ten flag columns stay hidden, and each carries its own caption key.
                    Data.Configuration.AddInvisibleConfigurationEntry("InsertIntoItem", "Item.Column.InsertIntoItem");
                    Data.Configuration.AddInvisibleConfigurationEntry("SendToOPCServer", "Item.Column.SendToOPCServer");
                    Data.Configuration.AddInvisibleConfigurationEntry("SendOnStartup", "Item.Column.SendOnStartup");
                    Data.Configuration.AddInvisibleConfigurationEntry("SendOnCancel", "Item.Column.SendOnCancel");
                    Data.Configuration.AddInvisibleConfigurationEntry("SendOnExit", "Item.Column.SendOnExit");
                    Data.Configuration.AddInvisibleConfigurationEntry("OPCKernel", "Item.Column.OPCKernel");
                    Data.Configuration.AddInvisibleConfigurationEntry("Logging", "Item.Column.Logging");
                    Data.Configuration.AddInvisibleConfigurationEntry("PowerTags", "Item.Column.PowerTags");
                    Data.Configuration.AddInvisibleConfigurationEntry("ClientIntern", "Item.Column.ClientIntern");
                    Data.Configuration.AddInvisibleConfigurationEntry("AutoBlockOptimization", "Item.Column.AutoBlockOptimization");

                    // Bitwiser defaultMode in Einzelzeilenwerten verabeiten
                    foreach (DataRow row in Data.Rows)
                    {
                        // Both DefaultMode and Options must hold boxed ints in every loaded row.
                        // Unboxing DBNull, or another numeric type, throws InvalidCastException.
                        int defaultMode = (int)row["DefaultMode"];
                        int options = (int)row["Options"];
                        // Positions 0 to 4 of DefaultMode give InsertIntoItem, SendToOPCServer,
                        // SendOnStartup, SendOnCancel and SendOnExit.
                        row["InsertIntoItem"] = BlobModeHelper.GetBlobModeBit(defaultMode, 0);
                        row["SendToOPCServer"] = BlobModeHelper.GetBlobModeBit(defaultMode, 1);
                        row["SendOnStartup"] = BlobModeHelper.GetBlobModeBit(defaultMode, 2);
                        row["SendOnCancel"] = BlobModeHelper.GetBlobModeBit(defaultMode, 3);
                        row["SendOnExit"] = BlobModeHelper.GetBlobModeBit(defaultMode, 4);
                        // Positions 0 to 4 of Options give OPCKernel, Logging, PowerTags,
                        // ClientIntern and AutoBlockOptimization. The first four positions match
                        // the struct member layout.
                        row["OPCKernel"] = BlobModeHelper.GetBlobModeBit(options, 0);
                        row["Logging"] = BlobModeHelper.GetBlobModeBit(options, 1);
                        row["PowerTags"] = BlobModeHelper.GetBlobModeBit(options, 2);
                        row["ClientIntern"] = BlobModeHelper.GetBlobModeBit(options, 3);
                        row["AutoBlockOptimization"] = BlobModeHelper.GetBlobModeBit(options, 4);
                        // Reads the row's Options column once more, this time for the OPC UA
                        // access rights, after the other flags have been set.
                        OPCUAAccessRightsHelper.GetOPCUAAccessRights(row, "Options");
                    }
                    break;
                    }
            }
            

            // Skipped when Data is null, as it is for the empty multiplexer cases.
            if (Data != null)
            {
                Data.ParentNode = node;
                // Marks every row as unchanged. The loaded values and the flags written by the
                // loops then form the baseline, and only later user edits show up as modified
                // rows.
                Data.AcceptChanges();
            }
            // Returns null for node types that produced no table.
            return Data;
        }
    }
}
