using RaldeRen.ProjectFileModel;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Link used at design time. EnterDesignMode must succeed before the design functions are used,
    /// because the settings, configuration and communicator it receives back the global,
    /// client-side and server-side lookups.
    /// </summary>
    public interface IPDBLinkDesign : IPDBLinkBase
    {
        /// <summary>
        /// Initializes the client in the design mode
        /// </summary>
        /// <param name="settings">client settings, mandatory for global GET functions (e.g. GetTextFormatHelperObject)</param>
        /// <param name="config">client configuration settings, mandatory for client PDB based function</param>
        /// <param name="communicator">communicator object, mandatory for communication with server PDB</param>
        bool EnterDesignMode(ClientSettings settings, ClientConfig config, object communicator);

        /// <summary>
        /// Counterpart to EnterDesignMode; leaves design mode.
        /// </summary>
        void ExitDesignMode();


        /// <summary>
        /// Gets the config param.
        /// </summary>
        /// <param name="strSection">The string section.</param>
        /// <param name="strEntry">The string entry.</param>
        /// <param name="DefaultValue">The default value.</param>
        /// <returns>System.Object.</returns>
        object GetConfigParam(string strSection, string strEntry, object DefaultValue);

        /// <summary>
        /// Finds the design multiplex item.
        /// </summary>
        /// <param name="strItemID">The string item identifier.</param>
        /// <returns>System.String.</returns>
        string FindDesignMultiplexItem(string strItemID);

        /// <summary>
        /// Gets all information of the item.
        /// </summary>
        /// <param name="serverAlias">The server alias.</param>
        /// <param name="strItem">The string item.</param>
        /// <param name="strItemID">The string item identifier.</param>
        /// <param name="strLocalizableText">The localizable text.</param>
        /// <param name="dftMinValue">The double minimum value.</param>
        /// <param name="dftMaxValue">The double maximum value.</param>
        /// <param name="OPCType">Type of the OPC.</param>
        /// <param name="ProcessUnit">The process unit.</param>
        /// <param name="DisplayUnit">The display unit.</param>
        /// <returns>true if succeed, otherwise false</returns>
        bool GetFullItemInfo(string serverAlias, string strItem, out System.TypeCode OPCType, out string strItemID, out string strLocalizableText, out double dftMinValue, out double dftMaxValue, IPDBUnitClass ProcessUnit, IPDBUnitClass DisplayUnit);
    }
}
