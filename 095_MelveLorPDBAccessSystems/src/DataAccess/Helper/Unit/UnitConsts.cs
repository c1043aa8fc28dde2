/*
 * Holds the column names used for unit rows in the editor table and in lookups, so every reader
 * and writer of a column shares one spelling.
 */
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Unit
{
    internal class UnitConsts
    {
        internal class Columns
        {
            internal const string SwitchID = "SwitchID";
            internal const string PhysicalUnitDim = "PhysicalUnitDim";
            internal const string DecPointDisp = "DecPointDisp";
            internal const string PhysicalUnitText = "PhysicalUnitText";
            /// <summary>
            /// These four names are lower case, matching the lowercase x1, x2, y1 and y2 columns of
            /// the units table.
            /// </summary>
            internal const string X1 = "x1";
            internal const string X2 = "x2";
            internal const string Y1 = "y1";
            internal const string Y2 = "y2";
        }
    }
}
