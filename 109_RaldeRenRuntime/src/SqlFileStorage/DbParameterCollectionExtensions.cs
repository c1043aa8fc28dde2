using System;
using System.Data;
using System.Data.Common;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.SqlFileStorage;

/// <summary>
/// Contains extension methods to add parameters with values to a SqlCommand
/// </summary>
public static class DbParameterCollectionExtensions
{
	/// <summary>
	/// Adds the value to the parameter collection under the given parameter name
	/// </summary>
	/// <param name="collection" />
	/// <param name="parameterName">The name used in the Query to asign the value (with a leading '@')</param>
	/// <param name="parameterValue">The value that will be sent to the DBMS</param>
	public static void AddWithValue(this DbParameterCollection collection, string parameterName, object parameterValue)
	{
		// A null value is sent as DBNull so the parameter is still bound; without a client factory
		// no parameter is added at all.
		DataBaseClientFactory.Instance?.AddWithValue(collection, parameterName, parameterValue ?? DBNull.Value);
	}

	/// <summary>
	/// Adds a parameter to the parameter collection under the given parameter name together with a description 
	/// </summary>
	/// <param name="collection" />
	/// <param name="parameterName">The name used in the Query to asign the value (with a leading '@')</param>
	/// <param name="dbType">Set the <see cref="DbType" /> of the SQL Column</param>
	/// <param name="size">And its size limit</param>
	/// <param name="sourceColumn">Description for the parameter (application specific)</param>
	public static void AddWithoutValue(this DbParameterCollection collection, string parameterName, DbType dbType, int size, string sourceColumn)
	{
		// Does nothing when no client factory is present, so the query then has no such parameter.
		DataBaseClientFactory.Instance?.AddWithoutValue(collection, parameterName, dbType, size, sourceColumn);
	}
}
