using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.SqlFileStorage.Entries;
using RaldeRen.Runtime.SqlFileStorage.SqlCommands;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.SqlFileStorage;

#pragma warning disable IDE1006

/// <summary>
/// This class provides convenience wrappers of some ADO.NET method to ease database access.
/// </summary>
public static class DbConnectionExtensions
{
	/// <summary>
	/// Returns a scope that traces each SQL statement while it is open, or null when there is no
	/// client factory or the Info level for executing SQL commands is not enabled; a using block
	/// over null is allowed, so callers need no check.
	/// </summary>
	private static IDisposable? GetCommandTracer(this DbConnection connection, string format)
	{
		return DataBaseClientFactory.Instance != null && DebugTrace.CheckToTrace(DebugTraceLevel.Info, RuntimeTraceGroupNames.FileManager, StorageManagerTraceGroups.ExecutingSqlCommand)
			? DataBaseClientFactory.Instance.GetTraceHandler(connection, statement => DebugTrace.WriteLine(DebugTraceLevel.Info, RuntimeTraceGroupNames.FileManager, StorageManagerTraceGroups.ExecutingSqlCommand, format, statement))
			: null;
	}

	/// <summary>
	/// Extension method to simplify the creation and use of a DbCommand. 
	/// </summary>
	/// <param name="connection"></param>
	/// <param name="commandText"></param>
	/// <returns></returns>
	public static DbCommand CreateCommand(this DbConnection connection, string commandText)
	{
		// The command comes from the connection, so it is bound to that connection; the caller
		// owns it and must dispose it.
		var command = connection.CreateCommand();
		command.CommandText = commandText;

		return command;
	}

	/// <summary>
	/// Packs the SqlCommand from <paramref name="getCommand"/> into a using block and only executes and reads the result that is expected to return single data.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="connection"></param>
	/// <param name="getCommand">This function should return an SqlCommand to request the necessary plant files</param>
	/// <param name="getDataFunc">This method will be invoked with the result of the command - it is up to the caller to transform the result into the item that should be returned.</param>
	/// <param name="cancellation"></param>
	/// <returns></returns>
	public static async Task<T?> GetSingleDataFromQueryAsync<T>(
		this DbConnection connection,
		Func<DbConnection, DbCommand> getCommand,
		Func<DbDataReader, T> getDataFunc,
		CancellationToken cancellation)
	{
		// The tracer scope is opened before the command is built and closed after the reader, so
		// the whole round trip is traced.
		using (connection.GetCommandTracer("ExecuteReader with '{0}'"))
		using (var command = getCommand(connection))
		using (var reader = await command.ExecuteReaderAsync(cancellation).ConfigureAwait(false))
		{
			// Only the first row is read; further rows are ignored, and with no row at all the
			// default of T is returned.
			if (await reader.ReadAsync(cancellation).ConfigureAwait(false))
				return getDataFunc(reader);
		}
		return default;
	}

	/// <summary>
	/// Packs the SqlCommand from <paramref name="getCommand"/> into a using block and executes and reads the result and put the data into the return T[] with the specified <paramref name="getDataFunc"/> method.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="connection"></param>
	/// <param name="getCommand">This function should return an SqlCommand to request the necessary plant files</param>
	/// <param name="getDataFunc">This method will be invoked with the result of the command - it is up to the caller to transform the result into the item that should be returned. Is an non async method.</param>
	/// <param name="cancellation"></param>
	/// <returns></returns>
	public static async Task<T[]> GetDataFromQueryAsync<T>(
		this DbConnection connection,
		Func<DbConnection, DbCommand> getCommand,
		Func<DbDataReader, T> getDataFunc,
		CancellationToken cancellation)
	{
		// An empty result gives an empty array, never null.
		var dataToReturn = new List<T>();

		using (connection.GetCommandTracer("ExecuteReader with '{0}'"))
		using (var command = getCommand(connection))
		using (var reader = await command.ExecuteReaderAsync(cancellation).ConfigureAwait(false))
			while (await reader.ReadAsync(cancellation).ConfigureAwait(false))
				dataToReturn.Add(getDataFunc(reader));

		return dataToReturn.ToArray();
	}

	/// <summary>
	/// Packs the SqlCommand from <paramref name="getCommand"/> into a using block and executes and reads the result and put the data into the return T[] with the specified <paramref name="getDataFunc"/> method.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="connection"></param>
	/// <param name="getCommand">This function should return an SqlCommand to request the necessary plant files</param>
	/// <param name="getDataFunc">This method will be invoked with the result of the command - it is up to the caller to transform the result into the item that should be returned. Is an asyn mehtod.</param>
	/// <param name="cancellation"></param>
	/// <returns></returns>
	public static async Task<T[]> GetDataFromQueryAsync<T>(
		this DbConnection connection,
		Func<DbConnection, DbCommand> getCommand,
		Func<DbDataReader, Task<T>> getDataFunc,
		CancellationToken cancellation)
	{
		var dataToReturn = new List<T>();

		// Each row is awaited in turn before the next read, because the reader cannot be shared by
		// overlapping calls.
		using (connection.GetCommandTracer("ExecuteReader with '{0}'"))
		using (var command = getCommand(connection))
		using (var reader = await command.ExecuteReaderAsync(cancellation).ConfigureAwait(false))
			while (await reader.ReadAsync(cancellation).ConfigureAwait(false))
				dataToReturn.Add(await getDataFunc(reader).ConfigureAwait(false));

		return dataToReturn.ToArray();
	}

	/// <summary>
	/// Packs the SqlCommand from <paramref name="getCommand"/> into a using block and executes and reads the result and sends the reader to the previously registered method.<br/>
	/// It returns a System.Threading.Tasks.Task that represents the asynchronous read operation.
	/// </summary>
	/// <param name="connection"></param>
	/// <param name="getCommand">This function should return an SqlCommand to request the necessary plant files</param>
	/// <param name="exeDataFunc">This method will be invoked with the result of the command - it is up to the caller to transform the result into the item that should be returned. Is an non async method.</param>
	/// <param name="cancellation"></param>
	/// <returns></returns>
	public static async Task ExecuteDataFromQueryAsync(
		this DbConnection connection,
		Func<DbConnection, DbCommand> getCommand,
		Action<DbDataReader> exeDataFunc,
		CancellationToken cancellation)
	{
		// The callback gets the reader positioned on each row in turn and must not keep it past
		// the call, since the reader is disposed when the loop ends.
		using (connection.GetCommandTracer("ExecuteReader with '{0}'"))
		using (var command = getCommand(connection))
		using (var reader = await command.ExecuteReaderAsync(cancellation).ConfigureAwait(false))
		{
			while (await reader.ReadAsync(cancellation).ConfigureAwait(false))
				exeDataFunc(reader);
		}
	}

	/// <summary>
	/// This Method executes the SQl Statement, which is retrieved by the parameter 'getCommand'.<br/>
	/// It returns a System.Threading.Tasks.Task that represents the asynchronous operation.
	/// </summary>
	/// <param name="connection"></param>
	/// <param name="getCommand">The function returns an SQL command that can be executed with the database connection.</param>
	/// <param name="cancellation"></param>
	/// <returns></returns>
	public static async Task ExecuteCommandAsync(
		this DbConnection connection,
		Func<DbConnection, DbCommand> getCommand,
		CancellationToken cancellation)
	{
		// The affected-row count from ExecuteNonQueryAsync is discarded.
		using (connection.GetCommandTracer("ExecuteNonQuery with '{0}'"))
		using (var command = getCommand(connection))
		{
			await command.ExecuteNonQueryAsync(cancellation).ConfigureAwait(false);
		}
	}

	/// <summary>
	/// This Method executes the SQl Statement, which is retrieved by the parameter 'getCommand'.<br/>
	/// It returns a System.Threading.Tasks.Task that represents the asynchronous operation and contains the first column of the result set of the query, of any columns or rows returned by query cast into T.
	/// </summary>
	/// <param name="connection"></param>
	/// <param name="getCommand">The function returns an SQL command that can be executed with the database connection.</param>
	/// <param name="cancellation"></param>
	/// <typeparam name="T">T for the return value. For nullable value use ExecuteCommandScalarIIAsync.</typeparam>
	/// <returns></returns>
	/// <exception cref="OperationCanceledException">If the token has had cancellation requested.</exception>
	public static async Task<T?> ExecuteCommandScalarAsync<T>(
		this DbConnection connection,
		Func<DbConnection, DbCommand> getCommand,
		CancellationToken cancellation)
	{
		using (connection.GetCommandTracer("ExecuteScalar with '{0}'"))
		using (var command = getCommand(connection))
		{
			// Cancellation is checked before the round trip, so a token that is already cancelled
			// never reaches the database.
			cancellation.ThrowIfCancellationRequested();
			var value = await command.ExecuteScalarAsync(cancellation).ConfigureAwait(false);

			// Only null maps to default; a DBNull result goes on to Convert.ChangeType, which
			// throws for value types, so nullable results belong in ExecuteCommandScalarIIAsync.
			return value == null
				? default
				: (T?)Convert.ChangeType(value, typeof(T));
		}
	}

	/// <summary>
	/// This Method executes the SQl Statement, which is retrieved by the parameter 'getCommand'.<br/>
	/// It returns a System.Threading.Tasks.Task that represents the asynchronous operation and contains the first column of the result set of the query, of any columns or rows returned by query cast into T.
	///<br/> For Primitive Types and its nullable version.
	/// </summary>
	/// <param name="connection"></param>
	/// <param name="getCommand">The function returns an SQL command that can be executed with the database connection.</param>
	/// <param name="cancellation"></param>
	/// <typeparam name="T">T for the return value.</typeparam>
	/// <returns></returns>
	public static async Task<T?> ExecuteCommandScalarIIAsync<T>(
		this DbConnection connection,
		Func<DbConnection, DbCommand> getCommand,
		CancellationToken cancellation)
		where T : struct
	{
		using (connection.GetCommandTracer("ExecuteScalar with '{0}'"))
		using (var command = getCommand(connection))
		{
			var value = await command.ExecuteScalarAsync(cancellation).ConfigureAwait(false);

			// Both null and a DBNull result give null; any other value is passed to
			// Convert.ChangeType.
			return value == null || value == DBNull.Value ? default(T?) : (T)Convert.ChangeType(value, typeof(T));
		}
	}

	/// <summary>
	/// Execute a command that accepts a List of items, that are insert in one loop.<br/>
	/// The command function is also executed once not in a loop.<br/>
	/// Is a non-async operation.
	/// </summary>
	/// <typeparam name="T">Generic type of the data, the method accepts.</typeparam>
	/// <param name="connection"><see cref="DbConnection"/></param>
	/// <param name="data">Is an Collection for the data.</param>
	/// <param name="getCommand">Function with the database command. Takes a <see cref="DbConnection"/> as parameter.</param>
	/// <param name="dataAction">Function that executes the command for the item. The method invokes the command, an item and a bool for the first iteration.</param>
	/// <param name="cancellation"></param>
	public static void ExecuteDataCommand<T>(
		this DbConnection connection,
		IEnumerable<T> data,
		Func<DbConnection, DbCommand> getCommand,
		Action<DbCommand, T, bool> dataAction,
		CancellationToken cancellation)
	{
		// One command object is shared by every item, and the callback gets the isFirst flag so it
		// can add parameters on the first item and only set values after that.
		using (var command = getCommand(connection))
		{
			bool isFirst = true;
			if (data != null && dataAction != null)
			{
				foreach (var insertData in data)
				{
					dataAction(command, insertData, isFirst);
					if (isFirst)
						isFirst = false;
				}
			}
			// isFirst stays true when data is null, empty or has no callback, so the command runs
			// once in total, and only if at least one item was handed to the callback.
			if (!isFirst)
			{
				using (connection.GetCommandTracer("ExecuteNonQuery with '{0}'"))
				{
					command.ExecuteNonQuery();
				}
			}
		}
	}

	/// <summary>
	/// Execute a command that accepts a List of items, that are insert in one loop.<br/>
	/// The command function is also executed once not in a loop.<br/>
	/// It returns a System.Threading.Tasks.Task that represents the asynchronous operation.
	/// </summary>
	/// <typeparam name="T">Generic type of the data, the method accepts.</typeparam>
	/// <param name="connection"></param>
	/// <param name="data">Is an Collection for the data.</param>
	/// <param name="getCommand">Function with the database command. Takes a <see cref="DbConnection"/> as parameter.</param>
	/// <param name="dataAction">Function that executes the command for the item. The method invokes the command, an item and a bool for the first iteration. Return true for success.</param>
	/// <param name="cancellation"></param>
	/// <returns></returns>
	public static async Task ExecuteSelectedDataCommandAsync<T>(
		this DbConnection connection,
		IEnumerable<T> data,
		Func<DbConnection, DbCommand> getCommand,
		Func<DbCommand, T, bool, bool> dataAction,
		CancellationToken cancellation)
	{
		// With null data or callback the command is never created.
		if (data != null && dataAction != null)
		{
			using (var command = getCommand(connection))
			{
				var isFirst = true;
				foreach (var insertData in data)
				{
					// An item counts only when the callback returns true; if every item is
					// rejected, isFirst stays true and nothing is executed.
					if (dataAction(command, insertData, isFirst))
					{
						if (isFirst)
							isFirst = false;
					}
				}

				// Execution happens once after the loop, so only the values left on the command by
				// the last accepted item are sent.
				if (!isFirst)
				{
					using (connection.GetCommandTracer("ExecuteNonQuery with '{0}'"))
					{
						await command.ExecuteNonQueryAsync(cancellation).ConfigureAwait(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the MAX entry of the colName in table.
	/// Only works for int and nullable int.
	/// </summary>
	/// <param name="connection"></param>
	/// <param name="tableName"></param>
	/// <param name="colName"></param>
	/// <param name="token"></param>
	/// <returns></returns>
	public static async Task<int?> GetMaxEntryAsync(this DbConnection connection, string tableName, string colName, CancellationToken token)
	{
		// A fresh command is created and disposed here, so the shared helper can overwrite its
		// CommandText.
		using (var command = connection.CreateCommand())
		{
			return await command.GetMaxEntryAsync(tableName, colName, token).ConfigureAwait(false);
		}
	}

	/// <summary>
	/// Inserts parameter values breadth-first: roots first, then the children of the last inserted
	/// level, so each parent has its Id set before its children are inserted.
	/// </summary>
	public static async Task ExecuteInsertParameterValuesAsync(this DbConnection connection, int entryId, IEnumerable<ParameterValueEntry> parameterValues, CancellationToken cancellation)
	{
		if (parameterValues == null)
			return;

		// This Where is lazily evaluated, but Parent is not changed in the loop, so enumerating it
		// again gives the same roots.
		var lastLevelParamValueEntries = parameterValues.Where(pve => pve.Parent == null);
		foreach (var paramValue in lastLevelParamValueEntries)
		{
			cancellation.ThrowIfCancellationRequested();
			// The insert command is expected to return the new row id as a scalar.
			var parameterValueId = await connection.ExecuteCommandScalarAsync<int>(con => ParameterValueSqlCommands.GetInsertParameterValueCommand(con, entryId, paramValue), cancellation).ConfigureAwait(false);
			paramValue.Id = parameterValueId;
		}

		while (lastLevelParamValueEntries.Any())
		{
			cancellation.ThrowIfCancellationRequested();
			var currentLevelParamValueEntries = new List<ParameterValueEntry>();
			// Children are found by reference equality with the last level; an entry whose parent
			// is not in parameterValues is never reached and never inserted.
			foreach (var paramValue in parameterValues)
				foreach (var lastLevelItem in lastLevelParamValueEntries)
				{
					if (paramValue.Parent == lastLevelItem)
						currentLevelParamValueEntries.Add(paramValue);
				}

			foreach (var paramValue in currentLevelParamValueEntries)
			{
				var parentParameterValueId = await connection.ExecuteCommandScalarAsync<int>(con => ParameterValueSqlCommands.GetInsertParameterValueCommand(con, entryId, paramValue), cancellation).ConfigureAwait(false);
				paramValue.Id = parentParameterValueId;
			}
			// The loop ends when a level has no children; a cycle in Parent links that contains no
			// root is never reached from the roots.
			lastLevelParamValueEntries = currentLevelParamValueEntries;
		}
	}
}
