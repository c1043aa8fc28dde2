namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Types
{
    /// <summary>
	/// Konstanten für die BitBlockAlarm.
	/// </summary>
    internal class BitBlockAlarmConsts
    {
        /// <summary>
        /// Die Konstanten für die Nodes.
        /// </summary>
        internal class Nodes
        {
            /// <summary>
            /// Der Key.
            /// </summary>
            internal const string KeyRoot = "BitBlockAlarms";
        }

        /// <summary>
        /// Die Konstanten für die Spalten.
        /// </summary>
        internal class Columns
        {
            /// <summary>
            /// Der Value.
            /// </summary>
            internal const string Value = "Value";
        }
    }
}
