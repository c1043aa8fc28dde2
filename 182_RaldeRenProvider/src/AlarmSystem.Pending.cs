/*
 * Reads alarm groups, alarms, alarm types and the configuration out of the project's Alarm nodes
 * and item tables, and routes their writes to the project by method name. Lists come from the node
 * and row helpers in the other part of the class, keyed by GroupKey for groups and TypeKey for
 * alarm types. Each single lookup searches its list for an exact name and takes the first match.
 * The plural writes of classes, free parameters and bit block types and alarms, and all plural
 * updates, pass each item to the matching single write through WriteEach.All.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveLor.PDB;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The parts of the alarm system whose data pages are not written yet (groups, alarms, alarm
    /// types, free parameters, configuration): their writes are refused while the project is
    /// read-only and not supported otherwise. The XML format holds no free parameters: their
    /// getters give null, which the callers take as none.
    /// </summary>
    internal partial class AlarmSystem
    {
        /// <summary>
        /// Each write here passes its own method name to Refuse, so the project can tell which
        /// operation was asked for; the method itself reads and edits nothing.
        /// </summary>
        public bool DeleteAlarm(string parentName, string name) => this.Refuse("DeleteAlarm");

        public bool DeleteAlarmFreeParameter(string name) => this.Refuse("DeleteAlarmFreeParameter");

        public bool DeleteAlarmGroup(string parentName, string name) => this.Refuse("DeleteAlarmGroup");

        public bool DeleteBitBlockAlarm(string parentName, string name) => this.Refuse("DeleteBitBlockAlarm");

        public bool DeleteBitBlockAlarmType(string name) => this.Refuse("DeleteBitBlockAlarmType");

        public bool DeleteNumericalAlarm(string parentName, string name) => this.Refuse("DeleteNumericalAlarm");

        public bool DeleteNumericalAlarmType(string name) => this.Refuse("DeleteNumericalAlarmType");

        /// <summary>
        /// GetAlarms builds the group's whole list first, so one lookup reads all of the group's
        /// rows; a name that matches no row gives null.
        /// </summary>
        public Alarm GetAlarm(string parentName, string name) => this.GetAlarms(parentName).FirstOrDefault(a => a.Name == name);

        /// <summary>
        /// Only the first AlarmConfig node counts, and only its Text becomes the configuration's
        /// Name; with no such node the result is null.
        /// </summary>
        public AlarmConfiguration GetAlarmConfiguartion() => this.Nodes(NodeTypes.AlarmConfig).Select(n => new AlarmConfiguration { Name = n.Text }).FirstOrDefault();

        public AlarmFreeParameter GetAlarmFreeParameter(string name) => null;

        public IEnumerable<AlarmFreeParameter> GetAlarmFreeParameters() => null;

        public AlarmGroup GetAlarmGroup(string parentName, string name) => this.GetAlarmGroups(parentName).FirstOrDefault(g => g.Name == name);

        /// <summary>
        /// GroupKey resolves the dotted parent path, e.g. "A.B", one step at a time from the
        /// "AlarmGroups" node. ToList reads the nodes once, so the returned list does not follow
        /// later changes.
        /// </summary>
        public IEnumerable<AlarmGroup> GetAlarmGroups(string parentName) => this.GroupNodes(parentName).Select(ToAlarmGroup).ToList();

        /// <summary>
        /// The alarms are the rows of the item table under the group node's key, so a nested
        /// group's alarms need its full dotted name, not just its own name.
        /// </summary>
        public IEnumerable<Alarm> GetAlarms(string parentName) => this.Rows(this.GroupKey(parentName)).Select(ToAlarm).ToList();

        public BitBlockAlarm GetBitBlockAlarm(string parentName, string name) => this.GetBitBlockAlarms(parentName).FirstOrDefault(a => a.Name == name);

        public BitBlockAlarmType GetBitBlockAlarmType(string name) => this.GetBitBlockAlarmTypes().FirstOrDefault(t => t.Name == name);

        public IEnumerable<BitBlockAlarmType> GetBitBlockAlarmTypes() => this.Nodes(NodeTypes.BitBlockAlarmType).Select(ToBitBlockAlarmType).ToList();

        /// <summary>
        /// The parent here is an alarm type, not a group: TypeKey finds that type's node key, and
        /// the rows under it are the bit block alarms.
        /// </summary>
        public IEnumerable<BitBlockAlarm> GetBitBlockAlarms(string parentName) => this.Rows(this.TypeKey(NodeTypes.BitBlockAlarmType, parentName)).Select(ToBitBlockAlarm).ToList();

        public NumericalAlarm GetNumericalAlarm(string parentName, string name) => this.GetNumericalAlarms(parentName).FirstOrDefault(a => a.Name == name);

        public NumericalAlarmType GetNumericalAlarmType(string name) => this.GetNumericalAlarmTypes().FirstOrDefault(t => t.Name == name);

        /// <summary>
        /// Value alarm type nodes become NumericalAlarmType, so NodeTypes.ValueAlarmType is the
        /// node kind that holds the numerical types and their alarms.
        /// </summary>
        public IEnumerable<NumericalAlarmType> GetNumericalAlarmTypes() => this.Nodes(NodeTypes.ValueAlarmType).Select(ToNumericalAlarmType).ToList();

        public IEnumerable<NumericalAlarm> GetNumericalAlarms(string parentName) => this.Rows(this.TypeKey(NodeTypes.ValueAlarmType, parentName)).Select(ToNumericalAlarm).ToList();

        public bool InsertAlarm(string parentName, Alarm item) => this.Refuse("InsertAlarm");

        public bool InsertAlarmFreeParameter(AlarmFreeParameter item) => this.Refuse("InsertAlarmFreeParameter");

        public bool InsertAlarmGroup(string parentName, AlarmGroup item) => this.Refuse("InsertAlarmGroup");

        public bool InsertBitBlockAlarm(string parentName, BitBlockAlarm item) => this.Refuse("InsertBitBlockAlarm");

        public bool InsertBitBlockAlarmType(BitBlockAlarmType item) => this.Refuse("InsertBitBlockAlarmType");

        public bool InsertNumericalAlarm(string parentName, NumericalAlarm item) => this.Refuse("InsertNumericalAlarm");

        public bool InsertNumericalAlarmType(NumericalAlarmType item) => this.Refuse("InsertNumericalAlarmType");

        public bool UpdateAlarm(string parentName, string name, Alarm item) => this.Refuse("UpdateAlarm");

        public bool UpdateAlarmConfiguartion(AlarmConfiguration item) => this.Refuse("UpdateAlarmConfiguartion");

        public bool UpdateAlarmFreeParameter(string name, AlarmFreeParameter item) => this.Refuse("UpdateAlarmFreeParameter");

        public bool UpdateAlarmGroup(string parentName, string name, AlarmGroup item) => this.Refuse("UpdateAlarmGroup");

        public bool UpdateBitBlockAlarm(string parentName, string name, BitBlockAlarm item) => this.Refuse("UpdateBitBlockAlarm");

        public bool UpdateBitBlockAlarmType(string name, BitBlockAlarmType item) => this.Refuse("UpdateBitBlockAlarmType");

        public bool UpdateNumericalAlarm(string parentName, string name, NumericalAlarm item) => this.Refuse("UpdateNumericalAlarm");

        public bool UpdateNumericalAlarmType(string name, NumericalAlarmType item) => this.Refuse("UpdateNumericalAlarmType");

        public bool DeleteAlarmGroups(string parentName, IEnumerable<string> names) => this.Refuse("DeleteAlarmGroups");

        public bool InsertAlarmGroups(string parentName, IEnumerable<AlarmGroup> items) => this.Refuse("InsertAlarmGroups");

        public bool DeleteAlarms(string parentName, IEnumerable<string> names) => this.Refuse("DeleteAlarms");

        public bool InsertAlarms(string parentName, IEnumerable<Alarm> items) => this.Refuse("InsertAlarms");

        public bool DeleteNumericalAlarmTypes(IEnumerable<string> names) => this.Refuse("DeleteNumericalAlarmTypes");

        public bool InsertNumericalAlarmTypes(IEnumerable<NumericalAlarmType> items) => this.Refuse("InsertNumericalAlarmTypes");

        public bool DeleteNumericalAlarms(string parentName, IEnumerable<string> names) => this.Refuse("DeleteNumericalAlarms");

        public bool InsertNumericalAlarms(string parentName, IEnumerable<NumericalAlarm> items) => this.Refuse("InsertNumericalAlarms");

        /// <summary>
        /// Every refused write in this class ends here, and its result is whatever the project's
        /// Refuse gives for that name.
        /// </summary>
        private bool Refuse(string name) => this.project.Refuse(name);

        /// <summary>
        /// DeleteAlarmClass really edits the class page. This batch and the other class batches
        /// below therefore make real changes, with one page read and write per name rather than one
        /// for the whole batch.
        /// </summary>
        public bool DeleteAlarmClasses(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteAlarmClass(name));

        /// <summary>
        /// Free parameters and bit block types and alarms have no batch method of their own. Each
        /// item goes through its single write, and so reaches Refuse once per item.
        /// </summary>
        public bool DeleteAlarmFreeParameters(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteAlarmFreeParameter(name));

        public bool DeleteBitBlockAlarmTypes(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteBitBlockAlarmType(name));

        public bool DeleteBitBlockAlarms(string parentName, IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteBitBlockAlarm(parentName, name));

        public bool InsertAlarmClasses(IEnumerable<AlarmClass> items) => WriteEach.All(items, item => this.InsertAlarmClass(item));

        public bool InsertAlarmFreeParameters(IEnumerable<AlarmFreeParameter> items) => WriteEach.All(items, item => this.InsertAlarmFreeParameter(item));

        public bool InsertBitBlockAlarmTypes(IEnumerable<BitBlockAlarmType> items) => WriteEach.All(items, item => this.InsertBitBlockAlarmType(item));

        public bool InsertBitBlockAlarms(string parentName, IEnumerable<BitBlockAlarm> items) => WriteEach.All(items, item => this.InsertBitBlockAlarm(parentName, item));

        /// <summary>
        /// Each call of the lambda gets a name together with an item. UpdateAlarmClass finds the
        /// existing row by that name and fills it from the item, so a name with no row changes
        /// nothing.
        /// </summary>
        public bool UpdateAlarmClasses(IEnumerable<string> names, IEnumerable<AlarmClass> items) => WriteEach.All(names, items, (name, item) => this.UpdateAlarmClass(name, item));

        public bool UpdateAlarmFreeParameters(IEnumerable<string> names, IEnumerable<AlarmFreeParameter> items) => WriteEach.All(names, items, (name, item) => this.UpdateAlarmFreeParameter(name, item));

        /// <summary>
        /// Unlike the group and alarm inserts and deletes above, group and alarm updates go through
        /// the batch helper, and each single update is then refused by its own name.
        /// </summary>
        public bool UpdateAlarmGroups(string parentName, IEnumerable<string> names, IEnumerable<AlarmGroup> items) => WriteEach.All(names, items, (name, item) => this.UpdateAlarmGroup(parentName, name, item));

        public bool UpdateAlarms(string parentName, IEnumerable<string> names, IEnumerable<Alarm> items) => WriteEach.All(names, items, (name, item) => this.UpdateAlarm(parentName, name, item));

        public bool UpdateBitBlockAlarmTypes(IEnumerable<string> names, IEnumerable<BitBlockAlarmType> items) => WriteEach.All(names, items, (name, item) => this.UpdateBitBlockAlarmType(name, item));

        public bool UpdateBitBlockAlarms(string parentName, IEnumerable<string> names, IEnumerable<BitBlockAlarm> items) => WriteEach.All(names, items, (name, item) => this.UpdateBitBlockAlarm(parentName, name, item));

        public bool UpdateNumericalAlarmTypes(IEnumerable<string> names, IEnumerable<NumericalAlarmType> items) => WriteEach.All(names, items, (name, item) => this.UpdateNumericalAlarmType(name, item));

        public bool UpdateNumericalAlarms(string parentName, IEnumerable<string> names, IEnumerable<NumericalAlarm> items) => WriteEach.All(names, items, (name, item) => this.UpdateNumericalAlarm(parentName, name, item));
    }
}
