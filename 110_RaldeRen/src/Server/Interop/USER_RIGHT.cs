/*
 * Describes one user right by name and comment, both BSTRs, plus a text ID and a 2-byte disabled
 * flag, using 4-byte packing.
 */
namespace RaldeRen.Server.Interop {
	using System.Runtime.InteropServices;
	
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct USER_RIGHT {
		
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrRightName;
		
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrRightNameComment;
		
		public int lTextID;
		
		public short bDisabled;
	}
}
