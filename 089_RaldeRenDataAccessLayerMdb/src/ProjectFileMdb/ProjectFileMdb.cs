/*
 * Keeps an Access database file in memory through a TableContainer and writes its pending row
 * changes back, or copies it to and from XML. Load hands the container an unopened read
 * connection. SaveAsync opens a write connection and one transaction, and passes reusable commands
 * plus three callbacks to SaveInternalAsync. SaveInternalAsync walks every table already
 * materialised, builds parameterised INSERT, UPDATE and DELETE text, and fills the parameters row
 * by row in the same column order the builders used. After inserts, generated keys are copied into
 * each row and its child rows. SaveAsXML and LoadFromXML serialise the container, storing each
 * SerializeRow as a flat list of XML attributes.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using DAO;
using RaldeRen.DataAccessLayerMdb.Data;
using RaldeRen.DataAccessLayerMdb.Extentions;
using RaldeRen.Xaml;

namespace RaldeRen.DataAccessLayerMdb.ProjectFileMdb
{
    /// <summary>
    /// Owns two OLE DB connections, read and write, which Dispose closes and releases;
    /// TableContainer is only usable after Load or LoadFromXML has set it.
    /// </summary>
    public class ProjectFileMdb : IDisposable
    {
        /// <summary>
        /// Database file path, used in both connection strings, for DAO renames, and as the default
        /// target of the XML methods.
        /// </summary>
        private readonly string pathToMdb;

        /// <summary>
        /// Serializer whose hook turns each SerializeRow into one element with a single attribute
        /// per value.
        /// </summary>
        private readonly XamlObjectSerializer xamlObjectSerializer = new XamlObjectSerializer
        {
            CustomSerializationStep = CustomSerializationStep
        };

        /// <summary>
        /// Deserializer whose hook rebuilds a SerializeRow from the attributes written by
        /// CustomSerializationStep.
        /// </summary>
        private readonly XamlObjectDeserializer xamlXamlObjectDeserializer = new XamlObjectDeserializer
        {
            CustomObjektDeserialization = CustomObjektDeserialization
        };
        /// <summary>
        /// Created by Load and handed to the TableContainer; it is not opened here.
        /// </summary>
        private OleDbConnection readConnection;
        /// <summary>
        /// Created anew on each SaveAsync; kept in a field so that Dispose can close it.
        /// </summary>
        private OleDbConnection writeConnection;

        /// <summary>
        /// Only stores the path; the file is not touched until Load, SaveAsync or an XML method
        /// runs.
        /// </summary>
        public ProjectFileMdb(string pathToMdb)
        {
            this.pathToMdb = pathToMdb;
        }

        public string SqLiteConnectionStringTemplate => $"Data Source={pathToMdb};";

        /// <summary>
        /// Connectionstring with {0} as placeholder for writing the file
        /// </summary>
        public string WriteConnectionStringTemplate = $"Provider={MelveLor.PDB.Helper.ProjectFileHelper.Microsoft_OLEDB_ProviderName};Data Source={{0}};Mode=Read|Write|Share Deny None;";

        /// <summary>
        /// Connectionstring with {0} as placeholder for reading the file
        /// </summary>
        public string ReadConnectionStringTemplate = $"Provider={MelveLor.PDB.Helper.ProjectFileHelper.Microsoft_OLEDB_ProviderName};Data Source={{0}};Mode=Read|Write|Share Deny None;";

        public TableContainer TableContainer { get; private set; }


        /// <summary>
        /// Closes each connection only while it is open, then disposes it and clears the field, so
        /// calling Dispose a second time does nothing.
        /// </summary>
        public void Dispose()
        {
            if (writeConnection != null)
            {
                if (writeConnection.State == ConnectionState.Open)
                {
                    writeConnection.Close();
                }

                writeConnection.Dispose();
                writeConnection = null;
            }

            if (readConnection != null)
            {
                if (readConnection.State == ConnectionState.Open)
                {
                    readConnection.Close();
                }

                readConnection.Dispose();
                readConnection = null;
            }

            TableContainer = null;
        }

        /// <summary>
        /// Linear, case-insensitive search of the DAO table definitions by name; returns false on
        /// an empty collection.
        /// </summary>
        private bool IsTableExists(Database dbs, string tableName)
        {
            bool isExists = false;
            foreach (TableDef tbl in dbs.TableDefs)
            {
                if (tbl.Name.ToLower() != tableName.ToLower())
                {
                    continue;
                }

                isExists = true;
                break;
            }
            return isExists;
        }
        /// <summary>
        /// Renames a language column through DAO in TidxTexts and, when that table exists, in
        /// TalaMessageOutput. This runs in its own DAO workspace transaction, committed with
        /// dbForceOSFlush and independent of the OLE DB transaction that SaveAsync holds.
        /// </summary>
        private void RenameLanguage(string oldColumnName, string newColumnName)
        {
            var strDBLoc = pathToMdb;
            var workspaceObj = new DAO.DBEngineClass().CreateWorkspace("", "Admin", "", new object());
            workspaceObj.BeginTrans();
            var databaseObject = workspaceObj.OpenDatabase(strDBLoc);

            // TidxTexts is renamed unconditionally, so the column named by oldColumnName must be
            // present there.
            var tblDefs = databaseObject.TableDefs["TidxTexts"];
            tblDefs.Fields[oldColumnName].Name = newColumnName;
            // Refresh reloads the field collection after the rename.
            tblDefs.Fields.Refresh();

            if (IsTableExists(databaseObject, "TalaMessageOutput"))
            {
                var talaMessageOuputTable = databaseObject.TableDefs["TalaMessageOutput"];
                talaMessageOuputTable.Fields[oldColumnName].Name = newColumnName;
                talaMessageOuputTable.Fields.Refresh();
            }

            databaseObject.Close();
            workspaceObj.CommitTrans((int)CommitTransOptionsEnum.dbForceOSFlush);
            workspaceObj.Close();
        }



        /// <summary>
        /// The connection is only configured here; the TableContainer decides when to open it.
        /// </summary>
        public void Load()
        {
            readConnection = new OleDbConnection { ConnectionString = string.Format(ReadConnectionStringTemplate, pathToMdb) };
            TableContainer = new TableContainer(readConnection);
        }

        /// <summary>
        /// Opens a fresh write connection, starts one transaction, and runs SaveInternalAsync with
        /// commands and callbacks bound to OLE DB. The nested try/finally blocks dispose the getId,
        /// select and insert commands, and the using blocks dispose the update and delete commands.
        /// </summary>
        public async Task SaveAsync()
        {
            writeConnection = new OleDbConnection { ConnectionString = string.Format(WriteConnectionStringTemplate, pathToMdb) };
            await writeConnection.OpenAsync().ConfigureAwait(false);
            using (OleDbTransaction transaction = writeConnection.BeginTransaction())
            {
                OleDbCommand getIdCommand = writeConnection.CreateCommand();
                try
                {
                    OleDbCommand selectCommand = writeConnection.CreateCommand();
                    try
                    {
                        OleDbCommand insertCommand = writeConnection.CreateCommand();
                        try
                        {
                            using (OleDbCommand updateCommand = writeConnection.CreateCommand())
                            {
                                using (OleDbCommand deleteCommand = writeConnection.CreateCommand())
                                {
                                    // The first callback runs an insert and fetches a generated
                                    // key, the second prepares the built commands, and the third
                                    // reads keys back for tables that are matched by find columns.
                                    await SaveInternalAsync(writeConnection, transaction, selectCommand, insertCommand,
                                                            updateCommand,
                                                            deleteCommand,
                                                            (row, tableColumns) =>
                                                            {
                                                                insertCommand.ExecuteNonQuery();
                                                                // Tables with find columns skip the identity query;
                                                                // their keys are matched afterwards by the third
                                                                // callback, once every row of the table has been
                                                                // written.
                                                                if (row.Table.GetFindColumns() != null)
                                                                {
                                                                    return;
                                                                }

                                                                // getIdCommand holds SELECT @@IDENTITY, set in
                                                                // SaveInternalAsync, and returns the key generated
                                                                // by the insert that just ran on this connection.
                                                                var primaryColumnValue = getIdCommand.ExecuteScalar();
                                                                UpdatePrimaryColumn(primaryColumnValue, tableColumns, row);
                                                                UpdateRelationships(row);
                                                            }, getIdCommand, (insertQuery, updateQuery) =>
                                                            {
                                                                // Prepare is only called on a command that actually
                                                                // has text, since a table may yield an empty insert
                                                                // or update query.
                                                                if (!string.IsNullOrEmpty(insertQuery))
                                                                {
                                                                    insertCommand.Prepare();
                                                                }
                                                                if (!string.IsNullOrEmpty(updateQuery))
                                                                {
                                                                    updateCommand.Prepare();
                                                                }
                                                            }, (table, tableColumns) =>
                                                            {
                                                                // Only tables that declare find columns get their
                                                                // keys read back here.
                                                                var findColumns = table.GetFindColumns();

                                                                if (findColumns == null)
                                                                {
                                                                    return;
                                                                }
                                                                // The query returns the primary key first, followed
                                                                // by the find columns in declared order; the reader
                                                                // loop below depends on that order.
                                                                selectCommand.CommandText = BuildPrimaryValueSelectCommand(table);
                                                                var readerInformation = new Dictionary<string, object>(StringComparer.Ordinal);
                                                                using (var reader = selectCommand.ExecuteReader())
                                                                {
                                                                    while (reader.Read())
                                                                    {
                                                                        var compareKey = "";
                                                                        var useStringNotPipe = true;
                                                                        object primaryKeyValue = null;
                                                                        // Reads Length + 1 values because index 0 holds the
                                                                        // primary key. The find values are joined with "|":
                                                                        // find values "de" and 5 give the key "de|5", while
                                                                        // a single find column gives just its value.
                                                                        for (int findColumnIndex = 0; findColumnIndex < findColumns.Length + 1; findColumnIndex++)
                                                                        {
                                                                            var value = reader.GetValue(findColumnIndex);

                                                                            if (findColumnIndex == 0)
                                                                            {
                                                                                primaryKeyValue = value;
                                                                                continue;
                                                                            }

                                                                            if (useStringNotPipe)
                                                                            {
                                                                                compareKey += value;
                                                                            }
                                                                            else
                                                                            {
                                                                                compareKey = $"{compareKey}|{value}";
                                                                            }
                                                                            useStringNotPipe = false;
                                                                        }

                                                                        if (primaryKeyValue != null)
                                                                        {
                                                                            // Rows whose primary key is null are skipped. Two
                                                                            // database rows that produce the same compare key
                                                                            // make Add throw, and SaveInternalAsync then rolls
                                                                            // back.
                                                                            readerInformation.Add(compareKey, primaryKeyValue);
                                                                        }
                                                                    }

                                                                    Parallel.ForEach(readerInformation, (information) =>
                                                                    {
                                                                        var row = table.FindRowBySearchValue(information.Key);

                                                                        // Nothing is done when no in-memory row matches,
                                                                        // when the row is marked deleted, or when it already
                                                                        // holds the stored key.
                                                                        if (row == null || row.State == RowState.Deleted || row.PrimaryValue.Equals(information.Value))
                                                                        {
                                                                            return;
                                                                        }
                                                                        UpdatePrimaryColumn(information.Value, tableColumns, row);
                                                                        UpdateRelationships(row);
                                                                    });
                                                                }
                                                            }).ConfigureAwait(false);
                                }
                            }
                        }
                        finally
                        {
                            insertCommand?.Dispose();
                        }
                    }
                    finally
                    {
                        selectCommand?.Dispose();
                    }
                }
                finally
                {
                    getIdCommand?.Dispose();
                }
            }
            // Reached only when the save finished without throwing.
            writeConnection.Close();
        }

        /// <summary>
        /// Saves every materialised table inside the given transaction and repeats while changes
        /// remain, committing once at the end. Any exception rolls back and is rethrown. The
        /// callbacks let the caller choose how inserts run, how commands are prepared, and how keys
        /// are read back.
        /// </summary>
        private async Task SaveInternalAsync(DbConnection connection, DbTransaction transaction,
                                             [NotNull] DbCommand selectCommand, [NotNull] DbCommand insertCommand,
                                             [NotNull] DbCommand updateCommand, [NotNull] DbCommand deleteCommand,
                                             [NotNull] Action<Row, Array> executeInsertCommand, DbCommand getIdCommand = null, Action<string, string> prepareCommands = null,
                                             Action<BaseTable, Array> readPrimaryIndexBack = null)
        {
            // Gathered across all tables in this pass so that deletes run only after every insert
            // and update, with the HashSet preventing a row from being deleted twice.
            var flatCollectionToDelete = new HashSet<Row>();
            selectCommand.Connection = connection;
            selectCommand.Transaction = transaction;

            insertCommand.Connection = connection;
            insertCommand.Transaction = transaction;

            updateCommand.Connection = connection;
            updateCommand.Transaction = transaction;

            deleteCommand.Connection = connection;
            deleteCommand.Transaction = transaction;


            if (getIdCommand != null)
            {
                getIdCommand.Connection = connection;
                // Set up once here so the insert callback can run it straight after each insert.
                getIdCommand.CommandText = "SELECT @@IDENTITY";
                getIdCommand.Transaction = transaction;
            }

            try
            {
                foreach (var table in TableContainer.Tables)
                {
                    // Tables that were never materialised cannot carry changes and are skipped
                    // without being loaded.
                    if (table.Value.IsValueCreated)
                    {
                        BaseTable databaseTable = table.Value.Value;

                        // Indexes are rebuilt before the rows are read and again after the keys
                        // have changed.
                        databaseTable.RebuildIndexes();

                        if (databaseTable.AreAnyChangesIncluded())
                        {
                            // Language changes add, drop or rename columns in other tables, so the
                            // schema change must run before those tables build their commands.
                            if (databaseTable is TcfgLanguages languagesTable)
                            {
                                //special case for TcfgLanguages table to update
                                await SaveTcfgLanguagesChangesAsync(languagesTable, connection, transaction).ConfigureAwait(false);
                            }


                            // The dynamic columns of the first row decide which dynamic parameters
                            // the insert and update commands contain, so every row in the table is
                            // expected to carry the same dynamic keys.
                            Dictionary<string, object> dynamicValues = databaseTable.Rows.FirstOrDefault()?.DynamicValues;
                            var tableColumns = databaseTable.GetColumns();
                            // Command text is built once per table, and only the parameter values
                            // change from row to row; the Update*Command methods rely on the
                            // parameter order these builders produce.
                            var insertQuery = BuildInsertCommand(databaseTable, dynamicValues, insertCommand);
                            var updateQuery = BuildUpdateCommand(databaseTable, dynamicValues, updateCommand);
                            insertCommand.CommandText = insertQuery;
                            updateCommand.CommandText = updateQuery;
                            prepareCommands?.Invoke(insertQuery, updateQuery);

                            var hasAddedOrModifiedRows = false;
                            foreach (var row in databaseTable.Rows)
                            {
                                switch (row.State)
                                {
                                    case RowState.Deleted:
                                        // A deleted row also pulls in its dependent rows through
                                        // every foreign relationship, followed by the row itself.
                                        foreach (var relationship in databaseTable.ForeignCollection)
                                        {
                                            GetFlatRowsToDelete(row, relationship, flatCollectionToDelete);
                                        }

                                        if (!flatCollectionToDelete.Contains(row))
                                        {
                                            flatCollectionToDelete.Add(row);
                                        }
                                        break;
                                    case RowState.Added:
                                        UpdateInsertCommand(row, insertCommand);
                                        executeInsertCommand(row, tableColumns);
                                        // For an insert, the row is first written through the
                                        // callback, and its current values then become its stored
                                        // values.
                                        row.AcceptRealValues();
                                        hasAddedOrModifiedRows = true;
                                        break;
                                    case RowState.Modified:
                                        // The WHERE values come from RealValues, which still hold
                                        // the stored state, so the row is found even when its key
                                        // columns were edited.
                                        UpdateUpdateCommand(row, updateCommand);
                                        await updateCommand.ExecuteNonQueryAsync().ConfigureAwait(false);
                                        row.SetRowState(RowState.Unchanged);
                                        row.AcceptRealValues();
                                        hasAddedOrModifiedRows = true;
                                        break;
                                }
                            }

                            // Keys are read back only when this table actually wrote rows.
                            if (hasAddedOrModifiedRows)
                            {
                                readPrimaryIndexBack?.Invoke(databaseTable, tableColumns);
                            }

                            databaseTable.RebuildIndexes();
                        }
                    }
                }

                foreach (var row in flatCollectionToDelete)
                {
                    // The delete text is rebuilt for each row because the rows in the set can
                    // belong to different tables.
                    deleteCommand.CommandText = BuildDeleteCommand(row.Table, row.DynamicValues, deleteCommand);
                    UpdateDeleteCommand(row, deleteCommand);
                    await deleteCommand.ExecuteNonQueryAsync().ConfigureAwait(false);
                    // The row leaves its in-memory table only after the database delete has
                    // succeeded.
                    row.Table.RemoveRow(row);
                }

                // Writing generated keys into child rows can leave those rows changed, so another
                // pass runs with the same commands until no materialised table reports changes;
                // the commit happens only at the end of the deepest pass.
                if (TableContainer.Tables.Any(t => t.Value.IsValueCreated && t.Value.Value.AreAnyChangesIncluded()))
                {
                    await SaveInternalAsync(connection, transaction, selectCommand, insertCommand, updateCommand, deleteCommand,
                                            executeInsertCommand, getIdCommand, prepareCommands, readPrimaryIndexBack).ConfigureAwait(false);
                    return;
                }
                transaction.Commit();
            }
            catch (Exception)
            {
                transaction.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Collects depth first the rows that the relationship links to deletedRow, each one
        /// preceded by its own dependants. Rows already marked deleted are skipped, because their
        /// own table's pass collects them.
        /// </summary>
        private void GetFlatRowsToDelete([NotNull] Row deletedRow, [NotNull] IRowRelationship relationship,
                                         [NotNull] ICollection<Row> rows)
        {
            // A relationship whose table has no rows list adds nothing.
            if (relationship.Table.Rows == null)
            {
                return;
            }

            foreach (var row in relationship.FindRows(deletedRow))
            {
                if (row.State != RowState.Deleted)
                {
                    foreach (var r in row.Table.ForeignCollection)
                    {
                        GetFlatRowsToDelete(row, r, rows);
                    }

                    rows.Add(row);
                }
            }
        }


        /// <summary>
        /// Applies language rows to the schema for every table type with dynamic columns. An added
        /// language adds a column, a deleted one drops it, and a modified one triggers pending
        /// renames. An LCID of 1031 gives the column L1031.
        /// </summary>
        private async Task SaveTcfgLanguagesChangesAsync(TcfgLanguages table, DbConnection connection, DbTransaction transaction = null)
        {
            var languagesRenamed = false;
            foreach (Row<TcfgLanguagesColumns> languagesRow in table.Rows)
            {
                foreach (Type tableTypeWithDynamicColumn in TableContainer.TcfgLanguages.DynamicColumnTableCollection)
                {
                    var tableName = tableTypeWithDynamicColumn.Name;
                    string alterCommand = string.Empty;
                    switch (languagesRow.State)
                    {
                        case RowState.Deleted:
                            alterCommand = $"ALTER TABLE {tableName} DROP COLUMN L{languagesRow[TcfgLanguagesColumns.LCID]}; ";
                            break;
                        case RowState.Added:
                            // TalaMessageOutput stores language values as OLEOBJECT, while the
                            // other tables use compressed LONGTEXT.
                            if (tableName == "TalaMessageOutput")
                            {
                                alterCommand = $"ALTER TABLE {tableName} ADD COLUMN L{languagesRow[TcfgLanguagesColumns.LCID]} OLEOBJECT; ";
                            }
                            else
                            {
                                alterCommand = $"ALTER TABLE {tableName} ADD COLUMN L{languagesRow[TcfgLanguagesColumns.LCID]} LONGTEXT WITH COMPRESSION; ";
                            }
                            break;
                        case RowState.Modified:
                            // Renames are driven by the DatabaseDynamicColumns map, keyed old name
                            // to new name, and not by this row alone, so they run once per call
                            // whatever the number of modified rows.
                            if (!languagesRenamed)
                            {
                                foreach (KeyValuePair<string, string> item in TableContainer.TcfgLanguages.DatabaseDynamicColumns.Where(item => item.Key != item.Value))
                                {
                                    RenameLanguage(item.Key, item.Value);
                                }
                                languagesRenamed = true;
                            }
                            break;
                    }

                    if (!string.IsNullOrEmpty(alterCommand))
                    {
                        using (DbCommand command = connection.CreateCommand())
                        {
                            command.Connection = connection;
                            command.CommandText = alterCommand;
                            // The command joins the caller's transaction only when one is given.
                            if (transaction != null)
                            {
                                command.Transaction = transaction;
                            }
                            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        }
                    }
                }
            }

            //Reset database colums after insert them to tables will be important
            var newDatabaseDynamicCloumns = new Dictionary<string, string>(StringComparer.Ordinal);
            // Each entry becomes new name mapped to itself, so the renames already applied are not
            // repeated on the next save and later selects use the new column names.
            foreach (KeyValuePair<string, string> item in TableContainer.TcfgLanguages.DatabaseDynamicColumns)
            {
                //we write the new name into the old
                newDatabaseDynamicCloumns.Add(item.Value, item.Value);
            }
            TableContainer.TcfgLanguages.DatabaseDynamicColumns = newDatabaseDynamicCloumns;
        }

        /// <summary>
        /// Shared by BuildInsertCommand and BuildUpdateCommand, both of which clear the builder on
        /// entry and convert it to a string before returning.
        /// </summary>
        private static readonly StringBuilder sqlBuilder = new StringBuilder();
        private static readonly StringBuilder sqlValueBuilder = new StringBuilder();


        /// <summary>
        /// Lists every fixed column in brackets and appends the dynamic language columns for tables
        /// registered in DynamicColumnTableCollection. Columns ID and Name on a table type TxTest
        /// give "SELECT [ID],[Name] FROM [TxTest]".
        /// </summary>
        internal static string BuildSelectCommand(BaseTable table)
        {
            var sqlCommand = "SELECT ";
            Array columnArray = table.GetColumns();

            Type tableType = table.GetType();

            foreach (object columnEnum in columnArray)
            {
                sqlCommand = $"{sqlCommand}[{columnEnum}],";
            }
            if (table.TableContainer.TcfgLanguages != null && table.TableContainer.TcfgLanguages.DynamicColumnTableCollection.Contains(tableType) && table.Connection != null)
            {
                if (table.TableContainer.ConnectionStartTable == null)
                {
                    table.Connection.Open();
                }

                if (table.TableContainer.ConnectionStartTable == null)
                {
                    table.Connection.Close();
                }
                // The keys of DatabaseDynamicColumns are the column names currently stored in the
                // database.
                sqlCommand = table.TableContainer.TcfgLanguages.DatabaseDynamicColumns.Aggregate(sqlCommand,
                                                                                                 (current, dynamicColumn) => current + $"[{dynamicColumn.Key}],");
            }

            // Drops the trailing comma that follows the last column.
            sqlCommand = sqlCommand.Remove(sqlCommand.Length - 1);

            sqlCommand = $"{sqlCommand} FROM [{tableType.Name}]";

            return $"{sqlCommand}";
        }
        /// <summary>
        /// Builds the query read by the key read-back callback, with the primary key first and then
        /// the find columns. Primary key ID with find columns Key and Lang gives "SELECT
        /// [ID],[Key],[Lang] FROM [T]". Throws when no column carries a primary key attribute.
        /// </summary>
        private string BuildPrimaryValueSelectCommand(BaseTable table)
        {
            Array findColumnArray = table.GetFindColumns();

            Type tableType = table.GetType();

            var primaryKey = table.GetColumns().Cast<object>().Where(column => PrimaryKeyAttribute.GetAttribute(column) != null)
                                  .Select(column => column.ToString()).FirstOrDefault();

            if (primaryKey == null)
            {
                throw new Exception($"No valid table definition caused by primary column in table: [{tableType.Name}]");
            }

            var sqlCommand = "SELECT ";
            sqlCommand = $"{sqlCommand}[{primaryKey}],";

            sqlCommand = findColumnArray.Cast<object>().Aggregate(sqlCommand,
                                                                  (current, column) => current + $"[{column}],");

            sqlCommand = sqlCommand.Remove(sqlCommand.Length - 1);

            sqlCommand = $"{sqlCommand} FROM [{tableType.Name}]";

            return sqlCommand;
        }

        /// <summary>
        /// Uses the first primary key column and its OLE DB type for the WHERE part. Parameters are
        /// cleared first, so the WHERE parameters start at index 0, which is where
        /// PrepareCommandByWhereClause puts delete values.
        /// </summary>
        private static string BuildDeleteCommand(BaseTable table, Dictionary<string, object> dynamicValues, DbCommand command)
        {
            Array columnArray = table.GetColumns();
            object primaryKey = null;
            OleDbColumnTypeAttribute oleDbType = null;
            command.Parameters.Clear();
            for (int i = 0; i < columnArray.Length; i++)
            {
                object columnEnum = columnArray.GetValue(i);
                if (PrimaryKeyAttribute.GetAttribute(columnEnum) == null)
                {
                    continue;
                }
                primaryKey = columnEnum.ToString();
                oleDbType = OleDbColumnTypeAttribute.GetAttribute(columnEnum);
                break;
            }
            string sqlCommand = $"DELETE * FROM [{table.GetType().Name}] {command.CreateWhereParameter(table, primaryKey, oleDbType, dynamicValues)}";
            return sqlCommand;
        }

        /// <summary>
        /// Column list and values list grow side by side, fixed columns in enum order followed by
        /// dynamic values in dictionary order, and then a statement for the last row ID is
        /// appended. UpdateInsertCommand fills the parameters in this same order.
        /// </summary>
        private static string BuildInsertCommand(BaseTable table, Dictionary<string, object> dynamicValues, DbCommand command)
        {
            sqlBuilder.Clear();
            sqlValueBuilder.Clear();
            Type tableType = table.GetType();
            command.Parameters.Clear();

            sqlBuilder.Append($"INSERT INTO [{tableType.Name}] (");

            if (tableType.BaseType == null)
            {
                throw new Exception("Basetype missing");
            }
            Array columnArray = table.GetColumns();
            object autoIncrementPrimaryKey = null;
            for (int i = 0; i < columnArray.Length; i++)
            {
                object columnEnum = columnArray.GetValue(i);
                PrimaryKeyAttribute primaryAttribute = PrimaryKeyAttribute.GetAttribute(columnEnum);
                AutoIncrementAttribute autoIncrementAttribute = AutoIncrementAttribute.GetAttribute(columnEnum);

                // A column that is both primary key and auto-increment is left out, because the
                // database generates its value.
                if (primaryAttribute != null && autoIncrementAttribute != null)
                {
                    autoIncrementPrimaryKey = columnEnum;
                    continue;
                }

                sqlBuilder.Append($"[{columnEnum}],");
                sqlValueBuilder.Append(command.CreateInsertUpdateParameter(columnEnum, false));
            }

            if (dynamicValues != null)
            {
                foreach (KeyValuePair<string, object> dynamicValue in dynamicValues)
                {
                    // The dynamic parameter text goes into the column list, and its parameter name
                    // is added to the values list.
                    sqlBuilder.Append(command.CreateInsertUpdateDynamicParameter(table, dynamicValue, false));
                    sqlValueBuilder.Append(command.GetParameterNameForDynamicValues(dynamicValue.Key));
                    sqlValueBuilder.Append(",");
                }
            }

            // Both builders end in a comma, which is removed before the lists are closed.
            StringBuilder create = sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
            create.Append($") VALUES ({sqlValueBuilder.Remove(sqlValueBuilder.Length - 1, 1)}); ");
            create.Append(command.GetLastRowIDStatement(table, autoIncrementPrimaryKey));
            return create.ToString();
        }
        /// <summary>
        /// Builds "UPDATE [T] SET ..." with one parameter per column that is not auto-increment and
        /// per dynamic value, then appends the WHERE part. The SET parameters therefore come before
        /// the WHERE parameters in the collection.
        /// </summary>
        private static string BuildUpdateCommand(BaseTable table, Dictionary<string, object> dynamicValues, DbCommand command)
        {
            sqlBuilder.Clear();

            Type tableType = table.GetType();
            sqlBuilder.Append($"UPDATE [{tableType.Name}] SET ");

            if (tableType.BaseType == null)
            {
                throw new Exception("Basetype missing");
            }
            Array columnArray = table.GetColumns();
            object primaryKey = null;
            OleDbColumnTypeAttribute oleDbType = null;
            command.Parameters.Clear();

            for (int i = 0; i < columnArray.Length; i++)
            {
                object columnEnum = columnArray.GetValue(i);
                PrimaryKeyAttribute primaryAttribute = PrimaryKeyAttribute.GetAttribute(columnEnum);
                AutoIncrementAttribute autoIncrementAttribute = AutoIncrementAttribute.GetAttribute(columnEnum);

                // Auto-increment columns are never SET; an auto-increment primary key is still
                // recorded for the WHERE part.
                if (autoIncrementAttribute != null)
                {
                    if (primaryAttribute != null)
                    {
                        primaryKey = columnEnum;
                        oleDbType = OleDbColumnTypeAttribute.GetAttribute(columnEnum);
                    }

                    continue;
                }

                if (primaryAttribute != null)
                {
                    primaryKey = columnEnum;
                    oleDbType = OleDbColumnTypeAttribute.GetAttribute(columnEnum);
                }

                sqlBuilder.Append(command.CreateInsertUpdateParameter(columnEnum, true));
            }

            if (dynamicValues != null)
            {
                foreach (KeyValuePair<string, object> dynamicValue in dynamicValues)
                {
                    sqlBuilder.Append(command.CreateInsertUpdateDynamicParameter(table, dynamicValue, true));
                }
            }

            StringBuilder update = sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
            update.Append(command.CreateWhereParameter(table, primaryKey, oleDbType, dynamicValues));
            return update.ToString();
        }


        /// <summary>
        /// Fills insert parameters in builder order, with null becoming DBNull. With ID as an
        /// auto-increment primary key at index 0, followed by Name and Value, ID is skipped, Name
        /// goes to parameter 0, Value to 1, and the dynamic values start at 2.
        /// </summary>
        private static void UpdateInsertCommand(Row row, DbCommand command)
        {
            Array columnArray = row.Table.GetColumns();
            int colums;
            int minus = 0;
            for (colums = 0; colums < columnArray.Length; colums++)
            {
                // Matches the builder's skip rule, a column that is both primary key and
                // auto-increment; after it, every later column shifts down by one.
                if (colums == row.PrimaryKeyIndex &&
                    row.PrimaryKeyIndex == row.AutoIncrementIndex)
                {
                    minus = 1;
                    continue;
                }
                object columnEnum = columnArray.GetValue(colums);

                command.Parameters[colums - minus].Value = row[columnEnum.ToInt16()] ?? DBNull.Value;
            }

            if (row.DynamicValues == null)
            {
                return;
            }

            // After the loop colums equals the column count, so the dynamic values continue right
            // after the fixed parameters.
            foreach (var dynamicValue in row.DynamicValues)
            {
                command.Parameters[colums - minus].Value = (dynamicValue.Value) ?? DBNull.Value;
                colums++;
            }
        }

        /// <summary>
        /// Fills the SET parameters the same way as UpdateInsertCommand and then the WHERE values.
        /// The positions line up with BuildUpdateCommand only while the auto-increment column, if
        /// any, is also the primary key.
        /// </summary>
        private static void UpdateUpdateCommand(Row row, DbCommand command)
        {
            Array columnArray = row.Table.GetColumns();
            int colums;
            int minus = 0;
            for (colums = 0; colums < columnArray.Length; colums++)
            {
                if (colums == row.PrimaryKeyIndex &&
                    row.PrimaryKeyIndex == row.AutoIncrementIndex)
                {
                    minus = 1;
                    continue;
                }
                object columnEnum = columnArray.GetValue(colums);
                command.Parameters[colums - minus].Value = row[columnEnum.ToInt16()] ?? DBNull.Value;
            }
            if (row.DynamicValues != null)
            {
                foreach (var dynamicValue in row.DynamicValues)
                {
                    command.Parameters[colums - minus].Value = dynamicValue.Value ?? DBNull.Value;
                    colums++;
                }
            }
            PrepareCommandByWhereClause(row, command);
        }

        private static void UpdateDeleteCommand(Row row, DbCommand command)
        {
            PrepareCommandByWhereClause(row, command, true);
        }

        /// <summary>
        /// Sets the WHERE parameters from the row's stored values. With a primary key there is a
        /// single parameter, index 0 for a delete or the last one for an update. Otherwise the
        /// values of columns marked WhereClause are used, or failing those every column followed by
        /// the stored dynamic values.
        /// </summary>
        private static void PrepareCommandByWhereClause(Row row, DbCommand command, bool isDeleteClause = false)
        {
            Array columnArray = row.Table.GetColumns();
            // RealValues holds the key as stored, so a row whose key was edited in memory still
            // matches its database record.
            if (row.PrimaryKeyIndex != -1)
            {
                command.Parameters[isDeleteClause ? 0 : command.Parameters.Count - 1].Value = row.RealValues[row.PrimaryKeyIndex];
                return;
            }

            var paramIndex = 0;
            // In an update every fixed and dynamic SET parameter comes before the WHERE
            // parameters; 3 columns and 1 dynamic value put the WHERE parameters from index 4 on.
            var setParameterCount = columnArray.Length + (row.DynamicValues?.Count ?? 0);

            var hasWhereClauseColumns = false;
            var idx = 0;
            //first we look for updatable columns
            for (int colums = 0; colums < columnArray.Length; colums++)
            {
                // For an UPDATE, the WHERE parameters come after the SET parameters, hence the
                // offset of the fixed and dynamic SET parameters. For a DELETE they start at 0.
                paramIndex = isDeleteClause ? idx : setParameterCount + idx;

                object columnEnum = columnArray.GetValue(colums);
                if (WhereClauseAttribute.GetAttribute(columnEnum) == null)
                {
                    continue;
                }

                command.Parameters[paramIndex].Value = row.RealValues[columnEnum.ToInt16()] ?? DBNull.Value;
                hasWhereClauseColumns = true;
                idx++;
            }

            if (hasWhereClauseColumns)
            {
                return;
            }

            //second if we do not find one we take all columns
            for (int colums = 0; colums < columnArray.Length; colums++)
            {
                // With 3 columns and 1 dynamic value, a delete uses indexes 0 to 2 and an update
                // uses 4 to 6; the dynamic value then goes to 3 or 7.
                paramIndex = isDeleteClause ? colums : setParameterCount + colums;

                object columnEnum = columnArray.GetValue(colums);

                command.Parameters[paramIndex].Value = row.RealValues[columnEnum.ToInt16()] ?? DBNull.Value;
            }

            if (row.RealDynamicValues == null)
            {
                return;
            }

            //third if we have dynamic values we have to update this too
            foreach (var dynamicValue in row.RealDynamicValues)
            {
                // paramIndex still holds the index of the last column, so incrementing it first
                // puts the dynamic values right after the columns.
                paramIndex++;
                command.Parameters[paramIndex].Value = dynamicValue.Value ?? DBNull.Value;
            }
        }

        /// <summary>
        /// Takes the first primary key column. When it is auto-increment, the generated value is
        /// written into the row and into PrimaryValue; otherwise PrimaryValue is copied from the
        /// row's own key column. The row is marked unchanged in either case, and also when the
        /// table has no primary key.
        /// </summary>
        private static void UpdatePrimaryColumn(object primaryColumnValue, Array tableColumns, Row addedRow)
        {
            object primaryKey = null;
            foreach (object columnEnum in tableColumns)
            {
                if (PrimaryKeyAttribute.GetAttribute(columnEnum) == null)
                {
                    continue;
                }
                primaryKey = columnEnum;
                break;
            }

            if (primaryKey != null)
            {
                if (AutoIncrementAttribute.GetAttribute(primaryKey) != null)
                {
                    addedRow[primaryKey.ToInt16()] = primaryColumnValue;
                    addedRow.PrimaryValue = primaryColumnValue;
                }
                else
                {
                    addedRow.PrimaryValue = addedRow[primaryKey.ToInt16()];
                }
            }

            addedRow.SetRowState(RowState.Unchanged);
        }

        /// <summary>
        /// Copies the parent's PrimaryValue into the foreign column of every child row that is not
        /// deleted, running one relationship per parallel task. Any child rows this leaves with
        /// pending changes are handled by the next pass of SaveInternalAsync.
        /// </summary>
        private static void UpdateRelationships(Row addedRow)
        {
            if (addedRow.Table.ForeignCollection.Count == 0)
            {
                return;
            }

            Parallel.ForEach(addedRow.Table.ForeignCollection, relationship =>
            {
                if (!addedRow.ChildRows.ContainsKey(relationship))
                {
                    return;
                }

                foreach (var childRow in addedRow.ChildRows[relationship])
                {
                    if (childRow.State == RowState.Deleted)
                    {
                        continue;
                    }
                    // Dynamic relationships address their foreign column by name; the others use
                    // its numeric enum value.
                    if (relationship is IRowDynamicRelationship)
                    {
                        childRow[relationship.ForeignColumn.ToString()] = addedRow.PrimaryValue;
                        continue;
                    }

                    childRow[relationship.ForeignColumn.ToInt16()] = addedRow.PrimaryValue;
                }
            });
        }

        /// <summary>
        /// For a SerializeRow, returns a new element with the same name and a single attribute per
        /// value that is neither null nor DBNull; child content of the original element is not
        /// carried over. Any other value returns its element unchanged.
        /// </summary>
        private static XElement CustomSerializationStep(object value, XElement element)
        {
            if (!(value is SerializeRow serializeRow))
            {
                return element;
            }

            // Slots left empty by skipped values remain null, and XElement ignores null content.
            object[] attributes = new object[serializeRow.Values.Count];
            var index = 0;
            foreach (var pair in serializeRow.Values)
            {
                if (pair.Value != DBNull.Value && pair.Value != null)
                {
                    var attr = new XAttribute(pair.Key, pair.Value);
                    attributes[index] = attr;
                    index++;
                }
            }
            var node = new XElement(element.Name, attributes);
            return node;

        }
        /// <summary>
        /// Rebuilds a SerializeRow from the element's attributes, keyed by local name. Every value
        /// comes back as a string, and values omitted on save are simply absent. Returns null for
        /// any other type.
        /// </summary>
        private static object CustomObjektDeserialization(XElement xElement, Type type)
        {
            if (type != typeof(SerializeRow))
            {
                return null;
            }
            var serializeRow = new SerializeRow();
            foreach (var attribute in xElement.Attributes())
            {
                serializeRow.Values.Add(attribute.Name.LocalName, attribute.Value);
            }
            return serializeRow;
        }


        /// <summary>
        /// Serialises the given container; with no path, the XML is written to pathToMdb itself.
        /// </summary>
        public void SaveAsXML(SerializeContainer customContainer, string pathToXML = null)
        {
            SaveAsXML(pathToXML, customContainer);
        }


        /// <summary>
        /// Serialises a new container built from the current TableContainer; with no path, the XML
        /// is written to pathToMdb itself.
        /// </summary>
        public void SaveAsXML(string pathToXML = null)
        {
            SaveAsXML(pathToXML, null);
        }

        /// <summary>
        /// Writes tab-indented XML. The container is disposed when writing ends, including one
        /// supplied by the caller.
        /// </summary>
        private void SaveAsXML(string pathToXML, [CanBeNull] SerializeContainer serializeContainer)
        {
            var xmlSettings = new XmlWriterSettings { Indent = true, IndentChars = "\t" };
            using (var xmlWriter = XmlWriter.Create(pathToXML ?? pathToMdb, xmlSettings))
            {
                using (var container = serializeContainer ?? new SerializeContainer(TableContainer))
                {
                    container.PrepareForSerialize();
                    xamlObjectSerializer.Serialize(xmlWriter, container);
                }
            }
        }

        /// <summary>
        /// Reads a SerializeContainer from the file (pathToMdb when no path is given), creates each
        /// table by reflection, and only then replaces TableContainer. If anything throws, the
        /// previous container stays in place.
        /// </summary>
        public void LoadFromXML(string pathToXML = null)
        {
            using (var fileStream = File.OpenRead(pathToXML ?? pathToMdb))
            {
                using (var container = (SerializeContainer)xamlXamlObjectDeserializer.Deserialize(fileStream, typeof(SerializeContainer)))
                {
                    // The new container gets the stored version and no connection.
                    var newContainer = new TableContainer(container.CurrentVersion);

                    var newTables = new LazyTableDictionary(newContainer);
                    foreach (var table in container.Tables)
                    {
                        // The table type is resolved from the stored table name inside the
                        // RaldeRen.DataAccessLayerMdb namespace. An unknown name gives a null type,
                        // and Activator then throws.
                        Type type = Type.GetType($"RaldeRen.DataAccessLayerMdb.{table.TableName}");
                        var newTable = (BaseTable)Activator.CreateInstance(type, newContainer);
                        // Each new table is stored together with the serialized data for it.
                        newTables.Add(newTable, table);
                    }
                    newContainer.Tables = newTables;
                    // TcfgLanguages is fetched first and its relationships and indexes set up,
                    // because other tables depend on it for their dynamic language columns.
                    newContainer.TcfgLanguages = newContainer.Tables.GetTable<TcfgLanguages>();
                    newContainer.TcfgLanguages.InitializeParentRelationShips();
                    newContainer.TcfgLanguages.RebuildIndexes();

                    foreach (Type type in newTables.Keys)
                    {
                        BaseTable test = newTables[type];
                    }

                    TableContainer = newContainer;
                }
            }
        }
    }
}
