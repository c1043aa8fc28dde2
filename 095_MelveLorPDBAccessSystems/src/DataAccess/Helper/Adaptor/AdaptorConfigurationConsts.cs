/*
 * Holds the string names used by the item adaptor configuration, including the column name under
 * which the editor table keeps its ConfigStateEntry array.
 */
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Adaptor
{
    internal class AdaptorConfigurationConsts
    {

        internal class Nodes
        {
            internal const string KeyRoot = "ItemadaptorConfiguration";
        }

        internal class DataTableColumns
        {
            internal const string ItemAdaptorStateEntries = "ItemAdaptorStateEntries";
        }
    }
}
