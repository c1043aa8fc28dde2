using System;
using System.IO;
using DAO;

namespace SybeRen.PDB.Global.Helper.DAOHelper32Bit
{
    /// <summary>
    /// Parses the command line of the 32-bit DAO helper and runs its job. A 64-bit host cannot
    /// load the 32-bit DAO engine, so it starts the helper with the job and its arguments and reads
    /// the exit code:
    ///   RenameColumn &lt;database&gt; &lt;table&gt; &lt;column&gt; &lt;new column name&gt;
    /// renames a column of a table in the project database, which SQL through the 64-bit provider
    /// cannot do.
    /// </summary>
    public class ArgsParserHelper
    {
        /// <summary>The arguments name a known job with all its arguments.</summary>
        public const int ErrorNone = 0;
        /// <summary>The first argument names no known job.</summary>
        public const int ErrorUnknownJob = 1;
        /// <summary>The job lacks arguments.</summary>
        public const int ErrorTooFewArguments = 2;
        /// <summary>The database file does not exist.</summary>
        public const int ErrorDatabaseNotFound = 3;

        const string JobRenameColumn = "RenameColumn";

        string _job;
        string[] _jobArgs;
        int _errorCode;

        ArgsParserHelper(string job, string[] jobArgs, int errorCode)
        {
            _job = job;
            _jobArgs = jobArgs;
            _errorCode = errorCode;
        }

        /// <summary>
        /// Parses the arguments: the job name first, then the job's arguments. Returns null when
        /// there are no arguments.
        /// </summary>
        public static ArgsParserHelper GetArgsParserHelper(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                return null;
            }
            string job = args[0];
            string[] jobArgs = new string[args.Length - 1];
            Array.Copy(args, 1, jobArgs, 0, jobArgs.Length);

            int errorCode = ErrorNone;
            if (!string.Equals(job, JobRenameColumn, StringComparison.OrdinalIgnoreCase))
            {
                errorCode = ErrorUnknownJob;
            }
            else if (jobArgs.Length < 4)
            {
                errorCode = ErrorTooFewArguments;
            }
            else if (!File.Exists(jobArgs[0]))
            {
                errorCode = ErrorDatabaseNotFound;
            }
            return new ArgsParserHelper(job, jobArgs, errorCode);
        }

        /// <summary>
        /// 0 when the job can run, else one of the Error constants.
        /// </summary>
        public int ErrorCode
        {
            get { return _errorCode; }
        }

        /// <summary>
        /// Runs the parsed job through DAO in this (32-bit) process. Errors of the database engine
        /// are thrown to the caller.
        /// </summary>
        public void ExecuteIn32BitExe()
        {
            if (_errorCode != ErrorNone)
            {
                throw new InvalidOperationException("The arguments are not valid (error " + _errorCode + ").");
            }
            RenameColumn(_jobArgs[0], _jobArgs[1], _jobArgs[2], _jobArgs[3]);
        }

        /// <summary>
        /// Renames the column in one transaction, written through to disk on commit.
        /// </summary>
        static void RenameColumn(string databasePath, string tableName, string columnName, string newColumnName)
        {
            Workspace workspace = new DBEngineClass().CreateWorkspace("", "Admin", "", new object());
            try
            {
                workspace.BeginTrans();
                Database database = workspace.OpenDatabase(databasePath);
                TableDef tableDef = database.TableDefs[tableName];
                tableDef.Fields[columnName].Name = newColumnName;
                tableDef.Fields.Refresh();
                database.Close();
                workspace.CommitTrans((int)CommitTransOptionsEnum.dbForceOSFlush);
            }
            finally
            {
                // Without a commit, closing rolls the transaction back.
                workspace.Close();
            }
        }
    }
}
