/*
 * Pairs a variable number and a handle with a value, laid out sequentially with 8-byte packing.
 */
using System.Runtime.InteropServices;
namespace RaldeRen.Server.Interop
{
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct DATA_TRANSFER
    {
        public int nVarNo;
        public int lHandle;
        public VISIVARIANT vvValue;
    };
}
