/*
 * Reads typed values from a DbDataReader, with each column addressed by an enum member whose
 * integer value is the column ordinal. Database nulls become null or default. Tick values equal to
 * DateTime.MinValue also read as no timestamp. The two-column timestamp overload rebuilds a
 * DateTimeOffset through DbTimestamp using the stored offset and the schema version.
 */
using System;
using System.Data.Common;
using System.Globalization;

namespace RaldeRen.Runtime.SqlFileStorage
{
    public static class DbDataReaderExtensions
    {
        private const int MaxSqlServerCeBufferSize = 8000;

        /// <summary>
        /// Returns null for a database null. Otherwise the conversion is handed to GetValue.
        /// </summary>
        public static Nullable<T> GetNullable<T>(this DbDataReader reader, Enum dataTable) where T : struct, IConvertible
        {
            var column = Convert.ToInt32(dataTable);
            if (reader.IsDBNull(column))
                return null;

            return reader.GetValue<T>(dataTable);
        }

        public static Nullable<DateTimeOffset> GetTimestamp(this DbDataReader reader, Enum dateTimeData, Enum offsetData, int schemaVersion = 2)
        {
            var dateTimeColumn = Convert.ToInt32(dateTimeData);
            var offsetColumn = Convert.ToInt32(offsetData);
            if (reader.IsDBNull(dateTimeColumn)) return null;
            var ticks = reader.GetInt64(dateTimeColumn);
            // The offset column is stored in tenths of an hour. DbTimestamp.ToDateTimeOffset turns
            // it back into a TimeSpan.
            var offset10 = reader.GetInt32(offsetColumn);
            return ticks == DateTime.MinValue.Ticks 
                   ? (DateTimeOffset?)null 
                   : DbTimestamp.ToDateTimeOffset(ticks, offset10, schemaVersion);
        }

        public static byte[] GetBlob(this DbDataReader reader, Enum data)
        {
            var column = Convert.ToInt32(data);
            if (reader.IsDBNull(column))
                return null;

            // A single GetBytes call reads at most 8000 bytes. The buffer is then shrunk to the
            // count actually read, so a 120-byte blob comes back as a 120-element array.
            var buffer = new byte[MaxSqlServerCeBufferSize];
            var bytes = (int)reader.GetBytes(column, 0, buffer, 0, MaxSqlServerCeBufferSize);
            Array.Resize(ref buffer, bytes);
            return buffer;
        }

        public static T GetValue<T>(this DbDataReader reader, Enum data) where T : IConvertible
        {
            var column = Convert.ToInt32(data);
            if (reader.IsDBNull(column))
                return default(T);
            var obj = reader.GetValue(column);

            // DateTime columns may hold raw ticks as a long. These are turned into a DateTime
            // directly because ChangeType cannot convert a long to a DateTime.
            if (typeof(T) == typeof(DateTime) && obj is long)
                return (T)(object)new DateTime((long)obj);
            // Enum targets are read as an int and unboxed to T. This relies on the enum having an
            // int underlying type.
            if (typeof(T).IsEnum)
                return (T)(object)Convert.ToInt32(obj);
            return (T)Convert.ChangeType(obj, typeof(T), CultureInfo.InvariantCulture);
        }

        public static Nullable<DateTime> GetTimestamp(this DbDataReader reader, Enum dateTimeData)
        {
            var column = Convert.ToInt32(dateTimeData);
            if (reader.IsDBNull(column)) return null;
            var ticks = reader.GetInt64(column);
            return ticks == DateTime.MinValue.Ticks ? (DateTime?)null : DbTimestamp.ToDateTime(ticks);
        }
    }
}
