/*
 * Holds the string keys for channel columns and for the channel root node; each value is the
 * literal key text, so changing a value changes which column or node is addressed, while renaming
 * a constant does not.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Channel
{
    internal class ChannelConsts
    {
        #region columns
        internal const string Name = "Name";
        /// <summary>
        /// The key text is "Enabled", not the constant's own name.
        /// </summary>
        internal const string DefinitionActive = "Enabled";

        internal const string CommunicationActive = "CommunicationActive";
        internal const string HierarchBrowseSeparator = "HierarchBrowseSeparator";
        internal const string Type = "Type";
        internal const string ShortDescriptor = "ShortDescriptor";
        internal const string Comment = "Comment";
        internal const string Browser = "Browser";
        internal const string BrowserConfig = "BrowserConfig";
        internal const string BrowserProperties = "BrowserProperties";
        internal const string VariableImportConfig = "VariableImportConfig";
        internal const string Configuration = "Configuration";

        /// <summary>
        /// The key text is "DefaultAccesspath", with a lowercase p, so it differs in case from the
        /// constant name.
        /// </summary>
        internal const string DefaultAccessPath = "DefaultAccesspath";
        internal const string OnCreateMonitorItemsDoNotUseRegisterNodes = "OnCreateMonitorItemsDoNotUseRegisterNodes";
        internal const string OnReadingWritingVariablesUseNodeId = "OnReadingWritingVariablesUseNodeId";
        #endregion

        #region node keys
        internal class Nodes
        {
            internal const string KeyRoot = "Channels";
        }
        #endregion
    }
}
