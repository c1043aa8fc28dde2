/*
 * Holds the string keys for the alarm definitions: the root node key and the column names that
 * alarm rows use. Callers refer to these constants so the same key is spelled the same way
 * everywhere.
 */
using System;

namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Alarm
{
    /// <summary>
    /// Two nested groups: Nodes for tree node keys and Columns for data column names.
    /// </summary>
    internal class AlarmConsts
    {
        internal class Nodes
        {
            internal const string KeyRoot = "Alarms";
        }

        internal class Columns
        {            
            internal const string Name = "Name";
            internal const string LanguageText = "LanguageText";
            internal const string ParamNames = "ParamNames";
            /// <summary>
            /// The constant's name and its value differ: the column key is "LocalizedName".
            /// </summary>
            internal const string LocalizableText = "LocalizedName";
            internal const string Comment = "Comment";
            internal const string AType = "AType";
            /// <summary>
            /// AType and AlarmType are separate columns, and AlarmType maps to the key "Type".
            /// </summary>
            internal const string AlarmType = "Type";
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
