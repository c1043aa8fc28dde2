/*
 * Holds the fixed string keys for alarm data, a root node name and the column names, grouped in
 * nested classes so callers write AlarmConsts.Columns.Name rather than repeating literals.
 */
using System;


namespace MelveLor.PDB.Access.Systems.Alarm.Helper.Alarm
{
    internal class AlarmConsts
    {
        // Nodenkeys
        internal class Nodes
        {
            internal const string KeyRoot = "Alarms";
        }


        // Spaltennamen
        internal class Columns
        {
            internal const string Name = "Name";
            internal const string Comment = "Comment";
            internal const string AType = "AType";
            /// <summary>
            /// A constant's name is not always its column text: AType holds "AType" but AlarmType
            /// holds "Type", and AlarmTypeName holds "TypeName", so look at the value when matching
            /// a column.
            /// </summary>
            internal const string AlarmType = "Type";
            internal const string AlarmTypeID = "AlarmTypeID";
            internal const string AlarmTypeName = "TypeName";
            internal const string ClassID = "ClassID";
            internal const string Priority = "Priority";
            internal const string LowActive = "LowActive";
            internal const string VarEvent = "VarEvent";
            internal const string VarEventBitNo = "VarEventBitNo";
            internal const string VarState = "VarState";
            internal const string VarStateBitNo = "VarStateBitNo";
            internal const string VarAck = "VarAck";
            internal const string VarAckBitno = "VarAckBitno";
            internal const string Parameter1 = "Parameter1";
            internal const string Parameter2 = "Parameter2";
            internal const string Enabled = "Enabled";
        }
    }
}
