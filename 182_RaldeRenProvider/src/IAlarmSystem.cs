using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The alarm system: alarm classes, groups, alarms, numerical and bit block alarm types, free parameters and the alarm configuration.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface IAlarmSystem : ISystem
    {
        void DeleteAlarm(string parentName, string name);

        void DeleteAlarmClass(string name);

        void DeleteAlarmFreeParameter(string name);

        void DeleteAlarmGroup(string parentName, string name);

        void DeleteBitBlockAlarm(string parentName, string name);

        void DeleteBitBlockAlarmType(string name);

        void DeleteNumericalAlarm(string parentName, string name);

        void DeleteNumericalAlarmType(string name);

        Alarm GetAlarm(string parentName, string name);

        AlarmClass GetAlarmClass(string name);

        IEnumerable<AlarmClass> GetAlarmClasses();

        AlarmConfiguration GetAlarmConfiguartion();

        AlarmFreeParameter GetAlarmFreeParameter(string name);

        IEnumerable<AlarmFreeParameter> GetAlarmFreeParameters();

        AlarmGroup GetAlarmGroup(string parentName, string name);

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

        void InsertAlarm(string parentName, Alarm item);

        void InsertAlarmClass(AlarmClass item);

        void InsertAlarmFreeParameter(AlarmFreeParameter item);

        void InsertAlarmGroup(string parentName, AlarmGroup item);

        void InsertBitBlockAlarm(string parentName, BitBlockAlarm item);

        void InsertBitBlockAlarmType(BitBlockAlarmType item);

        void InsertNumericalAlarm(string parentName, NumericalAlarm item);

        void InsertNumericalAlarmType(NumericalAlarmType item);

        void UpdateAlarm(string parentName, string name, Alarm item);

        void UpdateAlarmClass(string name, AlarmClass item);

        void UpdateAlarmConfiguartion(AlarmConfiguration item);

        void UpdateAlarmFreeParameter(string name, AlarmFreeParameter item);

        void UpdateAlarmGroup(string parentName, string name, AlarmGroup item);

        void UpdateBitBlockAlarm(string parentName, string name, BitBlockAlarm item);

        void UpdateBitBlockAlarmType(string name, BitBlockAlarmType item);

        void UpdateNumericalAlarm(string parentName, string name, NumericalAlarm item);

        void UpdateNumericalAlarmType(string name, NumericalAlarmType item);
    }
}
