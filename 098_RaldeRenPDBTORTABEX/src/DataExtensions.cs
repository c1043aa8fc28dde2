/*
 * Extension helpers that add typed columns to a DataTable and read row values back with a
 * fallback. The column helpers create the column by name and then set its type, default value and,
 * optionally, uniqueness or auto-increment. The row readers return the caller's default whenever
 * the column is missing or holds DBNull.
 */
using System;
using System.Data;

namespace RaldeRen.PDB.TORTABEX
{
	internal static class DataColumnCollectionExtension
	{
		public static void Add<T>(this DataColumnCollection collection, string name, T? val) where T : struct
		{
			DataColumn column = collection.Add(name);
			column.DataType = typeof(T);
			// A null argument stores default(T), so passing an int? that is null gives the column
			// a default of 0.
			column.DefaultValue = val.HasValue ? val.Value : default(T);
		}
	   
		public static DataColumn Add<T>(this DataColumnCollection collection, string columnName, T defaultValue, bool unique = false)
		{
			DataColumn column = collection.Add(columnName);
			column.DataType = typeof(T);
			column.DefaultValue = defaultValue;
			column.Unique = unique;
		   
			return column;
		}
	   
		public static DataColumn AddAutoIncrement(this DataColumnCollection collection,string autoIncrementColumnName = GlobalConsts.UniqueDataRow)
		{
			DataColumn uniqueKeyColumn = collection.Add(autoIncrementColumnName);
			uniqueKeyColumn.DataType = typeof(int);
			// Seed and step keep the DataColumn defaults, so new rows get 0, 1, 2 and so on.
			uniqueKeyColumn.AutoIncrement = true;
		   
			return uniqueKeyColumn;
		}
	}
   
   
	internal static class DataRowExtension
	{
		public static object GetValue<T>(this DataRow dataRow, string columnName, T defaultValue = default(T))
		{
			object value = defaultValue;
			// The Contains check runs first, so a missing column yields the default instead of an
			// exception from the indexer.
			if (dataRow.Table.Columns.Contains(columnName) && dataRow[columnName] != DBNull.Value)
			{
				value = dataRow[columnName];
			}
			return value;
		}
	   
		public static T GetValueTyped<T>(this DataRow dataRow, string columnName, T defaultValue)
		{
			T value = defaultValue;
			if (dataRow.Table.Columns.Contains(columnName) && dataRow[columnName] != DBNull.Value)
			{
				if (!typeof(T).IsEnum)
				{
					// A stored value that cannot be converted to T makes ChangeType throw, and the
					// default is not used then.
					value = (T)Convert.ChangeType(dataRow[columnName], typeof(T));
				}
				else
				{
					// This is a plain unboxing cast, so it throws InvalidCastException unless the
					// stored object unboxes to T.
					value = (T)dataRow[columnName]; // Convert.ChangeType kann keine Enums!
				}
			}
			return value;
		}
	}
}
