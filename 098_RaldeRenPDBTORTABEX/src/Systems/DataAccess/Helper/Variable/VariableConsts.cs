/*
 * Holds column names for variable data as string constants in a nested Columns class. Each value
 * is the column's literal text, so callers reference a compile-checked member instead of repeating
 * the string.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Variable
{
/// <summary>
/// Derives from GlobalConsts, so any accessible members declared there are also reachable through
/// VariableConsts.
/// </summary>
internal class VariableConsts : GlobalConsts
{
    internal class Columns
    {
        /// <summary>
        /// Only these two names carry a table prefix, which tells the Name column of TpdbItems
        /// apart from that of TpdbDevices; every other constant is a bare column name.
        /// </summary>
        internal const string TpdbItemsName = "TpdbItems.Name";
        internal const string TpdbDevicesName = "TpdbDevices.Name";
        internal const string ItemAccess = "ItemAccess";
        internal const string StructID = "StructID";
        internal const string DataType = "DataType";
        internal const string AccessRights = "AccessRights";
        internal const string FieldSize = "FieldSize";
        internal const string AccessPath = "AccessPath";
        internal const string Enabled = "Enabled";
        internal const string LanguageText = "LanguageText";
        internal const string ParamNames = "ParamNames";
        /// <summary>
        /// MaxVal and MinVal are distinct from MaxValItem and MinValItem below, so each pair names
        /// its own column.
        /// </summary>
        internal const string MaxVal = "MaxVal";
        internal const string MinVal = "MinVal";
        internal const string WriteThru = "WriteThru";
        internal const string GroupID = "GroupID";
        internal const string UnitClassIDDisplayDependent = "UnitClassIDDisplayDependent";
        internal const string UnitClassIDItemDependent = "UnitClassIDItemDependent";
        internal const string CalculatedDataType = "CalculatedDataType";
        internal const string DefaultVal = "DefaultVal";
        internal const string Namespace = "Namespace";
        internal const string Comment = "Comment";
        internal const string InsertIntoItem = "InsertIntoItem";
        internal const string SendToOPCServer = "SendToOPCServer";
        internal const string SendOnStartup = "SendOnStartup";
        internal const string SendOnCancel = "SendOnCancel";
        internal const string SendOnExit = "SendOnExit";
        internal const string OPCKernel = "OPCKernel";
        internal const string Logging = "Logging";
        internal const string PowerTags = "PowerTags";
        internal const string ClientIntern = "ClientIntern";
        internal const string MaxValItem = "MaxValItem";
        internal const string MinValItem = "MinValItem";
        internal const string StringLength = "StringLength";
    }
}
}
