/*
 * Builds the commands that insert, update, delete and select notes attached to historical state
 * entries, and turns reader rows back into RemHistoricalNote objects. Callers pass the database
 * schema version. Version 2 and above has a UTCOffset column that is written and read with the
 * timestamp, while older schemas store the timestamp alone. The select texts and the reader
 * methods share a fixed column order. The filter-field names use the same "note" alias as the
 * select texts, so where clauses built on top of them resolve against that alias.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.SqlFileStorage.Entries;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals.Extensions;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    public static class HistoricalNotesSqlCommands
    {
        /// <summary>
        /// Lists the columns in the order both select texts return them, with UTCOffset last
        /// because only the version 2 text adds it. The reader methods look columns up through
        /// these members, so any change to a select text's column order must be mirrored here.
        /// </summary>
        internal enum DbColumn
        {
            Id, UserName, MachineName, Timestamp, Text, StateEntry_Id, UTCOffset
        }

        /// <summary>
        /// Version 1 insert, with no offset column. The second statement, SQLite's
        /// last_insert_rowid(), makes the command's result the new note's Id.
        /// </summary>
        private const string InsertNoteCommandText1 = "INSERT INTO " + DatabaseSchema.NoteTable 
            + "([" + nameof(NoteEntry.UserName) + "],[" + nameof(NoteEntry.MachineName) + "],[" + nameof(NoteEntry.Timestamp) + "],[" + nameof(NoteEntry.Text) + "],[" + NoteEntry.FkColumnName + "]) "
            + "VALUES (@userName, @machineName, @timestamp, @text, @historicalID); "
            + "SELECT last_insert_rowid();";

        private const string InsertNoteCommandText2 = "INSERT INTO " + DatabaseSchema.NoteTable 
            + "(" + nameof(NoteEntry.UserName) + ","
            + nameof(NoteEntry.MachineName) + ","
            + nameof(NoteEntry.Timestamp) + "," 
            + nameof(NoteEntry.Text) + "," 
            + NoteEntry.FkColumnName + ","
            + nameof(NoteEntry.UTCOffset) + ") " +
            "VALUES (@userName, @machineName, @timestamp, @text, @historicalID, @utcOffset); SELECT last_insert_rowid();";

        /// <summary>
        /// Both statements act on one note by Id. An Id with no row changes nothing and raises no
        /// SQL error.
        /// </summary>
        private const string UpdateNoteCommandText = "UPDATE " + DatabaseSchema.NoteTable + " SET " + nameof(NoteEntry.Text) + "=(@text) WHERE " +nameof(NoteEntry.Id) + " == (@id)";
        private const string DeleteNoteCommandText = "DELETE FROM " + DatabaseSchema.NoteTable + " WHERE " + nameof(NoteEntry.Id) + " == (@id)";

        private const string SelectNotesBaseCommandText1 = "SELECT note." + nameof(NoteEntry.Id) + ", note." + nameof(NoteEntry.UserName) + ", note." + nameof(NoteEntry.MachineName)
            + ", note." + nameof(NoteEntry.Timestamp) + ", note." + nameof(NoteEntry.Text) + ", note." + NoteEntry.FkColumnName
            + " FROM " + DatabaseSchema.NoteTable + " AS note ";

        private const string SelectNotesBaseCommandText2 = "SELECT note." + nameof(NoteEntry.Id) + ", note." + nameof(NoteEntry.UserName) + ", note." + nameof(NoteEntry.MachineName)
           + ", note." + nameof(NoteEntry.Timestamp) + ", note." + nameof(NoteEntry.Text) + ", note." + NoteEntry.FkColumnName + ", note." + nameof(NoteEntry.UTCOffset)
           + " FROM " + DatabaseSchema.NoteTable + " AS note ";

        /// <summary>
        /// Dispatches on schema version: 2 or higher writes the offset. For example, version 1 uses
        /// InsertNoteCommandText1 and version 3 uses InsertNoteCommandText2.
        /// </summary>
        public static DbCommand GetInsertNoteCommand(this DbConnection connection, int schemaVersion, NoteEntry noteEntry)
        {
            if (schemaVersion >= 2)
                return connection.GetInsertNoteCommand2(noteEntry);
            else
                return connection.GetInsertNoteCommand1(noteEntry);
        }

        private static DbCommand GetInsertNoteCommand1(this DbConnection connection, NoteEntry note)
        { 
            var command = connection.CreateCommand(InsertNoteCommandText1);
            command.Parameters.AddWithValue("@userName", note.UserName);
            command.Parameters.AddWithValue("@machineName", note.MachineName);
            command.Parameters.AddWithValue("@timestamp", note.Timestamp);
            command.Parameters.AddWithValue("@text", note.Text);
            // @historicalID carries StateEntry_Id, the state entry this note belongs to, into the
            // foreign key column.
            command.Parameters.AddWithValue("@historicalID", note.StateEntry_Id);
            return command;
        }

        private static DbCommand GetInsertNoteCommand2(this DbConnection connection, NoteEntry note)
        {
            var command = connection.CreateCommand(InsertNoteCommandText2);
            command.Parameters.AddWithValue("@userName", note.UserName);
            command.Parameters.AddWithValue("@machineName", note.MachineName);
            command.Parameters.AddWithValue("@timestamp", note.Timestamp);
            command.Parameters.AddWithValue("@text", note.Text);
            command.Parameters.AddWithValue("@historicalID", note.StateEntry_Id);
            command.Parameters.AddWithValue("@utcOffset", note.UTCOffset);
            return command;
        }


        public static DbCommand GetUpdateNoteCommand(this DbConnection connection, int noteId, string newText)
        {
            var command = connection.CreateCommand(UpdateNoteCommandText);
            command.Parameters.AddWithValue("@id", noteId);
            command.Parameters.AddWithValue("@text", newText);
            return command;
        }

        public static DbCommand GetDeleteNoteCommand(this DbConnection connection, int noteId)
        {
            var command = connection.CreateCommand(DeleteNoteCommandText);
            command.Parameters.AddWithValue("@id", noteId);
            return command;
        }

        /// <summary>
        /// Maps a filter column to the alias-qualified column name used in where clauses. StateId
        /// maps to the foreign key column, and any value not listed yields an empty string.
        /// </summary>
        public static string FormatNotesQueryFieldNames(this HistoricalAlarmNotesColumns filterCols)
        {
            switch (filterCols)
            {
                case HistoricalAlarmNotesColumns.StateId: return "note." + NoteEntry.FkColumnName;
                case HistoricalAlarmNotesColumns.Timestamp: return "note." + nameof(NoteEntry.Timestamp);
                case HistoricalAlarmNotesColumns.User: return "note." + nameof(NoteEntry.UserName);
                case HistoricalAlarmNotesColumns.Machine: return "note." + nameof(NoteEntry.MachineName);
                case HistoricalAlarmNotesColumns.Text: return "note." + nameof(NoteEntry.Text);
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Only the base text is chosen here. The command is created empty,
        /// SqlWhereClauseBuilder.AddWhereClauses receives the text, the clauses and the command,
        /// and its returned command is passed on as the result.
        /// </summary>
        public static DbCommand GetNotesSelectCommand(this DbConnection connection, int schemaVersion, IEnumerable<IClause> whereStatements)
        {
            string commandString;
            if (schemaVersion >= 2)
                commandString = SelectNotesBaseCommandText2;
            else
                commandString = SelectNotesBaseCommandText1;

            var command = connection.CreateCommand();
            return SqlWhereClauseBuilder.AddWhereClauses(commandString, whereStatements, command);
        }

        /// <summary>
        /// Reader counterpart of GetInsertNoteCommand. The version passed must match the one used
        /// to build the select, since only the version 2 text has the UTCOffset column that
        /// GetRemHistoricalNote2 reads.
        /// </summary>
        public static RemHistoricalNote GetRemHistoricalNote(this DbDataReader reader, int schemaVersion)
        {
            if (schemaVersion >= 2)
                return reader.GetRemHistoricalNote2();
            else
                return reader.GetRemHistoricalNote1();
        }

        private static RemHistoricalNote GetRemHistoricalNote1(this DbDataReader reader)
        {
            RemHistoricalNote remHistoricalNote = new RemHistoricalNote();
            remHistoricalNote.NoteID = reader.GetValue<int>(DbColumn.Id);
            // Version 1 rows have no stored offset, so the DateTime is converted with
            // ToDateTimeOffset alone.
            remHistoricalNote.Timestamp = reader.GetValue<System.DateTime>(DbColumn.Timestamp).ToDateTimeOffset();
            remHistoricalNote.UserName = reader.GetValue<string>(DbColumn.UserName);
            remHistoricalNote.MachineName = reader.GetValue<string>(DbColumn.MachineName);
            remHistoricalNote.HistoricalID = reader.GetValue<int>(DbColumn.StateEntry_Id);
            remHistoricalNote.Text = reader.GetValue<string>(DbColumn.Text);
            return remHistoricalNote;
        }

        private static RemHistoricalNote GetRemHistoricalNote2(this DbDataReader reader)
        {
            RemHistoricalNote remHistoricalNote = new RemHistoricalNote();
            remHistoricalNote.NoteID = reader.GetValue<int>(DbColumn.Id);
            // GetTimestamp combines the Timestamp and UTCOffset columns, and the note takes its
            // Value.
            remHistoricalNote.Timestamp = reader.GetTimestamp(DbColumn.Timestamp, DbColumn.UTCOffset, 2).Value;
            remHistoricalNote.UserName = reader.GetValue<string>(DbColumn.UserName);
            remHistoricalNote.MachineName = reader.GetValue<string>(DbColumn.MachineName);
            remHistoricalNote.HistoricalID = reader.GetValue<int>(DbColumn.StateEntry_Id);
            remHistoricalNote.Text = reader.GetValue<string>(DbColumn.Text);
            return remHistoricalNote;
        }
    }
}
