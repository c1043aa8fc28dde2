/*
 * Holds string constants for alarm group data: one root node key and the column names. Each column
 * constant's value matches its own name, but the root key's value does not.
 */
namespace MelveLor.PDB.Access.Systems.Alarm.Helper.AlarmGroup
{
    class AlarmGroupConsts
    {
        #region Node definitions

        internal class Nodes
        {
            /// <summary>
            /// Its value is "AlarmGroups", not its constant's name.
            /// </summary>
            internal const string KeyRoot = "AlarmGroups";
        }

        #endregion

        #region Column definitions

        /// <summary>
        /// Each Var column except VarPriority has a matching BitNo column.
        /// </summary>
        internal class Columns
        {
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string Comment = "Comment";
            internal const string Enabled = "Enabled";
            internal const string Icon = "Icon";
            internal const string HelpID = "HelpID";
            internal const string VarAck = "VarAck";
            internal const string VarAckBitNo = "VarAckBitNo";
            internal const string VarDisabled = "VarDisabled";
            internal const string VarDisabledBitNo = "VarDisabledBitNo";
            internal const string VarState = "VarState";
            internal const string VarStateBitNo = "VarStateBitNo";
            internal const string VarPriority = "VarPriority";
        }

        #endregion
    }
}
