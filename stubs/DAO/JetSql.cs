// Stand-in for the DAO (Jet/Access) COM engine, which cannot be had on Linux: the few Jet SQL forms
// and Jet column types the product uses, carried over to SQLite.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DAO
{
    internal static class JetSql
    {
        /// <summary>Carries Jet SQL over to SQLite: the MOD operator becomes %.</summary>
        internal static string Translate(string sql)
        {
            return Regex.Replace(sql, @"\bMOD\b", "%", RegexOptions.IgnoreCase);
        }

        internal static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private enum Kind { Text, Boolean, Byte, Short, Long, BigInt, Single, Double, Decimal, Date, Binary }

        /// <summary>The Jet type of a column from its declared type, as DAO hands out its values
        /// (a Long column gives Int32, a Yes/No column gives Boolean).</summary>
        private static Kind KindOf(string declaredType)
        {
            string t = (declaredType ?? string.Empty).ToUpperInvariant();
            if (t.Contains("BIT") || t.Contains("BOOL") || t.Contains("YESNO") || t.Contains("LOGICAL")) return Kind.Boolean;
            if (t.Contains("TINYINT") || t == "BYTE") return Kind.Byte;
            if (t.Contains("SMALLINT") || t.Contains("SHORT")) return Kind.Short;
            if (t.Contains("BIGINT")) return Kind.BigInt;
            if (t.Contains("INT") || t.Contains("LONG") && !t.Contains("LONGTEXT") && !t.Contains("LONGBINARY") || t.Contains("COUNTER") || t.Contains("AUTOINCREMENT")) return Kind.Long;
            if (t.Contains("SINGLE") || t == "REAL") return Kind.Single;
            if (t.Contains("DOUBLE") || t.Contains("FLOAT")) return Kind.Double;
            if (t.Contains("CURRENCY") || t.Contains("MONEY") || t.Contains("DECIMAL") || t.Contains("NUMERIC")) return Kind.Decimal;
            if (t.Contains("DATE") || t.Contains("TIME")) return Kind.Date;
            if (t.Contains("BLOB") || t.Contains("BINARY") || t.Contains("IMAGE") || t.Contains("OLEOBJECT")) return Kind.Binary;
            return Kind.Text;
        }

        /// <summary>A stored SQLite value as the DAO field value of its column's type.</summary>
        internal static object FromStorage(object value, string declaredType)
        {
            if (value == null || value is DBNull)
            {
                return DBNull.Value;
            }
            return Coerce(value, declaredType);
        }

        /// <summary>A value assigned to a field, converted to its column's type; a value that does
        /// not convert fails as in DAO.</summary>
        internal static object Coerce(object value, string declaredType)
        {
            if (value == null || value is DBNull)
            {
                return DBNull.Value;
            }
            try
            {
                CultureInfo c = CultureInfo.InvariantCulture;
                switch (KindOf(declaredType))
                {
                    case Kind.Boolean:
                        string s = value as string;
                        if (s != null)
                        {
                            double number;
                            return double.TryParse(s, NumberStyles.Float, c, out number) ? number != 0 : bool.Parse(s);
                        }
                        return Convert.ToDouble(value, c) != 0;
                    case Kind.Byte: return Convert.ToByte(value, c);
                    case Kind.Short: return Convert.ToInt16(value, c);
                    case Kind.Long: return Convert.ToInt32(value, c);
                    case Kind.BigInt: return Convert.ToInt64(value, c);
                    case Kind.Single: return Convert.ToSingle(value, c);
                    case Kind.Double: return Convert.ToDouble(value, c);
                    case Kind.Decimal: return Convert.ToDecimal(value, c);
                    case Kind.Date: return (value is string) ? DateTime.Parse((string)value, c) : Convert.ToDateTime(value, c);
                    case Kind.Binary: return (byte[])value;
                    default: return Convert.ToString(value, c);
                }
            }
            catch (Exception err) when (err is FormatException || err is InvalidCastException || err is OverflowException)
            {
                throw new DAOException(3421, "Data type conversion error.");
            }
        }

        /// <summary>A field value in the form SQLite stores.</summary>
        internal static object ToStorage(object value)
        {
            if (value is bool)
            {
                return (bool)value ? 1 : 0;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            return value ?? DBNull.Value;
        }
    }
}
