/*
 * Defines string constants for four column names, nested in a Columns class so each name text is
 * written once.
 */
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Unit
{
    internal class UnitClassConsts
    {
        #region Columns

        internal class Columns
        {
            /// <summary>
            /// Each value matches its constant's identifier, so renaming a constant leaves the
            /// column text unchanged.
            /// </summary>
            internal const string Name = "Name";
            internal const string SwitchType = "SwitchType";
            internal const string Switch = "Switch";
            internal const string Comment = "Comment";



        }
        #endregion Columns
    }
}
