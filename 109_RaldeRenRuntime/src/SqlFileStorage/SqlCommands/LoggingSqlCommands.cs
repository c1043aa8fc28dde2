/*
 * Builds the commands that write a logging record and the category and event it refers to.
 * Categories and events are stored insert-if-absent and return their Id from a trailing SELECT.
 * Each logging entry adds a new row and returns last_insert_rowid(). The Ids must be known in
 * order: the category's Id goes into the event command, and the event's Id into the logging-entry
 * command.
 */
using System.Data.Common;
using RaldeRen.Runtime.SqlFileStorage.Entries;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    internal static class LoggingSqlCommands
    {
        /// <summary>
        /// Events match on Name and category key only. The localized name and text are stored on
        /// first insert and not compared, so a later call with new texts gets the first row's Id.
        /// </summary>
        const string EventEqualityWhereClause =
            " WHERE " + nameof(EventEntry.Name) + " = (@name) " +
            " AND " + EventEntry.FkCategoryColumnName + " = (@categoryEntry_Id) ";

        private const string InsertEventCommandText = "INSERT INTO "
            + DatabaseSchema.EventTable + "(" +
            nameof(EventEntry.Name) + ", " +
            nameof(EventEntry.SystemLocalizedName) + ", "
            + nameof(EventEntry.SystemLocalizedText) + ", "
            + EventEntry.FkCategoryColumnName + ") SELECT (@name), (@systemLocalizedName), (@systemLocalizedText), (@categoryEntry_Id)" +
            " WHERE NOT EXISTS " +
            " (SELECT 1 FROM " + DatabaseSchema.EventTable + EventEqualityWhereClause + "); " +
            "SELECT " + EventEntry.PkColumnName + " FROM " + DatabaseSchema.EventTable + EventEqualityWhereClause + "; ";

        /// <summary>
        /// Categories match on FullName alone, so the localized name of the first stored category
        /// is kept.
        /// </summary>
        private const string CategoryEqualityWhereClause =
            " WHERE " + nameof(CategoryEntry.FullName) + " = (@fullName) ";

        private const string InsertCategoryCommandText = "INSERT INTO " +
            DatabaseSchema.CategoryTable + "(" + nameof(CategoryEntry.FullName) + ", " +
            nameof(CategoryEntry.SystemLocalizedName) + ")" + "SELECT (@fullName), (@systemLocalizedName)" +
            "WHERE NOT EXISTS " +
            " (SELECT 1 FROM " + DatabaseSchema.CategoryTable + CategoryEqualityWhereClause + "); " +
            "SELECT " + CategoryEntry.PkColumnName + " FROM " + DatabaseSchema.CategoryTable + CategoryEqualityWhereClause + "; ";

        /// <summary>
        /// INSERT ... SELECT without a FROM or WHERE inserts exactly one row. Unlike the other
        /// texts there is no duplicate check, so each call adds a record.
        /// </summary>
        private const string InsertLoggingEntryCommandText = "INSERT INTO " + 
            DatabaseSchema.LoggingTable + "(" + LoggingEntry.FkColumnEventName + ", " 
            + nameof(LoggingEntry.UserName) +", " 
            + nameof(LoggingEntry.MachineName) + ", " 
            + nameof(LoggingEntry.Timestamp) + ", " 
            + nameof(LoggingEntry.UTCOffset) + ", " 
            + nameof(LoggingEntry.LocalizedCategoryName_Id) + ", " 
            + nameof(LoggingEntry.LocalizedName_Id) + ", " 
            + nameof(LoggingEntry.LocalizedText_Id) + ", " 
            + nameof(LoggingEntry.Lcid) +") " +
            "SELECT (@eventEntry_Id), (@userName), (@machineName), (@timestamp), (@utcOffset), (@localizedCategoryName_Id), (@localizedName_Id), (@localizedText_Id), (@lcid); " +
            "SELECT last_insert_rowid(); ";

        public static DbCommand GetInsertLoggingEventCommand(this DbConnection connection, EventEntry eventEntry)
        {
            var command = connection.CreateCommand(InsertEventCommandText);
            command.Parameters.AddWithValue("@name", eventEntry.Name);
            command.Parameters.AddWithValue("@systemLocalizedName", eventEntry.SystemLocalizedName);
            command.Parameters.AddWithValue("@systemLocalizedText", eventEntry.SystemLocalizedText);
            // eventEntry.Category must be non-null. Its Id is both the inserted foreign key and
            // part of the match.
            command.Parameters.AddWithValue("@categoryEntry_Id", eventEntry.Category.Id);
            return command;
        }

        public static DbCommand GetInsertLoggingCategoryCommand(this DbConnection connection, CategoryEntry categoryEntry)
        {
            var command = connection.CreateCommand(InsertCategoryCommandText);
            command.Parameters.AddWithValue("@fullName", categoryEntry.FullName);
            command.Parameters.AddWithValue("@systemLocalizedName", categoryEntry.SystemLocalizedName);
            return command;
        }

        /// <summary>
        /// User and machine come from the arguments, not from loggingEntry. loggingEntry.Event must
        /// be non-null with its Id set. The three localized references may be null, in which case
        /// ?. passes null as the parameter value.
        /// </summary>
        public static DbCommand GetInsertLoggingEntryCommand(this DbConnection connection, LoggingEntry loggingEntry, string userName, string machineName)
        {
            var command = connection.CreateCommand(InsertLoggingEntryCommandText);
            command.Parameters.AddWithValue("@eventEntry_Id", loggingEntry.Event.Id);
            command.Parameters.AddWithValue("@userName", userName);
            command.Parameters.AddWithValue("@machineName", machineName);
            command.Parameters.AddWithValue("@timestamp", loggingEntry.Timestamp);
            command.Parameters.AddWithValue("@utcOffset", loggingEntry.UTCOffset);
            command.Parameters.AddWithValue("@localizedCategoryName_Id", loggingEntry.LocalizedCategoryName?.Id);
            command.Parameters.AddWithValue("@localizedName_Id", loggingEntry.LocalizedName?.Id);
            command.Parameters.AddWithValue("@localizedText_Id", loggingEntry.LocalizedText?.Id);
            command.Parameters.AddWithValue("@lcid", loggingEntry.Lcid);
            return command;
        }
    }
}
