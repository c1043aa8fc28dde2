/*
 * Identifies an alarm by its full name rather than its id, with the time, requesting user and
 * optional named parameter values. Helpers let a single instance stand in for a collection or an
 * array.
 */
using System.Collections.Generic;
using System;

namespace RaldeRen.ProjectServerExtension.Alarm
{
    public class AlarmWithName
    {
        /// <summary>
        /// Wraps the new instance in a one-element array, so one alarm can be handed to members
        /// that take a sequence.
        /// </summary>
        public static IEnumerable<AlarmWithName> Create(string alarmFullName, DateTime timestamp, UserInfo userInfo, (string propertyName, object propertyValue)[] parameterValues = null)
        {
            return new[] {new AlarmWithName(alarmFullName, timestamp, userInfo, parameterValues)};
        }

        public AlarmWithName(string alarmFullName, DateTime timestamp, UserInfo userInfo, (string propertyName, object propertyValue)[] parameterValues = null)
        {
            AlarmFullName = alarmFullName;
            Timestamp = timestamp;
            UserInfo = userInfo;
            ParameterValues = parameterValues;
        }

        public string AlarmFullName { get; }
        public DateTime Timestamp { get; }
        public UserInfo UserInfo { get; }
        public (string propertyName, object propertyValue)[] ParameterValues { get; }

        /// <summary>
        /// Implicit conversion to a one-element array. A null reference becomes an array containing
        /// one null entry, not an empty or null array.
        /// </summary>
        public static implicit operator AlarmWithName[](AlarmWithName awn)
        {
            return new[] { awn };
        }
    }
}
