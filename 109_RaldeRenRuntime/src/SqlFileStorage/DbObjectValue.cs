/*
 * Stores arbitrary values in an IDBObject and restores them, with the value's CLR type recorded by
 * full name in ValueTypeName. SetValue chooses a storage slot from the type code. Booleans,
 * DateTimes, doubles and integers go into the 64-bit BitfieldValue, floats and strings into
 * StringValue, and byte arrays or BinaryFormatter output into Data. GetValue resolves the recorded
 * type name and applies the matching reverse decoding, so both switches must stay in step.
 * RawDBObject is a plain holder implementing IDBObject.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.SqlFileStorage
{
    internal class RawDBObject : IDBObject
    {
        public int Id { get; set; }
        public long? BitfieldValue { get; set; }
        public string StringValue { get; set; }
        public byte[] Data { get; set; }
        public string ValueTypeName { get; set; }

        #region IDbObject implementation

        public int GetId() { return Id; }

        #endregion
    }


    public static class DBObjectExtensions
    {
        /// <summary>
        /// Creates a fresh T and fills it. A null value leaves every field of the new object at its
        /// default.
        /// </summary>
        public static T ToDBObject<T>(this Object objValue) where T : IDBObject, new()
        {
            T dbObject = new T();
            
            dbObject.SetValue(objValue);

            return dbObject;
        }

        public static void SetValue(this IDBObject dbObject, Object objValue)
        {
            if (objValue == null)
                return;

            Type type = objValue.GetType();

            // The type name is written before the switch. This lets GetValue choose the decoding
            // even for strings and byte arrays.
            dbObject.ValueTypeName = type.FullName;
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    // True is stored as -1 and false as 0. GetValue treats any non-zero value as
                    // true.
                    dbObject.BitfieldValue = (bool)objValue ? -1 : 0;
                    break;
                case TypeCode.DateTime:
                    // Only the ticks are kept. GetValue rebuilds the DateTime with
                    // DateTimeKind.Unspecified.
                    dbObject.BitfieldValue = ((DateTime)objValue).Ticks;
                    break;
                case TypeCode.Single:
                    // Floats are stored as invariant-culture text, so reading them back does not
                    // depend on the current culture.
                    dbObject.StringValue = ((float)objValue).ToString(CultureInfo.InvariantCulture);
                    break;
                case TypeCode.Double:
                    // Doubles keep their exact IEEE bit pattern, for example 1.0 is stored as
                    // 0x3FF0000000000000.
                    dbObject.BitfieldValue = BitConverter.DoubleToInt64Bits((double)objValue);
                    break;
                // Enums report the type code of their underlying integer type, so they also land
                // here and are stored as their numeric value.
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                    dbObject.BitfieldValue = Convert.ToInt64(objValue);
                    break;
                // UInt64 values above Int64.MaxValue would not fit into the signed BitfieldValue,
                // so this type code is rejected in both directions.
                case TypeCode.UInt64:
                    throw new NotSupportedException("UInt64");
                case TypeCode.String:
                    dbObject.StringValue = (string)objValue;
                    break;
                default:
                    if (type == typeof(Byte[]))
                    {
                        dbObject.Data = (byte[])objValue;
                    }
                    else
                    {
                        BinaryFormatter binaryFormatter = new BinaryFormatter();
                        using (MemoryStream memStream = new MemoryStream())
                        {
                            if (memStream.Length > 4000)
                                throw new NotSupportedException("Binary Objects above 4k size!");

                            binaryFormatter.Serialize(memStream, objValue);
                            dbObject.Data = memStream.ToArray();
                        }
                    }
                    break;
            }
        }

        public static Object GetValue(this IDBObject dbObject)
        {
            Object objValue = null;
            //dbObject muÃŸ nicht in Assembly liegen mit dem IDbObject - deshalb auÃŸerdem nach RaldeRen Typen suchen
            Type valueType = Type.GetType(dbObject.ValueTypeName) ?? typeof(RemAccessRight).Assembly.GetType(dbObject.ValueTypeName);
            if (valueType == null)
                return null;
            switch (Type.GetTypeCode(valueType))
            {
                case TypeCode.Boolean:
                    // Each numeric-like case throws InvalidDataException naming the type and the
                    // object id when its storage slot is empty.
                    if (!dbObject.BitfieldValue.HasValue)
                        throw new InvalidDataException(string.Format("ObjectValueEntry({1}) {0} has no valid Data", dbObject.ValueTypeName, dbObject.GetId()));
                    objValue = dbObject.BitfieldValue != 0;
                    break;
                case TypeCode.DateTime:
                    if (!dbObject.BitfieldValue.HasValue)
                        throw new InvalidDataException(string.Format("ObjectValueEntry({1}) {0} has no valid Data", dbObject.ValueTypeName, dbObject.GetId()));
                    objValue = new DateTime(dbObject.BitfieldValue.Value);
                    break;
                case TypeCode.Single:
                    if (String.IsNullOrEmpty(dbObject.StringValue))
                        throw new InvalidDataException(string.Format("ObjectValueEntry({1}) {0} has no valid Data", dbObject.ValueTypeName, dbObject.GetId()));
                    objValue = Single.Parse(dbObject.StringValue, CultureInfo.InvariantCulture);
                    break;
                case TypeCode.Double:
                    if (!dbObject.BitfieldValue.HasValue)
                        throw new InvalidDataException(string.Format("ObjectValueEntry({1}) {0} has no valid Data", dbObject.ValueTypeName, dbObject.GetId()));
                    objValue = BitConverter.Int64BitsToDouble(dbObject.BitfieldValue.Value);
                    break;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                    if (!dbObject.BitfieldValue.HasValue)
                        throw new InvalidDataException(string.Format("ObjectValueEntry({1}) {0} has no valid Data", dbObject.ValueTypeName, dbObject.GetId()));
                    // Enums are rebuilt with Enum.ToObject. Plain integers are narrowed back to
                    // their recorded type, for example Int16 from the stored long.
                    objValue = valueType.IsEnum ? Enum.ToObject(valueType, dbObject.BitfieldValue) : Convert.ChangeType(dbObject.BitfieldValue, valueType, CultureInfo.InvariantCulture);
                    break;
                case TypeCode.UInt64:
                    throw new NotSupportedException("UInt64");
                case TypeCode.String:
                    // Strings come back exactly as stored, including null.
                    objValue = dbObject.StringValue;
                    break;
                default:
                    if (valueType == typeof(Byte[]))
                    {
                        objValue = dbObject.Data;
                    }
                    else
                    {
                        BinaryFormatter binaryFormatter = new BinaryFormatter();
                        using (MemoryStream memStream = new MemoryStream(dbObject.Data))
                        {
                            // Data holds the BinaryFormatter output written by SetValue for types
                            // that are neither primitive, string nor byte array.
                            objValue = binaryFormatter.Deserialize(memStream);
                        }
                    }
                    break;
            }
            return objValue;
        }
    }
}
