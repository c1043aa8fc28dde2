/*
 * Runs the RaldeRen.DAO.Helper32Bit program in-process through its entry point against a temporary
 * database built with SQLite, and checks its exit codes and the table contents. A good
 * RenameColumn job must return 0 and rename the column. Too few arguments, an unknown job and a
 * missing file must return the ArgsParserHelper error codes. A job that fails must return -1 and
 * leave the data as it was. Each test gets a new database with one TidxTexts row, and Dispose
 * deletes it.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Data.Sqlite;
using SybeRen.PDB.Global.Helper.DAOHelper32Bit;
using Xunit;

namespace Net48.Tests.DAOHelper32Bit
{
    /// <summary>
    /// The 32-bit DAO helper program, started with a job's arguments as its host starts it; the
    /// exit code is all the host reads.
    /// </summary>
    public class DAOHelper32BitTests : IDisposable
    {
        private readonly string _database = Path.Combine(Path.GetTempPath(), "dao046-" + Guid.NewGuid().ToString("N") + ".mdb");

        public DAOHelper32BitTests()
        {
            Sql("CREATE TABLE TidxTexts (ID INTEGER PRIMARY KEY, Lang1031 TEXT)", "INSERT INTO TidxTexts (Lang1031) VALUES ('Hallo')");
        }

        public void Dispose()
        {
            File.Delete(_database);
        }

        private static int Run(params string[] args)
        {
            MethodInfo main = Assembly.Load("RaldeRen.DAO.Helper32Bit").EntryPoint;
            // The arguments are passed as one string array; the cast to int requires Main to
            // return an int.
            return (int)main.Invoke(null, new object[] { args });
        }

        [Fact]
        public void RenameColumnJob_RenamesTheColumnAndExitsWithZero()
        {
            Assert.Equal(0, Run("RenameColumn", _database, "TidxTexts", "Lang1031", "Lang1033"));
            Assert.Equal("Hallo", Sql("SELECT Lang1033 FROM TidxTexts"));
        }

        [Fact]
        public void BadArguments_GiveTheParsersErrorCode_AndAFailingJobGivesMinusOne()
        {
            Assert.Equal(ArgsParserHelper.ErrorTooFewArguments, Run("RenameColumn", _database, "TidxTexts"));
            Assert.Equal(ArgsParserHelper.ErrorUnknownJob, Run("CompactDatabase", _database));
            Assert.Equal(ArgsParserHelper.ErrorDatabaseNotFound, Run("RenameColumn", _database + ".missing", "TidxTexts", "Lang1031", "Lang1033"));
            // An unknown column fails inside the job; the transaction is rolled back.
            Assert.Equal(-1, Run("RenameColumn", _database, "TidxTexts", "Lang9999", "Lang1033"));
            Assert.Equal("Hallo", Sql("SELECT Lang1031 FROM TidxTexts"));
        }

        /// <summary>
        /// Runs the statements in order on one connection and returns the scalar of the last one.
        /// Pooling=False frees the file for the helper and for File.Delete.
        /// </summary>
        private object Sql(params string[] statements)
        {
            using (var connection = new SqliteConnection("Data Source=" + _database + ";Pooling=False"))
            {
                connection.Open();
                object result = null;
                foreach (string statement in statements)
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = statement;
                        result = command.ExecuteScalar();
                    }
                }
                return result;
            }
        }
    }
}
