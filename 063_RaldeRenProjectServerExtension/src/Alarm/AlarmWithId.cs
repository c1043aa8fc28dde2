/*
 * Identifies an alarm by numeric id together with the time, the requesting user and optional named
 * parameter values. Helpers wrap one instance in an array so single alarms fit APIs that take
 * collections.
 */
using System.Collections.Generic;
using System;

namespace RaldeRen.ProjectServerExtension.Alarm
{
    public class AlarmWithId
    {
        /// <summary>
        /// Returns a one-element array typed as IEnumerable, for callers that expect a sequence of
        /// alarms.
        /// </summary>
        public static IEnumerable<AlarmWithId> Create(uint alarmId, DateTime timestamp, UserInfo userInfo, (string propertyName, object propertyValue)[] parameterValues = null)
        {
            return new[] {new AlarmWithId(alarmId, timestamp, userInfo, parameterValues)};
        }

        public AlarmWithId(uint alarmId, DateTime timestamp, UserInfo userInfo, (string propertyName, object propertyValue)[] parameterValues = null)
        {
            AlarmId = alarmId;
            Timestamp = timestamp;
            UserInfo = userInfo;
            ParameterValues = parameterValues;
        }

        public uint AlarmId { get; }
        public DateTime Timestamp { get; }
        public UserInfo UserInfo { get; }
        public (string propertyName, object propertyValue)[] ParameterValues { get; }

        /// <summary>
        /// Lets a single AlarmWithId be passed where an AlarmWithId[] is expected. A null reference
        /// converts to an array holding one null element.
        /// </summary>
        public static implicit operator AlarmWithId[](AlarmWithId awn)
        {
            return new[] {awn};
        }
    }
}
