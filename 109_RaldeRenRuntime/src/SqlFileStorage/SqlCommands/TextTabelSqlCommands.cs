/*
 * Builds one command that adds a text row only when no row with the same Text exists, then selects
 * that text's Id. Running it returns the existing Id for text that is already stored and the new
 * Id otherwise.
 */
using RaldeRen.Runtime.SqlFileStorage.Entries;
using System.Data.Common;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    public static class TextTabelSqlCommands
    {
        private const string InsertTextCommandText = "INSERT INTO TextTableEntries ([HashCode], [Text]) " +
            "SELECT (@hashCode), (@text) WHERE NOT EXISTS " +
            "    (SELECT 1 FROM TextTableEntries " +
            "     WHERE Text = (@text)); " +
            "SELECT Id FROM TextTableEntries WHERE Text = (@text);";

        /// <summary>
        /// HashCode is stored with the row, but the existence check compares only Text.
        /// </summary>
        public static DbCommand GetInsertTextCommand(this DbConnection connection, TextTableEntry textEntry)
        {
            DbCommand cmd = connection.CreateCommand(InsertTextCommandText);
            cmd.Parameters.AddWithValue("@hashCode", textEntry.HashCode);
            cmd.Parameters.AddWithValue("@text", textEntry.Text);
            return cmd;
        }
    }
}
