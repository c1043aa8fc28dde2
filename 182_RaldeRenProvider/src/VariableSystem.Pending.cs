/*
 * Reads variable groups, structures, unit classes and multiplexers from the project's DataAccess
 * tree and maps the rows of their pages to provider objects, while each single write hands its own
 * method name to Refuse. Most readers go through Rows, which fixes the DataAccess system and takes
 * a page key and a table type. List pages are addressed by fixed keys such as "Groups" or
 * "Structures", and element pages by the key KeyOf finds for a named node. Multiplexer states and
 * active states come instead from one configuration row through StateEntries. Single lookups
 * rebuild the full list and take the first name match, and the batch writes pass each item to the
 * matching single write through WriteEach.All.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using MelveLor.PDB;
using MelveLor.PDB.Collections;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The parts of the variable system whose data pages are not written yet: groups (the list page
    /// of "Groups": name, update rate, asynchronous read and write), structures (the list page of
    /// "Structures", each structure's members on its element page), unit classes (the list page of
    /// the unit classes, process classes switching by a variable, display classes by the language;
    /// each class's units on its element page) and multiplexers (the list page of "Multiplexers",
    /// their states and active states from the "MultiplexerConfiguration" page, each multiplexer's
    /// items on its element page). The members' data types are not read: the XML stores VARTYPE
    /// names, which the member object has no field for. The XML format holds no variable adaptors:
    /// their getters give null, which the callers take as none. The writes of all these and the
    /// channel writes are refused while the project is read-only and not supported otherwise.
    /// </summary>
    internal partial class VariableSystem
    {
        /// <summary>
        /// Each single write passes its own method name to the project's Refuse and returns its
        /// result, so the project decides the outcome for all of them.
        /// </summary>
        public bool DeleteChannel(string name) => this.Refuse("DeleteChannel");

        public bool DeleteMultiplexer(string name) => this.Refuse("DeleteMultiplexer");

        public bool DeleteMultiplexerItem(string parentName, string name) => this.Refuse("DeleteMultiplexerItem");

        public bool DeleteMultiplexerState(string parentName, string name) => this.Refuse("DeleteMultiplexerState");

        public bool DeleteStructure(string name) => this.Refuse("DeleteStructure");

        public bool DeleteStructureMember(string parentName, string name) => this.Refuse("DeleteStructureMember");

        public bool DeleteUnitClassLanguage(string name) => this.Refuse("DeleteUnitClassLanguage");

        public bool DeleteUnitClassVariable(string name) => this.Refuse("DeleteUnitClassVariable");

        /// <summary>
        /// Unit languages are keyed by the int LCID held in SwitchID, not by a text name.
        /// </summary>
        public bool DeleteUnitLanguage(string parentName, int name) => this.Refuse("DeleteUnitLanguage");

        /// <summary>
        /// Unit variables are keyed by the int switch value held in SwitchID.
        /// </summary>
        public bool DeleteUnitVariable(string parentName, int name) => this.Refuse("DeleteUnitVariable");

        public bool DeleteVariableAdaptor(string name) => this.Refuse("DeleteVariableAdaptor");

        public bool DeleteVariableAdaptorItem(string parentName, string name) => this.Refuse("DeleteVariableAdaptorItem");

        public bool DeleteVariableAdaptorState(string parentName, string name) => this.Refuse("DeleteVariableAdaptorState");

        public bool DeleteVariableGroup(string name) => this.Refuse("DeleteVariableGroup");

        /// <summary>
        /// Rebuilds the full multiplexer list and returns the first with that exact name, or null
        /// when none matches.
        /// </summary>
        public Multiplexer GetMultiplexer(string name) => this.GetMultiplexers().FirstOrDefault(m => m.Name == name);

        public MultiplexerConfig GetMultiplexerConfiguration()
        {
            // StateEntries is read once here. A null result, meaning there is no
            // MultiplexerConfiguration row, gives no configuration at all; otherwise each entry
            // gives one active state that pairs the multiplexer name with its ActiveState.
            ConfigStateEntry[] entries = this.StateEntries();
            return entries == null ? null : new MultiplexerConfig
            {
                MultiplexerActiveStates = entries.Select(e => new MultiplexerActiveState { MultiplexerName = e.Name, ActiveStateName = e.ActiveState }).ToList(),
            };
        }

        /// <summary>
        /// Builds all items of the multiplexer and takes the first whose Item cell equals name.
        /// </summary>
        public MultiplexerItem GetMultiplexerItem(string parentName, string name) => this.GetMultiplexerItems(parentName).FirstOrDefault(i => i.Name == name);

        /// <summary>
        /// The element page of a multiplexer holds the items of all multiplexers, with one column
        /// "MultiplexState.&lt;multiplexer&gt;.&lt;state&gt;" per state of this one.
        /// </summary>
        public IEnumerable<MultiplexerItem> GetMultiplexerItems(string parentName)
        {
            // Prefix of this multiplexer's state columns: for "Mux1" it is "MultiplexState.Mux1.".
            // The trailing dot stops columns of "Mux10" from matching "Mux1".
            string state = "MultiplexState." + parentName + ".";
            // Rows are kept only when their Multiplexer cell equals parentName, because the page
            // carries every multiplexer's items. In each kept row, every prefixed column whose
            // cell holds a string becomes a state named by the rest of the column name: column
            // "MultiplexState.Mux1.Day" holding "TempDay" gives state "Day" with the value
            // "TempDay". Cells that are not strings, such as DBNull, are left out, so a row can
            // have fewer states than the multiplexer.
            return this.Rows(this.KeyOf(NodeTypes.Multiplexer, parentName), EditorTableTypes.ItemTable).Where(r => (string)r["Multiplexer"] == parentName)
                .Select(r => new MultiplexerItem
                {
                    Name = r["Item"] as string,
                    States = r.Table.Columns.Cast<DataColumn>().Where(c => c.ColumnName.StartsWith(state) && r[c] is string)
                        .Select(c => new MultiplexerItemState(c.ColumnName.Substring(state.Length), (string)r[c])).ToList(),
                }).ToList();
        }

        /// <summary>
        /// States carry only a name, so the match is on that name; the result is null when none
        /// matches.
        /// </summary>
        public MultiplexerState GetMultiplexerState(string parentName, string name) => this.GetMultiplexerStates(parentName).FirstOrDefault(s => s.Name == name);

        /// <summary>
        /// States come from the configuration entries, not from a data page. Every entry named
        /// parentName adds its States, so two entries of the same name add up. With no
        /// configuration, the empty array gives an empty list rather than null.
        /// </summary>
        public IEnumerable<MultiplexerState> GetMultiplexerStates(string parentName) => (this.StateEntries() ?? new ConfigStateEntry[0])
            .Where(e => e.Name == parentName).SelectMany(e => e.States).Select(s => new MultiplexerState { Name = s }).ToList();

        /// <summary>
        /// Each row of the Multiplexers list page gives one multiplexer, with SwitchItem as its
        /// switching variable; the cells are read with as, so DBNull becomes null.
        /// </summary>
        public IEnumerable<Multiplexer> GetMultiplexers() => this.Rows("Multiplexers", EditorTableTypes.GroupTable)
            .Select(r => new Multiplexer { Name = r["Name"] as string, SwitchVariable = r["SwitchItem"] as string, Comment = r["Cmt"] as string }).ToList();

        /// <summary>
        /// First structure with that exact name, or null.
        /// </summary>
        public Structure GetStructure(string name) => this.GetStructures().FirstOrDefault(s => s.Name == name);

        /// <summary>
        /// Looks the member up within the structure named parentName; an unknown structure gives
        /// null, because KeyOf finds no node.
        /// </summary>
        public StructureMember GetStructureMember(string parentName, string name) => this.GetStructureMembers(parentName).FirstOrDefault(m => m.Name == name);

        /// <summary>
        /// Members come from the element page of the StructDef node named parentName. Every cell is
        /// read with as, so DBNull gives null, and Struct fills VariableStructureName.
        /// </summary>
        public IEnumerable<StructureMember> GetStructureMembers(string parentName) => this.Rows(this.KeyOf(NodeTypes.StructDef, parentName), EditorTableTypes.ItemTable)
            .Select(r => new StructureMember
            {
                Name = r["Name"] as string,
                VariableStructureName = r["Struct"] as string,
                MaxVariable = r["Max"] as string,
                MinVariable = r["Min"] as string,
                UnitClassDisplayName = r["UnitDisp"] as string,
                UnitClassProcessName = r["UnitProc"] as string,
            }).ToList();

        /// <summary>
        /// OrderByOffset is unboxed with (bool), so every Structures row must hold a bool there; a
        /// DBNull cell throws InvalidCastException.
        /// </summary>
        public IEnumerable<Structure> GetStructures() => this.Rows("Structures", EditorTableTypes.GroupTable)
            .Select(r => new Structure { Name = r["Name"] as string, Comment = r["Cmt"] as string, OrderByOffset = (bool)r["OrderByOffset"] }).ToList();

        /// <summary>
        /// First display class with that exact name, or null.
        /// </summary>
        public UnitClassLanguage GetUnitClassLanguage(string name) => this.GetUnitClassLanguages().FirstOrDefault(c => c.Name == name);

        /// <summary>
        /// Display classes are the rows with SwitchType 1, and their Switch cell carries the
        /// default language as text. "1033" gives 1033, while an empty, non-numeric or non-string
        /// cell gives 0.
        /// </summary>
        public IEnumerable<UnitClassLanguage> GetUnitClassLanguages() => this.UnitClassRows(1)
            .Select(r => new UnitClassLanguage { Name = r["Name"] as string, DefaultLanguage = int.TryParse(r["Switch"] as string, out int lcid) ? lcid : 0, Comment = r["Cmt"] as string }).ToList();

        /// <summary>
        /// First process class with that exact name, or null.
        /// </summary>
        public UnitClassVariable GetUnitClassVariable(string name) => this.GetUnitClassVariables().FirstOrDefault(c => c.Name == name);

        /// <summary>
        /// Process classes are the rows with SwitchType 0, and their Switch cell is read as the
        /// name of the switching variable.
        /// </summary>
        public IEnumerable<UnitClassVariable> GetUnitClassVariables() => this.UnitClassRows(0)
            .Select(r => new UnitClassVariable { Name = r["Name"] as string, SwitchVariable = r["Switch"] as string, Comment = r["Cmt"] as string }).ToList();

        /// <summary>
        /// name here is an LCID, compared with the SwitchID each unit carries.
        /// </summary>
        public UnitLanguage GetUnitLanguage(string parentName, int name) => this.GetUnitLanguages(parentName).FirstOrDefault(u => u.LangaugeLCID == name);

        /// <summary>
        /// The (int) unboxing requires SwitchID to hold an int. The x1 to y2 cells pass through
        /// Text, so numbers of any type become invariant-culture strings: a double 0.5 becomes
        /// "0.5" whatever the current culture.
        /// </summary>
        public IEnumerable<UnitLanguage> GetUnitLanguages(string parentName) => this.Rows(this.KeyOf(NodeTypes.UnitClassLD, parentName), EditorTableTypes.ItemTable)
            .Select(r => new UnitLanguage { Name = r["UnitText"] as string, LangaugeLCID = (int)r["SwitchID"], X1 = Text(r["x1"]), X2 = Text(r["x2"]), Y1 = Text(r["y1"]), Y2 = Text(r["y2"]) }).ToList();

        /// <summary>
        /// name is the switch value, compared with VariableValue; the result is null when no unit
        /// has it.
        /// </summary>
        public UnitVariable GetUnitVariable(string parentName, int name) => this.GetUnitVariables(parentName).FirstOrDefault(u => u.VariableValue == name);

        /// <summary>
        /// Same page shape as the language units, except that SwitchID here is the variable value
        /// that selects the unit.
        /// </summary>
        public IEnumerable<UnitVariable> GetUnitVariables(string parentName) => this.Rows(this.KeyOf(NodeTypes.UnitClassVD, parentName), EditorTableTypes.ItemTable)
            .Select(r => new UnitVariable { Name = r["UnitText"] as string, VariableValue = (int)r["SwitchID"], X1 = Text(r["x1"]), X2 = Text(r["x2"]), Y1 = Text(r["y1"]), Y2 = Text(r["y2"]) }).ToList();

        /// <summary>
        /// Every adaptor getter returns null without reading the project, the list getters
        /// included, so callers get null rather than an empty sequence.
        /// </summary>
        public VariableAdaptor GetVariableAdaptor(string name) => null;

        public VariableAdaptorConfig GetVariableAdaptorConfiguration() => null;

        public VariableAdaptorItem GetVariableAdaptorItem(string parentName, string name) => null;

        public IEnumerable<VariableAdaptorItem> GetVariableAdaptorItems(string parentName) => null;

        public VariableAdaptorState GetVariableAdaptorState(string parentName, string name) => null;

        public IEnumerable<VariableAdaptorState> GetVariableAdaptorStates(string parentName) => null;

        public IEnumerable<VariableAdaptor> GetVariableAdaptors() => null;

        /// <summary>
        /// First group with that exact name, or null.
        /// </summary>
        public VariableGroup GetVariableGroup(string name) => this.GetVariableGroups().FirstOrDefault(g => g.Name == name);

        /// <summary>
        /// UpdateRate, AsyncRead and AsyncWrite are unboxed directly, so each Groups row must hold
        /// an int and two bools there, or the cast throws.
        /// </summary>
        public IEnumerable<VariableGroup> GetVariableGroups() => this.Rows("Groups", EditorTableTypes.GroupTable)
            .Select(r => new VariableGroup { Name = r["Name"] as string, UpdateRate = (int)r["UpdateRate"], AsyncRead = (bool)r["AsyncRead"], AsyncWrite = (bool)r["AsyncWrite"] }).ToList();

        public bool InsertChannel(Channel item) => this.Refuse("InsertChannel");

        public bool InsertMultiplexer(Multiplexer item) => this.Refuse("InsertMultiplexer");

        public bool InsertMultiplexerItem(string parentName, MultiplexerItem item) => this.Refuse("InsertMultiplexerItem");

        public bool InsertMultiplexerState(string parentName, MultiplexerState item) => this.Refuse("InsertMultiplexerState");

        /// <summary>
        /// This batch insert goes straight to Refuse under its own name, instead of running each
        /// member through InsertStructureMember as the other batches do.
        /// </summary>
        public bool InsertStructureMembers(string parentName, IEnumerable<StructureMember> items) => this.Refuse("InsertStructureMembers");

        public bool InsertStructure(Structure item) => this.Refuse("InsertStructure");

        public bool InsertStructureMember(string parentName, StructureMember item) => this.Refuse("InsertStructureMember");

        public bool InsertUnitClassLanguage(UnitClassLanguage item) => this.Refuse("InsertUnitClassLanguage");

        public bool InsertUnitClassVariable(UnitClassVariable item) => this.Refuse("InsertUnitClassVariable");

        public bool InsertUnitLanguage(string parentName, UnitLanguage item) => this.Refuse("InsertUnitLanguage");

        public bool InsertUnitVariable(string parentName, UnitVariable item) => this.Refuse("InsertUnitVariable");

        public bool InsertVariableAdaptor(VariableAdaptor item) => this.Refuse("InsertVariableAdaptor");

        public bool InsertVariableAdaptorItem(string parentName, VariableAdaptorItem item) => this.Refuse("InsertVariableAdaptorItem");

        public bool InsertVariableAdaptorState(string parentName, VariableAdaptorState item) => this.Refuse("InsertVariableAdaptorState");

        public bool InsertVariableGroup(VariableGroup item) => this.Refuse("InsertVariableGroup");

        public bool UpdateMultiplexer(string name, Multiplexer item) => this.Refuse("UpdateMultiplexer");

        public bool UpdateMultiplexerConfiguration(MultiplexerConfig item) => this.Refuse("UpdateMultiplexerConfiguration");

        public bool UpdateMultiplexerItem(string parentName, string name, MultiplexerItem item) => this.Refuse("UpdateMultiplexerItem");

        public bool UpdateMultiplexerState(string parentName, string name, MultiplexerState item) => this.Refuse("UpdateMultiplexerState");

        public bool UpdateStructure(string name, Structure item) => this.Refuse("UpdateStructure");

        public bool UpdateStructureMember(string parentName, string name, StructureMember item) => this.Refuse("UpdateStructureMember");

        public bool UpdateUnitClassLanguage(string name, UnitClassLanguage item) => this.Refuse("UpdateUnitClassLanguage");

        public bool UpdateUnitClassVariable(string name, UnitClassVariable item) => this.Refuse("UpdateUnitClassVariable");

        public bool UpdateUnitLanguage(string parentName, int name, UnitLanguage item) => this.Refuse("UpdateUnitLanguage");

        public bool UpdateUnitVariable(string parentName, int name, UnitVariable item) => this.Refuse("UpdateUnitVariable");

        public bool UpdateVariableAdaptor(string name, VariableAdaptor item) => this.Refuse("UpdateVariableAdaptor");

        public bool UpdateVariableAdaptorConfiguration(VariableAdaptorConfig item) => this.Refuse("UpdateVariableAdaptorConfiguration");

        public bool UpdateVariableAdaptorItem(string parentName, string name, VariableAdaptorItem item) => this.Refuse("UpdateVariableAdaptorItem");

        public bool UpdateVariableAdaptorState(string parentName, string name, VariableAdaptorState item) => this.Refuse("UpdateVariableAdaptorState");

        public bool UpdateVariableGroup(string name, VariableGroup item) => this.Refuse("UpdateVariableGroup");

        /// <summary>
        /// Every read in this part targets the DataAccess system; a null key, which KeyOf gives
        /// when no node matches, is passed on unchanged.
        /// </summary>
        private IEnumerable<DataRow> Rows(string key, EditorTableTypes type) => this.project.Rows(SystemTypes.DataAccess, key, type);

        /// <summary>
        /// The key of the node of the given type named so (its Name parameter).
        /// </summary>
        private string KeyOf(NodeTypes type, string name) => this.project.KeyOf(SystemTypes.DataAccess, type, name);

        /// <summary>
        /// The unit classes of one kind (SwitchType 0 process, 1 display) from their common list page.
        /// </summary>
        private IEnumerable<DataRow> UnitClassRows(int switchType) => this.Rows("UnitClassesVD", EditorTableTypes.GroupTable).Where(r => (int)r["SwitchType"] == switchType);

        /// <summary>
        /// The multiplexers with their states and active state, null when the project has no
        /// multiplexer configuration.
        /// </summary>
        private ConfigStateEntry[] StateEntries() => (ConfigStateEntry[])this.project.Row(SystemTypes.DataAccess, "MultiplexerConfiguration")?["MultiplexerStateEntries"];

        /// <summary>
        /// Convert.ToString with the invariant culture keeps a dot as the decimal separator; a
        /// DBNull cell comes out as an empty string rather than null.
        /// </summary>
        private static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);

        /// <summary>
        /// Hands the method name of each refused write on to the project.
        /// </summary>
        private bool Refuse(string name) => this.project.Refuse(name);

        /// <summary>
        /// Each batch delete hands every name to the matching single delete through WriteEach.All
        /// and returns its bool; the unit batches take int keys, like the single deletes.
        /// </summary>
        public bool DeleteChannels(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteChannel(name));

        public bool DeleteMultiplexerItems(string parentName, IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteMultiplexerItem(parentName, name));

        public bool DeleteMultiplexerStates(string parentName, IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteMultiplexerState(parentName, name));

        public bool DeleteMultiplexers(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteMultiplexer(name));

        public bool DeleteStructureMembers(string parentName, IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteStructureMember(parentName, name));

        public bool DeleteStructures(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteStructure(name));

        public bool DeleteUnitClassLanguages(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteUnitClassLanguage(name));

        public bool DeleteUnitClassVariables(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteUnitClassVariable(name));

        public bool DeleteUnitLanguages(string parentName, IEnumerable<int> names) => WriteEach.All(names, name => this.DeleteUnitLanguage(parentName, name));

        public bool DeleteUnitVariables(string parentName, IEnumerable<int> names) => WriteEach.All(names, name => this.DeleteUnitVariable(parentName, name));

        public bool DeleteVariableGroups(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteVariableGroup(name));

        /// <summary>
        /// Each batch insert runs every item through the matching single insert by way of
        /// WriteEach.All.
        /// </summary>
        public bool InsertChannels(IEnumerable<Channel> items) => WriteEach.All(items, item => this.InsertChannel(item));

        public bool InsertMultiplexerItems(string parentName, IEnumerable<MultiplexerItem> items) => WriteEach.All(items, item => this.InsertMultiplexerItem(parentName, item));

        public bool InsertMultiplexerStates(string parentName, IEnumerable<MultiplexerState> items) => WriteEach.All(items, item => this.InsertMultiplexerState(parentName, item));

        public bool InsertMultiplexers(IEnumerable<Multiplexer> items) => WriteEach.All(items, item => this.InsertMultiplexer(item));

        public bool InsertStructures(IEnumerable<Structure> items) => WriteEach.All(items, item => this.InsertStructure(item));

        public bool InsertUnitClassLanguages(IEnumerable<UnitClassLanguage> items) => WriteEach.All(items, item => this.InsertUnitClassLanguage(item));

        public bool InsertUnitClassVariables(IEnumerable<UnitClassVariable> items) => WriteEach.All(items, item => this.InsertUnitClassVariable(item));

        public bool InsertUnitLanguages(string parentName, IEnumerable<UnitLanguage> items) => WriteEach.All(items, item => this.InsertUnitLanguage(parentName, item));

        public bool InsertUnitVariables(string parentName, IEnumerable<UnitVariable> items) => WriteEach.All(items, item => this.InsertUnitVariable(parentName, item));

        public bool InsertVariableGroups(IEnumerable<VariableGroup> items) => WriteEach.All(items, item => this.InsertVariableGroup(item));

        /// <summary>
        /// The update batches pair each name with an item through the two-sequence WriteEach.All,
        /// and every pair goes to the single update of the same kind.
        /// </summary>
        public bool UpdateChannels(IEnumerable<string> names, IEnumerable<Channel> items) => WriteEach.All(names, items, (name, item) => this.UpdateChannel(name, item));

        public bool UpdateMultiplexerItems(string parentName, IEnumerable<string> names, IEnumerable<MultiplexerItem> items) => WriteEach.All(names, items, (name, item) => this.UpdateMultiplexerItem(parentName, name, item));

        public bool UpdateMultiplexerStates(string parentName, IEnumerable<string> names, IEnumerable<MultiplexerState> items) => WriteEach.All(names, items, (name, item) => this.UpdateMultiplexerState(parentName, name, item));

        public bool UpdateMultiplexers(IEnumerable<string> names, IEnumerable<Multiplexer> items) => WriteEach.All(names, items, (name, item) => this.UpdateMultiplexer(name, item));

        public bool UpdateStructureMembers(string parentName, IEnumerable<string> names, IEnumerable<StructureMember> items) => WriteEach.All(names, items, (name, item) => this.UpdateStructureMember(parentName, name, item));

        public bool UpdateStructures(IEnumerable<string> names, IEnumerable<Structure> items) => WriteEach.All(names, items, (name, item) => this.UpdateStructure(name, item));

        public bool UpdateUnitClassLanguages(IEnumerable<string> names, IEnumerable<UnitClassLanguage> items) => WriteEach.All(names, items, (name, item) => this.UpdateUnitClassLanguage(name, item));

        public bool UpdateUnitClassVariables(IEnumerable<string> names, IEnumerable<UnitClassVariable> items) => WriteEach.All(names, items, (name, item) => this.UpdateUnitClassVariable(name, item));

        public bool UpdateUnitLanguages(string parentName, IEnumerable<int> names, IEnumerable<UnitLanguage> items) => WriteEach.All(names, items, (name, item) => this.UpdateUnitLanguage(parentName, name, item));

        public bool UpdateUnitVariables(string parentName, IEnumerable<int> names, IEnumerable<UnitVariable> items) => WriteEach.All(names, items, (name, item) => this.UpdateUnitVariable(parentName, name, item));

        public bool UpdateVariableGroups(IEnumerable<string> names, IEnumerable<VariableGroup> items) => WriteEach.All(names, items, (name, item) => this.UpdateVariableGroup(name, item));
    }
}
