namespace RaldeRen.PDB.TORTABEX
{
	// ein paar Konstanten, die an mehr als einer Stelle gebraucht werden
	internal class GlobalConsts
	{
		internal const string HierarchicalItemKey = "HierarchicalItemKey";
		internal const string UniqueDataRow = "UniqueDataRow";
		internal const string LocalizableTextKey = "LocalizableTextKey";

		internal const string SystemType = "SystemType";
		internal const string NodeType = "NodeType";

		/// <summary>
		/// NumberStyles.Any admits signs, thousands separators, exponents and currency symbols when
		/// parsing doubles.
		/// </summary>
		internal const System.Globalization.NumberStyles NumberStyleDouble = System.Globalization.NumberStyles.Any;
	}
}
