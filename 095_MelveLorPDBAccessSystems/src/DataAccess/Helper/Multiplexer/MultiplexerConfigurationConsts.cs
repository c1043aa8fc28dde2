namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Multiplexer
{
	/// <summary>
	/// Consts for the Multiplexer configuration node structure.
	/// </summary>
	internal class MultiplexerConfigurationConsts
	{
		/// <summary>
		/// Nodes of the MultiplexerConfiguration node structure.
		/// </summary>
		internal class Nodes
		{
			/// <summary>
			/// Root node of the Multiplexer functions.
			/// </summary>
			internal const string KeyRoot   = "MultiplexerConfiguration";
		}

		/// <summary>
		/// DataTable columns of the Multiplexer configuration node structure.
		/// </summary>
		internal class DataTableColumns
		{
			/// <summary>
			/// Column holding one ConfigStateEntry array with every multiplexer, so the editor
			/// table needs only a single row.
			/// </summary>
			internal const string MultiplexerStateEntries = "MultiplexerStateEntries";
		}
	}
}
