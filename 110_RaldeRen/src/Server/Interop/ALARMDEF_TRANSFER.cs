using System.Runtime.InteropServices;
namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// This structure is togeter with the alarm definition class and is
    /// used to exchange alarm definitions with the outside world.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ALARMDEF_TRANSFER
    {
        public int lID;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrName;
        public int lClassID;
        public int lGroupID;
        /// <summary>
        /// A 2 byte value rather than bool, so marshalling keeps its size at 2 bytes.
        /// </summary>
        public short bLowActive;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrParam1;
        public int lParam2;
        public int lPriority;
        public int lAcknowledge;
        public int lTextID;
    }
}
