namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Multiplexer
{
	/// <summary>
	/// Consts for Multiplexer
	/// </summary>
	internal class MultiplexerConsts
	{
		/// <summary>
		/// Consts for database Column names
		/// </summary>
		internal class Columns
		{
			/// <summary>
			/// Column names of the multiplexer database table.
			/// </summary>
			internal const string ID = "ID";
			internal const string Name = "Name";
			internal const string Switch = "Switch";
			internal const string DefaultValue = "DefaultValue";

			internal const string Comment = "Comment";
		}

		/// <summary>
		/// Consts for EditorTable DataColumn names
		/// </summary>
		internal class DataColumns
		{
			/// <summary>
			/// Column name used in EditorTables for the list of possible states of a multiplexer.
			/// </summary>
			internal const string States = "States";
		}
	}
}
