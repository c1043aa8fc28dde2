using System;
using System.Data.Common;
using System.Globalization;

namespace RaldeRen.Runtime.Internals.Extensions;

public static class SqlDataReaderExtensions
{
    /// <summary>
    /// Gets the value from the given field converting it to the given type
    /// </summary>
    /// <typeparam name="T">The type to convert the field value to</typeparam>
    /// <param name="reader">The datareader</param>
    /// <param name="columnName">The column name</param>
    /// <returns>The converted value</returns>
    public static T GetValue<T>(this DbDataReader reader, string columnName)
    {
        var ordinal = reader.GetOrdinal(columnName);
        // A DBNull gives default(T). Conversion is culture-invariant. GetOrdinal throws for an
        // unknown column.
        return !reader.IsDBNull(ordinal) ? (T?)Convert.ChangeType(reader[ordinal], Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture) : default;
    }

    public static bool TryGetValue<T>(this DbDataReader reader, string name, out T output)
    {
        try
        {
            output = reader.GetValue<T>(name);
            return true;
        }
        catch (Exception ex)
        {
            // Only conversion failures turn into false. A missing column and reader errors still
            // throw.
            if (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
            {
                output = default;
                return false;
            }

            throw;
        }
    }
}
