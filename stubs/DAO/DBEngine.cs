// Stand-in for the DAO (Jet/Access) COM engine, which cannot be had on Linux. It keeps the members
// the product calls and does their work on a SQLite database file (Microsoft.Data.Sqlite with the
// system's libsqlite3): a "project .mdb" opened through it is a SQLite database file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace DAO
{
    /// <summary>Options of Recordset.Update.</summary>
    public enum UpdateTypeEnum
    {
        dbUpdateRegular = 1
    }

    /// <summary>Options of Workspace.CommitTrans.</summary>
    public enum CommitTransOptionsEnum
    {
        dbForceOSFlush = 1
    }

    /// <summary>The database engine: opens databases and creates workspaces.</summary>
    public class DBEngine
    {
        private Workspace _defaultWorkspace;

        public Workspace CreateWorkspace(string Name, string UserName, string Password, object UseType = null)
        {
            return new Workspace();
        }

        /// <summary>Opens a database file in the default workspace.</summary>
        public Database OpenDatabase(string Name, object Options = null, object ReadOnly = null, object Connect = null)
        {
            if (_defaultWorkspace == null)
            {
                _defaultWorkspace = new Workspace();
            }
            return _defaultWorkspace.OpenDatabase(Name, Options, ReadOnly, Connect);
        }
    }

    /// <summary>The coclass name under which DAO's engine is also created.</summary>
    public class DBEngineClass : DBEngine
    {
    }

    /// <summary>A session holding open databases and one transaction spanning them.</summary>
    public class Workspace
    {
        private readonly List<Database> _databases = new List<Database>();
        private bool _inTransaction;

        internal Workspace()
        {
        }

        public Database OpenDatabase(string Name, object Options = null, object ReadOnly = null, object Connect = null)
        {
            if (!File.Exists(Name))
            {
                throw new DAOException(3024, "Could not find file '" + Name + "'.");
            }
            bool readOnly = ReadOnly is bool && (bool)ReadOnly;
            var database = new Database(this, Name, readOnly);
            if (_inTransaction)
            {
                database.BeginTransaction();
            }
            _databases.Add(database);
            return database;
        }

        public void BeginTrans()
        {
            if (_inTransaction)
            {
                throw new DAOException(3034, "You tried to begin a transaction while one is already pending.");
            }
            _inTransaction = true;
            foreach (Database database in _databases)
            {
                database.BeginTransaction();
            }
        }

        /// <summary>Commits the pending transaction of every database of this workspace; databases
        /// closed while it was pending are closed now.</summary>
        public void CommitTrans(int Options = 0)
        {
            EndTransaction(true);
        }

        /// <summary>Closes the databases; a pending transaction is rolled back.</summary>
        public void Close()
        {
            if (_inTransaction)
            {
                EndTransaction(false);
            }
            foreach (Database database in _databases.ToArray())
            {
                database.Close();
            }
        }

        private void EndTransaction(bool commit)
        {
            if (!_inTransaction)
            {
                throw new DAOException(3034, "You tried to commit or rollback a transaction without first beginning a transaction.");
            }
            _inTransaction = false;
            foreach (Database database in _databases.ToArray())
            {
                database.EndTransaction(commit);
            }
        }

        internal void Remove(Database database)
        {
            _databases.Remove(database);
        }
    }

    /// <summary>A DAO run-time error with its DAO error number.</summary>
    public class DAOException : COMException
    {
        public DAOException(int number, string message)
            : base(message, unchecked((int)0x800A0000) | number)
        {
        }
    }
}
