using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The variable system: channels and their variables, variable groups, structures, variable adaptors, unit classes and multiplexers.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface IVariableSystem : ISystem
    {
        void DeleteChannel(string name);

        void DeleteMultiplexer(string name);

        void DeleteMultiplexerItem(string parentName, string name);

        void DeleteMultiplexerState(string parentName, string name);

        void DeleteStructure(string name);

        void DeleteStructureMember(string parentName, string name);

        void DeleteUnitClassLanguage(string name);

        void DeleteUnitClassVariable(string name);

        void DeleteUnitLanguage(string parentName, int name);

        void DeleteUnitVariable(string parentName, int name);

        void DeleteVariable(string parentName, string name);

        void DeleteVariableAdaptor(string name);

        void DeleteVariableAdaptorItem(string parentName, string name);

        void DeleteVariableAdaptorState(string parentName, string name);

        void DeleteVariableGroup(string name);

        IEnumerable<Channel> GetChannels();

        Multiplexer GetMultiplexer(string name);

        MultiplexerConfig GetMultiplexerConfiguration();

        MultiplexerItem GetMultiplexerItem(string parentName, string name);

        IEnumerable<MultiplexerItem> GetMultiplexerItems(string parentName);

        MultiplexerState GetMultiplexerState(string parentName, string name);

        IEnumerable<MultiplexerState> GetMultiplexerStates(string parentName);

        IEnumerable<Multiplexer> GetMultiplexers();

        Structure GetStructure(string name);

        StructureMember GetStructureMember(string parentName, string name);

        IEnumerable<StructureMember> GetStructureMembers(string parentName);

        IEnumerable<Structure> GetStructures();

        UnitClassLanguage GetUnitClassLanguage(string name);

        IEnumerable<UnitClassLanguage> GetUnitClassLanguages();

        UnitClassVariable GetUnitClassVariable(string name);

        IEnumerable<UnitClassVariable> GetUnitClassVariables();

        UnitLanguage GetUnitLanguage(string parentName, int name);

        IEnumerable<UnitLanguage> GetUnitLanguages(string parentName);

        UnitVariable GetUnitVariable(string parentName, int name);

        IEnumerable<UnitVariable> GetUnitVariables(string parentName);

        Variable GetVariable(string parentName, string name);

        VariableAdaptor GetVariableAdaptor(string name);

        VariableAdaptorConfig GetVariableAdaptorConfiguration();

        VariableAdaptorItem GetVariableAdaptorItem(string parentName, string name);

        IEnumerable<VariableAdaptorItem> GetVariableAdaptorItems(string parentName);

        VariableAdaptorState GetVariableAdaptorState(string parentName, string name);

        IEnumerable<VariableAdaptorState> GetVariableAdaptorStates(string parentName);

        IEnumerable<VariableAdaptor> GetVariableAdaptors();

        VariableGroup GetVariableGroup(string name);

        IEnumerable<VariableGroup> GetVariableGroups();

        IEnumerable<Variable> GetVariables(string parentName);

        void InsertChannel(Channel item);

        void InsertMultiplexer(Multiplexer item);

        void InsertMultiplexerItem(string parentName, MultiplexerItem item);

        void InsertMultiplexerState(string parentName, MultiplexerState item);

        void InsertStructure(Structure item);

        void InsertStructureMember(string parentName, StructureMember item);

        void InsertUnitClassLanguage(UnitClassLanguage item);

        void InsertUnitClassVariable(UnitClassVariable item);

        void InsertUnitLanguage(string parentName, UnitLanguage item);

        void InsertUnitVariable(string parentName, UnitVariable item);

        void InsertVariable(string parentName, Variable item);

        void InsertVariableAdaptor(VariableAdaptor item);

        void InsertVariableAdaptorItem(string parentName, VariableAdaptorItem item);

        void InsertVariableAdaptorState(string parentName, VariableAdaptorState item);

        void InsertVariableGroup(VariableGroup item);

        void InsertVariables(string parentName, IEnumerable<Variable> items);

        void UpdateChannel(string name, Channel item);

        void UpdateMultiplexer(string name, Multiplexer item);

        void UpdateMultiplexerConfiguration(MultiplexerConfig item);

        void UpdateMultiplexerItem(string parentName, string name, MultiplexerItem item);

        void UpdateMultiplexerState(string parentName, string name, MultiplexerState item);

        void UpdateStructure(string name, Structure item);

        void UpdateStructureMember(string parentName, string name, StructureMember item);

        void UpdateUnitClassLanguage(string name, UnitClassLanguage item);

        void UpdateUnitClassVariable(string name, UnitClassVariable item);

        void UpdateUnitLanguage(string parentName, int name, UnitLanguage item);

        void UpdateUnitVariable(string parentName, int name, UnitVariable item);

        void UpdateVariable(string parentName, string name, Variable item);

        void UpdateVariableAdaptor(string name, VariableAdaptor item);

        void UpdateVariableAdaptorConfiguration(VariableAdaptorConfig item);

        void UpdateVariableAdaptorItem(string parentName, string name, VariableAdaptorItem item);

        void UpdateVariableAdaptorState(string parentName, string name, VariableAdaptorState item);

        void UpdateVariableGroup(string name, VariableGroup item);
    }
}
