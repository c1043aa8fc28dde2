/*
 * Builds the commands that store object values once and look them up by checksum. Inserts follow
 * an insert-if-absent pattern keyed on type name and value columns, with a trailing SELECT that
 * returns the Id of the new or matching row. Lookups build their WHERE text from a RemWhereClause
 * over the "obj" alias rather than from parameters.
 */
using System.Data.Common;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.SqlFileStorage.Entries;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    public static class ObjectValueEntrySqlCommands
    {
        /// <summary>
        /// A row matches on type name plus any one non-null value column that is equal to the
        /// parameter, or when its three value columns and the three parameters are all null.
        /// </summary>
        private const string ObjectValueEqualityWhereClause =
            " WHERE "
            + nameof(ObjectValueEntry.ValueTypeName) + " = (@valueTypeName) " +
            " AND (" + " (" + nameof(ObjectValueEntry.BitfieldValue) + " IS NOT NULL AND (@bitfieldValue) IS NOT NULL" +
            " AND " + nameof(ObjectValueEntry.BitfieldValue) + " = (@bitfieldValue)) " +
            " OR (" + nameof(ObjectValueEntry.StringValue) + " IS NOT NULL AND (@stringValue) IS NOT NULL" +
            " AND " + nameof(ObjectValueEntry.StringValue) + " = (@stringValue)) " +
            " OR (" + nameof(ObjectValueEntry.Data) + " IS NOT NULL AND (@data) IS NOT NULL" +
            " AND " + nameof(ObjectValueEntry.Data) + " = (@data)) " +
            " OR (" + nameof(ObjectValueEntry.BitfieldValue) + " IS NULL AND (@bitfieldValue) IS NULL" +
            " AND " + nameof(ObjectValueEntry.StringValue) + " IS NULL AND (@stringValue) IS NULL" +
            " AND " + nameof(ObjectValueEntry.Data) + " IS NULL AND (@data) IS NULL))";

        /// <summary>
        /// Checksum is written but is not part of the match. Example: a stored row (type T,
        /// bitfield 5, string null, data null) and parameters (T, 5, 'x', null) match through the
        /// equal bitfield, so nothing is inserted and that row's Id is returned.
        /// </summary>
        private const string InsertObjectValueCommandText = "INSERT INTO "
            + DatabaseSchema.ObjectValueEntryTable + "(" + nameof(ObjectValueEntry.ValueTypeName) + ", "
            + nameof(ObjectValueEntry.BitfieldValue) + ", "
            + nameof(ObjectValueEntry.StringValue) + ", "
            + nameof(ObjectValueEntry.Checksum) + ", "
            + nameof(ObjectValueEntry.Data) + ") "
            + "SELECT (@valueTypeName), (@bitfieldValue), (@stringValue), (@checksum), (@data)"
            + " WHERE NOT EXISTS " +
            " (SELECT 1 FROM " + DatabaseSchema.ObjectValueEntryTable + ObjectValueEqualityWhereClause + "); " +
            "SELECT " + nameof(ObjectValueEntry.Id) + " FROM " + DatabaseSchema.ObjectValueEntryTable + ObjectValueEqualityWhereClause + "; ";

        /// <summary>
        /// The Data column is not selected, so readers of this command see only Id, Checksum, type
        /// name, bitfield and string value.
        /// </summary>
        private const string SelectObject = "SELECT obj." + nameof(ObjectValueEntry.Id) + ","
            + "obj." + nameof(ObjectValueEntry.Checksum) + ","
            + "obj." + nameof(ObjectValueEntry.ValueTypeName) + ","
            + "obj." + nameof(ObjectValueEntry.BitfieldValue) + ","
            + "obj." + nameof(ObjectValueEntry.StringValue)
            + " FROM " + DatabaseSchema.ObjectValueEntryTable + " AS obj ";

        /// <summary>
        /// hashCodes must be non-null, since its Length is read. One code gives an Equals clause on
        /// a single int, and more give an In clause over the whole array. For example, {7} compares
        /// Checksum with 7, and {7, 9} tests membership in both. The clause text comes from
        /// ToSqlString, and this method adds no parameters.
        /// </summary>
        public static DbCommand GetSelectObjectsCommand(this DbConnection connection, int[] hashCodes)
        {
            var command = connection.CreateCommand();
            RemComparison comp = hashCodes.Length == 1 ? RemComparison.Equals : RemComparison.In;
            object val = hashCodes.Length == 1 ? (object)hashCodes[0] : (object)hashCodes;
            RemWhereClause w = new RemWhereClause() { ComparisonOperator = comp, FieldName = "obj." + nameof(ObjectValueEntry.Checksum), Value = val };
            command.CommandText = SelectObject + " WHERE " + w.ToSqlString();
            return command;
        }

        public static DbCommand GetInsertObjectCommand(this DbConnection connection, ObjectValueEntry objectValueEntry)
        {
            var command = connection.CreateCommand(InsertObjectValueCommandText);
            command.Parameters.AddWithValue("@valueTypeName", objectValueEntry.ValueTypeName);
            command.Parameters.AddWithValue("@bitfieldValue", objectValueEntry.BitfieldValue);
            command.Parameters.AddWithValue("@stringValue", objectValueEntry.StringValue);
            command.Parameters.AddWithValue("@checksum", objectValueEntry.Checksum);
            command.Parameters.AddWithValue("@data", objectValueEntry.Data);
            return command;
        }
    }
}
