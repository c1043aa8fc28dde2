/*
 * Holds the column names of supervision groups as string constants; SupervisionGroupHelper passes
 * Name to EditorTableHelper when it saves groups and group parameters.
 */
namespace MelveLor.PDB.Access.Systems.Supervision.Helper.Group
{
    internal class SupervisionGroupConsts
    {
        #region [internal] Class Columns
        internal class Columns
        {
            // Globals and user parameter of definition table
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string Type = "Type";
            internal const string Enabled = "Enabled";
            internal const string Comment = "Comment";
            internal const string VarDisabled = "VarDisabled";
            internal const string VarDisabledBitNo = "VarDisabledBitNo";
        }
        #endregion
    }
}
