/*
 * Holds string constants for OPC channel options in a nested Columns class, each valued as its
 * identifier, with nothing computed or shared.
 */
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Channel
{
    internal class OPCChannelConsts
    {
        internal class Columns
        {
            internal const string DontConnectOPCShutdownInterface = "DontConnectOPCShutdownInterface";
            internal const string OPCServerUsesUnicodeStrings = "OPCServerUsesUnicodeStrings";
            internal const string ReadDataDirectFromPLC = "ReadDataDirectFromPLC";
            /// <summary>
            /// The underscores are part of the string values, so "WordSwappingVT_R4__VT_R8" keeps
            /// its double underscore.
            /// </summary>
            internal const string UseOnlyDataCallbackInterfaceV1_0 = "UseOnlyDataCallbackInterfaceV1_0";
            internal const string Byteswapping = "Byteswapping";
            internal const string FloatingpointConversionIEEE_S5_S7 = "FloatingpointConversionIEEE_S5_S7";
            internal const string WordSwappingVT_R4__VT_R8 = "WordSwappingVT_R4__VT_R8";
            internal const string WordSwappingVT_I4__VT_UI4 = "WordSwappingVT_I4__VT_UI4";
            internal const string SaveConfigurationInOPCServerProject = "SaveConfigurationInOPCServerProject";
            /// <summary>
            /// Has the same text as OPCUAChannelConsts.Columns.StructureAccess, so the two compare
            /// equal though they are declared separately.
            /// </summary>
            internal const string StructureAccess = "StructureAccess";
            internal const string BooleanSizeOneByte = "BooleanSizeOneByte";
        }
    }
}
