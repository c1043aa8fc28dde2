/*
 * Maps a CLR TypeCode to the VariableDataType member of the same name, with None for every code
 * that has no counterpart.
 */
using System;

namespace RaldeRen.ProjectFileModel
{
    public static class VariableDataTypeExtensions
    {
        /// <summary>
        /// The variable data type of a CLR type code; types without one give None.
        /// </summary>
        public static VariableDataType ToVariableDataType(this TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.Boolean: return VariableDataType.Boolean;
                case TypeCode.SByte: return VariableDataType.SByte;
                case TypeCode.Byte: return VariableDataType.Byte;
                case TypeCode.Int16: return VariableDataType.Int16;
                case TypeCode.UInt16: return VariableDataType.UInt16;
                case TypeCode.Int32: return VariableDataType.Int32;
                case TypeCode.UInt32: return VariableDataType.UInt32;
                case TypeCode.Int64: return VariableDataType.Int64;
                case TypeCode.UInt64: return VariableDataType.UInt64;
                case TypeCode.Single: return VariableDataType.Single;
                case TypeCode.Double: return VariableDataType.Double;
                case TypeCode.DateTime: return VariableDataType.DateTime;
                case TypeCode.String: return VariableDataType.String;
                // Empty, Object, DBNull, Char and Decimal all land here. For example,
                // TypeCode.Decimal gives None, so a decimal value maps to no variable data type
                // rather than being narrowed to Double.
                default: return VariableDataType.None;
            }
        }
    }
}
