/*
 * Adds to ChannelConsts the setting names shared by OPC and OPC UA channels. OPCChannelConsts and
 * OPCUAChannelConsts both derive from it, so these names can be reached through either class. Each
 * string value is the same as its member name.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Channel
{
    #region OPCBaseChannelConsts
    internal class OPCBaseChannelConsts : ChannelConsts
    {
        #region OPCBaseChannelConsts
        internal const string OpcServerName = "OpcServerName";
        internal const string ComputerName = "ComputerName";
        internal const string IgnoreBadQualityValues = "IgnoreBadQualityValues";
        internal const string WriteSingleFieldElements = "WriteSingleFieldElements";
        internal const string ActivateItemsStatic = "ActivateItemsStatic";
        internal const string RetryConnectingAfterInitialization = "RetryConnectingAfterInitialization";
        internal const string DontReadStartValuesSynchronous = "DontReadStartValuesSynchronous";
        internal const string RepeatReadingInCaseOfReadWriteConflict = "RepeatReadingInCaseOfReadWriteConflict";

        #endregion // OPCBaseChannelConsts
    }
    #endregion // OPCBaseChannelConsts
}
