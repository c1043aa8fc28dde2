using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.SqlFileStorage;

/// <summary>
/// The class for combining extentions methods for DbCommand.
/// </summary>
public static class DbCommandExtensions
{
	/// <summary>
	/// Identifiers cannot be passed as parameters, so they are formatted into the text; {0} is the
	/// column and {1} the table.
	/// </summary>
	private const string SelectMaxId = "SELECT MAX({0}) FROM {1}";

	/// <summary>
	/// Allows only word characters, '$', '.', brackets, double quotes and backticks, so quoted or
	/// schema-qualified names pass but spaces, semicolons and parentheses do not.
	/// </summary>
	private static readonly Regex IdentifierPattern = new Regex(@"^[\w$.\[\]""`]*$");

	private static bool IsSafeIdentifier(string name)
	{
		return name == null || IdentifierPattern.IsMatch(name);
	}

	/// <summary>
	/// Returns the MAX entry of the colName in table.
	/// Only works for int and nullable int.
	/// </summary>
	/// <param name="command"></param>
	/// <param name="tableName"></param>
	/// <param name="colName"></param>
	/// <param name="token"></param>
	/// <returns></returns>
	public static async Task<int?> GetMaxEntryAsync(this DbCommand command, string tableName, string colName, CancellationToken token)
	{
		// Names are checked before they are formatted into the SQL text.
		if (!IsSafeIdentifier(colName) || !IsSafeIdentifier(tableName))
			throw new System.ArgumentException("Invalid table or column name.");

		command.CommandText = string.Format(SelectMaxId, colName, tableName);
		var maxId = await command.ExecuteScalarAsync(token).ConfigureAwait(false);
		// MAX over an empty table yields DBNull, which is returned as null rather than 0.
		return maxId != null && maxId != System.DBNull.Value
			? System.Convert.ToInt32(maxId)
			: (int?)null;
	}

	/// <summary>
	/// Run the ExecuteReaderAsync and read all data into a generic item and put that IEnumerable.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="command"></param>
	/// <param name="getData"></param>
	/// <param name="token"></param>
	/// <returns>IEnumerable of generic items</returns>
	internal static async Task<IEnumerable<T>?> GetResultFromExecuteReaderAsync<T>(this DbCommand command, System.Func<DbDataReader, T> getData, CancellationToken token)
	{
		using (var reader = await command.ExecuteReaderAsync(token).ConfigureAwait(false))
		{
			// With no rows this returns null rather than an empty list, so callers must handle
			// both.
			if (reader.HasRows)
			{
				var result = new List<T>();
				while (await reader.ReadAsync(token).ConfigureAwait(false))
				{
					result.Add(getData(reader));
				}
				return result;
			}
		}
		return null;
	}

}
