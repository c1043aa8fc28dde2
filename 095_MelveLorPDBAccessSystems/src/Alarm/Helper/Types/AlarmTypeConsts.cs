namespace MelveLor.PDB.Access.Systems.Alarm.Helper.Types
{
    /// <summary>
    /// Einige wichtige Konstanten für Alarm-Typen
    /// </summary>
    internal class AlarmTypeConsts
    {
        /// <summary>
        /// Die Columns-Klasse enthält die Namen der benötigten Spalten.
        /// </summary>
        internal class Columns
        {
            /// <summary>
            /// Die Alarm-Name-Spalte
            /// </summary>
            internal const string Name = "Name";
            /// <summary>
            /// Die TextMode-Spalte
            /// </summary>
            internal const string TextMode = "TextMode";
            /// <summary>
            /// Die PriorityMode-Spalte
            /// </summary>
            internal const string PriorityMode = "PriorityMode";
            /// <summary>
            /// Die Comment-Spalte
            /// </summary>
            internal const string Comment = "Comment";
            /// <summary>
            /// Die "StateVarMode"-Spalte
            /// </summary>
            internal const string StateVarMode = "StateVarMode";
            /// <summary>
            /// Die "AckVarMode"-Spalte.
            /// </summary>
            internal const string AckVarMode = "AckVarMode";
            /// <summary>
            /// Die "Param1Mode"-Spalte.
            /// </summary>
            internal const string Param1Mode = "Param1Mode";
            /// <summary>
            /// Die "Param2Mode"-Spalte.
            /// </summary>
            internal const string Param2Mode = "Param2Mode";
            /// <summary>
            /// Die "AlarmClassMode"-Spalte.
            /// </summary>
            internal const string AlarmClassMode = "AlarmClassMode";
            /// <summary>
            /// Die "ResetMode"-Spalte.
            /// </summary>
            internal const string ResetMode = "ResetMode";
        }
    }
}
