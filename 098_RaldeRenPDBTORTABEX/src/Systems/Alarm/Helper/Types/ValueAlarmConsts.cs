namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Types
{
	internal class ValueAlarmConsts
	{
		/// <summary>
		/// Konstanten für den Nodes.Node.LocalName der DataTable.
		/// </summary>
		internal class Nodes
		{
			/// <summary>
			/// Node local name of the value alarms root in the DataTable.
			/// </summary>
			internal const string KeyRoot = "ValueAlarms";
		}

		/// <summary>
		/// Konstanten für den Nodes.Node.LocalName der DataTable.
		/// </summary>
		internal class Columns
		{
			internal const string Value = "Value";
		}
	}
}
