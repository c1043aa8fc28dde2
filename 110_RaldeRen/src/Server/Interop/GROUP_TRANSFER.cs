using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// Used for the transfer of an alarm group between the RaldeRen engine and the alarm server.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct GROUP_TRANSFER
    {
        public int lHelpID;
        [MarshalAs(UnmanagedType.Interface)]
        public System.Runtime.InteropServices.ComTypes.IStream pIcon;
        public int lID;
        public int lParentID;
        /// <summary>
        /// Declared int, while the group's name string is carried separately in bstrName.
        /// </summary>
        public int lGroupName;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrName;
    }
}
