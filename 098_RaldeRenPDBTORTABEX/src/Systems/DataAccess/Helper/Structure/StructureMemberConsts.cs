/*
 * Groups the column names used for structure member data as string constants in a nested Columns
 * class, so callers refer to them through StructureMemberConsts.Columns instead of repeating
 * literal strings.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Structure
{
  internal class StructureMemberConsts
  {
    internal class Columns
    {
      /// <summary>
      /// The only entry qualified with a table name; every other constant is a plain column name.
      /// </summary>
      internal const string Name = "TpdbStructMembers.Name";
      internal const string OrderNum = "OrderNum";
      internal const string BitNum = "BitNum";
      internal const string DataType = "DataType";
      internal const string CalculatedDataType = "CalculatedDataType";
      internal const string StructID = "StructID";
      internal const string FieldSize = "FieldSize";
      internal const string LanguageText = "LanguageText";
      internal const string ParamNames = "ParamNames";
      internal const string MaxVal = "MaxVal";
      internal const string MinVal = "MinVal";
      internal const string UnitClassIDDisplayDependent = "UnitClassIDDisplayDependent";
      internal const string UnitClassIDItemDependent = "UnitClassIDItemDependent";
      internal const string DefaultVal = "DefaultVal";
      internal const string Comment = "Comment";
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
