/*
 * Extends the shared OPC setting names with those for classic OPC channels, such as structure
 * access, use of a simulation server, byte and word swapping, and item creation.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Channel
{
    #region OPCChannelConsts
    internal class OPCChannelConsts : OPCBaseChannelConsts
    {
        #region OPCChannelConsts
        /// <summary>
        /// OPCUAChannelConsts declares its own StructureAccess with the same value, because neither
        /// class derives from the other.
        /// </summary>
        internal const string StructureAccess = "StructureAccess";
        internal const string UseSimulationOPCServer = "UseSimulationOPCServer";
        internal const string DontConnectOPCShutdownInterface = "DontConnectOPCShutdownInterface";
        internal const string OPCServerUsesUnicodeStrings = "OPCServerUsesUnicodeStrings";
        internal const string ReadDataDirectFromPLC = "ReadDataDirectFromPLC";
        internal const string UseOnlyDataCallbackInterfaceV1_0 = "UseOnlyDataCallbackInterfaceV1_0";
        /// <summary>
        /// Byte swapping, floating-point conversion and the two word-swapping settings each have
        /// their own key.
        /// </summary>
        internal const string Byteswapping = "Byteswapping";
        internal const string FloatingpointConversionIEEE_S5_S7 = "FloatingpointConversionIEEE_S5_S7";
        internal const string WordSwappingVT_R4__VT_R8 = "WordSwappingVT_R4__VT_R8";
        internal const string WordSwappingVT_I4__VT_UI4 = "WordSwappingVT_I4__VT_UI4";
        internal const string SaveConfigurationInOPCServerProject = "SaveConfigurationInOPCServerProject";
        internal const string CreateItems = "CreateItems";
        internal const string BooleanSizeOneByte = "BooleanSizeOneByte";
        #endregion // OPCChannelConsts
    }
    #endregion // OPCChannelConsts
}
