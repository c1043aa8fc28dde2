/*
 * Builds a command that stores a class definition once and then yields its row Id. The insert runs
 * only when no row with the same Name and SystemLocalizedName exists. The following SELECT reads
 * the Id using that same match, so a repeat call returns the stored row's Id and adds no
 * duplicate.
 */
using System.Data.Common;
using RaldeRen.Runtime.SqlFileStorage.Entries;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    public static class ClassDefinitionSqlCommands
    {
        /// <summary>
        /// Each null-aware pair is needed because NULL = NULL is not true in SQL. AND binds tighter
        /// than OR, so the parentheses read as "both null, or equal". Checksum, AcknowledgeMode and
        /// the state texts are not compared, so a definition that differs only in those reuses the
        /// stored row unchanged.
        /// </summary>
        private const string ClassDefinitionEqualityWhereClause =
            " WHERE " + nameof(ClassDefinitionEntry.Name) + " = (@name) " +
            " AND (" + nameof(ClassDefinitionEntry.SystemLocalizedName) + " IS NULL AND (@systemLocalizedName) IS NULL " +
            " OR " + nameof(ClassDefinitionEntry.SystemLocalizedName) + " = (@systemLocalizedName)) ";

        private const string InsertClassDefinitionCommandText = @"INSERT INTO "
            + DatabaseSchema.ClassDefinitionTable + " (" + nameof(ClassDefinitionEntry.Name) + ", " + nameof(ClassDefinitionEntry.AcknowledgeMode)
            + ", " + nameof(ClassDefinitionEntry.Checksum)
            + ", " + nameof(ClassDefinitionEntry.SystemLocalizedName)
            + ", " + nameof(ClassDefinitionEntry.SystemLocalizedStateTextActive)
            + ", " + nameof(ClassDefinitionEntry.SystemLocalizedStateTextActiveAcknowledged)
            + ", " + nameof(ClassDefinitionEntry.SystemLocalizedStateTextInactive)
            + ", " + nameof(ClassDefinitionEntry.SystemLocalizedStateTextAcknowledgedInactive)
            + ", " + nameof(ClassDefinitionEntry.SystemLocalizedStateTextCleared)
            + ") SELECT (@name), (@acknowledgeMode), (@checksum), (@systemLocalizedName), (@systemLocalizedStateTextActive), (@systemLocalizedStateTextActiveAcknowledged), (@systemLocalizedStateTextInactive), (@systemLocalizedStateTextAcknowledgedInactive), (@systemLocalizedStateTextCleared)" +
            " WHERE NOT EXISTS " +
            " (SELECT 1 FROM " + DatabaseSchema.ClassDefinitionTable + ClassDefinitionEqualityWhereClause + "); " +
            "SELECT " + nameof(ClassDefinitionEntry.Id) + " FROM " + DatabaseSchema.ClassDefinitionTable + ClassDefinitionEqualityWhereClause + "; ";

        public static DbCommand GetInsertClassDefinitionCommand(this DbConnection connection, ClassDefinitionEntry classDef)
        {
            var command = connection.CreateCommand(InsertClassDefinitionCommandText);
            command.Parameters.AddWithValue("@name", classDef.Name);
            command.Parameters.AddWithValue("@acknowledgeMode", classDef.AcknowledgeMode);
            command.Parameters.AddWithValue("@checksum", classDef.Checksum);
            command.Parameters.AddWithValue("@systemLocalizedName", classDef.SystemLocalizedName);
            command.Parameters.AddWithValue("@systemLocalizedStateTextActive", classDef.SystemLocalizedStateTextActive);
            command.Parameters.AddWithValue("@systemLocalizedStateTextActiveAcknowledged", classDef.SystemLocalizedStateTextActiveAcknowledged);
            command.Parameters.AddWithValue("@systemLocalizedStateTextInactive", classDef.SystemLocalizedStateTextInactive);
            command.Parameters.AddWithValue("@systemLocalizedStateTextAcknowledgedInactive", classDef.SystemLocalizedStateTextAcknowledgedInactive);
            command.Parameters.AddWithValue("@systemLocalizedStateTextCleared", classDef.SystemLocalizedStateTextCleared);
            return command;
        }
    }
}
