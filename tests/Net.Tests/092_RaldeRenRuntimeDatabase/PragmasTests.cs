using System.Data.SQLite;
using RaldeRen.Runtime.Database;
using Xunit;

namespace Net.Tests.RaldeRenRuntimeDatabase
{
    public class PragmasTests
    {
        [Fact]
        public void AcceptedPragmasAreSetOnTheOpenConnection()
        {
            var file = Path.Combine(Path.GetTempPath(), "pragmas-" + Guid.NewGuid().ToString("N") + ".sqlite");
            try
            {
                var pragmas = Pragmas.Instance;
                // Names are accepted in PascalCase and in SQLite's own spelling, as JournalMode
                // and cache_size here and temp_store below show.
                Assert.True(pragmas.Add("JournalMode", JournalModes.WAL));
                Assert.True(pragmas.Add("cache_size", 1234));
                Assert.True(pragmas.Add("SyncMode", SyncModes.FULL));
                // A value of another type and an unknown name are refused.
                Assert.False(pragmas.Add("TempStore", "MEMORY"));
                Assert.False(pragmas.Add("page_size", 4096));
                Assert.Equal(typeof(TempStores), pragmas.GetValueType("temp_store"));

                using (var connection = new SQLiteConnection("Data Source=" + file))
                {
                    connection.Open();
                    pragmas.ExecPragmaStatements(connection);

                    Assert.Equal("wal", Read(connection, "journal_mode"));
                    Assert.Equal("1234", Read(connection, "cache_size"));
                    // SQLite reports synchronous FULL as the number 2.
                    Assert.Equal("2", Read(connection, "synchronous"));
                }
                // Clearing the pools releases the pooled file handle so the files can be deleted.
                SQLiteConnection.ClearAllPools();
            }
            finally
            {
                // Deletes every file starting with the database name, which also covers the -wal
                // and -shm files that WAL mode creates beside it.
                foreach (var f in Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(file) + "*"))
                {
                    File.Delete(f);
                }
            }
        }

        private static string Read(SQLiteConnection connection, string pragma)
        {
            using var command = connection.CreateCommand();
            command.CommandText = "PRAGMA " + pragma + ";";
            return Convert.ToString(command.ExecuteScalar());
        }
    }
}
