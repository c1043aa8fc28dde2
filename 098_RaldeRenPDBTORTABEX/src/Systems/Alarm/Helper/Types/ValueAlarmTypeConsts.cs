/*
 * String constants for the table of value alarm types: the local name of its root node and the
 * names of its columns.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Types
{
	internal class ValueAlarmTypeConsts
	{
		#region Constants

		/// <summary>
		/// Konstanten für den Nodes.Node.LocalName der DataTable.
		/// </summary>
		internal class Nodes
		{
			/// <summary>
			/// Differs from the ValueAlarms root kept in the value alarm constants.
			/// </summary>
			internal const string KeyRoot = "ValueAlarmTypes";
		}

		/// <summary>
		/// Konstanten für den Nodes.Node.LocalName der DataTable.
		/// </summary>
		internal class Columns
		{
            internal const string Name = "Name";
			internal const string Comment = "Comment";
			/// <summary>
			/// Eight columns, from here through Param2Mode, each named with a Mode suffix.
			/// </summary>
			internal const string AlarmClassMode = "AlarmClassMode";
			internal const string ResetMode = "ResetMode";
			internal const string TextMode = "TextMode";
			internal const string PriorityMode = "PriorityMode";
			internal const string StateVarMode = "StateVarMode";
			internal const string AckVarMode = "AckVarMode";
            internal const string Param1Mode = "Param1Mode";
            internal const string Param2Mode = "Param2Mode";

		}

		#endregion
	}
}
