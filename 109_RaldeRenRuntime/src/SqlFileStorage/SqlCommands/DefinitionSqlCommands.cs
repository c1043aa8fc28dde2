/*
 * Builds the command that stores an alarm definition only when no equal row exists, then reads
 * back its primary key. A row counts as equal when Name and the group foreign key match, and the
 * localized name and text are each equal or both null. Type, Checksum and the localizable fields
 * are stored but not compared. The group definition therefore has to carry its Id before this
 * command is built.
 */
using System;
using System.Data.Common;
using RaldeRen.Runtime.SqlFileStorage.Entries;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    internal static class DefinitionSqlCommands
    {
        /// <summary>
        /// Because the group key is part of the match, the same Name under two groups yields two
        /// rows. The null-aware pairs keep a null localized value from failing every comparison.
        /// </summary>
        private const string DefinitionEqualityWhereClause =
            " WHERE " + nameof(DefinitionEntry.Name) + " = (@name) " +
            " AND " + DefinitionEntry.FkColumnName + " = (@groupDefinition_Id) " +
            " AND (" + nameof(DefinitionEntry.SystemLocalizedName) + " IS NULL AND (@systemLocalizedName) IS NULL " +
            " OR " + nameof(DefinitionEntry.SystemLocalizedName) + " = (@systemLocalizedName)) " +
            " AND (" + nameof(DefinitionEntry.SystemLocalizedText) + " IS NULL AND (@systemLocalizedText) IS NULL " +
            " OR " + nameof(DefinitionEntry.SystemLocalizedText) + " = (@systemLocalizedText)) ";

        private const string InsertDefinitionCommandText = @"INSERT INTO "
            + DatabaseSchema.DefinitionTable + " ([" + nameof(DefinitionEntry.Type) + "],[" + nameof(DefinitionEntry.Name) + "],[" + nameof(DefinitionEntry.Checksum) + "],[" + nameof(DefinitionEntry.LocalizableName) + "],[" + nameof(DefinitionEntry.LocalizableText) + "],[" + nameof(DefinitionEntry.SystemLocalizedName) + "],[" + nameof(DefinitionEntry.SystemLocalizedText) + "],[" + DefinitionEntry.FkColumnName + "]) SELECT (@type), (@name), (@checksum), (@localizableName), (@localizableText), (@systemLocalizedName), (@systemLocalizedText), (@groupDefinition_Id)"
            + " WHERE NOT EXISTS " +
            " (SELECT 1 FROM " + DatabaseSchema.DefinitionTable + DefinitionEqualityWhereClause + "); " +
            "SELECT " + DefinitionEntry.PKColumnName + " FROM " + DatabaseSchema.DefinitionTable + DefinitionEqualityWhereClause + ";";

        public static DbCommand GetInsertAlarmDefinitionCommand(this DbConnection connection, DefinitionEntry def)
        {
            var command = connection.CreateCommand(InsertDefinitionCommandText);
            command.Parameters.AddWithValue("@type", def.Type);
            command.Parameters.AddWithValue("@name", def.Name);
            command.Parameters.AddWithValue("@checksum", def.Checksum);
            command.Parameters.AddWithValue("@localizableName", def.LocalizableName);
            command.Parameters.AddWithValue("@localizableText", def.LocalizableText);
            command.Parameters.AddWithValue("@systemLocalizedName", def.SystemLocalizedName);
            command.Parameters.AddWithValue("@systemLocalizedText", def.SystemLocalizedText);
            command.Parameters.AddWithValue("@groupDefinition_Id", def.GroupDefinition.Id);
            return command;
        }

#pragma warning disable CS0169, CS0414
        private enum Columns
        {
            DefId,
            DefName,
            DefChecksum,
            GroupId,
            GroupFullName,
            GroupChecksum,
            groupText,
            ClassId,
            ClassName,
            ClassChecksum,
            classText,
            StateId,
            State,
            StateTextId
        }
#pragma warning restore
    }
}
