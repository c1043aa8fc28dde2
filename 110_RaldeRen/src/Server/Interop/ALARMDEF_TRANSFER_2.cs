using System.Runtime.InteropServices;
namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// This structure is togeter with the alarm definition class and is
    /// used to exchange alarm definitions with the outside world.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ALARMDEF_TRANSFER_2
    {
        public int lID;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrName;
        public int lClassID;
        public int lGroupID;
        public short bLowActive;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrParam1;
        public int lParam2;
        public int lPriority;
        public int lAcknowledge;
        public int lTextID;
        /// <summary>
        /// The extra variable names and bit numbers follow lTextID; reordering them changes the
        /// native offsets.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrEventVar;
        /// <summary>
        /// Holds a bit number and is paired with bstrEventVar; the state and acknowledge pairs
        /// follow the same pattern.
        /// </summary>
        public int lVarEventBitNo;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrStateVar;
        public int lVarStateBitNo;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrAckVar;
        public int lVarAckBitNo;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrComment;
    }
}
