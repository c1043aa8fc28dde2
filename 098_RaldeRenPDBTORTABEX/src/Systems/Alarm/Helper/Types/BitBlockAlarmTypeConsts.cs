/*
 * Holds string constants for bit block alarm types: the key of their root node and the column
 * names of the type table. These include mode columns for the alarm class, text, priority, state
 * and acknowledge variables, and both parameters.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Types
{
    class BitBlockAlarmTypeConsts
    {
        internal class Nodes
        {
            internal const string KeyRoot = "BitBlockAlarmTypes";
        }

        internal class Columns
        {
            internal const string Name = "Name";
            internal const string Comment = "Comment";
            internal const string AlarmClassMode = "AlarmClassMode";
            internal const string TextMode = "TextMode";
            internal const string PriorityMode = "PriorityMode";
            internal const string StateVarMode = "StateVarMode";
            internal const string AckVarMode = "AckVarMode";
            internal const string Param1Mode = "Param1Mode";
            internal const string Param2Mode = "Param2Mode";
        }
    }
}
