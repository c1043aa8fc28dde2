/*
 * Tests the file, array, JSON and SQLite helpers in a fresh temporary folder, which the
 * constructor creates and Dispose deletes with its contents. The tests also check how the helpers
 * report a missing file, bad JSON, a null object and a missing table.
 */
using System.Data.SQLite;
using FAST.UI.DataProcessing;
using FAST.UI.DataProcessing.Contracts;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Net.Tests.FASTUIDataProcessing
{
    public class DataProcessingTests : IDisposable
    {
        /// <summary>
        /// The trailing slash lets the tests join file names by plain concatenation.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "fastui-dp-" + Guid.NewGuid().ToString("N")) + "/";

        public DataProcessingTests() => Directory.CreateDirectory(_folder);

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void ReadsAFileInChunksComparesAndDeletesIt()
        {
            IFileHandling files = new FileHandling();
            IArrayHandling arrays = new ArrayHandling();
            byte[] content = Enumerable.Range(0, 10).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(_folder + "data.bin", content);
            File.WriteAllText(_folder + "a.tmp", "a");

            // Ten bytes read in chunks of 4 arrive as 4, 4 and 2 bytes, and the whole file must
            // still compare equal.
            Assert.True(arrays.Equality(content, files.ReadBytes(_folder + "data.bin", 4)));
            // Same length as the original, differing only in the last byte, where 9 becomes 0.
            Assert.False(arrays.Equality(content, content.Take(9).Append((byte)0).ToArray()));

            Assert.True(files.DeleteFile(_folder, "data.bin"));
            Assert.False(File.Exists(_folder + "data.bin"));
            // Deleting a file that is already gone returns false instead of throwing.
            Assert.False(files.DeleteFile(_folder, "data.bin"));
            Assert.True(files.DeleteFile(_folder, "*.tmp", SearchOption.TopDirectoryOnly));
            Assert.Empty(Directory.GetFiles(_folder));
        }

        [Fact]
        public void WritesJsonWithTimeStampSortedByTheOrderFieldsAndReadsItBack()
        {
            IJsonHandling json = new JsonHandling();
            var entries = new[] { new Entry { T = 2, NR = 1 }, new Entry { T = 3, NR = 2 }, new Entry { T = 2, NR = 3 } };

            var wrapper = JObject.Parse(json.GetJsonWithTimeStampAndOrderBy(entries, new[]
            {
                new OrderBy { field = "T", direction = Direction.Descending },
                new OrderBy { field = "NR", direction = Direction.Ascending }
            }));

            Assert.InRange(wrapper["TS"].Value<long>(), DateTimeOffset.UtcNow.AddMinutes(-1).ToUnixTimeMilliseconds(), DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            // Sorting by T descending, then NR ascending, puts T=3 (NR 2) first, then the two T=2
            // entries as NR 1 and 3, giving 2, 1, 3. Without an order, the input order 1, 2, 3
            // stays.
            Assert.Equal(new[] { 2, 1, 3 }, wrapper["V"].Select(e => e["NR"].Value<int>()));
            Assert.Equal(new[] { 1, 2, 3 }, JObject.Parse(json.GetJsonWithTimeStamp(entries))["V"].Select(e => e["NR"].Value<int>()));

            Assert.Equal(3, json.GetObjectFromJson<Entry>(json.GetJson(entries[1])).T);
            // Unparsable input gives null, and a null object gives an empty string, rather than
            // exceptions.
            Assert.Null(json.GetObjectFromJson<Entry>("not json"));
            Assert.Equal(string.Empty, json.GetJson<Entry>(null));
        }

        [Fact]
        public void QueriesAnSQLiteFile()
        {
            // The table is created on a separate connection that is closed before SQLiteHandling
            // opens the same file.
            using (var connection = new SQLiteConnection("Data Source=" + _folder + "trend.sqlite"))
            {
                connection.Open();
                using var command = connection.CreateCommand();
                command.CommandText = "CREATE TABLE Trend (Name TEXT, Value REAL); INSERT INTO Trend VALUES ('Speed', 12.5), ('Load', 0.75);";
                command.ExecuteNonQuery();
            }

            ISQLiteHandling sqlite = new SQLiteHandling();
            sqlite.NewSQliteConnection(_folder, "trend.sqlite");
            var table = sqlite.SelectQuery("SELECT Name, Value FROM Trend ORDER BY Value");

            Assert.Equal(new[] { "Load", "Speed" }, table.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Name"]));
            // A query on a missing table returns an empty table rather than throwing.
            Assert.Equal(0, sqlite.SelectQuery("SELECT * FROM Missing").Rows.Count);
            Assert.Matches(@"^3\.\d+", sqlite.GetSQLVersion());
            // Releases pooled connections so the database file is no longer held open when Dispose
            // deletes the folder.
            SQLiteConnection.ClearAllPools();
        }

        public class Entry
        {
            public int T { get; set; }
            public int NR { get; set; }
        }
    }
}
