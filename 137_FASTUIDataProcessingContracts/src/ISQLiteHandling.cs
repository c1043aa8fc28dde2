/*
 * Declares SQLite access: a path and name for the database, opening a connection, and select
 * queries returned as a DataTable.
 */
using System.Data;
using System.Data.SQLite;

namespace FAST.UI.DataProcessing.Contracts
{
    public interface ISQLiteHandling
    {
        string FilePath { get; set; }
        string FileName { get; set; }

        SQLiteConnection NewSQliteConnection(string filePath, string fileName);

        DataTable SelectQuery(string query);

        string GetSQLVersion();
    }
}
