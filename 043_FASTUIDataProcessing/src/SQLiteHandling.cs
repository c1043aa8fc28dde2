namespace FAST.UI.DataProcessing
{
    using System;
    using System.Data;
    using System.Data.SQLite;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using FAST.UI.DataProcessing.Contracts;

    /// <summary>
    /// Class SQLiteHandling.
    /// Implements the <see cref="FAST.UI.DataProcessing.Contracts.ISQLiteHandling" />
    /// </summary>
    /// <seealso cref="FAST.UI.DataProcessing.Contracts.ISQLiteHandling" />
    public class SQLiteHandling : ISQLiteHandling
    {
        /// <summary>
        /// The sqlite
        /// </summary>
        private SQLiteConnection _sqlite;

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SQLiteHandling" /> class.
        /// </summary>
        public SQLiteHandling()
        {
            this.FilePath = "/tmp/";
            this.FileName = "Application.TrendRecording.1.sqlite";
        }

        /// <summary>
        /// News the s qlite connection.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>SQLiteConnection.</returns>
        public SQLiteConnection NewSQliteConnection(string filePath, string fileName)
        {
            // Path parts are joined without a separator, so filePath must end with "/" as the
            // default "/tmp/" does.
            this._sqlite = new SQLiteConnection("Data Source=" + filePath + fileName);
            return this._sqlite;
        }

        /// <summary>
        /// Selects the query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns>DataTable.</returns>
        public DataTable SelectQuery(string query)
        {
            var dataTable = new DataTable();

            try
            {
                // Without a connection from NewSQliteConnection, an empty table is returned and no
                // query runs.
                if (this._sqlite == null) return dataTable;
                // Each query opens and closes the shared connection, so calls must not overlap on
                // one instance.
                this._sqlite.Open();
                var selectCommand = this._sqlite.CreateCommand();
                selectCommand.CommandText = query;
                var dataAdapter = new SQLiteDataAdapter(selectCommand);
                // A failing query only drops SQLiteException; the table may then be empty or
                // partly filled.
                dataAdapter.Fill(dataTable);
            }
            catch (SQLiteException)
            {
            }

            // Close runs after the catch so the connection is also closed after a failed query.
            this._sqlite.Close();
            return dataTable;
        }

        /// <summary>
        /// Gets the sql version.
        /// </summary>
        /// <returns>SQL ver.<br />
        /// or<br />
        /// SQL is not established</returns>
        public string GetSQLVersion()
        {
            try
            {
                // Callers get this text in place of a version string, so the result is not always
                // a version.
                if (this._sqlite == null) return "sql connection is not established!";
                this._sqlite.Open();
                var selectCommand = new SQLiteCommand("SELECT SQLITE_VERSION()", this._sqlite);
                var sqlVer = selectCommand.ExecuteScalar().ToString();
                // Close is skipped when the command throws, so the connection stays open after
                // that error.
                this._sqlite.Close();
                return sqlVer;
            }
            catch (SQLiteException e)
            {
                // The error message is returned as the result and not thrown.
                return "sql version failed to read " + e.Message;
            }
        }

        /// <summary>
        /// Tests the code sys SQLite trending.
        /// </summary>
        private void TestCoDeSysSQLiteTrending()
        {
            try
            {
                var xmlFile = Directory.GetFiles("/tmp/", "Application.TrendRecording.xml");
                var doc = new XmlDocument();
                // With no matching file FirstOrDefault yields null, and Load then throws into the
                // empty catch.
                doc.Load(xmlFile.FirstOrDefault());

                foreach (XmlNode childrenNode in doc.DocumentElement.ChildNodes)
                {
                    var node = childrenNode.OuterXml;
                }
            }
            catch (Exception)
            {
            }

            // This replaces any connection stored earlier, so SelectQuery and GetSQLVersion then
            // use the default path.
            var sqlConnection = this.NewSQliteConnection(this.FilePath, this.FileName);

            var query = "SELECT SQLITE_VERSION()";
            var data = this.SelectQuery(query);

            var sqlVer = this.GetSQLVersion();
        }
    }
}
