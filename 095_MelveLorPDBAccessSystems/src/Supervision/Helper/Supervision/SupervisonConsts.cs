/*
 * Holds the column names of supervision items as string constants, among them the VarSet and
 * VarSetBitNo pair and eight numbered parameter columns; SupervisionHelper passes Name to
 * EditorTableHelper when it saves items.
 */
namespace MelveLor.PDB.Access.Systems.Supervision.Helper.Supervision
{
    internal class SupervisonConsts
    {
        #region [internal] Class Columns
        internal class Columns
        {
            internal const string Name = "Name";
            internal const string DefSupervise = "DefSupervise";
            internal const string VarSet = "VarSet";
            internal const string VarSetBitNo = "VarSetBitNo";
            internal const string Enabled = "Enabled";
            internal const string Comment = "Comment";
            /// <summary>
            /// Parameter1 to Parameter8 are eight separate names, so a ninth parameter column would
            /// need a new constant here.
            /// </summary>
            internal const string Parameter1 = "Parameter1";
            internal const string Parameter2 = "Parameter2";
            internal const string Parameter3 = "Parameter3";
            internal const string Parameter4 = "Parameter4";
            internal const string Parameter5 = "Parameter5";
            internal const string Parameter6 = "Parameter6";
            internal const string Parameter7 = "Parameter7";
            internal const string Parameter8 = "Parameter8";
        }
        #endregion
    }
}
