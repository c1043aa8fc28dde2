/*
 * Backs the alarm part of a project database editor. It builds a navigation tree of configuration,
 * alarm classes, alarm types and nested alarm groups, turns each node into an EditorTable for
 * editing, and writes the edited tables back to the database. Every read and write goes through
 * the parent ScriptEngineADONET, whose named parameters (@Data, @Schema, @NewID and others) are
 * shared state: a method resets it, sets its inputs, runs a list of pipe-separated commands, then
 * reads the outputs. InitializeGroups must build the tree before nodes are looked up by key.
 * Changes to groups, types and classes are copied into the language system's text-group nodes when
 * that system is initialized.
 */
namespace MelveLor.PDB.Access
{

using MelveLor.Development;
using MelveLor.Development.Helper;
using MelveLor.Development.Services;

using MelveLor.PDB;
using MelveLor.PDB.Access;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

/// <summary>
/// Keeps its tree in _systemRoot and answers the base class's Get and Set hooks by NodeTypes value.
/// Node keys are a fixed prefix followed by the database ID ("AlarmGroup", "ValueAlarmType",
/// "BitBlockAlarmType"). InitializeGroups, AddNode, SetSubGroupsDataTableCore and the removal paths
/// all rebuild keys from IDs with these prefixes. A prefix changed in one place stops the others
/// from finding the node.
/// </summary>
internal class AlarmSystem : SystemBase, ISystem
{
    #region private-Deklarationen

    /// <summary>
    /// Key of the root node. The configuration, classes, types and groups nodes name it as their
    /// parent key, which hangs them under _systemRoot.
    /// </summary>
    private const string ROOTNODE_KEY = "MainAlarm";

    /// <summary>
    /// Script engine of the parent, shared by every method here. Its parameter store outlives a
    /// single call, so each entry point begins with Reset and reads its outputs right after its own
    /// Command. Any later Reset or command may overwrite them.
    /// </summary>
    private ScriptEngineADONET _parentScriptEngine;

    /// <summary>
    /// Signature shared by RemoveAlarmGroup and RemoveAlarmType, so SetSubGroupsDataTableCore can
    /// delete nodes of either kind. The bool asks for an OnBeforeNodeDeleted event for the node
    /// itself.
    /// </summary>
    private delegate bool RemoveNodeDelegate(Node node, bool withEvent);

    /// <summary>
    /// Cached bit-block alarm types for the message grid's picker, sorted by name. Null means
    /// GetBitBlockTypesEnumeration reads TalaTypes again on its next call.
    /// </summary>
    private EnumerationValueCollection bitBlockTypesEnumeration;
    /// <summary>
    /// Maps bit-block type ID to name and is filled together with the enumeration above.
    /// GetElements resolves a message's AlarmTypeID through it, so the enumeration getter must have
    /// run before that lookup.
    /// </summary>
    private Dictionary<int, string> dicBitBlockTypes;
    /// <summary>
    /// Cached value alarm types for the message grid's picker, sorted by name. Null forces a
    /// re-read on the next call.
    /// </summary>
    private EnumerationValueCollection valueTypesEnumeration;
    /// <summary>
    /// Maps value type ID to name and is filled with valueTypesEnumeration. GetElements reads it to
    /// label messages of type "Numeric".
    /// </summary>
    private Dictionary<int, string> dicValueTypes;
    /// <summary>
    /// Cached alarm classes used as ClassID choices. It is rebuilt after SetElements saves the
    /// class list and calls SetAlarmClassesEnumurationDirty.
    /// </summary>
    private EnumerationValueCollection alarmClassesEnumeration;

    //Enumerations
    private enum AlarmTypes {
        /// <summary>
        /// These values mirror the TalaTypes.Type column. InitializeGroups and the enumeration
        /// getters cast that column to this enum, and AddNode stores 1 or 2 for new value or
        /// bit-block types.
        /// </summary>
        BitAlarm = 0,
        ValueAlarm = 1,
        BitblockAlarm = 2
    }

    //Struktur zur Behandlung neuer, gelöschter und geänderter ALarmklassen)
    private class UpdateLanguageAlarmClassesInfo
    {
        /// <summary>
        /// Added rows in table order. Their Name is read later from the current version, because
        /// added rows have no original version.
        /// </summary>
        public List<DataRow> RowsAdded = new List<DataRow>();
        /// <summary>
        /// Deleted rows keyed by the name they had before deletion. A second row with the same name
        /// is ignored, so only the first is kept. UpdateLanguageAlarmClasses uses the key to find
        /// the language node by name.
        /// </summary>
        public Dictionary<string, DataRow> RowsDeleted = new Dictionary<string, DataRow>();
        /// <summary>
        /// Modified rows keyed by their name before the edit. A renamed class can then still find
        /// its language node, which carries the old name.
        /// </summary>
        public Dictionary<string, DataRow> RowsModified = new Dictionary<string, DataRow>();

        /// <summary>
        /// Sorts the class table's rows by RowState into the three collections and skips Unchanged
        /// rows. It must run before RejectChanges or saving, because both change the states it
        /// reads.
        /// </summary>
        public UpdateLanguageAlarmClassesInfo(DataTable elements)
        {
            // Zeilen nach neu, modifiziert und gelöschten aufteilen
            foreach (DataRow dr in elements.Rows) {
                if ((dr.RowState == DataRowState.Added)) {
                    this.RowsAdded.Add(dr);
                } else if ((dr.RowState == DataRowState.Deleted) && !this.RowsDeleted.ContainsKey((string)dr["Name", DataRowVersion.Original])) {
                    this.RowsDeleted.Add((string)dr["Name", DataRowVersion.Original], dr);
                } else if ((dr.RowState == DataRowState.Modified) && !this.RowsModified.ContainsKey((string)dr["Name", DataRowVersion.Original])) {
                    this.RowsModified.Add((string)dr["Name", DataRowVersion.Original], dr);
                }
            }
        }
    }

    #endregion

    #region public-Deklarationen

    /// <summary>
    /// Identifies this system to the base class and in every NodeEventArgs raised for alarm nodes.
    /// </summary>
    public override SystemTypes SystemType {
        get {
            return SystemTypes.Alarm;
        }
    }

    #endregion

    #region public-Methoden

    /// <summary>
    /// Only prepares the resource texts and the root node. The child nodes are built later by
    /// InitializeGroups.
    /// </summary>
    public AlarmSystem(ScriptEngineADONET parentScriptEngine)
    {
        // Scriptengine des Parent, wird auch für diverse Checks (Property etc.) verwendet
        this._parentScriptEngine = parentScriptEngine;

        // Language
        this._resTexts = new ResourceHelper("Resources.Alarm", this._parentScriptEngine.ProjectInfo.LCID);
        // The root's text is the "MainNode" resource in the project's LCID. Its key is
        // ROOTNODE_KEY so the child nodes can name it as parent.
        this._systemRoot = new RootNode(this.SystemType, this._resTexts.GetText("MainNode"), ROOTNODE_KEY);
        this._systemRoot.Symbol = "AlarmSystem closed";
        this._systemRoot.SymbolSelected = "AlarmSystem open";
    }

    /// <summary>
    /// Builds the tree in a fixed order. First come the configuration node, the classes node, the
    /// two type folders under AlarmTypes and the groups folder. Then comes one node per TalaGroups
    /// row and one per value or bit-block row of TalaTypes. Calls made while the tree is already
    /// built return at once.
    /// </summary>
    public override void InitializeGroups()
    {
        if (this._initialized)
            return;

        // Clears parameters left by earlier commands before @Parameters is set for the
        // configuration read.
        this._parentScriptEngine.Reset();

        // Configuration
        Node n = new Node(this.SystemType, NodeTypes.Configuration, this._resTexts.GetText("DefinitionNode.Configuration"), "AlarmSystemConfiguration", ROOTNODE_KEY);
        n.Symbol = "AlarmConfiguration";
        n.Functions = EditFunctions.Properties;
        this._systemRoot.AddSubNode(n);

        // Plug-in flags for the configuration node come from the stored Alarm_Server
        // configuration. The table first gets plug-in columns, READCONFIGURATIONPARAMETERS then
        // fills it, and row 0 is copied into the node's parameters only when the command succeeds.
        EditorTable bfiConfigParameters = new EditorTable() {
            Configuration = new ConfigurationDictionary(this._resTexts)
        };
        // PagePlugIns
        this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(n, bfiConfigParameters, false);

        this._parentScriptEngine.SetParameterValue("@Parameters", bfiConfigParameters);
        string[] commands = {
            "READCONFIGURATIONPARAMETERS | Alarm_Server | @Parameters "
        };
        if (this._parentScriptEngine.Command(commands)) {
            this._parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(n, bfiConfigParameters.Rows[0]);
        }
        // Alarmklassen 
        Node MClasses = new Node(this.SystemType, NodeTypes.AlarmClassNode, this._resTexts.GetText("DefinitionNode.AlarmClasses"), "AlarmClasses", ROOTNODE_KEY);
        MClasses.Symbol = "AlarmClasses closed";
        MClasses.SymbolSelected = "AlarmClasses open";
        this._systemRoot.AddSubNode(MClasses);
        
        // Alarmtypen
        Node n2 = new Node(this.SystemType, NodeTypes.AlarmTypes, this._resTexts.GetText("DefinitionNode.AlarmTypes"), "AlarmTypes", ROOTNODE_KEY);
        n2.Symbol = "AlarmTypes closed";
        n2.SymbolSelected = "AlarmTypes open";
        this._systemRoot.AddSubNode(n2);
        // Both type folders hang under the AlarmTypes node through n2.Key. They get Sorting
        // because GetSubGroups returns null for any node without that flag.
        Node n2P1 = new Node(this.SystemType, NodeTypes.AlarmTypesValue, this._resTexts.GetText("DefinitionNode.ValueAlarmTypes"), "ValueAlarmTypes", n2.Key);
        n2P1.Functions = EditFunctions.Sorting;
        n2P1.Symbol = "AlarmTypesValue closed";
        n2P1.SymbolSelected = "AlarmTypesValue open";
        this._systemRoot.AddSubNode(n2P1);
        Node n2P2 = new Node(this.SystemType, NodeTypes.AlarmTypesBitBlock, this._resTexts.GetText("DefinitionNode.BitBlockAlarmTypes"), "BitBlockAlarmTypes", n2.Key);
        n2P2.Functions = EditFunctions.Sorting;
        n2P2.Symbol = "AlarmTypesBitBlock closed";
        n2P2.SymbolSelected = "AlarmTypesBitBlock open";
        this._systemRoot.AddSubNode(n2P2);

        // Meldungsgruppen
        Node n3 = new Node(this.SystemType, NodeTypes.AlarmGroups, this._resTexts.GetText("DefinitionNode.AlarmGroups"), "AlarmGroups", ROOTNODE_KEY);
        n3.Symbol = "AlarmGroups closed";
        n3.SymbolSelected = "AlarmGroups open";
        // Sorting lets GetSubGroups list the top-level groups, those stored with ParentID 0.
        n3.Functions = EditFunctions.Sorting;
        this._systemRoot.AddSubNode(n3);

        // Meldungen
        LocalizedTextsSQL_Helper helperTxt = this._parentScriptEngine.GetLocalizedTextsSQL_Helper();
        // FullName joins the names of up to seven ancestors, found through seven self-joins on
        // ParentID, with dots, and the rows are sorted by it. A parent's FullName is a prefix of
        // its children's names, so the parent sorts first. The loop below relies on that order to
        // find each parent in FlatNodes before any child is attached.
        string sGroupsSQL = "SELECT TalaGroups_1.Name & IIf(TalaGroups_1.Name,'.','') & TalaGroups_2.Name & IIf(TalaGroups_2.Name,'.','') & TalaGroups_3.Name & IIf(TalaGroups_3.Name,'.','') & TalaGroups_4.Name & IIf(TalaGroups_4.Name,'.','') & TalaGroups_5.Name & IIf(TalaGroups_5.Name,'.','') & TalaGroups_6.Name & IIf(TalaGroups_6.Name,'.','') & TalaGroups_7.Name & IIf(TalaGroups_7.Name,'.','') & TalaGroups.Name AS FullName, TalaGroups.*, " + helperTxt.GetSQLGet() +" , TidxTexts.ParamNames FROM (((((((TalaGroups  LEFT JOIN TalaGroups AS TalaGroups_7 ON TalaGroups.ParentID = TalaGroups_7.ID)  LEFT JOIN TalaGroups AS TalaGroups_6 ON TalaGroups_7.ParentID = TalaGroups_6.ID)  LEFT JOIN TalaGroups AS TalaGroups_5 ON TalaGroups_6.ParentID = TalaGroups_5.ID)  LEFT JOIN TalaGroups AS TalaGroups_4 ON TalaGroups_5.ParentID = TalaGroups_4.ID)  LEFT JOIN TalaGroups AS TalaGroups_3 ON TalaGroups_4.ParentID = TalaGroups_3.ID)  LEFT JOIN TalaGroups AS TalaGroups_2 ON TalaGroups_3.ParentID = TalaGroups_2.ID)  LEFT JOIN TalaGroups AS TalaGroups_1 ON TalaGroups_2.ParentID = TalaGroups_1.ID)  LEFT JOIN TidxTexts ON TalaGroups.TextID = TidxTexts.ID  ORDER BY TalaGroups_1.Name & IIf(TalaGroups_1.Name,'.','') & TalaGroups_2.Name & IIf(TalaGroups_2.Name,'.','') & TalaGroups_3.Name & IIf(TalaGroups_3.Name,'.','') & TalaGroups_4.Name & IIf(TalaGroups_4.Name,'.','') & TalaGroups_5.Name & IIf(TalaGroups_5.Name,'.','') & TalaGroups_6.Name & IIf(TalaGroups_6.Name,'.','') & TalaGroups_7.Name & IIf(TalaGroups_7.Name,'.','') & TalaGroups.Name";
        string[] commands2 = {
            "DATAREADER | " + sGroupsSQL + " | @Data | @DataStructure",
            "DATAREADER | SELECT * From TalaTypes | @DataAlarmTypes | @DataStructureAlarmTypes"
        };
        // Both readers run in one Command. Their tables are taken from @Data and @DataAlarmTypes
        // below.
        this._parentScriptEngine.Command(commands2);

        using (var data = (DataTable)this._parentScriptEngine.GetParameterValue("@Data")) {
            foreach (DataRow row in data.Rows) {
                string type = "AlarmGroup";
                EditFunctions functions = EditFunctions.Append | EditFunctions.Properties | EditFunctions.Sorting | EditFunctions.Delete;
                // Top-level groups (ParentID 0) attach to the AlarmGroups folder, and all others
                // to "AlarmGroup" plus the parent's ID. The ordering of the query means that node
                // already exists.
                string parentNodeKey = ((int)row["ParentID"] == 0) ? "AlarmGroups" : "AlarmGroup" + row["ParentID"];
                bool isSystemAlarm = false;

                // des Systemalarm darf nicht geändert werden
                if ((int)row["ParentID"] == 0 && (string)row["Name"] == "Systemalarm") {
                    // A top-level group named exactly "Systemalarm" keeps only Properties and
                    // Sorting, so it can be neither deleted nor given new children. It is also
                    // marked to be placed first among the root's children.
                    functions = EditFunctions.Properties | EditFunctions.Sorting;
                    isSystemAlarm = true;
                } else if (this.GetRecursionDepth(this._systemRoot.FlatNodes[parentNodeKey]) > 6) {
                    functions = EditFunctions.Properties | EditFunctions.Delete;
                }

                // The key "AlarmGroup" plus ID is what child rows, SetSubGroupsDataTableCore and
                // RemoveNode use to find this node later.
                Node node = this.CreateAlarmGroup((string)row["Name"],
                    "AlarmGroup" + row["ID"],
                    parentNodeKey,
                    type,
                    functions
                    );

                // The IDs are kept on the node. GetParameter, GetSubGroups, GetElements,
                // SetElements and RemoveAlarmGroup read ID from here instead of querying the
                // database.
                node.DBParameters.Add("ID", new DBParameter(row["ID"]));
                node.DBParameters.Add("ParentID", new DBParameter(row["ParentID"]));
                node.DBParameters.Add("TextID", new DBParameter(row["TextID"]));
                this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(node, row);

                if (isSystemAlarm) {
                    // InsertSubNode(0, …) puts the system alarm group ahead of all other root
                    // children. The other groups keep query order.
                    this._systemRoot.InsertSubNode(0, node);
                } else {
                    this._systemRoot.AddSubNode(node);
                }
            }
        }

        // Only value and bit-block types get nodes; rows with any other Type match no case and are
        // skipped. Value types go under the ValueAlarmTypes folder and bit-block types under
        // BitBlockAlarmTypes. Each is keyed by its prefix plus ID.
        using (DataTable data = (DataTable)this._parentScriptEngine.GetParameterValue("@DataAlarmTypes")) {
            foreach (DataRow row in data.Rows) {
                var AlmType = (AlarmTypes)row["Type"];
                switch (AlmType) {
                    case AlarmTypes.ValueAlarm:
                        string typeValueName = (string)row["Name"];
                        string typeValueKey = "ValueAlarmType" + row["ID"];

                        // Type nodes carry only Delete. Their fields are edited on the property
                        // page (GetParameter) or in the folder's grid (GetSubGroups).
                        Node ValueAlaramNode = new Node(this.SystemType, NodeTypes.ValueAlarm, typeValueName, typeValueKey, "ValueAlarmTypes") {
                            Functions = EditFunctions.Delete,
                            Symbol = "AlarmTypeValue"
                        };
                        ValueAlaramNode.DBParameters.Add("ID", new DBParameter(row["ID"]));
                        this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(ValueAlaramNode, row);
                        this._systemRoot.AddSubNode(ValueAlaramNode);
                        break;
                    case AlarmTypes.BitblockAlarm:
                        string typeBitblockName = (string)row["Name"];
                        string typeBitblockKey = "BitBlockAlarmType" + row["ID"];

                        Node BitblockAlaramNode = new Node(this.SystemType, NodeTypes.BitblockAlarm, typeBitblockName, typeBitblockKey, "BitBlockAlarmTypes") {
                            Functions = EditFunctions.Delete,
                            Symbol = "AlarmTypeBitBlock"
                        };
                        BitblockAlaramNode.DBParameters.Add("ID", new DBParameter(row["ID"]));
                        this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(BitblockAlaramNode, row);
                        this._systemRoot.AddSubNode(BitblockAlaramNode);
                        break;
                }
            }
        }
        // Set only after every node is built, so an exception part way through leaves the flag
        // false and the next call builds the tree again.
        this._initialized = true;
    }

    #endregion

    #region protected-
    /// <summary>
    /// Returns the one-row property table for a node. For the configuration node this is the stored
    /// Alarm_Server configuration; for a group it is its TalaGroups row, and for a value or
    /// bit-block type its TalaTypes row, each joined to its localized text. A null node, any other
    /// node type or a failed command gives null. SetSubGroupsDataTableCore also calls it to get the
    /// row to save for a grid row.
    /// </summary>
    protected override EditorTable GetParameter(Node node)
    {
        this._parentScriptEngine.Reset();
        EditorTable outValue = null;
        if (node != null) {
            // The configuration comes from GetGroupsConfiguration, keyed by node type. For the
            // configuration node it holds the choice lists for FastSave, DataSystem, PageEvent and
            // PrinterPort.
            ConfigurationDictionary configuration = this.GetGroupsConfiguration(node);

            switch (node.NodeType) {
                case NodeTypes.Configuration:
                    {
                        // The columns and their defaults set the shape of the table handed to
                        // READCONFIGURATIONPARAMETERS as @Parameters.
                        var data = new EditorTable();
                        data.Columns.Add("MaxSizeKb", typeof(int)).DefaultValue = 0;
                        data.Columns.Add("MaxFiles", typeof(int)).DefaultValue = 0;
                        data.Columns.Add("FastSave", typeof(int)).DefaultValue = 0;
                        data.Columns.Add("ParamNames", typeof(string)).DefaultValue = "";
                        data.Columns.Add("DataSystem", typeof(int)).DefaultValue = 0;
                        data.Columns.Add("DataServer", typeof(string)).DefaultValue = "(local)";
                        data.Columns.Add("DataServerUsername", typeof(string)).DefaultValue = "";
                        data.Columns.Add("FileName", typeof(string)).DefaultValue = "";
                        data.Columns.Add("AlarmPath", typeof(string)).DefaultValue = @"<ProjectDir>";
                        data.Columns.Add("UseMachineName", typeof(bool)).DefaultValue = false;
                        data.Columns.Add("Trigger", typeof(string)).DefaultValue = "";
                        data.Columns.Add("DataServerPassword", typeof(string)).DefaultValue = "";
                        data.Columns.Add("PageEvent", typeof(int)).DefaultValue = 0;
                        data.Columns.Add("SystemAlarmPriority", typeof(double)).DefaultValue = 99.0;
                        // SaveStates and PrintStates are bit masks that default to 15, which has
                        // bits 0 to 3 set and bit 4 clear. After the read they are split into
                        // boolean columns.
                        data.Columns.Add("SaveStates", typeof(int)).DefaultValue = 15;

                        data.Columns.Add("ResetAck", typeof(bool)).DefaultValue = false;
                        data.Columns.Add("PrinterPort", typeof(string)).DefaultValue = "0";
                        data.Columns.Add("OutTimeFormat", typeof(string)).DefaultValue = "%02T:%02I";
                        data.Columns.Add("AckTimeFormat", typeof(string)).DefaultValue = "%02T:%02I";
                        data.Columns.Add("InTimeFormat", typeof(string)).DefaultValue = "%02D.%02O.%02Y %02T:%02I:%02S";
                        data.Columns.Add("CurrentTimeFormat", typeof(string)).DefaultValue = "%02D.%02O.%02Y %02T:%02I:%02S";
                        data.Columns.Add("ColumnWidths", typeof(string)).DefaultValue = "17;2;40";
                        data.Columns.Add("PrintColumns", typeof(string)).DefaultValue = "T  P  X";
                        data.Columns.Add("PrintStates", typeof(int)).DefaultValue = 15;

                        data.Columns.Add("StateBitMode", typeof(bool)).DefaultValue = false;
                        data.Columns.Add("FlushFileBuffers", typeof(bool)).DefaultValue = false;
                        data.Columns.Add("ConnectionTimeout", typeof(int)).DefaultValue = 0;
                        data.Columns.Add("PageEventInterval", typeof(string)).DefaultValue = "1.00:00:00";

                        outValue = data;
                        outValue.Configuration = configuration;

                        // PagePlugIns
                        this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, outValue, false);

                        // Row 0 of this same table is read after the command, so
                        // READCONFIGURATIONPARAMETERS is expected to fill it in place.
                        this._parentScriptEngine.SetParameterValue("@Parameters", data);

                        // The second reader loads every message channel. Each channel becomes one
                        // entry of the free-parameter dictionary built below.
                        string[] commands = {
                            "READCONFIGURATIONPARAMETERS | Alarm_Server | @Parameters ",
                            "DATAREADER | SELECT * From TalaMessageChannels | @DataMessageChannels | @DataStructureMessageChannels"
                        };
                        if (this._parentScriptEngine.Command(commands)) {
                            // PropertyPageObject setzen
                            outValue.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmSystemConfigurationNode";
                            outValue.Symbol = "AlarmConfiguration";
                            outValue.CaptionItems = this._resTexts.GetText("ConfigurationNode.Caption");
                            // SaveState und PrintState Wert in Bool umwandeln
                            data.Columns.Add("SaveAlarmStateActive", typeof(Boolean));
                            // The boolean columns are added only after the read succeeds, so
                            // READCONFIGURATIONPARAMETERS never sees them. SetParameter folds them
                            // back into SaveStates and PrintStates before writing.
                            data.Columns.Add("SaveAlarmStateActiveAcknowledged", typeof(Boolean));
                            data.Columns.Add("SaveAlarmStateInactive", typeof(Boolean));
                            data.Columns.Add("SaveAlarmStateInactiveAcknowledged", typeof(Boolean));
                            data.Columns.Add("SaveAlarmStateCleared", typeof(Boolean));
                            data.Columns.Add("PrintAlarmStateActive", typeof(Boolean));
                            data.Columns.Add("PrintAlarmStateActiveAcknowledged", typeof(Boolean));
                            data.Columns.Add("PrintAlarmStateInactive", typeof(Boolean));
                            data.Columns.Add("PrintAlarmStateInactiveAcknowledged", typeof(Boolean));
                            // Bits 0 to 3 of SaveStates and PrintStates become four flags each.
                            // Bit 4 of SaveStates is stored inverted as SaveAlarmStateCleared.
                            // With the default 15, all eight flags read from bits 0 to 3 come out
                            // true, and bit 4 is clear, so SaveAlarmStateCleared is true as well.
                            // SetParameter writes them back to the same bit positions.
                            DataRow saveRow = data.Rows[0];
                            int saveStates = (int)saveRow["SaveStates"];
                            int printStates = (int)saveRow["PrintStates"];

                            saveRow["SaveAlarmStateActive"] = BlobModeHelper.GetBlobModeBit(saveStates, 0);
                            saveRow["SaveAlarmStateActiveAcknowledged"] = BlobModeHelper.GetBlobModeBit(saveStates, 1);
                            saveRow["SaveAlarmStateInactive"] = BlobModeHelper.GetBlobModeBit(saveStates, 2);
                            saveRow["SaveAlarmStateInactiveAcknowledged"] = BlobModeHelper.GetBlobModeBit(saveStates, 3);
                            saveRow["SaveAlarmStateCleared"] = !BlobModeHelper.GetBlobModeBit(saveStates, 4);
                            saveRow["PrintAlarmStateActive"] = BlobModeHelper.GetBlobModeBit(printStates, 0);
                            saveRow["PrintAlarmStateActiveAcknowledged"] = BlobModeHelper.GetBlobModeBit(printStates, 1);
                            saveRow["PrintAlarmStateInactive"] = BlobModeHelper.GetBlobModeBit(printStates, 2);
                            saveRow["PrintAlarmStateInactiveAcknowledged"] = BlobModeHelper.GetBlobModeBit(printStates, 3);

                            //FreeParameter
                            using (DataTable dtMessageChannels = (DataTable)this._parentScriptEngine.GetParameterValue("@DataMessageChannels")) {
                                // If the channel table is missing, neither the Languages entry nor
                                // the FreeParameters column is added.
                                if (dtMessageChannels != null) {

                                    //SupportedLanguages (aus SystemGlobal) an die Dictionary-Configuration anhängen
                                    var systemGlobal = this._parentScriptEngine.Systems[SystemTypes.Global];
                                    // The Languages entry of the global system's configuration is
                                    // copied into this table's configuration. It is skipped when
                                    // the global system is absent.
                                    if (systemGlobal != null) {
                                        var systemGlobalConfiguration = systemGlobal.GetDataPage("GlobalConfiguration", EditorTableTypes.Parameter).Parameter.Configuration;
                                        var suppLangs = systemGlobalConfiguration["Languages"].EnumerationValues;
                                        outValue.Configuration.Add(systemGlobalConfiguration["Languages"]);
                                    }

                                    // Free parameters are keyed by channel name, so two channels
                                    // with the same name would make Add throw. The dictionary is
                                    // stored as one object in a single column of row 0.
                                    // UpdateFreeParameters later matches it back to
                                    // TalaMessageChannels by name and ID.
                                    var freeParameters = new Dictionary<string, FreeParameter>();
                                    data.Columns.Add("FreeParameters", typeof(Dictionary<string, FreeParameter>));

                                    foreach (DataRow drMessageChannel in dtMessageChannels.Rows) {
                                        var freeParameter = new FreeParameter((int)drMessageChannel["ID"]);
                                        freeParameter.DataType = (FreeParameterDataTypes)drMessageChannel["DataType"];
                                        freeParameter.DefaultLCID = (int)drMessageChannel["DefaultLCID"];
                                        freeParameter.Comment = (string)drMessageChannel["Description"];
                                        freeParameter.Name = (string)drMessageChannel["Name"];
                                        freeParameter.UserID = (int)drMessageChannel["Param"];
                                        this._parentScriptEngine.PlugInHelper.AddPlugInFlagsDataRowToFreeParameter(drMessageChannel, freeParameter);
                                        freeParameters.Add((string)drMessageChannel["Name"], freeParameter);
                                    }
                                    saveRow["FreeParameters"] = freeParameters;
                                }
                            }

                            // The final AcceptChanges marks every column of row 0 as Unchanged,
                            // including the split booleans and FreeParameters. SetParameter packs
                            // the bits back only when a later edit leaves the row Modified.
                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(node, null);
                            this._parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), outValue);
                            outValue.AcceptChanges();
                        }

                        break;
                    }
                case NodeTypes.AlarmGroup:
                    {
                        LocalizedTextsSQL_Helper helperTxt = this._parentScriptEngine.GetLocalizedTextsSQL_Helper();
                        // Reads one group row by @GroupID, the ID stored on the node. The INNER
                        // JOIN means a group without its TidxTexts row yields no row, and then
                        // Rows[0] fails in callers.
                        string sSQLGroup = "SELECT TalaGroups.*, " + helperTxt.GetSQLGet() + ", TidxTexts.ParamNames FROM TalaGroups INNER JOIN TidxTexts ON TalaGroups.TextID = TidxTexts.ID WHERE TalaGroups.ID = @GroupID";
                        string[] commands = {
                            "DATAREADER | " + sSQLGroup + " | @Data | @DataStructure"
                        };

                        this._parentScriptEngine.SetParameterValue("@GroupID", node.DBParameters["ID"].Value);
                        if (this._parentScriptEngine.Command(commands)) {
                            outValue = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
                            outValue.Configuration = configuration;
                            helperTxt.SetConfigurationEntries(outValue, outValue.Configuration, this._parentScriptEngine.GetTextMaxlengthInvalidInputs(), "MessageGroup.Parameter.TextID");
                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, outValue, false);
                            this._parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), outValue);

                            outValue.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmGroupNode";
                            outValue.Symbol = "AlarmGroup";
                            outValue.Caption = this._resTexts.GetText("MessageGroups.Caption");
                            outValue.CaptionItems = this._resTexts.GetText("MessageGroup.Caption");
                        }

                        break;
                    }
                // Both type kinds share TalaTypes and the same query. They differ only in the
                // property object, symbol and captions chosen below.
                case NodeTypes.ValueAlarm:
                case NodeTypes.BitblockAlarm:
                    {
                        LocalizedTextsSQL_Helper helperTxt = this._parentScriptEngine.GetLocalizedTextsSQL_Helper();

                        string sSQLType = "SELECT TalaTypes.*, " + helperTxt.GetSQLGet() + " , TidxTexts.ParamNames FROM TalaTypes INNER JOIN TidxTexts ON TalaTypes.TextID = TidxTexts.ID WHERE TalaTypes.ID = @ID";
                        string[] commands = {
                            "DATAREADER | " + sSQLType + " | @Data | @DataStructure"
                        };

                        this._parentScriptEngine.SetParameterValue("@ID", node.DBParameters["ID"].Value);
                        if (this._parentScriptEngine.Command(commands)) {
                            outValue = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
                            outValue.Configuration = configuration;
                            helperTxt.SetConfigurationEntries(outValue,outValue.Configuration, this._parentScriptEngine.GetTextMaxlengthInvalidInputs(), "MessageGroup.Parameter.TextID");
                            // Localizable text entries are hidden on type pages, and their
                            // clipboard names are cleared.
                            this.SetAlarmTypesLocalizableTextInvisible(outValue);
                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, outValue, false);
                            this._parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), outValue);
                            if (node.NodeType == NodeTypes.ValueAlarm) {
                                outValue.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ValueAlarmTypeNode";
                                outValue.Symbol = "AlarmTypeValue";
                                outValue.Caption = this._resTexts.GetText("ValueAlarmTypes.Caption");
                                outValue.CaptionItems = this._resTexts.GetText("ValueAlarmType.Caption");
                            } else {
                                outValue.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.BitBlockAlarmTypeNode";
                                outValue.Symbol = "AlarmTypeBitBlock";
                                outValue.Caption = this._resTexts.GetText("BitBlockAlarmTypes.Caption");
                                outValue.CaptionItems = this._resTexts.GetText("BitBlockAlarmType.Caption");
                            }
                        }
                        break;
                    }
                default: {
                        break;
                    }
            }
        }
        // Tells the table which node it belongs to. This is set for every non-null result,
        // whichever branch produced it.
        if (outValue != null) {
            outValue.ParentNode = node;
        }
        return outValue;
    }

    /// <summary>
    /// Writes a one-row property table back, using only row 0. For the configuration node, the
    /// boolean state columns are packed into SaveStates and PrintStates, the free parameters are
    /// synced, and the whole table is written to Alarm_Server. For a group or a type, the row goes
    /// to TalaGroups or TalaTypes, the matching TidxGroups and TidxTexts rows are renamed, and the
    /// tree node and any language text-group node get the new name. Null arguments do nothing.
    /// </summary>
    protected override void SetParameter(Node node, EditorTable parameter)
    {
        this._parentScriptEngine.Reset();
        if ((node != null && parameter != null)) {
            DataRow dataRow = parameter.Rows[0];

            switch (node.NodeType) {
                case NodeTypes.Configuration:
                    this._parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, dataRow);
                    // Packing runs only for a Modified row; an Unchanged row keeps the integers it
                    // was read with. Each call replaces one bit. If SetBlobModeBit writes bit n,
                    // then SaveStates 15 with SaveAlarmStateInactive false becomes 11.
                    // SaveAlarmStateCleared false then sets bit 4, which gives 27.
                    if (dataRow.RowState == DataRowState.Modified) {
                        dataRow["SaveStates"] = BlobModeHelper.SetBlobModeBit((int)dataRow["SaveStates"], 0, (bool)dataRow["SaveAlarmStateActive"]);
                        dataRow["SaveStates"] = BlobModeHelper.SetBlobModeBit((int)dataRow["SaveStates"], 1, (bool)dataRow["SaveAlarmStateActiveAcknowledged"]);
                        dataRow["SaveStates"] = BlobModeHelper.SetBlobModeBit((int)dataRow["SaveStates"], 2, (bool)dataRow["SaveAlarmStateInactive"]);
                        dataRow["SaveStates"] = BlobModeHelper.SetBlobModeBit((int)dataRow["SaveStates"], 3, (bool)dataRow["SaveAlarmStateInactiveAcknowledged"]);
                        dataRow["SaveStates"] = BlobModeHelper.SetBlobModeBit((int)dataRow["SaveStates"], 4, !(bool)dataRow["SaveAlarmStateCleared"]);
                        dataRow["PrintStates"] = BlobModeHelper.SetBlobModeBit((int)dataRow["PrintStates"], 0, (bool)dataRow["PrintAlarmStateActive"]);
                        dataRow["PrintStates"] = BlobModeHelper.SetBlobModeBit((int)dataRow["PrintStates"], 1, (bool)dataRow["PrintAlarmStateActiveAcknowledged"]);
                        dataRow["PrintStates"] = BlobModeHelper.SetBlobModeBit((int)dataRow["PrintStates"], 2, (bool)dataRow["PrintAlarmStateInactive"]);
                        dataRow["PrintStates"] = BlobModeHelper.SetBlobModeBit((int)dataRow["PrintStates"], 3, (bool)dataRow["PrintAlarmStateInactiveAcknowledged"]);

                        //FreeParameters
                        UpdateFreeParameters((Dictionary<string, FreeParameter>)dataRow["FreeParameters"]);
                    }
                    // The whole table, with the extra boolean columns and the FreeParameters
                    // object column, goes to WRITECONFIGURATIONPARAMETERS. This happens even when
                    // the row was not modified.
                    string[] commands = {
                        "WRITECONFIGURATIONPARAMETERS | Alarm_Server | @Parameters "
                    };
                    this._parentScriptEngine.SetParameterValue("@Parameters", parameter);

                    this._parentScriptEngine.Command(commands);
                    break;
                case NodeTypes.AlarmGroup:
                    LocalizedTextsSQL_Helper helperTxt = this._parentScriptEngine.GetLocalizedTextsSQL_Helper();
                    // The plug-in calls run before the scripts are built, because the SQL below
                    // embeds the value of dataRow["PlugInOptions"] directly in its text.
                    this._parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);
                    this._parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, dataRow);
                    this._parentScriptEngine.SetPlugInDataTableSourceProjects(parameter);

                    // The name reset happens before the scripts run, so outside a library project
                    // the database, the tree and the language node all keep the original name of
                    // group 1.
                    if (this._parentScriptEngine.ProjectInfo.ProjectType != ProjectTypes.Library) {
                        int nodeId = (int)(node.DBParameters["ID"].Value);
                        // KeyNode ändert niemals den Namen
                        if ((nodeId == 1) && ((string)dataRow["Name", DataRowVersion.Current]) != ((string)dataRow["Name", DataRowVersion.Original])) {
                            dataRow["Name"] = ((string)dataRow["Name", DataRowVersion.Original]);
                        }
                    }
                    // Script order: READSCHEMA provides the TalaGroups layout that
                    // UPDATEPARAMETERROW uses. Next, the group's text group (Type -1) and its text
                    // (named "Grp" plus the name) are renamed. Last, SQLScalar stores that text
                    // group's ID in @TextGroupID for the language update below.
                    string[] commands2 = {
                        "READSCHEMA | Select * FROM TalaGroups WHERE ID = 0 | @Schema ",
                        "UPDATEPARAMETERROW | @Parameters | TalaGroups | @Schema | ID, ParentID, TextID |  |  | ID = $ID",
                        "SQL | UPDATE TidxGroups SET Name = '$Name',PlugInOptions=" + dataRow["PlugInOptions"] + " WHERE (Type = -1) AND [Parameter] = $ID ",
                        "SQL | UPDATE TidxTexts SET Name = 'Grp' & '$Name',PlugInOptions=" + dataRow["PlugInOptions"] + ", " + helperTxt.GetSQL_Update() + " , ParamNames = '$ParamNames' WHERE ( ID = $TextID ) ",
                        "SQLScalar | SELECT ID FROM TidxGroups WHERE Parameter = $ID AND Type = -1 | @TextGroupID ",
                    };
                    this._parentScriptEngine.SetParameterValue("@Parameters", parameter);
                    if (this._parentScriptEngine.Command(commands2)) {
                        // Gruppename im Navigationsbaum aktualisieren
                        string name = (string)dataRow["Name"];
                        // The tree node is renamed, and OnAfterNodeUpdated raised, only when the
                        // stored name differs from the node's text.
                        if (node.Text != name) {
                            node.Text = name;
                            base.OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, node.Key));
                        }

                        // The language node is keyed "TextGroup" plus the ID from the last script
                        // step. It is renamed and its plug-in flags refreshed only when the
                        // language system exists and has been initialized.
                        ISystem systemLanguage = this._parentScriptEngine.Systems[SystemTypes.Language];
                        if (systemLanguage != null && systemLanguage.IsInitialized) {
                            string textGroupKey = "TextGroup" + this._parentScriptEngine.GetParameterValue("@TextGroupID");
                            Node textGroupNode = systemLanguage.SystemRoot.FlatNodes[textGroupKey];
                            textGroupNode.Text = (string)dataRow["Name"];
                            textGroupNode.DBParameters["Name"].Value = dataRow["Name"];
                            this._parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(textGroupNode, dataRow);
                            textGroupNode.ApplyChanges();
                            // Gruppename im Navigationsbaum aktualisieren
                            base.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.Language, textGroupKey));
                        }
                    }
                    break;
                case NodeTypes.ValueAlarm:
                case NodeTypes.BitblockAlarm:
                    // Same flow as for groups, but against TalaTypes. The text name is prefixed
                    // "AlaType", and the type's text group is found with Type -12 instead of -1.
                    LocalizedTextsSQL_Helper helperTxt1 = this._parentScriptEngine.GetLocalizedTextsSQL_Helper();
                    this._parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);
                    this._parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, dataRow);
                    this._parentScriptEngine.SetPlugInDataTableSourceProjects(parameter);
                    string[] commands1 = {
                            "READSCHEMA | Select * FROM TalaTypes WHERE ID = 0 | @Schema ",
                            "UPDATEPARAMETERROW | @Parameters | TalaTypes | @Schema | ID, TextID |  |  | ID = $ID",
                            "SQL | UPDATE TidxGroups SET Name = '$Name',PlugInOptions=" + dataRow["PlugInOptions"] + " WHERE (Type = -12) AND [Parameter] = $ID ",
                            "SQL | UPDATE TidxTexts SET Name = 'AlaType' & '$Name',PlugInOptions=" + dataRow["PlugInOptions"] + ", " + helperTxt1.GetSQL_Update() + " , ParamNames = '$ParamNames' WHERE ( ID = $TextID ) ",
                            "SQLScalar | SELECT ID FROM TidxGroups WHERE Parameter = $ID AND Type = -12 | @TextGroupID "
                        };
                    this._parentScriptEngine.SetParameterValue("@Parameters", parameter);
                    if (this._parentScriptEngine.Command(commands1)) {
                        // Type names fill the message grid's type pickers, so the cached
                        // enumerations are dropped and GetElements reads them again.
                        SetAlarmTypesEnumurationDirty();
                        // Typnamen im Navigationsbaum aktualisieren
                        string name = (string)dataRow["Name"];
                        if (node.Text != name) {
                            node.Text = name;
                            base.OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, node.Key));
                        }

                        ISystem systemLanguage = this._parentScriptEngine.Systems[SystemTypes.Language];
                        if (systemLanguage != null && systemLanguage.IsInitialized) {
                            string textGroupKey = "TextGroup" + this._parentScriptEngine.GetParameterValue("@TextGroupID");
                            Node textGroupNode = systemLanguage.SystemRoot.FlatNodes[textGroupKey];
                            textGroupNode.Text = (string)dataRow["Name"];
                            textGroupNode.DBParameters["Name"].Value = dataRow["Name"];
                            this._parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(textGroupNode, dataRow);
                            textGroupNode.ApplyChanges();
                            // Gruppename im Navigationsbaum aktualisieren
                            base.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.Language, textGroupKey));
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Makes TalaMessageChannels match the dictionary edited on the configuration page. A row whose
    /// name is not in the dictionary is deleted, together with its TalaMessageOutput rows. A row
    /// whose dictionary entry has the same ID gets that entry's fields. A row found by name but
    /// with a different ID is left as it is. Entries whose name no remaining row has are then
    /// inserted. All changes go through one DATAPAGESCRIPT run.
    /// </summary>
    private void UpdateFreeParameters(Dictionary<string, FreeParameter> freeParameters)
    {
        string[] commands = {
            "DATAREADER | SELECT * From TalaMessageChannels | @DataMessageChannels | @DataStructureMessageChannels"
        };
        this._parentScriptEngine.Command(commands);
        using (var dtChannels = (DataTable)this._parentScriptEngine.GetParameterValue("@DataMessageChannels")) {
            if (dtChannels != null) {
                foreach (DataRow drAlarm in dtChannels.Rows) {
                    FreeParameter freeParam = null;
                    // The lookup uses the name stored in the database. A renamed parameter is
                    // found only because GetParameter keyed the dictionary by that stored name.
                    if (freeParameters.ContainsKey((string)drAlarm["Name"])) {
                        freeParam = freeParameters[(string)drAlarm["Name"]];
                    }
                    if (freeParam == null) {
                        //FreeParameter nicht mehr vorhanden
                        drAlarm.Delete();
                    } else if (freeParam.ID == (int)drAlarm["ID"]) {
                        //ändern im Datenbestand
                        drAlarm["DataType"] = (int)freeParam.DataType;
                        drAlarm["DefaultLCID"] = freeParam.DefaultLCID;
                        drAlarm["Description"] = freeParam.Comment;
                        drAlarm["Name"] = freeParam.Name;
                        drAlarm["Param"] = freeParam.UserID;
                        this._parentScriptEngine.PlugInHelper.AddPlugInFlagsFreeParameterToDataRow(freeParam, drAlarm);
                    }
                }

                //neue FreeParameter hinzufügen
                var dataView = new DataView(dtChannels);
                // The view's default row filter leaves out the rows just deleted, and Find sees
                // the names written above. A renamed channel is therefore not inserted a second
                // time.
                dataView.Sort = "Name";
                foreach (var freeParameter in freeParameters.Values) {
                    // Find returns -1 when no current row has the name. Only then is a row added,
                    // with its ID column left unset.
                    if (dataView.Find(freeParameter.Name) == -1) {
                        //addNew in DB Table TalaMessageChannels
                        DataRow drfreeParameter = dtChannels.NewRow();
                        drfreeParameter["DataType"] = (int)freeParameter.DataType;
                        drfreeParameter["DefaultLCID"] = freeParameter.DefaultLCID;
                        drfreeParameter["Description"] = freeParameter.Comment;
                        drfreeParameter["Name"] = freeParameter.Name;
                        drfreeParameter["Param"] = freeParameter.UserID;
                        this._parentScriptEngine.PlugInHelper.AddPlugInFlagsFreeParameterToDataRow(freeParameter, drfreeParameter);
                        dtChannels.Rows.Add(drfreeParameter);
                    }
                }

                //Datentransfer 
                var dsChannel = new ScriptDataTable();
                // Scripts per row state: INSERTROW for added rows, UPDATEROW by ID for modified
                // rows, and for deleted channels DELETEROW plus removal of that channel's
                // TalaMessageOutput rows.
                dsChannel.ScriptAddNew = new string[] {
                    "INSERTROW | TalaMessageChannels | @Schema | @ID | ID |  |  "
                };
                dsChannel.ScriptUpdate = new string[]{
                    "UPDATEROW | TalaMessageChannels | @Schema | ID |  |  | ID = $ID "
                };
                dsChannel.ScriptDelete = new string[]{
                    "DELETEROW | TalaMessageChannels | ID = $ID ",
                    "SQL | DELETE * FROM TalaMessageOutput WHERE ChannelID = $ID | Null-Transact"
                };
                dsChannel.Table = dtChannels;

                // READSCHEMA must run before DATAPAGESCRIPT so that @Schema holds the channel
                // table's layout, which the row scripts refer to.
                this._parentScriptEngine.SetParameterValue("@DataPage", dsChannel);
                this._parentScriptEngine.Command(new string[] {
                    "READSCHEMA | Select * FROM TalaMessageChannels WHERE ID = 0 | @Schema ",
                    "DATAPAGESCRIPT | @DataPage"
                });
            }
        }
    }

    /// <summary>
    /// Returns the child grid of a folder or group node. For the AlarmGroups folder or a group,
    /// this is the direct child groups; for a type folder, all TalaTypes rows of that kind. Nodes
    /// without Sorting and all other node types give null. The column defaults set here are what
    /// new grid rows get. AcceptChanges at the end makes the loaded rows Unchanged, so SetSubGroups
    /// sees only the user's edits.
    /// </summary>
    protected override EditorTable GetSubGroups(Node node)
    {
        this._parentScriptEngine.Reset();
        if ((node.Functions & EditFunctions.Sorting) == 0)
            return null;

        EditorTable outValue = null;
        switch (node.NodeType) {
            case NodeTypes.AlarmGroups:
            case NodeTypes.AlarmGroup:
                {
                    // The AlarmGroups folder lists ParentID 0, the top level; a group lists the
                    // children of its own stored ID.
                    int topParentID = (node.NodeType == NodeTypes.AlarmGroups) ? 0 : (int)(node.DBParameters["ID"].Value);

                    // Spalten für Untergruppen erstellen
                    LocalizedTextsSQL_Helper helperTxt = this._parentScriptEngine.GetLocalizedTextsSQL_Helper();
                    string sSQL = "SELECT TalaGroups.*, " + helperTxt.GetSQLGet() + " , TidxTexts.ParamNames FROM TalaGroups INNER JOIN TidxTexts ON TalaGroups.TextID = TidxTexts.ID WHERE TalaGroups.ParentID = " + topParentID + " ORDER BY TalaGroups.ID";
                    string[] commands = {
                        "DATAREADER | " + sSQL + " | @Data | " + " @DataStructure"
                    };
                    this._parentScriptEngine.Command(commands);

                    outValue = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
                    // Names are unique within this grid, so no two siblings in one grid can share
                    // a name.
                    outValue.Columns["Name"].Unique = true;
                    outValue.Columns["Comment"].DefaultValue = "";
                    outValue.Columns["HelpID"].DefaultValue = 0;
                    outValue.Columns["VarDisabled"].DefaultValue = "";
                    outValue.Columns["VarDisabledBitNo"].DefaultValue = 0;
                    outValue.Columns["VarState"].DefaultValue = "";
                    outValue.Columns["VarStateBitNo"].DefaultValue = 0;
                    outValue.Columns["VarAck"].DefaultValue = "";
                    outValue.Columns["VarAckBitNo"].DefaultValue = 0;
                    outValue.Columns["Enabled"].DefaultValue = true;

                    outValue.Configuration = GetGroupsConfiguration(node);
                    helperTxt.SetConfigurationEntries(outValue, outValue.Configuration, this._parentScriptEngine.GetTextMaxlengthInvalidInputs(), "MessageGroup.Parameter.TextID");
                    this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, outValue, false);
                    this._parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), outValue);

                    outValue.Functions = EditFunctions.Append | EditFunctions.Properties | EditFunctions.Sorting | EditFunctions.Delete;

                    outValue.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmGroupNode";
                    outValue.Symbol = "AlarmGroup";
                    outValue.Caption = this._resTexts.GetText("MessageGroups.Caption");
                    outValue.CaptionItems = this._resTexts.GetText("MessageGroup.Caption");
                    outValue.CreateAddRowService(this._resTexts.GetText("MessageGroup.New"), "Name");
                    break;
                }
            case NodeTypes.AlarmTypesValue:
            case NodeTypes.AlarmTypesBitBlock: {
                    // Spalten für Untergruppen erstellen
                    LocalizedTextsSQL_Helper helperTxt = this._parentScriptEngine.GetLocalizedTextsSQL_Helper();
                    // The folder decides the Type filter: AlarmTypesValue lists ValueAlarm (1),
                    // and the other folder lists BitblockAlarm (2). The same value becomes the
                    // Type default, so new grid rows get the folder's kind.
                    AlarmTypes childNodeType = (node.NodeType == NodeTypes.AlarmTypesValue) ? AlarmTypes.ValueAlarm : AlarmTypes.BitblockAlarm;
                    string sSQL = "SELECT TalaTypes.*, " + helperTxt.GetSQLGet() + " , TidxTexts.ParamNames FROM TalaTypes INNER JOIN TidxTexts ON TalaTypes.TextID = TidxTexts.ID WHERE TalaTypes.Type = " + (int)childNodeType + " ORDER BY TalaTypes.ID";
                    string[] commands = {
                            "DATAREADER | " + sSQL + " | @Data | " + " @DataStructure"
                        };
                    this._parentScriptEngine.Command(commands);

                    outValue = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
                    outValue.Columns["Name"].Unique = true;
                    outValue.Columns["Type"].DefaultValue = (int)childNodeType;
                    outValue.Columns["Comment"].DefaultValue = "";
                    outValue.Columns["ResetMode"].DefaultValue = 0;
                    outValue.Columns["PriorityMode"].DefaultValue = 2;
                    outValue.Columns["Param1Mode"].DefaultValue = 0;
                    outValue.Columns["Param2Mode"].DefaultValue = 2;
                    outValue.Columns["AckVarMode"].DefaultValue = 0;
                    outValue.Columns["StateVarMode"].DefaultValue = 0;
                    outValue.Columns["TextMode"].DefaultValue = 0;
                    outValue.Columns["TextID"].DefaultValue = 0;
                    // AlarmClassMode gets a default only when the table actually has that column.
                    if (outValue.Columns.Contains("AlarmClassMode")) {
                        outValue.Columns["AlarmClassMode"].DefaultValue = 1;
                    }

                    outValue.Configuration = GetGroupsConfiguration(node);
                    helperTxt.SetConfigurationEntries(outValue, outValue.Configuration, this._parentScriptEngine.GetTextMaxlengthInvalidInputs(),  "MessageGroup.Parameter.TextID");
                    this.SetAlarmTypesLocalizableTextInvisible(outValue);
                    this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, outValue, false);
                    this._parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), outValue);

                    outValue.Functions = EditFunctions.Append | EditFunctions.Properties | EditFunctions.Sorting | EditFunctions.Delete;
                    // The stem selects the resource text for the add-row service, for example
                    // "ValueAlarmType.New" for the value folder.
                    string gridecaption = null;     // unterscheidung für lokalisiertes Caption
                    if (node.NodeType == NodeTypes.AlarmTypesValue) {
                        outValue.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ValueAlarmTypeNode";
                        outValue.Symbol = "AlarmTypeValue";
                        outValue.Caption = this._resTexts.GetText("ValueAlarmTypes.Caption");
                        outValue.CaptionItems = this._resTexts.GetText("ValueAlarmType.Caption");
                        gridecaption = "ValueAlarmType";
                    } else {
                        outValue.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.BitBlockAlarmTypeNode";
                        outValue.Symbol = "AlarmTypeBitBlock";
                        outValue.Caption = this._resTexts.GetText("BitBlockAlarmTypes.Caption");
                        outValue.CaptionItems = this._resTexts.GetText("BitBlockAlarmType.Caption");
                        gridecaption = "BitBlockAlarmType";
                    }
                    outValue.CreateAddRowService(this._resTexts.GetText(gridecaption + ".New"), "Name");
                }
                break;
            default:
                break;
        }
        if (outValue != null) {
            outValue.ParentNode = node;
            outValue.AcceptChanges();
        }

        return outValue;
    }

    // Lokalisierbare Texte der Alarmtypen ausblenden
    private void SetAlarmTypesLocalizableTextInvisible(EditorTable editorTable)
    {
        // Every LocalizableText entry is hidden and its clipboard name emptied. A null table or
        // configuration is left as it is.
        if ((editorTable != null) && (editorTable.Configuration != null)) {
            foreach (ConfigurationEntry conEntry in editorTable.Configuration.Values) {
                if (conEntry.FieldType == FieldType.LocalizableText) {
                    conEntry.Visible = false;
                    conEntry.ClipboardName = String.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Returns the item grid of a node. For the classes node this is all alarm classes; for a
    /// group, its messages; for a value or bit-block type, its values. Each branch reads the rows,
    /// sets defaults for new rows, and builds a ConfigurationDictionary that controls visibility,
    /// field type and choice lists. Every result is accepted before returning, so SetElements can
    /// tell user edits from loaded data by row state.
    /// </summary>
    protected override EditorTable GetElements(Node node)
    {
        EditorTable outValue = null;
        this._parentScriptEngine.Reset();

        switch (node.NodeType) {

            case NodeTypes.AlarmClassNode:
                {
                    LocalizedTextsSQL_Helper helperTxt = this._parentScriptEngine.GetLocalizedTextsSQL_Helper();
                    // Each class has four sign texts and one main text in TidxTexts, joined under
                    // separate aliases. The LEFT JOINs keep classes whose text rows are missing.
                    string sSQL = "SELECT TalaMessageClasses.*," + helperTxt.GetSQLAlarmClassesGet() + " ,  TidxTexts_Text.ParamNames" +
                        " FROM ((((TalaMessageClasses " +
                        " LEFT JOIN TidxTexts AS TidxTexts_Sign1 ON TalaMessageClasses.Sign1 = TidxTexts_Sign1.ID) " +
                        " LEFT JOIN TidxTexts AS TidxTexts_Sign2 ON TalaMessageClasses.Sign2 = TidxTexts_Sign2.ID) " +
                        " LEFT JOIN TidxTexts AS TidxTexts_Sign3 ON TalaMessageClasses.Sign3 = TidxTexts_Sign3.ID) " +
                        " LEFT JOIN TidxTexts AS TidxTexts_Sign4 ON TalaMessageClasses.Sign4 = TidxTexts_Sign4.ID) " +
                        " LEFT JOIN TidxTexts AS TidxTexts_Text ON TalaMessageClasses.TextID = TidxTexts_Text.ID " +
                        " ORDER BY TalaMessageClasses.ID";
                    string[] commands2 = {
                            "DATAREADER | " + sSQL + " | @Data | @DataStructure"
                        };
                    this._parentScriptEngine.Command(commands2);

                    outValue = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
                    outValue.Columns["Name"].Unique = true;

                    ConfigurationDictionary configuration = new ConfigurationDictionary(this._resTexts);
                    // Keys and text references are hidden. Their 0 defaults only hold for new rows
                    // until SetElements' insert script writes the real IDs back with SETROWVALUE.
                    configuration.AddInvisibleConfigurationEntry("ID");
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configuration.AddInvisibleConfigurationEntry("Event");
                    outValue.Columns["Event"].DefaultValue = 0;
                    configuration.AddInvisibleConfigurationEntry("Handling");
                    outValue.Columns["Handling"].DefaultValue = 0;
                    configuration.AddInvisibleConfigurationEntry("Sign1");
                    outValue.Columns["Sign1"].DefaultValue = 0;
                    configuration.AddInvisibleConfigurationEntry("Sign2");
                    outValue.Columns["Sign2"].DefaultValue = 0;
                    configuration.AddInvisibleConfigurationEntry("Sign3");
                    outValue.Columns["Sign3"].DefaultValue = 0;
                    configuration.AddInvisibleConfigurationEntry("Sign4");
                    outValue.Columns["Sign4"].DefaultValue = 0;
                    configuration.AddInvisibleConfigurationEntry("TextID");
                    outValue.Columns["TextID"].DefaultValue = 0;

                    // Eintrag darf nicht leer sein, da der Wert an den Navigations-Baum übergeben wird
                    ConfigurationEntry columnEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.Text, "MessageClass.Column.Name");
                    columnEntry.FrozenColumnIndex = 1;
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);

                    // Eintrag kann leer sein
                    columnEntry = configuration.AddVisibleConfigurationEntry("Comment", FieldType.Text, "MessageClass.Column.Comment");
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);
                    outValue.Columns["Comment"].DefaultValue = "";

                    columnEntry = configuration.AddVisibleConfigurationEntry("Acknowledge", FieldType.Enum, "MessageClass.Column.Acknowledge");
                    // Acknowledge offers the values 0 to 3, each labelled by its resource text.
                    for (int i = 0; i <= 3; i++)
                        columnEntry.EnumerationValues.Add(i, this._resTexts.GetText("MessageClass.Column.Acknowledge.EnumValue." + i));
                    outValue.Columns["Acknowledge"].DefaultValue = 0;
                    configuration.AddVisibleConfigurationEntry("Print", FieldType.Boolean, "MessageClass.Column.Print");
                    outValue.Columns["Print"].DefaultValue = true;
                    configuration.AddVisibleConfigurationEntry("Save", FieldType.Boolean, "MessageClass.Column.Save");
                    outValue.Columns["Save"].DefaultValue = true;
                    configuration.AddVisibleConfigurationEntry("SingleQuit", FieldType.Boolean, "MessageClass.Column.SingleQuit");
                    outValue.Columns["SingleQuit"].DefaultValue = false;
                    helperTxt.SetConfigurationEntriesAlarmClasses(outValue, configuration, this._parentScriptEngine.GetTextMaxlengthInvalidInputs(), "MessageClass.Column.TextID");

                    columnEntry = configuration.AddVisibleConfigurationEntry("ParamNames", FieldType.Text, "MessageClass.Column.ParamNames");
                    columnEntry.Visible = false;
                    // Colors and icons come in four numbered sets: ForeColor1 to 4, BackColor1 to
                    // 4 and Icon1 to 4.
                    for (int i = 1; i <= 4; i++) {
                        configuration.AddVisibleConfigurationEntry("ForeColor" + i, FieldType.SystemColor, "MessageClass.Column.ForeColor" + i);
                        configuration.AddVisibleConfigurationEntry("BackColor" + i, FieldType.SystemColor, "MessageClass.Column.BackColor" + i);
                        configuration.AddVisibleConfigurationEntry("Icon" + i, FieldType.Icon, "MessageClass.Column.Icon" + i);
                    }
                    // Default: Alarm ... Weiß auf Rot, Ausgefahren Rot auf Weiß, Nachricht Rot auf Weiß, Geloescht Weiß auf Rot
                    outValue.Columns["ForeColor1"].DefaultValue = 16777215;
                    outValue.Columns["ForeColor2"].DefaultValue = 0;
                    outValue.Columns["ForeColor3"].DefaultValue = 0;
                    outValue.Columns["ForeColor4"].DefaultValue = 16777215;
                    outValue.Columns["BackColor1"].DefaultValue = 255;
                    outValue.Columns["BackColor2"].DefaultValue = 16777215;
                    outValue.Columns["BackColor3"].DefaultValue = 255;
                    outValue.Columns["BackColor4"].DefaultValue = 0;
                    outValue.AcceptChanges();

                    outValue.Configuration = configuration;
                    this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, outValue, true);
                    this._parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), outValue);

                    outValue.Functions = EditFunctions.Append | EditFunctions.Properties | EditFunctions.Sorting | EditFunctions.Delete;
                    outValue.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmClassesDataRowObject";
                    outValue.Symbol = "AlarmClass";
                    outValue.Caption = this._resTexts.GetText("MessageClasses.Caption");
                    outValue.CaptionItems = this._resTexts.GetText("MessageClass.Caption");
                    outValue.CreateAddRowService(this._resTexts.GetText("MessageClass.New"), "Name");
                }
                break;

            case NodeTypes.AlarmGroup:
                {
                    // Spalten für Meldungen erstellen
                    LocalizedTextsSQL_Helper helperTxt = this._parentScriptEngine.GetLocalizedTextsSQL_Helper();
                    // Messages of one group (ParentID = @GroupID) with their localized text. The
                    // INNER JOIN leaves out messages without a text row.
                    string sSQL = "SELECT TalaMessages.*, " + helperTxt.GetSQLGet() + " , TidxTexts.ParamNames "
                        + " FROM TalaMessages INNER JOIN TidxTexts ON TalaMessages.TextID = TidxTexts.ID "
                        + " WHERE TalaMessages.ParentID = @GroupID ORDER BY TalaMessages.ID";

                    //FreeParameter mitselektieren
                    var freeParameters = new List<System.Tuple<string, int>>(this._parentScriptEngine.FreeParametersLanguages);
                    string strFreeParameterColumns = null;
                    // Builds a comma-separated column list. For languages whose columns are named
                    // A and B, the result is "TalaMessageOutput.A, TalaMessageOutput.B".
                    foreach (var fpLanguageName in freeParameters) {
                        strFreeParameterColumns = string.IsNullOrEmpty(strFreeParameterColumns)
                            ? "TalaMessageOutput." + fpLanguageName.Item1
                            : strFreeParameterColumns + ", TalaMessageOutput." + fpLanguageName.Item1;
                    }

                    // Outputs of every message in this group. The group is selected through the
                    // join to TalaMessages and its ParentID.
                    var sSQLOutput = $"SELECT TalaMessageOutput.ID, TalaMessageOutput.ParentID, TalaMessageOutput.ChannelID, {strFreeParameterColumns}" +
                        " FROM TalaMessageOutput LEFT JOIN TalaMessages ON TalaMessageOutput.ParentID = TalaMessages.ID WHERE TalaMessages.ParentID = @GroupID ";

                    // Adds the channel name to each output row. The INNER JOIN leaves out outputs
                    // whose channel no longer exists.
                    var sSQLMessage_Output_Channels = $"SELECT TalaMessageChannels.Name, MessageOutput_Messages.ID, MessageOutput_Messages.ParentID, MessageOutput_Messages.ChannelID, {strFreeParameterColumns}" +
                        " FROM TalaMessageChannels INNER JOIN (" + sSQLOutput + ") " +
                        " AS MessageOutput_Messages ON TalaMessageChannels.ID = MessageOutput_Messages.ChannelID";
                    // Three readers in one Command: the messages, every channel, and the outputs
                    // of this group joined to their channels.
                    string[] commands = {
                            "DATAREADER | " + sSQL + " | @Data | @DataStructure",
                            "DATAREADER | SELECT * FROM TalaMessageChannels | @TalaMessageChannelsData ",
                            "DATAREADER | " + sSQLMessage_Output_Channels + " | @TMessages_Outputs_Channels ",
                        };
                    this._parentScriptEngine.SetParameterValue("@GroupID", node.DBParameters["ID"].Value);
                    // @Data is seeded with an AlarmEditorTable before the readers run, and the
                    // result is read back from the same parameter.
                    this._parentScriptEngine.SetParameterValue("@Data", new AlarmEditorTable());
                    this._parentScriptEngine.Command(commands);

                    outValue = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
                    outValue.Columns["Name"].Unique = true;

                    ConfigurationDictionary configuration = new ConfigurationDictionary(this._resTexts);
                    configuration.AddInvisibleConfigurationEntry("ID");
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configuration.AddInvisibleConfigurationEntry("ParentID");
                    configuration.AddInvisibleConfigurationEntry("TextID");
                    outValue.Columns["TextID"].DefaultValue = 0;
                    ConfigurationEntry columnEntry = configuration.AddVisibleConfigurationEntry("ParamNames", FieldType.Text, "Message.Column.ParamNames");
                    columnEntry.Visible = false;
                    outValue.Columns["ParamNames"].DefaultValue = "";
                    // Eintrag darf nicht leer sein, da der Wert an den Navigations-Baum übergeben wird
                    columnEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.Text, "Message.Column.Name");
                    columnEntry.FrozenColumnIndex = 1;
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);

                    // Eintrag kann leer sein
                    columnEntry = configuration.AddVisibleConfigurationEntry("Comment", FieldType.Text, "Message.Column.Comment");
                    outValue.Columns["Comment"].DefaultValue = "";
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);

                    // ClassID defaults to 2. Deleting an alarm class in SetElements also moves its
                    // messages to ClassID 2.
                    columnEntry = configuration.AddVisibleConfigurationEntry("ClassID", FieldType.Enum, "Message.Column.ClassID");
                    outValue.Columns["ClassID"].DefaultValue = 2;

                    configuration.AddVisibleConfigurationEntry("Priority", FieldType.Integer, "Message.Column.Priority");
                    outValue.Columns["Priority"].DefaultValue = 0;

                    configuration.AddVisibleConfigurationEntry("LowActive", FieldType.Boolean, "Message.Column.LowActive");
                    outValue.Columns["LowActive"].DefaultValue = false;

                    // VarEvent, VarState and VarAck each pair a variable picker with the
                    // bit-number column named in BitNumberColumn, and each bit number defaults to
                    // 0.
                    columnEntry = configuration.AddVisibleConfigurationEntry("VarEvent", FieldType.PdbSimpleItemSelection, "Message.Column.VarEvent");
                    columnEntry.BitNumberColumn = "VarEventBitNo";
                    columnEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, columnEntry.ClipboardName);
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);
                    outValue.Columns["VarEvent"].DefaultValue = "";
                    configuration.AddVisibleConfigurationEntry("VarEventBitNo", FieldType.Integer, "Message.Column.VarEventBitNo");
                    outValue.Columns["VarEventBitNo"].DefaultValue = 0;

                    columnEntry = configuration.AddVisibleConfigurationEntry("VarState", FieldType.PdbSimpleItemSelection, "Message.Column.VarState");
                    columnEntry.BitNumberColumn = "VarStateBitNo";
                    columnEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, columnEntry.ClipboardName);
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);
                    outValue.Columns["VarState"].DefaultValue = "";
                    configuration.AddVisibleConfigurationEntry("VarStateBitNo", FieldType.Integer, "Message.Column.VarStateBitNo");
                    outValue.Columns["VarStateBitNo"].DefaultValue = 0;

                    columnEntry = configuration.AddVisibleConfigurationEntry("VarAck", FieldType.PdbSimpleItemSelection, "Message.Column.VarAck");
                    columnEntry.BitNumberColumn = "VarAckBitno";
                    columnEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, columnEntry.ClipboardName);
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);
                    outValue.Columns["VarAck"].DefaultValue = "";
                    configuration.AddVisibleConfigurationEntry("VarAckBitno", FieldType.Integer, "Message.Column.VarAckBitno");
                    outValue.Columns["VarAckBitno"].DefaultValue = 0;

                    columnEntry = configuration.AddVisibleConfigurationEntry("Parameter1", FieldType.PdbTextWithItemSelection, "Message.Column.Parameter1");
                    outValue.Columns["Parameter1"].DefaultValue = "";
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);

                    configuration.AddVisibleConfigurationEntry("Parameter2", FieldType.Integer, "Message.Column.Parameter2");
                    outValue.Columns["Parameter2"].DefaultValue = 0;

                    // Type is the visible combination field. AlarmTypeID is the stored reference;
                    // it stays hidden and defaults to DBNull, which the loop at the end of this
                    // branch reads as a bit alarm.
                    configuration.AddVisibleConfigurationEntry("Type", FieldType.Combination, "Message.Column.Type");
                    configuration.AddInvisibleConfigurationEntry("AlarmTypeID");
                    outValue.Columns["AlarmTypeID"].DefaultValue = DBNull.Value;

                    configuration.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "Message.Column.Enabled");
                    outValue.Columns["Enabled"].DefaultValue = true;

                    helperTxt.SetConfigurationEntries(outValue, configuration, this._parentScriptEngine.GetTextMaxlengthInvalidInputs(), "Message.Column.TextID");
                    // Type, TypeName and AType are added after the rows were read, so every
                    // existing row takes these defaults. The loop at the end of this branch
                    // overwrites them for value and bit-block alarms.
                    DataColumn dataColumn = outValue.Columns.Add("Type", typeof(string));
                    dataColumn.DefaultValue = AlarmEditorTable.GetATypeParenthesis("Bit");
                    dataColumn = outValue.Columns.Add("TypeName", typeof(string));
                    dataColumn.DefaultValue = 0;
                    configuration.AddInvisibleConfigurationEntry("TypeName");

                    dataColumn = outValue.Columns.Add("AType", typeof(string));
                    dataColumn.DefaultValue = "Bit";
                    configuration.AddInvisibleConfigurationEntry("AType");

                    // für jede Zeile wird hier eine Liste mit den AlarmFreeParameterLocalizable Werten erzeugt
                    dataColumn = outValue.Columns.Add("AlarmFreeParameterLocalizables", typeof(List<AlarmFreeParameterLocalizable>));
                    // Each message row keeps its own list of localizable free-parameter values in
                    // this object column. The list is created below when the first channel is
                    // processed.
                    dataColumn.DefaultValue = null;

                    // The template list given as the entry's default is filled just below, one
                    // entry per channel with DBNull for every language.
                    var configEntryAlarmFreeParameterLocalizables = configuration.AddInvisibleConfigurationEntry("AlarmFreeParameterLocalizables");
                    var alarmFreeParameterLocalizables = new List<AlarmFreeParameterLocalizable>();
                    configEntryAlarmFreeParameterLocalizables.DefaultValue = alarmFreeParameterLocalizables;

                    dataColumn = outValue.Columns["AlarmTypeID"];
                    if (dataColumn != null) {
                        dataColumn.DefaultValue = DBNull.Value;
                    }

                    AlarmFreeParameterLocalizable freeParameterLocalizable;

                    // freeParameter Spalten, dazu alle verfügbaren Freeparametereinträge von der Datenbank holen
                    using (DataTable dtFreeParameters = (DataTable)_parentScriptEngine.GetParameterValue("@TalaMessageChannelsData")) {
                        // Both tables were filled by the readers above and are disposed when this
                        // block ends.
                        using (DataTable dtOutPutsWithChannels = (DataTable)_parentScriptEngine.GetParameterValue("@TMessages_Outputs_Channels")) {
                            //Struktur für die FreeParameter aufbauen (alle Spalten mit allen verfügbaren Sprachen)
                            foreach (DataRow drFpChannel in dtFreeParameters.Rows) {
                                freeParameterLocalizable = new AlarmFreeParameterLocalizable((string)drFpChannel["Name"], (FreeParameterDataTypes)drFpChannel["DataType"]);
                                alarmFreeParameterLocalizables.Add(freeParameterLocalizable);
                                foreach (var lcidPair in _parentScriptEngine.FreeParametersLanguages) {
                                    freeParameterLocalizable.AddValue(lcidPair.Item2, DBNull.Value);
                                };
                            }

                            // freeParameter Spalten, dazu alle verfügbaren Freeparametereinträge von der Datenbank holen
                            foreach (DataRow drFreeParameter in dtFreeParameters.Rows) {
                                string strFreeParameterName = (string)drFreeParameter["Name"];
                                var fpType = (FreeParameterDataTypes)drFreeParameter["DataType"];
                                // Each channel becomes a real grid column named after the channel,
                                // typed by FreeParameterConverter from its DataType. It gets a
                                // FreeParameterConfigurationEntry that carries the channel as a
                                // FreeParameter. SetElements finds the free-parameter columns
                                // through these entries.
                                dataColumn = outValue.Columns.Add(strFreeParameterName, FreeParameterConverter.ToSystemType(fpType));
                                //Column-Configuration
                                var columnFpEntry = new FreeParameterConfigurationEntry();
                                columnFpEntry.Key = strFreeParameterName;
                                columnFpEntry.Visible = true;
                                columnFpEntry.FieldType = FreeParameterConverter.ToFieldType(fpType);
                                columnFpEntry.Caption = "[" + strFreeParameterName + "]";
                                columnFpEntry.ClipboardName = strFreeParameterName;
                                configuration.Add(columnFpEntry);

                                // FreeParameter hinzufügen
                                int id = (int)drFreeParameter["ID"];
                                int defaultLCID = (int)drFreeParameter["DefaultLCID"];
                                columnFpEntry.FreeParameter = new FreeParameter(id);
                                columnFpEntry.FreeParameter.Name = strFreeParameterName;
                                columnFpEntry.FreeParameter.DefaultLCID = defaultLCID;
                                columnFpEntry.FreeParameter.DataType = fpType;
                                // A missing Description becomes an empty comment.
                                columnFpEntry.FreeParameter.Comment = drFreeParameter["Description"] != DBNull.Value ? (string)drFreeParameter["Description"] : String.Empty;

                                // FreeParameter den Alarmen zuordnen
                                foreach (DataRow drAlarm in outValue.Rows) {
                                    int alarmID = (int)drAlarm["ID"];
                                    // Outputs are matched per message and channel. Message 5 and
                                    // channel 3 give "[ParentID] = 5 AND [ChannelID] = 3". Only
                                    // the first match is used.
                                    string strFilter = string.Format("[ParentID] = {0} AND [ChannelID] = {1}", alarmID, id);
                                    DataRow[] drFPOutputFilter = dtOutPutsWithChannels.Select(strFilter);

                                    var alarmLocalizables = drAlarm["AlarmFreeParameterLocalizables"] as List<AlarmFreeParameterLocalizable>;
                                    // The list is created for the first channel and reused for the
                                    // next ones, so each row ends with one entry per channel, in
                                    // channel order.
                                    if (alarmLocalizables == null) {
                                        alarmLocalizables = new List<AlarmFreeParameterLocalizable>();
                                        drAlarm["AlarmFreeParameterLocalizables"] = alarmLocalizables;
                                    }
                                    freeParameterLocalizable = new AlarmFreeParameterLocalizable(strFreeParameterName, fpType);
                                    alarmLocalizables.Add(freeParameterLocalizable);

                                    // When an output exists, every language value is converted
                                    // from its stored byte array, and DBNull stays DBNull. Only
                                    // the development language's value also goes into the visible
                                    // grid cell.
                                    if (drFPOutputFilter.Length > 0) {
                                        //Voraussetzung: nur ein lokalisierter Datensatz in der DB-Table TalaMessageOutput pro Alarm und FreeParameter
                                        columnFpEntry.FreeParameter.Output = new FreeParameterOutput();
                                        columnFpEntry.FreeParameter.Output.ID = (int)drFPOutputFilter[0]["ID"];
                                        columnFpEntry.FreeParameter.Output.AlarmID = (int)drFPOutputFilter[0]["ParentID"];
                                        columnFpEntry.FreeParameter.Output.FreeParameterID = (int)drFPOutputFilter[0]["ChannelID"];
                                        foreach (var lcidPair in _parentScriptEngine.FreeParametersLanguages) {
                                            if (String.Compare(lcidPair.Item1, _parentScriptEngine.DevelopmentLCID, StringComparison.OrdinalIgnoreCase) == 0) {
                                                //Wert nur anzeigen wenn der DevelopmentLCID angegeben ist
                                                drAlarm[strFreeParameterName] = drFPOutputFilter[0][lcidPair.Item1] == DBNull.Value ? DBNull.Value :
                                                    FreeParameterConverter.ConvertValue(fpType, (byte[])drFPOutputFilter[0][lcidPair.Item1]);
                                                freeParameterLocalizable.AddValue(lcidPair.Item2, drFPOutputFilter[0][lcidPair.Item1] == DBNull.Value ? DBNull.Value :
                                                    FreeParameterConverter.ConvertValue(fpType, (byte[])drFPOutputFilter[0][lcidPair.Item1]));
                                            } else {
                                                freeParameterLocalizable.AddValue(lcidPair.Item2, drFPOutputFilter[0][lcidPair.Item1] == DBNull.Value ? DBNull.Value :
                                                    FreeParameterConverter.ConvertValue(fpType, (byte[])drFPOutputFilter[0][lcidPair.Item1]));
                                            }
                                        }
                                    } else {
                                        //Für alle FreeParameter auch die Liste mit den leeren Werten für die einzelnen Lokalisierungen anlegen
                                        foreach (var lcidPair in _parentScriptEngine.FreeParametersLanguages) {
                                            // Without an output, every language gets DBNull. All
                                            // lists therefore have the same shape whether or not
                                            // values are stored.
                                            freeParameterLocalizable.AddValue(lcidPair.Item2, DBNull.Value);
                                        }
                                    }
                                }
                            }

                            //Auswahllisten im Configurationdatabase setzen
                            configuration["ClassID"].EnumerationValues = this.GetAlarmClassesEnumeration();
                            // These two getters also fill dicBitBlockTypes and dicValueTypes,
                            // which the type loop below reads. They must stay before that loop.
                            configuration.AddInvisibleConfigurationEntry("BitBlockTypeNames").EnumerationValues = this.GetBitBlockTypesEnumeration();
                            configuration.AddInvisibleConfigurationEntry("ValueTypeNames").EnumerationValues = this.GetValueTypesEnumeration();
                        }
                    }

                    outValue.Configuration = configuration;
                    this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, outValue, true);
                    this._parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), outValue);

                    outValue.Functions = EditFunctions.Append | EditFunctions.Properties | EditFunctions.Sorting | EditFunctions.Delete;
                    outValue.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmDataRowObject";
                    outValue.Symbol = "AlarmGroup";
                    outValue.Caption = this._resTexts.GetText("Messages.Caption");
                    outValue.CaptionItems = this._resTexts.GetText("Message.Caption");
                    outValue.CreateAddRowService(this._resTexts.GetText("Message.New"), "Name");

                    // Sets each row's displayed type. A DBNull AlarmTypeID gives a bit alarm. An
                    // ID among the value types gives AType "Numeric" with that type's name, and
                    // one among the bit-block types gives "BitBlock". An ID in neither map keeps
                    // the defaults of the added columns. The final AcceptChanges keeps these
                    // computed values from counting as edits.
                    foreach (DataRow alarmRow in outValue.Rows) {
                        if (alarmRow["AlarmTypeID"] == DBNull.Value) {
                            alarmRow["Type"] = AlarmEditorTable.GetAlarmType("Bit", string.Empty);
                        } else {
                            // ValueAlarm
                            if (dicValueTypes.ContainsKey((int)alarmRow["AlarmTypeID"])) {
                                alarmRow["AType"] = "Numeric";
                                alarmRow["TypeName"] = this.dicValueTypes[(int)alarmRow["AlarmTypeID"]];
                                alarmRow["Type"] = AlarmEditorTable.GetAlarmType((string)alarmRow["AType"], (string)alarmRow["TypeName"]);
                            }
                            // BitblockAlarm
                            else if (dicBitBlockTypes.ContainsKey((int)alarmRow["AlarmTypeID"])) {
                                alarmRow["AType"] = "BitBlock";
                                alarmRow["TypeName"] = this.dicBitBlockTypes[(int)alarmRow["AlarmTypeID"]];
                                alarmRow["Type"] = AlarmEditorTable.GetAlarmType((string)alarmRow["AType"], (string)alarmRow["TypeName"]);
                            }
                        }
                    }
                }
                break;

            // Values of one value type: TalaTypeValues rows whose ParentID is the type's ID. Here
            // LowActive is a hidden entry, while the bit-block branch shows it.
            case NodeTypes.ValueAlarm:
                {
                    // Spalten für Meldungen erstellen
                    LocalizedTextsSQL_Helper helperTxt = this._parentScriptEngine.GetLocalizedTextsSQL_Helper();
                    string sSQL = "SELECT TalaTypeValues.*, " + helperTxt.GetSQLGet() + " , TidxTexts.ParamNames "
                        + " FROM TalaTypeValues INNER JOIN TidxTexts ON TalaTypeValues.TextID = TidxTexts.ID "
                        + " WHERE TalaTypeValues.ParentID = @GroupID ORDER BY TalaTypeValues.ID";
                    string[] commands = {
                            "DATAREADER | " + sSQL + " | @Data | @DataStructure"
                        };
                    this._parentScriptEngine.SetParameterValue("@GroupID", node.DBParameters["ID"].Value);
                    this._parentScriptEngine.Command(commands);
                    outValue = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
                    outValue.Columns["Name"].Unique = true;
                    outValue.Columns["TextID"].DefaultValue = 0;
                    outValue.Columns["ParamNames"].DefaultValue = "";
                    outValue.Columns["Comment"].DefaultValue = "";
                    outValue.Columns["ClassID"].DefaultValue = 2;
                    outValue.Columns["Priority"].DefaultValue = 0;
                    outValue.Columns["LowActive"].DefaultValue = false;
                    outValue.Columns["VarState"].DefaultValue = "";
                    outValue.Columns["VarStateBitNo"].DefaultValue = 0;
                    outValue.Columns["VarAck"].DefaultValue = "";
                    outValue.Columns["VarAckBitno"].DefaultValue = 0;
                    outValue.Columns["Parameter1"].DefaultValue = "";
                    outValue.Columns["Parameter2"].DefaultValue = 0;
                    outValue.Columns["Enabled"].DefaultValue = true;
                    outValue.Columns["LanguageText"].DefaultValue = "";
                    outValue.Columns["Value"].DefaultValue = 0;

                    ConfigurationDictionary configuration = new ConfigurationDictionary(this._resTexts);
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configuration.AddInvisibleConfigurationEntry("ID");
                    configuration.AddInvisibleConfigurationEntry("ParentID");
                    configuration.AddInvisibleConfigurationEntry("ParamNames", "Message.Column.ParamNames");
                    configuration.AddInvisibleConfigurationEntry("TextID");
                    ConfigurationEntry columnEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.Text, "Message.Column.Name");
                    columnEntry.FrozenColumnIndex = 1;
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);
                    columnEntry = configuration.AddVisibleConfigurationEntry("ClassID", FieldType.Enum, "Message.Column.ClassID");
                    columnEntry = configuration.AddVisibleConfigurationEntry("Priority", FieldType.Integer, "Message.Column.Priority");
                    columnEntry = configuration.AddVisibleConfigurationEntry("Comment", FieldType.Text, "Message.Column.Comment");
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);
                    columnEntry = configuration.AddVisibleConfigurationEntry("VarState", FieldType.PdbSimpleItemSelection, "Message.Column.VarState");
                    columnEntry.BitNumberColumn = "VarStateBitNo";
                    columnEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, columnEntry.ClipboardName);
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);
                    columnEntry = configuration.AddVisibleConfigurationEntry("VarStateBitNo", FieldType.Integer, "Message.Column.VarStateBitNo");
                    columnEntry = configuration.AddVisibleConfigurationEntry("VarAck", FieldType.PdbSimpleItemSelection, "Message.Column.VarAck");
                    columnEntry.BitNumberColumn = "VarAckBitno";
                    columnEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, columnEntry.ClipboardName);
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);
                    columnEntry = configuration.AddVisibleConfigurationEntry("VarAckBitno", FieldType.Integer, "Message.Column.VarAckBitno");
                    columnEntry = configuration.AddVisibleConfigurationEntry("Parameter1", FieldType.PdbTextWithItemSelection, "Message.Column.Parameter1");
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);
                    columnEntry = configuration.AddVisibleConfigurationEntry("Parameter2", FieldType.Integer, "Message.Column.Parameter2");
                    columnEntry = configuration.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "Message.Column.Enabled");
                    columnEntry = configuration.AddVisibleConfigurationEntry("Value", FieldType.Integer, "ValueAlarm.Column.Value");
                    columnEntry = configuration.AddInvisibleConfigurationEntry("LowActive");
                    helperTxt.SetConfigurationEntries(outValue, configuration, this._parentScriptEngine.GetTextMaxlengthInvalidInputs(),"Message.Column.TextID");

                    configuration["ClassID"].EnumerationValues = this.GetAlarmClassesEnumeration();
                    outValue.Configuration = configuration;
                    this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, outValue, true);
                    this._parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), outValue);

                    outValue.Functions = EditFunctions.Append | EditFunctions.Properties | EditFunctions.Sorting | EditFunctions.Delete;
                    outValue.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ValueAlarmDataRowObject";
                    outValue.Symbol = "AlarmTypeValue Value";
                    outValue.Caption = this._resTexts.GetText("ValueAlarms.Caption");
                    outValue.CaptionItems = this._resTexts.GetText("ValueAlarm.Caption");
                    outValue.CreateAddRowService(this._resTexts.GetText("ValueAlarm.New"), "Name");
                    break;
                }

            // Same table and query as the value branch. Only the labels differ: Value is captioned
            // as a bit number, and LowActive is visible.
            case NodeTypes.BitblockAlarm:
                {
                    // Spalten für Meldungen erstellen
                    LocalizedTextsSQL_Helper helperTxt = this._parentScriptEngine.GetLocalizedTextsSQL_Helper();
                    string sSQL = "SELECT TalaTypeValues.*, " + helperTxt.GetSQLGet() + " , TidxTexts.ParamNames "
                        + " FROM TalaTypeValues INNER JOIN TidxTexts ON TalaTypeValues.TextID = TidxTexts.ID "
                        + " WHERE TalaTypeValues.ParentID = @GroupID ORDER BY TalaTypeValues.ID";
                    string[] commands = {
                            "DATAREADER | " + sSQL + " | @Data | @DataStructure"
                        };
                    this._parentScriptEngine.SetParameterValue("@GroupID", node.DBParameters["ID"].Value);
                    this._parentScriptEngine.Command(commands);
                    outValue = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
                    outValue.Columns["Name"].Unique = true;
                    outValue.Columns["TextID"].DefaultValue = 0;
                    outValue.Columns["ParamNames"].DefaultValue = "";
                    outValue.Columns["Comment"].DefaultValue = "";
                    outValue.Columns["ClassID"].DefaultValue = 2;
                    outValue.Columns["Priority"].DefaultValue = 0;
                    outValue.Columns["LowActive"].DefaultValue = false;
                    outValue.Columns["VarState"].DefaultValue = "";
                    outValue.Columns["VarStateBitNo"].DefaultValue = 0;
                    outValue.Columns["VarAck"].DefaultValue = "";
                    outValue.Columns["VarAckBitno"].DefaultValue = 0;
                    outValue.Columns["Parameter1"].DefaultValue = "";
                    outValue.Columns["Parameter2"].DefaultValue = 0;
                    outValue.Columns["Enabled"].DefaultValue = true;
                    outValue.Columns["LanguageText"].DefaultValue = "";
                    outValue.Columns["Value"].DefaultValue = 0;

                    ConfigurationDictionary configuration = new ConfigurationDictionary(this._resTexts);
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configuration.AddInvisibleConfigurationEntry("ID");
                    configuration.AddInvisibleConfigurationEntry("ParentID");
                    configuration.AddInvisibleConfigurationEntry("ParamNames", "Message.Column.ParamNames");
                    configuration.AddInvisibleConfigurationEntry("TextID");
                    ConfigurationEntry columnEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.Text, "Message.Column.Name");
                    columnEntry.FrozenColumnIndex = 1;
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);
                    columnEntry = configuration.AddVisibleConfigurationEntry("ClassID", FieldType.Enum, "Message.Column.ClassID");
                    columnEntry = configuration.AddVisibleConfigurationEntry("Priority", FieldType.Integer, "Message.Column.Priority");
                    columnEntry = configuration.AddVisibleConfigurationEntry("Comment", FieldType.Text, "Message.Column.Comment");
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);
                    columnEntry = configuration.AddVisibleConfigurationEntry("VarState", FieldType.PdbSimpleItemSelection, "Message.Column.VarState");
                    columnEntry.BitNumberColumn = "VarStateBitNo";
                    columnEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, columnEntry.ClipboardName);
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);
                    columnEntry = configuration.AddVisibleConfigurationEntry("VarStateBitNo", FieldType.Integer, "Message.Column.VarStateBitNo");
                    columnEntry = configuration.AddVisibleConfigurationEntry("VarAck", FieldType.PdbSimpleItemSelection, "Message.Column.VarAck");
                    columnEntry.BitNumberColumn = "VarAckBitno";
                    columnEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, columnEntry.ClipboardName);
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);
                    columnEntry = configuration.AddVisibleConfigurationEntry("VarAckBitno", FieldType.Integer, "Message.Column.VarAckBitno");
                    columnEntry = configuration.AddVisibleConfigurationEntry("Parameter1", FieldType.PdbTextWithItemSelection, "Message.Column.Parameter1");
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, columnEntry.ClipboardName, -1);
                    columnEntry = configuration.AddVisibleConfigurationEntry("Parameter2", FieldType.Integer, "Message.Column.Parameter2");
                    columnEntry = configuration.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "Message.Column.Enabled");
                    columnEntry = configuration.AddVisibleConfigurationEntry("Value", FieldType.Integer, "BitBlockAlarm.Column.BitNo");
                    columnEntry = configuration.AddVisibleConfigurationEntry("LowActive", FieldType.Boolean, "Message.Column.LowActive");
                    helperTxt.SetConfigurationEntries(outValue, configuration, this._parentScriptEngine.GetTextMaxlengthInvalidInputs(), "Message.Column.TextID");

                    configuration["ClassID"].EnumerationValues = this.GetAlarmClassesEnumeration();
                    outValue.Configuration = configuration;
                    this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, outValue, true);
                    this._parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), outValue);

                    outValue.Functions = EditFunctions.Append | EditFunctions.Properties | EditFunctions.Sorting | EditFunctions.Delete;
                    outValue.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.BitBlockAlarmDataRowObject";
                    outValue.Symbol = "AlarmTypeBitBlock Bit";
                    outValue.Caption = this._resTexts.GetText("BitBlockAlarms.Caption");
                    outValue.CaptionItems = this._resTexts.GetText("BitBlockAlarm.Caption");
                    outValue.CreateAddRowService(this._resTexts.GetText("BitBlockAlarm.New"), "Name");
                    break;
                }
            default:
                break;
        }

        // Accepting here makes every loaded row and every computed value Unchanged, so GetChanges
        // in SetElements returns only what the user did.
        if (outValue != null)
            outValue.AcceptChanges();

        if (outValue != null) {
            outValue.ParentNode = node;
        }
        return outValue;
    }

    /// <summary>
    /// Reads TalaTypes on demand and keeps only rows of Type BitblockAlarm, sorted by name, both as
    /// an enumeration and as an ID-to-name map. It reads again when either cache is null. Calling
    /// it resets the script engine, which discards any parameter not yet read.
    /// </summary>
    private EnumerationValueCollection GetBitBlockTypesEnumeration()
    {
        if ((this.bitBlockTypesEnumeration == null) || (this.dicBitBlockTypes == null)) {
            this._parentScriptEngine.Reset();
            string[] commands = {
                "DATAREADER | SELECT Name, ID, Type FROM TalaTypes | @TalaTypesData "
            };
            this._parentScriptEngine.Command(commands);

            this.bitBlockTypesEnumeration = new EnumerationValueCollection();
            this.dicBitBlockTypes = new Dictionary<int, string>();
            using (DataTable dataAlarmTypes = (DataTable)this._parentScriptEngine.GetParameterValue("@TalaTypesData")) {
                using (DataView dataViewByName = new DataView(dataAlarmTypes)) {
                    dataViewByName.Sort = "Name";
                    for (int i = 0; i < dataViewByName.Count; ++i) {
                        DataRowView rowAlarmTypeView = dataViewByName[i];
                        if (((AlarmTypes)rowAlarmTypeView["Type"]) == AlarmTypes.BitblockAlarm) {
                            this.bitBlockTypesEnumeration.Add(new EnumerationValue((int)rowAlarmTypeView["ID"], rowAlarmTypeView["Name"]));
                            this.dicBitBlockTypes.Add((int)rowAlarmTypeView["ID"], (string)rowAlarmTypeView["Name"]);
                        }
                    }
                }
            }
        }

        return this.bitBlockTypesEnumeration;
    }

    /// <summary>
    /// Same pattern as GetBitBlockTypesEnumeration, filtered to ValueAlarm rows. It fills
    /// dicValueTypes and valueTypesEnumeration.
    /// </summary>
    private EnumerationValueCollection GetValueTypesEnumeration()
    {
        if ((this.valueTypesEnumeration == null) || (this.dicValueTypes == null)) {
            this._parentScriptEngine.Reset();
            string[] commands = {
                "DATAREADER | SELECT Name, ID, Type FROM TalaTypes | @TalaTypesData "
            };
            this._parentScriptEngine.Command(commands);

            this.dicValueTypes = new Dictionary<int, string>();
            this.valueTypesEnumeration = new EnumerationValueCollection();
            using (DataTable dataAlarmTypes = (DataTable)this._parentScriptEngine.GetParameterValue("@TalaTypesData")) {
                using (DataView dataViewByName = new DataView(dataAlarmTypes)) {
                    dataViewByName.Sort = "Name";
                    for (int i = 0; i < dataViewByName.Count; ++i) {
                        DataRowView rowAlarmTypeView = dataViewByName[i];
                        if (((AlarmTypes)rowAlarmTypeView["Type"]) == AlarmTypes.ValueAlarm) {
                            this.valueTypesEnumeration.Add(new EnumerationValue((int)rowAlarmTypeView["ID"], rowAlarmTypeView["Name"]));
                            this.dicValueTypes.Add((int)rowAlarmTypeView["ID"], (string)rowAlarmTypeView["Name"]);
                        }
                    }
                }
            }
        }

        return this.valueTypesEnumeration;
    }

    /// <summary>
    /// All alarm classes sorted by name, read only while the cache is null.
    /// SetAlarmClassesEnumurationDirty clears it after SetElements saves the classes.
    /// </summary>
    private EnumerationValueCollection GetAlarmClassesEnumeration()
    {
        if (this.alarmClassesEnumeration == null) {
            this._parentScriptEngine.Reset();
            string[] commands = {
                "DATAREADER | SELECT Name, ID FROM TalaMessageClasses | @MessageClassData "
            };

            this._parentScriptEngine.Command(commands);

            this.alarmClassesEnumeration = new EnumerationValueCollection();
            using (DataTable dataAlarmClasses = (DataTable)this._parentScriptEngine.GetParameterValue("@MessageClassData")) {
                using (DataView dataViewByName = new DataView(dataAlarmClasses)) {
                    dataViewByName.Sort = "Name";
                    for (int i = 0; i < dataViewByName.Count; ++i) {
                        DataRowView rowAlarmClassView = dataViewByName[i];
                        this.alarmClassesEnumeration.Add(new EnumerationValue((int)rowAlarmClassView["ID"], rowAlarmClassView["Name"]));
                    }
                }
            }
        }

        return this.alarmClassesEnumeration;
    }

    /// <summary>
    /// Clears only the two enumerations. Each getter tests its enumeration or its map for null, so
    /// both are rebuilt on the next call.
    /// </summary>
    private void SetAlarmTypesEnumurationDirty()
    {
        this.valueTypesEnumeration = null;
        this.bitBlockTypesEnumeration = null;
    }

    /// <summary>
    /// Makes GetAlarmClassesEnumeration read the classes again on its next call.
    /// </summary>
    private void SetAlarmClassesEnumurationDirty()
    {
        this.alarmClassesEnumeration = null;
    }

    /// <summary>
    /// Routes a saved child grid by node type: group grids and type grids each go to their own
    /// handler. A null table or any other node type does nothing beyond the reset.
    /// </summary>
    protected override void SetSubGroups(Node node, EditorTable groups)
    {
        _parentScriptEngine.Reset();

        if (groups != null) {
            switch (node.NodeType) {
                case NodeTypes.AlarmGroup:
                case NodeTypes.AlarmGroups:
                    this.SetAlarmGroupsDataTable(node, groups);
                    break;

                case NodeTypes.AlarmTypesValue:
                case NodeTypes.AlarmTypesBitBlock:
                    this.SetAlarmTypesDataTable(node, groups);
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Existing child groups are found with the "AlarmGroup" prefix plus ID. New ones are added
    /// under the grid's own node.
    /// </summary>
    private void SetAlarmGroupsDataTable(Node node, EditorTable groups)
    {
        AlarmSystem.RemoveNodeDelegate removeNodeDelegate = new RemoveNodeDelegate(this.RemoveAlarmGroup);
        this.SetSubGroupsDataTableCore(node, groups, node.Key, "AlarmGroup", removeNodeDelegate);
    }

    private void SetAlarmTypesDataTable(Node node, EditorTable groups)
    {
        AlarmSystem.RemoveNodeDelegate removeNodeDelegate = new RemoveNodeDelegate(this.RemoveAlarmType);
        // New types are added under the folder key. Existing ones are found by "ValueAlarmType" or
        // "BitBlockAlarmType" plus ID, the keys made in InitializeGroups and AddNode.
        string parentKey = (node.NodeType == NodeTypes.AlarmTypesValue) ? "ValueAlarmTypes" : "BitBlockAlarmTypes";
        string baseKeyName = (node.NodeType == NodeTypes.AlarmTypesValue) ? "ValueAlarmType" : "BitBlockAlarmType";

        this.SetSubGroupsDataTableCore(node, groups, parentKey, baseKeyName, removeNodeDelegate);
    }

    /// <summary>
    /// Applies a grid's changes row by row through the single-node methods, so database writes,
    /// tree updates and language nodes follow the same path as single edits. A deleted row removes
    /// its node and raises the event. A modified row is copied into a fresh GetParameter table and
    /// saved with SetParameter. An added row first gets a record and a node from AddNode, then is
    /// saved the same way. The grid is accepted at the end.
    /// </summary>
    private void SetSubGroupsDataTableCore(Node node, EditorTable groups, string parentKey, string baseKeyName, RemoveNodeDelegate remNodeDele)
    {
        if (groups != null) {
            this._parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, groups);
            this._parentScriptEngine.SetPlugInDataTableSourceProjects(groups);
            // GetChanges returns a copy that holds only the changed rows, or null when nothing
            // changed. IDs written back below go into the original table, not into this copy.
            DataTable dtChangesAlarm = groups.GetChanges();
            if (dtChangesAlarm != null) {
                foreach (DataRow drGroups in dtChangesAlarm.Rows) {
                    switch (drGroups.RowState) {
                        case DataRowState.Deleted:
                            // A deleted row's ID can only be read from its original version.
                            Node deletedNode = this._systemRoot.FlatNodes[baseKeyName + drGroups["ID", DataRowVersion.Original]];
                            remNodeDele(deletedNode, true);
                            break;
                        case DataRowState.Modified:
                            {
                                Node modifiedNode = this._systemRoot.FlatNodes[baseKeyName + drGroups["ID"]];
                                EditorTable parameters = this.GetParameter(modifiedNode);
                                var row = parameters.Rows[0];
                                // A column is copied when the property table has no entry for it,
                                // or its entry is visible or has a clipboard name, or it is
                                // ParamNames or PlugInOptions. Every other column keeps the value
                                // GetParameter loaded.
                                foreach (DataColumn column in dtChangesAlarm.Columns) {
                                    var columnName = column.ColumnName;
                                    var conEntry = parameters.Configuration[columnName];
                                    if ((conEntry == null) || conEntry.Visible || (columnName == "ParamNames") || (conEntry.ClipboardName != null) || (columnName == "PlugInOptions")) {
                                        row[columnName] = drGroups[column];
                                    }
                                }
                                SetParameter(modifiedNode, parameters);
                                OnAfterNodeUpdated(new NodeEventArgs(SystemType, modifiedNode.Key));
                                break;
                            }
                        case DataRowState.Added:
                            {
                                // AddNode inserts a record with a generated name and returns the
                                // node. It returns null when the script fails, and then the row is
                                // skipped.
                                Node newNode = this.AddNode(parentKey);
                                if (newNode != null) {
                                    EditorTable parameters = this.GetParameter(newNode);
                                    DataRow row = parameters.Rows[0];
                                    foreach (DataColumn column in dtChangesAlarm.Columns) {
                                        var columnName = column.ColumnName;
                                        var conEntry = parameters.Configuration[columnName];
                                        // The grid row gets the new database ID. It is found
                                        // through the table's primary key using its UniqueDataRow
                                        // value, so later saves of this grid reach the new record.
                                        if (columnName == "ID") {
                                            // Eindeutigen Datenbankmanipulierten Wert zurückschreiben
                                            int uniqueDataRow = (int)drGroups["UniqueDataRow"];
                                            groups.Rows.Find(uniqueDataRow)["ID"] = row["ID"];
                                        }
                                        if ((conEntry == null) || conEntry.Visible || (columnName == "ParamNames") || (conEntry.ClipboardName != null) || (columnName == "PlugInOptions")) {
                                            row[columnName] = drGroups[column];
                                        }
                                    }
                                    SetParameter(newNode, parameters);
                                    OnAfterNodeAdded(new NodeEventArgs(SystemType, newNode.Key));
                                }
                                break;
                            }
                    }
                }
            }
            // Accepting makes the grid match what was just written, so the same edits are not
            // applied twice.
            groups.AcceptChanges();
        }
    }

    /// <summary>
    /// Shortcut that starts from a new dictionary.
    /// </summary>
    private DBParameterDictionary CreateDBParameters(DataRow dataRow, params string[] excludedFields)
    {
        return this.CreateDBParameters(null, dataRow, excludedFields);
    }

    /// <summary>
    /// Creates a collection of parameters from passed data row. Field names are used as names for parameters; values are used as parameter's values.
    /// Fields that are in string array are ignored.
    /// </summary>
    private DBParameterDictionary CreateDBParameters(DBParameterDictionary parameters, DataRow dataRow, params string[] excludedFields)
    {
        // new instance or instance passed as parameter itself
        if (parameters == null) {
            parameters = new DBParameterDictionary();
        }

        // iterate all fields
        foreach (DataColumn column in dataRow.Table.Columns) {
            // check if excluded
            bool add = true;
            // An excluded field must match the column name exactly, case included.
            foreach (string excludedField in excludedFields) {
                if (column.ColumnName == excludedField) {
                    add = false;
                    break;
                }
            }

            // add field to 
            if (add) {
                // The indexer replaces a parameter of the same name in a passed dictionary rather
                // than throwing.
                parameters[column.ColumnName] = new DBParameter(dataRow[column]);
            }
        }

        // configuration
        return parameters;
    }

    /// <summary>
    /// Saves an item grid. Messages are written to TalaMessages with one TidxTexts row each,
    /// followed by their TalaMessageOutput rows when free parameters changed. Alarm classes are
    /// written with a text group and five texts each, and system classes are protected. Type values
    /// are written to TalaTypeValues with one text each. Each branch puts per-state scripts into a
    /// ScriptDataTable and runs them with READSCHEMA followed by DATAPAGESCRIPT.
    /// </summary>
    protected override void SetElements(Node node, EditorTable elements)
    {
        this._parentScriptEngine.Reset();

        if (node != null && elements != null) {
            switch (node.NodeType) {
                case NodeTypes.AlarmGroup:
                    {
                    LocalizedTextsSQL_Helper localHelper = this._parentScriptEngine.GetLocalizedTextsSQL_Helper();
                    this._parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);
                    this._parentScriptEngine.SetPlugInDataTableSourceProjects(elements);
                    // The change copy is taken before the messages are saved. New message IDs are
                    // written into elements, not into this copy, which is why the output pass
                    // looks them up in elements.
                    DataTable dtChangesAlarm2 = elements.GetChanges();

                    ScriptDataTable opScripts = new ScriptDataTable();
                    var sHelperSQLInsert = localHelper.GetSQL_Insert();
                    // For each new message: insert it with ParentID = @ParentID and put its new ID
                    // on the row. Then find the group's text group (Type -1, Parameter = group
                    // ID), insert a text named "Ala" plus the name, and store its ID in TextID
                    // both in the table and on the row.
                    opScripts.ScriptAddNew = new string[]{
                            "INSERTROW | TalaMessages | @Schema | @ID | ID | ParentID | @ParentID ",
                            "SETROWVALUE | ID | @ID ",
                            "SQLScalar | SELECT ID FROM TidxGroups WHERE Type = -1 AND [Parameter] = @ParentID | @TextGroupID ",
                            "SQL | INSERT INTO TidxTexts ( ParentID, Name, " + sHelperSQLInsert.Item1 + ", ParamNames, PlugInOptions ) VALUES ( @TextGroupID ,'Ala' & '$Name' , " + sHelperSQLInsert.Item2 + " , '$ParamNames', '$PlugInOptions' ) | @NewTextID ",
                            "SQL | UPDATE TalaMessages SET TextID = @NewTextID WHERE TalaMessages.ID = @ID ",
                            "SETROWVALUE | TextID | @NewTextID "
                    };
                    opScripts.ScriptUpdate = new string[]{
                            "UPDATEROW | TalaMessages | @Schema | ID | ParentID | @ParentID | ID = $ID",
                            "SQL | Update TidxTexts SET TidxTexts.Name = 'Ala' &  '$Name' , " + localHelper.GetSQL_Update() + " , TidxTexts.ParamNames = '$ParamNames', TidxTexts.PlugInOptions = '$PlugInOptions' WHERE ID = $TextID "
                    };
                    // Deleting a message also deletes its text.
                    opScripts.ScriptDelete = new string[]{
                            "DELETEROW | TalaMessages | ID = $ID ",
                            "SQL | DELETE * FROM TidxTexts WHERE ID = $TextID | Null-Transact"
                    };
                    opScripts.Table = elements;

                    this._parentScriptEngine.SetParameterValue("@ParentID", node.DBParameters["ID"].Value);
                    this._parentScriptEngine.SetParameterValue("@DataPage", opScripts);
                    var lstFreeParameterConfigEntries = new List<FreeParameterConfigurationEntry>(elements.Configuration.Values.OfType<FreeParameterConfigurationEntry>());
                    // The messages are saved in both branches. The output pass runs only when
                    // free-parameter columns exist, something changed, and
                    // IsAnyFreeParameterChanged finds an added or deleted message or a changed
                    // value.
                    if (lstFreeParameterConfigEntries.Count == 0 || dtChangesAlarm2 == null || !this.IsAnyFreeParameterChanged(dtChangesAlarm2, lstFreeParameterConfigEntries)) {
                        // Keine Änderungen am FreeParameter: nur die Meldungen speichern
                        this._parentScriptEngine.Command(new string[] {
                            "READSCHEMA | Select * FROM TalaMessages WHERE ID = 0 | @Schema ",
                            "DATAPAGESCRIPT | @DataPage"
                        });
                    } else {
                        // Änderungen an den FreeParametern: zuerst die Meldungen speichern
                        this._parentScriptEngine.Command(new string[] {
                            "READSCHEMA | Select * FROM TalaMessages WHERE ID = 0 | @Schema ",
                            "DATAPAGESCRIPT | @DataPage"
                        });

                        //FreeParameter sind an eine Meldung und an einen Channel gekoppelt
                        using (var dtOutPutFreeparameterEditorTable = this.GetTalaMessageOutput(dtChangesAlarm2)) {
                            // Built when the first deleted message is met and reused for later
                            // ones. It maps each message ID to its output rows.
                            Dictionary<int, List<DataRow>> dictAlarmOutputs = null;

                            // Sorting by ParentID and then ChannelID lets Find take a two-part
                            // key: message ID and channel ID.
                            var dvOutput = new DataView(dtOutPutFreeparameterEditorTable);
                            dvOutput.Sort = "ParentID, ChannelID";

                            // The output table holds rows only for modified and deleted messages
                            // (see GetTalaMessageOutput). An added message never finds one and
                            // goes down the path that creates the row.
                            foreach (DataRow drAlarmsChanges in dtChangesAlarm2.Rows) {
                                int alarmChangesID;
                                switch (drAlarmsChanges.RowState) {
                                    case DataRowState.Deleted:
                                        //auch alle Ausgaben zu diesem Alarm löschen
                                        if (dictAlarmOutputs == null) {
                                            dictAlarmOutputs = new Dictionary<int, List<DataRow>>();
                                            foreach (DataRow drOutput in dtOutPutFreeparameterEditorTable.Rows) {
                                                int parentID = (int)drOutput["ParentID"];
                                                if (!dictAlarmOutputs.ContainsKey(parentID)) {
                                                    dictAlarmOutputs.Add(parentID, new List<DataRow>());
                                                }
                                                dictAlarmOutputs[parentID].Add(drOutput);
                                            }
                                        }

                                        // Every output of the deleted message is marked for
                                        // deletion. Message 7 with outputs on channels 1 and 3
                                        // loses both.
                                        alarmChangesID = (int)drAlarmsChanges["ID", DataRowVersion.Original];
                                        if (dictAlarmOutputs.ContainsKey(alarmChangesID)) {
                                            foreach (DataRow drAlarmOutput in dictAlarmOutputs[alarmChangesID]) {
                                                drAlarmOutput.Delete();
                                            }
                                        }
                                        break;

                                    case DataRowState.Added:
                                    case DataRowState.Modified:
                                        // An added message's ID exists only in elements, where the
                                        // insert script wrote it, and is found there by
                                        // UniqueDataRow. If the row or its ID is missing, -1 is
                                        // used, and no stored output has that ParentID.
                                        if (drAlarmsChanges.RowState == DataRowState.Added) {
                                            var foundRowAdded = elements.Rows.Find(drAlarmsChanges["UniqueDataRow"]);
                                            if (foundRowAdded != null) {
                                                var alaWithIDAdded = foundRowAdded["ID"];
                                                alarmChangesID = (alaWithIDAdded != DBNull.Value) ? (int)alaWithIDAdded : (-1);
                                            } else {
                                                alarmChangesID = -1;
                                            }
                                        } else {
                                            alarmChangesID = (int)drAlarmsChanges["ID"];
                                        }
                                        var editorTableRowAlarmFreeParameterLocalizables = (drAlarmsChanges["AlarmFreeParameterLocalizables"] as List<AlarmFreeParameterLocalizable>);

                                        foreach (var fpConfigEntry in lstFreeParameterConfigEntries) {
                                            DataRow drFpOutput = null;

                                            //existiert ein datensatz für die beiden Schlüssel
                                            object[] keys = { alarmChangesID, fpConfigEntry.FreeParameter.ID };
                                            // Find returns -1 when no output exists for this
                                            // message and channel.
                                            int findIndex = dvOutput.Find(keys);
                                            if (findIndex == -1) {
                                                //lege einen neuen Datensatz an, - nur wenn der Wert zuvor nicht null, '' oder DBNull war.
                                                bool blnAddFreeParameterAllowed = !IsAddFreeParameterAllowed(drAlarmsChanges, fpConfigEntry, FreeParameterConverter.ToSystemType(fpConfigEntry.FreeParameter.DataType));
                                                if (blnAddFreeParameterAllowed && editorTableRowAlarmFreeParameterLocalizables != null) {
                                                    //existieren zu diesem Editor Row im Formular änderungen für den Freeparameter?
                                                    var editorTableRowOutputFreeParameterLocalizable = editorTableRowAlarmFreeParameterLocalizables.FirstOrDefault(x => x.Name == fpConfigEntry.Key);
                                                    if (editorTableRowOutputFreeParameterLocalizable != null && editorTableRowOutputFreeParameterLocalizable.IsChanged()) {
                                                        blnAddFreeParameterAllowed = false;
                                                    }
                                                }

                                                if (blnAddFreeParameterAllowed) {
                                                    continue;
                                                }

                                                drFpOutput = dtOutPutFreeparameterEditorTable.NewRow();
                                                drFpOutput["ParentID"] = alarmChangesID;
                                                drFpOutput["ChannelID"] = fpConfigEntry.FreeParameter.ID;
                                                dtOutPutFreeparameterEditorTable.Rows.Add(drFpOutput);
                                            } else {
                                                drFpOutput = dvOutput[findIndex].Row;
                                            }

                                            // A row already marked for deletion is not written.
                                            if (drFpOutput != null && drFpOutput.RowState != DataRowState.Deleted) {
                                                AlarmFreeParameterLocalizable localizable = editorTableRowAlarmFreeParameterLocalizables == null ? null : editorTableRowAlarmFreeParameterLocalizables.FirstOrDefault(x => x.Name == fpConfigEntry.Key);

                                                if (localizable != null) {
                                                    foreach (var localizableValue in localizable.Values) {
                                                        // Only languages that are still configured are
                                                        // written. For the development language, a changed
                                                        // localizable value is used first. Otherwise the
                                                        // grid cell is used when it was edited or the row is
                                                        // new, and the localizable value when it was not.
                                                        // Every other language takes its localizable value.
                                                        if (this._parentScriptEngine.FreeParametersLanguages.Any(x => x.Item1 == localizableValue.SLCID)) {
                                                            if (localizableValue.SLCID == this._parentScriptEngine.DevelopmentLCID) {
                                                                if (localizableValue.IsChanged()) {
                                                                    drFpOutput[localizableValue.SLCID] = FreeParameterConverter.ConvertValue(localizableValue.Value);
                                                                } else {
                                                                    drFpOutput[localizableValue.SLCID] = IsFreeParameterModified(drAlarmsChanges, fpConfigEntry) ?
                                                                        FreeParameterConverter.ConvertValue(drAlarmsChanges[fpConfigEntry.Key]) : FreeParameterConverter.ConvertValue(localizableValue.Value);
                                                                }
                                                            } else {
                                                                drFpOutput[localizableValue.SLCID] = FreeParameterConverter.ConvertValue(localizableValue.Value);
                                                            }
                                                        }
                                                    }
                                                } else {
                                                    //für den Developer LCID erfolgt der Eintrag vom Hauptformular
                                                    drFpOutput[this._parentScriptEngine.DevelopmentLCID] =
                                                        FreeParameterConverter.ConvertValue(drAlarmsChanges[fpConfigEntry.Key]);
                                                }

                                                // An output with no value in any column whose name
                                                // starts with "L" is deleted instead of being saved
                                                // empty. Clearing the only language that was set
                                                // therefore removes the record.
                                                if (!this.IsAnyFreeParameterSet(drFpOutput)) {
                                                    drFpOutput.Delete();
                                                }
                                            }
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }
                            if (dvOutput != null) {
                                dvOutput.Dispose();
                            }

                            //Data-Transfer
                            opScripts = new ScriptDataTable();
                            // A second ScriptDataTable writes the output table: it inserts new
                            // rows and updates and deletes others by ID.
                            opScripts.ScriptAddNew = new string[]{
                                        "INSERTROW | TalaMessageOutput | @Schema | @ID | ID |  |  "
                                    };
                            opScripts.ScriptUpdate = new string[]{
                                        "UPDATEROW | TalaMessageOutput | @Schema | ID |  |  | ID = $ID "
                                    };
                            opScripts.ScriptDelete = new string[]{
                                        "DELETEROW | TalaMessageOutput | ID = $ID "
                                    };
                            opScripts.Table = dtOutPutFreeparameterEditorTable;

                            this._parentScriptEngine.SetParameterValue("@DataPage", opScripts);
                            this._parentScriptEngine.Command(new string[] {
                                "READSCHEMA | Select * FROM TalaMessageOutput WHERE ID = 0 | @Schema ",
                                "DATAPAGESCRIPT | @DataPage"
                            });// Freeparameter setzen
                        }
                    }
                    break;
                    }

                case NodeTypes.AlarmClassNode:
                    {
                        this._parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);
                        this._parentScriptEngine.SetPlugInDataTableSourceProjects(elements);

                        // Collected before the system-class checks. That is why rows undone below
                        // must also be removed from its dictionaries.
                        UpdateLanguageAlarmClassesInfo updateLngAlmClsInfo = new UpdateLanguageAlarmClassesInfo(elements);
                        // System-Alarmklassen dürfen nicht umbenannt oder gelöscht werden
                        foreach (DataRow drAlarmClass in elements.Rows) {
                            // Renaming or deleting the classes named "Alarm" or "Systemalarm", in
                            // any case, is undone with RejectChanges, so neither change reaches
                            // the database. Undoing a rename reverts every other edit on that row
                            // too.
                            if ((DataRowState.Added & drAlarmClass.RowState) != 0 || (DataRowState.Modified & drAlarmClass.RowState) != 0) {
                                if (drAlarmClass.RowState == DataRowState.Modified) {
                                    string strNameOriginal = (string)drAlarmClass["Name", DataRowVersion.Original];
                                    string strName = (string)drAlarmClass["Name"];
                                    if (strNameOriginal != strName && IsSystemAlarmClasssName(strNameOriginal)) {
                                        drAlarmClass.RejectChanges();
                                        if (updateLngAlmClsInfo.RowsModified.ContainsKey(strNameOriginal))
                                            updateLngAlmClsInfo.RowsModified.Remove(strNameOriginal);
                                    }
                                }
                            } else {
                                if (drAlarmClass.RowState == DataRowState.Deleted) {
                                    string strName = (string)drAlarmClass["Name", DataRowVersion.Original];
                                    if (IsSystemAlarmClasssName(strName)) {
                                        drAlarmClass.RejectChanges();
                                        if (updateLngAlmClsInfo.RowsDeleted.ContainsKey(strName))
                                            updateLngAlmClsInfo.RowsDeleted.Remove(strName);
                                    }
                                }
                            }
                        }

                        LocalizedTextsSQL_Helper helperTxt = this._parentScriptEngine.GetLocalizedTextsSQL_Helper();
                        // Insert fragments for the main text (0) and the four sign texts (1 to 4).
                        // The update fragments below follow the same numbering.
                        Tuple<string, string> helperSQLInsert = helperTxt.GetSQLAlarmClassesInsert(0);
                        Tuple<string, string> helperSQLInsert1 = helperTxt.GetSQLAlarmClassesInsert(1);
                        Tuple<string, string> helperSQLInsert2 = helperTxt.GetSQLAlarmClassesInsert(2);
                        Tuple<string, string> helperSQLInsert3 = helperTxt.GetSQLAlarmClassesInsert(3);
                        Tuple<string, string> helperSQLInsert4 = helperTxt.GetSQLAlarmClassesInsert(4);
                        string helperSQLUpdate = helperTxt.GetSQLAlarmClassesUpdate(0);
                        string helperSQLUpdate1 = helperTxt.GetSQLAlarmClassesUpdate(1);
                        string helperSQLUpdate2 = helperTxt.GetSQLAlarmClassesUpdate(2);
                        string helperSQLUpdate3 = helperTxt.GetSQLAlarmClassesUpdate(3);
                        string helperSQLUpdate4 = helperTxt.GetSQLAlarmClassesUpdate(4);
                        var opScripts = new ScriptDataTable();
                        // A new class gets its own text group, Type -1, under the group with Type
                        // -10. It then gets four sign texts named "<Name> <sign label>" and one
                        // main text. Finally the five new text IDs are written into the class row,
                        // both in the database and on the grid row.
                        opScripts.ScriptAddNew = new string[] {
                            "INSERTROW | TalaMessageClasses | @Schema | @ID | ID | | ",
                            "SETROWVALUE | ID | @ID ",
                            "SQLScalar | SELECT ID FROM TidxGroups WHERE Type = -10 AND [Parameter] = 0 | @TextGroupParentID ",
                            "SQL | INSERT INTO TidxGroups ( ParentID, Name, Type, Parameter, PlugInOptions ) VALUES (@TextGroupParentID , '$Name' , -1 , 0 , '$PlugInOptions' ) | @NewTextGroupID ",
                            "SQL | INSERT INTO TidxTexts ( ParentID, Name, " + helperSQLInsert1.Item1 + " , PlugInOptions) VALUES ( @NewTextGroupID , '$Name " + _resTexts.GetText("MessageClass.TextName.Sign1") + "' , " + helperSQLInsert1.Item2 + " , '$PlugInOptions' ) | @NewTextSign1ID ",
                            "SQL | INSERT INTO TidxTexts ( ParentID, Name, " + helperSQLInsert2.Item1 + " , PlugInOptions) VALUES ( @NewTextGroupID , '$Name " + _resTexts.GetText("MessageClass.TextName.Sign2") + "' , " + helperSQLInsert2.Item2 + " , '$PlugInOptions' ) | @NewTextSign2ID ",
                            "SQL | INSERT INTO TidxTexts ( ParentID, Name, " + helperSQLInsert3.Item1 + " , PlugInOptions) VALUES ( @NewTextGroupID , '$Name " + _resTexts.GetText("MessageClass.TextName.Sign3") + "' , " + helperSQLInsert3.Item2 + " , '$PlugInOptions' ) | @NewTextSign3ID ",
                            "SQL | INSERT INTO TidxTexts ( ParentID, Name, " + helperSQLInsert4.Item1 + " , PlugInOptions) VALUES ( @NewTextGroupID , '$Name " + _resTexts.GetText("MessageClass.TextName.Sign4") + "' , " + helperSQLInsert4.Item2 + " , '$PlugInOptions' ) | @NewTextSign4ID ",
                            "SQL | INSERT INTO TidxTexts ( ParentID, Name, " + helperSQLInsert.Item1 + " , ParamNames, PlugInOptions) VALUES ( @NewTextGroupID , '" + _resTexts.GetText("MessageClass.TextName.Text") + "' , " + helperSQLInsert.Item2 + " , '$ParamNames', '$PlugInOptions' ) | @NewTextTextID ",
                            "SQL | UPDATE TalaMessageClasses SET Sign1 = @NewTextSign1ID , Sign2 = @NewTextSign2ID , Sign3 = @NewTextSign3ID , Sign4 = @NewTextSign4ID , TextID = @NewTextTextID WHERE ID = @ID ",
                            "SETROWVALUE | TextID | @NewTextTextID ",
                            "SETROWVALUE | Sign1 | @NewTextSign1ID ",
                            "SETROWVALUE | Sign2 | @NewTextSign2ID ",
                            "SETROWVALUE | Sign3 | @NewTextSign3ID ",
                            "SETROWVALUE | Sign4 | @NewTextSign4ID "
                        };
                        // An update renames the four sign texts and writes their localized values.
                        // It then updates the main text and renames the class's text group, which
                        // is found as the parent of Sign1.
                        opScripts.ScriptUpdate = new string[]{
                            "UPDATEROW | TalaMessageClasses | @Schema | ID |  |  | ID = $ID",
                            "SQL | Update TidxTexts SET TidxTexts.Name = '$Name " + _resTexts.GetText("MessageClass.TextName.Sign1") + "' WHERE ID = $Sign1 ",
                            "SQL | Update TidxTexts SET TidxTexts.Name = '$Name " + _resTexts.GetText("MessageClass.TextName.Sign2") + "' WHERE ID = $Sign2 ",
                            "SQL | Update TidxTexts SET TidxTexts.Name = '$Name " + _resTexts.GetText("MessageClass.TextName.Sign3") + "' WHERE ID = $Sign3 ",
                            "SQL | Update TidxTexts SET TidxTexts.Name = '$Name " + _resTexts.GetText("MessageClass.TextName.Sign4") + "' WHERE ID = $Sign4 ",
                            "SQL | Update TidxTexts SET " + helperSQLUpdate1 + " , PlugInOptions = '$PlugInOptions' WHERE ID = $Sign1 ",
                            "SQL | Update TidxTexts SET " + helperSQLUpdate2 + " , PlugInOptions = '$PlugInOptions' WHERE ID = $Sign2 ",
                            "SQL | Update TidxTexts SET " + helperSQLUpdate3 + " , PlugInOptions = '$PlugInOptions' WHERE ID = $Sign3 ",
                            "SQL | Update TidxTexts SET " + helperSQLUpdate4 + " , PlugInOptions = '$PlugInOptions' WHERE ID = $Sign4 ",
                            "SQL | Update TidxTexts SET " + helperSQLUpdate + " , ParamNames = '$ParamNames', PlugInOptions = '$PlugInOptions' WHERE ID = $TextID ",
                            "SQLScalar | SELECT ParentID FROM TidxTexts WHERE ID = $Sign1 | @TextGroupID ",
                            "SQL | Update TidxGroups SET TidxGroups.Name = '$Name', TidxGroups.PlugInOptions = '$PlugInOptions' WHERE ID = @TextGroupID "
                        };
                        // A delete finds the text group through Sign1 and removes its texts and
                        // the group before the class row. Messages that used the class are moved
                        // to ClassID 2.
                        opScripts.ScriptDelete = new string[]{
                            "SQLScalar | SELECT ParentID FROM TidxTexts WHERE ID = $Sign1 | @TextGroupID ",
                            "SQL | DELETE * FROM TidxTexts WHERE ParentID = @TextGroupID ",
                            "SQL | DELETE * FROM TidxGroups WHERE ID = @TextGroupID ",
                            "DELETEROW | TalaMessageClasses | ID = $ID ",
                            "SQL | UPDATE TalaMessages SET ClassID = 2 WHERE ClassID = $ID | NULL-Transact"
                        };
                        opScripts.Table = elements;

                        this._parentScriptEngine.SetParameterValue("@DataPage", opScripts);
                        this._parentScriptEngine.Command(new string[] {
                        "READSCHEMA | Select * FROM TalaMessageClasses WHERE ID = 0 | @Schema ",
                        "DATAPAGESCRIPT | @DataPage"
                    });

                        // Datenbank beinhaltet nun die aktuellen Alarmklassen 
                        this.UpdateLanguageAlarmClasses(updateLngAlmClsInfo);
                        // The cached class list is cleared after the language update, so ClassID
                        // pickers read it again.
                        this.SetAlarmClassesEnumurationDirty();
                        break;
                    }

                case NodeTypes.ValueAlarm:
                case NodeTypes.BitblockAlarm:
                    {
                        LocalizedTextsSQL_Helper helperTxt = this._parentScriptEngine.GetLocalizedTextsSQL_Helper();
                        var helperSQLInsert = helperTxt.GetSQL_Insert();
                        this._parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);
                        this._parentScriptEngine.SetPlugInDataTableSourceProjects(elements);

                        ScriptDataTable opScripts = new ScriptDataTable();
                        // Type values follow the message pattern: the TalaTypeValues table, text
                        // group Type -12, and text names prefixed "AlaTypeValue".
                        opScripts.ScriptAddNew = new string[]{
                            "INSERTROW | TalaTypeValues | @Schema | @ID | ID | ParentID | @ParentID ",
                            "SETROWVALUE | ID | @ID ",
                            "SQLScalar | SELECT ID FROM TidxGroups WHERE Type = -12 AND [Parameter] = @ParentID | @TextGroupID ",
                            "SQL | INSERT INTO TidxTexts ( ParentID, Name, " + helperSQLInsert.Item1 + " , ParamNames, PlugInOptions ) VALUES ( @TextGroupID ,'AlaTypeValue' & '$Name' , " + helperSQLInsert.Item2 + " , '$ParamNames', '$PlugInOptions' ) | @NewTextID ",
                            "SQL | UPDATE TalaTypeValues SET TextID = @NewTextID WHERE TalaTypeValues.ID = @ID ",
                            "SETROWVALUE | TextID | @NewTextID "
                    };
                        opScripts.ScriptUpdate = new string[]{
                            "UPDATEROW | TalaTypeValues | @Schema | ID | ParentID | @ParentID | ID = $ID",
                            "SQL | Update TidxTexts SET TidxTexts.Name = 'AlaTypeValue' &  '$Name' , " + helperTxt.GetSQL_Update() + " , TidxTexts.ParamNames = '$ParamNames', TidxTexts.PlugInOptions = '$PlugInOptions'  WHERE ID = $TextID "
                    };
                        opScripts.ScriptDelete = new string[]{
                            "DELETEROW | TalaTypeValues | ID = $ID ",
                            "SQL | DELETE * FROM TidxTexts WHERE ID = $TextID | Null-Transact"
                    };
                        opScripts.Table = elements;

                        this._parentScriptEngine.SetParameterValue("@ParentID", node.DBParameters["ID"].Value);
                        this._parentScriptEngine.SetParameterValue("@DataPage", opScripts);

                        this._parentScriptEngine.Command(new string[] {
                        "READSCHEMA | Select * FROM TalaTypeValues WHERE ID = 0 | @Schema ",
                        "DATAPAGESCRIPT | @DataPage"
                    });
                        break;
                    }
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Liest die vorhandenen Ausgaben (TalaMessageOutput) der geänderten und gelöschten Meldungen aus der Datenbank,
    /// sofern FreeParameter (TalaMessageChannels) vorhanden sind.
    /// </summary>
    /// <param name="messagesEditorTable"></param>
    /// <returns>DataTable mit den Ausgaben</returns>
    private EditorTable GetTalaMessageOutput(System.Data.DataTable messagesEditorTable)
    {
        // Channels are read directly through the engine's OleDbConnection, not through script
        // commands. With no channels the result is an empty table without columns.
        const string sqlCmdOutputChannels = "SELECT * FROM TalaMessageChannels";
        var dtOutputEditorTable = new EditorTable();
        var dtChannels = new EditorTable();

        using (var da = new OleDbDataAdapter(new OleDbCommand(sqlCmdOutputChannels, this._parentScriptEngine.OleDbConnection))) {
            da.Fill(dtChannels);
        }

        if (dtChannels.Rows.Count > 0) { //FreeParameter sind auch Voraussetzung hier..
            // This fill gives the output table its columns before any batch query runs.
            using (var da = new OleDbDataAdapter(new OleDbCommand("SELECT * FROM TalaMessageOutput WHERE ParentID=-1", this._parentScriptEngine.OleDbConnection))) {
                da.Fill(dtOutputEditorTable);
            }

            //Vorbereitung Abfragekomponente -vorhandene FreeParameter
            string sqlCurrAlarms = string.Empty;
            // Channel filter: channels 2 and 5 give "ChannelID=2 OR ChannelID=5".
            foreach (DataRow drChannel in dtChannels.Rows) {
                sqlCurrAlarms = string.IsNullOrEmpty(sqlCurrAlarms) ? string.Format("ChannelID={0}", (int)drChannel["ID"]) : sqlCurrAlarms + " OR " + string.Format("ChannelID={0}", (int)drChannel["ID"]);
            }

            var drFilterAlarms = new List<DataRow>();
            foreach (DataRow drMessagesFilter in messagesEditorTable.Rows) {
                // Only modified and deleted messages are queried, because added messages have no
                // stored outputs.
                if (drMessagesFilter.RowState == DataRowState.Deleted || drMessagesFilter.RowState == DataRowState.Modified) {
                    drFilterAlarms.Add(drMessagesFilter); //Filter für Änderungen, und Löschungen
                }
            }

            int maxDataRows = drFilterAlarms.Count;
            string sqlCMDOutputStream = string.Empty;
            const int dataRowsBatch = 250;
            int i = 0;

            foreach (DataRow drAlarmFilter in drFilterAlarms) {
                // A deleted row's ID comes from its original version.
                int alarmID = drAlarmFilter.RowState == DataRowState.Deleted ?
                    (int)drAlarmFilter["ID", DataRowVersion.Original] : (int)drAlarmFilter["ID"];
                sqlCMDOutputStream = sqlCMDOutputStream == string.Empty ? "SELECT * FROM TalaMessageOutput WHERE (" + sqlCurrAlarms + ") AND (ParentID=" + alarmID :
                    sqlCMDOutputStream + " OR ParentID=" + alarmID;

                //- Abfrage in Blöcken ausführen
                if (maxDataRows == 1 || (i != 0 && i % dataRowsBatch == 0 || i == maxDataRows - 1)) {
                    sqlCMDOutputStream = sqlCMDOutputStream + ")";
                    using (var da = new OleDbDataAdapter(new OleDbCommand(sqlCMDOutputStream, this._parentScriptEngine.OleDbConnection))) {
                        da.Fill(dtOutputEditorTable);
                    }
                    sqlCMDOutputStream = string.Empty;
                }
                i++;
            }
        }

        //keine Änderungen
        dtOutputEditorTable.AcceptChanges();
        // After AcceptChanges every loaded row is Unchanged, so once SetElements has edited the
        // table, the row states show exactly which outputs to insert, update or delete.
        return dtOutputEditorTable;
    }

    /// <summary>
    /// True when an added or modified output row has a non-DBNull value in a column whose name
    /// begins with "L". A null row, any other state, or only DBNull values give false.
    /// </summary>
    private bool IsAnyFreeParameterSet(DataRow dataRowFreeParmeters)
    {
        if (dataRowFreeParmeters != null) {
            if (dataRowFreeParmeters.RowState == DataRowState.Added || dataRowFreeParmeters.RowState == DataRowState.Modified) {
                foreach (DataColumn dataColumn in dataRowFreeParmeters.Table.Columns) {
                    if (dataColumn.ColumnName.StartsWith("L") && dataRowFreeParmeters[dataColumn.ColumnName] != DBNull.Value) {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Stops at the first message that needs the output pass. Any added or deleted row counts. So
    /// does a modified row whose localizable entry for a free-parameter column reports a change, or
    /// whose grid cell differs from its original value. An empty change table gives false.
    /// </summary>
    private bool IsAnyFreeParameterChanged(DataTable dtChanges, List<FreeParameterConfigurationEntry> freeParameterConfigurationEntry)
    {
        bool blnRowChanged = false;
        foreach (DataRow drAlarm in dtChanges.Rows) {
            switch (drAlarm.RowState) {
                case DataRowState.Added:
                    blnRowChanged = true;
                    break;
                case DataRowState.Deleted:
                    blnRowChanged = true;
                    break;
                case DataRowState.Modified:
                    var editorTableRowAlarmFreeParameterLocalizables = (drAlarm["AlarmFreeParameterLocalizables"] as List<AlarmFreeParameterLocalizable>);
                    if (editorTableRowAlarmFreeParameterLocalizables != null && editorTableRowAlarmFreeParameterLocalizables.Count > 0) {
                        foreach (var fpConfigEntry in freeParameterConfigurationEntry) {
                            //existieren zu diesem Editor Row im Formular änderungen für den Freeparameter?
                            var editorTableRowOutputFreeParameterLocalizable = editorTableRowAlarmFreeParameterLocalizables.FirstOrDefault(x => x.Name == fpConfigEntry.Key);
                            if (editorTableRowOutputFreeParameterLocalizable != null && editorTableRowOutputFreeParameterLocalizable.IsChanged()) {
                                blnRowChanged = true;
                                break;
                            }
                        }
                    }

                    if (!blnRowChanged) {
                        foreach (var fpConfigEntry in freeParameterConfigurationEntry) {
                            if (IsFreeParameterModified(drAlarm, fpConfigEntry)) {
                                blnRowChanged = true;
                                break;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            if (blnRowChanged) {
                break;
            }
        }

        return blnRowChanged;
    }

    /// <summary>
    /// For a modified row, compares the original and current values of the free-parameter cell.
    /// Every other row state counts as modified, which makes added rows use their grid values.
    /// </summary>
    private bool IsFreeParameterModified(DataRow drAlarm, FreeParameterConfigurationEntry fpConfigEntry)
    {
        if (drAlarm.RowState == DataRowState.Modified) {
            return AlarmFreeParameterLocalizableValue.IsParameterChanged(drAlarm[fpConfigEntry.Key, DataRowVersion.Original], drAlarm[fpConfigEntry.Key, DataRowVersion.Current]);
        }
        return true;
    }

    /// <summary>
    /// False when the cell holds nothing to store. For string columns that means DBNull or empty
    /// text; on a modified row, only if the original was DBNull too. For other types it means
    /// DBNull, again requiring an original DBNull on modified rows. Every other case, including
    /// other row states, returns true.
    /// </summary>
    private bool IsAddFreeParameterAllowed(DataRow drAlarm, FreeParameterConfigurationEntry fpConfigEntry, Type typeOutPutValue)
    {
        if (typeOutPutValue == typeof(string) && drAlarm.RowState == DataRowState.Modified) {
            var originalValue = drAlarm[fpConfigEntry.Key, DataRowVersion.Original];
            var currentValue = drAlarm[fpConfigEntry.Key, DataRowVersion.Current];
            if (originalValue == DBNull.Value && (currentValue == DBNull.Value || string.IsNullOrEmpty((string)currentValue))) {
                return false;
            }
        } else if (typeOutPutValue == typeof(string) && drAlarm.RowState == DataRowState.Added) {
            var currentValue = drAlarm[fpConfigEntry.Key, DataRowVersion.Current];
            if (currentValue == DBNull.Value || string.IsNullOrEmpty((string)currentValue)) {
                return false;
            }
        } else {
            if (drAlarm.RowState == DataRowState.Modified) {
                var originalValue = drAlarm[fpConfigEntry.Key, DataRowVersion.Original];
                var currentValue = drAlarm[fpConfigEntry.Key, DataRowVersion.Current];
                if (originalValue == DBNull.Value && currentValue == DBNull.Value) {
                    return false;
                }
            } else if (drAlarm.RowState == DataRowState.Added) {
                var currentValue = drAlarm[fpConfigEntry.Key, DataRowVersion.Current];
                if (currentValue == DBNull.Value) {
                    return false;
                }
            }
        }

        return true;
    }

    // Alarmklassen "Alarm" und "Systemalarm" sind Systemklassen
    private bool IsSystemAlarmClasssName(string alarmClassName)
    {
        // A null name is never a system class.
        if (alarmClassName != null) {
            if (string.Equals(alarmClassName, "Alarm", StringComparison.OrdinalIgnoreCase)
                || string.Equals(alarmClassName, "Systemalarm", StringComparison.OrdinalIgnoreCase)) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Pflegt die Knoten der Alarmklassen im LanguageSystem (neue, umbenannte und gelöschte Alarmklassen).
    /// </summary>
    /// <param name="updateLngAlmClsInfo"></param>
    private void UpdateLanguageAlarmClasses(AlarmSystem.UpdateLanguageAlarmClassesInfo updateLngAlmClsInfo)
    {
        // Runs right after the classes are saved, while the engine still holds the parameters of
        // the last script. Does nothing when the language system is missing or not initialized.
        ISystem systemLanguage = _parentScriptEngine.Systems[SystemTypes.Language];
        if ((systemLanguage != null && systemLanguage.IsInitialized)) {
            string languageAlarmParentKey = null;
            string languageAlarmKey = null;
            string languageAlarmDisplayText = null;
            // neue Zeilen hinzufügen
            if (updateLngAlmClsInfo.RowsAdded.Count > 0) {
                // Neue Text Grp Node
                int NewTextGroupID = (int)this._parentScriptEngine.GetParameterValue("@NewTextGroupID");
                // The parent key comes from @TextGroupParentID, left by the add script. It is the
                // same for every added class.
                int TextGroupParentID = (int)this._parentScriptEngine.GetParameterValue("@TextGroupParentID");  // TranslateID des LanguageTextGroups (Sprache im Temp DB)
                languageAlarmParentKey = "TextGroup" + TextGroupParentID;

                foreach (DataRow alarmClassRow in updateLngAlmClsInfo.RowsAdded) {
                    // Reset clears the engine's parameters, which is why the IDs above are read
                    // before the loop starts.
                    this._parentScriptEngine.Reset();
                    // Textgruppe der Alarmklasse holen
                    string[] commands = {
                        "DATAREADER | SELECT TidxTexts.ParentID FROM TidxTexts WHERE ID = " + alarmClassRow["TextID"] + " | @Data "
                    };
                    this._parentScriptEngine.Command(commands);
                    EditorTable dtLanguageAlarmParent = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
                    if (dtLanguageAlarmParent != null && dtLanguageAlarmParent.Rows.Count > 0) {
                        try {
                            languageAlarmDisplayText = (string)alarmClassRow["Name"];
                            // The language node key is "TextGroup" plus the ID of the text group
                            // that owns the class's main text, which the add script created.
                            languageAlarmKey = "TextGroup" + ((int)dtLanguageAlarmParent.Rows[0]["ParentID"]).ToString();
                            Node newAlarmLanguageNode = new Node(SystemTypes.Language, NodeTypes.TextGroupNormal, languageAlarmDisplayText, languageAlarmKey, languageAlarmParentKey);
                            newAlarmLanguageNode.Symbol = "LanguageAlarmGroup";
                            newAlarmLanguageNode.Functions = EditFunctions.None;
                            newAlarmLanguageNode.DBParameters["Name"] = new DBParameter(languageAlarmDisplayText);
                            newAlarmLanguageNode.DBParameters["ID"] = new DBParameter((int)dtLanguageAlarmParent.Rows[0]["ParentID"]); // TranslateID des Textgruppentyps (Alarmklasse)
                            systemLanguage.SystemRoot.AddSubNode(newAlarmLanguageNode);
                            this._parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(newAlarmLanguageNode, alarmClassRow);
                            newAlarmLanguageNode.ApplyChanges();
                            base.OnAfterNodeAdded(new NodeEventArgs(SystemTypes.Language, languageAlarmKey));
                        } catch (Exception ex) {
                            // A failure for one class is logged, and the loop goes on with the
                            // next class.
                            ErrLog.Log("PDB.Access 6.4", "AlarmSystem", "UpdateLanguageAlarmClasses", "Die Alarmklasse '" + languageAlarmDisplayText + "' konnte in LanguageSystem nicht hinzugefügt werden. Error:" + ex.Message);
                        }
                    }
                }
            }
            Node languageSystemClassesParent = null;
            if ((updateLngAlmClsInfo.RowsDeleted.Count > 0 || updateLngAlmClsInfo.RowsModified.Count > 0)) {
                // The classes node of the language tree is looked up only when there are renames
                // or deletions.
                languageSystemClassesParent = this.GetLangaugeSystemClassesNode();
            }

            // modifizierte Zeilen umbenennen
            if (updateLngAlmClsInfo.RowsModified.Count > 0 && (languageSystemClassesParent != null)) {
                // alte Gruppennamen noch mit neuen Parameter
                Dictionary<Node, DataRow> lngAlarmNodesChanged = new Dictionary<Node, DataRow>();
                // Nodes are collected by their old names before any is renamed. With a swap such
                // as A to B and B to A, a later lookup could otherwise find a node that was
                // already renamed.
                foreach (string key in updateLngAlmClsInfo.RowsModified.Keys) {
                    DataRow drAlarmClass = updateLngAlmClsInfo.RowsModified[key];
                    Node lngAlarmModfiedNode = this.GetNodeByName(languageSystemClassesParent, key);
                    if (lngAlarmModfiedNode != null) {
                        lngAlarmNodesChanged.Add(lngAlarmModfiedNode, drAlarmClass);
                    }
                }

                foreach (Node key in lngAlarmNodesChanged.Keys) {
                    try {
                        DataRow drAlarmClass = lngAlarmNodesChanged[key];
                        key.Text = (string)drAlarmClass["Name"];
                        key.DBParameters["Name"].Value = drAlarmClass["Name"];
                        this._parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(key, drAlarmClass);
                        key.ApplyChanges();
                        base.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.Language, key.Key));
                    } catch (Exception ex) {
                        ErrLog.Log("PDB.Access 6.4", "AlarmSystem", "UpdateLanguageAlarmClasses", "Die Alarmklasse '" + key.Text + "' konnte in LanguageSystem nicht umbenannt werden. Error:" + ex.Message);
                    }
                }
            }

            // gelöschte Zeilen
            if (updateLngAlmClsInfo.RowsDeleted.Count > 0 && (languageSystemClassesParent != null)) {
                // Deleted classes are matched by original name, and names with no node are
                // skipped.
                foreach (string key in updateLngAlmClsInfo.RowsDeleted.Keys) {
                    try {
                        Node lngAlarmNodeToDelete = this.GetNodeByName(languageSystemClassesParent, key);
                        if (lngAlarmNodeToDelete != null) {
                            base.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Language, lngAlarmNodeToDelete.Key));
                            systemLanguage.SystemRoot.RemoveSubNode(lngAlarmNodeToDelete);
                        }
                    } catch (Exception ex) {
                        ErrLog.Log("PDB.Access 6.4", "AlarmSystem", "UpdateLanguageAlarmClasses", "Die Alarmklasse '" + key + "' konnte in LanguageSystem nicht gelöscht werden. Error:" + ex.Message);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds the first language node whose Name parameter is "Classes" and whose Type is -10, the
    /// Type the class add script uses to find its parent text group. Returns null when no node
    /// matches or the language system is not ready.
    /// </summary>
    private Node GetLangaugeSystemClassesNode()
    {
        Node languageSystemClassNode = null;
        ISystem systemLanguage = _parentScriptEngine.Systems[SystemTypes.Language];
        if ((systemLanguage != null && systemLanguage.IsInitialized)) {
            foreach (Node systemNodes in systemLanguage.SystemRoot.FlatNodes) {
                if (systemNodes.DBParameters.Contains("Name") && systemNodes.DBParameters.Contains("Type") && (string)systemNodes.DBParameters["Name"].Value == "Classes"
                    && (int)systemNodes.DBParameters["Type"].Value == -10) {
                    languageSystemClassNode = systemNodes;
                    break;
                }
            }
        }

        return languageSystemClassNode;
    }

    /// <summary>
    /// Compares direct children's texts with the name through ToLower and returns the first match,
    /// or null.
    /// </summary>
    private Node GetNodeByName(Node parent, string name)
    {
        Node foundNode = null;
        foreach (Node childNode in parent.Children) {
            if (childNode.Text.ToLower() == name.ToLower()) {
                foundNode = childNode;
                break;
            }
        }

        return foundNode;
    }

    /// <summary>
    /// Creates a database record and a tree node under the given parent: a new group under the
    /// AlarmGroups folder or a group, or a new type under its folder. TEMPLATENAME derives the name
    /// from the existing names and the resource "New" text. Returns null when the parent is unknown
    /// or of another type, or when the script fails. A language text-group node is added as well
    /// when that system is initialized.
    /// </summary>
    public override Node AddNode(string parentkey)
    {
        if (!this._initialized)
            this.InitializeGroups();
        this._parentScriptEngine.Reset();

        Node parentNode = this._systemRoot.FlatNodes[parentkey];
        if (parentNode != null) {
            switch (parentNode.NodeType) {
                case NodeTypes.AlarmGroup:
                case NodeTypes.AlarmGroups:
                    {
                        // The script reads the sibling names under @ParentGroupID and derives
                        // @NewName. It finds the parent text group: the parent group's Type -1
                        // group, or the Type -11 group at top level. It then inserts the
                        // TalaGroups row, a Type -1 text group, and a "Grp" text with the name in
                        // the development language column, and links the text to the group.
                        string[] commandsalarmGrp = {
                        "DATAREADER | SELECT Name FROM TalaGroups WHERE ParentID = @ParentGroupID  | @GroupNames ",
                        "TEMPLATENAME | @GroupNames | Name | "+ _resTexts.GetText("MessageGroup.New")+" | @NewName ",
                        (parentNode.NodeType == NodeTypes.AlarmGroup) ? "SQLScalar | SELECT ID FROM TidxGroups WHERE (Type = -1) AND ([Parameter] = @ParentGroupID " + ") | @ParentTextGroupID " : "SQLScalar | SELECT ID FROM TidxGroups WHERE (Type = -11) | @ParentTextGroupID ",
                        "SQL | INSERT INTO TalaGroups (Name, ParentID) VALUES ( '@NewName' , @ParentGroupID ) | @NewID ",
                        "SQL | INSERT INTO TidxGroups (Name, ParentID, Parameter, Type) VALUES ( '@NewName' , @ParentTextGroupID , @NewID , -1 ) | @NewTextGroupID ",
                        "SQL | INSERT INTO TidxTexts (Name, ParentID, " + this._parentScriptEngine.DevelopmentLCID + " ) VALUES ('Grp' & '@NewName' , @NewTextGroupID , '@NewName' ) | @NewTextID ",
                        "SQL | UPDATE TalaGroups SET TextID = @NewTextID WHERE ID = @NewID "
                        };
                        Node alarmNode = null;
                        // The top level uses parent ID 0, the value InitializeGroups and
                        // GetSubGroups treat as top level.
                        this._parentScriptEngine.SetParameterValue("@ParentGroupID", parentNode.NodeType == NodeTypes.AlarmGroups ? 0 : parentNode.DBParameters["ID"].Value);

                        if (this._parentScriptEngine.Command(commandsalarmGrp)) {
                            EditFunctions childEditFunctions = (EditFunctions.Append | EditFunctions.Properties | EditFunctions.Sorting | EditFunctions.Delete);
                            // Same depth rule as InitializeGroups: a parent chain longer than six
                            // gives the new group only Properties and Delete.
                            if (this.GetRecursionDepth(this._systemRoot.FlatNodes[parentkey]) > 6) {
                                childEditFunctions = (EditFunctions.Properties | EditFunctions
                                    .Delete);
                            }
                            alarmNode = this.CreateAlarmGroup((string)this._parentScriptEngine.GetParameterValue("@NewName"),
                                    "AlarmGroup" + this._parentScriptEngine.GetParameterValue("@NewID"),
                                    parentkey,
                                    "AlarmGroup",
                                    childEditFunctions);

                            alarmNode.DBParameters.Add("ID", new DBParameter(this._parentScriptEngine.GetParameterValue("@NewID")));
                            alarmNode.DBParameters.Add("ParentID", new DBParameter(this._parentScriptEngine.GetParameterValue("@ParentGroupID")));
                            alarmNode.DBParameters.Add("TextID", new DBParameter(this._parentScriptEngine.GetParameterValue("@NewTextID")));
                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(alarmNode, null);
                            this._systemRoot.AddSubNode(alarmNode);

                            // Neuen TextNode erstellen
                            ISystem systemLanguage = this._parentScriptEngine.Systems[SystemTypes.Language];
                            if ((systemLanguage != null && systemLanguage.IsInitialized)) {
                                // NeuerTextGroupknoten übergeben..
                                string newNodeName = (string)this._parentScriptEngine.GetParameterValue("@NewName");
                                // TranslateID des LanguageTextGroups (Sprache im Temp DB)
                                int topParentID = (int)this._parentScriptEngine.GetParameterValue("@ParentTextGroupID");
                                // Both the parent key and the new key follow the language tree's
                                // pattern of "TextGroup" plus ID.
                                string languageParentKey = "TextGroup" + topParentID.ToString();
                                int NewTextGroupID = (int)this._parentScriptEngine.GetParameterValue("@NewTextGroupID");
                                string languageNewKey = "TextGroup" + NewTextGroupID.ToString();
                                Node newAlarmLanguageNode = new Node(SystemTypes.Language, NodeTypes.TextGroupNormal, newNodeName, languageNewKey, languageParentKey);
                                newAlarmLanguageNode.Symbol = "LanguageAlarmGroup";
                                newAlarmLanguageNode.Functions = EditFunctions.None;
                                newAlarmLanguageNode.DBParameters["Name"] = new DBParameter(newNodeName);
                                newAlarmLanguageNode.DBParameters["ID"] = new DBParameter(this._parentScriptEngine.GetParameterValue("@NewTextGroupID"));
                                systemLanguage.SystemRoot.AddSubNode(newAlarmLanguageNode);
                                base.OnAfterNodeAdded(new NodeEventArgs(SystemTypes.Language, languageNewKey));
                            }

                            return alarmNode;
                        }
                        break;
                    }
                case NodeTypes.AlarmTypesValue:
                case NodeTypes.AlarmTypesBitBlock:
                    {
                        string strNew = parentNode.NodeType == NodeTypes.AlarmTypesValue ? _resTexts.GetText("ValueAlarmType.New") : _resTexts.GetText("BitBlockAlarmType.New");
                        // The folder kind selects the Parameter of the parent text group of Type
                        // -12 (-1 for value types, -2 for bit-block types). It also sets @Type to
                        // 1 or 2, the AlarmTypes values.
                        int parentGroupType = parentNode.NodeType == NodeTypes.AlarmTypesValue ? -1 : -2;
                        // TEMPLATENAME checks the new name against the names of all types of both
                        // kinds. The type row starts with PriorityMode 2 and Param2Mode 2, the
                        // same as the grid defaults in GetSubGroups.
                        string[] commandsAlarmType = {
                            "DATAREADER | SELECT Type, Name FROM TalaTypes | @GroupNames ",
                            "TEMPLATENAME | @GroupNames | Name | " + strNew + " | @NewName | TalaTypes",
                            "SQLScalar | SELECT ID FROM TidxGroups WHERE (Type = -12) AND ([Parameter] = " + parentGroupType + " ) | @ParentTextGroupID ",
                            "SQL | INSERT INTO TalaTypes (Name, Type, PriorityMode, Param2Mode) VALUES ( '@NewName' , '@Type', 2, 2 ) | @NewID ",
                            "SQL | INSERT INTO TidxGroups (Name, ParentID, Parameter, Type) VALUES ( '@NewName' , @ParentTextGroupID , @NewID , -12) | @NewTextGroupID ",
                            "SQL | INSERT INTO TidxTexts (Name, ParentID, " + this._parentScriptEngine.DevelopmentLCID + " ) VALUES ('AlaType' & '@NewName' , @NewTextGroupID , '@NewName' ) | @NewTextID ",
                            "SQL | UPDATE TalaTypes SET TextID = @NewTextID WHERE ID = @NewID "
                        };
                        Node alarmType = null;
                        this._parentScriptEngine.SetParameterValue("@Type", parentNode.NodeType == NodeTypes.AlarmTypesValue ? 1 : 2);

                        if (this._parentScriptEngine.Command(commandsAlarmType)) {
                            // Typnamen im Navigationsbaum aktualisieren
                            string newName = (string)this._parentScriptEngine.GetParameterValue("@NewName");
                            string creationNodeName = (parentNode.NodeType == NodeTypes.AlarmTypesValue) ? "ValueAlarmType" : "BitBlockAlarmType";
                            string creationNodeKey = creationNodeName + this._parentScriptEngine.GetParameterValue("@NewID");
                            EditFunctions groupWithType = EditFunctions.Delete;
                            NodeTypes CreationNodeType = (parentNode.NodeType == NodeTypes.AlarmTypesValue) ? NodeTypes.ValueAlarm : NodeTypes.BitblockAlarm;
                            alarmType = new Node(SystemType, CreationNodeType, newName, creationNodeKey, parentkey);
                            alarmType.Symbol = (parentNode.NodeType == NodeTypes.AlarmTypesValue) ? "AlarmTypeValue" : "AlarmTypeBitBlock";
                            alarmType.Functions = groupWithType;
                            alarmType.DBParameters.Add("ID", new DBParameter(this._parentScriptEngine.GetParameterValue("@NewID")));
                            this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(alarmType, null);
                            this._systemRoot.AddSubNode(alarmType);
                            // The cached pickers are dropped so the new type shows up in message
                            // grids.
                            this.SetAlarmTypesEnumurationDirty();

                            // Neuen TextNode erstellen
                            ISystem systemLanguage = this._parentScriptEngine.Systems[SystemTypes.Language];
                            if ((systemLanguage != null && systemLanguage.IsInitialized)) {
                                string newNodeName = (string)this._parentScriptEngine.GetParameterValue("@NewName");
                                int topParentID = (int)this._parentScriptEngine.GetParameterValue("@ParentTextGroupID");
                                // TranslateID des LanguageTextGroups (Sprache im Temp DB)
                                string languageParentKey = "TextGroup" + topParentID.ToString();
                                int NewTextGroupID = (int)this._parentScriptEngine.GetParameterValue("@NewTextGroupID");
                                string languageNewKey = "TextGroup" + NewTextGroupID.ToString();
                                Node newAlarmLanguageNode = new Node(SystemTypes.Language, NodeTypes.TextGroupNormal, newNodeName, languageNewKey, languageParentKey);
                                newAlarmLanguageNode.Symbol = "LanguageAlarmGroup";
                                newAlarmLanguageNode.Functions = EditFunctions.None;
                                newAlarmLanguageNode.DBParameters["Name"] = new DBParameter(newNodeName);
                                newAlarmLanguageNode.DBParameters["ID"] = new DBParameter(this._parentScriptEngine.GetParameterValue("@NewTextGroupID"));
                                systemLanguage.SystemRoot.AddSubNode(newAlarmLanguageNode);
                                base.OnAfterNodeAdded(new NodeEventArgs(SystemTypes.Language, languageNewKey));
                            }

                            return alarmType; // New Type
                        }
                        break;
                    }
                default: {
                        break;
                    }
            }
        }
        // Reached on failure or for an unsupported parent. Parameters left by a failed script are
        // cleared.
        this._parentScriptEngine.Reset();
        return null;
    }

    /// <summary>
    /// Deletes a group or a value or bit-block type by key, without an OnBeforeNodeDeleted event
    /// for the node itself. Other node kinds and unknown keys give false.
    /// </summary>
    public override bool RemoveNode(string key)
    {
        if (!this._initialized)
            this.InitializeGroups();
        this._parentScriptEngine.Reset();

        Node node = this._systemRoot.FlatNodes[key];
        if (node != null) {
            switch (node.NodeType) {
                case NodeTypes.AlarmGroup:
                    return this.RemoveAlarmGroup(node, false);

                case NodeTypes.ValueAlarm:
                case NodeTypes.BitblockAlarm:
                    return this.RemoveAlarmType(node, false);

                default:
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// Deletes a group with everything below it: texts, text groups, message outputs, messages and
    /// child groups. It then removes the tree node and its language text-group node. Returns false
    /// for a null node, for group 1 outside a library, or when the script fails.
    /// </summary>
    private bool RemoveAlarmGroup(Node alarmGrpNode, bool withEvent)
    {
        if (alarmGrpNode != null) {
            // Die Gruppe mit der ID 1 darf außerhalb einer Bibliothek nicht gelöscht werden
            if (this._parentScriptEngine.ProjectInfo.ProjectType != ProjectTypes.Library && ((int)(alarmGrpNode.DBParameters["ID"].Value) == 1)) {
                return false;
            }
            // Each statement walks a chain of up to nine group rows and matches when the target ID
            // is the row itself or one of its eight ancestors. It therefore covers the target and
            // descendants down to eight levels below it.
            string sSQL1  = "DELETE TidxTexts.* FROM TidxTexts LEFT JOIN (TidxGroups AS TidxGroups_8 LEFT JOIN (TidxGroups AS TidxGroups_7 LEFT JOIN (TidxGroups AS TidxGroups_6 LEFT JOIN (TidxGroups AS TidxGroups_5 LEFT JOIN (TidxGroups AS TidxGroups_4 LEFT JOIN (TidxGroups AS TidxGroups_3 LEFT JOIN (TidxGroups AS TidxGroups_2 LEFT JOIN (TidxGroups AS TidxGroups_1 LEFT JOIN TidxGroups AS TidxGroups_0  ON TidxGroups_1.ParentID = TidxGroups_0.ID) ON TidxGroups_2.ParentID = TidxGroups_1.ID) ON TidxGroups_3.ParentID = TidxGroups_2.ID) ON TidxGroups_4.ParentID = TidxGroups_3.ID) ON TidxGroups_5.ParentID = TidxGroups_4.ID) ON TidxGroups_6.ParentID = TidxGroups_5.ID) ON TidxGroups_7.ParentID = TidxGroups_6.ID) ON TidxGroups_8.ParentID = TidxGroups_7.ID) ON TidxTexts.ParentID = TidxGroups_8.ID "
                + " WHERE ((TidxGroups_8.ID= @TextGroupID " + ") OR (TidxGroups_7.ID = @TextGroupID " + ") OR (TidxGroups_6.ID= @TextGroupID " + ") OR (TidxGroups_5.ID= @TextGroupID " + ") OR (TidxGroups_4.ID= @TextGroupID " + ") OR (TidxGroups_3.ID= @TextGroupID " + ") OR (TidxGroups_2.ID= @TextGroupID " + ") OR (TidxGroups_1.ID= @TextGroupID " + ") OR (TidxGroups_0.ID= @TextGroupID " + "))";
            string sSQL2 = "DELETE TidxGroups_8.* FROM TidxGroups AS TidxGroups_8 LEFT JOIN (TidxGroups AS TidxGroups_7 LEFT JOIN (TidxGroups AS TidxGroups_6 LEFT JOIN (TidxGroups AS TidxGroups_5 LEFT JOIN (TidxGroups AS TidxGroups_4 LEFT JOIN (TidxGroups AS TidxGroups_3 LEFT JOIN (TidxGroups AS TidxGroups_2 LEFT JOIN (TidxGroups AS TidxGroups_1 LEFT JOIN TidxGroups AS TidxGroups_0 ON TidxGroups_1.ParentID = TidxGroups_0.ID) ON TidxGroups_2.ParentID = TidxGroups_1.ID) ON TidxGroups_3.ParentID = TidxGroups_2.ID) ON TidxGroups_4.ParentID = TidxGroups_3.ID) ON TidxGroups_5.ParentID = TidxGroups_4.ID) ON TidxGroups_6.ParentID = TidxGroups_5.ID) ON TidxGroups_7.ParentID = TidxGroups_6.ID) ON TidxGroups_8.ParentID = TidxGroups_7.ID "
                + " WHERE ( (TidxGroups_8.ID = @TextGroupID " + ") OR (TidxGroups_7.ID = @TextGroupID " + ") OR (TidxGroups_6.ID = @TextGroupID " + ") OR (TidxGroups_5.ID = @TextGroupID " + ") OR (TidxGroups_4.ID = @TextGroupID " + ") OR (TidxGroups_3.ID = @TextGroupID " + ") OR (TidxGroups_2.ID = @TextGroupID " + ") OR (TidxGroups_1.ID = @TextGroupID " + ") OR (TidxGroups_0.ID = @TextGroupID " + "))";
            string sSQL3 = "DELETE TalaMessageOutput.* FROM TalaMessageOutput LEFT JOIN (TalaMessages LEFT JOIN (TalaGroups AS TalaGroups_8 LEFT JOIN (TalaGroups AS TalaGroups_7 LEFT JOIN (TalaGroups AS TalaGroups_6 LEFT JOIN (TalaGroups AS TalaGroups_5 LEFT JOIN (TalaGroups AS TalaGroups_4 LEFT JOIN (TalaGroups AS TalaGroups_3 LEFT JOIN (TalaGroups AS TalaGroups_2 LEFT JOIN (TalaGroups AS TalaGroups_1 LEFT JOIN TalaGroups AS TalaGroups_0  ON TalaGroups_1.ParentID = TalaGroups_0.ID) ON TalaGroups_2.ParentID = TalaGroups_1.ID) ON TalaGroups_3.ParentID = TalaGroups_2.ID) ON TalaGroups_4.ParentID = TalaGroups_3.ID) ON TalaGroups_5.ParentID = TalaGroups_4.ID) ON TalaGroups_6.ParentID = TalaGroups_5.ID) ON TalaGroups_7.ParentID = TalaGroups_6.ID) ON TalaGroups_8.ParentID = TalaGroups_7.ID) ON TalaMessages.ParentID = TalaGroups_8.ID) ON TalaMessageOutput.ParentID = TalaMessages.ID WHERE ((TalaGroups_8.ID= @GroupID " + ") OR (TalaGroups_7.ID = @GroupID " + ") OR (TalaGroups_6.ID= @GroupID " + ") OR (TalaGroups_5.ID= @GroupID " + ") OR (TalaGroups_4.ID= @GroupID " + ") OR (TalaGroups_3.ID= @GroupID " + ") OR (TalaGroups_2.ID= @GroupID " + ") OR (TalaGroups_1.ID= @GroupID " + ") OR (TalaGroups_0.ID= @GroupID " + "))";
            string sSQL4 = "DELETE TalaMessages.* FROM TalaMessages LEFT JOIN (TalaGroups AS TalaGroups_8 LEFT JOIN (TalaGroups AS TalaGroups_7 LEFT JOIN (TalaGroups AS TalaGroups_6 LEFT JOIN (TalaGroups AS TalaGroups_5 LEFT JOIN (TalaGroups AS TalaGroups_4 LEFT JOIN (TalaGroups AS TalaGroups_3 LEFT JOIN (TalaGroups AS TalaGroups_2 LEFT JOIN (TalaGroups AS TalaGroups_1 LEFT JOIN TalaGroups AS TalaGroups_0  ON TalaGroups_1.ParentID = TalaGroups_0.ID) ON TalaGroups_2.ParentID = TalaGroups_1.ID) ON TalaGroups_3.ParentID = TalaGroups_2.ID) ON TalaGroups_4.ParentID = TalaGroups_3.ID) ON TalaGroups_5.ParentID = TalaGroups_4.ID) ON TalaGroups_6.ParentID = TalaGroups_5.ID) ON TalaGroups_7.ParentID = TalaGroups_6.ID) ON TalaGroups_8.ParentID = TalaGroups_7.ID) ON TalaMessages.ParentID = TalaGroups_8.ID "
                + " WHERE ((TalaGroups_8.ID= @GroupID " + ") OR (TalaGroups_7.ID = @GroupID " + ") OR (TalaGroups_6.ID= @GroupID " + ") OR (TalaGroups_5.ID= @GroupID " + ") OR (TalaGroups_4.ID= @GroupID " + ") OR (TalaGroups_3.ID= @GroupID " + ") OR (TalaGroups_2.ID= @GroupID " + ") OR (TalaGroups_1.ID= @GroupID " + ") OR (TalaGroups_0.ID= @GroupID " + "))";
            string sSQL5 = "DELETE TalaGroups_8.* FROM TalaGroups AS TalaGroups_8 LEFT JOIN (TalaGroups AS TalaGroups_7 LEFT JOIN (TalaGroups AS TalaGroups_6 LEFT JOIN (TalaGroups AS TalaGroups_5 LEFT JOIN (TalaGroups AS TalaGroups_4 LEFT JOIN (TalaGroups AS TalaGroups_3 LEFT JOIN (TalaGroups AS TalaGroups_2 LEFT JOIN (TalaGroups AS TalaGroups_1 LEFT JOIN TalaGroups AS TalaGroups_0  ON TalaGroups_1.ParentID = TalaGroups_0.ID) ON TalaGroups_2.ParentID = TalaGroups_1.ID) ON TalaGroups_3.ParentID = TalaGroups_2.ID) ON TalaGroups_4.ParentID = TalaGroups_3.ID) ON TalaGroups_5.ParentID = TalaGroups_4.ID) ON TalaGroups_6.ParentID = TalaGroups_5.ID) ON TalaGroups_7.ParentID = TalaGroups_6.ID) ON TalaGroups_8.ParentID = TalaGroups_7.ID "
                + " WHERE ( (TalaGroups_8.ID = @GroupID " + ") OR (TalaGroups_7.ID = @GroupID " + ") OR (TalaGroups_6.ID = @GroupID " + ") OR (TalaGroups_5.ID = @GroupID " + ") OR (TalaGroups_4.ID = @GroupID " + ") OR (TalaGroups_3.ID = @GroupID " + ") OR (TalaGroups_2.ID = @GroupID " + ") OR (TalaGroups_1.ID = @GroupID " + ") OR (TalaGroups_0.ID = @GroupID " + "))";
            // Order matters. The SQLScalar reads @TextGroupID first. Texts are deleted before
            // their text groups, and outputs before messages before groups, because each delete
            // finds its rows by joining to rows that a later step removes.
            string[] commands = {
                    "SQLScalar | SELECT ID FROM TidxGroups WHERE (Type = -1) AND ([Parameter] = @GroupID " + ") | @TextGroupID ",
                    "SQL | "+ sSQL1 + " | NULL-Transact",
                    "SQL | "+ sSQL2 + " | NULL-Transact",
                    "SQL | "+ sSQL3 + " | NULL-Transact",
                    "SQL | "+ sSQL4 + " | NULL-Transact",
                    "SQL | "+ sSQL5 + " | NULL-Transact"
                };
            this._parentScriptEngine.SetParameterValue("@GroupID", alarmGrpNode.DBParameters["ID"].Value);
            if (this._parentScriptEngine.Command(commands)) {
                if (withEvent)
                    base.OnBeforeNodeDeleted(new NodeEventArgs(SystemType, alarmGrpNode.Key));
                this._systemRoot.RemoveSubNode(alarmGrpNode.Key);

                // Auch entsprechenden Language Gruppen-Knoten löschen
                ISystem systemLanguage = this._parentScriptEngine.Systems[SystemTypes.Language];
                if ((systemLanguage != null && systemLanguage.IsInitialized)) {
                    // The language key uses the text group ID read by the script's first step.
                    int languageGroupID = (int)this._parentScriptEngine.GetParameterValue("@TextGroupID");
                    string languageKey = "TextGroup" + languageGroupID.ToString();
                    base.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Language, languageKey));
                    systemLanguage.SystemRoot.RemoveSubNode(languageKey);
                }
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Deletes one type, its values, and its text group with all its texts. It also clears
    /// AlarmTypeID on messages that used the type, so GetElements shows them as bit alarms
    /// afterwards.
    /// </summary>
    private bool RemoveAlarmType(Node node, bool withEvent)
    {
        if (node != null) {
            // The two SQLScalar reads must run first, because they fetch the text and text-group
            // IDs from rows that the deletes then remove.
            string[] commands = {
                "SQLScalar | SELECT TextID FROM TalaTypes WHERE ID = @AlarmTypeID | @TextID ",
                "SQLScalar | SELECT ParentID FROM TidxTexts WHERE ID = @TextID | @GroupID ",
                "SQL | DELETE * FROM TalaTypes WHERE ID = @AlarmTypeID | NULL-Transact ",
                "SQL | DELETE * FROM TalaTypeValues WHERE ParentID = @AlarmTypeID | NULL-Transact ",
                "SQL | DELETE * FROM TidxTexts WHERE ParentID = @GroupID | NULL-Transact ",
                "SQL | DELETE * FROM TidxGroups WHERE ID = @GroupID | NULL-Transact ",
                "SQL | UPDATE TalaMessages SET AlarmTypeID = NULL WHERE AlarmTypeID = @AlarmTypeID | NULL-Transact "
            };

            this._parentScriptEngine.SetParameterValue("@AlarmTypeID", node.DBParameters["ID"].Value);
            if (this._parentScriptEngine.Command(commands)) {
                // Enum neu einlesen
                this.SetAlarmTypesEnumurationDirty();

                if (withEvent)
                    base.OnBeforeNodeDeleted(new NodeEventArgs(SystemType, node.Key));
                this._systemRoot.RemoveSubNode(node.Key);

                // Auch entsprechenden Language Gruppen-Knoten löschen
                ISystem systemLanguage = this._parentScriptEngine.Systems[SystemTypes.Language];
                if ((systemLanguage != null && systemLanguage.IsInitialized)) {
                    // Here @GroupID holds the text group read by the second script step, not a
                    // TalaGroups ID.
                    int groupID = (int)this._parentScriptEngine.GetParameterValue("@GroupID");
                    string languageKey = "TextGroup" + groupID.ToString();
                    base.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Language, languageKey));
                    systemLanguage.SystemRoot.RemoveSubNode(languageKey);
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Counts parent hops by following ParentKey through FlatNodes. It stops when the key is null
    /// or empty or when the node found is null. A node with an empty ParentKey gives 0.
    /// </summary>
    private int GetRecursionDepth(Node node)
    {
        int depth = 0;
        while (node != null && node.ParentKey != null && node.ParentKey != "") {
            node = this._systemRoot.FlatNodes[node.ParentKey];
            depth++;
        }
        return depth;
    }

    /// <summary>
    /// Builds column configuration by node type for property pages and grids. The classes node and
    /// unlisted types get an empty dictionary; GetElements builds the classes configuration itself.
    /// </summary>
    private ConfigurationDictionary GetGroupsConfiguration(Node node)
    {
        ConfigurationDictionary configuration = new ConfigurationDictionary(this._resTexts);
        ConfigurationEntry columnEntry;
        switch (node.NodeType) {
            case NodeTypes.Configuration:
                columnEntry = configuration.AddVisibleConfigurationEntry("FastSave", FieldType.Enum, "ConfigurationNode.Parameter.FileMode");
                for (int i = 0; i < 2; ++i)
                    columnEntry.EnumerationValues.Add(new EnumerationValue(i,
                        this._resTexts.GetText("ConfigurationNode.Parameter.FileMode.EnumValue." + i)));
                columnEntry = configuration.AddVisibleConfigurationEntry("DataSystem", FieldType.Enum, "ConfigurationNode.Parameter.FileFormat");
                for (int i = 0; i < 2; ++i)
                    columnEntry.EnumerationValues.Add(new EnumerationValue(i,
                        this._resTexts.GetText("ConfigurationNode.Parameter.FileFormat.EnumValue." + i)));
                columnEntry = configuration.AddVisibleConfigurationEntry("PageEvent", FieldType.Enum, "ConfigurationNode.Parameter.FileChangeEvent");
                for (int i = 0; i <= 6; i++)
                    columnEntry.EnumerationValues.Add(new EnumerationValue(i,
                            this._resTexts.GetText("ConfigurationNode.Parameter.FileChangeEvent.EnumValue." + i)));
                columnEntry = configuration.AddVisibleConfigurationEntry("PrinterPort", FieldType.Enum, "ConfigurationNode.Parameter.PrinterPort");
                // PrinterPort 0 is an empty choice, and 1 to 4 are labelled LPT1 to LPT4.
                columnEntry.EnumerationValues.Add(new EnumerationValue(0, ""));
                for (int i = 1; i < 5; i++)
                    columnEntry.EnumerationValues.Add(new EnumerationValue(i, "LPT" + i));
                configuration.AddInvisibleConfigurationEntry("MaxSizeKb", "ConfigurationNode.Parameter.MaxFilesSize");
                configuration.AddInvisibleConfigurationEntry("MaxFiles", "ConfigurationNode.Parameter.MaxFilesCount");
                configuration.AddInvisibleConfigurationEntry("ParamNames", "ConfigurationNode.Parameter.FileNameParameters");
                configuration.AddInvisibleConfigurationEntry("DataServer", "ConfigurationNode.Parameter.SQLServerName");
                configuration.AddInvisibleConfigurationEntry("DataServerUsername", "ConfigurationNode.Parameter.SQLServerUserName");
                configuration.AddInvisibleConfigurationEntry("FileName", "ConfigurationNode.Parameter.FileName");
                columnEntry = configuration.AddInvisibleConfigurationEntry("AlarmPath", "ConfigurationNode.Parameter.FilePath");
                columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, false, columnEntry.ClipboardName, -1);
                configuration.AddInvisibleConfigurationEntry("UseMachineName", "ConfigurationNode.Parameter.FilePath.IncludeVWEComputernameInDatabaseName");
                columnEntry = configuration.AddVisibleConfigurationEntry("Trigger", FieldType.PdbSimpleItemSelection, "ConfigurationNode.Parameter.TriggerVariable");
                columnEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, false, columnEntry.ClipboardName);
                columnEntry.Visible = false;
                configuration.AddInvisibleConfigurationEntry("DataServerPassword", "ConfigurationNode.Parameter.SQLServerPassword");
                configuration.AddInvisibleConfigurationEntry("SystemAlarmPriority", "ConfigurationNode.Parameter.SystemAlarmPriority");
                configuration.AddInvisibleConfigurationEntry("SaveStates");
                configuration.AddInvisibleConfigurationEntry("ResetAck", "ConfigurationNode.Parameter.ResetAcknowledgementVariable");
                configuration.AddInvisibleConfigurationEntry("OutTimeFormat", "ConfigurationNode.Parameter.OutTimeFormat");
                configuration.AddInvisibleConfigurationEntry("AckTimeFormat", "ConfigurationNode.Parameter.AckTimeFormat");
                configuration.AddInvisibleConfigurationEntry("InTimeFormat", "ConfigurationNode.Parameter.InTimeFormat");
                configuration.AddInvisibleConfigurationEntry("CurrentTimeFormat", "ConfigurationNode.Parameter.CurrentTimeFormat");
                configuration.AddInvisibleConfigurationEntry("ColumnWidths", "ConfigurationNode.Parameter.ColumnWidths");
                configuration.AddInvisibleConfigurationEntry("PrintColumns", "ConfigurationNode.Parameter.PrintColumns");
                configuration.AddInvisibleConfigurationEntry("PrintStates");
                configuration.AddInvisibleConfigurationEntry("SaveAlarmStateActive", "ConfigurationNode.Parameter.SaveAlarmStateActive");
                configuration.AddInvisibleConfigurationEntry("SaveAlarmStateActiveAcknowledged", "ConfigurationNode.Parameter.SaveAlarmStateActiveAcknowledged");
                configuration.AddInvisibleConfigurationEntry("SaveAlarmStateInactive", "ConfigurationNode.Parameter.SaveAlarmStateInactive");
                configuration.AddInvisibleConfigurationEntry("SaveAlarmStateInactiveAcknowledged", "ConfigurationNode.Parameter.SaveAlarmStateInactiveAcknowledged");
                configuration.AddInvisibleConfigurationEntry("SaveAlarmStateCleared", "ConfigurationNode.Parameter.SaveAlarmStateCleared");
                configuration.AddInvisibleConfigurationEntry("PrintAlarmStateActive", "ConfigurationNode.Parameter.PrintAlarmStateActive");
                configuration.AddInvisibleConfigurationEntry("PrintAlarmStateActiveAcknowledged", "ConfigurationNode.Parameter.PrintAlarmStateActiveAcknowledged");
                configuration.AddInvisibleConfigurationEntry("PrintAlarmStateInactive", "ConfigurationNode.Parameter.PrintAlarmStateInactive");
                configuration.AddInvisibleConfigurationEntry("PrintAlarmStateInactiveAcknowledged", "ConfigurationNode.Parameter.PrintAlarmStateInactiveAcknowledged");
                configuration.AddInvisibleConfigurationEntry("StateBitMode", "ConfigurationNode.Parameter.StateBitMode");
                configuration.AddInvisibleConfigurationEntry("FlushFileBuffers", "ConfigurationNode.Parameter.BypassWindowsCashe");
                configuration.AddInvisibleConfigurationEntry("ConnectionTimeout", "ConfigurationNode.Parameter.ConnectionTimeout");
                configuration.AddInvisibleConfigurationEntry("PageEventInterval", "ConfigurationNode.Parameter.FileChangeTimeout");
                break;

            case NodeTypes.AlarmGroups:
            case NodeTypes.AlarmGroup:
                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                configuration.AddInvisibleConfigurationEntry("ID");
                configuration.AddInvisibleConfigurationEntry("ParentID");
                configuration.AddInvisibleConfigurationEntry("HelpID");
                configuration.AddInvisibleConfigurationEntry("TextID");
                columnEntry = configuration.AddVisibleConfigurationEntry("ParamNames", FieldType.Text, "MessageGroup.Parameter.ParamNames");
                columnEntry.Visible = false;
                // Eintrag darf nicht leer sein, da der Wert an den Navigations-Baum übergeben wird
                columnEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.Text, "MessageGroup.Parameter.Name");
                columnEntry.FrozenColumnIndex = 1;
                columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, false, columnEntry.ClipboardName, -1);

                // Eintrag kann leer sein
                columnEntry = configuration.AddVisibleConfigurationEntry("Comment", FieldType.Text, "MessageGroup.Parameter.Comment");
                columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, false, columnEntry.ClipboardName, -1);
                configuration.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "MessageGroup.Parameter.Enabled");

                configuration.AddVisibleConfigurationEntry("Icon", FieldType.Icon, "MessageGroup.Parameter.Icon");
                columnEntry = configuration.AddVisibleConfigurationEntry("VarAck", FieldType.PdbSimpleItemSelection, "MessageGroup.Parameter.VarAck");
                columnEntry.BitNumberColumn = "VarAckBitNo";
                columnEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, false, columnEntry.ClipboardName);
                columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, false, columnEntry.ClipboardName, -1);
                configuration.AddVisibleConfigurationEntry("VarAckBitNo", FieldType.Integer, "MessageGroup.Parameter.VarAckBitNo");
                columnEntry = configuration.AddVisibleConfigurationEntry("VarDisabled", FieldType.PdbSimpleItemSelection, "MessageGroup.Parameter.VarDisabled");
                columnEntry.BitNumberColumn = "VarDisabledBitNo";
                columnEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, false, columnEntry.ClipboardName);
                columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, false, columnEntry.ClipboardName, -1);
                configuration.AddVisibleConfigurationEntry("VarDisabledBitNo", FieldType.Integer, "MessageGroup.Parameter.VarDisabledBitNo");
                columnEntry = configuration.AddVisibleConfigurationEntry("VarPriority", FieldType.PdbSimpleItemSelection, "MessageGroup.Parameter.VarPriority");
                columnEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, false, columnEntry.ClipboardName);
                columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, false, columnEntry.ClipboardName, -1);
                columnEntry = configuration.AddVisibleConfigurationEntry("VarState", FieldType.PdbSimpleItemSelection, "MessageGroup.Parameter.VarState");
                columnEntry.BitNumberColumn = "VarStateBitNo";
                columnEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this._parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, false, columnEntry.ClipboardName);
                columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, false, columnEntry.ClipboardName, -1);
                configuration.AddVisibleConfigurationEntry("VarStateBitNo", FieldType.Integer, "MessageGroup.Parameter.VarStateBitNo");
                break;

            case NodeTypes.AlarmClassNode:
                break;

            case NodeTypes.AlarmTypesValue:
            case NodeTypes.ValueAlarm:
            case NodeTypes.AlarmTypesBitBlock:
            case NodeTypes.BitblockAlarm:
                {
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configuration.AddInvisibleConfigurationEntry("ID");
                    configuration.AddInvisibleConfigurationEntry("Type");
                    configuration.AddInvisibleConfigurationEntry("TextID");
                    configuration.AddInvisibleConfigurationEntry("ParamNames", "ValueAlarmType.Parameter.ParamNames");
                    // Eintrag darf nicht leer sein, da der Wert an den Navigations-Baum übergeben wird
                    columnEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.Text, "ValueAlarmType.Parameter.Name");
                    columnEntry.FrozenColumnIndex = 1;
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, false, columnEntry.ClipboardName, -1);

                    // Eintrag kann leer sein
                    columnEntry = configuration.AddVisibleConfigurationEntry("Comment", FieldType.Text, "ValueAlarmType.Parameter.Comment");
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, false, columnEntry.ClipboardName, -1);

                    columnEntry = configuration.AddVisibleConfigurationEntry("DefaultValue", FieldType.Text, "ValueAlarmType.Parameter.DefaultValue");
                    columnEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, false, columnEntry.ClipboardName, -1);

                    columnEntry = configuration.AddVisibleConfigurationEntry("PriorityMode", FieldType.Enum, "ValueAlarmType.Parameter.PriorityMode");
                    for (int i = 0; i < 3; i++)
                        columnEntry.EnumerationValues.Add(new EnumerationValue(i, this._resTexts.GetText("ValueAlarmType.Parameter.PriorityMode.EnumValue." + i)));
                    columnEntry = configuration.AddVisibleConfigurationEntry("Param1Mode", FieldType.Enum, "ValueAlarmType.Parameter.Parameter1Mode");
                    for (int i = 0; i < 2; i++)
                        columnEntry.EnumerationValues.Add(new EnumerationValue(i, this._resTexts.GetText("ValueAlarmType.Parameter.TextMode.EnumValue." + i)));
                    columnEntry = configuration.AddVisibleConfigurationEntry("TextMode", FieldType.Enum, "ValueAlarmType.Parameter.TextMode");
                    for (int i = 0; i < 2; i++)
                        columnEntry.EnumerationValues.Add(new EnumerationValue(i, this._resTexts.GetText("ValueAlarmType.Parameter.TextMode.EnumValue." + i)));
                    columnEntry = configuration.AddVisibleConfigurationEntry("AckVarMode", FieldType.Enum, "ValueAlarmType.Parameter.AcknowledgeItemMode");
                    for (int i = 0; i < 2; i++)
                        columnEntry.EnumerationValues.Add(new EnumerationValue(i, this._resTexts.GetText("ValueAlarmType.Parameter.ItemMode.EnumValue." + i)));
                    columnEntry = configuration.AddVisibleConfigurationEntry("StateVarMode", FieldType.Enum, "ValueAlarmType.Parameter.StateItemMode");
                    for (int i = 0; i < 2; i++)
                        columnEntry.EnumerationValues.Add(new EnumerationValue(i, this._resTexts.GetText("ValueAlarmType.Parameter.ItemMode.EnumValue." + i)));
                    columnEntry = configuration.AddVisibleConfigurationEntry("Param2Mode", FieldType.Enum, "ValueAlarmType.Parameter.Parameter2Mode");
                    for (int i = 0; i < 3; i++)
                        columnEntry.EnumerationValues.Add(new EnumerationValue(i, this._resTexts.GetText("ValueAlarmType.Parameter.Parameter2Mode.EnumValue." + i)));

                      // ResetMode can be edited only for value types. Bit-block types keep it as a
                      // hidden entry.
                      if (node.NodeType == NodeTypes.AlarmTypesValue || node.NodeType == NodeTypes.ValueAlarm) {
                        columnEntry = configuration.AddVisibleConfigurationEntry("ResetMode", FieldType.Enum, "ValueAlarmType.Parameter.ResetMode");
                        for (int i = 0; i < 3; ++i)
                            columnEntry.EnumerationValues.Add(new EnumerationValue(i,
                                this._resTexts.GetText("ValueAlarmType.Parameter.ResetMode.EnumValue." + i)));
                    } else {
                        columnEntry = configuration.AddInvisibleConfigurationEntry("ResetMode");
                    }
                    columnEntry = configuration.AddVisibleConfigurationEntry("AlarmClassMode", FieldType.Enum, "ValueAlarmType.Parameter.AlarmClassMode");
                    for (int i = 0; i < 2; i++)
                        columnEntry.EnumerationValues.Add(new EnumerationValue(i, this._resTexts.GetText("ValueAlarmType.Parameter.AlarmClassMode.EnumValue." + i)));
                    break;
                }
            default:
                break;
        }

        return configuration;
    }

    /// <summary>
    /// Builds an AlarmGroup node from the given text, key, parent key, symbol and edit functions.
    /// The caller adds it to the tree.
    /// </summary>
    private Node CreateAlarmGroup(string name, string key, string parentKey, string symbol, EditFunctions functions)
    {
        return new Node(this.SystemType, NodeTypes.AlarmGroup, name, key, parentKey) {
            Symbol = symbol,
            Functions = functions
        };
    }
    #endregion
}
}
