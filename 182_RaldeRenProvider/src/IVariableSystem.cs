/*
 * Declares the editing contract for a project's variable data. Channels, variable groups,
 * structures, multiplexers, variable adaptors and the two unit class kinds are top-level objects
 * addressed by name. Variables, structure members, multiplexer items and states, variable adaptor
 * items and states, unit languages and unit variables sit under a parent given as parentName. Unit
 * languages and unit variables take an int key where the other objects take a string name. The
 * multiplexer and variable adaptor configurations are single unkeyed objects with only a getter
 * and an updater, every write returns a bool, and batch forms over sequences follow the
 * single-object methods.
 */
using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The variable system: channels and their variables, variable groups, structures, variable adaptors, unit classes and multiplexers.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface IVariableSystem : ISystem
    {
        /// <summary>
        /// Channels are addressed by a string name; Channel.Key is internal, and no method of this
        /// interface takes it.
        /// </summary>
        bool DeleteChannel(string name);

        bool DeleteMultiplexer(string name);

        bool DeleteMultiplexerItem(string parentName, string name);

        bool DeleteMultiplexerState(string parentName, string name);

        bool DeleteStructure(string name);

        bool DeleteStructureMember(string parentName, string name);

        /// <summary>
        /// The two unit class kinds, UnitClassLanguage and UnitClassVariable, each have their own
        /// set of methods, and their entry kinds, UnitLanguage and UnitVariable, are addressed by a
        /// parentName and an int key.
        /// </summary>
        bool DeleteUnitClassLanguage(string name);

        bool DeleteUnitClassVariable(string name);

        /// <summary>
        /// The entry key is an int even though the parameter is called name; the batch unit-entry
        /// methods take int keys too, so no string can address an entry.
        /// </summary>
        bool DeleteUnitLanguage(string parentName, int name);

        bool DeleteUnitVariable(string parentName, int name);

        bool DeleteVariable(string parentName, string name);

        bool DeleteVariableAdaptor(string name);

        bool DeleteVariableAdaptorItem(string parentName, string name);

        bool DeleteVariableAdaptorState(string parentName, string name);

        bool DeleteVariableGroup(string name);

        Channel GetChannel(string name);

        IEnumerable<Channel> GetChannels();

        Multiplexer GetMultiplexer(string name);

        /// <summary>
        /// The multiplexer configuration has no key and no insert or delete; it is read here and
        /// written back through UpdateMultiplexerConfiguration.
        /// </summary>
        MultiplexerConfig GetMultiplexerConfiguration();

        /// <summary>
        /// Multiplexer items and multiplexer states are separate collections under the object named
        /// by parentName, each with its own get, list, insert, update and delete, so an item and a
        /// state are never reached through the same call.
        /// </summary>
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

        /// <summary>
        /// As with the multiplexer configuration, the variable adaptor configuration is one unkeyed
        /// object read here and written back through UpdateVariableAdaptorConfiguration.
        /// </summary>
        VariableAdaptorConfig GetVariableAdaptorConfiguration();

        /// <summary>
        /// Variable adaptor items and states follow the same split as multiplexer items and states:
        /// two collections under one parentName, each with its own methods.
        /// </summary>
        VariableAdaptorItem GetVariableAdaptorItem(string parentName, string name);

        IEnumerable<VariableAdaptorItem> GetVariableAdaptorItems(string parentName);

        VariableAdaptorState GetVariableAdaptorState(string parentName, string name);

        IEnumerable<VariableAdaptorState> GetVariableAdaptorStates(string parentName);

        IEnumerable<VariableAdaptor> GetVariableAdaptors();

        VariableGroup GetVariableGroup(string name);

        IEnumerable<VariableGroup> GetVariableGroups();

        /// <summary>
        /// Variables are listed only per parent; this interface has no call that lists all of a
        /// project's variables at once.
        /// </summary>
        IEnumerable<Variable> GetVariables(string parentName);

        /// <summary>
        /// InsertChannel takes a Channel built by the caller; a new Channel starts with an empty
        /// ChannelConfigs list rather than null, so configs can be added to it without creating the
        /// list first.
        /// </summary>
        bool InsertChannel(Channel item);

        bool InsertMultiplexer(Multiplexer item);

        bool InsertMultiplexerItem(string parentName, MultiplexerItem item);

        bool InsertMultiplexerState(string parentName, MultiplexerState item);

        bool InsertStructure(Structure item);

        bool InsertStructureMember(string parentName, StructureMember item);

        bool InsertUnitClassLanguage(UnitClassLanguage item);

        bool InsertUnitClassVariable(UnitClassVariable item);

        bool InsertUnitLanguage(string parentName, UnitLanguage item);

        bool InsertUnitVariable(string parentName, UnitVariable item);

        bool InsertVariable(string parentName, Variable item);

        bool InsertVariableAdaptor(VariableAdaptor item);

        bool InsertVariableAdaptorItem(string parentName, VariableAdaptorItem item);

        bool InsertVariableAdaptorState(string parentName, VariableAdaptorState item);

        bool InsertVariableGroup(VariableGroup item);

        /// <summary>
        /// The batch variable insert takes one parentName, so all the items land under the same
        /// parent, and variables for several parents need one call per parent.
        /// </summary>
        bool InsertVariables(string parentName, IEnumerable<Variable> items);

        /// <summary>
        /// UpdateChannel finds the stored channel by the name argument, kept apart from item, so
        /// the lookup does not depend on item's own Name.
        /// </summary>
        bool UpdateChannel(string name, Channel item);

        bool UpdateMultiplexer(string name, Multiplexer item);

        bool UpdateMultiplexerConfiguration(MultiplexerConfig item);

        bool UpdateMultiplexerItem(string parentName, string name, MultiplexerItem item);

        bool UpdateMultiplexerState(string parentName, string name, MultiplexerState item);

        bool UpdateStructure(string name, Structure item);

        bool UpdateStructureMember(string parentName, string name, StructureMember item);

        bool UpdateUnitClassLanguage(string name, UnitClassLanguage item);

        bool UpdateUnitClassVariable(string name, UnitClassVariable item);

        bool UpdateUnitLanguage(string parentName, int name, UnitLanguage item);

        bool UpdateUnitVariable(string parentName, int name, UnitVariable item);

        bool UpdateVariable(string parentName, string name, Variable item);

        bool UpdateVariableAdaptor(string name, VariableAdaptor item);

        bool UpdateVariableAdaptorConfiguration(VariableAdaptorConfig item);

        bool UpdateVariableAdaptorItem(string parentName, string name, VariableAdaptorItem item);

        bool UpdateVariableAdaptorState(string parentName, string name, VariableAdaptorState item);

        bool UpdateVariableGroup(string name, VariableGroup item);

        bool DeleteVariables(string parentName, IEnumerable<string> names);

        /// <summary>
        /// Batch updates pass the lookup names and the replacement items as two sequences that the
        /// signature does not tie together; callers keep them in step so each name lines up with
        /// its item.
        /// </summary>
        bool UpdateVariables(string parentName, IEnumerable<string> names, IEnumerable<Variable> items);

        bool InsertStructureMembers(string parentName, IEnumerable<StructureMember> items);

        bool DeleteChannels(IEnumerable<string> names);

        bool DeleteMultiplexerItems(string parentName, IEnumerable<string> names);

        bool DeleteMultiplexerStates(string parentName, IEnumerable<string> names);

        bool DeleteMultiplexers(IEnumerable<string> names);

        bool DeleteStructureMembers(string parentName, IEnumerable<string> names);

        bool DeleteStructures(IEnumerable<string> names);

        bool DeleteUnitClassLanguages(IEnumerable<string> names);

        bool DeleteUnitClassVariables(IEnumerable<string> names);

        /// <summary>
        /// Batch unit-entry deletes take a sequence of int keys under one parentName, so all the
        /// entries removed in one call share that parent.
        /// </summary>
        bool DeleteUnitLanguages(string parentName, IEnumerable<int> names);

        bool DeleteUnitVariables(string parentName, IEnumerable<int> names);

        bool DeleteVariableGroups(IEnumerable<string> names);

        /// <summary>
        /// InsertChannels takes Channel objects whose keys travel inside the items, as with
        /// InsertChannel; batch inserts take no separate sequence of names.
        /// </summary>
        bool InsertChannels(IEnumerable<Channel> items);

        bool InsertMultiplexerItems(string parentName, IEnumerable<MultiplexerItem> items);

        bool InsertMultiplexerStates(string parentName, IEnumerable<MultiplexerState> items);

        bool InsertMultiplexers(IEnumerable<Multiplexer> items);

        bool InsertStructures(IEnumerable<Structure> items);

        bool InsertUnitClassLanguages(IEnumerable<UnitClassLanguage> items);

        bool InsertUnitClassVariables(IEnumerable<UnitClassVariable> items);

        bool InsertUnitLanguages(string parentName, IEnumerable<UnitLanguage> items);

        bool InsertUnitVariables(string parentName, IEnumerable<UnitVariable> items);

        bool InsertVariableGroups(IEnumerable<VariableGroup> items);

        bool UpdateChannels(IEnumerable<string> names, IEnumerable<Channel> items);

        bool UpdateMultiplexerItems(string parentName, IEnumerable<string> names, IEnumerable<MultiplexerItem> items);

        bool UpdateMultiplexerStates(string parentName, IEnumerable<string> names, IEnumerable<MultiplexerState> items);

        bool UpdateMultiplexers(IEnumerable<string> names, IEnumerable<Multiplexer> items);

        bool UpdateStructureMembers(string parentName, IEnumerable<string> names, IEnumerable<StructureMember> items);

        bool UpdateStructures(IEnumerable<string> names, IEnumerable<Structure> items);

        bool UpdateUnitClassLanguages(IEnumerable<string> names, IEnumerable<UnitClassLanguage> items);

        bool UpdateUnitClassVariables(IEnumerable<string> names, IEnumerable<UnitClassVariable> items);

        bool UpdateUnitLanguages(string parentName, IEnumerable<int> names, IEnumerable<UnitLanguage> items);

        bool UpdateUnitVariables(string parentName, IEnumerable<int> names, IEnumerable<UnitVariable> items);

        /// <summary>
        /// Variable groups, like channels and structures, are top-level objects, so their batch
        /// update takes no parentName.
        /// </summary>
        bool UpdateVariableGroups(IEnumerable<string> names, IEnumerable<VariableGroup> items);
    }
}
