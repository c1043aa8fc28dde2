/*
 * Builds the insert-if-absent command for a group definition, matched on FullName plus a localized
 * name that is equal or null on both sides. The trailing SELECT returns the Id whether the row was
 * just added or already there.
 */
using System.Data.Common;
using RaldeRen.Runtime.SqlFileStorage.Entries;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    internal static class GroupDefinitionSqlCommands
    {
        private const string GroupDefinitionEqualityWhereClause =
            " WHERE " + nameof(GroupDefinitionEntry.FullName) + " = (@fullName) " +
            " AND (" + nameof(GroupDefinitionEntry.SystemLocalizedName) + " IS NULL AND (@systemLocalizedName) IS NULL " +
            " OR " + nameof(GroupDefinitionEntry.SystemLocalizedName) + " = (@systemLocalizedName)) ";

        private const string InsertGroupDefinition = @"INSERT INTO " +
            DatabaseSchema.GroupDefinitionTable + "(" + nameof(GroupDefinitionEntry.FullName) + ", " + nameof(GroupDefinitionEntry.Checksum)
            + ", " + nameof(GroupDefinitionEntry.SystemLocalizedName) + ") SELECT (@fullName), (@checksum), (@systemLocalizedName)" +
            " WHERE NOT EXISTS " +
            " (SELECT 1 FROM " + DatabaseSchema.GroupDefinitionTable + GroupDefinitionEqualityWhereClause + "); " +
            " SELECT " + nameof(GroupDefinitionEntry.Id) + " FROM " +
            DatabaseSchema.GroupDefinitionTable + GroupDefinitionEqualityWhereClause + "; ";

        /// <summary>
        /// Checksum is written only on first insert. A group with the same FullName and localized
        /// name but a new checksum reuses the stored row and keeps the old checksum.
        /// </summary>
        public static DbCommand GetInsertGroupDefinitionCommand(this DbConnection connection, GroupDefinitionEntry group)
        {
            var command = connection.CreateCommand(InsertGroupDefinition);
            command.Parameters.AddWithValue("@fullName", group.FullName);
            command.Parameters.AddWithValue("@checksum", group.Checksum);
            command.Parameters.AddWithValue("@systemLocalizedName", group.SystemLocalizedName);
            return command;
        }

    }
}
