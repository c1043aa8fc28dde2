/*
 * Holds string constants that name keys: one root key under Nodes and a flat set of setting keys
 * under Columns. Each constant's value is spelled exactly like its identifier, so the identifier
 * shows the literal text that references to it will use.
 */
namespace MelveLor.PDB.Access.Systems.Alarm.Helper.Configuration
{
    /// <summary>
    /// Has no access modifier, so it is internal to its assembly; it only groups the two nested
    /// classes and has no members of its own.
    /// </summary>
    class AlarmConfigurationConsts
    {
        internal class Nodes
        {
            /// <summary>
            /// The only constant in Nodes, kept apart from the per-setting names in Columns.
            /// </summary>
            internal const string KeyRoot = "AlarmSystemConfiguration";
        }

        internal class Columns
        {
            /// <summary>
            /// Changing a value here changes the key text at every reference, while renaming only
            /// the identifier leaves that text as it is.
            /// </summary>
            internal const string AlarmPath = "AlarmPath";
            internal const string FileName = "FileName";
            internal const string ParamNames = "ParamNames";
            internal const string MaxSizeKb = "MaxSizeKb";
            internal const string MaxFiles = "MaxFiles";
            internal const string FastSave = "FastSave";
            internal const string PageEvent = "PageEvent";
            internal const string DataSystem = "DataSystem";
            internal const string DataServer = "DataServer";
            internal const string DataServerUsername = "DataServerUsername";
            internal const string DataServerPassword = "DataServerPassword";
            internal const string UseMachineName = "UseMachineName";
            internal const string Trigger = "Trigger";
            internal const string SystemAlarmPriority = "SystemAlarmPriority";
            internal const string ResetAck = "ResetAck";

            /// <summary>
            /// One group key followed by five per-state keys: Active, ActiveAcknowledged, Inactive,
            /// InactiveAcknowledged and Cleared.
            /// </summary>
            internal const string SaveStates = "SaveStates";
            internal const string SaveAlarmStateActive = "SaveAlarmStateActive";
            internal const string SaveAlarmStateActiveAcknowledged = "SaveAlarmStateActiveAcknowledged";
            internal const string SaveAlarmStateInactive = "SaveAlarmStateInactive";
            internal const string SaveAlarmStateInactiveAcknowledged = "SaveAlarmStateInactiveAcknowledged";
            internal const string SaveAlarmStateCleared = "SaveAlarmStateCleared";
            /// <summary>
            /// Mirrors the save group with four per-state keys; there is no key for the Cleared
            /// state here.
            /// </summary>
            internal const string PrintStates = "PrintStates";
            internal const string PrintAlarmStateActive = "PrintAlarmStateActive";
            internal const string PrintAlarmStateActiveAcknowledged = "PrintAlarmStateActiveAcknowledged";
            internal const string PrintAlarmStateInactive = "PrintAlarmStateInactive";
            internal const string PrintAlarmStateInactiveAcknowledged = "PrintAlarmStateInactiveAcknowledged";

            internal const string FlushFileBuffers = "FlushFileBuffers";
            internal const string StateBitMode = "StateBitMode";
            internal const string PrinterPort = "PrinterPort";
            /// <summary>
            /// Four separate time format keys follow: out, ack, in and current time.
            /// </summary>
            internal const string OutTimeFormat = "OutTimeFormat";
            internal const string AckTimeFormat = "AckTimeFormat";
            internal const string InTimeFormat = "InTimeFormat";
            internal const string CurrentTimeFormat = "CurrentTimeFormat";
            internal const string ColumnWidths = "ColumnWidths";
            internal const string PrintColumns = "PrintColumns";
            internal const string FreeParameters = "FreeParameters";
        }
    }
}
