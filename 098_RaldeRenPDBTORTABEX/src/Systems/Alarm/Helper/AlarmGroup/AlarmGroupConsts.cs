/*
 * Holds string constants for alarm groups: a root key under Nodes and column names under Columns.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.AlarmGroup
{
	class AlarmGroupConsts
	{
		internal class Nodes
		{
            internal const string KeyRoot = "AlarmGroups";
        }

        /// <summary>
        /// Each value here is the same text as its constant's name, so renaming a field leaves the
        /// string unchanged.
        /// </summary>
        internal class Columns
        {
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string LanguageText = "LanguageText";
            internal const string ParamNames = "ParamNames";
            internal const string Comment = "Comment";

            /// <summary>
            /// VarAck, VarDisabled and VarState each have a matching BitNo column; VarPriority has
            /// none.
            /// </summary>
            internal const string Enabled = "Enabled";
            internal const string Icon = "Icon";
            internal const string VarAck = "VarAck";
            internal const string VarAckBitNo = "VarAckBitNo";
            internal const string VarDisabled = "VarDisabled";
            internal const string VarDisabledBitNo = "VarDisabledBitNo";
            internal const string VarState = "VarState";
            internal const string VarStateBitNo = "VarStateBitNo";
            internal const string VarPriority = "VarPriority";
        }
    }
}
