/*
 * Describes an enum column's OLE DB type and size, and maps that type to the .NET type that
 * BaseTable converts serialized values to. Types without a mapping throw.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
    public class OleDbColumnTypeAttribute : BaseAttribute
    {
        public OleDbType Type
        {
            get;
            set;
        }

        /// <summary>
        /// Stays -1 when no size is given.
        /// </summary>
        public int Size
        {
            get;
            set;
        } = -1;

        public static OleDbColumnTypeAttribute GetAttribute(object enumEntry)
        {
            return GetAttributeInternal(enumEntry, typeof(OleDbColumnTypeAttribute)) as OleDbColumnTypeAttribute;
        }


        /// <summary>
        /// Several OLE DB types share a .NET type: all text types give string, the three binary
        /// types give byte[], and Currency, Decimal, Numeric and VarNumeric give decimal. BaseTable
        /// passes the result to Convert.ChangeType, except for byte[], which it decodes itself.
        /// </summary>
        public Type GetDotNetType()
        {
            switch (Type)
            {
                case OleDbType.Empty:
                    // Empty maps to the System.Nullable class itself.
                    return typeof(System.Nullable);
                case OleDbType.SmallInt:
                    return typeof(short);
                case OleDbType.Integer:
                    return typeof(int);
                case OleDbType.Single:
                    return typeof(float);
                case OleDbType.Double:
                    return typeof(double);
                case OleDbType.Currency:
                    return typeof(decimal);
                case OleDbType.Date:
                    return typeof(System.DateTime);
                case OleDbType.BSTR:
                    return typeof(String);
                case OleDbType.IDispatch:
                    return typeof(Object);
                case OleDbType.Error:
                    return typeof(System.Exception);
                case OleDbType.Boolean:
                    return typeof(bool);
                case OleDbType.Variant:
                    return typeof(Object);
                case OleDbType.IUnknown:
                    return typeof(Object);
                case OleDbType.Decimal:
                    return typeof(decimal);
                case OleDbType.TinyInt:
                    // TinyInt is signed, so it maps to sbyte, while UnsignedTinyInt maps to byte.
                    return typeof(sbyte);
                case OleDbType.UnsignedTinyInt:
                    return typeof(byte);
                case OleDbType.UnsignedSmallInt:
                    return typeof(UInt16);
                case OleDbType.UnsignedInt:
                    return typeof(UInt32);
                case OleDbType.BigInt:
                    return typeof(Int64);
                case OleDbType.UnsignedBigInt:
                    return typeof(UInt64);
                case OleDbType.Filetime:
                    return typeof(System.DateTime);
                case OleDbType.Guid:
                    return typeof(System.Guid);
                case OleDbType.Binary:
                    return typeof(byte[]);
                case OleDbType.Char:
                    return typeof(string);
                case OleDbType.WChar:
                    return typeof(string);
                case OleDbType.Numeric:
                    return typeof(decimal);
                case OleDbType.DBDate:
                    return typeof(System.DateTime);
                case OleDbType.DBTime:
                    return typeof(System.TimeSpan);
                case OleDbType.DBTimeStamp:
                    return typeof(DateTime);
                case OleDbType.PropVariant:
                    return typeof(Object);
                case OleDbType.VarNumeric:
                    return typeof(decimal);
                case OleDbType.VarChar:
                    return typeof(string);
                case OleDbType.LongVarChar:
                    return typeof(string);
                case OleDbType.VarWChar:
                    return typeof(string);
                case OleDbType.LongVarWChar:
                    return typeof(string);
                case OleDbType.VarBinary:
                    return typeof(byte[]);
                case OleDbType.LongVarBinary:
                    return typeof(byte[]);
                default:
                    // Any value not listed above throws.
                    throw new Exception("DataType Not Supported");
            }
        }
    }
}
