/*
 * Builds SQLite commands for trends and their samples. The trend command adds a definition only if
 * no equal one exists and returns its Id either way. A sample insert needs that Id on
 * sample.Trend, so the trend command has to run first.
 */
using RaldeRen.Runtime.SqlFileStorage.Entries;
using System.Data.Common;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    internal static class TrendSqlCommands
    {
        /// <summary>
        /// last_insert_rowid() returns the rowid of the sample just inserted on this connection.
        /// </summary>
        private const string InsertSampleCommandText = "INSERT INTO [SampleEntries] " +
            "([Timestamp],[Value],[State],[Trend_Id]) VALUES(@timestamp, @value, @state, @trend_Id); " +
            "SELECT last_insert_rowid();";

        /// <summary>
        /// SystemLocalizedText matches when both sides are null or when they are equal, because a
        /// plain = comparison is never true against NULL.
        /// </summary>
        private const string TrendDefinitionEqualityWhereClause = " WHERE  Name = (@name)  AND ValueTypeName = (@valueTypeName)  AND " +
            "(SystemLocalizedText IS NULL AND (@systemLocalizedText) IS NULL  OR  SystemLocalizedText = (@systemLocalizedText)) ";

        /// <summary>
        /// Lcid is not part of the match, so an existing row with the same name, type and text
        /// returns its Id even if its Lcid differs.
        /// </summary>
        private const string InsertTrendDefinitionCommandText = "INSERT INTO [TrendEntries] " +
            "([Name],[SystemLocalizedText],[Lcid],[ValueTypeName]) SELECT (@name), (@systemLocalizedText), (@lcid), (@valueTypeName) " +
            "WHERE NOT EXISTS     (SELECT 1 FROM TrendEntries WHERE  Name = (@name)  AND ValueTypeName = (@valueTypeName)  AND " +
            "(SystemLocalizedText IS NULL AND (@systemLocalizedText) IS NULL  OR  SystemLocalizedText = (@systemLocalizedText)) ); " +
            "SELECT Id FROM TrendEntries WHERE  Name = (@name)  AND ValueTypeName = (@valueTypeName)  AND " +
            "(SystemLocalizedText IS NULL AND (@systemLocalizedText) IS NULL  OR  SystemLocalizedText = (@systemLocalizedText)) ; ";

        public static DbCommand GetInsertSampleEntryCommand(this DbConnection connection, SampleEntry sample)
        {
            DbCommand cmd = connection.CreateCommand(InsertSampleCommandText);
            cmd.Parameters.AddWithValue("@timestamp", sample.Timestamp);
            cmd.Parameters.AddWithValue("@value", sample.Value);
            cmd.Parameters.AddWithValue("@state", sample.State);
            // sample.Trend must be set and already carry its database Id.
            cmd.Parameters.AddWithValue("@trend_Id", sample.Trend.Id);
            return cmd;
        }

        public static DbCommand GetInsertTrendDefinitionCommand(this DbConnection connection, TrendEntry trend)
        {
            DbCommand cmd = connection.CreateCommand(InsertTrendDefinitionCommandText);
            cmd.Parameters.AddWithValue("@name", trend.Name);
            cmd.Parameters.AddWithValue("@systemLocalizedText", trend.SystemLocalizedText);
            // Lcid always gets this constant rather than a value from the trend.
            cmd.Parameters.AddWithValue("@lcid", 9999);
            cmd.Parameters.AddWithValue("@valueTypeName", trend.ValueTypeName);
            return cmd;
        }
    }
}
