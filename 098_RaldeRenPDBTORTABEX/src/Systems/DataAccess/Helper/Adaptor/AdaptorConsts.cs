/*
 * Collects string constants for item adaptors: the key of their root node and the column names for
 * an adaptor's ID, name, switch variable, comment, default value, states, channels, deactivated
 * channels and enabled flag.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Adaptor
{
    #region VariableAdaptorConsts
    internal class AdaptorConsts
    {
        #region Nodes
        internal class Nodes
        {
            #region Nodes
            /// <summary>
            /// This differs from AdaptorConfigurationConsts.Nodes.KeyRoot, so adaptor and adaptor
            /// configuration nodes get different keys.
            /// </summary>
            internal const string KeyRoot = "Itemadaptors";
            #endregion Nodes
        }
        #endregion // Nodes
        #region Columns
        internal class Columns
        {
            #region Columns
            internal const string ID = "ID";
            internal const string Name = "Name";
            /// <summary>
            /// The member name and its value differ: the column itself is called Switch.
            /// </summary>
            internal const string SwitchVariable = "Switch";
            internal const string Comment = "Comment";
            internal const string DefaultValue = "DefaultValue";
            internal const string States = "States";
            internal const string Channels = "Channels";
            internal const string DeactivatedChannels = "DeactivatedChannels";
            internal const string Enabled = "Enabled";
            #endregion // Columns
        }
        #endregion // Columns
    }
    #endregion // VariableAdaptorConsts
}
