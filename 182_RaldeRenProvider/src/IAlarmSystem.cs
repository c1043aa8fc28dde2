/*
 * Declares the editing contract for a project's alarm data, reached through IProject.GetSystem
 * with this interface as the type argument and tied back to its project through ISystem.Project.
 * Alarm classes, free parameters, numerical alarm types and bit block alarm types are addressed by
 * name alone. Alarms, alarm groups, numerical alarms and bit block alarms also take a parentName
 * that picks the object they sit under. Each collection has single-object get, list, insert,
 * update and delete methods plus batch forms over sequences, and every write returns a bool. The
 * alarm configuration is one unkeyed object with only a getter and an updater.
 */
using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The alarm system: alarm classes, groups, alarms, numerical and bit block alarm types, free parameters and the alarm configuration.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface IAlarmSystem : ISystem
    {
        /// <summary>
        /// Takes parentName as well as name because an alarm is looked up inside the object that
        /// holds it, unlike an alarm class, which is addressed by its name alone.
        /// </summary>
        bool DeleteAlarm(string parentName, string name);

        bool DeleteAlarmClass(string name);

        bool DeleteAlarmFreeParameter(string name);

        bool DeleteAlarmGroup(string parentName, string name);

        bool DeleteBitBlockAlarm(string parentName, string name);

        bool DeleteBitBlockAlarmType(string name);

        bool DeleteNumericalAlarm(string parentName, string name);

        bool DeleteNumericalAlarmType(string name);

        Alarm GetAlarm(string parentName, string name);

        AlarmClass GetAlarmClass(string name);

        IEnumerable<AlarmClass> GetAlarmClasses();

        /// <summary>
        /// The alarm configuration has no key and no insert or delete, so callers read it here and
        /// write the edited object back through UpdateAlarmConfiguartion.
        /// </summary>
        AlarmConfiguration GetAlarmConfiguartion();

        AlarmFreeParameter GetAlarmFreeParameter(string name);

        IEnumerable<AlarmFreeParameter> GetAlarmFreeParameters();

        AlarmGroup GetAlarmGroup(string parentName, string name);

        /// <summary>
        /// Lists the groups under one parent; pass the same parentName to GetAlarmGroup,
        /// InsertAlarmGroup and the other group methods to stay within that parent.
        /// </summary>
        IEnumerable<AlarmGroup> GetAlarmGroups(string parentName);

        IEnumerable<Alarm> GetAlarms(string parentName);

        BitBlockAlarm GetBitBlockAlarm(string parentName, string name);

        BitBlockAlarmType GetBitBlockAlarmType(string name);

        IEnumerable<BitBlockAlarmType> GetBitBlockAlarmTypes();

        IEnumerable<BitBlockAlarm> GetBitBlockAlarms(string parentName);

        NumericalAlarm GetNumericalAlarm(string parentName, string name);

        NumericalAlarmType GetNumericalAlarmType(string name);

        IEnumerable<NumericalAlarmType> GetNumericalAlarmTypes();

        IEnumerable<NumericalAlarm> GetNumericalAlarms(string parentName);

        /// <summary>
        /// Insert takes no separate name: top-level kinds take the new object alone, and nested
        /// kinds add only parentName, so the new object's key has to be carried by the item itself.
        /// </summary>
        bool InsertAlarm(string parentName, Alarm item);

        bool InsertAlarmClass(AlarmClass item);

        bool InsertAlarmFreeParameter(AlarmFreeParameter item);

        bool InsertAlarmGroup(string parentName, AlarmGroup item);

        bool InsertBitBlockAlarm(string parentName, BitBlockAlarm item);

        bool InsertBitBlockAlarmType(BitBlockAlarmType item);

        bool InsertNumericalAlarm(string parentName, NumericalAlarm item);

        bool InsertNumericalAlarmType(NumericalAlarmType item);

        /// <summary>
        /// Update passes the name that finds the stored object separately from item, so the lookup
        /// does not depend on what item holds.
        /// </summary>
        bool UpdateAlarm(string parentName, string name, Alarm item);

        bool UpdateAlarmClass(string name, AlarmClass item);

        bool UpdateAlarmConfiguartion(AlarmConfiguration item);

        bool UpdateAlarmFreeParameter(string name, AlarmFreeParameter item);

        bool UpdateAlarmGroup(string parentName, string name, AlarmGroup item);

        bool UpdateBitBlockAlarm(string parentName, string name, BitBlockAlarm item);

        bool UpdateBitBlockAlarmType(string name, BitBlockAlarmType item);

        bool UpdateNumericalAlarm(string parentName, string name, NumericalAlarm item);

        bool UpdateNumericalAlarmType(string name, NumericalAlarmType item);

        /// <summary>
        /// Batch forms start here: each takes a sequence of names or items in place of one, with a
        /// single parentName for nested kinds, and returns one bool for the whole call rather than
        /// one per object.
        /// </summary>
        bool DeleteAlarmGroups(string parentName, IEnumerable<string> names);

        bool InsertAlarmGroups(string parentName, IEnumerable<AlarmGroup> items);

        bool DeleteAlarms(string parentName, IEnumerable<string> names);

        bool InsertAlarms(string parentName, IEnumerable<Alarm> items);

        bool DeleteNumericalAlarmTypes(IEnumerable<string> names);

        bool InsertNumericalAlarmTypes(IEnumerable<NumericalAlarmType> items);

        bool DeleteNumericalAlarms(string parentName, IEnumerable<string> names);

        bool InsertNumericalAlarms(string parentName, IEnumerable<NumericalAlarm> items);

        bool DeleteAlarmClasses(IEnumerable<string> names);

        bool DeleteAlarmFreeParameters(IEnumerable<string> names);

        bool DeleteBitBlockAlarmTypes(IEnumerable<string> names);

        bool DeleteBitBlockAlarms(string parentName, IEnumerable<string> names);

        bool InsertAlarmClasses(IEnumerable<AlarmClass> items);

        bool InsertAlarmFreeParameters(IEnumerable<AlarmFreeParameter> items);

        bool InsertBitBlockAlarmTypes(IEnumerable<BitBlockAlarmType> items);

        bool InsertBitBlockAlarms(string parentName, IEnumerable<BitBlockAlarm> items);

        /// <summary>
        /// Batch updates take the lookup names and the replacement items as two separate sequences,
        /// as UpdateAlarmClass(name, item) does for one object; the signature does not tie each
        /// name to its item, so callers must keep the two sequences in step.
        /// </summary>
        bool UpdateAlarmClasses(IEnumerable<string> names, IEnumerable<AlarmClass> items);

        bool UpdateAlarmFreeParameters(IEnumerable<string> names, IEnumerable<AlarmFreeParameter> items);

        /// <summary>
        /// Nested batch updates take one parentName, so every group listed in one call must lie
        /// under the same parent, and groups under different parents need separate calls.
        /// </summary>
        bool UpdateAlarmGroups(string parentName, IEnumerable<string> names, IEnumerable<AlarmGroup> items);

        bool UpdateAlarms(string parentName, IEnumerable<string> names, IEnumerable<Alarm> items);

        bool UpdateBitBlockAlarmTypes(IEnumerable<string> names, IEnumerable<BitBlockAlarmType> items);

        bool UpdateBitBlockAlarms(string parentName, IEnumerable<string> names, IEnumerable<BitBlockAlarm> items);

        bool UpdateNumericalAlarmTypes(IEnumerable<string> names, IEnumerable<NumericalAlarmType> items);

        bool UpdateNumericalAlarms(string parentName, IEnumerable<string> names, IEnumerable<NumericalAlarm> items);
    }
}
