/*
 * Holds string constants for the column names used when structure members are read in and shown in
 * the view: Columns lists member fields, DataTableColumns lists four data table columns.
 */
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Structure
{
    /// <summary>
    /// Konstanten, die beim Einlesen bzw. Ausgeben ins View benutzt werden
    /// (weil die Namen leerschlagfreundlich sein sollen)
    /// </summary>
    class StructureMemberConsts
    {
        /// <summary>
        /// Names of structure member fields.
        /// </summary>
        internal class Columns
        {
            /// <summary>
            /// Unlike the others, this name carries the table prefix "TpdbStructMembers.".
            /// </summary>
            internal const string Name = "TpdbStructMembers.Name";
            internal const string OrderNum = "OrderNum";
            internal const string DataType = "DataType";
            internal const string CalculatedDataType = "CalculatedDataType";
            internal const string DefaultVal = "DefaultVal";
            internal const string MaxVal = "MaxVal";
            internal const string MinVal = "MinVal";
            internal const string UnitClassIDDisplayDependent = "UnitClassIDDisplayDependent";
            internal const string UnitClassIDItemDependent = "UnitClassIDItemDependent";
            internal const string StructID = "StructID";
            internal const string FieldSize = "FieldSize";
            internal const string Comment = "Comment";
            internal const string Options = "Options";
            internal const string MaxValItem = "MaxValItem";
            internal const string MinValItem = "MinValItem";
        }

        /// <summary>
        /// Names of data table columns used next to the member fields.
        /// </summary>
        internal class DataTableColumns
        {
            internal const string OPCKernel = "OPCKernel";
            internal const string Logging = "Logging";
            internal const string PowerTags = "PowerTags";
            internal const string ClientIntern = "ClientIntern";
        }
    }
}
