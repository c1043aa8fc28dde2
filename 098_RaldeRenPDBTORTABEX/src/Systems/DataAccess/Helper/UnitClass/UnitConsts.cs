/*
 * Holds the column-name strings for unit rows in one nested Columns class, so code that reads or
 * builds those tables refers to constants; the x and y constants map to lowercase strings such as
 * "x1".
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.UnitClass
{
    class UnitConsts
    {
        internal class Columns
        {
            internal const string ID = "ID";
            internal const string SwitchID = "SwitchID";
            internal const string DecPointDisp = "DecPointDisp";
            internal const string PhysicalUnitText = "PhysicalUnitText";
            internal const string X1 = "x1";
            internal const string X2 = "x2";
            internal const string Y1 = "y1";
            internal const string Y2 = "y2";
        }
    }
}
