using System;
using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The parts of the variable system whose data pages are not read yet (groups, structures,
    /// adaptors, unit classes, multiplexers): their getters give null, which the callers take as
    /// none; their writes and the channel writes are refused while the project is read-only and
    /// not supported otherwise.
    /// </summary>
    internal partial class VariableSystem
    {
        public bool DeleteChannel(string name) => this.Refuse("DeleteChannel");

        public bool DeleteMultiplexer(string name) => this.Refuse("DeleteMultiplexer");

        public bool DeleteMultiplexerItem(string parentName, string name) => this.Refuse("DeleteMultiplexerItem");

        public bool DeleteMultiplexerState(string parentName, string name) => this.Refuse("DeleteMultiplexerState");

        public bool DeleteStructure(string name) => this.Refuse("DeleteStructure");

        public bool DeleteStructureMember(string parentName, string name) => this.Refuse("DeleteStructureMember");

        public bool DeleteUnitClassLanguage(string name) => this.Refuse("DeleteUnitClassLanguage");

        public bool DeleteUnitClassVariable(string name) => this.Refuse("DeleteUnitClassVariable");

        public bool DeleteUnitLanguage(string parentName, int name) => this.Refuse("DeleteUnitLanguage");

        public bool DeleteUnitVariable(string parentName, int name) => this.Refuse("DeleteUnitVariable");

        public bool DeleteVariableAdaptor(string name) => this.Refuse("DeleteVariableAdaptor");

        public bool DeleteVariableAdaptorItem(string parentName, string name) => this.Refuse("DeleteVariableAdaptorItem");

        public bool DeleteVariableAdaptorState(string parentName, string name) => this.Refuse("DeleteVariableAdaptorState");

        public bool DeleteVariableGroup(string name) => this.Refuse("DeleteVariableGroup");

        public Multiplexer GetMultiplexer(string name) => null;

        public MultiplexerConfig GetMultiplexerConfiguration() => null;

        public MultiplexerItem GetMultiplexerItem(string parentName, string name) => null;

        public IEnumerable<MultiplexerItem> GetMultiplexerItems(string parentName) => null;

        public MultiplexerState GetMultiplexerState(string parentName, string name) => null;

        public IEnumerable<MultiplexerState> GetMultiplexerStates(string parentName) => null;

        public IEnumerable<Multiplexer> GetMultiplexers() => null;

        public Structure GetStructure(string name) => null;

        public StructureMember GetStructureMember(string parentName, string name) => null;

        public IEnumerable<StructureMember> GetStructureMembers(string parentName) => null;

        public IEnumerable<Structure> GetStructures() => null;

        public UnitClassLanguage GetUnitClassLanguage(string name) => null;

        public IEnumerable<UnitClassLanguage> GetUnitClassLanguages() => null;

        public UnitClassVariable GetUnitClassVariable(string name) => null;

        public IEnumerable<UnitClassVariable> GetUnitClassVariables() => null;

        public UnitLanguage GetUnitLanguage(string parentName, int name) => null;

        public IEnumerable<UnitLanguage> GetUnitLanguages(string parentName) => null;

        public UnitVariable GetUnitVariable(string parentName, int name) => null;

        public IEnumerable<UnitVariable> GetUnitVariables(string parentName) => null;

        public VariableAdaptor GetVariableAdaptor(string name) => null;

        public VariableAdaptorConfig GetVariableAdaptorConfiguration() => null;

        public VariableAdaptorItem GetVariableAdaptorItem(string parentName, string name) => null;

        public IEnumerable<VariableAdaptorItem> GetVariableAdaptorItems(string parentName) => null;

        public VariableAdaptorState GetVariableAdaptorState(string parentName, string name) => null;

        public IEnumerable<VariableAdaptorState> GetVariableAdaptorStates(string parentName) => null;

        public IEnumerable<VariableAdaptor> GetVariableAdaptors() => null;

        public VariableGroup GetVariableGroup(string name) => null;

        public IEnumerable<VariableGroup> GetVariableGroups() => null;

        public bool InsertChannel(Channel item) => this.Refuse("InsertChannel");

        public bool InsertMultiplexer(Multiplexer item) => this.Refuse("InsertMultiplexer");

        public bool InsertMultiplexerItem(string parentName, MultiplexerItem item) => this.Refuse("InsertMultiplexerItem");

        public bool InsertMultiplexerState(string parentName, MultiplexerState item) => this.Refuse("InsertMultiplexerState");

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
        /// A write whose data page is not written yet: refused (false) while the licence keeps the
        /// project read-only, as the provider would drop the page; otherwise not supported.
        /// </summary>
        private bool Refuse(string name)
        {
            if (this.project.IsReadOnly)
            {
                return false;
            }

            throw new NotSupportedException(name + ": not written yet");
        }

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
