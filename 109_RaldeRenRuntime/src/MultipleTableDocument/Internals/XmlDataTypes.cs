/*
 * Wraps single cell values as XML Data elements and turns text back into typed values. Data picks
 * a Type attribute (Boolean, DateTime, Number or String) from the runtime type code of its value,
 * then formats the value text by that same code, always with invariant culture. Data.TryParse is
 * the reverse path used when a recipe value of known type is read. StringExtensions convert
 * attribute text into a small set of convertible types for the parser.
 */
namespace RaldeRen.Runtime.MultipleTableDocument.Internals
{
    using RaldeRen.Runtime.Internals;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using CFInteroperability;

    internal class TypeAttributObject : AttributObject
    {
        /// <summary>
        /// The attribute text is the enum member name, for example "Number" for
        /// XmlExcelType.Number.
        /// </summary>
        internal TypeAttributObject(XmlExcelType excelType)
        {
            Value = excelType.ToString();
        }

        public string Value { get; }
        public override string AttributName => "Type";

        public override string GetValue()
        {
            return Value;
        }
    }

    internal class Data : ElementObject
    {
        /// <summary>
        /// Taken once in the constructor from the stored value; both the Type attribute and
        /// GetValue formatting depend on it.
        /// </summary>
        private readonly TypeCode typeCode;

        internal static Data Create(object value)
        {
            return new Data(value);
        }

        private Data(object value)
        {
            // null is stored as an empty string, so it gets type code String and writes as empty
            // text. A DateTimeOffset becomes its round-trip "o" string, so it is typed String
            // rather than DateTime and keeps its offset.
            if (value == null)
            {
                this.Value = string.Empty;
            }
            else if (value is DateTimeOffset timeStamp)
            {
                this.Value = timeStamp.ToString("o");
            }
            else
            {
                this.Value = value;
            }

            typeCode = System.Type.GetTypeCode(Value.GetType());
            switch (typeCode)
            {
                case TypeCode.Boolean:
                    Type = new TypeAttributObject(XmlExcelType.Boolean);
                    break;
                case TypeCode.DateTime:
                    Type = new TypeAttributObject(XmlExcelType.DateTime);
                    break;
                // Only these integer and floating types count as Number; decimal, char and other
                // codes fall to default and are typed String.
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                    Type = new TypeAttributObject(XmlExcelType.Number);
                    break;
                case TypeCode.String:
                    Type = new TypeAttributObject(XmlExcelType.String);
                    break;
                default:
                    Type = new TypeAttributObject(XmlExcelType.String);
                    break;
            }
        }

        public override string OnGetElementName()
        {
            return "Data";
        }

        public override IEnumerable<AttributObject> GetAttributes()
        {
            return new AttributObject[] { Type };
        }

        public TypeAttributObject Type { get; }

        /// <summary>
        /// GetValue casts by the type code taken in the constructor, so a value assigned here later
        /// must have the same type as the original.
        /// </summary>
        public object Value { get; set; }

        public override string GetValue()
        {
            switch (typeCode)
            {
                case TypeCode.Boolean:
                    // Booleans are written as "1" or "0", not as true or false.
                    return ((bool)Value) ? "1" : "0";
                case TypeCode.DateTime:
                    // The "s" pattern gives yyyy-MM-ddTHH:mm:ss with no offset and no fractional
                    // seconds.
                    return ((DateTime)Value).ToString("s", CultureInfo.InvariantCulture);
                case TypeCode.Single:
                    // G9 and G17 are round-trip precisions; for example 0.1 as a double writes
                    // "0.10000000000000001", which parses back to the same value.
                    return ((float)Value).ToString("G9", CultureInfo.InvariantCulture);
                case TypeCode.Double:
                    return ((double)Value).ToString("G17", CultureInfo.InvariantCulture);
                default:
                    return Convert.ToString(this.Value, CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// On failure parsedValue holds the input string and the result is false. DateTime and the
        /// two floating types are parsed here with invariant culture; every other type goes through
        /// TryChangeType.
        /// </summary>
        public static bool TryParse(string value, Type valueType, out object parsedValue)
        {
            TypeCode typeCode = System.Type.GetTypeCode(valueType);
            switch (typeCode)
            {
                case TypeCode.DateTime:
                    // Text without a zone is taken as local time.
                    if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime date))
                    {
                        parsedValue = date;
                        return true;
                    }
                    break;
                case TypeCode.Single:
                    // Only a sign, a decimal point and an exponent are allowed, so "-1.5E3" gives
                    // -1500, but group separators or surrounding whitespace make the parse fail.
                    if (float.TryParse(value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out float floatValue))
                    {
                        parsedValue = floatValue;
                        return true;
                    }
                    break;
                case TypeCode.Double:
                    if (double.TryParse(value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out double doubleValue))
                    {
                        parsedValue = doubleValue;
                        return true;
                    }
                    break;
                default:
                    return valueType.TryChangeType(value, out parsedValue, CultureInfo.InvariantCulture);
            }

            parsedValue = value;
            return false;
        }
    }

    internal static class StringExtensions
    {
        /// <summary>
        /// Only the DateTime, Int32 and String type codes are handled. Every other code, and null
        /// or empty text, returns false with value left at default.
        /// </summary>
        internal static bool TryGetValue<T>(this string stringValue, out T value) where T : IConvertible
        {
            var typeCode = Type.GetTypeCode(typeof(T));
            value = default(T);
            if (string.IsNullOrEmpty(stringValue))
            {
                value = default(T);
                return false;
            }
            switch (typeCode)
            {
                case TypeCode.DBNull:
                case TypeCode.Boolean:
                case TypeCode.Char:
                case TypeCode.Byte:
                    return false;
                case TypeCode.DateTime:
                    // value is replaced only when the parse succeeds; otherwise it stays
                    // default(T).
                    if (ParseHelper.DateTimeTryParse(stringValue, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out DateTime dateTime))
                    {
                        value = (T)(object)dateTime;
                    }
                    break;
                case TypeCode.Empty:
                case TypeCode.Int16:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return false;
                case TypeCode.Int32:
                    if (ParseHelper.Int32TryParse(stringValue, out int int32Value))
                    {
                        value = (T)(object)int32Value;
                    }
                    break;
                case TypeCode.Object:
                case TypeCode.SByte:
                case TypeCode.Int64:
                case TypeCode.Single:
                    return false;
                case TypeCode.String:
                    value = (T)(object)stringValue;
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The success flag is dropped, so unsupported types, empty text and unparsable text all
        /// yield default(T).
        /// </summary>
        internal static T GetValue<T>(this string stringValue) where T : IConvertible
        {
            TryGetValue<T>(stringValue, out T value);
            return value;
        }
    }
}
