/*
 * Holds the string constants for the item adaptor configuration: the key of its tree node and the
 * name of its ID column.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Adaptor
{
    #region ItemAdaptorConfigurationConsts
    internal class AdaptorConfigurationConsts
    {
        #region ItemAdaptorConfigurationConsts
        #region Nodes
        internal class Nodes
        {
            #region Nodes
            /// <summary>
            /// AdaptorConfigurationHelper.Initialize uses this as the key of the node it adds under
            /// the data access system root.
            /// </summary>
            internal const string KeyRoot = "ItemadaptorConfiguration";
            #endregion // Nodes
        }
        #endregion // Nodes

        #region Columns
        internal class Columns
        {
            #region Columns
            internal const string ID = "ID";
            #endregion // Columns
        }
        #endregion // Columns
        #endregion // ItemAdaptorConfigurationConsts
    }
    #endregion // ItemAdaptorConfigurationConsts
}
