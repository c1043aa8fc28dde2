using System;
using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The parts of the alarm system whose data pages are not read yet (groups, alarms, alarm types,
    /// free parameters, configuration): their getters give null, which the callers take as none;
    /// their writes are refused.
    /// </summary>
    internal partial class AlarmSystem
    {
        public void DeleteAlarm(string parentName, string name) => throw new NotSupportedException("DeleteAlarm: not written yet");

        public void DeleteAlarmFreeParameter(string name) => throw new NotSupportedException("DeleteAlarmFreeParameter: not written yet");

        public void DeleteAlarmGroup(string parentName, string name) => throw new NotSupportedException("DeleteAlarmGroup: not written yet");

        public void DeleteBitBlockAlarm(string parentName, string name) => throw new NotSupportedException("DeleteBitBlockAlarm: not written yet");

        public void DeleteBitBlockAlarmType(string name) => throw new NotSupportedException("DeleteBitBlockAlarmType: not written yet");

        public void DeleteNumericalAlarm(string parentName, string name) => throw new NotSupportedException("DeleteNumericalAlarm: not written yet");

        public void DeleteNumericalAlarmType(string name) => throw new NotSupportedException("DeleteNumericalAlarmType: not written yet");

        public Alarm GetAlarm(string parentName, string name) => null;

        public AlarmConfiguration GetAlarmConfiguartion() => null;

        public AlarmFreeParameter GetAlarmFreeParameter(string name) => null;

        public IEnumerable<AlarmFreeParameter> GetAlarmFreeParameters() => null;

        public AlarmGroup GetAlarmGroup(string parentName, string name) => null;

        public IEnumerable<AlarmGroup> GetAlarmGroups(string parentName) => null;

        public IEnumerable<Alarm> GetAlarms(string parentName) => null;

        public BitBlockAlarm GetBitBlockAlarm(string parentName, string name) => null;

        public BitBlockAlarmType GetBitBlockAlarmType(string name) => null;

        public IEnumerable<BitBlockAlarmType> GetBitBlockAlarmTypes() => null;

        public IEnumerable<BitBlockAlarm> GetBitBlockAlarms(string parentName) => null;

        public NumericalAlarm GetNumericalAlarm(string parentName, string name) => null;

        public NumericalAlarmType GetNumericalAlarmType(string name) => null;

        public IEnumerable<NumericalAlarmType> GetNumericalAlarmTypes() => null;

        public IEnumerable<NumericalAlarm> GetNumericalAlarms(string parentName) => null;

        public void InsertAlarm(string parentName, Alarm item) => throw new NotSupportedException("InsertAlarm: not written yet");

        public void InsertAlarmFreeParameter(AlarmFreeParameter item) => throw new NotSupportedException("InsertAlarmFreeParameter: not written yet");

        public void InsertAlarmGroup(string parentName, AlarmGroup item) => throw new NotSupportedException("InsertAlarmGroup: not written yet");

        public void InsertBitBlockAlarm(string parentName, BitBlockAlarm item) => throw new NotSupportedException("InsertBitBlockAlarm: not written yet");

        public void InsertBitBlockAlarmType(BitBlockAlarmType item) => throw new NotSupportedException("InsertBitBlockAlarmType: not written yet");

        public void InsertNumericalAlarm(string parentName, NumericalAlarm item) => throw new NotSupportedException("InsertNumericalAlarm: not written yet");

        public void InsertNumericalAlarmType(NumericalAlarmType item) => throw new NotSupportedException("InsertNumericalAlarmType: not written yet");

        public void UpdateAlarm(string parentName, string name, Alarm item) => throw new NotSupportedException("UpdateAlarm: not written yet");

        public void UpdateAlarmConfiguartion(AlarmConfiguration item) => throw new NotSupportedException("UpdateAlarmConfiguartion: not written yet");

        public void UpdateAlarmFreeParameter(string name, AlarmFreeParameter item) => throw new NotSupportedException("UpdateAlarmFreeParameter: not written yet");

        public void UpdateAlarmGroup(string parentName, string name, AlarmGroup item) => throw new NotSupportedException("UpdateAlarmGroup: not written yet");

        public void UpdateBitBlockAlarm(string parentName, string name, BitBlockAlarm item) => throw new NotSupportedException("UpdateBitBlockAlarm: not written yet");

        public void UpdateBitBlockAlarmType(string name, BitBlockAlarmType item) => throw new NotSupportedException("UpdateBitBlockAlarmType: not written yet");

        public void UpdateNumericalAlarm(string parentName, string name, NumericalAlarm item) => throw new NotSupportedException("UpdateNumericalAlarm: not written yet");

        public void UpdateNumericalAlarmType(string name, NumericalAlarmType item) => throw new NotSupportedException("UpdateNumericalAlarmType: not written yet");
    }
}
