/*
 * Holds the string keys for the alarm system configuration: the configuration node key and the
 * column names that AlarmConfigurationHelper uses. The same key links each editor table column,
 * its configuration entry and the row value that is read back.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Configuration
{
    internal class AlarmConfigurationConsts
    {
        internal class Nodes
        {
            /// <summary>
            /// AlarmConfigurationHelper uses this as the key of the configuration node it adds
            /// under the system root.
            /// </summary>
            internal const string KeyRoot = "AlarmSystemConfiguration";
        }
        internal class Columns
        {
            internal const string Trigger = "Trigger";
            internal const string SystemAlarmPriority = "SystemAlarmPriority";
            internal const string ResetAck = "ResetAck";
            internal const string SaveAlarmStateActive = "SaveAlarmStateActive";
            internal const string SaveAlarmStateActiveAcknowledged = "SaveAlarmStateActiveAcknowledged";
            internal const string SaveAlarmStateInactive = "SaveAlarmStateInactive";
            internal const string SaveAlarmStateInactiveAcknowledged = "SaveAlarmStateInactiveAcknowledged";
            internal const string SaveAlarmStateCleared = "SaveAlarmStateCleared";
            internal const string StateBitMode = "StateBitMode";

        }
    }
}
