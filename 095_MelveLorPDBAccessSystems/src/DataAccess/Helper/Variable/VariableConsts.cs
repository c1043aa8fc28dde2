/*
 * Holds fixed string names for variable data used by the variable helpers, grouped in nested
 * classes. Columns lists the names of the variable fields. Two further classes list the names of
 * the option flags and of the default-mode flags. Nothing here is computed, so changing a value
 * changes every lookup that uses that constant.
 */
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Variable
{
    internal class VariableConsts
    {
        internal class Columns
        {
            /// <summary>
            /// Only Name carries the "TpdbItems." prefix; the other entries are bare names, and
            /// VariableGroupConsts.Columns.Name is plain "Name", so the two Name constants are not
            /// interchangeable.
            /// </summary>
            internal const string Name = "TpdbItems.Name";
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
            internal const string MaxValItem = "MaxValItem"; 
            internal const string MinValItem = "MinValItem";
            internal const string Enabled = "Enabled";
            internal const string WriteThru = "WriteThru";            
            internal const string AccessRights = "AccessRights";
            internal const string ItemAccess = "ItemAccess";
            internal const string AccessPath = "AccessPath";
            internal const string Options = "Options";
            internal const string DefaultMode = "DefaultMode";
            internal const string GroupID = "GroupID";
            internal const string Namespace = "Namespace";
        }

        /// <summary>
        /// Option and default-mode names sit in their own nested classes next to the Options and
        /// DefaultMode entries of Columns; none of their values repeats a value from Columns.
        /// </summary>
        internal class DataTableOptionColumns
        {
            internal const string OPCKernel = "OPCKernel";
            internal const string Logging = "Logging";
            internal const string PowerTags = "PowerTags";
            internal const string ClientIntern = "ClientIntern";
            internal const string AutoBlockOptimization = "AutoBlockOptimization";
        }

        internal class DataTableDefaultModeColumns
        {
            internal const string InsertIntoItem = "InsertIntoItem";
            internal const string SendToOPCServer = "SendToOPCServer";
            internal const string SendOnStartup = "SendOnStartup";
            internal const string SendOnCancel = "SendOnCancel";
            internal const string SendOnExit = "SendOnExit";
        }
    }
}
