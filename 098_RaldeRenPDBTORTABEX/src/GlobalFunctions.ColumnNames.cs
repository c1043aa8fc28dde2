namespace RaldeRen.PDB.TORTABEX
{
    // Column and parameter names of GlobalFunctions that its callers use and no file held; the
    // values are the names the other helpers of this layer write out.
    internal partial class GlobalFunctions
    {
        internal const string COLUMN_NAME_NAME = "Name";
        internal const string COLUMN_NAME_UNIQUE_DATAROW = "UniqueDataRow";
        internal const string COLUMN_NAME_HIERARCHICAL_ITEM_KEY = "HierarchicalItemKey";
    }
}
