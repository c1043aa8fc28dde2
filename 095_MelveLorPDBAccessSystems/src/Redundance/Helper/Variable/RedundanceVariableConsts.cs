/*
 * Holds the column name by which the redundancy variable editor identifies each item.
 */
namespace MelveLor.PDB.Access.Systems.Redundance.Helper.Variable
{
    internal class RedundanceVariableConsts
    {
        internal class Columns
        {
            internal const string ItemName = "ItemName";
        }
    }
}
