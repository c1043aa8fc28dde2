/*
 * Holds string constants for unit classes: tree-node keys of the root and of its LD and VD
 * folders, and column names for unit-class editor tables.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.UnitClass
{
    class UnitClassConsts
    {
        internal class Nodes
        {
            internal const string KeyRoot = "UnitClasses";
            /// <summary>
            /// FindExtended looks up this key and KeyProcesses to search the opposite folder for a
            /// name.
            /// </summary>
            internal const string KeyLanguages = "UnitClassesLD";
            internal const string KeyProcesses = "UnitClassesVD";
        }

        internal class Columns
        {
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string SwitchType = "SwitchType";
            internal const string Switch = "Switch";
            internal const string Comment = "Comment";
        }
    }
}
