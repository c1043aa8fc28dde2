using System;
using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The parts of the variable system whose data pages are not read yet (groups, structures,
    /// adaptors, unit classes, multiplexers): their getters give null, which the callers take as
    /// none; their writes and the channel writes are refused.
    /// </summary>
    internal partial class VariableSystem
    {
        public void DeleteChannel(string name) => throw new NotSupportedException("DeleteChannel: not written yet");

        public void DeleteMultiplexer(string name) => throw new NotSupportedException("DeleteMultiplexer: not written yet");

        public void DeleteMultiplexerItem(string parentName, string name) => throw new NotSupportedException("DeleteMultiplexerItem: not written yet");

        public void DeleteMultiplexerState(string parentName, string name) => throw new NotSupportedException("DeleteMultiplexerState: not written yet");

        public void DeleteStructure(string name) => throw new NotSupportedException("DeleteStructure: not written yet");

        public void DeleteStructureMember(string parentName, string name) => throw new NotSupportedException("DeleteStructureMember: not written yet");

        public void DeleteUnitClassLanguage(string name) => throw new NotSupportedException("DeleteUnitClassLanguage: not written yet");

        public void DeleteUnitClassVariable(string name) => throw new NotSupportedException("DeleteUnitClassVariable: not written yet");

        public void DeleteUnitLanguage(string parentName, int name) => throw new NotSupportedException("DeleteUnitLanguage: not written yet");

        public void DeleteUnitVariable(string parentName, int name) => throw new NotSupportedException("DeleteUnitVariable: not written yet");

        public void DeleteVariableAdaptor(string name) => throw new NotSupportedException("DeleteVariableAdaptor: not written yet");

        public void DeleteVariableAdaptorItem(string parentName, string name) => throw new NotSupportedException("DeleteVariableAdaptorItem: not written yet");

        public void DeleteVariableAdaptorState(string parentName, string name) => throw new NotSupportedException("DeleteVariableAdaptorState: not written yet");

        public void DeleteVariableGroup(string name) => throw new NotSupportedException("DeleteVariableGroup: not written yet");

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

        public void InsertChannel(Channel item) => throw new NotSupportedException("InsertChannel: not written yet");

        public void InsertMultiplexer(Multiplexer item) => throw new NotSupportedException("InsertMultiplexer: not written yet");

        public void InsertMultiplexerItem(string parentName, MultiplexerItem item) => throw new NotSupportedException("InsertMultiplexerItem: not written yet");

        public void InsertMultiplexerState(string parentName, MultiplexerState item) => throw new NotSupportedException("InsertMultiplexerState: not written yet");

        public void InsertStructure(Structure item) => throw new NotSupportedException("InsertStructure: not written yet");

        public void InsertStructureMember(string parentName, StructureMember item) => throw new NotSupportedException("InsertStructureMember: not written yet");

        public void InsertUnitClassLanguage(UnitClassLanguage item) => throw new NotSupportedException("InsertUnitClassLanguage: not written yet");

        public void InsertUnitClassVariable(UnitClassVariable item) => throw new NotSupportedException("InsertUnitClassVariable: not written yet");

        public void InsertUnitLanguage(string parentName, UnitLanguage item) => throw new NotSupportedException("InsertUnitLanguage: not written yet");

        public void InsertUnitVariable(string parentName, UnitVariable item) => throw new NotSupportedException("InsertUnitVariable: not written yet");

        public void InsertVariableAdaptor(VariableAdaptor item) => throw new NotSupportedException("InsertVariableAdaptor: not written yet");

        public void InsertVariableAdaptorItem(string parentName, VariableAdaptorItem item) => throw new NotSupportedException("InsertVariableAdaptorItem: not written yet");

        public void InsertVariableAdaptorState(string parentName, VariableAdaptorState item) => throw new NotSupportedException("InsertVariableAdaptorState: not written yet");

        public void InsertVariableGroup(VariableGroup item) => throw new NotSupportedException("InsertVariableGroup: not written yet");

        public void UpdateMultiplexer(string name, Multiplexer item) => throw new NotSupportedException("UpdateMultiplexer: not written yet");

        public void UpdateMultiplexerConfiguration(MultiplexerConfig item) => throw new NotSupportedException("UpdateMultiplexerConfiguration: not written yet");

        public void UpdateMultiplexerItem(string parentName, string name, MultiplexerItem item) => throw new NotSupportedException("UpdateMultiplexerItem: not written yet");

        public void UpdateMultiplexerState(string parentName, string name, MultiplexerState item) => throw new NotSupportedException("UpdateMultiplexerState: not written yet");

        public void UpdateStructure(string name, Structure item) => throw new NotSupportedException("UpdateStructure: not written yet");

        public void UpdateStructureMember(string parentName, string name, StructureMember item) => throw new NotSupportedException("UpdateStructureMember: not written yet");

        public void UpdateUnitClassLanguage(string name, UnitClassLanguage item) => throw new NotSupportedException("UpdateUnitClassLanguage: not written yet");

        public void UpdateUnitClassVariable(string name, UnitClassVariable item) => throw new NotSupportedException("UpdateUnitClassVariable: not written yet");

        public void UpdateUnitLanguage(string parentName, int name, UnitLanguage item) => throw new NotSupportedException("UpdateUnitLanguage: not written yet");

        public void UpdateUnitVariable(string parentName, int name, UnitVariable item) => throw new NotSupportedException("UpdateUnitVariable: not written yet");

        public void UpdateVariableAdaptor(string name, VariableAdaptor item) => throw new NotSupportedException("UpdateVariableAdaptor: not written yet");

        public void UpdateVariableAdaptorConfiguration(VariableAdaptorConfig item) => throw new NotSupportedException("UpdateVariableAdaptorConfiguration: not written yet");

        public void UpdateVariableAdaptorItem(string parentName, string name, VariableAdaptorItem item) => throw new NotSupportedException("UpdateVariableAdaptorItem: not written yet");

        public void UpdateVariableAdaptorState(string parentName, string name, VariableAdaptorState item) => throw new NotSupportedException("UpdateVariableAdaptorState: not written yet");

        public void UpdateVariableGroup(string name, VariableGroup item) => throw new NotSupportedException("UpdateVariableGroup: not written yet");
    }
}
